/*
 * Turns a nullable struct into an array of zero or one elements, or into the Try pattern, where
 * value is default when empty; in avoids copying the nullable.
 */
using System;

namespace CalvoMex.Extensions
{
    public static class NullableExtensions
    {
        public static T[] ToArray<T>(in this Nullable<T> nullable) where T : struct
        {
            return nullable.HasValue switch
            {
                true => new T[] {nullable.GetValueOrDefault()},
                false => Array.Empty<T>()
            };
        }

        public static bool TryGet<T>(in this Nullable<T> nullable, out T value) where T : struct
        {
            value = nullable.GetValueOrDefault();
            return nullable.HasValue;
        }
    }
}
