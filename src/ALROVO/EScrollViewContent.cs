/*
 * Stacks the active children of a RectTransform in one column from the top, each at a fixed width
 * and height with itemOffset between them. It then resizes the container's height to fit.
 * ResetContentLayout can change the item size first; ResetContentLayout2 reuses the stored size
 * and can be run from the context menu. contentRT is filled from this object only in Start, so
 * unless it is set in the inspector, both methods need Start to have run first.
 */
using UnityEngine;

namespace ALROVO
{
    public class EScrollViewContent : MonoBehaviour
    {    
        [SerializeField]
        RectTransform contentRT;

        [SerializeField]
        float startYOffset = 0;

        [SerializeField]
        float itemOffset = 10;
        [SerializeField]
        float itemWidth = 10;

        [SerializeField]
        float itemHeight = 10;
        
        /// <summary>
        /// Holds the bottom edge of the last placed child, which becomes the container's height.
        /// </summary>
        public float contentHeight = 0;
       
        void Initialize()
        {
            if (contentRT == null)
            {
                contentRT = this.gameObject.GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// A width or height of exactly 0 keeps the stored value, so a caller can change just one
        /// dimension.
        /// </summary>
        public void ResetContentLayout(float width,float height)
        {
            if (width != 0)
            {
                itemWidth = width;
            }
            if (height != 0)
            {
                itemHeight = height;
            }
            int index = 0;
            foreach (RectTransform child in contentRT)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    // The top of item n is (itemHeight+itemOffset)*n + startYOffset. Example:
                    // height 10, offset 10, start 0 puts three items at tops 0, 20 and 40, and the
                    // final contentHeight is 40+10 = 50.
                    contentHeight = (itemHeight + itemOffset) *index + startYOffset;
                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,contentHeight, itemHeight);
                    // Adding the item height makes contentHeight the bottom of this child; it is
                    // recomputed from index for the next child.
                    contentHeight += itemHeight;
                    index++;
                }
              
            }
           
            // No gap is added after the last item, so the container ends at the bottom edge of the
            // last child.
            contentRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
        }

        /// <summary>
        /// Same placement as ResetContentLayout, but it always uses the stored itemWidth and
        /// itemHeight.
        /// </summary>
        [ContextMenu("ResetContentLayout2")]
        public void ResetContentLayout2()
        {
            int index = 0;
            foreach (RectTransform child in contentRT)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    contentHeight = (itemHeight + itemOffset) * index + startYOffset;
                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, itemWidth);
                    child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, contentHeight, itemHeight);
                    contentHeight += itemHeight;
                    index++;
                }

            }

            contentRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight);
        }

        void Start()
        {
            Initialize();
        }

        void Update()
        {

        }
    }
}
