/*
 * Page kinds numbered 0 to 6; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum PageType
	{
		None,
		Users,
		Swing,
		Review,
		Compare,
		Test,
		Tutorial
	}
}
