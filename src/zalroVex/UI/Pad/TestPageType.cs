/*
 * Test page kinds numbered 0 to 4; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum TestPageType
	{
		None,
		Select,
		Action,
		Review,
		Compare
	}
}
