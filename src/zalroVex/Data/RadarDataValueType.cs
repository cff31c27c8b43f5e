/*
 * Kinds of radar value, numbered 0 to 6; None is the zero default.
 */
namespace zalroVex.Data
{
	public enum RadarDataValueType
	{
		None,
		Angle,
		Length,
		Speed,
		Text,
		Ratio,
		Others
	}
}
