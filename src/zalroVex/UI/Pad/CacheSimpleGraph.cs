/*
 * Holds the anchor RectTransforms for the horizontal, vertical, big-curve and key-data graph
 * items.
 */
using UnityEngine;
using Client.Utils;
using zalroVex;

namespace zalroVex.UI.Pad
{
	public class CacheSimpleGraph:MonoBehaviour
	{
		public RectTransform anchor_horizontalGraph;
		public RectTransform anchor_verticelGraph;
		public RectTransform anchor_bigCurveItem;
		public RectTransform anchor_keyDataGraph;

		public CacheSimpleGraph ()
		{
		}
	}
}
