/*
 * History list modes numbered 0 to 3; normal is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum SwingHistoryModel
	{
		normal,
		delete,
		export,
		import
	}
}
