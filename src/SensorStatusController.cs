/*
 * Colors a sensor status image from that sensor's data ratio. Start reads the current state for
 * the configured skeleton type from the SenserManager singleton. Refresh applies a built-in
 * threshold scale unless a caller passes its own color function.
 */
using Client.Utils;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;

public class SensorStatusController : MonoBehaviour
{
    public delegate Color GetSensorStatusColor(float _dataRatio);

    public SkeletonType skeletonType;
    public Text sensorName;
    public Image sprite;

    // Use this for initialization
    void Start()
    {
        SenserStatusInfo info = MonoSingleton<SenserManager>.Instance.GetSenserStateBySkeletonType(skeletonType);
        if (info != null)
        {
            Refresh(info, null);
        }
    }

    public void Refresh(SenserStatusInfo info, GetSensorStatusColor _func = null)
    {
        if (sprite != null)
        {
            if (_func == null)//기본 센서 상태 처리. 사용자 정의함수(_func) 있을경우 함수포인터 이용
            {
                Color c = Color.white;
                // Ratios of 0.01 or less are gray, ratios up to 0.6 are red, and ratios above 0.6
                // are green. For example, 0.5 gives red and 0.7 gives green. A NaN ratio matches
                // no branch and stays white.
                if (info.dataRatio <= 0.01f)
                {
                    c = Color.gray;
                }
                else if (info.dataRatio > 0.01f && info.dataRatio <= 0.6f)
                {
                    c = Color.red;
                }
                else if(info.dataRatio > 0.6f && info.dataRatio <= 0.8f)
                {
                    c = Color.green;
                }
                else if (info.dataRatio > 0.8f)
                {
                    c = Color.green;
                }
                sprite.color = c;
            }
            else
            {
                // The custom function receives the raw ratio, and the color it returns is applied
                // unchanged.
                sprite.color = _func(info.dataRatio);
            }
        }
    }
}
