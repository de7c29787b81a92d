/*
 * Event record for a new buffer: stream and buffer handles, user pointer, timestamp, owner, owner
 * type and buffer id.
 */
using System;

namespace Euresys
{
	public struct NewBufferData
	{
		public gc.DS_HANDLE dsh;

		public gc.BUFFER_HANDLE bh;
		
		public IntPtr userPointer;

        public ulong timestamp;

		public IntPtr owner;
		
		public SizeT ownerType;

		public SizeT bufferId;
	}
}
