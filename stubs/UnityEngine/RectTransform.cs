// Stand-in for Unity's RectTransform (engine stand-in): anchors, pivot, size and anchored position, with the
// rectangle worked out from the parent's as Unity's layout does (a root Canvas covers the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Resize(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Resize(() => m_AnchorMax = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Resize(() => m_SizeDelta = value); }
        }

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        internal void Resize(Action change)
        {
            if (m_GameObject != null && m_GameObject.m_InScene) Resize(new[] { this }, change);
            else change();
        }

        // Makes a change and, as Unity does, tells the behaviours of every RectTransform below the roots whose
        // size it changed (OnRectTransformDimensionsChange).
        internal static void Resize(IEnumerable<RectTransform> roots, Action change)
        {
            List<KeyValuePair<RectTransform, Vector2>> before = new List<KeyValuePair<RectTransform, Vector2>>();
            foreach (RectTransform root in roots)
            {
                foreach (GameObject go in root.SelfAndDescendants())
                {
                    RectTransform rt = go.transform as RectTransform;
                    if (rt != null) before.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.rect.size));
                }
            }
            change();
            foreach (KeyValuePair<RectTransform, Vector2> entry in before)
            {
                GameObject go = entry.Key.m_GameObject;
                if (entry.Key.rect.size == entry.Value || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.m_Awoken && !b.m_Destroyed) Messages.Call(b, "OnRectTransformDimensionsChange");
                }
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
            set
            {
                m_AnchoredPosition = value;
                m_LocalPosition.z = value.z;
            }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta = m_SizeDelta - offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta = m_SizeDelta + offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        // The rectangle in this transform's own space, the pivot at the origin.
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // A root canvas drawn on the screen covers it.
        bool CoversScreen
        {
            get
            {
                Canvas canvas = m_Parent == null && m_GameObject != null ? m_GameObject.GetComponent<Canvas>() : null;
                return canvas != null && canvas.renderMode != RenderMode.WorldSpace;
            }
        }

        Vector2 Size()
        {
            // A screen-space root canvas takes the full screen size in pixels here, with no regard
            // for Canvas.scaleFactor; in Unity its rect is the screen size divided by that factor.
            if (CoversScreen) return new Vector2(Screen.width, Screen.height);
            RectTransform parentRect = m_Parent as RectTransform;
            if (parentRect == null) return m_SizeDelta;
            return Vector2.Scale(parentRect.rect.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
        }

        // Where anchoredPosition is measured from, in the parent's space.
        Vector2 AnchorReference()
        {
            RectTransform parentRect = m_Parent as RectTransform;
            if (parentRect == null) return Vector2.zero;
            Rect r = parentRect.rect;
            Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return r.min + Vector2.Scale(r.size, anchor);
        }

        internal override Vector3 GetLocalPosition()
        {
            if (CoversScreen) return new Vector3(Screen.width * m_Pivot.x, Screen.height * m_Pivot.y, m_LocalPosition.z);
            Vector2 p = AnchorReference() + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_AnchoredPosition = (Vector2)value - AnchorReference();
            m_LocalPosition.z = value.z;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            RectTransform parentRect = m_Parent as RectTransform;
            int i = (int)axis;
            float parentSize = parentRect != null ? parentRect.rect.size[i] : 0f;
            Vector2 delta = m_SizeDelta;
            delta[i] = size - parentSize * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = delta;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 min = m_AnchorMin, max = m_AnchorMax, delta = m_SizeDelta, pos = m_AnchoredPosition;
            min[axis] = anchor;
            max[axis] = anchor;
            delta[axis] = size;
            pos[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            Resize(() =>
            {
                m_AnchorMin = min;
                m_AnchorMax = max;
                m_SizeDelta = delta;
            });
            m_AnchoredPosition = pos;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            // A null array, or one shorter than four, throws here, whereas Unity logs an error and
            // leaves the array untouched.
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            Matrix4x4 m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
        }

        internal override void TakeOver(Transform old)
        {
            base.TakeOver(old);
            SetLocalPosition(old.m_LocalPosition);
        }

        internal void CopyLayout(RectTransform source)
        {
            m_AnchorMin = source.m_AnchorMin;
            m_AnchorMax = source.m_AnchorMax;
            m_AnchoredPosition = source.m_AnchoredPosition;
            m_SizeDelta = source.m_SizeDelta;
            m_Pivot = source.m_Pivot;
        }
    }
}
