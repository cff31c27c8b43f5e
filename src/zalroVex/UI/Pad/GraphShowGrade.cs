/*
 * Graph show grades None, All and Lite, numbered 0 to 2.
 */
namespace zalroVex.UI.Pad
{
	public enum GraphShowGrade
	{
		None,
		All,
		Lite
	}
}
