/*
 * None is 0 and LoadFailed is pinned at 100.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum ErrorCode
	{
		None,
		LoadFailed = 100,
	}
}
