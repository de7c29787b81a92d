/*
 * Copies a native info-command result out of its box once, at construction, into a private struct;
 * DataSize and DataType then read that copy as UInt64 and INFO_DATATYPE.
 */
using System;

namespace Euresys.EGrabber
{
    public sealed class InfoCommandInfo
    {
        internal InfoCommandInfo(Internal.BoxRef<Internal.Eur_InfoCommandInfo> box)
        {
            cinfo = default(Internal.cInfoCommandInfo);
            Internal.NativeMethods.from_box_Eur_InfoCommandInfo__from__cInfoCommandInfo_p(box, ref cinfo);
        }

        public UInt64 DataSize
        {
            get
            {
                return (UInt64)cinfo.dataSize;
            }
        }

        public INFO_DATATYPE DataType
        {
            get
            {
                return (INFO_DATATYPE)cinfo.dataType;
            }
        }

        private Internal.cInfoCommandInfo cinfo;
    }
}
