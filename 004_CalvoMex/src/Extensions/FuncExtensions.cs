/*
 * Returns a function giving the opposite result of func.
 */
using System;

namespace CalvoMex.Extensions
{
    public static class FuncExtensions
    {
        public static Func<T, bool> Inverse<T>(this Func<T, bool> func)
        {
            return a => !func(a);
        }
    }
}
