/*
 * Wraps a PORT_HANDLE in its own type, so device handles stay distinct from other kinds.
 */
namespace Euresys.gc
{
	public struct DEV_HANDLE
	{
		public PORT_HANDLE handle;
	}
}
