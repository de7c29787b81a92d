/*
 * Owns a pointer to a native query builder and frees it on Dispose. The native object is
 * destroyed, its memory deleted and the pointer set to null.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Euresys
{
    public unsafe class GenApiQueryBuilder : IDisposable
    {
        private QualaDex.query.GenApiQueryBuilder* builder;
        private void _Dispose_()
        {
            _Dispose_CORE();
        }
        private unsafe void _Dispose_CORE()
        {
            // The local copy is destroyed before its memory is deleted. Nulling the field
            // afterwards makes repeated Dispose calls harmless no-ops.
            QualaDex.query.GenApiQueryBuilder* c = builder;
            if (c != null)
            {
                NativeMethods.DestroyQueryBuilder(c);
                NativeMethods.Delete((void*)c, 32UL);
            }
            builder = null;
        }

        /// <summary>
        /// Uses ToString, so a null builder throws here.
        /// </summary>
        public static implicit operator string(GenApiQueryBuilder builder) => builder.ToString();

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                _Dispose_CORE();
            else
            {
                _Dispose_CORE();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is skipped because the native resources have already been freed above.
            GC.SuppressFinalize(this);
        }
    }
}
