/// <summary>
/// Shared enums of the swing client in the global namespace: axes, body parts and skeleton joints,
/// camera and club modes, sensor and connection states, server endpoints, swing phases, measured
/// angles and speeds, player and sync states, and graph table kinds. Their numeric values matter
/// wherever code casts them to int, as WebPlayerPlugin does to pick the club joint out of a frame's
/// skeleton array. Several enums add an alias member that reuses an earlier member's value, so both
/// names compare equal.
/// </summary>
public enum AxisType
{
	X = 0,
	Y = 1,
	Z = 2
}

public enum BodyType
{
	Head = 0,
	Body = 1,
	Leg = 2
}

public enum CameraMode
{
	OverHead = 0,
	DownLine = 1,
	FaceOn = 2
}

/// <summary>
/// ClubModeEnum has None at 0, but ClubType has no None, so a default ClubType is Wood.
/// </summary>
public enum ClubModeEnum
{
	None = 0,
	Wood = 1,
	Iron = 2,
	Wedge = 3,
	HyBrid = 4
}

public enum ClubType
{
	Wood = 0,
	Iron = 1
}

public enum CommandType
{
	Bone = 0,
	Swing = 1,
	Direction = 2
}

public enum DataSourceType
{
	NetWork = 0,
	File = 1
}

public enum EnmSenserAxisMode
{
	Six = 0,
	Nine = 1
}

/// <summary>
/// None (0) is separate from Unconnect (1), so a default value means neither connected nor
/// disconnected.
/// </summary>
public enum EnumConnectionStatus
{
	None = 0,
	Unconnect = 1,
	Connect = 2
}

/// <summary>
/// Members are numbered 0 to 6 in the order listed; the digits in the C_ names are not their stored
/// values.
/// </summary>
public enum EnumSenserChannel
{
	None = 0,
	C_2482 = 1,
	C_2402 = 2,
	C_2448 = 3,
	C_2475 = 4,
	C_2470 = 5,
	C_UNKNOW = 6
}

/// <summary>
/// Values are spaced out (1, 10 to 12, 15, 16, 20, 25), so an int cast to this type names a member
/// only for one of those exact values.
/// </summary>
public enum EnumUrl
{
	BASEURL = 1,
	Login = 10,
	Logout = 11,
	UserDataCheck = 12,
	UpLoadFileCheck = 15,
	UpLoadSwingData = 16,
	UpLoadComment = 20,
	UpLoadSnapShot = 25
}

public enum GraphUIDiriction
{
	Horizontal = 0,
	Vertical = 1,
	Null = 2
}

public enum HandEnum
{
	None = 0,
	LeftHand = 1,
	RightHand = 2
}

public enum HandMode
{
	None = 0,
	Init = 1,
	Grip = 2,
	Test = 3
}

/// <summary>
/// Starts at 1 with no member at 0, so default(HandleType) matches no name; 19, 20 and 48 to 50 are
/// also unused.
/// </summary>
public enum HandleType
{
	ShoulderLineAngle = 1,
	KneeAngle = 2,
	ThoraxSideBendAngle = 3,
	ThoraxForwardBendAngle = 4,
	HipTwistAngle = 5,
	Spine3TwistAngle = 6,
	HipAngleSpeed = 7,
	ClubAngleSpeed = 8,
	LeadarmAngleSpeed = 9,
	Spine3AngleSpeed = 10,
	HandTwistAngleSpeed = 11,
	XFactor = 12,
	HipXPos = 13,
	HipYRot = 14,
	PelvisSideBendAngle = 15,
	PelvisForwardBendAngle = 16,
	ClubShaftAngle = 17,
	ClubHeadVelocity = 18,
	HipZPos = 21,
	HipYPos = 22,
	Spine3XPos = 23,
	Spine3ZPos = 24,
	Spine3YPos = 25,
	HandTwistAngle = 26,
	HeadSway = 27,
	HeadThrust = 28,
	HeadLift = 29,
	SpineAxisForwardBendAngle = 30,
	SpineAxisSideBendAngle = 31,
	HeadForwardBendAngle = 32,
	HeadSideBendAngle = 33,
	HeadTwistAngle = 34,
	HeadPosition = 35,
	LeftHandXRot = 36,
	LeftHandYRot = 37,
	LeftHandZRot = 38,
	RightHandXRot = 39,
	RightHandYRot = 40,
	RightHandZRot = 41,
	LeadHandXRotation = 42,
	LeadHandYRotation = 43,
	LeadHandZRotation = 44,
	LeadArmAdduction = 45,
	LeadWristSetAngle = 46,
	ShoulderAngleSpeed = 47,
	LeftHandZRotTest = 51,
	RightHandZRotTest = 52,
	BodyYRotateTrest = 53,
	COMXPos = 54,
	COMYPos = 55,
	COMZPos = 56
}

