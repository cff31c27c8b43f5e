/*
 * Colors the Outline effect on its GameObject from the skin color named by key. The color is
 * applied on enable, unless the main UI is in the Play train state or the optional parent toggle
 * is not interactable. It is applied again on every skin-change broadcast, subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex;
using zalroVex.UI.Pad;
using Client.Utils;

namespace Client.Skin
{
    public class TrainUIOutlineColor : MonoBehaviour
    {
        public string key;
        public Toggle parentToggle = null;
        
        void OnEnable()
        {
            if (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)
            {
                return;
            }
            if (parentToggle != null && !parentToggle.interactable)
            {
                return;
            }

            SetColor();
        }

        void Start()
        {
            Messenger.AddListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, SetColor);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, SetColor);
        }

        public void SetColor()
        {
            // Reading instance here creates and loads a SkinManager if none exists yet.
            if (SkinManager.instance == null)
                return;

            Outline imageBackground = GetComponent<Outline>();
            if (imageBackground != null)
            {
                var value = SkinManager.instance.GetValue(key);
                if (value != null)
                {
                    // An entry with fewer than four values throws on indexing; the exception is
                    // swallowed and the outline keeps its old color.
                    try
                    {
                        imageBackground.effectColor = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, value[3] / 255.0f);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }


    }
}
