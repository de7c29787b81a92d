/*
 * Event info queries numbered 0 to 4, plus a custom base at 1000.
 */
namespace Euresys.gc
{
	public enum EVENT_INFO_CMD
	{
		EVENT_EVENT_TYPE,
		EVENT_NUM_IN_QUEUE,
		EVENT_NUM_FIRED,
		EVENT_SIZE_MAX,
		EVENT_INFO_DATA_SIZE_MAX,
		EVENT_INFO_CUSTOM_ID = 1000
	}
}