/// <summary>
/// max is 0, so a default HeightType means max.
/// </summary>
public enum HeightType
{
	max = 0,
	min = 1
}

/// <summary>
/// Values are grouped by range: 1 to 12 positions, 21 to 33 turns and hand rotations, 41 to 45 line
/// angles, 51 to 56 speeds, 61 to 73 bend and tilt angles, 76 to 82 arm and joint angles, 86 club
/// speed, and 101 to 104 test variants.
/// </summary>
public enum HitDataCounterType
{
	HeadSway = 1,
	HeadThrust = 2,
	HeadLift = 3,
	HipSway = 4,
	HipThrust = 5,
	HipLift = 6,
	Spine3Sway = 7,
	Spine3Thrust = 8,
	Spine3Lift = 9,
	COMSway = 10,
	COMThrust = 11,
	COMLift = 12,
	Spine3TurnAngle = 21,
	HipTurnAngle = 22,
	HeadTurnAngle = 23,
	ClubShaftAngle = 24,
	LeftHandRotationX = 25,
	LeftHandRotationY = 26,
	LeftHandRotationZ = 27,
	RightHandRotationX = 28,
	RightHandRotationY = 29,
	RightHandRotationZ = 30,
	LeadHandRotationX = 31,
	LeadHandRotationY = 32,
	LeadHandRotationZ = 33,
	ShoulderLineAngle = 41,
	ThighLineAngle = 42,
	KneeLineAngle = 43,
	ArmLineAngle = 44,
	ArmForeLineAngle = 45,
	Spine3AngleSpeed = 51,
	ShoulderAngleSpeed = 52,
	LeadarmAngleSpeed = 53,
	HipAngleSpeed = 54,
	ClubAngleSpeed = 55,
	HandTwistAngleSpeed = 56,
	Spine3SideBendAngle = 61,
	Spine3ForwardBendAngle = 62,
	HipSideBendAngle = 63,
	HipForwardBendAngle = 64,
	HeadSideBendAngle = 65,
	HeadForwardBendAngle = 66,
	HipSideTiltAngle = 67,
	Spine3SideTiltAngle = 68,
	HipForwardTiltAngle = 69,
	Spine3ForwardTiltAngle = 70,
	SpineForwardTiltAngle = 71,
	SpineSideTiltAngle = 72,
	ShoulderTiltAngle = 73,
	XFactor = 76,
	LeadArmAdduction = 77,
	LeadWristSetAngle = 78,
	LeadElbow = 79,
	TrailElbow = 80,
	LeadKnee = 81,
	TrailKnee = 82,
	ClubHeadSpeed = 86,
	TestHeadTurnAngle = 101,
	TestSpine3TurnAngle = 102,
	TestHipTurnAngle = 103,
	TestKneeLineAngle = 104
}

/// <summary>
/// Numbered 0 to 11 in the order listed, so Null comes after End rather than at 0.
/// </summary>
public enum HitState
{
	Idle = 0,
	ClubPlan = 1,
	LForeArmPlan = 2,
	ClubHeightMax = 3,
	LForeArmPlanBack = 4,
	ClubPlanBack = 5,
	ClubVertical = 6,
	ClubPlanOver = 7,
	RForeArmPlan = 8,
	ClubHeightEndMax = 9,
	End = 10,
	Null = 11
}

/// <summary>
/// SpineForward and its alias share 0, so ToString on that value can give either name; the same
/// holds for every alias in this file.
/// </summary>
public enum KeyCalcuTilt
{
	SpineForward = 0,
	SpineSide = 1,
	// The forward tilt of the spine (GraphKeyCalculate.GetSkeletonsTilt).
	Spine = SpineForward
}

public enum KeyCalcuTurn
{
	Shoulder = 0,
	Spine = 1,
	Pelvis = 2
}

/// <summary>
/// The digit in a member's name is not its value: P4 is 3, P7 is 4 and P10 is 5.
/// </summary>
public enum PNHitDataEnqueueResult
{
	Normal = 0,
	P1 = 1,
	P2 = 2,
	P4 = 3,
	P7 = 4,
	P10 = 5,
	End = 6
}

public enum PeakValueType
{
	PeakNull = 0,
	PeakMin = 1,
	PeakMax = 2
}

public enum PlayTimePoint
{
	None = 0,
	StartRecord = 1,
	RecordFail = 2,
	RecordSuccess = 3,
	LoadDataSuccess = 4,
	PlayStart = 5,
	PlayEnd = 6,
	// Compared by RadarMonitor.
	OpenScreeDataSuccess = 7
}

