/*
 * Seven age groups numbered 0 to 6; AgeGroup1 is 0, the default.
 */
namespace zalroVex
{
	public enum UserAgeGroup
	{
		AgeGroup1,
		AgeGroup2,
		AgeGroup3,
		AgeGroup4,
		AgeGroup5,
		AgeGroup6,
		AgeGroup7
	}
}
