/*
 * Runs a native calibration routine through an extern entry point. The managed overload copies the
 * EMAG_CALIB_CFG_t struct into a block of unmanaged memory sized with Marshal.SizeOf, passes that
 * pointer with the sample and output arrays, then frees the block and returns the native result.
 */
using System;
using System.Runtime.InteropServices;
namespace Com.Torvafen.EmagCalib
{ 
    public class EmagCalib
    {
        [DllImport("emagcalib", EntryPoint = "emag_calib_msp")]
        public static extern bool emag_calib_msp(Int16[] pDataSet, uint DataSetNum, uint Kth, float P, float Radii_cof, bool outliers_detector_enable, IntPtr pCfg, float[] rot, float[] x0);
        public static bool emag_calib_msp(Int16[] pDataSet, uint DataSetNum, uint Kth, float P, float Radii_cof, bool outliers_detector_enable, EMAG_CALIB_CFG_t pCfg, float[] rot, float[] x0)
        {
            var len = Marshal.SizeOf(typeof(EMAG_CALIB_CFG_t));
            IntPtr destination = Marshal.AllocHGlobal(len);
            Marshal.StructureToPtr(pCfg, destination, true);
            bool ret = emag_calib_msp(pDataSet, DataSetNum, Kth, P, Radii_cof, outliers_detector_enable, destination, rot, x0);
            Marshal.FreeHGlobal(destination);
            return ret;
        }
    }
}
