/*
 * Remote device event record: a timestamp, eventNs, eventId, a size and a managed byte array.
 */
namespace Euresys
{
	public struct RemoteDeviceData
	{
		public ulong timestamp;
		
		public uint eventNs;

		public uint eventId;

		public uint size;

		public byte[] data;
	}
}
