/*
 * A graph cell that reacts to taps by changing shared view state in GraphContext.Instance. initUI
 * records the cell's position number and passes the table row, grid type and graph type on to the
 * inherited init. The cell's itemType decides what a tap changes. Simple cells select their graph
 * table, and a double tap also enlarges the simple view. On compare cells, a double tap toggles
 * the compare view between the big and vertical layouts.
 */
using UnityEngine;
using Path = System.IO.Path;
using Client.Utils;
using zalroVex.UI;
using zalroVex.UI.Pad;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class ScrollGraphItem : SwingCurveGraphItem
    {
        public int orderNumber;
        public void initUI(int _orderNumber, MT_Data_Graph _graphGrap,GraphGridType isVerticl, GraphType type)
        {
            orderNumber = _orderNumber;
            init(_graphGrap, isVerticl, type);    
        }

        
        /// <summary>
        /// SimpleVec and SimpleHorizontal both select the table and switch to BigAndHorizontal, but
        /// only SimpleVec first requires swing data. Both compare types flip the layout: None or
        /// Verticel becomes Big, and anything else (for example Big) becomes Verticel, so repeated
        /// double taps alternate. Other grid types do nothing.
        /// </summary>
        public void OnDoubleClickSelectGraph()
        {
            if (itemType == GraphGridType.SimpleVec)
            {

                // With no swing data loaded, the simple cell ignores the double tap and leaves
                // selection and layout unchanged.
                if (swingClubData == null)
                {
                    return;
                }

                GraphContext.Instance.SelectGraphTableId = (TableType)graphData.ID;
     
                GraphContext.Instance.CurrentSimpleShowType = SimpleShowType.BigAndHorizontal;

            }
            else if (itemType == GraphGridType.SimpleHorizontal)
            {
                GraphContext.Instance.SelectGraphTableId = (TableType)graphData.ID;

                GraphContext.Instance.CurrentSimpleShowType = SimpleShowType.BigAndHorizontal;
            }
            else if (itemType == GraphGridType.CompareVec)
            {
                CompareShowType showType = GraphContext.Instance.CurrentCompareShowType;
                if (showType == CompareShowType.None|| showType== CompareShowType.Verticel)
                {
                    GraphContext.Instance.CurrentCompareShowType = CompareShowType.Big;
                }
                else
                {
                    GraphContext.Instance.CurrentCompareShowType = CompareShowType.Verticel;
                }
            }
            else if (itemType == GraphGridType.CompareVecBig)
            {
                CompareShowType showType = GraphContext.Instance.CurrentCompareShowType;
                if (showType == CompareShowType.None || showType == CompareShowType.Verticel)
                {
                    GraphContext.Instance.CurrentCompareShowType = CompareShowType.Big;
                }
                else
                {
                    GraphContext.Instance.CurrentCompareShowType = CompareShowType.Verticel;
                }
            }

        }


        /// <summary>
        /// Only a SimpleHorizontal cell responds to a single tap, and it changes only the selected
        /// table, not the layout.
        /// </summary>
        public void OnClickSelectGraph()
        {
            if (itemType == GraphGridType.SimpleHorizontal) 
            {
                GraphContext.Instance.SelectGraphTableId = (TableType)graphData.ID;
            }
           
        }
       

        /// <summary>
        /// 清空动态数据
        /// </summary>
        public override void Clear()
        {
            base.Clear();
        }

    }
}
