using System.Runtime.InteropServices;

namespace PNLibCSharpImporter
{
    /// <summary>
    /// Body segment lengths in metres, in the order the native library reads them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct BoneDimension_t
    {
        public float Head;
        public float Neck;
        public float Body;
        public float ShoulderWidth;
        public float UpperArm;
        public float Forearm;
        public float Palm;
        public float HipWidth;
        public float UpperLeg;
        public float LowerLeg;
        public float HeelHeight;
        public float FootLength;
    };
}
