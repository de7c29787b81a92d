/*
 * Describes the kinds of memory a grabber can be given for its buffers and announces them to it.
 * Each subclass holds the parameters of one memory kind plus optional user data. Its
 * AnnounceAndQueue builds the matching native memory descriptor, passes it with the grabber's box
 * to the announce-and-queue call, and wraps the returned buffer index range. User data reaches
 * native code as a GCHandle turned into a pointer. After the call succeeds, that handle goes to
 * the grabber through RegisterUserPointer; if any step throws, it is freed before the exception
 * propagates.
 */
using System;
using Euresys.EGrabber.Internal;

namespace Euresys.EGrabber
{
    /// <summary>
    /// The abstract member is internal, so it can be overridden only inside this assembly, which
    /// limits memory kinds to those defined there.
    /// </summary>
    public abstract class Memory
    {
        internal abstract BufferIndexRange AnnounceAndQueue(EGrabber grabber);
    }

    public class GenTLMemory : Memory
    {
        /// <summary>
        /// Only stores the values; nothing is allocated or announced until AnnounceAndQueue runs.
        /// </summary>
        public GenTLMemory(ulong bufferSize = 0, Object userData = null)
        {
            BufferSize = bufferSize;
            UserData = userData;
        }

        internal override BufferIndexRange AnnounceAndQueue(EGrabber grabber)
        {
            using (var memory = new ScopedBoxRef<Eur_GenTLMemory>())
            {
                // A normal, unpinned GCHandle keeps UserData alive while native code holds its
                // pointer. Null user data sends a zero pointer and allocates no handle.
                var userPointer = UserData == null ? IntPtr.Zero : System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(UserData));
                try
                {
                    // SizeT.FromUlong turns the 64-bit size into the native size_t argument.
                    NativeMethods.Eur_GenTLMemory_create__from__size_t__void_p(
                        SizeT.FromUlong(BufferSize),
                        userPointer,
                        out memory.Box);

                    using (var bufferRange = new ScopedBoxRef<Eur_BufferIndexRange>())
                    {
                        NativeMethods.Eur_EGrabber_CallbackOnDemand_announceAndQueue__from__Eur_GenTLMemory(
                            grabber.Box,
                            memory.Box,
                            out bufferRange.Box);

                        // Ownership of the handle moves to the grabber here. Clearing the local
                        // keeps the catch block from freeing a handle the grabber now holds. A
                        // zero pointer, for null user data, is registered as well.
                        grabber.RegisterUserPointer(userPointer);
                        userPointer = IntPtr.Zero;
                        // Transfer hands the range box to the returned object instead of leaving
                        // it to the using block.
                        return new BufferIndexRange(bufferRange.Transfer());
                    }
                }
                catch
                {
                    // Reached when creating the descriptor, announcing or registering throws
                    // before ownership moved. The handle is freed so UserData is not kept alive
                    // with no owner.
                    if (userPointer != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(userPointer).Free();
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Same flow as the override, but it also passes bufferCount to the count-taking native
        /// announce call. Being internal and non-virtual, it is not part of the Memory contract.
        /// </summary>
        internal BufferIndexRange AnnounceAndQueue(EGrabber grabber, UInt64 bufferCount)
        {
            using (var memory = new ScopedBoxRef<Eur_GenTLMemory>())
            {
                var userPointer = UserData == null ? IntPtr.Zero : System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(UserData));
                try
                {
                    NativeMethods.Eur_GenTLMemory_create__from__size_t__void_p(
                        SizeT.FromUlong(BufferSize),
                        userPointer,
                        out memory.Box);

                    using (var bufferRange = new ScopedBoxRef<Eur_BufferIndexRange>())
                    {
                        NativeMethods.Eur_EGrabber_CallbackOnDemand_announceAndQueue__from__Eur_GenTLMemory__size_t(
                            grabber.Box,
                            memory.Box,
                            SizeT.FromUlong(bufferCount),
                            out bufferRange.Box);

                        grabber.RegisterUserPointer(userPointer);
                        userPointer = IntPtr.Zero;
                        return new BufferIndexRange(bufferRange.Transfer());
                    }
                }
                catch
                {
                    if (userPointer != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(userPointer).Free();
                    }
                    throw;
                }
            }
        }

        public UInt64 BufferSize { get; }

        public Object UserData { get; }
    }

    public class BusMemory : Memory
    {
        /// <summary>
        /// Stores the bus address, size and user data; the address is passed unchanged to native
        /// code.
        /// </summary>
        public BusMemory(UInt64 busAddress, UInt64 size, Object userData = null)
        {
            BusAddress = busAddress;
            Size = size;
            UserData = userData;
        }

        /// <summary>
        /// Same handle ownership flow as GenTLMemory, with a descriptor built from the bus address
        /// and size.
        /// </summary>
        internal override BufferIndexRange AnnounceAndQueue(EGrabber grabber)
        {
            using (var memory = new ScopedBoxRef<Eur_BusMemory>())
            {
                var userPointer = UserData == null ? IntPtr.Zero : System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(UserData));
                try
                {
                    NativeMethods.Eur_BusMemory_create__from__uint64_t__size_t__void_p(
                        BusAddress,
                        SizeT.FromUlong(Size),
                        userPointer,
                        out memory.Box);

                    using (var bufferRange = new ScopedBoxRef<Eur_BufferIndexRange>())
                    {
                        NativeMethods.Eur_EGrabber_CallbackOnDemand_announceAndQueue__from__Eur_BusMemory(
                            grabber.Box,
                            memory.Box,
                            out bufferRange.Box);

                        grabber.RegisterUserPointer(userPointer);
                        userPointer = IntPtr.Zero;
                        return new BufferIndexRange(bufferRange.Transfer());
                    }
                }
                catch
                {
                    if (userPointer != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(userPointer).Free();
                    }
                    throw;
                }
            }
        }

        public UInt64 BusAddress { get; }

        public UInt64 Size { get; }

        public Object UserData { get; }
    }

