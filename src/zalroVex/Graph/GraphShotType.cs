/*
 * Graph shot operations numbered 0 to 7; None is the zero default.
 */
namespace zalroVex.Graph
{
	public enum GraphShotType
	{
		None,
		CreateCoordinate,
		CreateCurve,
		LoadCoordinate,
		LoadCurve,
		SaveCoordinate,
		SaveCurve,
		CurveRange
	}
}
