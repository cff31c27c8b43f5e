/*
 * Declares the triggered sensor payload, with a frame offset, dirty and impact flags and a
 * PropData sample. It also declares the callback that receives the payload by reference, along
 * with a user pointer and an avatar index.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNLibrary
{
    //
    // Object holding the triggered sensor data.
    //
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TriggeredSensorData
    {
        public int FrameOffset;

        public bool isDirty;

        public bool isImpact;

        public PNLibCSharpImporter.PropData BufferedData;
    };

    //
    // Triggered sensor data callback.
    //
    public delegate void PNEventTriggeredSensorDataCallback(IntPtr customObject, int avatarIndex, ref TriggeredSensorData data);
}
