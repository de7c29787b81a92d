/*
 * Adapts managed image-conversion arguments to the native version-1 input and output records, and
 * lends managed streams to native code as raw memory. The input and output wrappers copy width,
 * height, pixel pointer and settings into a record. They keep the format string in an unmanaged C
 * string and store each optional size in its own pointer-sized unmanaged cell, where a zero
 * pointer means absent. Their implicit conversions hand that record to callers. ImageConvertOutput
 * is the public description of an output and can be rebuilt from a native output record.
 * GetStreamBuffer picks how a stream's bytes are exposed through a pointer, and UpdateStream
 * pushes them back to the stream where they were copied.
 */
using System;
using Euresys.EGrabber.Internal;

namespace Euresys.EGrabber
{
    /// <summary>
    /// Owns the format C string and the optional-size cells that its record points to, so the
    /// record it converts to is usable only until this wrapper is disposed.
    /// </summary>
    class ImageConvertInputWrapper : IDisposable
    {
        /// <summary>
        /// A null bufferSize or linePitch leaves the matching record field at zero, meaning not
        /// given. A value gets its own unmanaged cell; for example, linePitch 2048 becomes a
        /// pointer to a cell holding 2048. Version is fixed at 1, and the reserved and preserved
        /// fields are zeroed.
        /// </summary>
        public ImageConvertInputWrapper(int width, int height, IntPtr pixels, string format, ulong? bufferSize, int? linePitch)
        {
            _format = new AllocCString(format);
            _iciv1 = new ImageConvertInputVersion1
            {
                width = width,
                height = height,
                pixels = pixels,
                format = _format.Get(),
                bufferSize = ImageConvertWrapperHelpers.MakeOptionalIntPtr(bufferSize.HasValue ? (IntPtr?)((IntPtr)bufferSize.Value) : null),
                linePitch = ImageConvertWrapperHelpers.MakeOptionalIntPtr(linePitch.HasValue ? (IntPtr?)((IntPtr)linePitch.Value) : null),
                preserved0 = IntPtr.Zero,
                preserved1 = IntPtr.Zero,
                version = 0x01,
                reserved0 = 0,
                reserved1 = 0,
                reserved2 = 0,
            };
        }

        /// <summary>
        /// Builds the same record from an ImageConvertInput, with pixels filled in after the
        /// initializer from ici.Pixels.
        /// </summary>
        public ImageConvertInputWrapper(ImageConvertInput ici)
        {
            _format = new AllocCString(ici.Format);
            _iciv1 = new ImageConvertInputVersion1
            {
                width = ici.Width,
                height = ici.Height,
                pixels = IntPtr.Zero,
                format = _format.Get(),
                bufferSize = ImageConvertWrapperHelpers.MakeOptionalIntPtr(ici.BufferSize.HasValue ? (IntPtr?)((IntPtr)ici.BufferSize.Value) : null),
                linePitch = ImageConvertWrapperHelpers.MakeOptionalIntPtr(ici.LinePitch.HasValue ? (IntPtr?)((IntPtr)ici.LinePitch.Value) : null),
                preserved0 = IntPtr.Zero,
                preserved1 = IntPtr.Zero,
                version = 0x01,
                reserved0 = 0,
                reserved1 = 0,
                reserved2 = 0,
            };
            _iciv1.pixels = ici.Pixels;
        }

        /// <summary>
        /// Built from a delivered buffer, so both buffer size and line pitch are always present.
        /// Height is the delivered height rather than a nominal one, and width and height are
        /// narrowed to int.
        /// </summary>
        public ImageConvertInputWrapper(BufferInfo info)
        {
            _format = new AllocCString(info.PixelFormat);
            _iciv1 = new ImageConvertInputVersion1
            {
                width = (int)info.Width,
                height = (int)info.DeliveredHeight,
                pixels = info.BasePtr,
                format = _format.Get(),
                bufferSize = ImageConvertWrapperHelpers.MakeOptionalIntPtr((IntPtr)info.Size),
                linePitch = ImageConvertWrapperHelpers.MakeOptionalIntPtr((IntPtr)info.LinePitch),
                preserved0 = IntPtr.Zero,
                preserved1 = IntPtr.Zero,
                version = 0x01,
                reserved0 = 0,
                reserved1 = 0,
                reserved2 = 0,
            };
        }

        /// <summary>
        /// Frees only the optional-size cells. Each field is reset to zero, so a later call finds
        /// nothing to free.
        /// </summary>
        private void ReleaseUnmanagedResources()
        {
            ImageConvertWrapperHelpers.FreeOptionalIntPtr(ref _iciv1.bufferSize);
            ImageConvertWrapperHelpers.FreeOptionalIntPtr(ref _iciv1.linePitch);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The CompareExchange lets only the first caller, from Dispose or the finalizer, run the
        /// release. The managed format string is disposed only on the explicit path, while the
        /// unmanaged cells are freed on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (System.Threading.Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
            {
                if (disposing)
                {
                    _format?.Dispose();
                    _format = null;
                }

                ReleaseUnmanagedResources();
            }
        }

