using System.Collections.Generic;

namespace CalvoMex.Extensions
{
    public static class ComparerExtensions
    {
        /// <summary>
        /// A comparer giving the opposite order of comparer.
        /// </summary>
        public static IComparer<T> Inverse<T>(this IComparer<T> comparer)
        {
            return Comparer<T>.Create((x, y) => comparer.Compare(y, x));
        }
    }
}
