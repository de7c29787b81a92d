/*
 * Wraps a native on-demand grabber pointer and exposes nine public delegate slots for events.
 * Eight of the slots deliver the wrapper plus a typed data object. The ninth is a script UI
 * callback that returns a status code along with an out string. Apart from events, ScopedBuffer
 * takes buffers from this class by calling pop with a timeout. cleanupEventDelegates clears all
 * slots, and Dispose and the finalizer both run release().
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

    public unsafe partial class EGrabberCallbackOnDemand : IDisposable
    {
        /// <summary>
        /// Null by default; ScopedBuffer reads it through getGrabber, which checks this grabber
        /// type before the other two.
        /// </summary>
        public NativeEGrabberCallbackOnDemand* grabber = default(NativeEGrabberCallbackOnDemand*);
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
        /// Sets all nine slots to null, dropping references to the handler targets while leaving
        /// grabber untouched.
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
            // release() runs on both paths; after an explicit Dispose, SuppressFinalize stops the
            // finalizer from repeating it.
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

        ~EGrabberCallbackOnDemand()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Each event delegate receives the sender first, so a shared handler can tell which
        /// grabber raised the event.
        /// </summary>
        public delegate void onCicEventDelegate(EGrabberCallbackOnDemand g, CicData data);

        public delegate void onCxpDeviceEventDelegate(EGrabberCallbackOnDemand g, CxpDeviceData data);

        public delegate void onCxpInterfaceEventDelegate(EGrabberCallbackOnDemand g, CxpInterfaceData data);

        public delegate void onDataStreamEventDelegate(EGrabberCallbackOnDemand g, DataStreamData data);

        public delegate void onDeviceErrorEventDelegate(EGrabberCallbackOnDemand g, DeviceErrorData data);

        public delegate void onIoToolboxEventDelegate(EGrabberCallbackOnDemand g, IoToolboxData data);

        public delegate void onNewBufferEventDelegate(EGrabberCallbackOnDemand g, NewBufferData data);

        public delegate void onRemoteDeviceEventDelegate(EGrabberCallbackOnDemand g, RemoteDeviceData data);

        /// <summary>
        /// The handler gets the operation name, an opaque IntPtr context and a string dictionary of
        /// arguments, and must set value before it returns.
        /// </summary>
        public delegate Euresys.ge.GENAPI_UI_CALLBACK_RET_CODE onScriptUiCallbackDelegate(EGrabberCallbackOnDemand g, string operation, IntPtr context, Dictionary<string, string> args, out string value);
    }
}