    public class NvidiaRdmaMemory : Memory
    {
        /// <summary>
        /// Stores the device pointer, size and user data; the pointer is not dereferenced here.
        /// </summary>
        public NvidiaRdmaMemory(IntPtr deviceAddress, UInt64 size, Object userData = null)
        {
            DeviceAddress = deviceAddress;
            Size = size;
            UserData = userData;
        }

        /// <summary>
        /// Same flow, with a descriptor built from the device pointer and size.
        /// </summary>
        internal override BufferIndexRange AnnounceAndQueue(EGrabber grabber)
        {
            using (var memory = new ScopedBoxRef<Eur_NvidiaRdmaMemory>())
            {
                var userPointer = UserData == null ? IntPtr.Zero : System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(UserData));
                try
                {
                    NativeMethods.Eur_NvidiaRdmaMemory_create__from__void_p__size_t__void_p(
                        DeviceAddress,
                        SizeT.FromUlong(Size),
                        userPointer,
                        out memory.Box);

                    using (var bufferRange = new ScopedBoxRef<Eur_BufferIndexRange>())
                    {
                        NativeMethods.Eur_EGrabber_CallbackOnDemand_announceAndQueue__from__Eur_NvidiaRdmaMemory(
                            grabber.Box,
                            memory.Box,
                            out bufferRange.Box);

                        grabber.RegisterUserPointer(userPointer);
                        userPointer = IntPtr.Zero;
                        return new BufferIndexRange(bufferRange.Transfer());
                    }
                }
                catch
                {
                    if (userPointer != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(userPointer).Free();
                    }
                    throw;
                }
            }
        }

        public IntPtr DeviceAddress { get; }

        public UInt64 Size { get; }

        public Object UserData { get; }
    }

    public class DmaBufMemory : Memory
    {
        /// <summary>
        /// Stores the file descriptor, size, offset and user data; the descriptor is not opened,
        /// closed or checked here.
        /// </summary>
        public DmaBufMemory(Int32 fd, UInt64 size, UInt32 offset, Object userData = null)
        {
            FileDescriptor = fd;
            Size = size;
            Offset = offset;
            UserData = userData;
        }

        /// <summary>
        /// Same flow, with a descriptor built from the file descriptor, size and offset.
        /// </summary>
        internal override BufferIndexRange AnnounceAndQueue(EGrabber grabber)
        {
            using (var memory = new ScopedBoxRef<Eur_DmaBufMemory>())
            {
                var userPointer = UserData == null ? IntPtr.Zero : System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(UserData));
                try
                {
                    NativeMethods.Eur_DmaBufMemory_create__from__int__size_t__unsigned_int__void_p(
                        FileDescriptor,
                        SizeT.FromUlong(Size),
                        Offset,
                        userPointer,
                        out memory.Box);

                    using (var bufferRange = new ScopedBoxRef<Eur_BufferIndexRange>())
                    {
                        NativeMethods.Eur_EGrabber_CallbackOnDemand_announceAndQueue__from__Eur_DmaBufMemory(
                            grabber.Box,
                            memory.Box,
                            out bufferRange.Box);

                        grabber.RegisterUserPointer(userPointer);
                        userPointer = IntPtr.Zero;
                        return new BufferIndexRange(bufferRange.Transfer());
                    }
                }
                catch
                {
                    if (userPointer != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(userPointer).Free();
                    }
                    throw;
                }
            }
        }

        public Int32 FileDescriptor { get; }

        public UInt64 Size { get; }

        public UInt32 Offset { get; }

        public Object UserData { get; }
    }
}
