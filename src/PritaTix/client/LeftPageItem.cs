/*
 * Holds one entry of a page list: its page type, a title looked up from that type, toggles, a
 * background image and a comment. It also has helpers to highlight an entry and to find an entry
 * by type.
 */
using System.Collections.Generic;
using ALROVO;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
	public class LeftPageItem
	{
		public int pageNum;

		public EToggleB tog;

		public string title;

		public Image imgBg;

		public EToggleB togCheck;

		public CreatePDFPageEnum pageType;

		public string comment = string.Empty;

		public LeftPageItem(CreatePDFPageEnum type)
		{
			pageType = type;
			title = SnapShotPDFController.getTitle(type);
		}

		public void setItemHightLight(bool isHightLight)
		{
			// A destroyed or unassigned image converts to false, so highlighting is skipped then.
			if ((bool)imgBg)
			{
				// Both states use the same teal colour; only alpha changes, so an unhighlighted
				// background is fully transparent.
				imgBg.color = (isHightLight ? new Color(31f / 255f, 181f / 255f, 172f / 255f) : new Color(31f / 255f, 181f / 255f, 172f / 255f, 0f));
			}
		}

		/// <summary>
		/// Linear search that returns the first entry with the given type, or null when none
		/// matches.
		/// </summary>
		public static LeftPageItem GetPageItemByType(List<LeftPageItem> list, CreatePDFPageEnum type)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].pageType == type)
				{
					return list[i];
				}
			}
			return null;
		}
	}
}
