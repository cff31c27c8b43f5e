/*
 * Orders show priority from NONE (0) through BOTTOM and MIDDLE to HIGHEST (3).
 */
namespace Client.Utils
{
	public enum SHOW_PRIORIY : int
	{
		NONE = 0,
		BOTTOM,
		MIDDLE,
		HIGHEST,
	}
}
