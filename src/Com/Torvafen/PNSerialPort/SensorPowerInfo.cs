/*
 * Pairs a sensor id with its power level in a 4-byte-packed native layout.
 */
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNSerialPort
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct SensorPowerInfo
    {
        public int sensorId;
        public int powerLevel;
    };
}
