/*
 * Adds the same click and double-click selection as the curve item to a swing curve image graph
 * item. It writes the selected table id or the compare layout into GraphContext and broadcasts a
 * compare refresh. Double-click does nothing unless the base flag isGraphAuthorityShow is set.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
	public class ScrollCurveImageGraphItem : SwingCurveImageGraphItem
	{
		public int orderNumber = 0;

		public void initUI(int _orderNumber, MT_Data_Graph _graphGrap, GraphGridType isVerticl, GraphType type)
		{
			orderNumber = _orderNumber;
			init(_graphGrap, isVerticl, type);
		}

		/// <summary>
		/// The authority check comes first, so without it none of the layout changes below happen.
		/// Compare layouts flip between Big and Verticel, where Half also goes to Big.
		/// </summary>
		public void OnDoubleClickSelectGraph()
		{
			
			if (!isGraphAuthorityShow)
			{
				return;
				
			}
			if (itemType == GraphGridType.SimpleVec)
			{
				if (swingClubData == null)
				{
					return;
				}
				MonoSingleton<GraphContext>.Instance.SelectGraphTableId = (TableType)graphData.ID;
				MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.BigAndHorizontal;
			}
			else if (itemType == GraphGridType.SimpleHorizontal)
			{
				MonoSingleton<GraphContext>.Instance.SelectGraphTableId = (TableType)graphData.ID; //由于特征点这里的orderNumber为GraphId，因此这里需要改变为id
			}
			else if (itemType == GraphGridType.CompareVec)
			{
				CompareShowType compareGraphType = MonoSingleton<GraphContext>.Instance.CurrentCompareShowType;
				if(compareGraphType == CompareShowType.Half || compareGraphType == CompareShowType.Verticel)
				{
					MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Big;
				}
				else
				{
					MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Verticel;
				}
				Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else if (itemType == GraphGridType.CompareVecBig)
			{
				CompareShowType compareGraphType = MonoSingleton<GraphContext>.Instance.CurrentCompareShowType;
				if(compareGraphType == CompareShowType.Half || compareGraphType == CompareShowType.Verticel)
				{
					MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Big;
				}
				else
				{
					MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Verticel;
				}
				Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}

		/// <summary>
		/// A single click selects a graph only in the SimpleHorizontal layout, and it is not gated
		/// by isGraphAuthorityShow.
		/// </summary>
		public void OnClickSelectGraph()
		{
			if (itemType == GraphGridType.SimpleHorizontal)
			{
				MonoSingleton<GraphContext>.Instance.SelectGraphTableId = (TableType)graphData.ID; //由于特征点这里的orderNumber为GraphId，因此这里需要改变为id
			}
		}

		/// <summary>
		/// Calls the base Clear and adds nothing of its own.
		/// </summary>
		public void Clear()
		{
			base.Clear();
		}
	}
}
