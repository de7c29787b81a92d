/*
 * Wraps a PORT_HANDLE in its own type, so event handles stay distinct from other kinds.
 */
namespace Euresys.gc
{
	public struct EVENT_HANDLE
	{
		public PORT_HANDLE handle;
	}
}
