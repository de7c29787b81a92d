/*
 * Bit flags, one per event data type, each a power of two; Any is -1, so every bit is set.
 */
namespace Euresys
{
	public enum EventSelector
	{
		Any = -1,
		NewBufferData = 1,
		IoToolboxData = 2,
		CicData = 4,
		DataStreamData = 8,
		CxpInterfaceData = 16,
		DeviceErrorData = 32,
		CxpDeviceData = 64,
		RemoteDeviceData = 128
	}
}
