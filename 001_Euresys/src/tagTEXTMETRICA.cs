/*
 * Opaque 56-byte native tagTEXTMETRICA; the layout Size, not its one int, sets the length.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass, UnsafeValueType]
internal struct tagTEXTMETRICA
{
	private int storage;
}
