/*
 * Stretches its RectTransform to fill the parent on Start: anchors span 0 to 1, the size delta is
 * zero and the anchored position becomes (1, 1, 1).
 */
using UnityEngine;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 人像遮罩控制
    /// </summary>
    public class PeopleMask:MonoBehaviour
    {
        private RectTransform rect;

        private void Start()
        {
            rect = gameObject.GetComponent<RectTransform>();
            // An object without a RectTransform is left untouched.
            if (rect == null)
            {
                return;
            }
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.anchoredPosition3D = Vector3.one;
            rect.sizeDelta = Vector2.zero;
        }
    }
}
