/*
 * Parents a RectTransform under another through Common.AddChildRecTransform, then stretches it to
 * fill the parent exactly. The stretch uses full anchors, zero offsets, a centered pivot, zero
 * local position and unit scale.
 */
using UnityEngine;

using zalroVex;
using zalroVex.UI.Pad;
using Client.Utils;

public class AssetCacheUtils : MonoBehaviour
{
    public static void AddChildRecTransform(RectTransform parent, RectTransform rectTransform)
    {
        Common.AddChildRecTransform(parent, rectTransform);

        // Anchors at (0,0)-(1,1) with both offsets at zero make the child's rect match the
        // parent's rect on every side.
        rectTransform.anchorMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1, 1);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.localPosition = Vector3.zero;
        rectTransform.localScale = Vector3.one;
    }
}
