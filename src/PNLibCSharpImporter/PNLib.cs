/*
 * Declares the entry points of the native PNLib library as static extern methods, with no managed
 * logic of their own: each call goes straight to the native function of the same name. Calls that
 * act on one avatar take an int avatar index, the type PNCreateAvatar returns. Results come back
 * in three ways: as return values, through a float array the caller supplies, or through the
 * callbacks that the PNRegister methods install.
 */
using System;
using System.Runtime.InteropServices;

namespace PNLibCSharpImporter
{
    /// <summary>
    /// The native motion solver "PNLib" (Cdecl). Inheritable, so that Com.Torvafen.PNLibrary.PNLib can add
    /// the functions declared there. Booleans pass as 4-byte BOOLs, structs by value.
    /// </summary>
    public class PNLib
    {
        /// <summary>
        /// With ExactSpelling and no EntryPoint, the method name is the exported symbol looked up
        /// in PNLib, so renaming any of these methods breaks its binding with
        /// EntryPointNotFoundException at its first call. The library is loaded on the first call
        /// into any of them, and DllNotFoundException is thrown then if it cannot be found.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNLibInit();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNLibRelease();

        /// <summary>
        /// Returns an int, the same type that the avatarIndex parameters of the calls below take.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int PNCreateAvatar();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int PNGetAvatarCount();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetDataAcquisitionFrequency(int frequency);

        /// <summary>
        /// Enum arguments such as this one cross as their underlying integer, so the numbers of the
        /// enum's members have to agree with the values the native function expects.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetSensorSuitType(SensorSuitTypes type);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetRunningMode(RunningMode mode);

        /// <summary>
        /// The array is pinned for the call and passed as a pointer to its first byte. len is not
        /// checked against data.Length, so it must not be larger than the array.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPushData(byte[] data, int len);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNExportRawData();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNStopExportRawData();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetJointStiffness(int avatarIndex, float stiffness);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetStepStiffness(int avatarIndex, float stiffness);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetStepConstraint(int avatarIndex, float constraint);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNEnableFootLock(bool enable);

        /// <summary>
        /// Returns the Params struct by value. Its sequential layout with Pack = 8 and the order of
        /// its two floats must match the native struct, or the values come back in the wrong
        /// fields.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern Params GetKalmanParams(int avatarIndex);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetCalculatedAccelerationDataType(OutputAccelerationTypes type);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetCalculatedGyroDataType(OutputGyroType type);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetCalculatedQuaternionDataType(OutputQuaternionTypes type);

        /// <summary>
        /// The delegate becomes a native function pointer that stays valid only while the delegate
        /// object is alive. This holds for each PNRegister call: the caller must keep a reference
        /// to the delegate, such as a field, for as long as the native side may call it. A delegate
        /// created inline for the call can be collected, and a later callback then fails.
        /// customObject crosses as a raw pointer with no marshaling.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRegisterCalculatedDataBoardcastHandle(IntPtr customObject, PNCalculatedDataCallback handle);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRegisterBodyCenterMassCallback(IntPtr customObject, PNBodyMassVectorCallback handle);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetBvhDataFormat(bool withDisplacement, RotateOrders order);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetBvhDataWithReference(bool withReference);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRegisterBvhDataBoardcastHandle(IntPtr customObject, PNEventBVHDataBoardcastCallback handle);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPropHandleNodeAsBVHPart(int avatarIndex, PropIdentity prop, bool asBvhPart);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRegisterPropDataCallbackHandle(IntPtr customObject, PNEventPropDataCallback handle);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPropEnable(int avatarIndex, PropIdentity prop, bool enable);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPropSetParent(int avatarIndex, PropIdentity prop, int parentBoneId);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPropSetInstallationPosition(int avatarIndex, PropIdentity prop, PropInstallationPosition position);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNPropBindSensor(int avatarIndex, PropIdentity prop, int sensorId);

        /// <summary>
        /// BoneDimension_t goes by value as twelve consecutive floats. Adding, removing or
        /// reordering its fields changes what the native side reads for every segment after the
        /// change.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void SetBoneDimensions(int avatarIndex, BoneDimension_t dimension);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNClearBufferAndTriggerData(int avatarIndex);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNEnableCalculationDataBoardcast(bool enable);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNEnableBvhDataBoardcast(bool enable);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRegisterCalibrationProgressHandle(IntPtr customObject, PNCalibrationCallback handle);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNResetCalibrationSteps(int avatarIndex);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNClearAllAvatarCalibrationBufferedData();

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNCalibrateAvatar(int avatarIndex, CalibrationTypes type);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNZeroOutPosition(int avatarIndex);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNRemoveSensor(int avatarIndex, int boneId);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNBindSensor(int avatarIndex, int boneId, int sensorId);

        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNSetSensorCombinationMode(int avatarIndex, SensorCombinationModes mode);

        /// <summary>
        /// The native side writes into the caller's array, which is pinned during the call so the
        /// writes land in it. The declaration carries no length, so the array must already be at
        /// least as long as the native function fills.
        /// </summary>
        [DllImport("PNLib", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PNGetSensorReceivingStatus(int avatarIndex, float[] status);
    }
}
