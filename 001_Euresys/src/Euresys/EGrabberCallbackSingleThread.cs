/*
 * Wraps a native single-thread grabber pointer together with nine public delegate slots for
 * grabber events. Eight event kinds each hand the wrapper and a typed data object to their
 * handler. The script UI callback takes an operation, a context pointer and string arguments, and
 * returns a status code plus an out string. cleanupEventDelegates clears every slot in one call.
 * Explicit disposal and finalization both go through release().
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

    public unsafe partial class EGrabberCallbackSingleThread : IDisposable
    {
        /// <summary>
        /// Null by default; ScopedBuffer casts it to the shared EGrabberBase pointer when this is
        /// the grabber it was built with.
        /// </summary>
        public NativeEGrabberCallbackSingleThread* grabber = default(NativeEGrabberCallbackSingleThread*);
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
        /// Clears all nine handler references so the delegates no longer keep their targets
        /// reachable from this object; grabber itself is not changed.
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
            // The disposing flag does not change the outcome: release() is called either way.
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
            // Keeps the finalizer from running release() again once Dispose() has done so.
            GC.SuppressFinalize(this);
        }

        ~EGrabberCallbackSingleThread()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The wrapper comes first in every event signature, so one method can be attached to
        /// several grabbers.
        /// </summary>
        public delegate void onCicEventDelegate(EGrabberCallbackSingleThread g, CicData data);

        public delegate void onCxpDeviceEventDelegate(EGrabberCallbackSingleThread g, CxpDeviceData data);

        public delegate void onCxpInterfaceEventDelegate(EGrabberCallbackSingleThread g, CxpInterfaceData data);

        public delegate void onDataStreamEventDelegate(EGrabberCallbackSingleThread g, DataStreamData data);

        public delegate void onDeviceErrorEventDelegate(EGrabberCallbackSingleThread g, DeviceErrorData data);

        public delegate void onIoToolboxEventDelegate(EGrabberCallbackSingleThread g, IoToolboxData data);

        public delegate void onNewBufferEventDelegate(EGrabberCallbackSingleThread g, NewBufferData data);

        public delegate void onRemoteDeviceEventDelegate(EGrabberCallbackSingleThread g, RemoteDeviceData data);

        /// <summary>
        /// Unlike the void event delegates, this one returns a status code and must assign its out
        /// value.
        /// </summary>
        public delegate Euresys.ge.GENAPI_UI_CALLBACK_RET_CODE onScriptUiCallbackDelegate(EGrabberCallbackSingleThread g, string operation, IntPtr context, Dictionary<string, string> args, out string value);
    }
}