public enum PlayerMode
{
	SwingMode = 0,
	TimeMode = 1
}

/// <summary>
/// Null is 0, so a default PlayerState is Null.
/// </summary>
public enum PlayerState
{
	Null = 0,
	Play = 1,
	Pause = 2,
	Recording = 3,
	ReadyToPlay = 4,
	ReadyToRecord = 5
}

public enum ReturnDataType
{
	None = 0,
	Bytes = 1,
	String = 2
}

public enum RotateType
{
	Horizontal = 0,
	Vertical = 1
}

public enum SOUND
{
	READY = 0,
	COLLECT = 1
}

public enum ShowBodyEnum
{
	None = 0,
	Hand = 1,
	AllBody = 2
}

public enum SkeleMoveType
{
	Sway = 0,
	Thrust = 1,
	Lift = 2
}

/// <summary>
/// Values double as array indexes: WebPlayerPlugin reads skeletonsData[(int)SkeletonType.Club],
/// which is index 21.
/// </summary>
public enum SkeletonType
{
	Hips = 0,
	RightUpLeg = 1,
	RightLeg = 2,
	RightFoot = 3,
	LeftUpLeg = 4,
	LeftLeg = 5,
	LeftFoot = 6,
	RightShoulder = 7,
	RightArm = 8,
	RightForeArm = 9,
	RightHand = 10,
	LeftShoulder = 11,
	LeftArm = 12,
	LeftForeArm = 13,
	LeftHand = 14,
	Head = 15,
	Neck = 16,
	Spine3 = 17,
	Spine2 = 18,
	Spine1 = 19,
	Spine = 20,
	Club = 21
}

/// <summary>
/// Same names and values as SkeletonType from 0 to 21, plus HeelHeight at 22, so a cast between the
/// two keeps the joint for 0 to 21.
/// </summary>
public enum SkeletonTypeUI
{
	Hips = 0,
	RightUpLeg = 1,
	RightLeg = 2,
	RightFoot = 3,
	LeftUpLeg = 4,
	LeftLeg = 5,
	LeftFoot = 6,
	RightShoulder = 7,
	RightArm = 8,
	RightForeArm = 9,
	RightHand = 10,
	LeftShoulder = 11,
	LeftArm = 12,
	LeftForeArm = 13,
	LeftHand = 14,
	Head = 15,
	Neck = 16,
	Spine3 = 17,
	Spine2 = 18,
	Spine1 = 19,
	Spine = 20,
	Club = 21,
	HeelHeight = 22
}

public enum SyncDataType
{
	SwingData = 0,
	ScreenData = 1,
	// WebAccessManager's name for SwingData.
	HitData = SwingData
}

public enum SyncState
{
	None = 0,
	Uping = 1,
	Uped = 2,
	UpFail = 3,
	Downing = 4,
	Downed = 5,
	DonwFail = 6,
	// SyncObject's name for None: a queued item not yet uploaded.
	NormalNotUp = None
}

public enum SystemState
{
	Recording = 0,
	History = 1,
	Compare = 2,
	Test = 3,
	Settings = 4,
	Students = 5
}

/// <summary>
/// Values 17 to 49 are unused; the two test tables sit at 50 and 51.
/// </summary>
public enum TableType
{
	None = 0,
	Kinematic_Sequence = 1,
	Pelvis_and_Ribcage_Kinematic_Sequence = 2,
	Ribcage_and_Lead_Arm_Kinematic_Sequence = 3,
	Lead_Arm_and_Shaft_Kinematic_Sequence = 4,
	Lead_Wrist_Set_Angle = 5,
	Handle_Twist_Velocity = 6,
	Spine_Turn = 7,
	Lead_Arm_Adduction = 8,
	Shoulder_vs_Ribcage = 9,
	Pelvis_Sway_Trust_Lift = 10,
	Shoulder_vs_Ribcage_Turn = 11,
	Hand_X = 12,
	Hand_Y = 13,
	Hand_Z = 14,
	Pelvis_Rotation_and_Tilts = 15,
	Ribcage_Rotation_and_Tilts = 16,
	Test_Body_Y_Rotate = 50,
	Test_Hand_Z_Rotate = 51,
	// SwingCurveGraphItem's names of the bar tables: SwingCurveImageGraphItem tests the same places with 10, 12, 13 and 14.
	TableType_DescentAngle = Pelvis_Sway_Trust_Lift,
	TableType_HitRate = Hand_X,
	TableType_Offsetvalue = Hand_Y,
	TableType_Test = Hand_Z
}
