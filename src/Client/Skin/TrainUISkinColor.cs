/*
 * Applies the skin color named by key to the Text and the Image on its GameObject, whichever are
 * present. Coloring happens on enable, skipped while the main UI is in the Play train state or the
 * optional parent toggle is not interactable. It also happens on every skin-change broadcast,
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex;
using zalroVex.UI.Pad;
using Client.Utils;

namespace Client.Skin
{
    public class TrainUISkinColor : MonoBehaviour
    {


        public string key;
        public Toggle parentToggle = null;

        /// <summary>
        /// These checks gate only the enable-time refresh; a skin-change broadcast still recolors
        /// in Play state or behind a non-interactable toggle.
        /// </summary>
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
            // Subscribing in Start rather than OnEnable keeps the listener registered while the
            // object is disabled, so only OnDestroy removes it.
            Messenger.AddListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, SetColor);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, SetColor);
        }

        public void SetColor()
        {
            if (SkinManager.instance == null)
                return;
            
            SkinManager skin = SkinManager.instance;

            Text imageBackground = GetComponent<Text>();
            if (imageBackground != null)
            {
                var value = skin.GetValue(key);
                if (value != null)
                {
                    try
                    {
                        // Channels are 0–255, so [255,255,255,128] gives white at about 50% alpha;
                        // a list shorter than four throws and the color is left unchanged.
                        imageBackground.color = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, value[3] / 255.0f);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            Image imageBackground1 = GetComponent<Image>();
            if (imageBackground1 != null)
            {
                var value = skin.GetValue(key);
                if (value != null)
                {
                    try
                    {
                        imageBackground1.color = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, value[3] / 255.0f);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

           
        }


    }
}
