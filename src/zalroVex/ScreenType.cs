/*
 * None is 0 and BackSwing is set to 7, so HipSpeed is 8 and values 1 to 6 name no member.
 */
namespace zalroVex
{
	public enum ScreenType
	{
		None,
		BackSwing = 7,
		HipSpeed
	}
}
