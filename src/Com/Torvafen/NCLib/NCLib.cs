using System.Runtime.InteropServices;
using Com.Torvafen.PNLib;
#if !UNITY_IOS
#endif
namespace Com.Torvafen.NCLib
{
    // # Library Call
    // This is a class holding the reference of the functions within the library
    // May be used by developper directly
    internal class NCLib
    {
        public const string LibName = "nclib";
        [DllImport(LibName, EntryPoint = "NCSetSensorAcceleratorType", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int NCSetSensorAcceleratorType(int index, int sensor, int type);
    }
}
