/*
 * Start flags: the default is 0, custom flags begin at 1000, so the last one is 1001.
 */
namespace Euresys.gc
{
	public enum ACQ_START_FLAGS
	{
		ACQ_START_FLAGS_DEFAULT,
		ACQ_START_FLAGS_CUSTOM_ID = 1000,
		ACQ_START_FLAGS_CUSTOM_DO_NOT_ACTIVATE_SEQUENCER
	}
}
