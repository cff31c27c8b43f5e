/*
 * Kinds of opened data numbered 0 to 4; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum OpenDataType
	{
		None,
		Swing,
		Screens,
		Blank,
		Train
	}
}
