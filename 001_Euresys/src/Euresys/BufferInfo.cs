/*
 * Describes an image buffer by its native address, byte sizes, line pitch, width, delivered height
 * and pixel format.
 */
using System;

namespace Euresys
{
	public struct BufferInfo
	{
		public IntPtr basePtr;

		public ulong size;
		
		public ulong linePitch;

		public ulong width;

		public ulong deliveredHeight;

		public string pixelFormat;

		public int bitsPerPixel;
	}
}
