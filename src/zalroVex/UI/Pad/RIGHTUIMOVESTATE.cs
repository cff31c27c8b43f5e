/*
 * Move phases NONE, START, MOVING and END, numbered 0 to 3.
 */
namespace zalroVex.UI.Pad
{
	public enum RIGHTUIMOVESTATE
	{
		NONE,
		START,
		MOVING,
		END
	}
}
