/*
 * Converts or copies pixel data between unmanaged buffers through a native FormatConverter held in
 * rgbConverter. Its public methods are thin overloads: each accepts the pixel format either as a
 * ulong or as a string, and forwards to a longer overload. When forwarding, it appends a trailing
 * 0UL and, when imageSize is omitted, passes zero in that slot. Teardown deletes the native
 * converter once and nulls the field, and both Dispose and the finalizer reach it.
 */
namespace Euresys.RGBConverter
{
    using Euresys.ge;
    using global::Euresys;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe partial class RGBConverter : IDisposable
    {
        /// <summary>
        /// Null until set; release() checks it before deleting, so a converter that never got one
        /// disposes without any native call.
        /// </summary>
        public QualaDex.FormatConverter* rgbConverter = default(QualaDex.FormatConverter*);

        /// <summary>
        /// Passes the converter, the raw destination and source pointers, the native format string,
        /// the dimensions and imageSize to Module1.bxt, with two zero arguments at the end.
        /// </summary>
        private void copyToDestination(byte* dest, byte* src, std.cd* stringFormat, ulong width, ulong height, ulong imageSize)
        {
            Module1.bxt(this.rgbConverter, dest, src, stringFormat, width, height, imageSize, 0UL, 0L);
        }

        /// <summary>
        /// Same pattern as the Auto converter: the native calls run only for a non-null pointer,
        /// and the field is then nulled, so a second release does nothing.
        /// </summary>
        private void release()
        {
            QualaDex.FormatConverter* rgbConverter = this.rgbConverter;
            if (rgbConverter != null)
            {
                Module1.bxq(rgbConverter);
                Module1.delete(rgbConverter, 8UL);
            }
            this.rgbConverter = null;
        }

        /// <summary>
        /// Passes imageSize straight through and adds 0UL as the last argument of the full
        /// overload.
        /// </summary>
        public void copy(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height, ulong imageSize)
        {
            this.copy(destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        /// <summary>
        /// Without imageSize, the full overload gets 0L in its place; for example, copy(dst, src,
        /// fmt, 640, 480) becomes copy(dst, src, fmt, 640, 480, 0, 0).
        /// </summary>
        public void copy(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height)
        {
            this.copy(destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        /// <summary>
        /// Numeric-format variant; like every short overload in this class it forwards with a
        /// trailing 0UL.
        /// </summary>
        public void inplace1x2yeReordering(IntPtr imagePtr, ulong format, ulong width, ulong height, ulong imageSize)
        {
            this.inplace1x2yeReordering(imagePtr, format, width, height, imageSize, 0UL);
        }

        /// <summary>
        /// imageSize is omitted here, so zero goes in its slot.
        /// </summary>
        public void inplace1x2yeReordering(IntPtr imagePtr, ulong format, ulong width, ulong height)
        {
            this.inplace1x2yeReordering(imagePtr, format, width, height, 0L, 0UL);
        }

        /// <summary>
        /// Same forwarding as the ulong-format overload, with the format given as a string.
        /// </summary>
        public void inplace1x2yeReordering(IntPtr imagePtr, string format, ulong width, ulong height, ulong imageSize)
        {
            this.inplace1x2yeReordering(imagePtr, format, width, height, imageSize, 0UL);
        }

        public void inplace1x2yeReordering(IntPtr imagePtr, string format, ulong width, ulong height)
        {
            this.inplace1x2yeReordering(imagePtr, format, width, height, 0L, 0UL);
        }

        /// <summary>
        /// toBGR8 follows the same scheme: four overloads cover a ulong or string format, with or
        /// without imageSize, and each adds a trailing 0UL.
        /// </summary>
        public void toBGR8(IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height, ulong imageSize)
        {
            this.toBGR8(destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        /// <summary>
        /// Zero stands in for the missing imageSize.
        /// </summary>
        public void toBGR8(IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height)
        {
            this.toBGR8(destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        public void toBGR8(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height, ulong imageSize)
        {
            this.toBGR8(destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        public void toBGR8(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height)
        {
            this.toBGR8(destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        /// <summary>
        /// toRGB8 mirrors toBGR8 argument for argument; only the method forwarded to differs.
        /// </summary>
        public void toRGB8(IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height, ulong imageSize)
        {
            this.toRGB8(destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        /// <summary>
        /// As with the other short forms, imageSize becomes zero.
        /// </summary>
        public void toRGB8(IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height)
        {
            this.toRGB8(destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        public void toRGB8(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height, ulong imageSize)
        {
            this.toRGB8(destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        public void toRGB8(IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height)
        {
            this.toRGB8(destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        /// <summary>
        /// toAny takes an OutputFormat selector as its first argument and otherwise forwards
        /// exactly like toRGB8.
        /// </summary>
        public void toAny(OutputFormat outputFormat, IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height, ulong imageSize)
        {
            this.toAny(outputFormat, destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        /// <summary>
        /// Zero replaces imageSize, and the trailing 0UL is added as in every other overload.
        /// </summary>
        public void toAny(OutputFormat outputFormat, IntPtr destinationPtr, IntPtr imagePtr, ulong format, ulong width, ulong height)
        {
            this.toAny(outputFormat, destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        public void toAny(OutputFormat outputFormat, IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height, ulong imageSize)
        {
            this.toAny(outputFormat, destinationPtr, imagePtr, format, width, height, imageSize, 0UL);
        }

        public void toAny(OutputFormat outputFormat, IntPtr destinationPtr, IntPtr imagePtr, string format, ulong width, ulong height)
        {
            this.toAny(outputFormat, destinationPtr, imagePtr, format, width, height, 0L, 0UL);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches call release(), so the finalizer frees the native converter if Dispose
            // was never called.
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

        ~RGBConverter()
        {
            this.Dispose(false);
        }
    }
}
