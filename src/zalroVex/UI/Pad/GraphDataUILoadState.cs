/*
 * Graph UI load stages numbered 0 to 3; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum GraphDataUILoadState
	{
		None,
		InitWidget,
		GraphLoaded,
		MINI
	}
}
