/*
 * Enumerates UI visibility states; SHOWING is 0 and NONE is last (8).
 */
namespace Client.Utils
{
	public enum UI_STATE : int
	{
		SHOWING = 0,
		SHOW,
		LEFTHIDE,
		RIGHTHIDE,
		LEFTMOSTHIDE,
		RIGHMOSTFHIDE,
		HIDE,
		HIDING,
		NONE
	}
}
