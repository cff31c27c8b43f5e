using System;
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNLibrary
{
    //
    // Object holding the buffered sensor data.
    //
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct BufferedSensorData
    {
        /// <summary>
        /// Sequential layout with Pack = 8; field order and types must match the native buffer.
        /// </summary>
        public int FrameOffset;

        public PNLibCSharpImporter.PropData BufferedData;
    };

    //
    // Buffered sensor data callback.
    //
    public delegate void PNEventBufferedSensorDataCallback(IntPtr customObject, int avatarIndex, ref BufferedSensorData data);
}
