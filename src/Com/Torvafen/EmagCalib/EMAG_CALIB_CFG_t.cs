/*
 * Configuration for native code in sequential, 8-byte-packed layout: two float percentages around
 * an unsigned grip threshold, so field order must stay.
 */
using System.Runtime.InteropServices;

namespace Com.Torvafen.EmagCalib
{

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct EMAG_CALIB_CFG_t
    {
        public float point_threshold_percent;

        public uint grip_threshold;

        public float sphere_point_percent;
    }
}
