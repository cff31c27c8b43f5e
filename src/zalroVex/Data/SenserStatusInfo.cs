/*
 * Holds one sensor's reported status (its skeleton type, name and id, data rate and battery
 * level), set through the constructor and kept in public fields.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex.Data
{
    public class SenserStatusInfo
    {
        public SkeletonType skeletonType;
        public string sensorName;
        /// <summary>
        /// 传感器ID
        /// </summary>
        public int sensorId;
        /// <summary>
        /// 数据传输率
        /// </summary>
        public float dataRatio;
        /// <summary>
        /// 电池
        /// </summary>
        public float powerLevel;

        public SenserStatusInfo(SkeletonType type, string name, int sensorid, float ratio, float power)
        {
            skeletonType = type;
            sensorName = name;
            sensorId = sensorid;
            dataRatio = ratio;
            powerLevel = power;
        }
    }
}
