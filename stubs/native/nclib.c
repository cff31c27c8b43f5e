/* Stand-in for the native nclib library (NCSetSensorAcceleratorType, declared in
 * src/Com/Torvafen/NCLib/NCLib.cs): it stores the accelerometer type given for each avatar index and
 * sensor, and returns 0, or -1 for an index or sensor out of its table. */
#define INDEXES 16
#define SENSORS 256

static int acceleratorTypes[INDEXES][SENSORS];

int NCSetSensorAcceleratorType(int index, int sensor, int type)
{
    if (index < 0 || index >= INDEXES || sensor < 0 || sensor >= SENSORS)
    {
        return -1;
    }
    acceleratorTypes[index][sensor] = type;
    return 0;
}
