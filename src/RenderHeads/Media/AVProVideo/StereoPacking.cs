/*
 * Says how stereo frames are packed: none, top-bottom or left-right.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum StereoPacking
	{
		None,
		TopBottom,
		LeftRight,
	}
}
