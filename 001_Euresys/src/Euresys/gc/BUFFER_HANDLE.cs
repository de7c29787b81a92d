/*
 * Wraps a PORT_HANDLE in its own type, so buffer handles stay distinct from other kinds.
 */
namespace Euresys.gc
{
	public struct BUFFER_HANDLE
	{
		public PORT_HANDLE handle;
	}
}
