/*
 * Adds selection by click and double-click to a swing curve graph item. It writes the chosen
 * graph's table id or the requested layout into the shared GraphContext, and for compare layouts
 * it broadcasts a refresh message. The order number is stored at setup, but selection uses the
 * graph data's ID instead.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
	public class ScrollCurveGraphItem : SwingCurveGraphItem
	{
		public int orderNumber = 0;

		public void initUI(int _orderNumber, MT_Data_Graph _graphGrap, GraphGridType isVerticl, GraphType type)
		{
			orderNumber = _orderNumber;
			init(_graphGrap, isVerticl, type);
		}

		/// <summary>
		/// On SimpleVec, a double-click selects this graph and switches to BigAndHorizontal, unless
		/// no swing data is loaded. SimpleHorizontal only selects the graph. Both compare layouts
		/// toggle the shared compare layout, from Half or Verticel to Big and from any other value
		/// back to Verticel, and then broadcast the refresh message.
		/// </summary>
		public void OnDoubleClickSelectGraph()
		{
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
