/*
 * Singleton holding shared main-UI state: the current and last page, the open data type, the train
 * state, replay selections and the last opened configurations. Setters that others watch broadcast
 * Messenger events. currentPage raises CHANGED on a new page, and raises UNCHANGED with the page
 * as payload when the same page is assigned again. The LastOpen* setters ignore null, so the
 * previous value stays. LastPage is a plain field that callers set themselves; changing
 * currentPage does not update it.
 */
using zalroVex.Data;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;

namespace zalroVex.UI.Pad {
public class MainUIContext : MonoSingleton<MainUIContext>
{
	public const string M_UI_EVT_MAIN_WINDOW_STYLE_CHANGED = "m_ui_evt_main_window_style_changed";

	public const string M_UI_EVT_CURRENT_PAGE_CHANGED = "m_ui_evt_mainui_current_page_changed";

    public const string M_UI_EVT_CURRENT_PAGE_UNCHANGED = "m_ui_evt_mainui_current_page_unchanged";  

	public const string M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED = "m_ui_evt_mainui_current_opendatatype_changed";

	/// <summary>
	/// PlayerTrainState改变
	/// </summary>
	public const string M_EVT_PEOPLE_CURRENT_PLAYERTRAINSTATE_CHANGED = "m_evt_people_current_playertrainstate_change";

	/// <summary>
	/// 模型替换的时候主动清除Player对象
	/// </summary>
	public const string M_UI_EVT_PLAYER_ClEAR = "m_ui_evt_player_clear";

	/// <summary>
	/// 模型左右手切换UI事件
	/// </summary>
	public const string M_UI_EVT_PLAYERBTN = "m_ui_evt_playerbtn";

	/// <summary>
	/// 模型左右手切换弹出信息
	/// </summary>
	public const string M_UI_EVT_STUDENTMODLE_CURRENThANDEDNESS_CHANGED = "m_ui_evt_studentmodle_currentHandedness_changed";

    /// <summary>
    /// 最大最小化处理事件
    /// </summary>
    public const string M_UI_EVT_APP_MAX_MIN_CHANGED = "m_ui_evt_app_max_min_changed";


	/// <summary>
	/// Writing this public field directly skips both page events that the currentPage property
	/// raises.
	/// </summary>
	public PageType _currentPage;

	private PageType _lastPage;

	private PlayerTrainState playerTrainState;

	private OpenDataType currentOpenDataType = OpenDataType.Swing;

	public bool isShowSwingMissedWnd = true;

	private zalroVex.Data.SnapShotObject _showSnapShotObject;

	private PlayBtnEventType _PlayBtnEventTypeEnum;

	private HitConfigData _LastOpenHitConfigData;

	private HitConfigData _LastOpenBlankData;

	//template open
	private TestSortTempObject _LastOpenScreenData;

	//这个数据在模型替换的时候需要做重置,配合模型替身模块来处理问题。
	private TrainActionModel _trainActionModel = new TrainActionModel();

	public PageType LastPage
	{
		get 
		{
			return _lastPage;
		}
		set
		{
			_lastPage = value;
		}
	}

	public PageType currentPage
	{
		get
		{
			return _currentPage;
		}
		set
		{
			// Going from Review to Swing broadcasts CHANGED; assigning Swing again broadcasts
			// UNCHANGED carrying Swing.
			if(_currentPage != value)
			{
				_currentPage = value;
				Messenger.Broadcast(M_UI_EVT_CURRENT_PAGE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
			}
            else
            {
                Messenger<PageType>.Broadcast(M_UI_EVT_CURRENT_PAGE_UNCHANGED, _currentPage, MessengerMode.DONT_REQUIRE_LISTENER);
            }
		}
	}

	/// <summary>
	/// Sets the type without broadcasting, unlike the CurrentOpenDataType setter.
	/// </summary>
	public void SetInitOpenDataType(OpenDataType _currentOpenDataType) 
	{
		this.currentOpenDataType = _currentOpenDataType;
	}

	public OpenDataType CurrentOpenDataType
	{
		get{
			return this.currentOpenDataType;
		}
		set{
			this.currentOpenDataType = value;
			Messenger.Broadcast(M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	public PlayerTrainState PlayerTrainState
	{
		get
		{
			return playerTrainState;
		}
		set
		{
			playerTrainState = value;
			Messenger.Broadcast(M_EVT_PEOPLE_CURRENT_PLAYERTRAINSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	public SnapShotObject ShowSnapShotObject
	{
		get
		{
			return this._showSnapShotObject;
		}
		set
		{
			// No event is raised for a new snapshot; consumers must read this property.
			if(_showSnapShotObject != value)
			{
				this._showSnapShotObject = value;
			}
		}
	}

	/// <summary>
	/// 记录回放页面左右手切换还是Next播放
	/// </summary>
	public PlayBtnEventType PlayBtnEventTypeEnum
	{
		get
		{
			return this._PlayBtnEventTypeEnum;
		}
		set
		{
			// Two identical assignments in a row raise one event, carrying the new value.
			if(_PlayBtnEventTypeEnum != value)
			{
				_PlayBtnEventTypeEnum = value;
				Messenger<PlayBtnEventType>.Broadcast(M_UI_EVT_PLAYERBTN,_PlayBtnEventTypeEnum, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}

	/// <summary>
	/// 切换左右手
	/// </summary>
	/// <param name="isflag"></param>
	public void CurrentHandedness(bool isflag)
	{
		// Stores nothing; it only relays the flag to listeners as the event payload.
		Messenger<bool>.Broadcast (M_UI_EVT_STUDENTMODLE_CURRENThANDEDNESS_CHANGED, isflag, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	//在LearnDirector中获取LastOpenBlankData或者CurrentTrainTeachIds;
//	学生模型后手不用Blank
	public HitConfigData LastOpenHitConfigData
	{
		get
		{
			return this._LastOpenHitConfigData;
		}
		set
		{
			// A null assignment is ignored, so this setter cannot clear the stored data.
			if(value != null)
			{
				this._LastOpenHitConfigData = value;
			}
		}
	}

	public HitConfigData LastOpenBlankData
	{
		get
		{
			return this._LastOpenBlankData;
		}
		set
		{
			if(value != null)
			{
				this._LastOpenBlankData = value;
			}
		}
	}

	//这个数据在模型替换的时候需要做重置,配合模型替身模块来处理问题。
	public TrainActionModel TrainActionModel
	{
		get
		{
			// The private setter discards its value, so this instance is never replaced; any reset
			// has to change the existing object.
			return _trainActionModel;
		}
		private set
		{
		}
	}

	//ScreenDirector为解决Back时不传数据设置成此值的
	public TestSortTempObject LastOpenScreenData
	{
		get
		{
			return this._LastOpenScreenData;
		}
		set
		{
			if(value != null)
			{
				// Stores a new TestSortTempObject built from value rather than value itself; null
				// keeps the previous one.
				this._LastOpenScreenData = new TestSortTempObject(value);
			}
		}
	}

    /// <summary>
    /// Relays the window state to listeners without storing it.
    /// </summary>
    public void CurrentAppMaxMin(bool state)
    {
        Messenger<bool>.Broadcast(M_UI_EVT_APP_MAX_MIN_CHANGED, state, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
}
