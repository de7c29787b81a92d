/*
 * Wraps a PORT_HANDLE in its own type, so data stream handles stay distinct from other kinds.
 */
namespace Euresys.gc
{
	public struct DS_HANDLE
	{
		public PORT_HANDLE handle;
	}
}
