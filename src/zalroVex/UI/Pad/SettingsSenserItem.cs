/*
 * Shows one sensor row. Init records the status info and key, names the GameObject after the key
 * and uses that name as the label. It also colours the status image by data ratio and prints the
 * ratio as a whole percent. Refresh repeats this with new info and the key kept from the last
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class SettingsSenserItem : MonoBehaviour
    {
        public Text nameLabel;
        public Image statusSprite;
        public Text ratioSprite;

        private SenserStatusInfo info;

        private string sortKey;

        public void Refresh(SenserStatusInfo _info)
        {
            Init(sortKey,_info);
        }

        public void Init(string key,SenserStatusInfo _info)
        {
            info = _info;
            sortKey = key;
            gameObject.name = sortKey;
            nameLabel.text = base.name;

            Color color = Color.white;
            // Colour bands: up to 0.01 is grey, above that up to 0.6 is red, and above 0.6 is
            // green. A NaN ratio matches no band and stays white.
            if(_info.dataRatio <= 0.01f)
            {
                color = Color.grey;
            }
            else if (_info.dataRatio > 0.01f && _info.dataRatio <= 0.6f)
            {
                color = Color.red;
            }
            else if (_info.dataRatio > 0.6f && _info.dataRatio <= 0.8f)
            {
                color = Color.green;
            }
            else if (_info.dataRatio > 0.8f)
            {
                color = Color.green;
            }
            statusSprite.color = color;
            // The percent is truncated, so 0.678 shows as 67%.
            ratioSprite.text = string.Format("{0}%", (int)(_info.dataRatio*100));
        }

    }
}
