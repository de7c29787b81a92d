/*
 * Plain event record holding a 64-bit timestamp, a numid and three context words.
 */
namespace Euresys
{
	public struct CicData
	{
		public ulong timestamp;

		public uint numid;

		public uint context1;

		public uint context2;

		public uint context3;
	}
}
