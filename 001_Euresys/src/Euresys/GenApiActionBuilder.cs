/*
 * Holds a pointer to a native action builder and releases it on Dispose. Release first destroys
 * the native object, then frees its memory, then clears the pointer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Euresys
{
    public unsafe class GenApiActionBuilder : IDisposable
    {
        private QualaDex.action.GenApiActionBuilder* builder;
        private void _Dispose_()
        {
            _Dispose_CORE();
        }
        private unsafe void _Dispose_CORE()
        {
            // Destruction must come before freeing the memory. Clearing the field afterwards means
            // a second Dispose finds null and does nothing.
            QualaDex.action.GenApiActionBuilder* c = builder;
            if (c != null)
            {
                NativeMethods.DestroyActionBuilder(c);
                NativeMethods.Delete((void*)c, 32UL);
            }
            builder = null;
        }

        /// <summary>
        /// Relies on ToString, so converting a null reference throws.
        /// </summary>
        public static implicit operator string(GenApiActionBuilder builder) => builder.ToString();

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
            // The native memory is already released at this point, so the garbage collector is
            // told to skip finalization.
            GC.SuppressFinalize(this);
        }
    }
}
