using System;
using System.Threading;
using Xunit;

namespace PellaRen.Common.Tests
{
    internal static class Waiting
    {
        /// <summary>
        /// Waits (at most 5 s) until the condition holds, then asserts it.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
                Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
