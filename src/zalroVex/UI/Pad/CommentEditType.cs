/*
 * Comment edit contexts numbered 0 to 3; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum CommentEditType
	{
		None,
		HistList,
		Normal,
		Recording
	}
}
