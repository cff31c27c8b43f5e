/*
 * Declares managed signatures for native library callbacks, and each one passes the caller's
 * customObject pointer back first. Data comes by reference to a struct (PropData,
 * FrameContactData), as a raw IntPtr buffer with its length, as an ANSI string, or as progress
 * counters. A delegate handed to native code must be kept referenced for as long as the library
 * may call it, since a collected delegate leaves a dangling function pointer.
 */
using System;
using System.Runtime.InteropServices;
using Com.Torvafen.Utils;

namespace PNLibCSharpImporter
{
    //
    // Recognized motion event.
    //
    public delegate void PNRecognizedEvent(IntPtr customObject, int avatarIndex, int boneId, int eventCode, int level);

    //
    // Received raw data event.
    //
    // Parameters:
    //   customObject : 
    //   User data.
    //
    //   moduleId : 
    //   Module index.
    //
    //   q : 
    //   Rotation of module.
    //
    //   w : 
    //   GYRO of module.
    //
    //   a : 
    //   ACC of module.
    //
    public delegate void PNEventRawSensorDatCallback(IntPtr customObject, int moduleId,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] float[] q,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] w,
        [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] a);

    public delegate void PNEventPropDataCallback(IntPtr customObject, int avatarIndex, ref PropData propData);
    /// <summary>
    /// This delegate passes a bare PropData and is a different type from the Com.Torvafen.PNLibrary
    /// one, which passes TriggeredSensorData.
    /// </summary>
    public delegate void PNEventTriggeredSensorDataCallback(IntPtr customObject, int avatarIndex, ref PropData data);
    public delegate void PNEventContactDataCallback(IntPtr customObject, int avatarIndex, ref FrameContactData statusData);
    public delegate void PNEventPlayProgressCallback(IntPtr customObject, int currentFrame, int totalFrames);
    public delegate void PNEventRawFileLoadingProgressCallback(IntPtr customObject, int currentFrame, int totalFrames);
    public delegate void PNBodyMassVectorCallback(IntPtr customObject, int avatarIndex,
        [MarshalAs(UnmanagedType.LPStr)]string data);
    public delegate void PNBodySwingVectorCallback(IntPtr customObject, int avatarIndex,
        [MarshalAs(UnmanagedType.LPStr)]string data);

    /// <summary>
    /// pack and packLen describe a raw byte buffer; Marshal.Copy into a byte[] of length packLen
    /// reads it.
    /// </summary>
    public delegate void PNEventBVHDataBoardcastCallback(IntPtr customObject, int avatarID, IntPtr pack, int packLen);

    public delegate void PNCalculatedDataCallback(IntPtr customObject, int avatarIndex, IntPtr pack, int packLen);


    public delegate void PNCalibrationCallback(IntPtr customObject, CalibrationTypes type, int avatarIndex, float percent);

    public delegate void PNEventActionRecognitionDataCallback(IntPtr customObject, int avatarIndex, [MarshalAs(UnmanagedType.LPStr)]string data);


}
