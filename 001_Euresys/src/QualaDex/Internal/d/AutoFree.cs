/*
 * Declares an opaque eight-byte value type marking an unmanaged C++ class for interop.
 */
namespace QualaDex.Internal.d
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size=8)]
    internal struct AutoFree
    {
        /// <summary>
        /// Only field; its eight bytes fill the size fixed by StructLayout.
        /// </summary>
        private long storage;
    }
}
