/*
 * Mirrors a calculated-data packet header packed to 1 byte: two Int16 tokens around Int32 fields
 * and a fixed 32-byte ANSI AvatarName, totalling 2+4*3+32+4*4+2 = 64 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNLibrary
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CalculationDataHeader
    {
        public Int16 HeaderToken1;
        public Int32 DataVersion;
        public Int32 DataCount;
        public Int32 AvatarIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String AvatarName;         //string size = 32
        public Int32 FrameIndex;
        public Int32 Reserved2;
        public Int32 Reserved3;
        public Int32 Reserved4;
        public Int16 HeaderToken2;
    };
}
