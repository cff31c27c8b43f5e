/*
 * Backdrop button handler that closes the popup window whose type was passed through WndType,
 * using the zoom effect and the isDestroy flag.
 */
using Client.Utils;
using UnityEngine;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 点击背景半透明按钮
    /// </summary>
    public class ShadowButton : MonoBehaviour
    {
        /// <summary>
        /// 弹出窗口的类型
        /// </summary>
        private WINDOWOBJECT_TYPE type;
        public bool isDestroy = true;
        public WINDOWOBJECT_TYPE WndType
        {
            set { type = value; }
        }

        public void CloseParentWnd()
        {
            // While type is still NONE, nothing is closed.
            if (type == WINDOWOBJECT_TYPE.NONE) return;

            Singleton<ApplicationUI>.Instance.closeWindowObject(type, SHOW_EFFECT.ZOOM,isDestroy);
        }
    }
}
