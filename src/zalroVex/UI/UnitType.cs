/*
 * Unit systems numbered 0 to 2; None is the zero default.
 */
namespace zalroVex.UI
{
	public enum UnitType
	{
		None,
		Metric,
		Imperial
	}
}
