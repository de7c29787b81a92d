/*
 * Event record for I/O toolbox events: a timestamp, a numid and three context words.
 */
namespace Euresys
{
	public struct IoToolboxData
	{
		public ulong timestamp;

		public uint numid;

		public uint context1;

		public uint context2;

		public uint context3;
	}
}
