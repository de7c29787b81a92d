/*
 * Snapshots an I/O toolbox event. The constructor gets a pointer to the native record behind the
 * box and copies it into a managed struct with PtrToStructure, so the properties never touch
 * native memory afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Euresys.EGrabber
{
    public class IoToolboxData
    {
        internal IoToolboxData(Internal.BoxRef<Internal.Eur_IoToolboxData> box)
        {
            Internal.NativeMethods.Eur_IoToolboxData__as__Euresys_IoToolboxData(box, out var ptr);
            _ioToolboxData = Marshal.PtrToStructure<Internal.Euresys_IoToolboxData>(ptr);
        }

        public UInt64 Timestamp
        {
            get
            {
                return _ioToolboxData.timestamp;
            }
        }

        /// <summary>
        /// The raw numeric id is cast to EVENT_DATA_NUMID unchecked, so ids without a named member
        /// come through as plain numeric enum values.
        /// </summary>
        public EVENT_DATA_NUMID NumId
        {
            get
            {
                return (EVENT_DATA_NUMID)_ioToolboxData.numid;
            }
        }

        public uint Context1
        {
            get
            {
                return _ioToolboxData.context1;
            }
        }

        public uint Context2
        {
            get
            {
                return _ioToolboxData.context2;
            }
        }

        public uint Context3
        {
            get
            {
                return _ioToolboxData.context3;
            }
        }

        private readonly Internal.Euresys_IoToolboxData _ioToolboxData;
    }
}
