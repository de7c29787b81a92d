/*
 * Peeks without throwing on an empty queue; PeekOrNull returns null when empty, so a stored
 * default struct can be told apart.
 */
using System.Collections.Generic;

namespace CalvoMex.Extensions
{
    public static class QueueExtensions
    {
        public static T? PeekOrNull<T>(this Queue<T> queue) where T : struct
        {
            return queue.Count is > 0 ? queue.Peek() : (T?)null;
        }

        public static T PeekOrDefault<T>(this Queue<T> queue)
        {
            return queue.Count is > 0 ? queue.Peek() : default;
        }
    }
}
