/// <summary>
/// Serializable set of twelve body measurements with default values, read one at a time by
/// SkeletonTypeUI value through getValue.
/// </summary>
[System.Serializable]
public class BoneDimension
{
	public double Head = 20f;

	public double Neck = 7f;

	public double Body = 60f;

	public double ShoulderWidth = 41f;

	public double UpperArm = 25.75f;

	public double Forearm = 28.5f;

	public double Palm = 20f;

	public double HipWidth = 26f;

	public double UpperLeg = 51f;

	public double LowerLeg = 46f;

	public double HeelHeight = 5f;

	public double FootLength = 14f;

	/// <summary>
	/// Each tested type maps to one field: LeftShoulder reads ShoulderWidth and Hips reads
	/// HipWidth. Limb lengths are reached only through the Left members; for example, LeftArm
	/// returns UpperArm, 25.75 by default. Any type not tested here returns 0.0.
	/// </summary>
	public double getValue(SkeletonTypeUI type)
	{
		if (type == SkeletonTypeUI.Head)
		{
			return this.Head;
		}
		if (type == SkeletonTypeUI.Neck)
		{
			return this.Neck;
		}
		if (type == SkeletonTypeUI.Spine)
		{
			return this.Body;
		}
		if (type == SkeletonTypeUI.LeftShoulder)
		{
			return this.ShoulderWidth;
		}
		if (type == SkeletonTypeUI.Hips)
		{
			return this.HipWidth;
		}
		if (type == SkeletonTypeUI.LeftForeArm)
		{
			return this.Forearm;
		}
		if (type == SkeletonTypeUI.LeftArm)
		{
			return this.UpperArm;
		}
		if (type == SkeletonTypeUI.LeftHand)
		{
			return this.Palm;
		}
		if (type == SkeletonTypeUI.LeftUpLeg)
		{
			return this.UpperLeg;
		}
		if (type == SkeletonTypeUI.LeftLeg)
		{
			return this.LowerLeg;
		}
		if (type == SkeletonTypeUI.HeelHeight)
		{
			return this.HeelHeight;
		}
		if (type == SkeletonTypeUI.LeftFoot)
		{
			return this.FootLength;
		}
		return 0.0;
	}
}
