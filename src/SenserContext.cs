using zalroVex.UI.Pad;
using Client.Utils;

/// <summary>
/// Singleton for sensor-panel state. Only the SenserUIState setter broadcasts, on every assignment.
/// SenserActive and CurrenTopSwitchMenuType are stored without events, and the active-changed and
/// top-menu events declared here are not raised by this class.
/// </summary>
public class SenserContext : MonoSingleton<SenserContext>
{
	public const string M_UI_EVT_SENSERUI_STATE_CHANGED = "m_ui_evt_senserui_state_changed";

	public const string M_UI_EVT_SENSER_UI_ACTIVE_CHANGED = "m_ui_evt_senser_ui_active_changed";
	
	public const string M_UI_EVT_RIGHTTOPMENU_CHANGED = "m_ui_evt_righttopmenu_changed";

	private bool _senserActive = false;

	private SenserShowState _senserUIState = SenserShowState.Show;

    private TopSwitchMenuEnum currenTopSwitchMenuType = TopSwitchMenuEnum.Sensors;

	public SenserShowState SenserUIState
	{
		get
		{
			return _senserUIState;
		}
		set
		{
			_senserUIState = value;
			Messenger.Broadcast(M_UI_EVT_SENSERUI_STATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	/// <summary>
	/// 传感器工作效验
	/// true:设备  false：假模型
	/// </summary>
	public bool SenserActive
	{
		get
		{
			return _senserActive;
		}
		// No event is raised, so readers must check this value when they need it.
		set
		{
			_senserActive = value;
		}
	}

    public TopSwitchMenuEnum CurrenTopSwitchMenuType
    {
        get
        {
            return this.currenTopSwitchMenuType;
        }
        set
        {
            this.currenTopSwitchMenuType = value;
        }
    }
}
