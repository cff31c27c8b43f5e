// Stand-in for Unity's ScrollRect (engine stand-in): the scroll position read from and written to the content's place.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;

        /// <summary>The visible area; the ScrollRect's own rect when none is set.</summary>
        public RectTransform viewport;

        public bool horizontal = true;

        public bool vertical = true;

        /// <summary>
        /// Per axis, 0 when the content's low edge (left, bottom) meets the view's and 1 when its high
        /// edge does. Setting it moves the content; content that fits in the view goes to its low edge.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : (RectTransform)transform; }
        }

        /// <summary>The content's and the view's low edge on the axis, and the content length the view hides.</summary>
        private void Measure(int axis, out float contentMin, out float viewMin, out float hidden)
        {
            RectTransform view = viewRect;
            Vector3 min = view.InverseTransformPoint(content.TransformPoint(content.rect.min));
            Vector3 max = view.InverseTransformPoint(content.TransformPoint(content.rect.max));
            contentMin = Mathf.Min(min[axis], max[axis]);
            viewMin = view.rect.min[axis];
            hidden = Mathf.Abs(max[axis] - min[axis]) - view.rect.size[axis];
        }

        private float GetNormalizedPosition(int axis)
        {
            if (content == null)
            {
                return 0f;
            }
            float contentMin, viewMin, hidden;
            Measure(axis, out contentMin, out viewMin, out hidden);
            if (Mathf.Approximately(hidden, 0f) || hidden < 0f)
            {
                return viewMin > contentMin + 0.001f ? 1f : 0f;
            }
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (content == null)
            {
                return;
            }
            float contentMin, viewMin, hidden;
            Measure(axis, out contentMin, out viewMin, out hidden);
            float shift = viewMin - value * Mathf.Max(hidden, 0f) - contentMin;
            // As in Unity, a shift of a hundredth or less (or not a number) leaves the content where it is.
            if (Mathf.Abs(shift) > 0.01f)
            {
                Vector3 local = content.localPosition;
                local[axis] += shift;
                content.localPosition = local;
            }
        }
    }
}
