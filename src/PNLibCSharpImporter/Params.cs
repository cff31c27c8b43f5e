using System.Runtime.InteropServices;

namespace PNLibCSharpImporter
{
    /// <summary>
    /// The Kalman filter settings of an avatar, as GetKalmanParams returns them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct Params
    {
        public float ProcessNoise;
        public float MeasurementNoise;
    };
}
