/*
 * Connects a native motion-tracking library to the game. It sets up one avatar, binds body and
 * club sensors to it, and turns the library's callbacks into game-side bone data. init runs once
 * per avatar (until destroy) and chains initForSensors, initForCalibration and initForHitData,
 * which register the native callbacks. Each frame starts in OnPNCalculatedBinaryDataBoardcast,
 * which opens a new currentHitData; the body-mass, prop and BVH callbacks then fill it, and
 * PostHandleHitData copies the shared currentBoneDataList into it and hands it to SenserManager.
 * Buffered and triggered club samples skip that frame and go straight to SenserManager. Incoming
 * vectors pass through the parse helpers' axis conversions, and many are then turned by
 * rotationZeroout.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using zalroVex;
using zalroVex.Data;
using Client.Utils;
using PNLibCSharpImporter;

namespace Com.Torvafen.PNLibrary
{
    /// <summary>
    /// All state is static, so the class serves one avatar id at a time, and every native callback
    /// filters on that id.
    /// </summary>
    public class PNLibManager
    {
        public delegate void PNEventDataRateBoardcastHandler(List<SenserStatusInfo> list);
        public static event PNEventDataRateBoardcastHandler OnDataRateReceived;

        public delegate void PNLibCalibrationProgressHandler(KeyValuePair<CalibrationTypes, int> progress);
        /// <summary>
        /// Raised by OnCalibrationProgressReceived with the calibration type and a whole-number
        /// percent from 0 to 100.
        /// </summary>
        public static event PNLibCalibrationProgressHandler OnCalibrationProgress;

        public delegate void PNLibSensorsRateHandler(List<KeyValuePair<int, PNLibSensorInfo>> rate);
        public static event PNLibSensorsRateHandler EventSensorsRate;

        /// <summary>
        /// Fraction of the palm length that offsets the club's joint point from the hand centre in
        /// SetCurrentClubInfo; e.g. palm 10 gives 10 * 0.3 / 100 = 0.03.
        /// </summary>
        public const float GRASP_CLUB_HAND_RATIO = 0.3f;
        /// <summary>
        /// Added to the sensor point's z in SetCurrentClubInfo, after the grip and grasp lengths
        /// have been scaled by 1/100.
        /// </summary>
        public const float GRASP_SENSOR_OFFSET = 0.01f;

        /// <summary>
        /// Positions of bones inside one BVH frame, counted in bones;
        /// OnPNEventBVHBinaryDataBoardcast multiplies them by 6 floats per bone. The gaps in the
        /// numbering (17 to 35, and 40 and up) are bones this class never reads.
        /// </summary>
        public const int Bvh_Bone_Order_Hips = 0;
        public const int Bvh_Bone_Order_RightUpLeg = 1;
        public const int Bvh_Bone_Order_RightLeg = 2;
        public const int Bvh_Bone_Order_RightFoot = 3;
        public const int Bvh_Bone_Order_LeftUpLeg = 4;
        public const int Bvh_Bone_Order_LeftLeg = 5;
        public const int Bvh_Bone_Order_LeftFoot = 6;

        public const int Bvh_Bone_Order_RightShoulder = 13;
        public const int Bvh_Bone_Order_RightArm = 14;
        public const int Bvh_Bone_Order_RightForeArm = 15;
        public const int Bvh_Bone_Order_RightHand = 16;

        public const int Bvh_Bone_Order_LeftShoulder = 36;
        public const int Bvh_Bone_Order_LeftArm = 37;
        public const int Bvh_Bone_Order_LeftForeArm = 38;
        public const int Bvh_Bone_Order_LeftHand = 39;

        public const int Bvh_Bone_Order_Head = 12;
        public const int Bvh_Bone_Order_Neck = 11;
        public const int Bvh_Bone_Order_Spine3 = 10;
        public const int Bvh_Bone_Order_Spine2 = 9;
        public const int Bvh_Bone_Order_Spine1 = 8;
        public const int Bvh_Bone_Order_Spine = 7;

        /// <summary>
        /// Bones per BVH frame: bvhDataFloatBuffer holds 59 * 6 = 354 floats.
        /// </summary>
        public const int PNLIB_BONE_COUNT = 59;
        /// <summary>
        /// 21 body bones plus the club, which sits last (index 21) in ALL_BONE_ID and
        /// currentBoneDataList; loops that stop at SWING_BONE_COUNT - 1 leave the club out.
        /// </summary>
        public const int SWING_BONE_COUNT = 22;

        /// <summary>
        /// Bytes that come before the first float in a calculated-data packet.
        /// </summary>
        private const int CACULATION_DATA_HEADER_LENGTH = 64;
        private const int BVH_DATA_HEADER_LENGTH = 64;
        /// <summary>
        /// Byte offset of the 32-bit frame index inside the 64-byte BVH header.
        /// </summary>
        private const int BVH_DATA_FRAME_INDEX_OFFSET = 58;
        /// <summary>
        /// Value in the native lost-status array that marks a bone as missed; any other value
        /// counts as present.
        /// </summary>
        private const int BONE_DATA_MISSING_STATUS_MISSED = 0;

        /// <summary>
        /// -1 means no avatar exists. init creates one only in that case, and destroy sets the id
        /// back. Every callback drops packets whose avatarIndex differs from it.
        /// </summary>
        public static int currentAvatarId = -1;

        /// <summary>
        /// Set true by StartCalibration and false by initForCalibration and StopCalibration.
        /// </summary>
        private static bool isCalibrating = false;
        private static CalibrationData currentCalibrationData = new CalibrationData();

        /// <summary>
        /// Defaults only: initForHitData overwrites all three from the config before it passes them
        /// to the library.
        /// </summary>
        public static float ParamJointStiffness = 0.65f;
        public static float ParamStepStiffness = 0.65f;
        public static float ParamStepConstraint = 0.45f;

        /// <summary>
        /// The first 21 entries line up with ALL_BONE_ID: entry i gives the BVH position of swing
        /// bone i. E.g. i = 7 (right shoulder) maps to 13, so its floats start at 6 * 13 = 78.
        /// </summary>
        public static int[] Bvh_Bone_Order_Array =
        {
	        Bvh_Bone_Order_Hips, 
            Bvh_Bone_Order_RightUpLeg,
	        Bvh_Bone_Order_RightLeg, 
            Bvh_Bone_Order_RightFoot,
            Bvh_Bone_Order_LeftUpLeg,
	        Bvh_Bone_Order_LeftLeg, 
            Bvh_Bone_Order_LeftFoot,
            Bvh_Bone_Order_RightShoulder,
	        Bvh_Bone_Order_RightArm, 
            Bvh_Bone_Order_RightForeArm,
            Bvh_Bone_Order_RightHand,
            Bvh_Bone_Order_LeftShoulder,
            Bvh_Bone_Order_LeftArm,
            Bvh_Bone_Order_LeftForeArm,
            Bvh_Bone_Order_LeftHand,
            Bvh_Bone_Order_Head,
            Bvh_Bone_Order_Neck,
            Bvh_Bone_Order_Spine3,
            Bvh_Bone_Order_Spine2,
            Bvh_Bone_Order_Spine1,
            Bvh_Bone_Order_Spine,
        };

        /// <summary>
        /// Shared scratch buffers that every packet reuses. Marshal.Copy needs packLen to be at
        /// most 4096 bytes. The calculated packet is read as 944 floats after its 64-byte header
        /// (bytes 64 to 3839), and the BVH packet as 354 floats (bytes 64 to 1479).
        /// </summary>
        private static byte[] caculationDataByteBuffer = new byte[4096];
        private static float[] caculationDataFloatBuffer = new float[944];
        private static byte[] bvhDataByteBuffer = new byte[4096];
        private static float[] bvhDataFloatBuffer = new float[354];

        /// <summary>
        /// Set by SetCurrentClubInfo and reset by initForHitData. The prop, buffered and triggered
        /// callbacks ignore data while it is false.
        /// </summary>
        private static bool isClubCollecting = false;
        /// <summary>
        /// Written only by SetCurrentClubInfo and SetCurrentPlayer. SetCurrentClubInfo does nothing
        /// until a user has been stored.
        /// </summary>
        private static ClubInfo currentClubData = null;
        private static UserInfo currentUserInfo = null;

        /// <summary>
        /// Holds the frame being assembled. OnPNCalculatedBinaryDataBoardcast creates it, the
        /// body-mass, prop and BVH callbacks fill it, and PostHandleHitData sets it to null. Those
        /// three callbacks drop their data while it is null, so they only contribute after a
        /// calculated packet has arrived.
        /// </summary>
        private static PNHitData currentHitData = null;
        /// <summary>
        /// One persistent entry per swing bone, overwritten on each frame; PostHandleHitData copies
        /// the values into the outgoing frame.
        /// </summary>
        private static PNBoneData[] currentBoneDataList = new PNBoneData[SWING_BONE_COUNT];
        /// <summary>
        /// The library fills this array by native bone id, so it spans FULL_BODY_BONE_COUNT entries
        /// in order to reach club id 160.
        /// </summary>
        private static int[] currentBoneDataMissingStatus = new int[FULL_BODY_BONE_COUNT];
        /// <summary>
        /// Set by PNZeroOut. The next frame that reaches PostHandleHitData recomputes
        /// rotationZeroout and is dropped instead of sent.
        /// </summary>
        private static bool flagZeroout = false;
        /// <summary>
        /// Applied by left multiplication to incoming vectors and rotations. It stays identity
        /// until PNZeroOut or a flagged frame sets it.
        /// </summary>
        private static Quaternion rotationZeroout = Quaternion.identity;

        // The native solver keeps calling its handlers: each stays referenced here, by delegate type.
        private static readonly Dictionary<Type, Delegate> nativeCallbacks = new Dictionary<Type, Delegate>();

        /// <summary>
        /// Stores the delegate under its own type and returns it, so a registration call can wrap
        /// the new handler inline. Registering the same delegate type again replaces the stored
        /// entry, so only the latest handler of each type stays held.
        /// </summary>
        private static T Keep<T>(T callback) where T : Delegate
        {
            nativeCallbacks[typeof(T)] = callback;
            return callback;
        }

        public static Quaternion RotationZeroout
        {
            get { return rotationZeroout; }
        }

        /// <summary>
        /// Runs only while no avatar exists, so repeated calls do nothing until destroy. The avatar
        /// must exist before the three init steps, because each of them passes currentAvatarId to
        /// the library; initForSensors may also read the current user through CreateSensorFilter.
        /// </summary>
        public static void init()
        {
            if (PNLibManager.currentAvatarId == -1)
            {
                PNLibCSharpImporter.PNLib.PNLibInit();
                PNLibManager.currentAvatarId = PNLibCSharpImporter.PNLib.PNCreateAvatar();
                PNLibCSharpImporter.PNLib.PNSetDataAcquisitionFrequency(96);
                PNLibCSharpImporter.PNLib.PNSetSensorSuitType(PNLibCSharpImporter.SensorSuitTypes.SS_NeuronNodes);
                PNLibCSharpImporter.PNLib.PNSetRunningMode(PNLibCSharpImporter.RunningMode.RM_Realtime);
                PNLibManager.initForSensors();
                PNLibManager.initForCalibration();
                PNLibManager.initForHitData();
            }
        }

        /// <summary>
        /// Releases the native library and resets the id so the next init starts over.
        /// nativeCallbacks keeps its delegates until init registers new ones.
        /// </summary>
        public static void destroy()
        {
            PNLibCSharpImporter.PNLib.PNLibRelease();
            PNLibManager.currentAvatarId = -1;
        }

        public static void PNPushData(byte[] data, int len)
        {
            PNLibCSharpImporter.PNLib.PNPushData(data, len);
        }

        public static void StartHitDataFileSaving()
        {
            PNLibCSharpImporter.PNLib.PNExportRawData();
        }

        public static void StopHitDataFileSaving()
        {
            PNLibCSharpImporter.PNLib.PNStopExportRawData();
        }

        #region Hit Data Callback
        /// <summary>
        /// Resets the per-frame state and configures the library's output before registering the
        /// frame callbacks. The three Set*DataType calls fix the formats that
        /// OnPNCalculatedBinaryDataBoardcast decodes. PNSetBvhDataFormat picks the YXZ order whose
        /// angle triples parseRotationFromBVH reorders.
        /// </summary>
        public static void initForHitData()
        {
            ParamJointStiffness = Base.It.ConfigData.ParamJointStiffness;
            ParamStepStiffness = Base.It.ConfigData.ParamStepStiffness;
            ParamStepConstraint = Base.It.ConfigData.ParamStepConstraint;

            flagZeroout = false;
            // The cast gives swing bone i the SkeletonType whose value is i, paired with native id
            // ALL_BONE_ID[i].
            for (int i = 0; i < SWING_BONE_COUNT; i++)
            {
                currentBoneDataList[i] = new PNBoneData((SkeletonType)(i), ALL_BONE_ID[i]);
            }
            // Every bone counts as missed until the first lost-status report arrives in the BVH
            // callback.
            for (int i = 0; i < FULL_BODY_BONE_COUNT; i++)
            {
                currentBoneDataMissingStatus[i] = BONE_DATA_MISSING_STATUS_MISSED;
            }

            PNLibCSharpImporter.PNLib.PNSetJointStiffness(currentAvatarId, ParamJointStiffness);
            PNLibCSharpImporter.PNLib.PNSetStepStiffness(currentAvatarId, ParamStepStiffness);
            PNLibCSharpImporter.PNLib.PNSetStepConstraint(currentAvatarId, ParamStepConstraint);
            PNLibCSharpImporter.PNLib.PNEnableFootLock(Base.It.ConfigData.enableFootLock);

            Params data = PNLibCSharpImporter.PNLib.GetKalmanParams(currentAvatarId);

            PNLibCSharpImporter.PNLib.PNSetCalculatedAccelerationDataType(OutputAccelerationTypes.AT_SensorRawData);
            PNLibCSharpImporter.PNLib.PNSetCalculatedGyroDataType(OutputGyroType.GY_GlobalSensorData);
            PNLibCSharpImporter.PNLib.PNSetCalculatedQuaternionDataType(OutputQuaternionTypes.QT_GlobalSensorQuat);
            PNLibCSharpImporter.PNLib.PNRegisterCalculatedDataBoardcastHandle(IntPtr.Zero, Keep(new PNCalculatedDataCallback(OnPNCalculatedBinaryDataBoardcast)));
            PNLibCSharpImporter.PNLib.PNRegisterBodyCenterMassCallback(IntPtr.Zero, Keep(new PNBodyMassVectorCallback(OnPNBodyMassVectorString)));

            PNLibCSharpImporter.PNLib.PNSetBvhDataFormat(true, RotateOrders.YXZ);
            PNLibCSharpImporter.PNLib.PNSetBvhDataWithReference(false);
            PNLibCSharpImporter.PNLib.PNRegisterBvhDataBoardcastHandle(IntPtr.Zero, Keep(new PNEventBVHDataBoardcastCallback(OnPNEventBVHBinaryDataBoardcast)));

            PNLibCSharpImporter.PNLib.PNPropHandleNodeAsBVHPart(currentAvatarId, PropIdentity.PI_Prop0, false);
            PNLibCSharpImporter.PNLib.PNRegisterPropDataCallbackHandle(IntPtr.Zero, Keep(new PNEventPropDataCallback(OnPNEventPropDataBoardcast)));

            PNLib.PNRegisterBufferedSensorDataCallbackHandle(IntPtr.Zero, Keep(new PNEventBufferedSensorDataCallback(OnPNEventBufferedSensorDataBoardcast)));
            PNLib.PNRegisterTriggeredSensorDataCallbackHandle(IntPtr.Zero, Keep(new PNEventTriggeredSensorDataCallback(OnPNEventTriggeredSensorDataBoardcast)));
            // Club collection stays off until SetCurrentClubInfo receives a non-null club.
            isClubCollecting = false;
        }

        /// <summary>
        /// Starts a new frame: it replaces currentHitData, so a frame that was never sent is
        /// dropped, clears the swing bones, then decodes the packet. Bone i's 16 floats start at 16
        /// * i, in this order: position 3, velocity 3, quaternion 4 (w first), acceleration 3,
        /// angular velocity 3. E.g. bone 2 uses floats 32 to 47. Only 21 * 16 = 336 of the 944
        /// decoded floats are read, and the club entry is left to the prop callback.
        /// </summary>
        private static void OnPNCalculatedBinaryDataBoardcast(IntPtr customObject,
            int avatarIndex,
            IntPtr pack,
            int packLen
            )
        {
            if (avatarIndex != PNLibManager.currentAvatarId)
            {
                return;
            }

            currentHitData = new PNHitData();
            for (int i = 0; i < currentBoneDataList.Length; i++)
            {
                currentBoneDataList[i].ClearData();
            }

            Marshal.Copy(pack, caculationDataByteBuffer, 0, packLen);

            int startIndex = CACULATION_DATA_HEADER_LENGTH;
            for (int i = 0; i < caculationDataFloatBuffer.Length; i++)
            {
                caculationDataFloatBuffer[i] = BitConverter.ToSingle(caculationDataByteBuffer, startIndex);
                startIndex += 4;
            }
            int offset = 0;
            for (int i = 0; i < SWING_BONE_COUNT - 1; i++)
            {
                PNBoneData bone = currentBoneDataList[i];
                // The bone length is asked from the library for each packet; the packet itself
                // does not carry it.
                bone.boneLength = PNLib.PNGetBoneLength(currentAvatarId, ALL_BONE_ID[i]);
                // The position is converted to game axes but, unlike the other four values, it is
                // not turned by rotationZeroout.
                parsePositionFromPNAxis(ref bone.sensorPosition, caculationDataFloatBuffer, offset);
                offset += 3;
                parsePositionFromPNAxis(ref bone.sensorSpeed, caculationDataFloatBuffer, offset);
                bone.sensorSpeed = rotationZeroout * bone.sensorSpeed;
                offset += 3;
                parseQuaternionFromPNAxis(ref bone.sensorQuaternion, caculationDataFloatBuffer, offset);
                bone.sensorQuaternion = rotationZeroout * bone.sensorQuaternion;
                offset += 4;
                parsePositionFromPNAxis(ref bone.sensorAccSpeed, caculationDataFloatBuffer, offset);
                bone.sensorAccSpeed = rotationZeroout * bone.sensorAccSpeed;
                offset += 3;
                parseRotationFromPNAxis(ref bone.sensorAngSpeed, caculationDataFloatBuffer, offset);
                bone.sensorAngSpeed = rotationZeroout * bone.sensorAngSpeed;
                offset += 3;
            }
        }

        /// <summary>
        /// Reads the centre of mass from text. Splitting on ':' and ' ' must give at least four
        /// tokens; the first token is skipped and the next three are the coordinates. E.g. "c: 0.1
        /// 0.2 0.3" gives 10, 20, 30 after the *100, and parsePositionFromBVH's /100 and mirrored x
        /// turn that into (-0.1, 0.2, 0.3) before rotationZeroout. Fewer tokens give the zero
        /// vector.
        /// </summary>
        public static void OnPNBodyMassVectorString(IntPtr customObject, int avatarIndex, string data)
        {
            if (currentHitData == null || avatarIndex != PNLibManager.currentAvatarId)
            {
                return;
            }
            float[] valueDatas = new float[3];
            string[] values = data.Split(new string[] { ":", " " }, StringSplitOptions.RemoveEmptyEntries);

            if (values != null && values.Length >= 4)
            {
                valueDatas[0] = values[1].ToFloat() * 100f;
                valueDatas[1] = values[2].ToFloat() * 100f;
                valueDatas[2] = values[3].ToFloat() * 100f;
            }
            else
            {
                valueDatas[0] = 0.0f;
                valueDatas[1] = 0.0f;
                valueDatas[2] = 0.0f;
            }

            parsePositionFromBVH(ref currentHitData.hitData.massCenter, valueDatas, 0);
            currentHitData.hitData.massCenter = rotationZeroout * currentHitData.hitData.massCenter;
        }

        /// <summary>
        /// Fills the club entry (index 21) of the open frame, and only when a club is set and a
        /// frame is open. The length comes from DataManager's current club scaled by 1/100, not
        /// from currentClubData. If the BVH callback runs later for the same frame, it overwrites
        /// the frame index set here.
        /// </summary>
        public static void OnPNEventPropDataBoardcast(IntPtr customObject, int avatarIndex, ref PropData propData)
        {
            if (currentHitData == null || avatarIndex != PNLibManager.currentAvatarId || !isClubCollecting)
            {
                return;
            }

            currentHitData.hasClubData = true;
            PNBoneData clubboneData = currentBoneDataList[SWING_BONE_COUNT - 1];
            clubboneData.boneLength = Singleton<DataManager>.Instance.CurrentClubInfo.swingLength / 100.0f;

            currentHitData.hitData.frameIndex = propData.FrameIndex;
            currentHitData.hitData.offsetIndex = 0;

            parsePositionFromPNAxis(ref clubboneData.sensorPosition, propData.SensorPosition);
            parsePositionFromPNAxis(ref clubboneData.sensorSpeed, propData.SensorVelocity);
            clubboneData.sensorSpeed = rotationZeroout * clubboneData.sensorSpeed;
            parseQuaternionFromClubSensorAxis(ref clubboneData.sensorQuaternion, propData.Rotation);
            clubboneData.sensorQuaternion = rotationZeroout * clubboneData.sensorQuaternion;
            parsePositionFromPNAxis(ref clubboneData.sensorAccSpeed, propData.Acc);
            clubboneData.sensorAccSpeed = rotationZeroout * clubboneData.sensorAccSpeed;
            parseRotationFromPNAxis(ref clubboneData.sensorAngSpeed, propData.Gyro);
            clubboneData.sensorAngSpeed = rotationZeroout * clubboneData.sensorAngSpeed;
            // Bone displacement and angle go through the BVH helpers, so they are scaled and
            // reordered like BVH data and are not rotated.
            parsePositionFromBVH(ref clubboneData.bonePosition, propData.BoneDisp);
            parseRotationFromBVH(ref clubboneData.boneRotation, propData.BoneAngle);
        }

        /// <summary>
        /// Handles one buffered club sample outside the frame cycle. It needs no open frame, only a
        /// set club and a current player in the Recording state. Each call builds a new
        /// PNBufferedBoneData tagged with the sample's frame index and offset, converts every
        /// vector to game axes, turns them by rotationZeroout (the position too), and passes the
        /// result straight to SenserManager.
        /// </summary>
        public static void OnPNEventBufferedSensorDataBoardcast(IntPtr customObject, int avatarIndex, ref BufferedSensorData propData)
        {
            if (avatarIndex != PNLibManager.currentAvatarId || !isClubCollecting)
            {
                return;
            }

            if (PeopleMag.CurrentPeolpe.playerState != PlayerState.Recording)
            {
                return;
            }

            int frameIndex = propData.BufferedData.FrameIndex;
            int frameOffset = propData.FrameOffset;
            PNBufferedBoneData clubboneData = new PNBufferedBoneData(frameIndex, frameOffset, SkeletonType.Club, BoneId_Club);
            clubboneData.boneLength = Singleton<DataManager>.Instance.CurrentClubInfo.swingLength / 100.0f;

            parsePositionFromPNAxis(ref clubboneData.sensorPosition, propData.BufferedData.SensorPosition);
            clubboneData.sensorPosition = rotationZeroout * clubboneData.sensorPosition;
            parsePositionFromPNAxis(ref clubboneData.sensorSpeed, propData.BufferedData.SensorVelocity);
            clubboneData.sensorSpeed = rotationZeroout * clubboneData.sensorSpeed;
            parseQuaternionFromClubSensorAxis(ref clubboneData.sensorQuaternion, propData.BufferedData.Rotation);
            clubboneData.sensorQuaternion = rotationZeroout * clubboneData.sensorQuaternion;
            parsePositionFromPNAxis(ref clubboneData.sensorAccSpeed, propData.BufferedData.Acc);
            clubboneData.sensorAccSpeed = rotationZeroout * clubboneData.sensorAccSpeed;
            parseRotationFromPNAxis(ref clubboneData.sensorAngSpeed, propData.BufferedData.Gyro);
            clubboneData.sensorAngSpeed = rotationZeroout * clubboneData.sensorAngSpeed;
            parsePositionFromBVH(ref clubboneData.bonePosition, propData.BufferedData.BoneDisp);
            parseRotationFromBVH(ref clubboneData.boneRotation, propData.BufferedData.BoneAngle);
            // The Euler angles become a quaternion, are pre-multiplied by rotationZeroout and go
            // back to Euler through QuaternionHelper, because a rotation can't be applied to Euler
            // angles directly.
            clubboneData.boneRotation = Com.Torvafen.Utils.QuaternionHelper.Quaternion2Euler(rotationZeroout * Quaternion.Euler(clubboneData.boneRotation));//PNLib data to game data

            MonoSingleton<SenserManager>.Instance.PNBufferedClubDataReceived(clubboneData);
        }

        /// <summary>
        /// Does the same conversion as the buffered handler, but without the Recording check, and
        /// carries the sample's isDirty and isImpact flags on to SenserManager.
        /// </summary>
        public static void OnPNEventTriggeredSensorDataBoardcast(IntPtr customObject, int avatarIndex, ref TriggeredSensorData propData)
        {
            if (avatarIndex != PNLibManager.currentAvatarId || !isClubCollecting)
            {
                return;
            }
            int frameIndex = propData.BufferedData.FrameIndex;
            int frameOffset = propData.FrameOffset;
            PNTriggeredBoneData clubboneData = new PNTriggeredBoneData(frameIndex, frameOffset, SkeletonType.Club, BoneId_Club, propData.isDirty, propData.isImpact);
            clubboneData.boneLength = Singleton<DataManager>.Instance.CurrentClubInfo.swingLength / 100.0f;

            parsePositionFromPNAxis(ref clubboneData.sensorPosition, propData.BufferedData.SensorPosition);
            clubboneData.sensorPosition = rotationZeroout * clubboneData.sensorPosition;
            parsePositionFromPNAxis(ref clubboneData.sensorSpeed, propData.BufferedData.SensorVelocity);
            clubboneData.sensorSpeed = rotationZeroout * clubboneData.sensorSpeed;
            parseQuaternionFromClubSensorAxis(ref clubboneData.sensorQuaternion, propData.BufferedData.Rotation);
            clubboneData.sensorQuaternion = rotationZeroout * clubboneData.sensorQuaternion;
            parsePositionFromPNAxis(ref clubboneData.sensorAccSpeed, propData.BufferedData.Acc);
            clubboneData.sensorAccSpeed = rotationZeroout * clubboneData.sensorAccSpeed;
            parseRotationFromPNAxis(ref clubboneData.sensorAngSpeed, propData.BufferedData.Gyro);
            clubboneData.sensorAngSpeed = rotationZeroout * clubboneData.sensorAngSpeed;
            parsePositionFromBVH(ref clubboneData.bonePosition, propData.BufferedData.BoneDisp);
            parseRotationFromBVH(ref clubboneData.boneRotation, propData.BufferedData.BoneAngle);
            clubboneData.boneRotation = Com.Torvafen.Utils.QuaternionHelper.Quaternion2Euler(rotationZeroout * Quaternion.Euler(clubboneData.boneRotation));//PNLib data to game data
            MonoSingleton<SenserManager>.Instance.PNTriggeredClubDataReceived(clubboneData);
        }

        /// <summary>
        /// Completes the frame that OnPNCalculatedBinaryDataBoardcast opened. It reads the frame
        /// index from the header, then bone positions and rotations from the body, then the
        /// per-bone lost status, and finally calls PostHandleHitData to send the frame. Only the
        /// root bone's position and rotation are turned by rotationZeroout.
        /// </summary>
        public static void OnPNEventBVHBinaryDataBoardcast(IntPtr customObject,
            int avatarIndex,
            IntPtr pack,
            int packLen
            )
        {
            if (currentHitData == null || avatarIndex != PNLibManager.currentAvatarId)
            {
                return;
            }

            Marshal.Copy(pack, bvhDataByteBuffer, 0, packLen);

            int frameIndex = BitConverter.ToInt32(bvhDataByteBuffer, BVH_DATA_FRAME_INDEX_OFFSET);
            currentHitData.hitData.frameIndex = frameIndex;
            currentHitData.hitData.offsetIndex = 0;

            int startIndex = BVH_DATA_HEADER_LENGTH;
            for (int i = 0; i < bvhDataFloatBuffer.Length; i++)
            {
                bvhDataFloatBuffer[i] = BitConverter.ToSingle(bvhDataByteBuffer, startIndex);
                startIndex += 4;
            }

            int offset = 0;
            for (int i = 0; i < SWING_BONE_COUNT - 1; i++)
            {
                PNBoneData bone = currentBoneDataList[i];
                // The offset is recomputed for each bone from its BVH position: 3 position floats,
                // then 3 rotation floats. E.g. i = 15 (head) maps to 12, so it reads floats 72 to
                // 74 and 75 to 77.
                offset = 6 * Bvh_Bone_Order_Array[i];
                parsePositionFromBVH(ref bone.bonePosition, bvhDataFloatBuffer, offset);
                offset += 3;
                parseRotationFromBVH(ref bone.boneRotation, bvhDataFloatBuffer, offset);
                if (i == 0)//root bone
                {
                    bone.bonePosition = rotationZeroout * bone.bonePosition;
                    bone.boneRotation = Com.Torvafen.Utils.QuaternionHelper.Quaternion2Euler(rotationZeroout * Quaternion.Euler(bone.boneRotation)); ;
                }
            }
            // The library fills the 167-entry array by native bone id. ALL_BONE_ID[i] equals i for
            // body bones and 160 for the club, so the lines below set flagDataNotMissed for bones
            // 0 to 15, Spine2 (18) and the club (21). These are exactly the bones listed in
            // BIND_BONE_ID.
            PNLib.PNGetBoneDataLostStatus(currentAvatarId, currentBoneDataMissingStatus);
            currentHitData.flagDataNotMissed[0] = currentBoneDataMissingStatus[ALL_BONE_ID[0]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[15] = currentBoneDataMissingStatus[ALL_BONE_ID[15]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[21] = currentBoneDataMissingStatus[ALL_BONE_ID[21]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[12] = currentBoneDataMissingStatus[ALL_BONE_ID[12]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[6] = currentBoneDataMissingStatus[ALL_BONE_ID[6]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[13] = currentBoneDataMissingStatus[ALL_BONE_ID[13]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[14] = currentBoneDataMissingStatus[ALL_BONE_ID[14]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[5] = currentBoneDataMissingStatus[ALL_BONE_ID[5]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[11] = currentBoneDataMissingStatus[ALL_BONE_ID[11]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[4] = currentBoneDataMissingStatus[ALL_BONE_ID[4]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[8] = currentBoneDataMissingStatus[ALL_BONE_ID[8]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[3] = currentBoneDataMissingStatus[ALL_BONE_ID[3]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[9] = currentBoneDataMissingStatus[ALL_BONE_ID[9]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[10] = currentBoneDataMissingStatus[ALL_BONE_ID[10]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[2] = currentBoneDataMissingStatus[ALL_BONE_ID[2]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[7] = currentBoneDataMissingStatus[ALL_BONE_ID[7]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[1] = currentBoneDataMissingStatus[ALL_BONE_ID[1]] != BONE_DATA_MISSING_STATUS_MISSED;
            currentHitData.flagDataNotMissed[18] = currentBoneDataMissingStatus[ALL_BONE_ID[18]] != BONE_DATA_MISSING_STATUS_MISSED;

            // Neck, Spine3, Spine1 and Spine are not in BIND_BONE_ID, so each counts as present
            // only when both bound bones around it are: Head and Spine2 for the upper two, Hips
            // and Spine2 for the lower two.
            currentHitData.flagDataNotMissed[BoneId_Neck] = currentHitData.flagDataNotMissed[BoneId_Head] && currentHitData.flagDataNotMissed[BoneId_Spine2];
            currentHitData.flagDataNotMissed[BoneId_Spine3] = currentHitData.flagDataNotMissed[BoneId_Head] && currentHitData.flagDataNotMissed[BoneId_Spine2];
            currentHitData.flagDataNotMissed[BoneId_Spine] = currentHitData.flagDataNotMissed[BoneId_Hips] && currentHitData.flagDataNotMissed[BoneId_Spine2];
            currentHitData.flagDataNotMissed[BoneId_Spine1] = currentHitData.flagDataNotMissed[BoneId_Hips] && currentHitData.flagDataNotMissed[BoneId_Spine2];
            PostHandleHitData();
        }

        /// <summary>
        /// Either uses the frame for zeroing or sends it on. With flagZeroout set, it recomputes
        /// rotationZeroout and drops the frame, so the first frame after PNZeroOut never reaches
        /// SenserManager. Otherwise it copies each skeleton entry from the swing bone with the same
        /// index, which needs skeletonsData to have at most 22 entries. It then hands the frame
        /// over and clears currentHitData, so later callbacks for that frame are ignored.
        /// </summary>
        private static void PostHandleHitData()
        {
            if (currentHitData == null)
            {
                return;
            }

            if (flagZeroout)
            {
                rotationZeroout = GetBodyRotationQuaternion();
                flagZeroout = false;
                currentHitData = null;
                return;
            }
            for (int i = 0; i < currentHitData.hitData.skeletonsData.Length; i++)
            {
                SkeletonData skel_hitData = currentHitData.hitData.skeletonsData[i];
                PNBoneData bone = currentBoneDataList[i];
                skel_hitData.rotation = bone.boneRotation;
                skel_hitData.position = bone.bonePosition;
                skel_hitData.accSpeed = bone.sensorAccSpeed;
                skel_hitData.angleSpeed = bone.sensorAngSpeed;
                skel_hitData.speed = bone.boneEndSpeed;
                skel_hitData.type = bone.boneType;
            }
            SkeletonData skel2 = currentHitData.hitData.skeletonsData[0];
            MonoSingleton<SenserManager>.Instance.PNHitDataReceived(currentHitData);
            currentHitData = null;
        }

        #endregion

        #region PN Sensor
        /// <summary>
        /// Does nothing until SetCurrentPlayer has stored a user, because the hand and palm come
        /// from that user. A null club disables prop 0 and club collection. Otherwise the club is
        /// enabled, parented to the gripping hand and given its installation points along z, all
        /// scaled by 1/100. E.g. graspLength 20, gripLength 25, swingLength 100 give start z =
        /// -0.2, end z = 1.0 and sensor z = 0.25 - 0.2 + 0.01 = 0.06.
        /// </summary>
        public static void SetCurrentClubInfo(ClubInfo club)
        {
            if (currentUserInfo == null)
            {
                return;
            }

            currentClubData = club;

            if (currentClubData == null)
            {
                PNLibCSharpImporter.PNLib.PNPropEnable(currentAvatarId, PropIdentity.PI_Prop0, false);
                isClubCollecting = false;
                return;
            }
            else
            {
                PNLibCSharpImporter.PNLib.PNPropEnable(currentAvatarId, PropIdentity.PI_Prop0, true);
                isClubCollecting = true;
            }

            int parentBoneId; Vector3_t installPosition;
            installPosition = new Vector3_t();
            // A true grasp_ClubeStyle picks the left hand with a positive x offset; false picks
            // the right hand with a negative one. Palm 10 gives +0.03 or -0.03.
            if (currentUserInfo.userBaseInfo.grasp_ClubeStyle)
            {
                parentBoneId = BoneId_LeftHand;
                installPosition.x = currentUserInfo.bodyInfo.palm * GRASP_CLUB_HAND_RATIO / 100.0f;
                installPosition.y = 0.0f;
                installPosition.z = 0.0f;
            }
            else
            {
                parentBoneId = BoneId_RightHand;
                installPosition.x = -currentUserInfo.bodyInfo.palm * GRASP_CLUB_HAND_RATIO / 100.0f;
                installPosition.y = 0.0f;
                installPosition.z = 0.0f;
            }

            PNLibCSharpImporter.PNLib.PNPropSetParent(currentAvatarId, PropIdentity.PI_Prop0, parentBoneId);

            PropInstallationPosition propData;

            propData = new PropInstallationPosition();
            propData.Joint = installPosition;//the center of hand
            Vector3_t startPoint;
            startPoint = new Vector3_t();
            startPoint.x = 0.0f;
            startPoint.y = 0.0f;
            startPoint.z = -club.graspLength / 100.0f;

            propData.StartPoint = startPoint;
            Vector3_t endPoint; endPoint = new Vector3_t();
            endPoint.x = 0.0f;
            endPoint.y = 0.0f;
            endPoint.z = club.swingLength / 100.0f;

            propData.EndPoint = endPoint;
            Vector3_t sensorPoint;
            sensorPoint = new Vector3_t();
            sensorPoint.x = 0.0f;
            sensorPoint.y = 0.0f;
            sensorPoint.z = club.gripLength / 100.0f + startPoint.z + GRASP_SENSOR_OFFSET;
            propData.SensorPoint = sensorPoint;

            PNLibCSharpImporter.PNLib.PNPropSetInstallationPosition(currentAvatarId, PropIdentity.PI_Prop0, propData);
        }

        /// <summary>
        /// Rebinds the sensors for the first user and whenever the grasp style changes. This
        /// happens before currentUserInfo is replaced, because the comparison needs the old user.
        /// user must not be null. Body measurements reach the library scaled by 1/100. The club's
        /// hand and offset are taken from currentUserInfo only when SetCurrentClubInfo runs, so a
        /// changed grip reaches the club only through that call.
        /// </summary>
        public static void SetCurrentPlayer(UserInfo user)
        {
            if (currentUserInfo == null || currentUserInfo.userBaseInfo.grasp_ClubeStyle != user.userBaseInfo.grasp_ClubeStyle)
            {
                initForSensors();
            }
            currentUserInfo = user;
            BodyInfo body = user.bodyInfo;

            BoneDimension_t dimension;
            dimension = new BoneDimension_t();
            dimension.Body = body.body / 100.0f;
            dimension.FootLength = body.footLength / 100.0f;
            dimension.Forearm = body.foreArm / 100.0f;
            dimension.Head = body.head / 100.0f;
            dimension.HeelHeight = body.heelHeight / 100.0f;
            dimension.HipWidth = body.hipWidth / 100.0f;
            dimension.LowerLeg = body.lowerLeg / 100.0f;
            dimension.Neck = body.neck / 100.0f;
            dimension.Palm = body.palm / 100.0f;
            dimension.ShoulderWidth = body.shoulderWidth / 100.0f;
            dimension.UpperArm = body.upperArm / 100.0f;
            dimension.UpperLeg = body.upperLeg / 100.0f;

            PNLibCSharpImporter.PNLib.SetBoneDimensions(currentAvatarId, dimension);
        }

        /// <summary>
        /// 由于PN算法影响, 需要总是重置数据.
        /// </summary>
        public static void StartHitDataCollecting()
        {
            // Zeroing comes first, so flagZeroout is already set when frames start and the first
            // complete frame only refreshes rotationZeroout. Buffered and triggered data are
            // cleared before the broadcasts are turned on.
            PNZeroOut();
            PNLibCSharpImporter.PNLib.PNClearBufferAndTriggerData(currentAvatarId);
            PNLibCSharpImporter.PNLib.PNEnableCalculationDataBoardcast(true);
            PNLibCSharpImporter.PNLib.PNEnableBvhDataBoardcast(true);
            PNLib.PNEnableBodyCenterMassDataBoardcast(true);
        }

        /// <summary>
        /// Clears the library's buffered and triggered data, then turns off the three broadcasts
        /// that drive the frame cycle. The club prop callbacks stay registered.
        /// </summary>
        public static void StopHitDataCollecting()
        {
            PNLibCSharpImporter.PNLib.PNClearBufferAndTriggerData(currentAvatarId);
            PNLibCSharpImporter.PNLib.PNEnableCalculationDataBoardcast(false);
            PNLibCSharpImporter.PNLib.PNEnableBvhDataBoardcast(false);
            PNLib.PNEnableBodyCenterMassDataBoardcast(false);
        }
        #endregion

        #region Calibration
        public static bool IsCalibrating
        {
            get { return isCalibrating; }
        }

        /// <summary>
        /// Registers the progress handler again. StopCalibration unregisters it and
        /// StartCalibration does not register it, so progress events after a stop need this call
        /// first.
        /// </summary>
        public static void initForCalibration()
        {
            isCalibrating = false;
            PNLibCSharpImporter.PNLib.PNRegisterCalibrationProgressHandle(IntPtr.Zero, Keep(new PNCalibrationCallback(OnCalibrationProgressReceived)));
        }
        /// <summary>
        /// Reports progress as a whole percent. Anything above 0.99 counts as 100; otherwise it is
        /// 100 * percent, truncated. So 0.5 gives 50, 0.987 gives 98 and 0.995 gives 100.
        /// avatarIndex is not checked, and nothing is raised when there are no subscribers.
        /// </summary>
        public static void OnCalibrationProgressReceived(IntPtr customObject, CalibrationTypes type, Int32 avatarIndex, float percent)
        {
            int totalAvatarCount = PNLibCSharpImporter.PNLib.PNGetAvatarCount();
            int totalPercent = 0;
            if (percent > 0.99f)
            {
                totalPercent = 100;
            }
            else
            {
                totalPercent = (int)(100.0f * percent);
            }

            if (OnCalibrationProgress != null)
            {
                OnCalibrationProgress(new KeyValuePair<CalibrationTypes, int>(type, totalPercent));
            }
        }

        /// <summary>
        /// Copies the library's calibration into currentCalibrationData. When serial-port data
        /// saving is on, it also writes that data as JSON to calibrationdata.txt in the extension
        /// directory, creating the directory first if needed.
        /// </summary>
        public static void GetCalibrationData()
        {
            PNLib.PNGetCalibrationData(currentAvatarId, ref currentCalibrationData);

            if (ApplicationExtensionArgus.SaveSerialPortData)
            {
                if (!Directory.Exists(ApplicationExtensionArgus.EXTENSION_DIRECTORY))
                {
                    Directory.CreateDirectory(ApplicationExtensionArgus.EXTENSION_DIRECTORY);
                }
                string filepath = Path.Combine(ApplicationExtensionArgus.EXTENSION_DIRECTORY, "calibrationdata.txt");
                MonoSingleton<FileManager>.Instance.WriteString(filepath, MiniJSON.Json.Serialize(CalibrationData.CalibrationDataToJson(currentCalibrationData)));

            }
        }

        /// <summary>
        /// With firstCalibration true, the library's calibration steps are reset before the new
        /// step starts; with false, earlier steps are kept.
        /// </summary>
        public static void StartCalibration(CalibrationTypes type, bool firstCalibration)
        {
            if (firstCalibration)
            {
                PNLibCSharpImporter.PNLib.PNResetCalibrationSteps(currentAvatarId);
            }
            isCalibrating = true;

            PNLibCSharpImporter.PNLib.PNCalibrateAvatar(currentAvatarId, type);
        }

        public static void UseCalibrationMode(bool isUseNew)
        {
            PNLib.PNIsUseNewCalibrationPose(isUseNew);
        }

        /// <summary>
        /// With clearCalibrationData true, both the steps and the buffered calibration data are
        /// reset. Registering null removes the progress handler, while Keep still holds the old
        /// delegate.
        /// </summary>
        public static void StopCalibration(bool clearCalibrationData)
        {
            if (clearCalibrationData)
            {
                PNLibCSharpImporter.PNLib.PNResetCalibrationSteps(currentAvatarId);
                PNLibCSharpImporter.PNLib.PNClearAllAvatarCalibrationBufferedData();
            }
            PNLibCSharpImporter.PNLib.PNRegisterCalibrationProgressHandle(IntPtr.Zero, null);
            isCalibrating = false;
        }
        #endregion

        #region Utils
        /// <summary>
        /// Sets the flag, asks the library to zero the avatar position, and takes the body rotation
        /// straight away. Because of the flag, PostHandleHitData takes the rotation again on the
        /// next frame and drops that frame.
        /// </summary>
        public static void PNZeroOut()
        {
            flagZeroout = true;
            PNLibCSharpImporter.PNLib.PNZeroOutPosition(currentAvatarId);
            rotationZeroout = GetBodyRotationQuaternion();
        }

        /// <summary>
        /// Converts library axes to game axes: (x, y, z) becomes (-x, -z, y). This mapping has
        /// determinant -1, so it is a reflection that changes handedness. E.g. (1, 2, 3) becomes
        /// (-1, -3, 2). The overload below does the same for Vector3_t.
        /// </summary>
        public static void parsePositionFromPNAxis(ref Vector3 vect, float[] data, int offset)
        {
            vect.x = -data[offset + 0];
            vect.y = -data[offset + 2];
            vect.z = data[offset + 1];
        }
        public static void parsePositionFromPNAxis(ref Vector3 vect, Vector3_t position)
        {
            vect.x = -position.x;
            vect.y = -position.z;
            vect.z = position.y;
        }

        /// <summary>
        /// Angular vectors use the negation of the position mapping, (x, z, -y), because axial
        /// vectors flip sign under a reflection. E.g. (1, 2, 3) becomes (1, 3, -2).
        /// </summary>
        public static void parseRotationFromPNAxis(ref Vector3 vect, float[] data, int offset)
        {
            vect.x = (data[offset + 0]);
            vect.y = (data[offset + 2]);
            vect.z = -(data[offset + 1]);
        }
        public static void parseRotationFromPNAxis(ref Vector3 vect, Vector3_t rotation)
        {
            vect.x = (rotation.x);
            vect.y = (rotation.z);
            vect.z = -(rotation.y);
        }

        /// <summary>
        /// The float layout is w, x, y, z, and the result is (-x, -z, y, -w). Negating all four
        /// components gives the same rotation, so this equals (x, z, -y, w): the axial-vector
        /// mapping applied to the quaternion's vector part.
        /// </summary>
        public static void parseQuaternionFromPNAxis(ref Quaternion quat, float[] data, int offset)
        {
            quat.x = -data[offset + 1];
            quat.y = -data[offset + 3];
            quat.z = data[offset + 2];
            quat.w = -(data[offset + 0]);
        }

        /// <summary>
        /// Same mapping for Quaternion4_t, whose scalar part is s.
        /// </summary>
        public static void parseQuaternionFromPNAxis(ref Quaternion quat, Quaternion4_t quat_t)
        {
            quat.x = -quat_t.x;
            quat.y = -quat_t.z;
            quat.z = quat_t.y;
            quat.w = -quat_t.s;
        }

        /// <summary>
        /// Same component mapping as parseQuaternionFromPNAxis; the club callbacks call it under
        /// this name.
        /// </summary>
        public static void parseQuaternionFromClubSensorAxis(ref Quaternion quat, float[] data, int offset)
        {
            quat.x = -data[offset + 1];
            quat.y = -data[offset + 3];
            quat.z = data[offset + 2];
            quat.w = -(data[offset + 0]);
        }

        public static void parseQuaternionFromClubSensorAxis(ref Quaternion quat, Quaternion4_t quat_t)
        {
            quat.x = -quat_t.x;
            quat.y = -quat_t.z;
            quat.z = quat_t.y;
            quat.w = -quat_t.s;
        }

        /// <summary>
        /// BVH values keep their axes, apart from a mirrored x, and are scaled by 1/100. E.g. (150,
        /// 90, -20) becomes (-1.5, 0.9, -0.2).
        /// </summary>
        public static void parsePositionFromBVH(ref Vector3 vect, float[] data, int offset)
        {
            vect.x = -data[offset + 0] / 100.0f;
            vect.y = data[offset + 1] / 100.0f;
            vect.z = data[offset + 2] / 100.0f;
        }

        public static void parsePositionFromBVH(ref Vector3 vect, Vector3_t position)
        {
            vect.x = -position.x / 100.0f;
            vect.y = position.y / 100.0f;
            vect.z = position.z / 100.0f;
        }

        /// <summary>
        /// Reorders an angle triple: the second value becomes x, the first negated becomes y, and
        /// the third negated becomes z. E.g. (10, 20, 30) becomes (20, -10, -30).
        /// </summary>
        public static void parseRotationFromBVH(ref Vector3 vect, float[] data, int offset)
        {
            vect.x = (data[offset + 1]);
            vect.y = -(data[offset + 0]);
            vect.z = -(data[offset + 2]);
        }

        public static void parseRotationFromBVH(ref Vector3 vect, Vector3_t rotation)
        {
            vect.x = (rotation.y);
            vect.y = -(rotation.x);
            vect.z = -(rotation.z);
        }

        /// <summary>
        /// Applies a -90 degree turn about x in the club's local frame (multiplication on the
        /// right), then converts to Euler angles through QuaternionHelper.
        /// </summary>
        public static void parseClubRotationFromQuaternion(ref Vector3 rotation, Quaternion quat)
        {
            Quaternion resetOffset = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
            Vector3 angleVector = Com.Torvafen.Utils.QuaternionHelper.Quaternion2Euler(quat * resetOffset);
            rotation.x = (angleVector.x);
            rotation.y = (angleVector.y);
            rotation.z = (angleVector.z);
        }

        /// <summary>
        /// Converts a quaternion to angles in radians, with test = 2(sy - zx). When test is near
        /// ±1, the middle angle is ±90 degrees and the other two can't be separated, so y is fixed
        /// at 0 and x takes the whole remaining rotation. E.g. the identity (s = 1, x = y = z = 0)
        /// gives test 0 and all three angles 0.
        /// </summary>
        public static void parseRotationFromPNAxisQuaternion(ref Vector3 rotation, Quaternion4_t quat_t)
        {
            float test = 2.0f * (quat_t.s * quat_t.y - quat_t.z * quat_t.x);
            if (Math.Abs(test) > 0.9999f)
            {
                rotation.z = (float)(-Math.PI / 2.0f * test);//siny>0?90:siny<0? -90 
                rotation.x = (float)Math.Atan2(-quat_t.x * quat_t.z + quat_t.s * quat_t.y, 0.5f - quat_t.y * quat_t.y - quat_t.z * quat_t.z);
                rotation.y = 0.0f;
            }
            else
            {
                rotation.z = (float)-Math.Asin(test);
                rotation.x = (float)Math.Atan2(quat_t.x * quat_t.z + quat_t.s * quat_t.y, 0.5f - quat_t.x * quat_t.x - quat_t.y * quat_t.y);
                rotation.y = (float)Math.Atan2(quat_t.x * quat_t.y + quat_t.s * quat_t.z, 0.5f - quat_t.x * quat_t.x - quat_t.z * quat_t.z);
            }
        }

        /// <summary>
        /// Same reordering as parseRotationFromBVH, without the scaling.
        /// </summary>
        public static void parseAngleSpeedFromBufferedClubAxis(ref Vector3 vect, Vector3_t vect_t)
        {
            vect.x = (vect_t.y);
            vect.y = -(vect_t.x);
            vect.z = -(vect_t.z);
        }


        /// <summary>
        /// (x, y, z) becomes (-y, -z, -x); e.g. (1, 2, 3) becomes (-2, -3, -1).
        /// </summary>
        public static void parseRotationFromBufferedClubAxis(ref Vector3 vect, Vector3_t vect_t)
        {
            vect.z = -(vect_t.x);
            vect.x = -(vect_t.y);
            vect.y = -(vect_t.z);
        }

        /// <summary>
        /// Returns the rotation that carries the calibrated body forward direction onto
        /// Vector3.forward. E.g. if the body faces +x, FromToRotation gives +90 degrees about y and
        /// its inverse gives -90 degrees, which turns (1, 0, 0) into (0, 0, 1).
        /// </summary>
        public static Quaternion GetBodyRotationQuaternion()
        {
            Vector3_t localForward = PNLib.PNGetCalibratedBodyDirection(currentAvatarId);
            Vector3 vect;
            vect = new Vector3();
            parsePositionFromPNAxis(ref vect, localForward);
            Quaternion bodyToForward = Quaternion.FromToRotation(Vector3.forward, vect);
            return Quaternion.Inverse(bodyToForward);
        }
        #endregion

        /// <summary>
        /// Chosen by CreateSensorFilter in initForSensors. It decides which sensors get bound, to
        /// which bone, and the sensor combination mode.
        /// </summary>
        public static Com.Torvafen.PNLib.IPNSensorFilter sensorFilter { get; set; }
        /// <summary>
        /// Picks a filter by model type; the kinematic-sequence filter takes the grip style of
        /// DataManager's current applied user. Every case returns a new, non-null filter.
        /// </summary>
        public static Com.Torvafen.PNLib.IPNSensorFilter CreateSensorFilter()
        {
            switch (ClientConfig.modelType)
            {
                case EnumModelType.UpperBody:
                    return new Com.Torvafen.PNLib.UpperbodyModelSensorFilter();
                case EnumModelType.KinematicSequence:
                    var hand = Singleton<DataManager>.Instance.usersData.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle;
                    return new Com.Torvafen.PNLib.ArmOnlyModelSensorFilter(hand);
                case EnumModelType.Spine:
                    return new Com.Torvafen.PNLib.SpineOnlyModelSensorFilter();
                default:
                    return new Com.Torvafen.PNLib.FullbodyModelSensorFilter();
            }
        }

        #region Sensors DataRate
        /// <summary>
        /// Rebuilds the binding from scratch. Each of the 18 entries is first removed from its
        /// bone; it is then skipped if the filter ignores its sensor, and otherwise bound to the
        /// bone that the filter's index selects. currentSensorsRate is keyed by that bone id, so
        /// two sensors mapped to one bone would make Dictionary.Add throw. The club sensor is also
        /// bound to prop 0 whatever the filter says.
        /// </summary>
        public static void initForSensors()
        {
            sensorFilter = CreateSensorFilter();
            currentSensorsRate.Clear();
            for (int i = 0; i < BIND_BONE_ID.Length; i++)
            {
                PNLibCSharpImporter.PNLib.PNRemoveSensor(currentAvatarId, BIND_BONE_ID[i]);
                if (sensorFilter != null && sensorFilter.Ignore(BIND_SENSOR_ID[i]))
                {
                    continue;
                }

                // GetBindBoneIdIndex returns an index into the BIND_* arrays, so a filter can move
                // a sensor to another bone; the sensor id still comes from index i.
                int index1 = i;
                index1 = sensorFilter.GetBindBoneIdIndex(BIND_SENSOR_ID[i]);

                currentSensorsRate.Add(BIND_BONE_ID[index1], new PNLibSensorInfo(BIND_SENSOR_ID[i], BIND_BONE_ID[index1], BIND_BONE_TYPE[index1]));
                PNLibCSharpImporter.PNLib.PNBindSensor(currentAvatarId, BIND_BONE_ID[index1], BIND_SENSOR_ID[i]);
                PNLib.PNSetSensorAcceleratorType(currentAvatarId, BIND_BONE_ID[index1], SensorAcceleratorTypes.SA_Range16G);
            }
            PNLibCSharpImporter.PNLib.PNPropBindSensor(currentAvatarId, PropIdentity.PI_Prop0, SensorId_Club);

            PNLibCSharpImporter.PNLib.PNSetSensorCombinationMode(currentAvatarId, sensorFilter.GetSensorMode());
        }

        /// <summary>
        /// The library reports one rate per native bone id. Values above 1.0 are capped (e.g. 1.2
        /// becomes 1.0), and only bones present in currentSensorsRate are updated.
        /// </summary>
        public static void CheckSensorsRate()
        {
            float[] status = new float[FULL_BODY_BONE_COUNT];
            PNLibCSharpImporter.PNLib.PNGetSensorReceivingStatus(currentAvatarId, status);
            for (int i = 0; i < status.Length; i++)
            {
                int boneId = i;
                float dataRate = status[i] > 1.0f ? 1.0f : status[i];
                if (currentSensorsRate.ContainsKey(boneId))
                {
                    PNLibSensorInfo sensor = currentSensorsRate[boneId];
                    if (sensor != null)
                    {
                        sensor.dataRate = dataRate;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the rates, then returns a new list of the stored info objects, so callers
        /// share those objects but not the dictionary.
        /// </summary>
        public static List<PNLibSensorInfo> GetSensorsRate()
        {
            CheckSensorsRate();
            lock (currentSensorsRate)
            {
                List<PNLibSensorInfo> list = new List<PNLibSensorInfo>();
                list.AddRange(currentSensorsRate.Values);
                return list;
            }
        }

        /// <summary>
        /// Returns null for an unknown sensor id, or when its bone has no entry, as for a sensor
        /// the filter ignored. E.g. sensor 11 is found at index 10 and looked up under bone 10.
        /// </summary>
        public static PNLibSensorInfo GetSensorsRateBySensorId(int sensorId)
        {
            lock (currentSensorsRate)
            {
                PNLibSensorInfo sensor = null;
                int boneId = -1;
                // The bone id stands at the same position in BIND_BONE_ID.
                for (int i = 0; i < BIND_SENSOR_ID.Length; i++)
                {
                    if (BIND_SENSOR_ID[i] == sensorId)
                    {
                        boneId = BIND_BONE_ID[i];
                        break;
                    }
                }
                if (boneId != -1 && currentSensorsRate.ContainsKey(boneId))
                {
                    sensor = currentSensorsRate[boneId];
                }
                return sensor;
            }
        }

        /// <summary>
        /// Returns true when no sensor is under 0.75. The loop stops at the first sensor under that
        /// value, and that sensor alone decides: a body sensor gives false, and a club sensor gives
        /// false only when hasClub is true.
        /// </summary>
        public static bool isDataRateGood(bool hasClub)
        {
            List<PNLibSensorInfo> list = GetSensorsRate();
            bool isGood = true;
            foreach (PNLibSensorInfo sensor in list)
            {
                if (sensor.dataRate < SENSOR_DATA_RATE_THRESHOLD)
                {
                    if (hasClub || sensor.skeletonType != SkeletonType.Club)
                    {
                        isGood = false;
                    }
                    break;
                }
            }
            return isGood;
        }

        /// <summary>
        /// Minimum rate used by isDataRateGood, as a fraction after CheckSensorsRate's cap at 1.0.
        /// </summary>
        public const float SENSOR_DATA_RATE_THRESHOLD = 0.75f;
        /// <summary>
        /// Length of the library's per-bone arrays; it has to exceed BoneId_Club (160).
        /// </summary>
        public const int FULL_BODY_BONE_COUNT = 167;
        /// <summary>
        /// Body bone ids equal their index in ALL_BONE_ID. OnPNEventBVHBinaryDataBoardcast depends
        /// on this, because it indexes flagDataNotMissed both by swing index and by these ids.
        /// </summary>
        public const int BoneId_Hips = 0;
        public const int BoneId_RightUpLeg = 1;
        public const int BoneId_RightLeg = 2;
        public const int BoneId_RightFoot = 3;
        public const int BoneId_LeftUpLeg = 4;
        public const int BoneId_LeftLeg = 5;
        public const int BoneId_LeftFoot = 6;
        public const int BoneId_RightShoulder = 7;
        public const int BoneId_RightArm = 8;
        public const int BoneId_RightForeArm = 9;
        public const int BoneId_RightHand = 10;
        public const int BoneId_LeftShoulder = 11;
        public const int BoneId_LeftArm = 12;
        public const int BoneId_LeftForeArm = 13;
        public const int BoneId_LeftHand = 14;
        public const int BoneId_Head = 15;
        public const int BoneId_Neck = 16;
        public const int BoneId_Spine3 = 17;
        public const int BoneId_Spine2 = 18;
        public const int BoneId_Spine1 = 19;
        public const int BoneId_Spine = 20;
        public const int BoneId_Club = 160; //Club

        /// <summary>
        /// Each sensor id is paired with the bone at the same index in BIND_BONE_ID and
        /// BIND_BONE_TYPE, so the three arrays must keep one order and one length (18).
        /// </summary>
        public const int SensorId_Hips = 1;
        public const int SensorId_RightUpLeg = 2;
        public const int SensorId_RightLeg = 3;
        public const int SensorId_RightFoot = 4;
        public const int SensorId_LeftUpLeg = 5;
        public const int SensorId_LeftLeg = 6;
        public const int SensorId_LeftFoot = 7;
        public const int SensorId_RightShoulder = 8;
        public const int SensorId_RightArm = 9;
        public const int SensorId_RightForeArm = 10;
        public const int SensorId_RightHand = 11;
        public const int SensorId_LeftShoulder = 12;
        public const int SensorId_LeftArm = 13;
        public const int SensorId_LeftForeArm = 14;
        public const int SensorId_LeftHand = 15;
        public const int SensorId_Head = 16;
        public const int SensorId_Spine2 = 17;
        public const int SensorId_Club = 18; //Club

        /// <summary>
        /// Swing-bone order: index i here matches currentBoneDataList[i], Bvh_Bone_Order_Array[i]
        /// and skeletonsData[i].
        /// </summary>
        public static int[] ALL_BONE_ID =
        {
            BoneId_Hips,
            BoneId_RightUpLeg,
            BoneId_RightLeg,
            BoneId_RightFoot,
            BoneId_LeftUpLeg,
            BoneId_LeftLeg,
            BoneId_LeftFoot,
            BoneId_RightShoulder,
            BoneId_RightArm,
            BoneId_RightForeArm,
            BoneId_RightHand,
            BoneId_LeftShoulder,
            BoneId_LeftArm,
            BoneId_LeftForeArm,
            BoneId_LeftHand,
            BoneId_Head,
            BoneId_Neck,
            BoneId_Spine3,
            BoneId_Spine2,
            BoneId_Spine1,
            BoneId_Spine,
            BoneId_Club
        };

        /// <summary>
        /// Only bones that have a sensor: Neck, Spine3, Spine1 and Spine are left out.
        /// </summary>
        public static int[] BIND_BONE_ID =
        {
            BoneId_Hips,
            BoneId_RightUpLeg,
            BoneId_RightLeg,
            BoneId_RightFoot,
            BoneId_LeftUpLeg,
            BoneId_LeftLeg,
            BoneId_LeftFoot,
            BoneId_RightShoulder,
            BoneId_RightArm,
            BoneId_RightForeArm,
            BoneId_RightHand,
            BoneId_LeftShoulder,
            BoneId_LeftArm,
            BoneId_LeftForeArm,
            BoneId_LeftHand,
            BoneId_Head,
            BoneId_Spine2,
            BoneId_Club
        };

        public static int[] BIND_SENSOR_ID =
        {
            SensorId_Hips,
            SensorId_RightUpLeg,
            SensorId_RightLeg,
            SensorId_RightFoot,
            SensorId_LeftUpLeg,
            SensorId_LeftLeg,
            SensorId_LeftFoot,
            SensorId_RightShoulder,
            SensorId_RightArm,
            SensorId_RightForeArm,
            SensorId_RightHand,
            SensorId_LeftShoulder,
            SensorId_LeftArm,
            SensorId_LeftForeArm,
            SensorId_LeftHand,
            SensorId_Head,
            SensorId_Spine2,
            SensorId_Club
        };

        public static SkeletonType[] BIND_BONE_TYPE =
        {
            SkeletonType.Hips,
            SkeletonType.RightUpLeg,
            SkeletonType.RightLeg,
            SkeletonType.RightFoot,
            SkeletonType.LeftUpLeg,
            SkeletonType.LeftLeg,
            SkeletonType.LeftFoot,
            SkeletonType.RightShoulder,
            SkeletonType.RightArm,
            SkeletonType.RightForeArm,
            SkeletonType.RightHand,
            SkeletonType.LeftShoulder,
            SkeletonType.LeftArm,
            SkeletonType.LeftForeArm,
            SkeletonType.LeftHand,
            SkeletonType.Head,
            SkeletonType.Spine2,
            SkeletonType.Club
        };

        /// <summary>
        /// Keyed by native bone id. initForSensors rebuilds it, CheckSensorsRate updates it in
        /// place, and the readers lock it while reading.
        /// </summary>
        private static Dictionary<int, PNLibSensorInfo> currentSensorsRate = new Dictionary<int, PNLibSensorInfo>();
        #endregion
    }
}
