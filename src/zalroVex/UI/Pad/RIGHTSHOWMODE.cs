/*
 * Right-side show modes numbered 0 to 2; NONE is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum RIGHTSHOWMODE
	{
		NONE,
		EXTEND,
		MINI
	}
}
