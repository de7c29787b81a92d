/*
 * Opaque 24-byte native type_info object; only its size is declared here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 24), UnsafeValueType, NativeCppClass]
internal struct type_info
{
	private long storage;
}
