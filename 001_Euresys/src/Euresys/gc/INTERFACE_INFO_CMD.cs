/*
 * Interface info queries numbered 0 to 2, plus a custom base at 1000.
 */
namespace Euresys.gc
{
	public enum INTERFACE_INFO_CMD
	{
		INTERFACE_INFO_ID,
		INTERFACE_INFO_DISPLAYNAME,
		INTERFACE_INFO_TLTYPE,
		INTERFACE_INFO_CUSTOM_ID = 1000
	}
}
