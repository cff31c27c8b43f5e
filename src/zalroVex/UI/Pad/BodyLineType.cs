namespace zalroVex.UI.Pad
{
	/// <summary>
	/// None is 0. Members number consecutively to HipForwardTilt = 22, so inserting a member
	/// renumbers the later ones.
	/// </summary>
	public enum BodyLineType
	{
		None,
		Head,
		Forearms,
		Shoulders,
		Ribcage,
		Pelvis,
		Knee,
		ForwardTilt,
		Thighs,
		SideTilt,
		LeadWrist,
		LeadArmAdduction,
		Arms,
		ArmsFore,
		ShouldersTilt,
		HipSideTilt,
		RibcageSideTilt,
		LeadEblowAngle,
		TrailElbowAngle,
		LeadKneeAngle,
		TrailKneeAngle,
		RibcageForwardTilt,
		HipForwardTilt,
		// Defaults of the body lines' RefreshLabel; appended so that no member is renumbered.
		FrontHead,
		Spine,
		Multi,
		Null = None
	}
}
