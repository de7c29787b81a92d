/*
 * Owns a pointer to a native EGenTL object, releases it through the usual Dispose and finalizer
 * pair, and names the largest ulong as INFINITE.
 */
namespace Euresys
{
    using Euresys.ge;
    using global::Euresys;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe partial class GenTL : IDisposable
    {
        /// <summary>
        /// Equals ulong.MaxValue, the same value ScopedBuffer's one-argument constructor passes to
        /// pop.
        /// </summary>
        public const ulong INFINITE = ulong.MaxValue;
        public QualaDex.EGenTL* gentl;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Both branches call release(), so explicit disposal and finalization clean up
                // alike.
                this.release();
            }
            else
            {
                this.release();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~GenTL()
        {
            this.Dispose(false);
        }
    }
}
