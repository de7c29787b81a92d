/*
 * Event data queries: the standard ones are 0 to 2, and the custom ones run from 1000 to 1004.
 */
namespace Euresys.gc
{
	public enum EVENT_DATA_INFO_CMD
	{
		EVENT_DATA_ID,
		EVENT_DATA_VALUE,
		EVENT_DATA_NUMID,
		EVENT_DATA_CUSTOM_ID = 1000,
		EVENT_DATA_CUSTOM_TIMESTAMP,
		EVENT_DATA_CUSTOM_CONTEXT_1,
		EVENT_DATA_CUSTOM_CONTEXT_2,
		EVENT_DATA_CUSTOM_CONTEXT_3
	}
}
