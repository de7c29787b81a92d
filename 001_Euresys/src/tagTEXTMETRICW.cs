/*
 * Opaque 60-byte native tagTEXTMETRICW; the layout Size, not its one int, sets the length.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 60), UnsafeValueType, NativeCppClass]
internal struct tagTEXTMETRICW
{
	private int storage;
}
