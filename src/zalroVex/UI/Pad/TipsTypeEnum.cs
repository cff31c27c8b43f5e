/*
 * Tip kinds numbered 0 to 4; None is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum TipsTypeEnum
	{
		None,
		Club,
		Calibration,
		Connect,
		UserSelect
	}
}
