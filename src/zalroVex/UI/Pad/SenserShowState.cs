/*
 * Show states numbered 0 to 3; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum SenserShowState
	{
		None,
		Show,
		Move,
		Hide
	}
}
