/*
 * Wraps a native multi-thread grabber pointer and nine public delegate slots through which managed
 * handlers receive grabber events. Eight slots are event kinds, and each of those handlers gets
 * the wrapper and a typed data object. The ninth is a script UI callback that returns a status
 * code and an out string. Handlers are attached by writing the fields directly, and
 * cleanupEventDelegates drops them all at once. An explicit Dispose and the finalizer both end in
 * release().
 */
namespace Euresys
{
    using Euresys.ge;
    using global::Euresys;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public unsafe partial class EGrabberCallbackMultiThread : IDisposable
    {
        /// <summary>
        /// Starts as a null pointer; ScopedBuffer casts it to an EGrabberBase pointer for its
        /// native save and info calls.
        /// </summary>
        public NativeEGrabberCallbackMultiThread* grabber = default(NativeEGrabberCallbackMultiThread*);
        public onScriptUiCallbackDelegate onScriptUiCallback;
        public onNewBufferEventDelegate onNewBufferEvent;
        public onIoToolboxEventDelegate onIoToolboxEvent;
        public onCicEventDelegate onCicEvent;
        public onDataStreamEventDelegate onDataStreamEvent;
        public onCxpInterfaceEventDelegate onCxpInterfaceEvent;
        public onDeviceErrorEventDelegate onDeviceErrorEvent;
        public onCxpDeviceEventDelegate onCxpDeviceEvent;
        public onRemoteDeviceEventDelegate onRemoteDeviceEvent;

        /// <summary>
        /// Nulls every delegate slot, so the handlers and anything they capture are no longer
        /// referenced from here; the grabber pointer is left as it is.
        /// </summary>
        public void cleanupEventDelegates()
        {
            this.onScriptUiCallback = null;
            this.onNewBufferEvent = null;
            this.onIoToolboxEvent = null;
            this.onCicEvent = null;
            this.onDataStreamEvent = null;
            this.onCxpInterfaceEvent = null;
            this.onDeviceErrorEvent = null;
            this.onCxpDeviceEvent = null;
            this.onRemoteDeviceEvent = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches call release(), so cleanup is the same whether Dispose() or the
            // finalizer arrives here.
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
            // After an explicit dispose this stops the finalizer from calling release() a second
            // time.
            GC.SuppressFinalize(this);
        }

        ~EGrabberCallbackMultiThread()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Every event delegate takes the sending wrapper first, so one handler method can serve
        /// several grabbers and tell them apart.
        /// </summary>
        public delegate void onCicEventDelegate(EGrabberCallbackMultiThread g, CicData data);

        public delegate void onCxpDeviceEventDelegate(EGrabberCallbackMultiThread g, CxpDeviceData data);

        public delegate void onCxpInterfaceEventDelegate(EGrabberCallbackMultiThread g, CxpInterfaceData data);

        public delegate void onDataStreamEventDelegate(EGrabberCallbackMultiThread g, DataStreamData data);

        public delegate void onDeviceErrorEventDelegate(EGrabberCallbackMultiThread g, DeviceErrorData data);

        public delegate void onIoToolboxEventDelegate(EGrabberCallbackMultiThread g, IoToolboxData data);

        public delegate void onNewBufferEventDelegate(EGrabberCallbackMultiThread g, NewBufferData data);

        public delegate void onRemoteDeviceEventDelegate(EGrabberCallbackMultiThread g, RemoteDeviceData data);

        /// <summary>
        /// A C# handler must assign value before returning, as with any out parameter, and its
        /// return code goes back to the caller.
        /// </summary>
        public delegate Euresys.ge.GENAPI_UI_CALLBACK_RET_CODE onScriptUiCallbackDelegate(EGrabberCallbackMultiThread g, string operation, IntPtr context, Dictionary<string, string> args, out string value);
    }
}
