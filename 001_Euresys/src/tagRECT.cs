/*
 * Opaque 16-byte native tagRECT; the layout Size, not its one int, sets the length.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 16), UnsafeValueType, NativeCppClass]
internal struct tagRECT
{
	private int storage;
}
