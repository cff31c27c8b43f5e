/*
 * Graph kinds numbered 0 to 4; None is the zero default.
 */
namespace zalroVex
{
	public enum GraphType
	{
		None,
		Curve,
		Histogram,
		Pie,
		ThreeAxis
	}
}
