/*
 * Pixel byte order: unknown is 0, little is 1 and big is 2.
 */
namespace Euresys.gc
{
	public enum PIXELENDIANNESS_ID
	{
		PIXELENDIANNESS_UNKNOWN,
		PIXELENDIANNESS_LITTLE,
		PIXELENDIANNESS_BIG
	}
}
