/*
 * Simple show layouts numbered 0 to 3; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum SimpleShowType
	{
		None,
		Verticel,
		BigAndHorizontal,
		FullScreen
	}
}
