/*
 * Fits a three-part club model to the lengths in a ClubInfo. It stretches the grip and shaft along
 * Y, then chains positions so the shaft starts at the grip's end and the head sits at the shaft's
 * end. Each part may be left unassigned.
 */
using zalroVex;
using zalroVex.Data;
using zalroVex.Utls;
using UnityEngine;

public class PlayerClub : MonoBehaviour
{
    public ClubModeEnum clubModeType;

    public Transform grip;

    public Transform head;

    public Transform shaft;

    public void Start()
    {
    }

    /// <summary>
    /// 用第一個桿子的參數來設置模型缩放
    /// </summary>
    public void SetScale(ClubInfo _info)
    {
        if (_info == null)
            return;

        // 計算公尺單位
        float gripMeter = Utils.GetInchToMetriLenght(_info.gripLength);
        // The shaft is the club length minus the grip, plus 0.05 m. For example, a 1.0 m club with
        // a 0.25 m grip gives a 0.8 m shaft.
        float shaftMeter = Utils.GetInchToMetriLenght(_info.clubLength) - gripMeter + 0.05f;

        // Iron and Wedge use one pair of divisors and every other type uses the other pair. For
        // example, a 0.531 m grip on an Iron gives scaleY 2.
        float scaleY = gripMeter / (clubModeType == ClubModeEnum.Iron || clubModeType == ClubModeEnum.Wedge ? 0.2655f : 0.2677f);
        float scaleShaftY = shaftMeter / (clubModeType == ClubModeEnum.Iron || clubModeType == ClubModeEnum.Wedge ? 0.628f : 0.7476f);

        Vector3 shaftPos = Vector3.zero;
        if (grip != null)
        {
            // 設置參數
            grip.localScale = new Vector3(1, scaleY, 1);
            // The grip's local down direction, scaled by the grip length, marks where the shaft
            // begins. Without a grip, shaftPos stays at the world origin.
            shaftPos = grip.position + (grip.rotation * Vector3.down).normalized * gripMeter;
        }

        Vector3 headPos = Vector3.zero;
        if (shaft != null)
        {
            shaft.position = shaftPos;
            shaft.localScale = new Vector3(1, scaleShaftY, 1);
            headPos = shaft.position + (shaft.rotation * Vector3.down).normalized * shaftMeter;
        }

        if (head != null)
            head.position = headPos;
    }
}