        ~ImageConvertInputWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Exposes the record, whose format and size pointers stay valid only while this wrapper is
        /// not disposed.
        /// </summary>
        public static implicit operator ImageConvertInputVersion1(ImageConvertInputWrapper wrapper)
        {
            return wrapper._iciv1;
        }

        /// <summary>
        /// Lets the pixel pointer be set after construction, for instance when the
        /// ImageConvertInput overload was given no pixels yet.
        /// </summary>
        public void SetPixels(IntPtr p)
        {
            _iciv1.pixels = p;
        }

        /// <summary>
        /// Frees the old buffer-size cell and allocates a new one holding newBufferSize, so the
        /// field always carries a value afterwards.
        /// </summary>
        public void UpdateBufferSize(UInt64 newBufferSize)
        {
            ImageConvertWrapperHelpers.UpdateOptionalIntPtr(ref _iciv1.bufferSize, (IntPtr)newBufferSize);
        }

        private int _isDisposed = 0;
        private ImageConvertInputVersion1 _iciv1;
        private AllocCString _format;
    }

    /// <summary>
    /// Public, mutable description of a conversion target; when built by the internal constructor
    /// it reflects the values found in a native output record.
    /// </summary>
    public class ImageConvertOutput
    {
        public ImageConvertOutput(
            int width,
            int height,
            string format,
            IntPtr pixels,
            UInt64 bufferSize,
            IMAGE_CONVERT_OUTPUT_CONFIG config = IMAGE_CONVERT_OUTPUT_CONFIG.IMAGE_CONVERT_OUTPUT_CONFIG_DEFAULT,
            IMAGE_CONVERT_OUTPUT_OPERATION operation = IMAGE_CONVERT_OUTPUT_OPERATION.IMAGE_CONVERT_OUTPUT_OPERATION_COPY,
            int quality = 0)
        {
            Width = width;
            Height = height;
            Pixels = pixels;
            Format = format;
            Config = config;
            Operation = operation;
            Quality = quality;
            BufferSize = bufferSize;
        }

        /// <summary>
        /// Reads a native output record back into managed values, decoding the format pointer as
        /// UTF-8.
        /// </summary>
        internal ImageConvertOutput(ImageConvertOutputVersion1 icov1, EGenTL genTl)
        {
            Width = icov1.width;
            Height = icov1.height;
            Format = new CString(icov1.format).ReadUTF8();
            Config = (IMAGE_CONVERT_OUTPUT_CONFIG)icov1.config;
            Operation = (IMAGE_CONVERT_OUTPUT_OPERATION)icov1.operation;
            Quality = icov1.quality;
            // A size cell in the record wins. Otherwise the size is width × height × bits per
            // pixel / 8, multiplying before dividing so formats with fractional bytes per pixel
            // still work. For example, 640 × 480 at 12 bits gives 3686400 / 8 = 460800 bytes.
            BufferSize = ImageConvertWrapperHelpers.ReadOptionalIntPtr(icov1.size).HasValue ?
                (UInt64)(long)(IntPtr)ImageConvertWrapperHelpers.ReadOptionalIntPtr(icov1.size) :
                (UInt64)Width * (UInt64)Height * genTl.ImageGetBitsPerPixel(Format) / 8;
            Pixels = icov1.pixels;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public IntPtr Pixels { get; set; }
        public string Format { get; set; }
        public IMAGE_CONVERT_OUTPUT_CONFIG Config { get; set; }
        public IMAGE_CONVERT_OUTPUT_OPERATION Operation { get; set; }
        public int Quality { get; set; }
        public UInt64 BufferSize { get; set; }
        public UInt64? ConvertedDataSize { get; internal set; }
    }

    /// <summary>
    /// Output counterpart of the input wrapper: owns the format C string and the optional size cell
    /// referenced by its record.
    /// </summary>
    class ImageConvertOutputWrapper : IDisposable
    {
        /// <summary>
        /// A null size leaves the record's size pointer at zero; any other value is placed in a new
        /// unmanaged cell.
        /// </summary>
        public ImageConvertOutputWrapper(int width, int height, IntPtr pixels, string format, IMAGE_CONVERT_OUTPUT_CONFIG config, IMAGE_CONVERT_OUTPUT_OPERATION operation, int quality, UInt64? size)
        {
            _format = new AllocCString(format);
            _icov1 = new ImageConvertOutputVersion1
            {
                width = width,
                height = height,
                pixels = pixels,
                format = _format.Get(),
                config = (int)config,
                operation = (int)operation,
                version = 0x01,
                quality = quality,
                size = ImageConvertWrapperHelpers.MakeOptionalIntPtr(size.HasValue ? (IntPtr?)((IntPtr)size.Value) : null),
            };
        }

