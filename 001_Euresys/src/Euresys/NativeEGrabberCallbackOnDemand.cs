/*
 * Opaque 48-byte native C++ object; only its size is visible, through the layout attribute.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Euresys
{
	[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass]
	public struct NativeEGrabberCallbackOnDemand
	{
		private long storage;
	}
}
