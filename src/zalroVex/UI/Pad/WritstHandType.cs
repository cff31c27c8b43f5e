/*
 * Hand motion kinds numbered 0 to 3; none is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum WritstHandType
	{
		none,
		RadialUlnar,
		SupiPronation,
		FlexionExtesion
	}
}
