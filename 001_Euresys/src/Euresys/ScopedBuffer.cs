/*
 * Pairs one NewBufferData with the grabber it belongs to, so the buffer can be saved to disk,
 * queried for info and released on disposal. The buffer either comes from calling pop on an
 * on-demand grabber or is handed in alongside any of the three grabber kinds. Each constructor
 * assigns only one grabber field. getGrabber turns whichever field is set into a common
 * EGrabberBase pointer for the native calls, and Dispose and the finalizer both run release().
 */
namespace Euresys
{
    using Euresys.ge;
    using global::Euresys;
    using std;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe partial class ScopedBuffer : IDisposable
    {
        /// <summary>
        /// Set once in a constructor; getUserPointer reads it without needing any grabber.
        /// </summary>
        private NewBufferData data;
        private EGrabberCallbackOnDemand grabberOD;
        private EGrabberCallbackSingleThread grabberST;
        private EGrabberCallbackMultiThread grabberMT;

        /// <summary>
        /// Passes ulong.MaxValue, the value GenTL.INFINITE names, as the pop timeout; a null
        /// grabber throws NullReferenceException on that call.
        /// </summary>
        public ScopedBuffer(EGrabberCallbackOnDemand grabber)
        {
            this.data = grabber.pop(ulong.MaxValue);
            grabberOD = grabber;
        }

        public ScopedBuffer(EGrabberCallbackOnDemand grabber, ulong timeout)
        {
            this.data = grabber.pop(timeout);
            grabberOD = grabber;
        }

        /// <summary>
        /// Takes a buffer that was already received, for instance the data argument of an
        /// onNewBufferEvent handler whose first argument is this grabber.
        /// </summary>
        public ScopedBuffer(EGrabberCallbackMultiThread grabber, NewBufferData data)
        {
            this.data = data;
            grabberMT = grabber;
        }

        public ScopedBuffer(EGrabberCallbackSingleThread grabber, NewBufferData data)
        {
            this.data = data;
            grabberST = grabber;
        }

        public ScopedBuffer(EGrabberCallbackOnDemand grabber, NewBufferData data)
        {
            this.data = data;
            grabberOD = grabber;
        }

        /// <summary>
        /// Checks the on-demand, single-thread and multi-thread fields in that order and casts the
        /// first non-null grabber pointer. If a constructor got a null grabber with data, as in new
        /// ScopedBuffer((EGrabberCallbackMultiThread)null, d), every later call through here throws
        /// ArgumentNullException named grabber.
        /// </summary>
        private QualaDex.Internal.EGrabberBase* getGrabber()
        {
            if (grabberOD != null)
            {
                return (QualaDex.Internal.EGrabberBase*)grabberOD.grabber;
            }
            if (grabberST != null)
            {
                return (QualaDex.Internal.EGrabberBase*)grabberST.grabber;
            }
            if (grabberMT != null)
            {
                return (QualaDex.Internal.EGrabberBase*)grabberMT.grabber;
            }
            throw new ArgumentNullException("grabber");
        }

        /// <summary>
        /// The overloads add an index and then save parameters, and all of them hand the native
        /// grabber and this buffer to Module1.bnm.
        /// </summary>
        public void saveToDisk(string filepath)
        {
            Module1.bnm(this.getGrabber(), this.data, filepath);
        }

        public void saveToDisk(string filepath, long index)
        {
            Module1.bnm(this.getGrabber(), this.data, filepath, index);
        }

        public void saveToDisk(string filepath, long index, ImageSaveToDiskParams parameters)
        {
            Module1.bnm(this.getGrabber(), this.data, filepath, index, parameters);
        }

        /// <summary>
        /// Resolves the grabber on each call, so it fails the same way as saveToDisk when none was
        /// set.
        /// </summary>
        public BufferInfo getInfo()
        {
            return Module1.bnn(this.getGrabber(), this.data);
        }

        /// <summary>
        /// Does not call getGrabber, so it works even when no grabber field is set.
        /// </summary>
        public IntPtr getUserPointer()
        {
            return data.userPointer;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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

        ~ScopedBuffer()
        {
            this.Dispose(false);
        }
    }
}
