/*
 * Queue operations numbered 0 to 4, with custom values starting at 1000.
 */
namespace Euresys.gc
{
	public enum ACQ_QUEUE_TYPE
	{
		ACQ_QUEUE_INPUT_TO_OUTPUT,
		ACQ_QUEUE_OUTPUT_DISCARD,
		ACQ_QUEUE_ALL_TO_INPUT,
		ACQ_QUEUE_UNQUEUED_TO_INPUT,
		ACQ_QUEUE_ALL_DISCARD,
		ACQ_QUEUE_CUSTOM_ID = 1000
	}
}
