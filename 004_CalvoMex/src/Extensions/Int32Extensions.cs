/*
 * Bounds helpers in which Max caps a value from above and Min raises it from below, so Clamp(15,
 * 0, 10) gives 10.
 */
using System;

namespace CalvoMex.Extensions
{
    public static class Int32Extensions
    {
        public static int Max(this int value, int max)
        {
            return Math.Min(value, max);
        }

        public static int Min(this int value, int min)
        {
            return Math.Max(value, min);
        }

        public static int Clamp(this int value, int min, int max)
        {
            return value.Min(min).Max(max);
        }

        public static int Wrap(this int value, int offset, int count)
        {
            var min = offset;
            // Example: Wrap(12, 0, 10) has max 9 and subtracts 10 to give 2, while Wrap(-1, 0, 10)
            // adds 10 to give 9.
            var max = offset + count - 1;

            while (value > max) value -= count;
            while (value < min) value += count;

            return value;
        }
    }
}
