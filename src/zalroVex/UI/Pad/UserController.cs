/*
 * Places the user list and the user info editor side by side and sizes them to the screen. On
 * Start and on each RectTransform size change, the list gets a left column width and the editor
 * takes the rest of a width scaled to an 800-unit height. Awake opens the keyboard window, and
 * enabling re-activates the list panel.
 */
using UnityEngine;
using System.Collections;
using Client.Utils;
using UnityEngine.EventSystems;

namespace zalroVex.UI.Pad
{
    public class UserController : UIBehaviour
    {
        public SearchuserNew SearchUI;
        public UserInfoEditorVB EditInfoUI;


        public void Awake()
        {
            Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_KEYBOARD, SHOW_EFFECT.NONE, false, true);
        }
        // Use this for initialization
        void Start()
        {
            OnRectTransformDimensionsChange();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();

            float screenWidth = Screen.currentResolution.width;
            float screenHeight = Screen.currentResolution.height;
            float w = 100.0f;
            // Screen.width and Screen.height are ints, so this divides as integers: 1920×1080
            // gives 1536000/1080, truncated to 1422.
            float mainWidth = 800 * Screen.width / Screen.height;
            // Uses the desktop resolution, not the window size. At 1920×1080, w = (1422.2 − 680)/4
            // ≈ 185.6, so left ≈ 325.6; at 16:10 or narrower, left is 340.
            if (screenWidth / screenHeight > 1.6f)
            {
                w = (screenWidth * 800 / screenHeight - 140 - 540) / 4.0f;
            }
            else
            {
                w = 200;
            }

            float left = w+140;

            SearchUI.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, left);
            EditInfoUI.gameObject.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, mainWidth - left);
            EditInfoUI.MainScrollView.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mainWidth - left);
        }

        public void RefreshUI()
        {
            StartCoroutine(RefreshUI_impl());
        }

        IEnumerator RefreshUI_impl()
        {
            yield break;
        }

        public void OnEnable()
        {
            SearchUI.gameObject.SetActive(true);
        }

        public void OnDisable()
        {

        }

        public void OnDistroy()
        {
        }


    }
}
