/*
 * Holds a native FormatConverter.Auto pointer and tears it down once, whether through Dispose or
 * the finalizer.
 */
namespace Euresys.RGBConverter
{
    using Euresys.ge;
    using global::Euresys;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe class Auto : IDisposable
    {
        public QualaDex.FormatConverter.Auto* AutoConverter = default(QualaDex.FormatConverter.Auto*);

        /// <summary>
        /// Copies the field to a local and only when it is non-null calls Module1.bxw and then
        /// Module1.delete with a fixed size argument. Nulling the field afterwards makes a second
        /// call, such as a repeated Dispose, do nothing.
        /// </summary>
        private void release()
        {
            QualaDex.FormatConverter.Auto* converter = this.AutoConverter;
            if (converter != null)
            {
                Module1.bxw(converter);
                Module1.delete(converter, 80UL);
            }
            this.AutoConverter = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both paths run release(), whose null check keeps this idempotent.
            if (disposing)
            {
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

        ~Auto()
        {
            this.Dispose(false);
        }
    }
}
