/*
 * Localizes a uGUI Text once at start by looking up a key in LocalLanguage and replacing the
 * label's text. When no key is set, the label's current text serves as the key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Client.Language
{
    public class UILocalize : MonoBehaviour
    {
        public string key;
        bool mStarted = false;

        private void Start()
        {
            mStarted = true;
            if (LocalLanguage.instance != null)
                Localize();
        }
        /// <summary>
        /// change  text by language
        /// </summary>
        public void Localize()
        {
            LocalLanguage instance = LocalLanguage.instance;
            //add for ugui
            Text label = base.GetComponent<Text>();
            Image imgUI = GetComponent<Image>();
            // With both key and label text empty, the lookup below uses the GameObject name of the
            // label as the key.
            if (string.IsNullOrEmpty(key) && label != null)
                key = label.text;
            string language = string.Empty;
            if (label != null)
            {
                // A missing key yields "Error Language!", which then replaces the label text.
                language = string.IsNullOrEmpty(key) ? instance.GetValue(label.name) : instance.GetValue(key);
                label.text = language;
            }

            else if (imgUI != null)
            {
            }
        }
    }

}
