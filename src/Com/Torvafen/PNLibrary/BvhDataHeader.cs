/*
 * Mirrors a BVH data packet header with 1-byte packing, so fields sit back to back with no
 * padding. Each Bool marshals as a 4-byte Win32 BOOL and AvatarName as a fixed 32-byte ANSI
 * buffer, giving 2+4+4+4+4+4+32+4+4+2 = 64 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.Torvafen.PNLibrary
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct BvhDataHeader
    {
        public Int16 BvhHeaderToken1;
        public Int32 DataVersion;
        public Int32 DataCount;
        [MarshalAs(UnmanagedType.Bool)]
        public bool WithDisp;
        [MarshalAs(UnmanagedType.Bool)]
        public bool WithReference;
        public Int32 AvatarIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String AvatarName;         //string size = 32
        public Int32 FrameIndex;

        public Int32 Reserved1;

        public Int16 BvhHeaderToken2;
    };
}
