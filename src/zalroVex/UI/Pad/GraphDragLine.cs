using UnityEngine;
using UnityEngine.EventSystems;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// The drag across a curve panel's picture: while it lasts its line marks the dragged range, and at its end
    /// the chart zooms to that range, given as fractions of the plot between the margins of getDragLineArg.
    /// The chart says whether it may zoom (isDrag); clearing the panel takes the line away.
    /// </summary>
    public class GraphDragLine : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform line;

        private float startX;
        private bool dragging = false;

        SwingCurveImageGraphItem Item
        {
            get { return GetComponentInParent<SwingCurveImageGraphItem>(); }
        }

        // The pointer's x in this picture's local space.
        float LocalX(PointerEventData eventData)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, null, out local);
            return local.x;
        }

        // The x as a fraction of the plot, the picture's margins left out.
        float PlotFraction(float x)
        {
            Rect rect = ((RectTransform)transform).rect;
            float[] arg = Item.getDragLineArg();
            float pixel = (x - rect.xMin) * arg[4] / rect.width;
            return Mathf.Clamp01((pixel - arg[0]) / (arg[4] - arg[0] - arg[2]));
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragging = Item != null && Item.isDrag();
            startX = LocalX(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragging && line != null)
            {
                float x = LocalX(eventData);
                line.gameObject.SetActive(true);
                line.anchoredPosition = new Vector2((startX + x) / 2, line.anchoredPosition.y);
                line.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(x - startX));
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (dragging)
            {
                dragging = false;
                Clear();
                Item.SetCurveRange(PlotFraction(startX), PlotFraction(LocalX(eventData)));
            }
        }

        public void Clear()
        {
            if (line != null)
            {
                line.gameObject.SetActive(false);
            }
        }
    }
}
