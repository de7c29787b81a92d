/*
 * Wraps one value, null included, in a lazily enumerated one-element sequence.
 */
using System.Collections.Generic;

namespace CalvoMex.Extensions
{
    public static class GenericExtensions
    {
        public static IEnumerable<T> Yield<T>(T value)
        {
            yield return value;
        }
    }
}
