/*
 * Seven weight groups numbered 0 to 6; WeightGroup1 is 0, the default.
 */
namespace zalroVex
{
	public enum UserWeightGroup
	{
		WeightGroup1,
		WeightGroup2,
		WeightGroup3,
		WeightGroup4,
		WeightGroup5,
		WeightGroup6,
		WeightGroup7
	}
}
