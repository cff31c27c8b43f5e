/*
 * Reports a segment choice to the backup wizard. When this toggle turns on, it sends its SensorID
 * and label text to SetNewSennsorID; turning it off sends nothing.
 */
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
public class SensorSegmentToggle : MonoBehaviour
{
        public int SensorID;
        public Text sensorName;
        public void onValueChanged()
        {
                Toggle component = base.GetComponent<Toggle>();
                if (component.isOn)
                {
                         MonoSingleton<BackupSensorStepsController>.Instance.SetNewSennsorID(this.SensorID, this.sensorName.text);
                }
        }
}
