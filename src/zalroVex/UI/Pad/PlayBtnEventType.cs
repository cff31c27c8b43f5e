/*
 * Play button events numbered 0 to 6, with Clear1 and Clear2 as separate values.
 */
namespace zalroVex.UI.Pad
{
	public enum PlayBtnEventType
	{
		None,
		Play,
		StopPlay,
		Record,
		StopRecord,
		Clear1,
		Clear2
	}
}
