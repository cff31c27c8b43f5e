/*
 * Count (7) equals the number of platforms before it; Unknown sits apart at 100.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum Platform
	{
		Windows = 0,
		MacOSX = 1,
		iOS	= 2,
		tvOS = 3,
		Android	= 4,
		WindowsPhone = 5,
		WindowsUWP = 6,
		Count = 7,
		Unknown = 100,
	}
}
