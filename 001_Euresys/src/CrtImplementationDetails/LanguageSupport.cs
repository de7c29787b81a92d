/*
 * Opaque 8-byte native C++ object; the layout Size, not the single field, sets its length.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace CrtImplementationDetails
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct LanguageSupport
	{
		private long storage;
	}
}
