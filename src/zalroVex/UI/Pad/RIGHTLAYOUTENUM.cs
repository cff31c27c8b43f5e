/*
 * NONE is 0, so each LAYOUT_n member has the value n, from 1 to 3.
 */
namespace zalroVex.UI.Pad
{
	public enum RIGHTLAYOUTENUM
	{
		NONE,
		LAYOUT_1,
		LAYOUT_2,
		LAYOUT_3
	}
}
