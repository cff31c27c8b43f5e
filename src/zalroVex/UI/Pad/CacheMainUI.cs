/*
 * Holds the main UI's center, right, left, bottom, top and second-center anchors. It also holds
 * references to the right-panel, graph and simple-graph anchor holders.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
	public class CacheMainUI : MonoBehaviour
	{
		#region Anchors
		public RectTransform anchor_Center;
		public RectTransform anchor_Right;
		public RectTransform anchor_Left;
		public RectTransform anchor_Bottom;
		public RectTransform anchor_Top;
		public RectTransform anchor_Center2;

		public CacheRightUI struc_RightUI;
		public CacheGraph struc_GraphUI;
		public CacheSimpleGraph struc_SimpleGraphUI;
		#endregion
		public CacheMainUI ()
		{
		}
	}
}
