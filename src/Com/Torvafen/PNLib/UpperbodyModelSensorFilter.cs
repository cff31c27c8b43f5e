/*
 * Sensor filter for the upper-body combination mode: it keeps exactly twelve sensor ids (1 and 8
 * through 18), which matches the active count it reports, and maps each kept id to its position in
 * PNLibManager.BIND_SENSOR_ID.
 */
using System;
using Com.Torvafen.PNLibrary;

namespace Com.Torvafen.PNLib
{
    public class UpperbodyModelSensorFilter : IPNSensorFilter
    {
        public UpperbodyModelSensorFilter()
        {
        }

        /// <summary>
        /// Returns false for a kept sensor; any id outside the twelve listed is ignored.
        /// </summary>
        public bool Ignore(int sensorid)
        {
            if ((sensorid == 1) || (sensorid == 8) || (sensorid == 9) || (sensorid == 10) || (sensorid == 11)
                   || (sensorid == 12) || (sensorid == 13) || (sensorid == 14) || (sensorid == 15) || (sensorid == 16) || (sensorid == 17) || (sensorid == 18))
            {
                return false;
            }
            return true;
        }

        public PNLibCSharpImporter.SensorCombinationModes GetSensorMode()
        {
            return PNLibCSharpImporter.SensorCombinationModes.SC_UpperBody;
        }

        public int GetExceptingActiveSensorCount()
        {
            return 12;
        }

        public int GetBindBoneIdIndex(int sensorid)
        {
            if (Ignore(sensorid))
            {
                // Ignored ids give -1, the same value Array.IndexOf returns when a kept id is
                // absent from BIND_SENSOR_ID.
                return -1;
            }
            return Array.IndexOf(PNLibManager.BIND_SENSOR_ID, sensorid);
        }
    }
}
