/*
 * Singleton holding the chart view's current selections. Most property setters store the value and
 * broadcast a named Messenger event with no payload, so listeners read the new value back from
 * Instance. The Set* methods and a few setters store the value without any event.
 * SelectCompareOrderNumber and CurrentChartShowMode broadcast only when the value changes. The
 * other broadcasting setters fire on every assignment, even for an equal value.
 */
using zalroVex;
using zalroVex.UI.Pad;
using Client.Utils;

public class GraphContext : MonoSingleton<GraphContext>
{
	public const string M_EVT_CURRENT_GRAPHMENUTYPE_CHANGED = "m_evt_current_graphmenutype_change";

	public const string M_EVT_CURRENT_GRAPHTYPE_CHANGED = "m_evt_current_graphtype_change";

	public const string M_EVT_SIMPLESHOWTYPE_CHANGED = "m_evt_simpleshowtype_change";

	public const string M_EVT_SELECT_GRAPH_TABLEID_CHANGED = "m_evt_select_graph_tableId_change";

	public const string M_EVT_COMPARESHOWTYPE_CHANGED = "m_evt_compare_showtype_change";

	public const string M_EVT_COMPARESHOWTYPE_SMALL_BIG_REFREASH_CHANGED = "m_evt_compare_sendrefreshUI_change";

	public const string M_EVT_SELECT_COMPARE_ORDERNUMBER_CHANGED = "m_evt_select_compare_ordernumber_change";

	public const string M_EVT_CURRENT_CHART_SHOWMODE_CHANGED = "m_evt_current_chart_showmode_change";
	//统一一个提示事件
	public const string M_EVT_REFREASH_CHART_CENTER_OVER = "m_evt_refesh_center_graph_over";

	private GraphMenuType currentGraphMenuType = GraphMenuType.Curve;//默认曲线图

	private GraphType currentGraphType;

	private SimpleShowType currentSimpleShowType;

	private TableType selectGraphTableId;

	private CompareShowType currentCompareShowType;

	int selectCompareOrderNumber = 0;
	
	//显示模式
	private ChartShowMode currentChartShowMode = ChartShowMode.Body;

	/// <summary>
	/// Assigning this raises no event, so listeners of M_EVT_CURRENT_GRAPHMENUTYPE_CHANGED are not
	/// told of it here.
	/// </summary>
	public GraphMenuType CurrentGraphMenuType
	{
		get
		{
			return currentGraphMenuType;
		}
		set
		{
			currentGraphMenuType = value;
		}
	}

	/// <summary>
	/// Has the same effect as the CurrentGraphType setter; neither one broadcasts.
	/// </summary>
	public void SetCurrentGraphType(GraphType currentGraphType)
	{
		this.currentGraphType = currentGraphType;
	}

	public GraphType CurrentGraphType
	{
		get
		{
			return currentGraphType;
		}
		set
		{
			currentGraphType = value;
		}
	}

	/// <summary>
	/// Stores the value without broadcasting, unlike the property setter below, so no listener
	/// redraws.
	/// </summary>
	public void SetCurrentSimpleShowType(SimpleShowType currentSimpleShowType)
	{
		this.currentSimpleShowType = currentSimpleShowType;
	}

	public SimpleShowType CurrentSimpleShowType
	{
		get
		{
			return currentSimpleShowType;
		}
		set
		{
			currentSimpleShowType = value;
			// The event carries no value; handlers must read CurrentSimpleShowType.
			Messenger.Broadcast(M_EVT_SIMPLESHOWTYPE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	public TableType SelectGraphTableId
	{
		get
		{
			return selectGraphTableId;
		}
		set
		{
			selectGraphTableId = value;
			Messenger.Broadcast(M_EVT_SELECT_GRAPH_TABLEID_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	public void SetCurrentCompareShowType(CompareShowType currentCompareShowType)
	{
		// Silent counterpart of the CurrentCompareShowType setter, which always broadcasts.
		this.currentCompareShowType = currentCompareShowType;
	}

	public CompareShowType CurrentCompareShowType
	{
		get{
			return this.currentCompareShowType;
		}
		set{
			this.currentCompareShowType = value;
			Messenger.Broadcast(M_EVT_COMPARESHOWTYPE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	public int SelectCompareOrderNumber
	{
		get{
			return this.selectCompareOrderNumber;
		}
		set{
			// Assigning the same number again raises nothing; for example, setting 2 twice
			// broadcasts only once.
			if(this.selectCompareOrderNumber != value)
			{
				this.selectCompareOrderNumber = value;
				Messenger.Broadcast(M_EVT_SELECT_COMPARE_ORDERNUMBER_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}

	public ChartShowMode CurrentChartShowMode
	{
		get
		{
			return currentChartShowMode;
		}
		set
		{
			// Same change guard as above, so re-selecting the current mode raises no event.
			if(currentChartShowMode != value)
			{
				currentChartShowMode = value;
				Messenger.Broadcast(M_EVT_CURRENT_CHART_SHOWMODE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	/// <summary>
	/// Broadcasts without changing any state, as a signal that the center chart finished
	/// refreshing.
	/// </summary>
	public void SendCenterGraphRefeashOverEnvet()
	{
		Messenger.Broadcast (M_EVT_REFREASH_CHART_CENTER_OVER, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
