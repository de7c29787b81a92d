/*
 * Negates a Predicate; ListExtensions uses it for Filter and RemoveAll compaction.
 */
using System;

namespace CalvoMex.Extensions
{
    public static class Predicate
    {
        public static Predicate<T> Inverse<T>(this Predicate<T> predicate)
        {
            return obj => !predicate(obj);
        }
    }
}
