/*
 * Event record for CXP interface events: a timestamp, a numid and three context words.
 */
namespace Euresys
{
	public struct CxpInterfaceData
	{
		public ulong timestamp;

		public uint numid;

		public uint context1;

		public uint context2;

		public uint context3;
	}
}
