/*
 * Seven height groups numbered 0 to 6; HeightGroup1 is 0, the default.
 */
namespace zalroVex
{
	public enum UserHeightGroup
	{
		HeightGroup1,
		HeightGroup2,
		HeightGroup3,
		HeightGroup4,
		HeightGroup5,
		HeightGroup6,
		HeightGroup7
	}
}
