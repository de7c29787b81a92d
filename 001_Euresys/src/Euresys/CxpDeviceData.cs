/*
 * Event record for CXP device events: a timestamp, a numid and three context words.
 */
namespace Euresys
{
	public struct CxpDeviceData
	{
		public ulong timestamp;

		public uint numid;

		public uint context1;

		public uint context2;

		public uint context3;
	}
}
