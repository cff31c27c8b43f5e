/*
 * Colors a Text, an Image and a RawImage on the same GameObject from a skin color entry,
 * optionally replacing the entry's alpha with a fixed value. Start marks the component started,
 * applies the color and subscribes to SkinManager's change broadcast. OnEnable reapplies the color
 * only after Start has run, and OnDestroy unsubscribes. SetAlpha stores the override and recolors
 * at once.
 */
using UnityEngine;
using zalroVex;
using UnityEngine.UI;
using Client.Utils;

namespace Client.Skin
{
    public class UISkinColor : MonoBehaviour
    {


        public string key;
        
        private bool mStarted = false;

        /// <summary>
        /// A negative value means the entry's own alpha is used. SetAlpha(0.5f) instead forces half
        /// transparency whatever the entry's fourth value is.
        /// </summary>
        private float alpha = -1f;


        void OnEnable()
        {
            // mStarted skips the first OnEnable, which Unity runs before Start, so startup applies
            // the color once from Start.
            if (mStarted && SkinManager.instance != null)
                SetColor();
        }

        // Use this for initialization
        void Start()
        {
            mStarted = true;
            if (SkinManager.instance != null)
                SetColor();
            
            Messenger.AddListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, OnSkinSettingChange);

        }

        void OnDestroy()
        {
            Messenger.RemoveListener(SkinManager.M_EVT_SKINCOLOR_CHANGED, OnSkinSettingChange);
        }

        public void OnSkinSettingChange()
        {
            SetColor();
        }

        public void SetAlpha(float _value)
        {
            alpha = _value;
            SetColor();
        }

        public void SetColor() 
        {
            SkinManager skin = SkinManager.instance;
           
            Text imageBackground = transform.GetComponent<Text>(); 
            // An empty key is filled once from the Text's trimmed content, so the displayed text
            // becomes the lookup key for this and every later call.
            if (string.IsNullOrEmpty(key) && imageBackground != null)
            {
                key = imageBackground.text.Trim();
            }

            if (imageBackground != null)
            {
                // The GameObject's name is used as the key only when the key is still empty, for
                // example a blank Text with no key set.
                var value = string.IsNullOrEmpty(key) ? skin.GetValue(imageBackground.name) : skin.GetValue(key);
                if (value != null)
                    imageBackground.color = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, alpha < 0f ? value[3] / 255.0f : alpha);
            }

            Image imageBackground1 = transform.GetComponent<Image>();
            if (imageBackground1 != null)
            {
                // Image and RawImage look up key directly, without the name fallback that the Text
                // branch uses.
                var value = skin.GetValue(key);
                if (value != null)
                {
                    try
                    {
                        imageBackground1.color = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, alpha < 0f ? value[3] / 255.0f : alpha);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            RawImage image2 = transform.GetComponent<RawImage>();
            if (image2 != null)
            {
                var value = skin.GetValue(key);
                if (value != null)
                {
                    try
                    {
                        image2.color = new Color(value[0] / 255.0f, value[1] / 255.0f, value[2] / 255.0f, alpha < 0f ? value[3] / 255.0f : alpha);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }


    }
}
