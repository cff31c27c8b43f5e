/*
 * Handles selection changes on four speed toggles. It reacts only when a toggle is switched on,
 * and each matched toggle returns at once without further action.
 */
using UnityEngine.UI;
using zalroVex;
using UnityEngine;

namespace zalroVex.UI.Pad
{
public class SpeedButtonUI : MonoBehaviour
{

    public Toggle toggle1x, toggle1_2x, toggle1_4x, toggle1_8x;
    public void OnSpeedToggleChange(Toggle toggle)
    {
        // A toggle being switched off is ignored, as is any toggle that isn't one of the four
        // fields.
        if (toggle.isOn)
        {
            if (toggle == toggle1x)
            {
                return;
            }
            if (toggle == toggle1_2x)
            {
                return;
            }
            if (toggle == toggle1_4x)
            {
                return;
            }
            if (toggle == toggle1_8x)
            {
                return;
            }

        }
    }

}
}
