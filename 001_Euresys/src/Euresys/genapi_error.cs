/*
 * Adds a GenAPI error code on top of gentl_error and holds a native genapi_error pointer that is
 * released when the object is disposed or finalized.
 */
namespace Euresys
{
    using Euresys.ge;
    using global::Euresys;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe partial class genapi_error : gentl_error, IDisposable
    {
        private QualaDex.genapi_error* err = default(QualaDex.genapi_error*);
        /// <summary>
        /// Public and writable, separate from the native err pointer.
        /// </summary>
        public Euresys.ge.GENAPI_ERROR_CODE genapi_error_code;

        private void destroy()
        {
            this.release();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The disposing path goes through destroy(), which only calls release(). The finalizer
            // path calls release() directly, so both end in the same call.
            if (disposing)
            {
                this.destroy();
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

        ~genapi_error()
        {
            this.Dispose(false);
        }
    }
}
