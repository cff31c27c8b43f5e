/*
 * Stacks active children of this RectTransform in one column, each resized to itemWidth by
 * itemHeight. ItemOffsetX.x is the left inset, ItemOffsetY.x the offset from the top and
 * ItemOffsetY.y the gap between items. RestLayout places the children, can be run from the context
 * menu, and then sets the container's height. SetRectTransformSize changes a child's size while
 * keeping its pivot point fixed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ALROVO
{
    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    [AddComponentMenu("EUI/EVerticalLayout")]
    public class EVerticalLayout : UIBehaviour
    {
        RectTransform m_Content;

        float m_ContentWidth;

        public float itemWidth;

        public float itemHeight;

        [Header("Space of ItemX")]
        public Vector2 ItemOffsetX = Vector2.zero;
        [Header("Space of ItemY")]
        public Vector2 ItemOffsetY = Vector2.zero;
        protected override void Awake()
        {
            if (m_Content == null)
            {
                m_Content = GetComponent<RectTransform>();
            }
        }

        [ContextMenu("ResetLayout")]
        public void RestLayout()
        {
            if (m_Content == null)
            {
                m_Content = GetComponent<RectTransform>();
            }
            int count = m_Content.childCount;
            int i = 0;
            foreach (RectTransform rectTran in m_Content)
            {               
                if (rectTran.gameObject.activeInHierarchy)
                {
                    // Active children whose names start with "_ignore" are skipped and do not take
                    // up a slot.
                    if (rectTran.gameObject.name.StartsWith("_ignore"))
                    {
                        continue;
                    }
                    // For item i the y position is -ItemOffsetY.x - (itemHeight+ItemOffsetY.y)*i;
                    // with top 5, height 30 and gap 10, item 2 is at -85.
                    rectTran.anchoredPosition = new Vector2(ItemOffsetX.x, -ItemOffsetY.x + (itemHeight + ItemOffsetY.y) * -i);
                    rectTran.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, ItemOffsetX.x, itemWidth);
                    SetRectTransformSize(rectTran, new Vector2(itemWidth, itemHeight));
                    i++;
                }
            }
            // Only the height changes. Three items of 30 with gap 10 give (30+10)*3 = 120; the top
            // offset is not included.
            m_Content.sizeDelta = new Vector2(m_Content.sizeDelta.x, (itemHeight + ItemOffsetY.y) * i);

        }
        /// <summary>
        /// Splits the size change between the two offsets according to the pivot. Example: pivot x
        /// 0.5 and width 80 to 100 moves offsetMin.x by -10 and offsetMax.x by +10.
        /// </summary>
        public void SetRectTransformSize(RectTransform trans, Vector2 newSize)
        {
            Vector2 oldSize = trans.rect.size;
            Vector2 deltaSize = newSize - oldSize;
            trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
            trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
        }
    }
}
