/*
 * Histogram axes X, Y and Z as 0, 1 and 2; X is the default.
 */
namespace zalroVex.Graph
{
	public enum HisogramAxisType
	{
		X,
		Y,
		Z
	}
}
