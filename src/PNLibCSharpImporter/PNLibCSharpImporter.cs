using System;
using System.Runtime.InteropServices;

namespace PNLibCSharpImporter
{
    /// <summary>
    /// Four 16-bit parts in Major, Minor, Revision, Build order, matching the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct DylibVersion
    {
        public UInt16 Major;
        public UInt16 Minor;
        public UInt16 Revision;
        public UInt16 Build;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct BoneInfo
    {
        public Int32 Index;
        /// <summary>
        /// Fixed 60-char ANSI buffer; longer bone names are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public String Name;
        public float Length;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct Vector3_t
    {
        public float x;
        public float y;
        public float z;
    };

    /// <summary>
    /// All fields are private with no accessors, so managed code cannot read them; this is a
    /// different type from Com.Torvafen.PNLibrary.BufferedSensorData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct BufferedSensorData
    {
        Int32 FrameIndex;
        Int32 OffsetCount;
        Int32 BoneId;
        Int32 SensorId;
        Quaternion4_t Rotation;
        Vector3_t Acc;
        Vector3_t Gyro;
    };


    /// <summary>
    /// Field order mirrors the native frame record; adding or moving a Vector3_t shifts every later
    /// field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct PropData
    {
        public Int32 FrameIndex;
        public Int32 BoneId;        //The id of this bone or the id of its parent bone when it belongs to this prop object.
        public Int32 SensorId;      //The id of this data source, only valid if the value of BoneId equals 0.
        public Quaternion4_t Rotation;
        public Vector3_t Acc;       //Linear acceleration of this bone.
        /// <summary>
        /// Gyro divided by 512 gives degrees per second; for example, a raw 1024 is 2 deg/s.
        /// </summary>
        public Vector3_t Gyro;      //Gyro speed of this bone. Data unit is 512 = 1 degree/s.
        public Vector3_t BoneStart;
        public Vector3_t BoneEnd;
        public Vector3_t BoneDisp;
        public Vector3_t BoneAngle;
        public Vector3_t SensorPosition;
        public Vector3_t SensorVelocity;
    };

    /// <summary>
    /// Explicit offsets: an enum at 0, then three 4-byte BOOLs at 4, 8 and 12, 16 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct EditingPoint
    {
        [FieldOffset(0)]
        public ConstraintPoint Point;
        [FieldOffset(4)]
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsEdit;
        [FieldOffset(8)]
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsContact;
        [FieldOffset(12)]
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsUseDefault;
    };

    /// <summary>
    /// Pack = 4 with a 4-byte BOOL and then a float gives 8 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct FootContactData
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsContact;
        public float FootHeight;
    };

    /// <summary>
    /// Six Int32 filter strengths; the comments give the IK direction that each one applies to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct SmoothFactors
    {
        public Int32 GlobalDisplacement;     //value of displacement filter for reverse simulate IK
        public Int32 GlobalRotation;         //value of rotation filter for reverse simulate IK
        public Int32 HipDisplacement;        //displacement filter of hip pin position for forward simulate IK
        public Int32 FeetDisplacement;       //displacement filter of foot pin position for forward simulate IK
        public Int32 HipRotation;            //rotation filter of hip pin position for forward simulate IK
        public Int32 FeetRotation;           //rotation filter of foot pin position for forward simulate IK
    };

    //used in RawDataPlay.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct ContactStatus
    {
        /// <summary>
        /// PointId takes ConstraintPoint values, so the Hip, FR, FL, HR and HL numbers apply here.
        /// </summary>
        public Int32 PointId;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsEdited;   // whether value is changed. Set false before calling _UpdateContactEditingStatus/_UpdateCurrentContactStatus. 
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsContact;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct FrameContactData
    {
        /// <summary>
        /// The five contact points follow frameIndex in this fixed order: Hip, RightFoot, LeftFoot,
        /// RightHand, LeftHand.
        /// </summary>
        public Int32 frameIndex;  //identifer of this frame.
        public ContactStatus Hip;
        public ContactStatus RightFoot;
        public ContactStatus LeftFoot;
        public ContactStatus RightHand;
        public ContactStatus LeftHand;
    };

    /// <summary>
    /// Four points describe where a prop is installed: a joint, a bone start and end, and the
    /// sensor position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct PropInstallationPosition
    {
        public Vector3_t Joint;
        public Vector3_t StartPoint;
        public Vector3_t EndPoint;
        public Vector3_t SensorPoint;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct PropInformation
    {
        /// <summary>
        /// SensorId is meaningful only when ParentBoneId is 0.
        /// </summary>
        public Int32 BoneId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String Name;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsEnable;
        public Int32 SensorId;   //Only valid when the value of ParentBoneId equals 0.
        public Int32 ParentBoneId;
    };
}
