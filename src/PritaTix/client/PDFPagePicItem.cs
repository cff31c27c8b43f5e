/*
 * Exposes up to four raw images and a settable title label for a picture item. It also drives a
 * text table arranged by an EHorizontalLayout. FindAllChilds is run from the context menu and
 * rebuilds textList from the table's children in transform order. setChildTextPos relies on that
 * list being filled first.
 */
using System.Collections.Generic;
using ALROVO;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
	public class PDFPagePicItem : MonoBehaviour
	{
		[SerializeField]
		private RawImage rawPic;

		[SerializeField]
		private Text title;

		[SerializeField]
		private RawImage rawPic2;

		[SerializeField]
		private RawImage rawPic3;

		[SerializeField]
		private RawImage rawPic4;

		[SerializeField]
		private EHorizontalLayout textTable;

		[SerializeField]
		private List<Text> textList = new List<Text>();

		public RawImage RawPic => rawPic;

		public RawImage RawPic2 => rawPic2;

		public RawImage RawPic3 => rawPic3;

		public RawImage RawPic4 => rawPic4;

		public string Title
		{
			set
			{
				title.text = value;
			}
		}

		[ContextMenu("FindAllChilds")]
		private void FindAllChilds()
		{
			// Clearing first keeps repeated runs from appending duplicates.
			textList.Clear();
			foreach (Transform item in textTable.gameObject.transform)
			{
				textList.Add(item.gameObject.GetComponent<Text>());
			}
		}

		/// <summary>
		/// dic is not read. Each text shows its own index (0, 1, 2 and so on), and the grid shape
		/// and cell size are then passed to the layout.
		/// </summary>
		public void setChildTextPos(Dictionary<int, string> dic, int rows, int colums, float width, float height)
		{
			for (int i = 0; i < textList.Count; i++)
			{
				textList[i].text = i + string.Empty;
			}
			textTable.ResetLayoutParams(rows, colums, width, height, 0f, 0f);
		}
	}
}
