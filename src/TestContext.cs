/*
 * Holds the current test HitData and the screen configuration type. Both setters broadcast their
 * event on every assignment, including an equal value or null, and send no payload.
 */
using zalroVex;
using Client.Utils;
using zalroVex.Data;

/// <summary>
/// Test界面使用的数据上下文
/// </summary>
public class TestContext : MonoSingleton<TestContext>
{
	/// <summary>
	/// 当前模拟测试的hitdata
	/// </summary>
	public const string M_UI_EVT_CURRENT_TEST_HITDATA_CHANGED = "m_ui_evt_current_test_hitdata_changed";
    /// <summary>
    /// 当前是几屏
    /// </summary>
    public const string M_UI_EVT_CURRENT_SHOWSCREENCONFIGTYPE_CHANGED = "m_ui_evt_current_showscreenconfigtype_changed";

	private HitData _curTestHitData;

    private ScreenConfigType _curScreenConfigType;


	public HitData CurTestHitData
	{
		get
		{
			return _curTestHitData;
		}
		set
		{
			_curTestHitData = value;
			Messenger.Broadcast(M_UI_EVT_CURRENT_TEST_HITDATA_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

    public ScreenConfigType CurScreenConfigType
    {
        get
        {
            return _curScreenConfigType;
        }
        set
        {
            _curScreenConfigType = value;
            Messenger.Broadcast(M_UI_EVT_CURRENT_SHOWSCREENCONFIGTYPE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
