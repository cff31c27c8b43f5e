/*
 * Player actions numbered 0 to 3; Play is the zero default.
 */
namespace zalroVex.UI.Pad
{
	public enum PlayerAction
	{
		Play,
		pause,
		record,
		stoprecord
	}
}
