/*
 * Wraps a PORT_HANDLE in its own type, so interface handles stay distinct from other kinds.
 */
namespace Euresys.gc
{
	public struct IF_HANDLE
	{
		public PORT_HANDLE handle;
	}
}
