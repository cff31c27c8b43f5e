/*
 * Holds the anchor RectTransforms for the graph menu, simple graph and compare graph views.
 */
using UnityEngine;
using Client.Utils;
using zalroVex;

namespace zalroVex.UI.Pad
{
	public class CacheGraph:MonoBehaviour
	{
		public RectTransform anchor_GraphMenu;
		public RectTransform anchor_SimpleGraphUI;
		public RectTransform anchor_CompareGraph;
		public CacheGraph ()
		{
		}
	}
}
