/*
 * Seven HDCP groups numbered 0 to 6; HDCPGroup1 is 0, the default.
 */
namespace zalroVex
{
	public enum UserHDCPGroup
	{
		HDCPGroup1,
		HDCPGroup2,
		HDCPGroup3,
		HDCPGroup4,
		HDCPGroup5,
		HDCPGroup6,
		HDCPGroup7
	}
}