        /// <summary>
        /// From an ImageConvertOutput the size cell is always allocated, holding BufferSize.
        /// </summary>
        public ImageConvertOutputWrapper(ImageConvertOutput ico)
        {
            _format = new AllocCString(ico.Format);
            _icov1 = new ImageConvertOutputVersion1
            {
                width = ico.Width,
                height = ico.Height,
                pixels = ico.Pixels,
                format = _format.Get(),
                config = (int)ico.Config,
                operation = (int)ico.Operation,
                version = 0x01,
                quality = ico.Quality,
                size = ImageConvertWrapperHelpers.MakeOptionalIntPtr((IntPtr)ico.BufferSize),
            };
        }

        public void UpdateStream()
        {

        }

        private void ReleaseUnmanagedResources()
        {
            ImageConvertWrapperHelpers.FreeOptionalIntPtr(ref _icov1.size);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Same once-only disposal as the input wrapper: the format string only on the explicit
            // path, the size cell on either path.
            if (System.Threading.Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
            {
                if (disposing)
                {
                    _format?.Dispose();
                    _format = null;
                }

                ReleaseUnmanagedResources();
            }
        }

        ~ImageConvertOutputWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Reads the size cell at call time rather than a cached value, so it reports whatever the
        /// cell holds now. It is null when no cell was allocated.
        /// </summary>
        public UInt64? ConvertedDataSize
        {
            get
            {
                return ImageConvertWrapperHelpers.ReadOptionalIntPtr(_icov1.size).HasValue ?
                    (UInt64?)(long)(IntPtr)ImageConvertWrapperHelpers.ReadOptionalIntPtr(_icov1.size) :
                    null;
            }
        }

        public static implicit operator ImageConvertOutputVersion1(ImageConvertOutputWrapper wrapper)
        {
            return wrapper._icov1;
        }

        private int _isDisposed = 0;
        private ImageConvertOutputVersion1 _icov1;
        private AllocCString _format;
    }

    static class ImageConvertWrapperHelpers
    {
        /// <summary>
        /// Null gives a zero pointer. Any value gives a fresh pointer-sized unmanaged allocation
        /// holding it, which must later be released with FreeOptionalIntPtr.
        /// </summary>
        internal static IntPtr MakeOptionalIntPtr(IntPtr? value)
        {
            if (!value.HasValue)
            {
                return IntPtr.Zero;
            }

            IntPtr pbuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
            System.Runtime.InteropServices.Marshal.WriteIntPtr(pbuffer, (IntPtr)value);
            return pbuffer;
        }

        /// <summary>
        /// A zero pointer is left alone, and the pointer is always reset to zero afterwards, so
        /// repeated calls free a cell at most once.
        /// </summary>
        internal static void FreeOptionalIntPtr(ref IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
            ptr = IntPtr.Zero;
        }

        /// <summary>
        /// Reverse of MakeOptionalIntPtr: a zero pointer reads as null, otherwise the stored value
        /// is returned.
        /// </summary>
        internal static IntPtr? ReadOptionalIntPtr(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                return System.Runtime.InteropServices.Marshal.ReadIntPtr(ptr);
            }
            return null;
        }

        /// <summary>
        /// Freeing before allocating keeps the previous cell from leaking when the field is
        /// overwritten.
        /// </summary>
        internal static void UpdateOptionalIntPtr(ref IntPtr ptr, IntPtr? value)
        {
            FreeOptionalIntPtr(ref ptr);
            ptr = MakeOptionalIntPtr(value);
        }

        /// <summary>
        /// Streams over unmanaged memory or a MemoryStream are used in place; any other stream is
        /// copied into a pinned array of size bytes. A null stream yields null. When writeOnly is
        /// set, nothing is read from a copied stream up front, and a MemoryStream is first grown to
        /// size bytes.
        /// </summary>
        internal static IStreamBuffer GetStreamBuffer(System.IO.Stream stream, ulong size, bool writeOnly)
        {
            if (stream == null)
            {
                return null;
            }
            if (stream is System.IO.UnmanagedMemoryStream)
            {
                var ums = stream as System.IO.UnmanagedMemoryStream;
                return new UnmanagedMemoryStreamBuffer(ums);
            }
            if (stream is System.IO.MemoryStream)
            {
                var ms = stream as System.IO.MemoryStream;
                return new MemoryStreamBuffer(ms, size, writeOnly);
            }
            return new StreamBuffer(stream, size, writeOnly);
        }
    }

