/*
 * Ignores sensors by id and supplies the combination mode, GetExceptingActiveSensorCount, and each
 * sensor's bound bone index.
 */
namespace Com.Torvafen.PNLib
{
    using UnityEngine;

    public interface IPNSensorFilter
    {
        bool Ignore(int sensorid);
        PNLibCSharpImporter.SensorCombinationModes GetSensorMode();
        int GetExceptingActiveSensorCount();
        int GetBindBoneIdIndex(int sensorid);
    }
}
