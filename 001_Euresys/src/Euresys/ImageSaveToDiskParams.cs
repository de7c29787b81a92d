/*
 * Bundles an IMAGE_CONVERT_OUTPUT_CONFIG with an integer quality setting.
 */
namespace Euresys
{
	public struct ImageSaveToDiskParams
	{
		public IMAGE_CONVERT_OUTPUT_CONFIG config;

		public int quality;
	}
}
