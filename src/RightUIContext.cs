/*
 * Singleton for the right panel's layout and show mode. Every assignment to currentLayout
 * broadcasts, even for an equal value. The show mode is read-only from outside.
 * BroadCastCurrentShowMode stores it and broadcasts, while SetCurrentShowMode stores it silently.
 */
using zalroVex.UI.Pad;
using Client.Utils;

public class RightUIContext : MonoSingleton<RightUIContext>
{
	public const string M_UI_EVT_CURRENT_RIGHTLAYOUT_CHANGED = "m_ui_evt_current_rightlayout_changed";

	public const string M_UI_EVT_CURRENT_RIGHTSHOWMODE_CHANGED = "m_ui_evt_current_rightshowmode_changed";

	private RIGHTLAYOUTENUM _currentLayout;

    private RIGHTSHOWMODE _currentShowMode = RIGHTSHOWMODE.EXTEND;

	public RIGHTLAYOUTENUM currentLayout
	{
		get
		{
			return _currentLayout;
		}
		set
		{
			_currentLayout = value;
			Messenger.Broadcast(M_UI_EVT_CURRENT_RIGHTLAYOUT_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

    public RIGHTSHOWMODE currentShowMode 
    {
        get 
        {
            return _currentShowMode;
        }
    
    }

    public void BroadCastCurrentShowMode(RIGHTSHOWMODE currentShowMode,RIGHTUIMOVESTATE state)
    {
        _currentShowMode = currentShowMode;
        // The payload is the move state, not the mode, so listeners read currentShowMode for the
        // mode.
        Messenger<RIGHTUIMOVESTATE>.Broadcast(M_UI_EVT_CURRENT_RIGHTSHOWMODE_CHANGED,state, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void SetCurrentShowMode(RIGHTSHOWMODE currentShowMode)
    {
        _currentShowMode = currentShowMode;
    }
}
