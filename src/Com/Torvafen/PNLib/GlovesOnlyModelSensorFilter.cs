/*
 * Two IPNSensorFilter implementations that decide which sensor ids bind to bones, and that report
 * the combination mode and the number of sensors to expect. The arm-only filter keeps six fixed
 * ids, choosing the set from its constructor flag, while the full-body filter keeps every id. Both
 * map a kept id to its position in PNLibManager.BIND_SENSOR_ID.
 */
using System;
using System.Linq;
using Com.Torvafen.PNLibrary;

namespace Com.Torvafen.PNLib
{
    public class ArmOnlyModelSensorFilter : IPNSensorFilter
    {
        /// <summary>
        /// Set straight from the constructor's isRightHand argument, so passing true selects the
        /// first id set in Ignore and false selects the second.
        /// </summary>
        private bool IsLeft = true;
        public ArmOnlyModelSensorFilter(bool isRightHand)
        {
            IsLeft = isRightHand;
        }

        /// <summary>
        /// 是否忽略该sensor，不绑定到骨骼数据上
        /// </summary>
        /// <param name="sensorid"></param>
        /// <returns></returns>
        public bool Ignore(int sensorid)
        {
            // Each branch keeps six ids, matching the 6 from GetExceptingActiveSensorCount. Ids 1,
            // 17 and 18 appear in both sets.
            if (IsLeft)//左手
            {
                if (sensorid == 1 || sensorid == 13 || sensorid == 14 || sensorid == 15 || sensorid == 17 || sensorid == 18)
                {
                    return false;
                }
            }
            else//右手
            {
                if (sensorid == 1 || sensorid == 9 || sensorid == 10 || sensorid == 11 || sensorid == 17 || sensorid == 18)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 使用单臂传感器组合模式
        /// </summary>
        public PNLibCSharpImporter.SensorCombinationModes GetSensorMode()
        {
            return PNLibCSharpImporter.SensorCombinationModes.SC_ArmOnly;
        }

        /// <summary>
        /// 获得左手或者右手待连接的sensor数量
        /// </summary>
        /// <returns></returns>
        public int GetExceptingActiveSensorCount()
        {
            return 6;
        }

        /// <summary>
        /// 获得指定传过来的sensorid，在BIND_SENSOR_ID对应的索引
        /// </summary>
        /// <param name="sensorid"></param>
        /// <returns></returns>
        public int GetBindBoneIdIndex(int sensorid)
        {
            // A result of -1 means either the id was filtered out or Array.IndexOf did not find it
            // in BIND_SENSOR_ID, and callers cannot tell these apart.
            if (Ignore(sensorid))
            {
                return -1;
            }
            return Array.IndexOf(PNLibManager.BIND_SENSOR_ID, sensorid);
        }
    }

    public class FullbodyModelSensorFilter : IPNSensorFilter
    {
        public FullbodyModelSensorFilter()
        {
        }

        public bool Ignore(int sensorid)
        {
            return false; //all pass
        }

        public PNLibCSharpImporter.SensorCombinationModes GetSensorMode()
        {
            return PNLibCSharpImporter.SensorCombinationModes.SC_FullBody;
        }

        /// <summary>
        /// 获得待连接的sensor数量
        /// </summary>
        /// <returns></returns>
        public int GetExceptingActiveSensorCount()
        {
            // Every id passes Ignore here, so the expected count is the whole length of
            // BIND_SENSOR_ID.
            return PNLibManager.BIND_SENSOR_ID.Count();
        }

        /// <summary>
        /// 获得指定传过来的sensorid，在BIND_SENSOR_ID对应的索引
        /// </summary>
        /// <param name="sensorid"></param>
        /// <returns></returns>
        public int GetBindBoneIdIndex(int sensorid)
        {
            if (Ignore(sensorid))
            {
                return -1;
            }
            return Array.IndexOf(PNLibManager.BIND_SENSOR_ID, sensorid);
        }
    }
}
