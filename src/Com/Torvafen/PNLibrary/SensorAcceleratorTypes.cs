/*
 * Lists accelerometer ranges of 8, 16 and 24 g, plus unknown.
 */
namespace Com.Torvafen.PNLibrary
{
    public enum SensorAcceleratorTypes
    {
        SA_Range8G,
        SA_Range16G,
        SA_Range24G,
        SA_Unknown,
    }
}
