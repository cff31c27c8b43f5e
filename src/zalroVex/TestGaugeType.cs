/*
 * Gauge codes sit in numeric blocks: 1 to 4, 21, 31 to 33, 51 to 53, 71 to 72, 91 to 93, then 100,
 * 110 and 120; other values name no member.
 */
namespace zalroVex
{
	public enum TestGaugeType
	{
		None,
		HeadTurn,
		SpineTurn,
		PelvisTurn,
		KneesTurn,
		PelvicTilt = 21,
		ShoulderSideBend = 31,
		SpineSideBend,
		PelvisSideBend,
		RightLegVerticalAngle = 51,
		LeftLegVerticalAngle,
		SpineTilt,
		RightShoulder9090Rotate = 71,
		LeftShoulder9090Rotate,
		RightLegTurn = 91,
		LeftLegTurn,
		HipRotation,
		ForeArmBackSwing = 100,
		HipSpeed = 110,
		PelvisSway = 120
	}
}
