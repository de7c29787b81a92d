/*
 * Event record for device error events: a timestamp, a numid and three context words.
 */
namespace Euresys
{
	public struct DeviceErrorData
	{
		public ulong timestamp;

		public uint numid;

		public uint context1;

		public uint context2;

		public uint context3;
	}
}
