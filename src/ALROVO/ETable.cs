/*
 * Stacks the active children of this RectTransform from the top, keeping each child's own height,
 * with itemOffset between them and topOffset above the first. The container's height is then set
 * to end at the last child's bottom. content is set in Awake, so ResetLayout needs Awake to have
 * run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ALROVO
{
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class ETable : UIBehaviour {
		RectTransform content;
		float contentHeight = 0;
		/// <summary>
		/// The top offset.
		/// </summary>
		public int topOffset = 20;

		//The space of items 
		public int itemOffset = 50;

		[ContextMenu("Resetlayout")]
		public void ResetLayout()
		{
			// Example: topOffset 20, itemOffset 50 and children 30 and 40 tall give tops 20 and
			// 100. The running total reaches 190, and the container becomes 190-50 = 140.
			contentHeight = topOffset;
			foreach(RectTransform child in content)
			{				
				if(!child.gameObject.activeInHierarchy)
				{
					continue;
				}
				child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,contentHeight,child.rect.height);
				contentHeight += child.rect.height+ itemOffset;
			}
			// The trailing gap added after the last child is subtracted again.
			content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentHeight- itemOffset);
		}

		protected override void Awake ()
		{
			content = gameObject.GetComponent<RectTransform>();
		}

		protected override void Start ()
		{
			
		}
	}
}