    /// <summary>
    /// Exposes the stream's own unmanaged memory, so native writes land directly in the stream and
    /// there is nothing to copy back or free.
    /// </summary>
    class UnmanagedMemoryStreamBuffer : IStreamBuffer
    {
        public unsafe UnmanagedMemoryStreamBuffer(System.IO.UnmanagedMemoryStream stream)
        {
            // The pointer is taken at position zero, so it addresses the start of the stream's
            // memory whatever the current position; the old position is then restored.
            var oldPosition = stream.Position;
            stream.Position = 0;
            Pointer = (IntPtr)stream.PositionPointer;
            stream.Position = oldPosition;
        }

        #region IDisposable implementation
        public void Dispose()
        {
            // noop
        }
        #endregion

        public void UpdateStream()
        {
            // noop
        }

        public IntPtr Pointer { get; }
    }

    /// <summary>
    /// Shared lifetime handling for buffers that pin a managed array: the pin is held from
    /// construction until disposal, and Pointer stays fixed for that time.
    /// </summary>
    internal abstract class ArrayBasedStreamBufferBase : IStreamBuffer
    {
        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the pin at most once, whether reached from Dispose or the finalizer; the pin is
        /// the only thing released, so disposing is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (System.Threading.Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
            {
                if (bufferHandle.IsAllocated)
                {
                    bufferHandle.Free();
                }
            }
        }

        ~ArrayBasedStreamBufferBase()
        {
            Dispose(false);
        }
        #endregion

        public void UpdateStream()
        {
            UpdateStreamInternal();
        }

        protected abstract void UpdateStreamInternal();

        /// <summary>
        /// Returns zero once the handle has been freed or if it was never allocated; otherwise the
        /// pinned array's address plus bufferOffset.
        /// </summary>
        public IntPtr Pointer
        {
            get
            {
                if (!bufferHandle.IsAllocated)
                {
                    return IntPtr.Zero;
                }

                return bufferHandle.AddrOfPinnedObject() + bufferOffset;
            }
        }

        private int _isDisposed = 0;
        protected System.Runtime.InteropServices.GCHandle bufferHandle;
        // Where the stream's data starts in the pinned array.
        protected int bufferOffset;
    }

    /// <summary>
    /// Pins the MemoryStream's own array, so native code reads and writes the stream's bytes
    /// directly and UpdateStream has nothing to copy.
    /// </summary>
    class MemoryStreamBuffer : ArrayBasedStreamBufferBase
    {
        public MemoryStreamBuffer(System.IO.MemoryStream stream, ulong size, bool writeOnly)
        {
            // An output stream is grown to size bytes first, so native writes stay inside the
            // array and the stream's length covers them.
            if (writeOnly && stream.Length < (long)size)
            {
                stream.SetLength((long)size);
            }
            // TryGetBuffer fails when the stream does not expose its array, as with one created
            // over a byte array without publiclyVisible. Such streams are rejected rather than
            // copied.
            if (!stream.TryGetBuffer(out var segment))
            {
                throw new InvalidOperationException("The MemoryStream buffer is not exposed");
            }
            bufferHandle = System.Runtime.InteropServices.GCHandle.Alloc(segment.Array, System.Runtime.InteropServices.GCHandleType.Pinned);
            // The segment may start after index zero, hence the offset that Pointer adds.
            bufferOffset = segment.Offset;
        }

        protected override void UpdateStreamInternal()
        {
            // noop
        }
    }

    /// <summary>
    /// Fallback for any other stream. A private array of size bytes is filled from the stream when
    /// used as input, pinned for native use, and written back by UpdateStream.
    /// </summary>
    class StreamBuffer : ArrayBasedStreamBufferBase
    {
        public StreamBuffer(System.IO.Stream stream, ulong size, bool writeOnly)
        {
            _stream = stream;
            _buffer = new byte[size];
            // When the buffer is not write-only, it is filled from the stream's current position,
            // reading until size bytes or the end of the stream.
            if (!writeOnly)
            {
                int read, total = 0;
                while (total < (int)size && (read = _stream.Read(_buffer, total, (int)size - total)) > 0)
                {
                    total += read;
                }
            }

            // Pinned only after filling, so the address handed out by Pointer does not move while
            // native code uses it.
            bufferHandle = System.Runtime.InteropServices.GCHandle.Alloc(_buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
        }

        protected override void UpdateStreamInternal()
        {
            // Writes the whole array, size bytes, at the stream's current position, regardless of
            // how many bytes were read into it.
            _stream.Write(_buffer, 0, _buffer.Length);
        }

        private readonly System.IO.Stream _stream;
        private readonly byte[] _buffer;
    }
}
