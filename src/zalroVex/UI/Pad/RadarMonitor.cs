/*
 * Receives shot results from FlightScope or TrackMan radar devices and shows them in two
 * RadarDataShow panels: ReviewList for the main player and CompareList for the second player.
 * RadarDataManager is started with XMLtoObject as its message callback. Each accepted shot is
 * turned into a RadarRealData by saveFlightData and added to the front of listFlightData under a
 * lock. Update removes entries from the back and passes them to setFlightData, so the oldest
 * queued result is shown first, at most one per list per frame. Saved results reach the same
 * queues through RefreshRadarData, and StopFlightScope queues a zeroed record when no real shot
 * arrived. Messenger events registered in Awake set each panel's visibility and list mode for the
 * Swing, Review and Compare pages.
 */
using zalroVex.Data;
using zalroVex.Utls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using Client.Skin;
/// <summary>
/// 雷达数据管理类
/// description:
/// 从数据流中获得数据保存到RadarRealData中，如果从雷达数据界面点击保存的话会将
/// RadarRealData中的数据重新计算后保存
/// ConnnectRadarDevice提供无缝链接雷达
/// </summary>
namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Scene singleton. The radarRealData field is shared: saveFlightData fills it in place and
    /// returns it, so the latest parsed shot and several queued entries can be the same object.
    /// </summary>
    public class RadarMonitor : MonoSingleton<RadarMonitor>
    {
        /// <summary>
        /// Messenger event names. Awake binds the start and stop names to startConnentRadar and
        /// disConnectRadar.
        /// </summary>
        public const string M_UI_EVT_START_FLIGHTSCOPE = "UIevent_start_flightScope";
        public const string M_UI_EVT_STOP_FLIGHTSCOPE = "UIevent_stop_flightScope";
        public const string M_UI_EVT_UPDATE_FLIGHTSCOPEEXTENDDATA = "UIevent_update_flightExtendData";
        //实时数据显示界面
        public GameObject ReviewList;
        public GameObject CompareList;
        public Image TestIndexSignal;
        public Button testRadar;
        /// <summary>
        /// Set true when a real shot is queued from a device or from getFSDataFromSensor. Cleared
        /// by startConnentRadar and SaveAsFlightScopeData. While false, StopFlightScope queues a
        /// zeroed record and SaveAsFlightScopeData saves with radar type none.
        /// </summary>
        public bool isGetRealData = false;
        /// <summary>
        /// Set by OnRadarTypeChange. It chooses which StartTask method startConnentRadar calls and
        /// which parser branch XMLtoObject runs.
        /// </summary>
        public RadarType radarType = RadarType.none;
        public enum FlightScopeDataType
        {
            None,
            FlightScopeExtendedStatus,
            FlightScopeStatus,
            FlightScopeTiltRoll,
            FlightScopeAPIInfo,
            FlightScopeRealtimeResult,
            FlightScopeResult
        }
        FlightScopeDataType flightScopeDataType = FlightScopeDataType.None;
        private byte[] buf = new byte[1048576];
        private int byteNum = 0;
        private People currentPeople;
        public LinkedList<MemoryStream> listStream = new LinkedList<MemoryStream>();//同时处理多个流的链表
        public MemoryStream Currentstream = null;
        /// <summary>
        /// Scratch results used to build zeroed records: the first serves the main player in
        /// RefreshRadarData and StopFlightScope, the P2 one serves the second player.
        /// </summary>
        private FlightScopeResultData currentFlightScopeData = new FlightScopeResultData();
        private FlightScopeResultData currentFlightScopeDataP2 = new FlightScopeResultData();
        /// <summary>
        /// Producers add at the front and Update removes from the back, so each list acts as a
        /// first-in first-out queue; the lock is taken on the list object itself. The P2 list feeds
        /// CompareList and is only filled on the Compare page.
        /// </summary>
        public LinkedList<RadarRealData> listFlightData = new LinkedList<RadarRealData>();
        public LinkedList<RadarRealData> listFlightDataP2 = new LinkedList<RadarRealData>();
        /// <summary>
        /// Latest result, either parsed from a device or read from saved data.
        /// SaveAsFlightScopeData writes this object, and the queues may hold references to it.
        /// </summary>
        public RadarRealData radarRealData = new RadarRealData();
        public ConnnectRadarDevice connectRadarDevice;
        /// <summary>
        /// Last state drawn by SetConnectionIcon. Because it starts false, a first report of "not
        /// connected" changes nothing on screen.
        /// </summary>
        private bool shownConnected = false;

        /// <summary>
        /// Raw XML of the last accepted shot. SaveAsFlightScopeData writes it next to the parsed
        /// data.
        /// </summary>
        private string RadarRawDataStr = string.Empty;

        /// <summary>
        /// Counters that only the TrackMan branch of XMLtoObject increments: one per message, one
        /// per message that parsed, one per StrokeData root, one per lock entry and one per queued
        /// shot.
        /// </summary>
        private int trackManHandledCount;
        private int trackManQueuedCount;
        private int trackManMessageCount;
        private int trackManStrokeCount;
        private int trackManStrokeLockCount;
        private int shownShotCount;
        private float ClubSpeedP7Test = 0;
        private float ClubAngleSpeedTest = 0;

        /// <summary>
        /// 雷达速度单位，fimre是米/s
        /// </summary>
        public string unitStr = "0.0";
        public float ratioSpeed = 1f;

        public string RadarSpeedUnit = "mph";
        public float msPerKph = 3.6f;
        public float yardPerM = 0.914f;
        public string CarryUnit = "m";

        /// <summary>
        /// Address and port used by startConnentRadar. OnRadarTypeChange sets them; Start does not.
        /// </summary>
        public string ip = "192.168.6.246";
        public int port = 52950;

        /// <summary>
        /// Per-device copies kept in PlayerPrefs under the key fields below. Start loads them, and
        /// OnRadarTypeChange saves the one for the chosen device.
        /// </summary>
        public string FlightScopeIp = string.Empty;
        public string FlightScopePort = string.Empty;

        public string TrackManIp = string.Empty;
        public string TrackManPort = string.Empty;

        /// <summary>
        /// These fields hold PlayerPrefs key names, not addresses.
        /// </summary>
        public string FlightScopeIpStr = "FlightScopeIpStr";
        public string FlightScopePortStr = "FlightScopePortStr";

        public string TrackManIpStr = "TrackManIpStr";
        public string TrackManPortStr = "TrackManPortStr";
        #region 与系统交互

        /// <summary>
        /// Maps a shot shape name to a display label, ignoring case. Hook and slice fold into the
        /// draw and fade labels, except with pull, where both pull draw and pull hook give Hook.
        /// For example, PULL HOOK lowers to pull hook and returns Hook. Anything unmatched,
        /// including an empty string, returns Unknown. A null argument throws at ToLower.
        /// </summary>
        public  static string GetTrajectText(string oldStr)
        {
            string returnStr = string.Empty;

            switch (oldStr.ToLower())
            {
                case "straight":
                    returnStr = "Straight";
                    break;
                case "draw":
                case "hook":
                    returnStr = "Draw";
                    break;
                case "fade":
                case "slice":
                    returnStr = "Fade";
                    break;
                case "push":
                    returnStr = "Push";
                    break;
                case "push draw":
                case "push hook":
                    returnStr = "Push Draw";
                    break;
                case "push fade":
                case "push slice":
                    returnStr = "Push Slice";
                    break;
                case "pull":
                    returnStr = "Pull";
                    break;
                case "pull draw":
                case "pull hook":
                    returnStr = "Hook";
                    break;
                case "pull fade":
                case "pull slice":
                    returnStr = "Pull Fade";
                    break;
                default:
                    returnStr = "Unknown";
                    break;
            }
            return returnStr;
        }


        /// <summary>
        /// Every AddListener here has a matching RemoveListener in OnDestroy with the same name and
        /// handler; adding an event subscription means adding both.
        /// </summary>
        void Awake()
        {
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
            Messenger<string>.AddListener("m_ui_evt_current_radartype_changed", OnRadarTypeChange);

            Messenger.AddListener(M_UI_EVT_START_FLIGHTSCOPE, startConnentRadar);
            Messenger.AddListener(M_UI_EVT_STOP_FLIGHTSCOPE, disConnectRadar);

            Messenger.AddListener("m_ui_evt_senserui_state_changed", OnSenserUIShowStateChange);
            Messenger.AddListener("m_ui_evt_senser_ui_active_changed", OnSenserUIActiveStateChange);
            Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);

            Messenger<People, PlayTimePoint>.AddListener("m_evt_current_ActionResultType_change", OnClickPlayBtn);
            Messenger.AddListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
            Messenger<RIGHTUIMOVESTATE>.AddListener("m_ui_evt_current_rightshowmode_changed", OnShowModeChange);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
            Messenger<string>.RemoveListener("m_ui_evt_current_radartype_changed", OnRadarTypeChange);

            Messenger.RemoveListener(M_UI_EVT_START_FLIGHTSCOPE, startConnentRadar);
            Messenger.RemoveListener(M_UI_EVT_STOP_FLIGHTSCOPE, disConnectRadar);

            Messenger.RemoveListener("m_ui_evt_senserui_state_changed", OnSenserUIShowStateChange);
            Messenger.RemoveListener("m_ui_evt_senser_ui_active_changed", OnSenserUIActiveStateChange);
            Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);

            Messenger<People, PlayTimePoint>.RemoveListener("m_evt_current_ActionResultType_change", OnClickPlayBtn);
            Messenger.RemoveListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
            Messenger<RIGHTUIMOVESTATE>.RemoveListener("m_ui_evt_current_rightshowmode_changed", OnShowModeChange);
        }

        /// <summary>
        /// Takes Last, which is the oldest entry because producers use AddFirst. Count is read
        /// before the lock, and the lock covers showing and removing the entry. shownShotCount
        /// counts only shots shown on the main panel.
        /// </summary>
        void Update()
        {
            if (listFlightData.Count > 0)
            {
                lock (listFlightData)
                {
                    setFlightData(listFlightData.Last.Value);
                    listFlightData.RemoveLast();
                    shownShotCount = shownShotCount + 1;
                }
            }

            if (listFlightDataP2.Count > 0)
            {
                lock (listFlightDataP2)
                {
                    setFlightData(listFlightDataP2.Last.Value, false);
                    listFlightDataP2.RemoveLast();
                }
            }
            // Polled every frame; SetConnectionIcon skips the work unless the connection state
            // actually changed since the last call.
            SetConnectionIcon(MonoSingleton<RadarDataManager>.Instance.isConnected);
        }

        /// <summary>
        /// Ends the device task whenever the component or its GameObject is disabled, not only when
        /// it is destroyed.
        /// </summary>
        void OnDisable()
        {
            disConnectRadar();
        }
        #endregion
        /// <summary>
        /// Loads the saved per-device address and port into FlightScopeIp/Port and TrackManIp/Port
        /// only. Missing keys give empty strings. ip and port keep their field values, so no
        /// connection starts from here.
        /// </summary>
        void Start()
        {

            FlightScopeIp = PlayerPrefs.GetString(FlightScopeIpStr);
            FlightScopePort = PlayerPrefs.GetString(FlightScopePortStr);

            TrackManIp = PlayerPrefs.GetString(TrackManIpStr);
            TrackManPort = PlayerPrefs.GetString(TrackManPortStr);
        }

        #region 设置雷达

        /// <summary>
        /// Expects a comma-separated string: type index, ip, port. A type that fails to parse
        /// becomes 0. A port that fails to parse, or a missing third part, becomes 1248; for
        /// example, a port part of abc gives 1248. ipString[1] is read outside any try, so a string
        /// with no comma throws. After saving the chosen device's settings the method reconnects
        /// through startConnentRadar.
        /// </summary>
        public void OnRadarTypeChange(string str)
        {
            String[] ipString = str.Split(',');
            int typeIndex = -1;
            try
            {
                typeIndex = int.Parse(ipString[0]);
            }
            catch (Exception e)
            {
                Debug.Log("雷达类型选择错误，抛出异常：" + e.ToString());
                typeIndex = 0;
            }
            radarType = (RadarType)typeIndex;

            // The layout refresh and the icon refresh both read the new radarType, so they must
            // come after the assignment above.
            RefreshByFoldSpread();
            ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarType, null, true);
            ip = ipString[1];
            try
            {
                port = int.Parse(ipString[2]);
            }   
            catch (Exception e)
            {
                port = 1248;
                Debug.Log("输入IP有误，抛出异常：" + e.ToString());
            }

            // Only FlightScope and TrackMan get their settings saved and the connection indicator
            // shown; any other type hides the indicator.
            if(radarType == RadarType.FilghtScope)
            {
                FlightScopeIp = ip;
                FlightScopePort = port.ToString();
                PlayerPrefs.SetString(FlightScopeIpStr, FlightScopeIp);
                PlayerPrefs.SetString(FlightScopePortStr, FlightScopePort);

                TestIndexSignal.gameObject.SetActive(true);
            }
            else if(radarType == RadarType.TrackMan)
            {
                TrackManIp = ip;
                TrackManPort = port.ToString();
                PlayerPrefs.SetString(TrackManIpStr, TrackManIp);
                PlayerPrefs.SetString(TrackManPortStr, TrackManPort);

                TestIndexSignal.gameObject.SetActive(true);
            }
            else
            {
                TestIndexSignal.gameObject.SetActive(false);
            }
            startConnentRadar();
        }

        /// <summary>
        /// Chooses the list mode for the current page. On Swing with isRecord true the mode is 4.
        /// Otherwise, a first player who is ready to record, recording, or has just gone from
        /// Recording to ReadyToPlay gets mode 6 when the sensor UI is hidden and mode 4 when it is
        /// not; outside recording, BigAndHorizontal gives 3 and anything else gives 4. For example,
        /// a Recording player with the sensor UI hidden gives mode 6.
        /// </summary>
        public void ResetRadarSliderUI(bool isRecord = false)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (isRecord)
                {
                    ReviewList.SetActive(true);
                    ReviewListMode(4);
                }
                else
                {

                    SenserShowState sState = MonoSingleton<SenserContext>.Instance.SenserUIState;
                    SimpleShowType ssType = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;

                    // Only the first entry of G_PeopleList decides the Swing layout.
                    People p1 = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];
                    if (p1.playerState == PlayerState.ReadyToRecord || p1.playerState == PlayerState.Recording
                        || (p1.playerLastState == PlayerState.Recording && p1.playerState == PlayerState.ReadyToPlay))
                    {
                        if (sState != SenserShowState.Hide)
                        {
                            ReviewList.SetActive(true);
                            ReviewListMode(4);
                        }
                        else
                        {
                            ReviewList.SetActive(true);
                            ReviewListMode(6);
                        }
                    }
                    else if (ssType == SimpleShowType.BigAndHorizontal)
                    {
                        ReviewList.SetActive(true);
                        ReviewListMode(3);
                    }
                    else
                    {
                        ReviewList.SetActive(true);
                        ReviewListMode(4);
                    }
                }
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                if (MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.Verticel)
                {
                    ReviewList.SetActive(true);
                    ReviewListMode(4);
                }
                else if (MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.BigAndHorizontal)
                {
                    ReviewList.SetActive(true);
                    ReviewListMode(3);
                }
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                // Mode 32 gives the same (3,3) reset as mode 3. CompareListMode acts only on 3 and
                // 6.
                ReviewList.SetActive(true);
                ReviewListMode(32);
                CompareList.SetActive(true);
                CompareListMode(4);
            }
        }
        /// <summary>
        /// 页面改变后触发
        /// </summary>
        public void OnPageChange()
        {
            // Hides the test button and the signal first, then turns back on only what the new
            // page needs, so any page other than Swing ends with both hidden. On Review the main
            // panel shows the last radar shot only when the first player has swing data and
            // radarRealData holds real device data. Compare starts both panels empty. Any other
            // page hides both panels.
            PageType t = MonoSingleton<MainUIContext>.Instance.currentPage;
            testRadar.gameObject.SetActive(false);
            if (TestIndexSignal)
            {
                TestIndexSignal.gameObject.SetActive(false);
            }
            RefreshByFoldSpread();
            if (t == PageType.Review)
            {
                ReviewList.SetActive(true);
                CompareList.SetActive(false);

                if ((MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData != null) && radarRealData.isRealGetData)
                {

                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarRealData.radarType, radarRealData, false);
                }
                else
                {
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, false);
                }
            }
            else if (t == PageType.Swing)
            {
                if (TestIndexSignal)
                {
                    if (radarType == RadarType.FilghtScope || radarType == RadarType.TrackMan)
                    {
                        TestIndexSignal.gameObject.SetActive(true);
                    }
                }
                if (Base.It.ConfigData.isShowTestRadarBtn)
                {
                    testRadar.gameObject.SetActive(true);
                }

                // In Train mode the main panel is hidden. Open-data types other than Swing, Blank
                // and Train leave its active state as it was.
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing ||
                    MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    ReviewList.SetActive(true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                {
                    ReviewList.SetActive(false);
                }
                CompareList.SetActive(false);
                ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarType, null, false);
            }
            else if (t == PageType.Compare)
            {
                ReviewList.SetActive(true);
                CompareList.SetActive(true);

                ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, false);
                CompareList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, false);
            }
            else
            {
                ReviewList.SetActive(false);
                CompareList.SetActive(false);
            }

            // Cancels a close scheduled by aheadCloseRadar, so changing page keeps the device
            // connected.
            CancelInvoke("delayCloseFlightScope");
        }
        void OnShowModeChange(RIGHTUIMOVESTATE state)
        {
            // changeShowMode contains no yield return, so the coroutine runs to completion inside
            // StartCoroutine.
            StartCoroutine(changeShowMode(state));
        }

        public IEnumerator changeShowMode(RIGHTUIMOVESTATE state)
        {
            // Applies the list mode for the right panel's show mode and layout. EXTEND with
            // LAYOUT_1 gives mode 4. EXTEND with LAYOUT_2 gives mode 3, plus mode 3 for the
            // compare panel on the Compare page. MINI gives mode 6 and, on Compare with Blank
            // data, hides the compare panel after CompareListMode(6) may have shown it. NONE, or
            // any other layout, does nothing.
            var _rightShowMode = MonoSingleton<RightUIContext>.Instance.currentShowMode;
            var _rightLayoutEnum = MonoSingleton<RightUIContext>.Instance.currentLayout;
            switch (_rightShowMode)
            {
                case RIGHTSHOWMODE.NONE:
                    break;
                case RIGHTSHOWMODE.EXTEND:
                    if (_rightLayoutEnum == RIGHTLAYOUTENUM.LAYOUT_1)
                    {
                        // Same as the MINI case: the state is the argument's value, so the
                        // layout is applied only if the call was made with END.
                        if (state != RIGHTUIMOVESTATE.END)
                        {
                            yield break;
                        }
                        ReviewListMode(4);
                    }
                    else if (_rightLayoutEnum == RIGHTLAYOUTENUM.LAYOUT_2)
                    {
                        if (state != RIGHTUIMOVESTATE.END)
                        {
                            yield break;
                        }
                        if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                        {
                            CompareListMode(3);
                        }
                        ReviewListMode(3);
                    }
                    break;
                case RIGHTSHOWMODE.MINI:
                    // This checks the state value passed in, which is a copy and cannot
                    // change. The layout is applied only if that value equals START.
                    if (state != RIGHTUIMOVESTATE.START)
                    {
                        yield break;
                    }
                    ReviewListMode(6);
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                    {
                        CompareListMode(6);
                        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                        {
                            CompareList.SetActive(false);
                        }
                    }
                    break;
            }
        }
        void OnLayoutChange()
        {
            // On Swing or Review, LAYOUT_2 sets mode 3 and LAYOUT_1 sets mode 4. The swing-data
            // checks lead to the same mode in both of their branches.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing ||
                MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                if (MonoSingleton<RightUIContext>.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_2)
                {
                    if (MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData != null)
                    {
                        ReviewListMode(3);
                    }
                    else
                    {
                        ReviewListMode(3);
                    }
                }
                else if (MonoSingleton<RightUIContext>.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_1)
                {
                    if ((MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData != null) && radarRealData.isRealGetData)
                    {
                        ReviewListMode(4);
                    }
                    else
                    {
                        ReviewListMode(4);
                    }
                }
            }
        }
        void OnSimpleShowTypeChange()
        {
            // Runs when the sensor UI becomes inactive. Vertical or None gives mode 4 and
            // BigAndHorizontal gives mode 3; pages other than Swing and Review are left alone.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing ||
                MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                SimpleShowType ssType = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
                if (ssType == SimpleShowType.Verticel || ssType == SimpleShowType.None)
                {
                    ReviewListMode(4);
                }
                else if (ssType == SimpleShowType.BigAndHorizontal)
                {
                    ReviewListMode(3);
                }
            }
        }
        void OnCurrentSwingDataChage(People p)
        {
            // With no swing data, the panel for the player's side is cleared; on the Swing page it
            // keeps the current radar icon. With swing data, Review and Compare reload the saved
            // radar result through RefreshRadarData, but only once the player is ReadyToPlay.
            RefreshByFoldSpread();

            if (p.CurrentSwingClubData == null)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarType, null);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
                {
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    if (p.IsMain)
                    {
                        ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null);
                    }
                    if (!p.IsMain)
                    {
                        CompareList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null);
                    }
                }
            }
            else
            {
                if (p.CurrentSwingClubData != null)
                {
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
                    {
                        if (p.playerState == PlayerState.ReadyToPlay)
                        {
                            RefreshRadarData(p, false);
                        }
                    }
                    else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                    {
                        if (p.playerState == PlayerState.ReadyToPlay)
                        {
                            RefreshRadarData(p, false);
                        }
                    }
                }
            }
        }

        public void RefreshByFoldSpread()
        {
            // Reapplies the list mode from the right panel's show mode alone. MINI gives mode 6,
            // applied to both panels on Compare. EXTEND gives mode 4 on Swing and Review, and mode
            // 3 for both panels on Compare.
            if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
            {
                ReviewListMode(6);    
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    CompareListMode(6);
                }
            }
            else if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review ||
                    MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                    )
                {
                    ReviewListMode(4);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    ReviewListMode(3);
                    CompareListMode(3);
                }
            }
        }
        void OnSenserUIActiveStateChange()
        {
            // An active sensor UI follows the sensor show state; an inactive one falls back to the
            // simple show type.
            if (MonoSingleton<SenserContext>.Instance.SenserActive)
            {
                OnSenserUIShowStateChange();
            }
            else
            {
                OnSimpleShowTypeChange();
            }
        }
        //点击了开始或者停止按钮
        public void OnClickPlayBtn(People p ,PlayTimePoint type)
        {
            // Reacts to playback milestones for player p. StartRecord on the Swing page in Swing
            // mode cancels the pending delayed close, so a new recording is not cut off by the
            // earlier shot's disconnect. LoadDataSuccess in Swing mode queues a result for
            // PeopleMag.CurrentPeolpe: on Swing it passes isRecord true, which queues
            // radarRealData as it is; on Review and Compare it reads the saved data.
            // OpenScreeDataSuccess clears the panel for p's side, keeping the current radar icon
            // only on the main panel of the Swing page.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing 
                && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                if (type == PlayTimePoint.StartRecord)
                {
                    CancelInvoke("delayCloseFlightScope");
                }
            }
            if (type == PlayTimePoint.LoadDataSuccess
              && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    RefreshRadarData(PeopleMag.CurrentPeolpe, true);
                }
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    RefreshRadarData(PeopleMag.CurrentPeolpe);
                }
            }
            if (type == PlayTimePoint.OpenScreeDataSuccess)
            {
                if (p.IsMain)
                {
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                    {
                        ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarType, null, false);
                    }
                    else
                    {
                        ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, false);
                    }
                }
                else
                {
                    CompareList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, false);
                }
            }
        }
        //更改数据打开状态
        public void OnOpenDataTypeChange()
        {
            // Swing mode shows the panels for the current page with empty data, keeping the device
            // icon only on Swing. Screens, Blank and Train hide the panels. Any other open-data
            // type changes nothing.
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
                {
                    ReviewList.SetActive(true);
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    ReviewList.SetActive(true);
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(radarType, null, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    CompareList.SetActive(true);
                    ReviewList.SetActive(true);
                    ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, true);
                    CompareList.GetComponent<RadarDataShow>().RefreshRadarIcon(RadarType.none, null, true);
                }
            }
            else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank ||
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review ||
                    MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    ReviewList.SetActive(false);
                }
                else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                {
                    CompareList.SetActive(false);
                    ReviewList.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 关闭雷达
        /// </summary>
        public void delayCloseFlightScope()
        {
            // Called by name through Invoke from aheadCloseRadar, so the string must match the
            // method name. The cancel clears any other pending call before the device is stopped
            // with the current player's swing data.
            CancelInvoke("delayCloseFlightScope");
            StopFlightScope(PeopleMag.CurrentPeolpe.CurrentSwingClubData);
        }
        void OnSenserUIShowStateChange()
        {
            // The Move state returns without any change. Only the Swing page reacts: Hide gives
            // mode 6 and Show gives mode 4.
            SenserShowState sState = MonoSingleton<SenserContext>.Instance.SenserUIState;
            PageType t = MonoSingleton<MainUIContext>.Instance.currentPage;
            if (sState == SenserShowState.Move)
            {
                return;
            }
            if (t == PageType.Swing)
            {
                if (sState == SenserShowState.Hide)
                {
                    ReviewList.SetActive(true);
                    ReviewListMode(6);
                }
                else if (sState == SenserShowState.Show)
                {
                    ReviewList.SetActive(true);
                    ReviewListMode(4);
                }
            }
        }
        private void ReviewListMode(int num)
        {
            // Maps a mode number to RestDataList arguments: 32 and 3 both give (3,3), 4 gives
            // (4,4) and 6 gives (6,6). Any other number does nothing.
            if (num == 32)
            {
                ReviewList.gameObject.GetComponent<RadarDataShow>().RestDataList(3, 3);
            }
            else if (num == 3)
            {
                ReviewList.gameObject.GetComponent<RadarDataShow>().RestDataList(3, 3);
            }
            else if (num == 4)
            {
                ReviewList.gameObject.GetComponent<RadarDataShow>().RestDataList(4, 4);
            }
            else if (num == 6)
            {
                ReviewList.gameObject.GetComponent<RadarDataShow>().RestDataList(6, 6);
            }
        }
        private void CompareListMode(int num)
        {
            // Only 3 and 6 act. The panel is activated only in Swing open-data mode, but its list
            // is reset in either case.
            if (num == 3)
            {
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    CompareList.SetActive(true);
                }
                CompareList.gameObject.GetComponent<RadarDataShow>().RestDataList(3, 3);
            }
            else if (num == 6)
            {
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    CompareList.SetActive(true);
                }
                CompareList.gameObject.GetComponent<RadarDataShow>().RestDataList(6, 6);
            }
        }
        #endregion

        #region 主逻辑
        public void RefreshRadarData(People p, bool  isRecord = false)
        {
            // Queues a result for p's panel. When isRecord is false and p has a hit config,
            // radarRealData is replaced by the saved data for that config; when isRecord is true,
            // the current radarRealData is queued as it is. A null radarRealData is replaced by a
            // zeroed Reset record built from that side's scratch result. The second player's entry
            // is queued only on the Compare page.
            if (!isRecord) //不是实时监听数据
            {
                if (p.CurrentHitConfigData != null)
                {
                    radarRealData = DataManager.Instance.ReadFlightScopeData(p.CurrentHitConfigData);
                }
            }
            if (p.IsMain)
            {
                if (radarRealData == null)
                {
                    currentFlightScopeData.Reset("0.0");
                    currentFlightScopeData.flightScopeDataStateType = FlightScopeDataStateType.Reset;
                    radarRealData = new RadarRealData(currentFlightScopeData);
                    radarRealData.getData(currentFlightScopeData);
                }
                lock (listFlightData)
                {
                    listFlightData.AddFirst(radarRealData);
                }
            }
            else
            {
                if (radarRealData == null)
                {
                    currentFlightScopeDataP2.Reset("0.0");
                    currentFlightScopeDataP2.flightScopeDataStateType = FlightScopeDataStateType.Reset;
                    radarRealData = new RadarRealData(currentFlightScopeDataP2);
                    radarRealData.getData(currentFlightScopeDataP2);
                }
                lock (listFlightDataP2)
                {
                    if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
                    {
                        listFlightDataP2.AddFirst(radarRealData);
                    }
                }
            }
        }

        public void setFlightData(RadarRealData info, bool isMain = true)
        {
            // Runs on the main thread from Update. isMain false sends the entry to CompareList.
            // The icon comes from the entry's own radarType, so producers set it before queuing.
            if (isMain)
            {
                ReviewList.GetComponent<RadarDataShow>().RefreshRadarIcon(info.radarType, info);
            }
            else
            {
                CompareList.GetComponent<RadarDataShow>().RefreshRadarIcon(info.radarType, info);
            }
        }
        public void StopFlightScope(SwingClubData data)
        {
            // Ends a device session. If no real shot arrived since connecting, a zeroed record is
            // queued first so the panel clears: with no swing data it keeps the current device
            // type, and with swing data it uses the Calculate state and type none. In both cases
            // the device task is then ended.
            if (data == null)
            {
                Debug.Log("雷达关闭---SwingData为空" + Time.time + "  是否得到雷达数据：" + isGetRealData);
                if (!isGetRealData)
                {
                    if (currentFlightScopeData == null)
                    {
                        currentFlightScopeData = new FlightScopeResultData();
                    }
                    currentFlightScopeData.Reset("0.0");
                    currentFlightScopeData.flightScopeDataStateType = FlightScopeDataStateType.Reset;
                    radarRealData = saveFlightData(currentFlightScopeData);
                    // Overrides the none that saveFlightData gives Reset records, so the panel
                    // keeps the current device's icon.
                    radarRealData.radarType = radarType;
                    listFlightData.AddFirst(radarRealData);
                }
                disConnectRadar();
            }
            else
            {
                Debug.Log("雷达关闭---SwingData不为空" + Time.time + "  是否得到雷达数据：" + isGetRealData);
                if (!isGetRealData)
                {
                    if (currentFlightScopeData == null)
                    {
                        currentFlightScopeData = new FlightScopeResultData();
                    }
                    currentFlightScopeData.Reset("0.0");
                    // Calculate, unlike Reset, does not make saveFlightData set type none; the
                    // next line sets it explicitly.
                    currentFlightScopeData.flightScopeDataStateType = FlightScopeDataStateType.Calculate;
                    radarRealData = saveFlightData(currentFlightScopeData);
                    radarRealData.radarType = RadarType.none;
                    listFlightData.AddFirst(radarRealData);
                }

                disConnectRadar();
            }
        }

        private Quaternion Quat_Mult(Quaternion a, Quaternion b)
        {
            Quaternion c = Quaternion.identity;
            return c;
        }
        private Vector3 q_v_qc(Quaternion q, Vector3 v)
        {
            Vector3 tpp = Vector3.zero;
            Quaternion QQ = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            Quaternion Qv = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            Quaternion Qp = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            Quaternion Qpt = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            Qv.x = v.x;
            Qv.y = v.y;
            Qv.z = v.z;
            QQ.x = -q.x;
            QQ.y = -q.y;
            QQ.z = -q.z;
            QQ.w = -q.w;

            Qp = q * Qv;
            Qpt = Qp * QQ;
            tpp.x = Qpt.x;
            tpp.y = Qpt.y;
            tpp.z = Qpt.z;
            return tpp;
        }
        private int Sign_Angle_XY_Prj(Vector3 pVa, Vector3 pVb)
        {
            Vector3 Vn1 = Vector3.zero;
            Vector3 Vn2 = Vector3.zero;
            Vector3 Vn3 = Vector3.zero;
            float temp = 0;
            Quaternion QX = new Quaternion(0, 0, 0, 1);

            Vn1 = pVa;
            Vn1.z = 0;
            temp = 1.0f / Vn1.magnitude;
            Vn1.x *= temp;
            Vn1.y *= temp;

            Vn2 = pVb;
            Vn2.z = 0;
            temp = 1.0f / Vn2.magnitude; Vn2.x *= temp;
            Vn2.y *= temp;

            if (Vn1.magnitude <= 0.000001f || Vn2.magnitude <= 0.000001f)
            {
                return 0;
            }
            temp = Mathf.Acos(Vector3.Dot(Vn1, Vn2));
            QX.w = Mathf.Acos(temp * 0.5f);
            QX.x = 0;
            QX.y = 0;
            QX.z = Mathf.Sin(temp * 0.5f);
            temp = 1.0f / Vn3.magnitude;
            Vn3.x *= temp;
            Vn3.y *= temp;
            Vn3.z *= temp;
            Vn3.x -= Vn2.x;
            Vn3.y -= Vn2.y;
            Vn3.z -= Vn2.z;
            if (Vn3.magnitude > 0.00001) return 1;
            return 0;
        }

        private void getRadarDataByZalroVex(RadarRealData RealData, SwingClubData data, Quaternion StaQuat, Quaternion EndQuat, Vector3 End_V)
        {
            // Derives a tempo and a club speed from the recorded frames and writes them into
            // RealData's ClubSpeed and Carry entries. peakData[0], [3] and [6] are indices into
            // hitData, and skeletonsData[21] supplies every speed and rotation read here.
            List<int> peakData = data.peakData;
            int Frames_Address = peakData[0];
            int FI_Index = peakData[3];
            int End_Address = peakData[6];

            // Tempo is the frame count before FI_Index divided by the count after it; with peaks
            // 30, 120 and 150 it is 90 / 30 = 3.0. If FI_Index equals End_Address, the float
            // division gives infinity or NaN rather than an exception.
            float Swing_Tempo = (FI_Index - Frames_Address) * 1.0f / (End_Address - FI_Index);
            float Hit_Dir = 0f, Swing_Path = 0f;
            bool R_Hand = data.userInfo.userBaseInfo.grasp_ClubeStyle;
            Vector3 R_V = Vector3.zero;
            // The grip flag chooses the reference axis R_V: left when true, right otherwise. R_V
            // orients the lie and loft rotations below.
            if (R_Hand)
            {
                R_V = Vector3.left;
            }
            else
            {
                R_V = Vector3.right;
            }

            Vector3 targetDir = data.hitData[Frames_Address + 5].skeletonsData[21].speed.normalized;
            Vector3 speedDir = new Vector3(-targetDir.x, 0f, -targetDir.z).normalized;
            speedDir = R_V;
            ClubInfo curClub = data.userInfo.bagInfo.GetCurrentClub();
            // Averaging starts adjustImpactHandDataCount frames before End_Address, clamped so it
            // never goes below frame 0.
            int _averNumber = End_Address - Base.It.ConfigData.adjustImpactHandDataCount;
            if (_averNumber < 0)
            {
                _averNumber = 0;
            }
            Vector3 Average_N_Dir = data.GetAverageNormalDirection(_averNumber, End_Address);
            Vector3 End_Z = (Quaternion.Euler(data.hitData[End_Address].skeletonsData[21].rotation) * Vector3.down).normalized;
            Vector3 cross = Vector3.Cross(End_Z, Average_N_Dir);
            Vector3 Final_Coordinate = new Vector3(cross.x, 0f, cross.z);
            float Angle_0 = Vector3.Angle(Final_Coordinate, speedDir);
            Angle_0 = Vector3.Cross(speedDir, Final_Coordinate).y > 0 ? Angle_0 : -Angle_0;
            Hit_Dir = Angle_0;

            Vector3 target_dir = (Quaternion.Euler(data.hitData[End_Address].skeletonsData[21].rotation) * (Quaternion.AngleAxis(curClub.lieAngle, R_V) * (Quaternion.AngleAxis(-curClub.loftAngle, Vector3.forward) * (R_V)))).normalized;
            Vector3 v_N1 = new Vector3(target_dir.x, 0f, target_dir.z);
            float Angle_1 = Vector3.Angle(Final_Coordinate, v_N1);
            Angle_1 = Vector3.Cross(Final_Coordinate, v_N1).y > 0 ? Angle_1 : -Angle_1;
            Swing_Path = Angle_1;

            float ClubSpeed = 0f;
            List<HitData> allData = data.hitData;
            float allDegreeR = 0f;
            ClubSpeed = allData[End_Address].skeletonsData[21].speed.magnitude;
            allDegreeR = allData[End_Address].skeletonsData[21].angleSpeed.magnitude;

            float bodyR = 0.30f;
            // R1 is speed divided by angular speed, which is a radius. The speed is scaled out
            // from that radius by HandR = 0.89535 - 0.30 = 0.59535. For speed 10 and angular speed
            // 20, R1 = 0.5 and the result is (0.5 + 0.59535) / 0.5 * 10 = 21.907. An angular speed
            // of zero makes R1 infinite and the result NaN.
            float R1 = ClubSpeed / allDegreeR;
            float R2 = 0.89535f;
            float HandR = R2 - bodyR;
            float ClubSpeedCalculate = (R1 + HandR) / R1 * ClubSpeed;
            RealData.ClubSpeed.title = "ClubSpeed";
            RealData.ClubSpeed.value = ClubSpeedCalculate;
            RealData.ClubSpeed.radarDataValueType = RadarDataValueType.Speed;

            // The tempo is stored in the Carry entry, retitled and marked as a ratio.
            RealData.Carry.title = "Tempo";
            RealData.Carry.value = Swing_Tempo;
            RealData.Carry.radarDataValueType = RadarDataValueType.Ratio;
        }
        #endregion

        #region 雷达基本逻辑

        /// <summary>
        /// 开始读取雷达数据
        /// </summary>
        public void startConnentRadar()
        {
            // Starts the device task for radarType, with XMLtoObject as the callback for each
            // message. An empty ip returns before anything else and leaves isGetRealData as it
            // was. Start errors are caught and logged. isGetRealData is cleared afterwards even
            // when no device type matched or the start threw.
            if (String.IsNullOrEmpty(ip))
            {
                return;
            }
            if (radarType == RadarType.TrackMan)
            {
                try
                {
                    MonoSingleton<RadarDataManager>.Instance.StartTask_TrackMan(ip, port, XMLtoObject);
                }
                catch (Exception e)
                {
                    Debug.Log("打开TrackMan雷达出现异常：" + e.ToString());
                }
            }
            else if (radarType == RadarType.FilghtScope)
            {
                try
                {
                    MonoSingleton<RadarDataManager>.Instance.StartTask_FilghtScope(ip, port, XMLtoObject);
                    Debug.Log("打开FlightScope雷达-----：" + Time.time);
                }
                catch (Exception e)
                {
                    Debug.Log("打开FlightScope雷达出现异常：" + e.ToString());
                }
            }

            isGetRealData = false;
        }

        /// <summary>
        /// 断开雷达
        /// </summary>
        public void disConnectRadar()
        {
            // Ends whatever task RadarDataManager is running. It is reached from the stop event,
            // OnDisable, StopFlightScope and the stop button.
            MonoSingleton<RadarDataManager>.Instance.EndTask();
        }

        /// <summary>
        /// 解析雷达返回流内数据
        /// </summary>
        /// <param name="stream"></param>
        public bool XMLtoObject(string stream)
        {
            // Callback for each device message; every path returns true. Messages are dropped
            // unless the Swing page is open and the open-data type is not Screens. For
            // FlightScope, only a FlightScopeResult root is deserialized and queued; the other
            // known roots are only logged. For TrackMan, only a StrokeData root is turned into
            // TrackManData. A message that fails LoadXml is logged and dropped.
            if (MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing)
            {
                return true;
            }
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                return true;
            }

            bool isHandle = false;

            XmlDocument root = new XmlDocument();
            // With no resolver set, LoadXml does not fetch external resources that the message
            // refers to.
            root.XmlResolver = null;
            if (radarType == RadarType.FilghtScope)
            {
                try
                {
                    root.LoadXml(stream);
                }
                catch (Exception e)
                {
                    Debug.Log("当前流出现错误，被丢弃:" + e.ToString() + " Content:" + stream);
                    root = null;
                    return true;
                }

                // Root names are matched against the enum member names with a case-sensitive
                // Equals, so the XML root tag must spell the member exactly.
                if (root.DocumentElement.Name.Equals(FlightScopeDataType.FlightScopeAPIInfo.ToString()))
                {
                    Debug.Log("获得FlightScopeAPIInfo-------" + Time.time);
                }
                else if (root.DocumentElement.Name.Equals(FlightScopeDataType.FlightScopeRealtimeResult.ToString()))
                {
                    Debug.Log("获得FlightScopeRealtimeResult-------" + Time.time);
                }
                else if (root.DocumentElement.Name.Equals(FlightScopeDataType.FlightScopeExtendedStatus.ToString()))
                {
                    Debug.Log("获得FlightScopeExtendedStatus-------" + Time.time);
                }
                else if (root.DocumentElement.Name.Equals(FlightScopeDataType.FlightScopeResult.ToString()))
                {
                    Debug.Log("FlightScopeResult-------" + Time.time);
                    StringReader sr = new StringReader(stream);
                    // XmlSerializer maps the whole message onto FlightScopeResultData. Its reader
                    // ignores any DTD and also has no resolver. Deserialize errors are not caught
                    // in this method.
                    XmlSerializer xmlS = new XmlSerializer(typeof(FlightScopeResultData));
                    XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    FlightScopeResultData data1 = (FlightScopeResultData)xmlS.Deserialize(XmlReader.Create(sr, readerSettings));
                    data1.flightScopeDataStateType = FlightScopeDataStateType.RealTime;
                    // Building the entry, queuing it and keeping the raw string all happen under
                    // the same lock that Update takes before showing an entry.
                    lock (listFlightData)
                    {
                        data1.refresh();
                        radarRealData = saveFlightData(data1);
                        radarRealData.radarType = RadarType.FilghtScope;
                        radarRealData.isRealGetData = true;
                        listFlightData.AddFirst(radarRealData);
                        RadarRawDataStr = stream;
                        isGetRealData = true;
                        Debug.Log("获得一次FlightScope真实数据-------" + Time.time);
                    }

                }

                isHandle = true;
                return isHandle;
            }
            else if (radarType == RadarType.TrackMan)
            {
                // Counted before parsing, so messages that fail to parse are included here but not
                // in trackManHandledCount.
                trackManMessageCount = trackManMessageCount + 1;
                try
                {
                    root.LoadXml(stream);
                }
                catch (Exception)
                {
                    root = null;
                    Debug.Log("trackMan实时数据解析错误" + Time.time);
                    return true;
                }

                if (root.DocumentElement.Name.Equals("StrokeData"))
                {
                    trackManStrokeCount = trackManStrokeCount + 1;
                    // TrackManData reads its values from the parsed document, not from the raw
                    // string.
                    TrackManData _data1 = new TrackManData(root);
                    lock (listFlightData)
                    {
                        trackManStrokeLockCount = trackManStrokeLockCount + 1;
                        _data1.refresh();
                        radarRealData = saveFlightData(_data1);
                        radarRealData.radarType = RadarType.TrackMan;
                        radarRealData.isRealGetData = true;
                        listFlightData.AddFirst(radarRealData);
                        isGetRealData = true;
                        RadarRawDataStr = stream;
                        trackManQueuedCount = trackManQueuedCount + 1;
                    }
                }
                trackManHandledCount = trackManHandledCount + 1;
                return true;
            }
            return true;
        }
        /// <summary>
        /// 从传感器获得雷达数据
        /// </summary>
        public void getFSDataFromSensor(RadarRealData data)
        {
            // Entry point for a FlightScope result that comes from the sensor rather than the
            // network parser. The passed object itself is tagged and queued; radarRealData and
            // RadarRawDataStr are left unchanged.
            lock (listFlightData)
            {
                data.radarType = RadarType.FilghtScope;
                data.isRealGetData = true;
                listFlightData.AddFirst(data);
                isGetRealData = true;
                Debug.Log("获得一次FlightScope真实数据-------" + Time.time);
            }
        }
        void aheadCloseRadar()
        {
            // Schedules delayCloseFlightScope two seconds ahead, but only after a real shot
            // arrived and while the device task is running. OnPageChange and a StartRecord play
            // event cancel it.
            if (!isGetRealData)
            {
                return;
            }
            if (!MonoSingleton<RadarDataManager>.Instance.isRunning)
            {
                return;
            }
            Invoke("delayCloseFlightScope", 2);
        }
        /// <summary>
        /// 保存FligtScope数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public RadarRealData saveFlightData(FlightScopeResultData info)
        {
            // Copies info into the shared radarRealData, creating it only if null, and returns
            // that same instance. A null info returns null without touching the field. Reset
            // results get radar type none, which callers may overwrite.
            if (info == null)
            {
                return null;
            }
            if (radarRealData == null)
            {
              radarRealData = new RadarRealData();
            }
            radarRealData.getData(info);

            if (info.flightScopeDataStateType == FlightScopeDataStateType.Reset)
            {
                radarRealData.radarType = RadarType.none;
            }

            return radarRealData;
        }

        /// <summary>
        /// 保存trackman数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public RadarRealData saveFlightData(TrackManData info)
        {
            // Same as the FlightScope overload but with no Reset handling; callers set the radar
            // type.
            if (info == null)
            {
                return null;
            }
            if (radarRealData == null)
            {
                radarRealData = new RadarRealData();
            }
            radarRealData.getData(info);

            return radarRealData;
        }

        #endregion

        #region 供外部调用
        public void SaveAsFlightScopeData()
        {
            // Writes the current radarRealData and the raw XML for the first player's hit config,
            // then fills the radar club speed, its region and the trajectory through SwitchRadar,
            // and saves the swing mapping. Without a real shot since the last connect or save, the
            // record is saved with type none, while the raw string is still the last one accepted.
            // isGetRealData is cleared afterwards, so a second save without a new shot is also
            // typed none.
            if (radarRealData != null)
            {
                if (MonoSingleton<PeopleMag>.Instance.FirstPeople != null)
                {
                    HitConfigData m_data = MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentHitConfigData;
                    if (!isGetRealData)
                    {
                        radarRealData.radarType = RadarType.none;
                    }
                    DataManager.Instance.WriteFlightScopeData(radarRealData, m_data);
                    DataManager.Instance.WriteRadarRawData(RadarRawDataStr, m_data);
                    m_data.radarType = radarRealData.radarType;
                    Utls.Utils.SwitchRadar(m_data, ref m_data.RadarClubSpeed, ref m_data.RadarClubSpeedRegion, ref m_data.RadarTrajectory);
                    DataManager.Instance.WriteSwingMapping(m_data);
                    Debug.Log("雷达数据保存成功-------------------------------------------" + Time.time);
                    isGetRealData = false;
                }
            }
        }
        #endregion

        #region 链接雷达设备
        private void DestroyAllChild(Transform T)
        {
            // Destroys each child GameObject of T. Unity's Destroy takes effect at the end of the
            // frame, so the children stay attached while the loop enumerates them.
            if (T.childCount == 0)
            {
                return;
            }
            foreach (Transform elem in T)
            {
                Destroy(elem.gameObject);
            }
        }

        public void OnClicStopRadarData()
        {
            // Stop button handler; it only ends the device task and queues nothing.
            disConnectRadar();
        }
        #endregion

        #region 雷达数据测试相关
        /// <summary>
        /// 设置连接图标状态
        /// </summary>
        public void SetConnectionIcon(bool isConnected)
        {
            // Recolours TestIndexSignal only when the state differs from shownConnected. Connected
            // uses one fixed colour. Disconnected depends on the skin: one colour for Normal, gray
            // for Sunshine, and any other skin keeps the previous colour. If TestIndexSignal is
            // missing, shownConnected is still updated.
            if (isConnected == shownConnected)
            {
                return;
            }
            shownConnected = isConnected;

            if (isConnected)
            {
                if (TestIndexSignal)
                {
                    TestIndexSignal.color = new Color(0f, 203f / 255f, 1f);
                }
            }
            else
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    if (TestIndexSignal)
                    {
                        TestIndexSignal.color = new Color(36f / 255f, 73f / 255f, 81f / 255f);
                    }
                }
                else if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Sunshine)
                {
                    if (TestIndexSignal)
                    {
                        TestIndexSignal.color = Color.gray;
                    }
                }
            }
        }
        #endregion
    }
}
