/*
 * Places the active children of this RectTransform in a grid, filling rows left to right and then
 * moving down a row. Each cell is Itemsize wide and tall, with itemOffset as the gap between cells
 * and StartPosX added to every left inset. ResetLayout does the placement. It can be run from the
 * context menu or from either ResetLayoutParams overload, which store new settings first. A
 * name-prefix filter can limit which children take part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ALROVO
{
	[RequireComponent(typeof(RectTransform))]
	[ExecuteInEditMode]
	public class EHorizontalLayout : MonoBehaviour
	{
	    RectTransform content;
        public int Rows = 2;
		public int Columns = 2;
       
		/// <summary>
		/// Left inset, in parent units, added before the first column.
		/// </summary>
		public int StartPosX = 100;//start pos
		[Header("width & Height")]
		public Vector2 Itemsize = new Vector2(40, 40);
		[Header("Horizontal Space & Vertical Space")]
		public Vector2 itemOffset = new Vector2(5,5);

        /// <summary>
        /// When true and ScreenName is not empty, only children whose names start with ScreenName
        /// are laid out.
        /// </summary>
        public bool IsUseScreenString = false;
        public string ScreenName = string.Empty;
        void Start()
        {
            if (content == null)
            {
                content = gameObject.GetComponent<RectTransform>();
            }
        }      

        /// <summary>
        /// Overwrites the grid settings and lays the children out again at once; StartPosX keeps
        /// its current value.
        /// </summary>
        public void ResetLayoutParams(int rows,int column,float itemwidth,float itemHeight, float horizontalSpace,float verticalSpce)
        {
            Rows = rows;
            Columns = column;
            Itemsize = new Vector2(itemwidth, itemHeight);
            itemOffset = new Vector2(horizontalSpace, verticalSpce);
            ResetLayout();
        }

        /// <summary>
        /// Same as the overload above, but also replaces StartPosX before the layout runs.
        /// </summary>
        public void ResetLayoutParams(int rows, int column, float itemwidth, float itemHeight, float horizontalSpace, float verticalSpce, int startX)
        {
            Rows = rows;
            Columns = column;
            Itemsize = new Vector2(itemwidth, itemHeight);
            itemOffset = new Vector2(horizontalSpace, verticalSpce);
            StartPosX = startX;
            ResetLayout();
        }
		//Rest layout
        [ContextMenu("ResetLayout")]
		public void ResetLayout ()
		{
            if (content == null)
            {
                // Fetched here as well as in Start, because ResetLayout can run from the editor
                // menu or a caller before Start has run.
                content = gameObject.GetComponent<RectTransform>();
            }
            if (content == null) return; 		
			// The result is not used by the placement below.
			var Localbounds = ALROVOTools.getWorldBounds(content);           
			// A count of zero or less is raised to 1 and written back to the public field, so the
			// loops below always run at least once.
			if (Rows < 1)
			{
				Rows = 1;
			}
			if (Columns < 1)
			{
				Columns = 1;
			}
			List<RectTransform> childs = new List<RectTransform>();
			// Collects children in hierarchy order; inactive children are skipped, so they leave
			// no gap in the grid.
			foreach(RectTransform rect in content)
			{
                if (IsUseScreenString && !string.IsNullOrEmpty(ScreenName))
                {
                    if (rect.gameObject.name.StartsWith(ScreenName) && rect.gameObject.activeInHierarchy)
                    {
                        childs.Add(rect);
                    }
                }
                else
                {
                    if (rect.gameObject.activeInHierarchy)
                    {
                        childs.Add(rect);
                    }
                }
            }

			int curIndex = 0;
			// Cells past the last child are left empty, and children beyond Rows × Columns are not
			// moved.
			for (int i = 0; i < Rows; i++)
			{
				for (int j = 0; j < Columns; j++)
				{
					// Row-major index: with Columns = 3, the cell at row 1, column 2 takes child
					// 1*3+2 = 5.
					curIndex = i * Columns + j;
					if (curIndex < childs.Count)
					{
						// Example with Itemsize.x 40, itemOffset.x 5 and StartPosX 100: column 2
						// gets a left inset of 2*(40+5)+100 = 190 and a width of 40.
						childs[curIndex].SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, j * (Itemsize.x + itemOffset.x) + StartPosX, Itemsize.x);
						// Vertical position has no start offset: row i sits
						// i*(Itemsize.y+itemOffset.y) below the parent's top edge.
						childs[curIndex].SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, i * (Itemsize.y + itemOffset.y), Itemsize.y);
					}
				}
			}
		}		
	}
}
