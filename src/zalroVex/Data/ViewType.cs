/*
 * Three views numbered 0 to 2; topView is the zero default.
 */
namespace zalroVex.Data
{
	public enum ViewType
	{
		topView,
		FrontView,
		DTLView
	}
}
