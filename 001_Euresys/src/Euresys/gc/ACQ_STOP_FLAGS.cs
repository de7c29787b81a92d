/*
 * Stop flags: default is 0, kill is 1, and custom values start at 1000.
 */
namespace Euresys.gc
{
	public enum ACQ_STOP_FLAGS
	{
		ACQ_STOP_FLAGS_DEFAULT,
		ACQ_STOP_FLAGS_KILL,
		ACQ_STOP_FLAGS_CUSTOM_ID = 1000
	}
}
