using Client.TableConversion;
using Client.Utils;
using Com.Torvafen.Utils;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zalroVex;
using zalroVex.Calculate;
using zalroVex.Data;
using zalroVex.UI;
using zalroVex.UI.Pad;
using UnityEngine;
using DataManager = zalroVex.Data.DataManager;

public class People : MonoBehaviour {
    /// <summary>
    /// These strings are the Messenger event names that the property setters below raise. Listeners
    /// subscribe by the same strings, so changing a value disconnects them. The broadcasts in this
    /// class pass MessengerMode.DONT_REQUIRE_LISTENER.
    /// </summary>
    public const string M_EVT_PEOPLE_CURRENT_PLAYERSTATE_CHANGED = "m_evt_people_current_playerstate_change";
    public const string M_EVT_CLEAR_PEOPLE = "m_evt_clear_people";
    public const string M_EVT_PEOPLE_CURRENT_UESERDATA_CHANGED = "m_evt_people_current_userdata_change";
    public const string M_EVT_CURRENT_ACTIONRESULTTYPE_CHANGED = "m_evt_current_ActionResultType_change";
    public const string M_EVT_PEOPLE_CURRENT_HITDATA_CHANGED = "m_evt_people_current_hitdata_change";
    public const string M_EVT_PEOPLE_CURRENT_HITTCONFIGDATA_CHANGED = "m_evt_people_current_hitconfigdata_change";
    public const string M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED = "m_evt_people_current_testconfigdata_change";
    public const string M_UI_EVT_CURRENT_TESTSTEP_CHANGED = "m_ui_evt_current_teststep_change";
    public const string M_UI_EVT_CURRENT_OPEN_TESTSORTOBJECT_CHANGED = "m_ui_evt_current_open_test_sortobject_changed";
    public const string M_EVT_PEOPLE_CURRENT_SWINGCLUBDATA_CHANGED = "m_evt_people_current_swingclubdata_change";
    public const string M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED = "m_evt_people_current_playindex_change";

    /// <summary>
    /// Prefix joined with a SkeletonType name from ToString to find each bone object by name in
    /// initSkeletonData and Init. Renaming bones in the scene or in the enum breaks that lookup.
    /// </summary>
    public string skeletonName = "Robot_";

    /// <summary>
    /// Root searched by GetSkeletonObject in initSkeletonData; bones outside it are not found.
    /// </summary>
    public Transform Parents;
    public Transform StealthParent;


    //显示球杆 0---Iron,1---Wood,2---Wedge,3---Hybrid
    [SerializeField]
    Transform[] clubObjs;
    //显示身体部位颜色
    [SerializeField]
    Transform[] bodyObjs;
    /// <summary>
    /// Start keys boxs, like bodyObjs above, by array position: element i is registered under the
    /// BodyType whose value is i. The inspector order therefore has to follow the BodyType order.
    /// </summary>
    [SerializeField]
    Transform[] boxs;
    /// <summary>
    /// Frame index last passed to OnPlay; ClearSwing resets it to 0.
    /// </summary>
    public int PlayIndexCache = 0;

    public GameObject GroundHand;

    #region YOUTTUBE素材变量


    //假右手
    [SerializeField]
    private Transform virtualObj;
    //手统一轴心
    [SerializeField]
    private Transform simpleHand;
    //手的旋前-旋后
    [SerializeField]
    private Transform simpleHandSupionation;
    //手的掌屈-背屈
    [SerializeField]
    private Transform simpleHandFlexion;
    //手的桡偏-尺偏
    [SerializeField]
    private Transform simpleHandRadialDeviation;
    //简易小臂
    [SerializeField]
    private Transform simpleForearm;
    //简易小臂及手的父对象
    [SerializeField]
    private Transform simpleHandParent;
    /// <summary>
    /// These objects are placed by SetHeadTransparentCube, its Reset variant and the matching
    /// Set...PlaneTransparent methods. HipModel's renderer bounds are what locate the tush plane.
    /// </summary>
    public GameObject HeadCubeTransparent;
    public GameObject TushPlaneTransparent;
    public GameObject ShaftPlaneTransparent;
    public GameObject ElbowPlaneTransparent;
    public GameObject SquaredShoulderPlaneTransparent;
    public GameObject TurnedShoulderPlaneTransparent;

    public GameObject HipModel;
    #endregion

    /// <summary>
    /// Filled once in Start from bodyObjs and boxs. GetBody and Get3DBox return null for any
    /// BodyType that was not registered, for example when the arrays are shorter than the enum.
    /// </summary>
    private Dictionary<BodyType, Transform> bodyTypeKeyList = new Dictionary<BodyType, Transform>();
    private Dictionary<BodyType, Transform> bodyTypeKey3DboxList = new Dictionary<BodyType, Transform>();
    #region 记录过程中
    public PlayerHand[] _playerHandArray;
    public RenderItem[] renderArray;

    /// <summary>
    /// Per-bone series over the whole frame list, one entry per frame, rebuilt by the
    /// GetSkeletonTypePosAndRot overloads. GetClubPath reads the Club position and rotation series
    /// from here, so it finds nothing until they are built.
    /// </summary>
    private Dictionary<SkeletonType, Vector3[]> skeletonTypePosList = new Dictionary<SkeletonType, Vector3[]>();
    private Dictionary<SkeletonType, float[]> skeletonTypeSpeedList = new Dictionary<SkeletonType, float[]>();
    private Dictionary<SkeletonType, Vector3[]> skeletonTypeRotList = new Dictionary<SkeletonType, Vector3[]>();
    #endregion

    public ShowBodyLine bodyLine;
    #region 数据结构
    /// <summary>
    /// 球杆
    /// </summary>
    [SerializeField]
    Transform currentClubObj;
    /// <summary>
    /// Frame indices where GetClubPath recorded a new club-path point. It only grows through
    /// GetClubPath and is emptied by ClearClubData, which InitPlay and ClearSwing call.
    /// </summary>
    List<int> clubPathIndexList = new List<int>();

    /// <summary>
    /// Set in Start by whichever instance has isMain set; if two instances are main, the one whose
    /// Start runs last wins. PNHitDataReceived checks MainPeople.playerState before passing a frame
    /// to the swing handler.
    /// </summary>
    private static People mainPeople;

    public Transform CurrentClubObj {
        get {
            return currentClubObj;
        }
    }

    public List<int> ClubPathIndexList {
        get {
            return clubPathIndexList;
        }
    }

    public static People MainPeople {
        get { return mainPeople; }
    }

    private RadarRealData currentRadarData;
    public RadarRealData CurrentRadarData {
        get {
            return currentRadarData;
        }

        set {
            currentRadarData = value;
        }
    }

    [SerializeField]
    bool isMain;
    public bool IsMain {
        get {
            return isMain;
        }

        set {
            isMain = value;
        }
    }

    [SerializeField]
    int id;
    public int Id {
        get {
            return id;
        }

        set {
            id = value;
        }
    }

    PlayerState _playerState;
    PlayerState _playerLastState;
    public PlayerState playerLastState {
        get { return _playerLastState; }
    }
    public PlayerState playerState {
        get{
            return _playerState;
        }
        set {
            // Only a real change updates playerLastState and broadcasts, so assigning the current
            // state again is silent; for example, setting Pause while already paused fires
            // nothing.
            if(_playerState != value)
            {
                _playerLastState = _playerState;
                _playerState = value;

                Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_PLAYERSTATE_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    PlayTimePoint _currentTimePoint = PlayTimePoint.StartRecord;
    public PlayTimePoint PlayerTimePoint {
        get
        {
            return _currentTimePoint;
        }
        set
        {
            // Unlike playerState, this setter broadcasts on every assignment, even when the value
            // is unchanged.
            _currentTimePoint = value;
            Messenger<People, PlayTimePoint>.Broadcast(M_EVT_CURRENT_ACTIONRESULTTYPE_CHANGED, this, _currentTimePoint, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    UserInfo currentSwingUserInfo;
    public UserInfo CurrentSwingUserInfo {
        get {
            return currentSwingUserInfo;
        }
        set {
            currentSwingUserInfo = value;
            // The grip flag is copied into swingBufferDatas here, so swingBufferDatas must already
            // exist when a non-null user is assigned. Start creates it and writes the backing
            // field directly, which skips both this copy and the broadcast.
            if (currentSwingUserInfo != null)
            {
                swingBufferDatas.IsRightHand = currentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
            }
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_UESERDATA_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// In Screens mode, SetCurrentSwingData keeps one SwingClubData per test step here, addressed
    /// by currentTestStep; only ClearSwing empties it.
    /// </summary>
    public List<SwingClubData> currentTestHitDataList = new List<SwingClubData>();
    /// <summary>
    /// TestHitDataReceived copies CurrentHitData into this before handling a new test frame, so it
    /// holds the frame that was current just before.
    /// </summary>
    HitData lastHitData;
    public HitData LastHitData
    {
        get
        {
            return lastHitData;
        }
        set
        {
            lastHitData = value;
        }
    }
    HitData currentHitData;
    public HitData CurrentHitData
    {
        get
        {
            return currentHitData;
        }
        set
        {
            currentHitData = value;
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_HITDATA_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    HitConfigData currentHitConfigData;
    public HitConfigData CurrentHitConfigData {
        get {
            return currentHitConfigData;
        }
        set {
            currentHitConfigData = value;
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_HITTCONFIGDATA_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    TestConfigData currentTestConfigData;
    public TestConfigData CurrentTestConfigData {
        get {
            return currentTestConfigData;
        }
        set {
            currentTestConfigData = value;
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// No broadcast here. TestHitDataReceived reads stepList[currentTestStep] from this object, so
    /// it must be set, with a step at that index, before test frames arrive. ClearScreenStepData
    /// keeps it while PeopleMag is Recording.
    /// </summary>
    TestGaugeData currentTestGaugeData;
    public TestGaugeData CurrentTestGaugeData
    {
        get
        {
            return currentTestGaugeData;
        }
        set
        {
            currentTestGaugeData = value;
        }
    }

    /// <summary>
    /// The setter broadcasts; ClearSwing writes the field straight to 0 without a broadcast.
    /// </summary>
    int currentTestStep = 0;
    public int CurrentTestStep {
        get {
            return currentTestStep;
        }
        set {
            currentTestStep = value;
            Messenger<People>.Broadcast(M_UI_EVT_CURRENT_TESTSTEP_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    TestSortTempObject _testSortTempObject;
    public TestSortTempObject testSortTempObject
    {
        set
        {
            _testSortTempObject = value;

            Messenger<People>.Broadcast(M_UI_EVT_CURRENT_OPEN_TESTSORTOBJECT_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        get
        {
            return _testSortTempObject;
        }
    }

    SwingClubData currentSwingClubData;
    public SwingClubData CurrentSwingClubData {
        get {
            return currentSwingClubData;
        }
        set {
            currentSwingClubData = value;
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_SWINGCLUBDATA_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Every assignment broadcasts, even with the same value. PlayInFrame, PlayInOneFarme,
    /// PlayFrame, InitPlay and Play(list, index) assign through this property.
    /// </summary>
    int playCurrentIndex;
    public int PlayCurrentIndex {
        get {
            return playCurrentIndex;
        }
        set {
            playCurrentIndex = value;
            Messenger<People>.Broadcast(M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED, this, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Set when Play starts from any state other than Play, and cleared when PlayInFrame runs past
    /// the last frame.
    /// </summary>
    public bool isPlayInFrame;
    #endregion

    #region 监听
    /// <summary>
    /// Raised from PNHitDataReceived. The swing event is raised only while MainPeople is Recording;
    /// the test and blank events are raised for each frame while anything is subscribed. Their
    /// handlers do their own filtering: TestHitDataReceived checks the state, BlankHitDataReceived
    /// does not.
    /// </summary>
    public event OnSwingHitdataReceivedHandle OnSwingHitdataReceived;
    public event OnTestHitdataReceivedHandle OnTestHitdataReceived;
    public event OnBlankHitDataReceivedHandle OnBlankHitdataReceived;

    /// <summary>
    /// Linear search over the hands found in Start; returns the first hand of that type, or null if
    /// there is none.
    /// </summary>
    public PlayerHand GetPlayerHand(HandEnum _handEnum) {
        foreach (PlayerHand _playerHand in _playerHandArray) {
            if (_playerHand.handType == _handEnum) {
                return _playerHand;
            }
        }
        return null;
    }

    /// <summary>
    /// Playback advances from here once per rendered frame, for every instance, main or not.
    /// </summary>
    void Update() {
        PlayInFrame();

        if (!IsMain) {
            return;
        }
    }
    #endregion

    #region 挥杆 
    #region 测试
    /// <summary>
    /// The first 50 test frames counted by testRealReceivedCount are dropped, so the 51st frame
    /// received after subscribing is the first one buffered. ClearSwing and ClearScreenStepData
    /// reset the count.
    /// </summary>
    int testBufferDiscardCount = 50;   //丢弃的帧数
    int testRealReceivedCount = 0;     //真正接受到的THitData 数量 （不包含丢弃的）
    /// <summary>
    /// The frame four places behind the current buffered test frame, taken from the five-entry
    /// window in TestHitDataReceived. It stays null until the fifth buffered frame.
    /// </summary>
    HitData testLastFiveHitData;
    LinkedQueue<HitData> testBufferDiscardList = new LinkedQueue<HitData>();

    /// <summary>
    /// Each last/Lim pair is state carried by ref through TestCalculate.GetBoneRotationY for gauge
    /// IDs 1 to 4. TestHitDataReceived zeros all eight on the first buffered test frame.
    /// </summary>
    public float lastHeadTurnValue;
    public float headTurnLimValue;
    public float lastHipTurnValue;
    public float hipTurnLimValue;
    public float lastPelvisTurnValue;
    public float pelvisTurnLimValue;
    public float lastKneesTurn;
    public float kneesTurnLimValue;
    #endregion

    /// <summary>
    /// Mass-centre marker. Play, PlayRealtimeHitData and the clear methods show it only for the
    /// FullBody model, moving it to the frame's mass centre or to bone 0.
    /// </summary>
    [SerializeField]
    Transform massCenterObj;

    /// <summary>
    /// The frame list that playback, GetTime and the plane placement read. StopRecording,
    /// StopTesting and Play replace the reference, while importHitDatas and the clear methods
    /// change its contents. A SwingClubData built from it by SetCurrentSwingData therefore shares
    /// the list until the reference is replaced.
    /// </summary>
    List<HitData> hitDatas = new List<HitData>();

    public List<HitData> HitDatas {
        get {
            return hitDatas;
        }
        set {
            hitDatas = value;
        }
    }
    /// <summary>
    /// Maps a swing phase to a frame index in hitDatas. StopRecording takes it from
    /// swingBufferDatas.getPeakPositions, importHitDatas takes the imported peaks minus any -1
    /// entries, and StopTesting empties it.
    /// </summary>
    Dictionary<HitState, int> hitStates = new Dictionary<HitState, int>();
    public Dictionary<HitState, int> HitStates {
        get {
            return hitStates;
        }
    }

    /// <summary>
    /// Test frames kept after the discard count; StopTesting copies them into hitDatas.
    /// </summary>
    LinkedQueue<HitData> testBufferDatas = new LinkedQueue<HitData>();
    /// <summary>
    /// Swing frames. EnqueueHitData reports phases such as P4 and P10, which SwingHitDataReceived
    /// reacts to.
    /// </summary>
    public SwingHitDataQueue swingBufferDatas;
    /// <summary>
    /// Blank-mode frames, taken out as a list by StopRecording.
    /// </summary>
    public LinkedQueue<HitData> blankBufferDatas = new LinkedQueue<HitData>();

    /// <summary>
    /// 设置初始播放状态
    /// </summary>
    public void SetInitPlayerState(PlayerState state)
    {
        // The stored value is what ClearSwing, ClearScreenStepData and StartNextScreenPlay return
        // the player to.
        initPlayerState = state;
        playerState = state;
    }

    /// <summary>
    /// 设置当前数据
    /// </summary>
    void SetCurrentSwingData() {
        // Acts only with frames loaded and state ReadyToPlay, which is why StopRecording and
        // StopTesting set ReadyToPlay before calling it. The new SwingClubData holds hitDatas by
        // reference. In Swing mode, peaks are copied by enum position over positions 0 to the
        // HitState count minus one: with hitStates {Idle: 12}, peakData[(int)Idle] becomes 12.
        if (IsCanPlay() && playerState == PlayerState.ReadyToPlay) {
            SwingClubData updataOrAddData = new SwingClubData();
            updataOrAddData.hitData = hitDatas;
            updataOrAddData.userInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing) {
                for (int index = 0; index < Enum.GetValues(typeof(HitState)).Length; index++) {
                    if (hitStates.ContainsKey((HitState)index)) {
                        int _value = hitStates[(HitState)index];
                        updataOrAddData.peakData[index] = _value;
                    }
                }
            } else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                // Screens mode stores a copy of the frames for each test step. A step below the
                // list count overwrites that entry in place; any other step appends, so step 3
                // with two stored entries lands at position 2.
                int index = currentTestStep;
                if (index < currentTestHitDataList.Count) {
                    currentTestHitDataList[index].userInfo = updataOrAddData.userInfo;
                    currentTestHitDataList[index].hitData.Clear();
                    currentTestHitDataList[index].hitData.AddRange(updataOrAddData.hitData);
                } else {
                    SwingClubData data = new SwingClubData();
                    data.hitData = new List<HitData>();
                    data.hitData.AddRange(updataOrAddData.hitData);
                    data.userInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
                    currentTestHitDataList.Add(data);
                }
            } else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank) {
            }
            // Set in every mode that passed the check above, which fires the swing-data broadcast.
            CurrentSwingClubData = updataOrAddData;
        }
    }

    /// <summary>
    /// Handle from TimeCallManager.addTimeCall in StartRecording, used to cancel the missed-swing
    /// timer in StopRecording and ClearSwing. It is -1 until the first recording.
    /// </summary>
    int recordWaitTimekey = -1;
    float HitStartTime = 0;
    /// <summary>
    /// Waiting limits. 7 and 15 are passed to SenserManager.WaitForFullBufferedData after P4 and at
    /// start, 20 is the TimeCallManager missed-swing timeout, and 15 is the blank-mode auto stop,
    /// which Unity's Invoke counts in seconds.
    /// </summary>
    float WAIT_FOR_FULL_SWING_DATA_TIME_AFTER_P4 = 7;
    float WAIT_FOR_FULL_SWING_DATA_TIME_AFTER_START = 15;
    float WAIT_FOR_MISS_SWING_MAXTIME = 20;
    float BLANK_RECORD_MAXTIME = 15;
    /// <summary>
    /// Set by SetInitPlayerState; this is the state the clear methods restore.
    /// </summary>
    PlayerState initPlayerState;

    IEnumerator OnSwingWaitEnd(object o) {
        // Called when the missed-swing timer fires. It acts only if the first People in
        // PeopleMag's list is still Recording, meaning no P10 frame stopped it. In that case every
        // person is cleared through PeopleMag.Clear(false), the progress window closes, and either
        // the missed-swing window or prompt 5015 appears. The method ends right away, so as a
        // coroutine it finishes in one step.
        if(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
        {
            MonoSingleton<LogManager>.Instance.error("OnSwingWaitEnd... ");

            MonoSingleton<PeopleMag>.Instance.Clear(false);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
            if (MonoSingleton<MainUIContext>.Instance.isShowSwingMissedWnd)
            {

                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, SHOW_EFFECT.ZOOM, true);
            }
            else
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5015);
            }
        }
        yield break;
    }
    bool isCompare = false;

    /// <summary>
    /// Finishes a recording in Swing or Blank mode; other modes get only the shared resets at the
    /// start and end.
    /// </summary>
    public void StopRecording() {
        impactClubLocalRotation = Vector3.zero;
        MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        HitStartTime = 0;
        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing) {
            // Unsubscribing first keeps late frames from being added while the buffer is cleaned
            // and copied.
            OnSwingHitdataReceived -= SwingHitDataReceived;
            swingBufferDatas.CleanData();
            hitDatas = swingBufferDatas.getAllDatas();
            hitStates = swingBufferDatas.getPeakPositions();
            // The per-bone series are rebuilt from the new frames before playback, so GetClubPath
            // and other readers see this swing.
            GetSkeletonTypePosAndRot(hitDatas);
            TimeCallManager.GetInstance().removeTimeCallBack(recordWaitTimekey);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
            if (IsCanPlay()) {
                // ReadyToPlay has to be set before SetCurrentSwingData, which does nothing in any
                // other state. InitPlay then resets timing and the club path for the new clip, and
                // the result is saved automatically.
                playerState = PlayerState.ReadyToPlay;
                MonoSingleton<MainUIContext>.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.Play;
                SetCurrentSwingData();
                InitPlay();
                PlayerTimePoint = PlayTimePoint.RecordSuccess;
                //自动保存数据
                MonoSingleton<PeopleMag>.Instance.SaveHitData();

            } else {
                if (MonoSingleton<MainUIContext>.Instance.isShowSwingMissedWnd)
                {
                    Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, SHOW_EFFECT.ZOOM, true, true);
                }
                else
                {
                    Singleton<PromptManager>.Instance.ShowPrompt(5015);
                }
                // With no frames, the player returns to ReadyToRecord so a new recording can
                // start, and RecordFail is announced.
                playerState = PlayerState.ReadyToRecord;
                PlayerTimePoint = PlayTimePoint.RecordFail;
            }


        } else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank) {
            // StopRecording may come from the handler before the timeout or from the Invoke in
            // StartRecording. Cancelling covers the first case and does nothing in the second.
            CancelInvoke("StopRecording");
            OnBlankHitdataReceived -= BlankHitDataReceived;
            hitDatas = blankBufferDatas.ToList();
            blankBufferDatas.Clear();
            TimeCallManager.GetInstance().removeTimeCallBack(recordWaitTimekey);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
            for (int i = 0; i < hitDatas.Count; i++) {
                // Blank frames get their times from their positions: index i becomes i/480, so
                // frame 960 reads 2.0 in GetTime. The per-bone series are not rebuilt in this
                // branch.
                hitDatas[i].time = i / 480f;
            }
            if (IsCanPlay()) {
                playerState = PlayerState.ReadyToPlay;
                SetCurrentSwingData();
                InitPlay();
                MonoSingleton<PeopleMag>.Instance.SaveHitData();
            } else {
                if(MonoSingleton<MainUIContext>.Instance.currentPage==PageType.Swing&& MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                    Singleton<PromptManager>.Instance.ShowPrompt(5016);
                }
                playerState = PlayerState.ReadyToRecord;
            }
        }
        // Runs in every mode, ending the buffered-data wait started by StartRecording or by a P4
        // frame.
        MonoSingleton<SenserManager>.Instance.CancelWaitForFullBufferedData();
    }

    /// <summary>
    /// Ends test recording. Tests have no peak phases, so hitStates is emptied. When frames exist,
    /// the model is posed at frame 0 through PlayInOneFarme, which also raises OnPlay and builds
    /// the club path; without frames, a prompt appears only on the Swing page in Screens mode.
    /// </summary>
    public void StopTesting() {
        impactClubLocalRotation = Vector3.zero;
        HitStartTime = 0;
        OnTestHitdataReceived -= TestHitDataReceived;
        hitDatas = testBufferDatas.ToList();
        hitStates.Clear();
        GetSkeletonTypePosAndRot(hitDatas);
        if (IsCanPlay()) {
            playerState = PlayerState.ReadyToPlay;
            SetCurrentSwingData();
            InitPlay();
            PlayInOneFarme(0);
        } else {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5016);
            }
            playerState = PlayerState.ReadyToRecord;
        }
    }

    /// <summary>
    /// 导入数据源
    /// </summary>
    /// <param name="dataList"></param>
    /// <param name="dataPeaks"></param>
    public void importHitDatas(List<HitData> dataList,Dictionary<HitState,int> dataPeaks)
    {
        // The contents are replaced rather than the list itself, so anything already holding
        // hitDatas sees the new frames.
        hitDatas.Clear();
        hitDatas.AddRange(dataList);

        for(int i = 0; i < hitDatas.Count;i++)
        {
            // Times are rebuilt from positions at i/480 each, so index 480 becomes 1.0, whatever
            // times the imported frames carried.
            hitDatas[i].time = i / 480f;
        }
        hitStates.Clear();
        foreach(var kv in dataPeaks)
        {
            // Peaks stored as -1 are left out, so lookups such as HitStates.ContainsKey report
            // them as absent. The per-bone series are not rebuilt here; GetSkeletonTypePosAndRot()
            // builds them from hitDatas.
            if(kv.Value != -1)
            {
                hitStates.Add(kv.Key, kv.Value);
            }
        }
    }

    /// <summary>
    /// Shows only the clubObjs entry for the club's type: Iron 0, Wood 1, Wedge 2, Hybrid 3, with
    /// any other type falling back to 0, so clubObjs needs at least four entries. Wood, for
    /// example, activates clubObjs[1] and hides the rest. A null club logs an error, and the Test
    /// system state leaves the clubs as they are. CurrentSwingUserInfo must be set, because its
    /// grip flag picks the angles.
    /// </summary>
    public void SetClub(ClubInfo _clubInfo) {
        if (_clubInfo == null) {
            MonoSingleton<LogManager>.Instance.error("ClubInfo is null");
            return;
        }

        if (MonoSingleton<PeopleMag>.Instance.SystemState == SystemState.Test) {
            return;
        }

        int index = 0;
        if (_clubInfo.type == EnumClub.Iron) {
            index = 0;
        } else if (_clubInfo.type == EnumClub.Wood) {
            index = 1;
        } else if (_clubInfo.type == EnumClub.Wedge) {
            index = 2;
        } else if (_clubInfo.type == EnumClub.Hybrid) {
            index = 3;
        }

        for (int i = 0; i < clubObjs.Length; i++) {
            clubObjs[i].gameObject.SetActive(index == i);
            if (index == i) {
                if (CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle) {
                    clubObjs[i].localEulerAngles = new Vector3(-1, +1, -1);
                } else {
                    clubObjs[i].localEulerAngles = new Vector3(+1, +1, -1);
                }
            }
        }
    }

    /// <summary>
    /// Order matters here. initSkeletonData needs Parents and the serialized currentClubObj, and
    /// the bone table it fills is what GetSkeleton uses to reassign currentClubObj right after. The
    /// buffers and the user must exist before RefreshClubHandPositionAndType, which reads the user
    /// and the hands.
    /// </summary>
    void Start() {
        if (isMain) {
            mainPeople = this;
        }

        // Position i is keyed as BodyType value i, even if the array runs past the enum's defined
        // values.
        for (int i = 0; i < bodyObjs.Length; i++) {
            bodyTypeKeyList.Add((BodyType)Enum.ToObject(typeof(BodyType), i), bodyObjs[i]);
        }
        for (int i = 0; i < boxs.Length; i++) {
            bodyTypeKey3DboxList.Add((BodyType)Enum.ToObject(typeof(BodyType), i), boxs[i]);
        }
        initSkeletonData();
        if (bodyLine) {
            bodyLine.init(this);//给IK能量线赋值，为开始的时候画线能量是0的情况做准备
        }
        currentClubObj = GetSkeleton(SkeletonType.Club);//初始模型化时赋值球杆
        testBufferDatas = new LinkedQueue<HitData>();
        swingBufferDatas = new SwingHitDataQueue();

        hitDatas = new List<HitData>();
        hitStates = new Dictionary<HitState, int>();
        currentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser;

        _playerHandArray = gameObject.GetComponentsInChildren<PlayerHand>();

        //显示实际球杆
        RefreshClubHandPositionAndType();
    }

    public Transform GetBody(BodyType type) {
        if (bodyTypeKeyList.ContainsKey(type)) {
            return bodyTypeKeyList[type];
        }
        return null;
    }

    public Transform Get3DBox(BodyType type) {
        if (bodyTypeKey3DboxList.ContainsKey(type)) {
            return bodyTypeKey3DboxList[type];
        }
        return null;
    }


    /// <summary>
    /// Resets one Screens step while keeping the per-step list and the step number, unlike
    /// ClearSwing. Handlers are removed, frames and the test buffer are emptied, and the bones
    /// return to the start pose saved by initSkeletonData. The user is chosen again by page, the
    /// hands are opened, and the initial state and playback timing are restored. Gauge data
    /// survives while PeopleMag is Recording.
    /// </summary>
    public void ClearScreenStepData()
    {
        OnSwingHitdataReceived -= SwingHitDataReceived;
        OnTestHitdataReceived -= TestHitDataReceived;
        OnBlankHitdataReceived -= BlankHitDataReceived;
        MonoSingleton<SenserManager>.Instance.CancelWaitForFullBufferedData();
        hitDatas.Clear();
        hitStates.Clear();
        testRealReceivedCount = 0;
        testBufferDatas.Clear();
        if (MonoSingleton<PeopleMag>.Instance.SystemState != SystemState.Recording)
        {
            CurrentTestGaugeData = null;
        }
        CurrentSwingClubData = null;
        ShowClub(false);
        for (int i = 0; i < skeletonList.Length; i++)
        {
            // startLocalPosition is null until initSkeletonData has run, so before Start the bones
            // are left as they are.
            if (startLocalPosition != null)
            {
                skeletonList[i].localPosition = startLocalPosition[i];
                skeletonList[i].localEulerAngles = startLocalRotation[i];
            }
        }
        if (CurrentSwingUserInfo != null)
        {

            // The Swing page scales to the user now being recorded, while Review and Compare scale
            // to DataManager's CurrentUser. On any other page the current user stays and is only
            // rescaled.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentUser;
            }
            SkelectonScale.SetScale(this, CurrentSwingUserInfo.bodyInfo);
        }
        else
        {
            MonoSingleton<LogManager>.Instance.error(" Clear() SkelectonScale.SetScale  CurrentSwingUserInfo");
        }


        // CurrentSwingClubData was set to null above, so only the ClientConfig.modelType half of
        // this test can be true. The marker then rests at bone 0's position.
        if ((ClientConfig.modelType == EnumModelType.FullBody && CurrentSwingClubData == null) || (CurrentSwingClubData != null && CurrentSwingClubData.modelType == EnumModelType.FullBody))
        {
            massCenterObj.gameObject.SetActive(true);
            massCenterObj.position = skeletonList[0].transform.position;
        }
        else
        {
            massCenterObj.gameObject.SetActive(false);
        }

        SetGraspClubHandRotation(false);

        SkeletonTypePosList.Clear();
        foreach (KeyValuePair<SkeletonType, Vector3[]> kv in SkeletonTypePosList)
        {
            SkeletonTypePosList[kv.Key] = new Vector3[0];
            SkeletonTypeRotList[kv.Key] = new Vector3[0];
        }

        // CurrentHitData is cleared through its setter, so listeners hear of it. InitPlay then
        // resets timing and the club path.
        CurrentHitData = null;
        playerState = initPlayerState;

        InitPlay();
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void Clear() {
        // ClearSwing runs before ClearScreenStepData, so together they empty every buffer and list
        // and restore the pose twice. The head cube is then re-sized and left under bone 15.
        ClearSwing();
        ClearScreenStepData();
        SetHeadTransparentCube_Reset();
    }

    /// <summary>
    /// Full reset for a new swing. Besides what ClearScreenStepData does, it cancels the
    /// missed-swing timer, empties the swing buffer, the per-step list and the hit, config and sort
    /// data, resets the lead-hand visuals, and ends with PlayTimePoint.None. Setting properties
    /// rather than fields makes each of those resets broadcast.
    /// </summary>
    public void ClearSwing() {
        PlayIndexCache = 0;
        OnSwingHitdataReceived -= SwingHitDataReceived;
        OnTestHitdataReceived -= TestHitDataReceived;
        OnBlankHitdataReceived -= BlankHitDataReceived;
        TimeCallManager.GetInstance().removeTimeCallBack(recordWaitTimekey);
        MonoSingleton<SenserManager>.Instance.CancelWaitForFullBufferedData();
        hitDatas.Clear();
        hitStates.Clear();
        swingBufferDatas.Clear();
        testBufferDatas.Clear();
        CurrentSwingClubData = null;
        lastHitData = null;
        CurrentHitData = null;
        // The field is written directly, so unlike the neighbouring properties no test-step
        // broadcast goes out.
        currentTestStep = 0;
        CurrentHitConfigData = null;
        CurrentTestConfigData = null;
        testSortTempObject = null;
        testRealReceivedCount = 0;
        currentTestHitDataList.Clear();
        ShowClub(false);
        for (int i = 0; i < skeletonList.Length; i++) {
            if (startLocalPosition != null) {
                skeletonList[i].localPosition = startLocalPosition[i];
                skeletonList[i].localEulerAngles = startLocalRotation[i];
            }
        }
        //重新设置缩放
        if (CurrentSwingUserInfo != null) {

            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing) {
                CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
            } else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare) {
                CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.CurrentUser;
            }
            SkelectonScale.SetScale(this, CurrentSwingUserInfo.bodyInfo);
        } else {
            MonoSingleton<LogManager>.Instance.error(" Clear() SkelectonScale.SetScale  CurrentSwingUserInfo");
        }


        if ((ClientConfig.modelType == EnumModelType.FullBody && CurrentSwingClubData == null) || (CurrentSwingClubData != null && CurrentSwingClubData.modelType == EnumModelType.FullBody)) {
            massCenterObj.gameObject.SetActive(true);
            massCenterObj.position = skeletonList[0].transform.position;
        } else {
            massCenterObj.gameObject.SetActive(false);
        }

        SetGraspClubHandRotation(false);
        RefeashLeadHand();

        SkeletonTypePosList.Clear();
        foreach (KeyValuePair<SkeletonType, Vector3[]> kv in SkeletonTypePosList) {
            SkeletonTypePosList[kv.Key] = new Vector3[0];
            SkeletonTypeRotList[kv.Key] = new Vector3[0];
        }

        // ClearClubData runs here and again inside InitPlay.
        ClearClubData();
        playerState = initPlayerState;
        InitPlay();

        PlayerTimePoint = PlayTimePoint.None;
    }

    //人体模型位置、旋转数据
    [SerializeField]
    private SkeletonType[] skeletonType;
    /// <summary>
    /// skeletonList and the skeletonType array above are parallel arrays indexed by SkeletonType
    /// value. initSkeletonData replaces both with new arrays of Base.It.SkeletonCount entries, so
    /// the serialized contents do not survive Start. Index 21 is the club, and index 15 carries the
    /// head cube.
    /// </summary>
    [SerializeField]
    private Transform[] skeletonList;
    /// <summary>
    /// Holds only the bones initSkeletonData found; GetSkeleton returns null for the others.
    /// </summary>
    private Dictionary<SkeletonType, Transform> skeletonTypeKeyList = new Dictionary<SkeletonType, Transform>();

    public Transform StealthLeftClub;
    public Transform StealthRightClub;

    [SerializeField]
    private Transform[] stealthSkeletonList;

    [SerializeField] private bool isInit;
    /// <summary>
    /// Scene-wide lookup by name through GameObject.Find, unlike initSkeletonData's search under
    /// Parents. Existing entries are kept and only empty slots are filled.
    /// </summary>
    void Init() {
        if (skeletonList.Length == 0 || skeletonList == null) {
            skeletonList = new Transform[Base.It.SkeletonCount];
        }
        if (skeletonType.Length == 0 || skeletonType == null) {
            skeletonType = new SkeletonType[Base.It.SkeletonCount];
        }
        for (int i = 0; i < skeletonType.Length; i++) {
            SkeletonType enumValue = (SkeletonType)i;
            skeletonType[i] = enumValue;
            GameObject skeletonObj = GameObject.Find(skeletonName + skeletonType[i].ToString());
            if (skeletonObj != null && skeletonList[i] == null) {
                skeletonList[i] = skeletonObj.transform;
            }
        }
    }

    /// <summary>
    /// Builds "current/end" in seconds with two digits on each side of the point, e.g.
    /// "00.50/02.00s". In Screens mode while PeopleMag is Recording, the values come from positions
    /// at 480 per second: index 240 of 960 frames gives that example. Otherwise the frames' own
    /// times are used, relative to the first frame. With no frames it returns "00.00/00.00s".
    /// </summary>
    public string GetTime() {
        float cur = 0;
        float end = 0;
        if (hitDatas == null || hitDatas.Count == 0) {
            cur = 0;
            end = 0;
        } else {
            SystemState state = MonoSingleton<PeopleMag>.Instance.SystemState;
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                if (state == SystemState.Recording) {
                    cur = (float)playCurrentIndex / 480;
                    end = (float)hitDatas.Count / 480;
                } else {
                    cur = hitDatas[playCurrentIndex].time - hitDatas[0].time;
                    end = hitDatas[hitDatas.Count - 1].time - hitDatas[0].time;
                }
            } else {
                cur = hitDatas[playCurrentIndex].time - hitDatas[0].time;
                end = hitDatas[hitDatas.Count - 1].time - hitDatas[0].time;
            }
        }
        string _currentTime = string.Format("{0:00.00}", cur) + "/" + string.Format("{0:00.00}", end) + "s";
        return   _currentTime;
    }

    /// <summary>
    /// Playback clock: the frame shown is setSpeedPlayCurrentIndex plus the frames elapsed since
    /// playStartTime. Rebasing sets the index and restarts the clock together.
    /// </summary>
    int setSpeedPlayCurrentIndex = 0;
    float playStartTime = 0; //播放开始的时间
    /// <summary>
    /// pauseTime and pauseStartTime let PlayInFrame push playStartTime forward while paused, so the
    /// elapsed time freezes.
    /// </summary>
    float pauseTime = 0; //暂停的时刻
    float pauseStartTime = 0; //播放开始时间所代表的真实时间值，用以修正暂停与暂停后的播放速度
    /// <summary>
    /// Extra speed factor set by SetPlayOffsizeSpeed; PlayInFrame treats values at or below 0.01 as
    /// 1.
    /// </summary>
    float playoffsizeSpeed = 1;//为了三个车子播放速度不同

    /// <summary>
    /// Plays from the start of the given list.
    /// </summary>
    public void Play(List<HitData> data) {
        Play(data, 0);
    }
    /// <summary>
    /// Restarts the clock, makes data the frame list by reference and enters Play. isPlayInFrame is
    /// raised only when not already playing. The per-bone series and the club path are then rebuilt
    /// for the new list.
    /// </summary>
    public void Play(List<HitData> data, int index) {
        playStartTime = Time.realtimeSinceStartup;
        setSpeedPlayCurrentIndex = 0;
        pauseStartTime = 0;
        pauseTime = 0;
        playCurrentIndex = 0;
        playoffsizeSpeed = 1;
        hitDatas = data;
        PlayCurrentIndex = index;
        if (playerState != PlayerState.Play) {
            isPlayInFrame = true;
        }
        playerState = PlayerState.Play;

        GetSkeletonTypePosAndRot(data);
        GetClubPath();
    }

    /// <summary>
    /// Adds one entry per bone type to each dictionary. The keys come from initSkeletonData, which
    /// gives each position a distinct SkeletonType value, so Add finds no duplicates.
    /// </summary>
    private void GetSkeletonTypePosAndRot(List<HitData> data) {
        skeletonTypePosList.Clear();
        skeletonTypeRotList.Clear();
        skeletonTypeSpeedList.Clear();
        for (int i = 0; i < skeletonType.Length; i++) {
            skeletonTypePosList.Add(skeletonType[i], Extend.GetSkeletonPos(data, skeletonType[i]));
            skeletonTypeRotList.Add(skeletonType[i], Extend.GetSkeletonRot(data, skeletonType[i]));
            skeletonTypeSpeedList.Add(skeletonType[i], Extend.GetSkeletonSpeed(data, skeletonType[i]));
        }

    }

    /// <summary>
    /// Places the wire-frame head box at the Idle frame, or at frame 0 without an Idle peak. When
    /// hitDatas is empty the indexing throws, and the swallowing catch leaves the pose as it was.
    /// </summary>
    public void SetHeadTransparentCube()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        // The reference length is the current user's head, and the compared length switches by
        // page. The box only grows: 22 against 20 gives 1.1 and a scale of (0.22, 0.242, 0.242),
        // while a ratio below 1 keeps the base size.
        float currentHeadLength = 0;//当前用户的头长
        float standardHeadLength = 0;//男子标准头长

        currentHeadLength = Client.Utils.Singleton<DataManager>.Instance.CurrentUser.bodyInfo.head;
        standardHeadLength = currentHeadLength;

        if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
        {
            if (Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser != null)
            {
                currentHeadLength = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser.bodyInfo.head;
            }
        }
        else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
        {
            if (currentHitConfigData != null)
            {
                currentHeadLength = currentHitConfigData.userInfo.bodyInfo.head;
            }
        }

        MeshRenderer cubeMaterial = null;
        cubeMaterial = HeadCubeTransparent.gameObject.GetComponentInChildren<MeshRenderer>(true);
        // On each call, the material's shader is replaced with the one loaded from Resources at
        // this path.
        cubeMaterial.materials[0].shader = Resources.Load<Shader>("Pad/FreezeAavatar/myWireFrame");

        float scaleValue = currentHeadLength / standardHeadLength;
        // Parenting to bone 15 lets the local offset and rotation be set in that bone's frame.
        // SetParent then moves the box back under this object while keeping its world pose, so it
        // stays where the head was at that frame.
        HeadCubeTransparent.transform.SetParent(skeletonList[15].transform);
        HeadCubeTransparent.transform.localScale = new Vector3(0.2f, 0.22f, 0.22f) * (scaleValue > 1 ? scaleValue : 1);
        HeadCubeTransparent.transform.localPosition = new Vector3(0, 0.052f, 0);
        HeadCubeTransparent.transform.localEulerAngles = Vector3.zero;
        HeadCubeTransparent.transform.SetParent(gameObject.transform);
    }

    /// <summary>
    /// Same sizing as SetHeadTransparentCube, but it poses no frame and does not change the shader.
    /// The box stays under bone 15, so it follows the head during playback.
    /// </summary>
    void SetHeadTransparentCube_Reset()
    {
        float currentHeadLength = 0;//当前用户的头长
        float standardHeadLength = 0;//男子标准头长

        currentHeadLength = Client.Utils.Singleton<DataManager>.Instance.CurrentUser.bodyInfo.head;
        standardHeadLength = currentHeadLength;

        if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
        {
            if (Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser != null)
            {
                currentHeadLength = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser.bodyInfo.head;
            }
        }
        else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
        {
            if (currentHitConfigData != null)
            {
                currentHeadLength = currentHitConfigData.userInfo.bodyInfo.head;
            }
        }

        float scaleValue = currentHeadLength / standardHeadLength;
        HeadCubeTransparent.transform.SetParent(skeletonList[15].transform);
        HeadCubeTransparent.transform.localScale = new Vector3(0.2f, 0.22f, 0.22f) * (scaleValue > 1 ? scaleValue : 1);
        HeadCubeTransparent.transform.localPosition = new Vector3(0, 0.052f, 0);
        HeadCubeTransparent.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Each plane method poses the model at the Idle frame. The turned-shoulder method runs last
    /// and leaves the model on frame 0.
    /// </summary>
    public void SetBodyPlanesTransform()
    {
        SetTushPlaneTransparent();
        SetShaftPlaneTransparent();
        SetElbowPlaneTransparent();
        SetSquaredShoulderPlaneTransparent();
        SetTurnedShoulderPlaneTransparent();
    }

    /// <summary>
    /// Finds the point on the hip renderer's world bounds closest to a spot 5 units toward -z from
    /// the hip. It then stands a thin 2 by 3 plane there, with its centre height set to half its y
    /// scale, 1.5.
    /// </summary>
    public void SetTushPlaneTransparent()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        Renderer _rance = HipModel.GetComponent<Renderer>();
        Bounds bound = _rance.bounds;
        Vector3 closestPoint = bound.ClosestPoint(HipModel.transform.position + 5 * Vector3.back);
        TushPlaneTransparent.transform.localScale = new Vector3(2,3, 0.01f);
        TushPlaneTransparent.transform.position = new Vector3(closestPoint.x,TushPlaneTransparent.transform.localScale.y/2, closestPoint.z);
    }

    /// <summary>
    /// Places the shaft plane at the hand chosen by the grip flag and aims it along the club.
    /// </summary>
    public void SetShaftPlaneTransparent()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        Vector3 handWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            handWorldPosition = GetSkeleton(SkeletonType.LeftHand).position;
        }
        else {
            handWorldPosition = GetSkeleton(SkeletonType.RightHand).position;
        }
        // The club end is the hand plus the club's down axis times clubLength times 0.0254;
        // clubLength 40 puts it 1.016 units from the hand.
        Vector3 clubwand = handWorldPosition + (GetSkeleton(SkeletonType.Club).rotation * Vector3.down).normalized * CurrentSwingUserInfo.bagInfo.GetCurrentClub().clubLength * 0.0254f;
        Vector3 shaft = (clubwand - handWorldPosition).normalized;
        ShaftPlaneTransparent.transform.position = handWorldPosition;
        // The x component is dropped before turning forward onto the direction, so the plane only
        // tilts about the x axis: a shaft of (0.3, -0.6, 0.8) is treated as (0, -0.6, 0.8).
        ShaftPlaneTransparent.transform.rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(0, shaft.y, shaft.z));
        ShaftPlaneTransparent.transform.localScale = new Vector3(2, 0.01f, 3);
    }

    /// <summary>
    /// Works like the shaft plane, but the plane sits at the forearm bone, is aimed from there to
    /// the club end, and is 3.5 long.
    /// </summary>
    public void SetElbowPlaneTransparent()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        Vector3 handWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            handWorldPosition = GetSkeleton(SkeletonType.LeftHand).position;
        }
        else
        {
            handWorldPosition = GetSkeleton(SkeletonType.RightHand).position;
        }
        Vector3 forearmWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            forearmWorldPosition = GetSkeleton(SkeletonType.LeftForeArm).position;
        }
        else
        {
            forearmWorldPosition = GetSkeleton(SkeletonType.RightForeArm).position;
        }
        Vector3 clubwand = handWorldPosition + (GetSkeleton(SkeletonType.Club).rotation * Vector3.down).normalized * CurrentSwingUserInfo.bagInfo.GetCurrentClub().clubLength * 0.0254f;
        Vector3 elbow = (clubwand - forearmWorldPosition).normalized;
        ElbowPlaneTransparent.transform.position = forearmWorldPosition;
        ElbowPlaneTransparent.transform.rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(0, elbow.y, elbow.z));
        ElbowPlaneTransparent.transform.localScale = new Vector3(2, 0.01f, 3.5f);
    }

    /// <summary>
    /// Placed at the arm bone picked by the grip flag and aimed at the club end, both taken at the
    /// Idle pose.
    /// </summary>
    public void SetSquaredShoulderPlaneTransparent()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        Vector3 handWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            handWorldPosition = GetSkeleton(SkeletonType.LeftHand).position;
        }
        else
        {
            handWorldPosition = GetSkeleton(SkeletonType.RightHand).position;
        }
        Vector3 shoulderWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            shoulderWorldPosition = GetSkeleton(SkeletonType.LeftArm).position;
        }
        else
        {
            shoulderWorldPosition = GetSkeleton(SkeletonType.RightArm).position;
        }
        Vector3 clubwand = handWorldPosition + (GetSkeleton(SkeletonType.Club).rotation * Vector3.down).normalized * CurrentSwingUserInfo.bagInfo.GetCurrentClub().clubLength * 0.0254f;
        Vector3 shoulderBack = (clubwand - shoulderWorldPosition).normalized;
        SquaredShoulderPlaneTransparent.transform.position = shoulderWorldPosition;
        SquaredShoulderPlaneTransparent.transform.rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(0, shoulderBack.y, shoulderBack.z));
        SquaredShoulderPlaneTransparent.transform.localScale = new Vector3(2, 0.01f, 4f);
    }

    /// <summary>
    /// The club end is measured at the Idle pose. The model is then moved to the ClubHeightMax
    /// frame, if that peak exists, before the shoulder is read, so the plane joins the shoulder at
    /// that frame to the club end at address.
    /// </summary>
    public void SetTurnedShoulderPlaneTransparent()
    {
        int index = 0;
        if (HitStates.ContainsKey(HitState.Idle))
        {
            index = HitStates[HitState.Idle];
        }
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }
        Vector3 handWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            handWorldPosition = GetSkeleton(SkeletonType.LeftHand).position;
        }
        else
        {
            handWorldPosition = GetSkeleton(SkeletonType.RightHand).position;
        }
        Vector3 clubwand = handWorldPosition + (GetSkeleton(SkeletonType.Club).rotation * Vector3.down).normalized * CurrentSwingUserInfo.bagInfo.GetCurrentClub().clubLength * 0.0254f;


        // 获取该项数据的索引
        if (HitStates.ContainsKey(HitState.ClubHeightMax))
        {
            index = HitStates[HitState.ClubHeightMax];
        }
        // 根据索引获取不同时间点下的对象数据
        try
        {
            if (hitDatas[index] != null)
            {
                Play(hitDatas[index]);
            }
        }
        catch (Exception) { }

        Vector3 shoulderWorldPosition = Vector3.zero;
        if (!CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
        {
            shoulderWorldPosition = GetSkeleton(SkeletonType.LeftArm).position;
        }
        else
        {
            shoulderWorldPosition = GetSkeleton(SkeletonType.RightArm).position;
        }
        Vector3 shaft = (clubwand - shoulderWorldPosition).normalized;
        TurnedShoulderPlaneTransparent.transform.position = shoulderWorldPosition;
        TurnedShoulderPlaneTransparent.transform.rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(0, shaft.y, shaft.z));
        TurnedShoulderPlaneTransparent.transform.localScale = new Vector3(2, 0.01f, 4.5f);

        // Returns the model to the first frame when there is one.
        if (hitDatas.Count > 0 && hitDatas[0] != null)
        {
            Play(hitDatas[0]);
        }
    }

    /// <summary>
    /// Public counterpart of the private overload that reads hitDatas, e.g. after importHitDatas,
    /// which leaves the series as they were. A null list logs an error and keeps the old series.
    /// </summary>
    public void GetSkeletonTypePosAndRot()
    {
        List<HitData> data = hitDatas;
        if (data  == null)
        {
            Debug.LogError("GetSkeletonTypePosAndRot data is null");
            return;
        }
        skeletonTypePosList.Clear();
        skeletonTypeRotList.Clear();
        skeletonTypeSpeedList.Clear();
        for (int i = 0; i < skeletonType.Length; i++)
        {
            skeletonTypePosList.Add(skeletonType[i], Extend.GetSkeletonPos(data, skeletonType[i]));
            skeletonTypeRotList.Add(skeletonType[i], Extend.GetSkeletonRot(data, skeletonType[i]));
            skeletonTypeSpeedList.Add(skeletonType[i], Extend.GetSkeletonSpeed(data, skeletonType[i]));
        }
    }

    /// <summary>
    /// Poses frame i and sets the index without raising OnPlay; indices at or past the end are
    /// ignored.
    /// </summary>
    public void PlayFrame(int i) {
        if (hitDatas != null && hitDatas.Count > i) {
            Play(hitDatas[i]);
            PlayCurrentIndex = i;
        }
    }

    public Dictionary<SkeletonType, float[]> SkeletonTypeSpeedList
    {
        get
        {
            return skeletonTypeSpeedList;
        }
    }
    public Dictionary<SkeletonType, Vector3[]> SkeletonTypeRotList {
        get {
            return skeletonTypeRotList;
        }
    }
    public Dictionary<SkeletonType, Vector3[]> SkeletonTypePosList {
        get {
            return skeletonTypePosList;
        }
    }
    public bool IsLoop {
        get {
            return _isLoop;
        }
        set {
            _isLoop = value;
        }
    }
    bool _isLoop;

    /// <summary>
    /// Needs more than one frame in hitDatas, or a test buffer of more than one frame with hitDatas
    /// non-empty. A pause after the first frame resumes through Continue; otherwise the clip starts
    /// over from frame 0.
    /// </summary>
    public void Play() {
        if ((hitDatas != null && hitDatas.Count > 1) || testBufferDatas.Count > 1) {
            if (hitDatas == null || hitDatas.Count == 0) {
                return;
            }
            if (playerState == PlayerState.Pause && playCurrentIndex > 0) {
                Continue();
            } else {
                Play(HitDatas);
            }
        }
    }

    /// <summary>
    /// Returns the peak frame indices ordered by HitState value: {B: 300, A: 10}, with A before B,
    /// gives [10, 300].
    /// </summary>
    public int[] GetHitStateValues() {
        int length = hitStates.Count;
        List<int> valueArray = new List<int>();

        var objs = hitStates.OrderBy(objDic => objDic.Key);

        foreach (var kv in objs) {
            valueArray.Add(kv.Value);
        }

        return valueArray.ToArray();
    }

    /// <summary>
    /// Speed presets of 1, 1/2, 1/4 and 1/8 of normal.
    /// </summary>
    public void Speed1() {
        SetSpeed(1);
    }
    public void Speed2() {
        SetSpeed(0.5f);
    }
    public void Speed4() {
        SetSpeed(0.25f);
    }
    public void Speed8() {
        SetSpeed(0.125f);
    }

    /// <summary>
    /// Rebases the clock at the current frame so the new speed applies from here on. At frame 200,
    /// the next index is 200 plus the frames elapsed at the new speed, with no jump.
    /// </summary>
    public void SetSpeed(float value) {
        setSpeedPlayCurrentIndex = playCurrentIndex;
        playStartTime = Time.realtimeSinceStartup;
        Base.It.PlaySpeed = value;
    }


    /// <summary>
    /// Bounds-checked single-frame pose. When OnPlay is set, it records PlayIndexCache and raises
    /// OnPlay, and it builds the club path when none exists yet.
    /// </summary>
    public void PlayInOneFarme(int index) {
        if (hitDatas.Count > index && index >= 0) {
            Play(hitDatas[index]);
            if (OnPlay != null) {
                PlayIndexCache = index;
                OnPlay(this, index);
            }
            if (clubPathIndexList.Count == 0) {
                GetClubPath();
            }
            PlayCurrentIndex = index;
        }
    }

    public void PlaySingleData(HitData data) {
        Play(data);
    }

    /// <summary>
    /// PlayCallBack receives the frame index just posed; PlayStopCallBack fires when playback runs
    /// past the end.
    /// </summary>
    public delegate void PlayCallBack(People people, int pragress);
    public delegate void PlayStopCallBack(People _people);
    public delegate void CallBack();
    public delegate void OnBlankHitDataReceivedHandle(PNHitData data);
    public delegate void OnSwingHitdataReceivedHandle(PNHitData data);
    public delegate void OnTestHitdataReceivedHandle(PNHitData data);

    public PlayCallBack OnPlay;
    public PlayStopCallBack OnStop;

    public CallBack OnSwingFinished;

    /// <summary>
    /// Computed fresh from hitDatas instead of the cached series, so it reflects the current list
    /// even before the series are rebuilt.
    /// </summary>
    public Vector3[] GetPathData(SkeletonType type) {
        return (Vector3[])Extend.GetSkeletonPos(hitDatas, type);
    }

    /// <summary>
    /// Rebases the clock like SetSpeed before changing the extra factor.
    /// </summary>
    public void SetPlayOffsizeSpeed(float value) {
        setSpeedPlayCurrentIndex = playCurrentIndex;
        playStartTime = Time.realtimeSinceStartup;
        playoffsizeSpeed = value;
    }
    /// <summary>
    /// Turns elapsed real time into a frame index. With a base index of 100, 0.5 s elapsed, a base
    /// rate of 60, PlaySpeed 0.5, factor 1 and an InsertFrameCount of 2, i = 100 + floor(0.5 × 60 ×
    /// 0.5 × 1 × 2) = 130.
    /// </summary>
    void PlayInFrame() {
        if (playerState == PlayerState.Play) {
            if (playoffsizeSpeed <= 0.01) {
                playoffsizeSpeed = 1;
            }
            
            int i = setSpeedPlayCurrentIndex + Mathf.FloorToInt((Time.realtimeSinceStartup - playStartTime) * Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.PlaySpeed * playoffsizeSpeed * Base.It.InsertFrameCount);
            if (i > -1 && i < hitDatas.Count) {
                // A frame is posed only when the index moves, so several Updates within one
                // frame's time do nothing.
                if (i != playCurrentIndex) {
                    Play(hitDatas[i]);
                    if (OnPlay != null) {
                        PlayIndexCache = i;
                        OnPlay(this, i);
                    }
                    updataClubPathTime = Time.realtimeSinceStartup;

                    PlayCurrentIndex = i;
                }
            } else {
                // Past the end, or below zero, the last frame is shown and playback finishes. The
                // state becomes ReadyToPlay, the play button resets, the clock and factor reset,
                // PlayEnd is announced and OnStop is raised.
                PlayCurrentIndex = hitDatas.Count - 1;
                Play(hitDatas[playCurrentIndex]);
                if (OnPlay != null) {
                    PlayIndexCache = playCurrentIndex;
                    OnPlay(this, playCurrentIndex);
                }
                isPlayInFrame = false;
                playerState = PlayerState.ReadyToPlay;
                MonoSingleton<MainUIContext>.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.Play;
                playStartTime = Time.realtimeSinceStartup;
                setSpeedPlayCurrentIndex = 0;
                pauseStartTime = 0;
                pauseTime = 0;
                playoffsizeSpeed = 1;
                PlayerTimePoint = PlayTimePoint.PlayEnd;
                if (OnStop != null) {
                    OnStop(this);
                }
            }
        } else {
            // While not playing, playStartTime follows the clock so the elapsed time stays fixed.
            // Paused at 10.0 with playStartTime 8.0, at 13.0 it becomes 8.0 + 3.0 = 11.0, and
            // elapsed is still 2.0. With no pause recorded both values are 0, so elapsed stays 0.
            playStartTime = pauseStartTime + (Time.realtimeSinceStartup - pauseTime);
        }
    }

    /// <summary>
    /// 初始化播放
    /// </summary>
    void InitPlay() {
        // Resets the club path, the clock, the speed factor and the index to frame 0, without
        // changing playerState.
        ClearClubData();
        playStartTime = Time.realtimeSinceStartup;
        setSpeedPlayCurrentIndex = 0;
        pauseStartTime = 0;
        pauseTime = 0;
        PlayCurrentIndex = 0;
        playoffsizeSpeed = 1;
    }

    /// <summary>
    /// Poses the model from one frame. The slot index from BVHSkeleton.SkeletonKey[i] is used for
    /// both the transform and the data entry, and the values are applied as world rotation and
    /// position.
    /// </summary>
    private void Play(HitData data) {
        for (int i =0;i< data.skeletonsData.Length;i++) {
            int index = BVHSkeleton.SkeletonKey[i];
            if (skeletonList[index].transform != null) {
                skeletonList[index].transform.eulerAngles = data.skeletonsData[index].rotation;
                skeletonList[index].transform.position = data.skeletonsData[index].position;
            }
        }


        if ((ClientConfig.modelType == EnumModelType.FullBody && CurrentSwingClubData == null) || (CurrentSwingClubData != null && CurrentSwingClubData.modelType == EnumModelType.FullBody)) {
            // A zero mass centre leaves the marker where the previous frame put it.
            if (data.massCenter != Vector3.zero) {
                massCenterObj.gameObject.SetActive(true);
                massCenterObj.transform.position = data.massCenter;
            }
        }
        else {
            massCenterObj.gameObject.SetActive(false);
        }

        MotionHandFromGraph(data.totalIndex);
        MotionHand(data);

        // IK adjustment applies only to Swing data outside the Test state, not to the
        // KinematicSequence model, and only when the config enables it.
        bool isAdjustHitData = true;
        if (MonoSingleton<PeopleMag>.Instance.SystemState == SystemState.Test ||
           MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Swing ||
           (currentSwingClubData != null && currentSwingClubData.modelType == EnumModelType.KinematicSequence) // KC模型不利用ik系统
           ) {
            isAdjustHitData = false;
        }
        if (Base.It.ConfigData.enableAdjustSwingData && isAdjustHitData)
        {
            //调整手臂数据，有播放卡顿现象，故偶尔调整（后续可考虑调整优化）
            if (!MonoSingleton<PeopleMag>.Instance.updateHitDataWhenIk)
            {
                // With updateHitDataWhenIk off, adjustIKSwingData gets a clone rather than data
                // itself; with it on, data is passed directly.
                HitData clonedHitData = data.clone();
                if (null != clonedHitData && null != skeletonList)
                {
                    SwingHitDataQueue.adjustIKSwingData(clonedHitData, currentSwingUserInfo, skeletonList);
                }
            }
            else
            {
                if (null != data && null != skeletonList)
                {
                    SwingHitDataQueue.adjustIKSwingData(data, currentSwingUserInfo, skeletonList);
                }
            }
        }
        // Set last, so listeners see the frame after posing and adjustment.
        CurrentHitData = data;
    }

    /// <summary>
    /// Drives the lead-hand model from the loaded swing's stored hand angles at this frame index;
    /// only the main instance in Swing mode does this. The grip flag defaults to true without a
    /// loaded swing, and a false flag mirrors the four hand transforms with a y scale of -1.
    /// Without a loaded swing, all three angles are 0.
    /// </summary>
    private void MotionHandFromGraph(int index) {
        if (!IsMain) {
            return;
        }
        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Swing) {
            return;
        }
        bool grasp_ClubeStyle = true;
        if (currentSwingClubData != null) {
            grasp_ClubeStyle = currentSwingClubData.userInfo.userBaseInfo.grasp_ClubeStyle;
        }
        Vector3 scale = grasp_ClubeStyle? Vector3.one  : new Vector3(1, -1, 1);
        this.simpleHand.localScale = scale;
        this.simpleHandSupionation.localScale = scale;
        this.simpleHandFlexion.localScale = scale;
        this.simpleHandRadialDeviation.localScale = scale;
        float x=0, y=0, z=0;
        if (currentSwingClubData != null) {
            x= currentSwingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadHandRotationX)[index];
            y= currentSwingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadHandRotationY)[index];
            z= currentSwingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadHandRotationZ)[index];
        }
        // A true grip uses (-x, -y, z) and the other grip uses (x, -y, -z); each axis part also
        // goes to its own People3DHand.
        if (grasp_ClubeStyle) {
            this.simpleHand.localEulerAngles = new Vector3(-x, -y, z);

            this.simpleHandSupionation.localEulerAngles = new Vector3(-x, 0, 0);
            this.simpleHandSupionation.gameObject.GetComponent<People3DHand>().setRadialDeviation(-x, true);
            this.simpleHandFlexion.localEulerAngles = new Vector3(0, 0, z);
            this.simpleHandFlexion.gameObject.GetComponent<People3DHand>().setRadialDeviation(z, true);
            this.simpleHandRadialDeviation.localEulerAngles = new Vector3(0, -y, 0);
            this.simpleHandRadialDeviation.gameObject.GetComponent<People3DHand>().setRadialDeviation(-y, true);
        }
        else {
            this.simpleHand.localEulerAngles = new Vector3(x, -y, -z);
            this.simpleHandSupionation.localEulerAngles = new Vector3(x, 0, 0);
            this.simpleHandSupionation.gameObject.GetComponent<People3DHand>().setRadialDeviation(x, false);
            this.simpleHandFlexion.localEulerAngles = new Vector3(0, 0, -z);
            this.simpleHandFlexion.gameObject.GetComponent<People3DHand>().setRadialDeviation(-z, false);
            this.simpleHandRadialDeviation.localEulerAngles = new Vector3(0, -y, 0);
            this.simpleHandRadialDeviation.gameObject.GetComponent<People3DHand>().setRadialDeviation(-y, true);
        }
    }

    /// <summary>
    /// Runs only when the camera shows the hand. After MotionEngine.GetHandAndClubInfo, the club's
    /// local x becomes MotionEngine's clubUpThrowAngle and its z becomes 115, while y is kept.
    /// </summary>
    private void MotionHand(HitData data) {
        if (MonoSingleton<CameraMag>.Instance.ShowBodyType != ShowBodyEnum.Hand) {
            return;
        }
        // 此处控制修改，手和顶端的夹角只控制一个方向(俯仰角)上（向下为负，向上为正）的变化。
        if (MotionEngine.Instance != null) {
            Vector3 finalRightHandRotation;
            SkeletonType finalRightHandSkeletonType = SkeletonType.RightHand;
            if (CurrentSwingUserInfo != null && !CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle) {
                finalRightHandSkeletonType = SkeletonType.LeftHand;
            }
            Transform finalRightHandTransform = GetSkeleton(finalRightHandSkeletonType);
            Transform clubTransform = GetSkeleton(SkeletonType.Club);

            if (finalRightHandTransform != null && clubTransform != null) {
                // 使用局部方式赋值时，必须确保变化前的层级关系的数据是正确的。
                finalRightHandRotation = finalRightHandTransform.localEulerAngles;
                MotionEngine.Instance.GetHandAndClubInfo(ref finalRightHandRotation, clubTransform.rotation);
            }

            if (CurrentSwingUserInfo != null && CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle) {
                clubTransform.localEulerAngles = new Vector3(MotionEngine.Instance.clubUpThrowAngle, clubTransform.localEulerAngles.y, 115);
            } else {
                clubTransform.localEulerAngles = new Vector3(MotionEngine.Instance.clubUpThrowAngle, clubTransform.localEulerAngles.y, 115);
            }
        }
    }

    #region implement

    /// <summary>
    /// Starts a Swing or Blank recording. Assigning the user through the property also copies the
    /// grip flag into swingBufferDatas, and in Swing mode the club and gripping hands are set up
    /// before the skeleton is scaled. Each += below adds one more handler call, so each start needs
    /// a StopRecording or a clear to remove it.
    /// </summary>
    public void StartRecording() {
        impactClubLocalRotation = Vector3.zero;
        CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing) {
            RefreshClubHandPositionAndType();
            SetGraspClubHandRotation(true);
        }
        RefreshSkeletonScale();
        playerState = PlayerState.Recording;


        PlayerTimePoint = PlayTimePoint.StartRecord;

        Debug.Log("--------StartRecording------------" + Time.time);
        if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing) {
            swingBufferDatas.Clear();
            OnSwingHitdataReceived += SwingHitDataReceived;

            // The missed-swing timer and the buffered-data wait both start here. A P10 frame
            // reaches StopRecording, which cancels the timer.
            recordWaitTimekey = TimeCallManager.GetInstance().addTimeCall(WAIT_FOR_MISS_SWING_MAXTIME, OnSwingWaitEnd, null);

            Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true);
            MonoSingleton<SenserManager>.Instance.WaitForFullBufferedData(WAIT_FOR_FULL_SWING_DATA_TIME_AFTER_START);
        } else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank) {
            blankBufferDatas.Clear();
            OnBlankHitdataReceived += BlankHitDataReceived;
            // Blank recordings stop by themselves after BLANK_RECORD_MAXTIME seconds.
            Invoke("StopRecording", BLANK_RECORD_MAXTIME);
        }
    }

    /// <summary>
    /// Starts a Screens test recording. The test buffer and the discard count are reset by the
    /// clear methods, not here, and the hands are left open.
    /// </summary>
    public void StartTestRecording() {
        impactClubLocalRotation = Vector3.zero;
        CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
        RefreshSkeletonScale();
        SetGraspClubHandRotation(false);
        OnTestHitdataReceived += TestHitDataReceived;
        playerState = PlayerState.Recording;
    }

    /// <summary>
    /// Step changes go through the property, which broadcasts; the value is not bounded here.
    /// </summary>
    public void StartNextScreenRecord() {
        CurrentTestStep++;
    }
    public void StartPreviousScreenRecord() {
        CurrentTestStep--;
    }
    /// <summary>
    /// Moving to the next step for playback also restores the initial state and returns to frame 0.
    /// </summary>
    public void StartNextScreenPlay() {
        CurrentTestStep++;
        playerState = initPlayerState;
        PlayCurrentIndex = 0;
    }

    public void StartPreviousScreenPlay() {
        CurrentTestStep--;
    }

    /// <summary>
    /// P4 restarts the buffered-data wait with the shorter limit of 7. P10 ends the recording and
    /// then raises OnSwingFinished. Any other result just keeps buffering.
    /// </summary>
    public void SwingHitDataReceived(PNHitData hitData) {
        PNHitDataEnqueueResult status = swingBufferDatas.EnqueueHitData(hitData);

        if (status == PNHitDataEnqueueResult.P4) {
            MonoSingleton<SenserManager>.Instance.WaitForFullBufferedData(WAIT_FOR_FULL_SWING_DATA_TIME_AFTER_P4);
        } else if (status == PNHitDataEnqueueResult.P10) {
            StopRecording();
            if (OnSwingFinished != null) {
                OnSwingFinished();
            }
        }
    }

    public void TestHitDataReceived(PNHitData hitData) {
        if (playerState != PlayerState.Recording) {
            return;
        }

        testRealReceivedCount++;

        if (testRealReceivedCount <= testBufferDiscardCount) {
            return;
        }

        testBufferDatas.Enqueue(hitData.hitData);

        // The first kept frame resets the five-frame window. Once the window reaches five, the
        // oldest frame is taken out, so from the fifth kept frame on, testLastFiveHitData is the
        // frame four places back (f1 at f5, f2 at f6).
        if (testBufferDatas.Count == 1) {
            testBufferDiscardList.Clear();
        }
        testBufferDiscardList.Enqueue(hitData.hitData);

        if (testBufferDiscardList.Count >= 5) {
            testLastFiveHitData = testBufferDiscardList.Dequeue();
        }

        LastHitData = CurrentHitData;

        int step = currentTestStep;

        // Each gauge of the current step is measured on this frame, so currentTestGaugeData and
        // that step must exist.
        if (currentTestGaugeData.stepList[step].gaugeList.Count > 0)
        {
            for (int i = 0; i < currentTestGaugeData.stepList[step].gaugeList.Count; i++)
            {
                TestGaugeObject testObj = currentTestGaugeData.stepList[step].gaugeList[i];
                MT_Data_TestGaugeIndex target_Data = TableManager.Instance.TableTestGaugeIndex.GetElement(testObj.gaugeID);
                float areaValue = TestCalculate.GetTestGauge(testObj.gaugeType, hitData.hitData, currentSwingUserInfo);

                //头部转动量左负右正
                //髋部转动量右正左负
                //骨盆转动量左正右负
                //膝盖部转动量右负左正

                if (testBufferDatas.Count == 1)
                {
                    // On the first kept frame, the value becomes the gauge's start value, the
                    // window frame is dropped and all rotation trackers reset. This repeats for
                    // each gauge on that frame.
                    testObj.startValue = areaValue;
                    //数据初始化
                    testLastFiveHitData = null;
                    lastHeadTurnValue = 0;
                    headTurnLimValue = 0;
                    lastHipTurnValue = 0;
                    hipTurnLimValue = 0;
                    lastPelvisTurnValue = 0;
                    pelvisTurnLimValue = 0;
                    lastKneesTurn = 0;
                    kneesTurnLimValue = 0;
                }
                else if (target_Data.ID == 1)
                {
                    // Gauge IDs 1 to 4 pass through GetBoneRotationY with their own tracker pair,
                    // which may change the value used below.
                    areaValue = TestCalculate.GetBoneRotationY(areaValue, ref lastHeadTurnValue, ref headTurnLimValue);
                }
                else if (target_Data.ID == 2)
                {
                    areaValue = TestCalculate.GetBoneRotationY(areaValue, ref lastHipTurnValue, ref hipTurnLimValue);
                }
                else if (target_Data.ID == 3)
                {
                    areaValue = TestCalculate.GetBoneRotationY(areaValue, ref lastPelvisTurnValue, ref pelvisTurnLimValue);
                }
                else if (target_Data.ID == 4)
                {
                    areaValue = TestCalculate.GetBoneRotationY(areaValue, ref lastKneesTurn, ref kneesTurnLimValue);
                }

                // Type 110 gauges look for an impact: bone 10's angular speed now minus its speed
                // four frames back, converted to degrees. If that exceeds
                // testHipSpeedImpactThreshold while curValue is still 0, the test stops through
                // PeopleMag and the absolute value is saved. These gauges skip the left/right
                // extremes.
                if (target_Data.Type == 110)
                {

                    if (testLastFiveHitData != null)
                    {
                        float curSpeed = hitData.hitData.skeletonsData[10].angleSpeed.magnitude * Mathf.Rad2Deg -
                   testLastFiveHitData.skeletonsData[10].angleSpeed.magnitude * Mathf.Rad2Deg;
                        if (curSpeed > Base.It.ConfigData.testHipSpeedImpactThreshold
                            && testObj.curValue == 0)
                        {
                            MonoSingleton<PeopleMag>.Instance.StopTestRecord();
                            testObj.curValue = Mathf.Abs(areaValue);
                        }
                    }
                    testObj.tempCalValue = Mathf.Abs(areaValue);
                    continue;
                }


                // Other gauges keep running extremes: negative values lower leftValue and the rest
                // raise rightValue, so -12 then -8 leave leftValue at -12.
                if (areaValue < 0)
                {
                    if (areaValue < testObj.leftValue)
                    {
                        testObj.leftValue = areaValue;
                    }
                }
                else
                {
                    if (areaValue > testObj.rightValue)
                    {
                        testObj.rightValue = areaValue;
                    }
                }
                testObj.tempCalValue = areaValue;
            }
        }
    }

    /// <summary>
    /// Buffers every frame while subscribed, with no state check.
    /// </summary>
    public void BlankHitDataReceived(PNHitData hitData) {
        blankBufferDatas.Enqueue(hitData.hitData);
    }

    #region swing状态
    /// <summary>
    /// Pausing before playback has passed frame 0 does nothing. Otherwise it stores the pause
    /// moment and the clock start for PlayInFrame.
    /// </summary>
    public void Pause() {
        if (playCurrentIndex > 0) {
            playerState = PlayerState.Pause;
            pauseTime = Time.realtimeSinceStartup;
            pauseStartTime = playStartTime;
        }
    }
    /// <summary>
    /// Pauses and rebases at the current frame at once: playStartTime, pauseTime and pauseStartTime
    /// all become now, so after Continue the index resumes from the current frame with zero
    /// elapsed.
    /// </summary>
    public void SignPauseTime() {
        if (playCurrentIndex > 0) {
            playerState = PlayerState.Pause;
            setSpeedPlayCurrentIndex = playCurrentIndex;
            playStartTime = Time.realtimeSinceStartup;
            pauseTime = Time.realtimeSinceStartup;
            pauseStartTime = playStartTime;
        }
    }
    /// <summary>
    /// Only the state changes. PlayInFrame kept moving playStartTime during the pause, so the
    /// elapsed time picks up where it stopped.
    /// </summary>
    public void Continue() {
        playerState = PlayerState.Play;
    }
    public bool IsCanPlay() {
        if (HitDatas != null && HitDatas.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when all three buffers are small: fewer than 10 swing frames, 50 test frames and
    /// 10 loaded frames. In that case they are emptied, so 9, 0 and 5 frames give true and empty
    /// buffers; larger buffers are kept and false is returned.
    /// </summary>
    public bool IsCanRecording() {
        bool isLower = swingBufferDatas.Count < 10 && testBufferDatas.Count < 50 && hitDatas.Count < 10;
        if (isLower)
        {
            swingBufferDatas.Clear();
            testBufferDatas.Clear();
            hitDatas.Clear();
        }
        return isLower;
    }

    #endregion


    /// <summary>
    /// true shows the club for the current club type, using the same index mapping as SetClub;
    /// false hides the whole clubObjs set. Either way, the chosen club's angles follow the grip. A
    /// null user logs an error and returns, and nothing happens without currentClubObj.
    /// </summary>
    public void ShowClub(bool isShow) {

        UserInfo userInfo = CurrentSwingUserInfo;

        if (userInfo == null) {
            MonoSingleton<LogManager>.Instance.error(" UserInfo is null RefreshClubHandPositionAndType");
            return;
        }

        Transform _clubObj = currentClubObj;
        if (_clubObj != null) {

            #region  摆正球杆的统一类型是右杆
            bool grasp_ClubeStyle = userInfo.userBaseInfo.grasp_ClubeStyle;
            ClubInfo _clubInfo = userInfo.bagInfo.GetCurrentClub();
            Transform trans = null;
            int index = 0;
            if (_clubInfo.type == EnumClub.Iron) {
                index = 0;
            } else if (_clubInfo.type == EnumClub.Wood) {
                index = 1;
            } else if (_clubInfo.type == EnumClub.Wedge) {
                index = 2;
            } else if (_clubInfo.type == EnumClub.Hybrid) {
                index = 3;
            }
            trans = clubObjs[index];
            if (trans != null) {
                trans.gameObject.SetActive(isShow);
                if (!isShow) {
                    for (int i = 0; i < clubObjs.Length; i++) {
                        clubObjs[i].gameObject.SetActive(false);
                    }
                }

                if (grasp_ClubeStyle) {
                    trans.localEulerAngles = new Vector3(-1, +1, -1);
                } else {
                    trans.localEulerAngles = new Vector3(+1, +1, -1);
                }
            }

            #endregion
        }

    }
    #endregion

    /// <summary>
    /// true sets every found hand to Grip and false sets it to Init; _playerHandArray comes from
    /// Start.
    /// </summary>
    public void SetGraspClubHandRotation(bool isfalg) {

        foreach (PlayerHand _playerHand in _playerHandArray) {
            if (isfalg) {
                _playerHand.SetJointEuler(HandMode.Grip);
            } else {
                _playerHand.SetJointEuler(HandMode.Init);
            }
        }
    }

    /// <summary>
    /// Reads the field, so a null current user throws here.
    /// </summary>
    public void RefreshSkeletonScale() {
        SkelectonScale.SetScale(this, currentSwingUserInfo.bodyInfo);
    }

    float updataClubPathTime = 0;

    /// <summary>
    /// GetClubPath state, kept between calls so a later call continues after the last recorded
    /// point; ClearClubData zeros it.
    /// </summary>
    Vector3 lastForword = Vector3.zero;
    float lastAngleCut = 0;
    int lastAngleIndex = 0;
    Vector3 lastClubPos = Vector3.zero;
    /// <summary>
    /// Scans from lastAngleIndex + 1, which is frame 1 after a clear. A frame is recorded when the
    /// club's down axis has turned more than Base.It.ClubPathAngle degrees from the last recorded
    /// direction, or the club has moved more than Base.It.ClubPathPos from the last recorded
    /// position. The distance test is skipped while that position is zero, and without a Club
    /// series nothing is scanned.
    /// </summary>
    public void GetClubPath() {
        for (int index = lastAngleIndex + 1; skeletonTypePosList.ContainsKey(SkeletonType.Club) && index >= 0 && index < skeletonTypePosList[SkeletonType.Club].Length; index++) {
            Vector3 cluPosition = skeletonTypePosList[SkeletonType.Club][index];
            Vector3 cluForword = Quaternion.Euler(skeletonTypeRotList[SkeletonType.Club][index]) * Vector3.down;
            float angle = Vector3.Angle(lastForword, cluForword);
            if (angle > Base.It.ClubPathAngle || (lastClubPos != Vector3.zero && Vector3.Distance(lastClubPos, cluPosition) > Base.It.ClubPathPos)) {
                lastAngleCut = angle - Base.It.ClubPathAngle;
                lastAngleIndex = index;
                clubPathIndexList.Add(index);
                lastForword = cluForword;
                lastClubPos = cluPosition;
            }
        }
    }

    /// <summary>
    /// Makes the next GetClubPath start from the beginning of the series.
    /// </summary>
    public void ClearClubData() {
        clubPathIndexList.Clear();
        lastForword = Vector3.zero;
        lastAngleCut = 0;
        lastAngleIndex = 0;
        lastClubPos = Vector3.zero;
    }

    /// <summary>
    /// Returns the lead-hand model to a neutral pose for the user being recorded.
    /// MotionHandFromGraph runs first with index -1 and may stop on its own checks; then the hand
    /// transforms get a y scale of 1 or -1 by grip, plus fixed angles. A missing hand transform
    /// ends the method before any of them change.
    /// </summary>
    public void RefeashLeadHand() {
        int index = -1;
        MotionHandFromGraph(index);
        UserInfo ui = Client.Utils.Singleton<DataManager>.Instance.CurrentApplyUser;
        if(ui!=null) {
            bool grasp_ClubeStyle = ui.userBaseInfo.grasp_ClubeStyle;
            Vector3 scale = Vector3.one;

            if (simpleHand == null) {
                return;
            }
            if (simpleHandSupionation == null) {
                return;
            }
            if (simpleHandFlexion == null) {
                return;
            }
            if (simpleHandRadialDeviation == null) {
                return;
            }

            scale = new Vector3(1, grasp_ClubeStyle ? 1 : -1, 1);
            this.simpleHand.localScale = scale;
            this.simpleHandSupionation.localScale = scale;
            this.simpleHandFlexion.localScale = scale;
            this.simpleHandRadialDeviation.localScale = scale;

            this.simpleHand.localEulerAngles = new Vector3(0, 90, 0);
            this.simpleHandSupionation.localEulerAngles = Vector3.zero;
            this.simpleHandSupionation.gameObject.GetComponent<People3DHand>().setRadialDeviation(0);
            this.simpleHandFlexion.localEulerAngles = Vector3.zero;
            this.simpleHandFlexion.gameObject.GetComponent<People3DHand>().setRadialDeviation(0);
            this.simpleHandRadialDeviation.localEulerAngles = new Vector3(0, 90, 0);
            this.simpleHandRadialDeviation.gameObject.GetComponent<People3DHand>().setRadialDeviation(0);
        }
    }

    /// <summary>
    /// Only the upper end is clamped: with 300 values, index 450 reads element 299. A swing must be
    /// loaded.
    /// </summary>
    public float GetStoreValue(HitDataCounterType type, int index) {
        if (index > currentSwingClubData.dataStore.GetCounterStore(type).Length - 1) {
            index = currentSwingClubData.dataStore.GetCounterStore(type).Length - 1;
        }
        return currentSwingClubData.dataStore.GetCounterStore(type)[index];
    }

    /// <summary>
    /// Reads at the playback index, clamped to the store's range, so index 320 in a 300-value store
    /// reads element 299.
    /// </summary>
    public float GetStoreValue(HitDataCounterType type) {
        // 在模型数据播放中数据中未存储数据
        int index = Mathf.Clamp(playCurrentIndex, 0, currentSwingClubData.dataStore.GetCounterStore(type).Length - 1);
        return currentSwingClubData.dataStore.GetCounterStore(type)[index];
    }

    /// <summary>
    /// Reinserts the entries ordered by frame index, so {B: 40, A: 10} is rebuilt as A then B.
    /// </summary>
    private void HitStateOrder() {
        var objs = (from objDic in hitStates orderby objDic.Value select objDic).ToList();

        hitStates.Clear();
        foreach (var kv in objs) {
            hitStates.Add(kv.Key, kv.Value);
        }
    }

    public Transform MassCenterObj {
        get {
            return massCenterObj;
        }
    }
    /// <summary>
    /// 人体节点
    /// </summary>
    public SkeletonType[] SkeletonTypes {
        get {
            return skeletonType;
        }
    }

    public Transform[] SkeletonList {
        get {
            return skeletonList;
        }
    }
    public Transform[] StealthSkeletonList {
        get {
            return stealthSkeletonList;
        }
    }

    /// <summary>
    /// Indexes skeletonList directly by type value. Unlike GetSkeleton, an out-of-range value
    /// throws, and a bone that was not found comes back null.
    /// </summary>
    public Transform GetSkeletonListByType(SkeletonType type) {
        return skeletonList[(int)type];
    }

    public Transform GetSkeleton(SkeletonType type) {
        if (skeletonTypeKeyList.ContainsKey(type)) {
            return skeletonTypeKeyList[type];
        }
        return null;
    }

    /// <summary>
    /// 按当前球杆信息设置球杆类型、位置与握杆方向
    /// </summary>
    public void RefreshClubHandPositionAndType() {
        // SetClub runs first to show the right club mesh. The club root, captured before that
        // call, is then moved to the left hand for a true grip flag and to the right hand
        // otherwise, and the shown club is mirrored with localScale (-1, 1, -1) or (1, 1, -1).
        // PlayerClub.SetScale, when the component is present, then receives the club info.
        UserInfo userInfo = CurrentSwingUserInfo;

        if (userInfo == null) {
            MonoSingleton<LogManager>.Instance.error(" UserInfo is null RefreshClubHandPositionAndType");
            return;
        }

        Transform _clubObj = currentClubObj;
        SetClub(userInfo.bagInfo.GetCurrentClub());
        if (_clubObj != null) {
            bool grasp_ClubeStyle = userInfo.userBaseInfo.grasp_ClubeStyle;
            ClubInfo _clubInfo = userInfo.bagInfo.GetCurrentClub();
            if (grasp_ClubeStyle) {
                Transform clubHandLeft = GetSkeleton(SkeletonType.LeftHand);
                _clubObj.position = (Vector3)clubHandLeft.position;
            } else {
                Transform clubHandRight = GetSkeleton(SkeletonType.RightHand);
                _clubObj.position = (Vector3)clubHandRight.position;
            }
            int index = 0;
            if (_clubInfo.type == EnumClub.Iron) {
                index = 0;
            } else if (_clubInfo.type == EnumClub.Wood) {
                index = 1;
            } else if (_clubInfo.type == EnumClub.Wedge) {
                index = 2;
            } else if (_clubInfo.type == EnumClub.Hybrid) {
                index = 3;
            }
            Transform trans = clubObjs[index];
            if (trans != null) {

                if (grasp_ClubeStyle) {
                    trans.localScale = new Vector3(-1, +1, -1);
                } else {
                    trans.localScale = new Vector3(+1, +1, -1);
                }

                PlayerClub _playerClub = trans.GetComponent<PlayerClub>();
                if (_playerClub != null) {
                    _playerClub.SetScale(_clubInfo);
                }
            }
        }
    }

    /// <summary>
    /// 初始化模型数据
    /// </summary>
    private void initSkeletonData() {
        // Runs once per instance. Club slot 21 takes the serialized currentClubObj, and every
        // other bone is searched by name under Parents. Found bones enter the lookup table and
        // have their start local pose saved for the clear methods; missing ones stay null. Bone 0
        // must be found, since its position seeds startMassCenterPosition.
        if (!flagInitSkeletonData) {
            skeletonList = new Transform[Base.It.SkeletonCount];
            skeletonType = new SkeletonType[Base.It.SkeletonCount];
            startLocalPosition = new Vector3[Base.It.SkeletonCount];
            startLocalRotation = new Vector3[Base.It.SkeletonCount];

            for (int i = 0; i < skeletonType.Length; i++) {
                SkeletonType enumValue = (SkeletonType)Enum.ToObject(typeof(SkeletonType), i);
                skeletonType[i] = enumValue;
                Transform skeletonObj = (21 == i) ? currentClubObj : GetSkeletonObject(skeletonName + skeletonType[i].ToString(), Parents);
                if (skeletonObj != null && skeletonList[i] == null) {
                    skeletonList[i] = skeletonObj;
                    skeletonTypeKeyList.Add(skeletonType[i], skeletonList[i].transform);
                    startLocalPosition[i] = skeletonList[i].transform.localPosition;
                    startLocalRotation[i] = skeletonList[i].transform.localEulerAngles;
                }

                if (i == 0) {
                    startMassCenterPosition = skeletonObj.position;
                }
            }
            flagInitSkeletonData = true;
        }
    }

    /// <summary>
    /// 3D模型动画的位置旋转数据
    /// </summary>
    private bool flagInitSkeletonData;

    private Vector3[] startLocalPosition;
    private Vector3[] startLocalRotation;
    private Vector3 startMassCenterPosition;

    /// <summary>
    /// Zeroed at each recording start and stop. A triggered buffered frame sets it from the club
    /// and hand rotations, and while it is non-zero it replaces the club's rotation in later
    /// buffered and plain frames.
    /// </summary>
    public Vector3 impactClubLocalRotation = Vector3.zero;

    /// <summary>
    /// Entry point for live frames on the main instance. It converts the frame to world data,
    /// replacing the frame's own array, poses the model when lastInUpdate is set, forwards the
    /// frame to the subscribed handlers and schedules setCurrentHitdata.
    /// </summary>
    public void PNHitDataReceived(PNHitData hitData, bool lastInUpdate) {
        if (!IsMain) {
            return;
        }

        Vector3 massCenterGlobalPosition = hitData.hitData.massCenter;


        PNHitData hitdata = hitData;
        SkeletonData[] datas = new SkeletonData[hitdata.hitData.skeletonsData.Length];

        // Every entry except the last goes through the memoized conversion; the last one, index
        // 21, is the club, handled by the flags below.
        for (int i = 0; i < hitdata.hitData.skeletonsData.Length-1; i++) {
            datas[i] = GetValue(datas, hitdata.hitData.skeletonsData, i);
        }
        //!!!最后一个为club
        int clubIndex = 21;

        // Triggered frames that are not impacts keep the raw club rotation instead of the computed
        // one.
        if (hitData.isTriggeredData && !hitData.isImpactData) {
            datas[clubIndex] = GetValue(datas, hitdata.hitData.skeletonsData, clubIndex);  
            datas[clubIndex].rotation = hitdata.hitData.skeletonsData[clubIndex].rotation;
            
        } else if (hitData.isBufferedData) {
            // Once an impact rotation is stored, it is written into the input frame before
            // conversion, so the club keeps that rotation relative to its parent.
            if (impactClubLocalRotation != Vector3.zero) {
                hitdata.hitData.skeletonsData[clubIndex].rotation = impactClubLocalRotation;
                datas[clubIndex] = GetValue(datas, hitdata.hitData.skeletonsData, clubIndex);
            } else {
                //动态计算杆身绕y轴本地欧拉角，严格要求存储Club之前的数据骨骼的所有骨骼长度都应不为0
                datas[clubIndex] = GetValue(datas, hitdata.hitData.skeletonsData, clubIndex);
                datas[clubIndex].rotation = hitdata.hitData.skeletonsData[clubIndex].rotation;

                if (hitData.isTriggeredData) {
                    /*如果获得击球数据，则存储该帧的杆身绕y轴本地欧拉角*/
                    SkeletonType finalHandType = SkeletonType.LeftHand;
                    if (CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle) {
                        finalHandType = SkeletonType.LeftHand;
                    } else {
                        finalHandType = SkeletonType.RightHand;
                    }
                    Quaternion finalHandQuaternion = Quaternion.Euler(datas[(int)finalHandType].rotation); //Hand是同一个类型的数据
                    Quaternion clubQuaternion = Quaternion.Euler(datas[clubIndex].rotation);
                    float length = 1 / Mathf.Sqrt(finalHandQuaternion.x * finalHandQuaternion.x + finalHandQuaternion.y * finalHandQuaternion.y + finalHandQuaternion.z * finalHandQuaternion.z);

                    // The stored value is the difference between the club and hand rotations,
                    // converted to Euler angles.
                    impactClubLocalRotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Difference(clubQuaternion, finalHandQuaternion));
                }
                else {
                    //从上一帧杆身停止瞬间保留绕该轴的本地欧拉角
                }
            }
        } else {
            if (impactClubLocalRotation != Vector3.zero) {
                hitdata.hitData.skeletonsData[clubIndex].rotation = impactClubLocalRotation;
                datas[clubIndex] = GetValue(datas, hitdata.hitData.skeletonsData, clubIndex);
            } else {
                datas[clubIndex] = GetValue(datas, hitdata.hitData.skeletonsData, clubIndex);
            }
        }

        //得到球头的速度 自动计算 通过角速度方向，杆长度计算
        if (Client.Utils.Singleton<zalroVex.Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle) {
            // Club speed is the gripping hand's speed (entry 14 or 10, by grip) plus the club's
            // angular speed times swingLength / 100. A hand speed of (1, 0, 0), an angular speed
            // of (0, 2, 0) and swingLength 100 give (1, 2, 0).
            datas[datas.Length - 1].speed = datas[14].speed + datas[datas.Length - 1].angleSpeed * Client.Utils.Singleton<zalroVex.Data.DataManager>.Instance.CurrentClubInfo.swingLength / 100;
        } else {
            datas[datas.Length - 1].speed = datas[10].speed + datas[datas.Length - 1].angleSpeed * Client.Utils.Singleton<zalroVex.Data.DataManager>.Instance.CurrentClubInfo.swingLength / 100;
        }

        // From here the frame carries world data, which is what the handlers and buffers receive.
        hitData.hitData.skeletonsData = datas;

        // Posing errors are swallowed, so forwarding to the handlers still happens.
        if (lastInUpdate) {
            try {
                PlayRealtimeHitData(hitData);
            } catch (Exception e) { }
        }

        if (OnSwingHitdataReceived != null && People.MainPeople.playerState == PlayerState.Recording) {
            OnSwingHitdataReceived(hitData);
        }

        if (OnTestHitdataReceived != null) {
            OnTestHitdataReceived(hitData);
        }

        if (OnBlankHitdataReceived != null) {
            OnBlankHitdataReceived(hitData);
        }

        StartCoroutine("setCurrentHitdata", hitData);
    }

    /// <summary>
    /// Sets CurrentHitData, and so its broadcast, from the wrapped frame; a null argument is
    /// skipped.
    /// </summary>
    private void setCurrentHitdata(object obj) {
        PNHitData _hitData = (PNHitData)obj;
        if (obj != null) {
            CurrentHitData = _hitData.hitData;
        }
    }

    /// <summary>
    /// 如果是球杆坐标需要运算获得
    /// </summary>
    public void PlayRealtimeHitData(PNHitData currentRealtimeHitData) {
        // Writes world rotation and position for bones 0 to 21 one by one. The frame must already
        // be converted by PNHitDataReceived, and skeletonList needs all 22 entries.
        SkeletonData[] skeletonDataArray = currentRealtimeHitData.hitData.skeletonsData;
        Vector3 massCenterGlobalPosition = currentRealtimeHitData.hitData.massCenter;

        skeletonList[0].eulerAngles = skeletonDataArray[0].rotation;
        skeletonList[0].position = skeletonDataArray[0].position;

        //左大腿
        skeletonList[4].eulerAngles = skeletonDataArray[4].rotation;
        skeletonList[4].position = skeletonDataArray[4].position;
        skeletonList[5].eulerAngles = skeletonDataArray[5].rotation;
        skeletonList[5].position = skeletonDataArray[5].position;
        skeletonList[6].eulerAngles = skeletonDataArray[6].rotation;
        skeletonList[6].position = skeletonDataArray[6].position;
        //右大腿
        skeletonList[1].eulerAngles = skeletonDataArray[1].rotation;
        skeletonList[1].position = skeletonDataArray[1].position;
        skeletonList[2].eulerAngles = skeletonDataArray[2].rotation;
        skeletonList[2].position = skeletonDataArray[2].position;
        skeletonList[3].eulerAngles = skeletonDataArray[3].rotation;
        skeletonList[3].position = skeletonDataArray[3].position;
        skeletonList[20].eulerAngles = skeletonDataArray[20].rotation;
        skeletonList[20].position = skeletonDataArray[20].position;
        skeletonList[19].eulerAngles = skeletonDataArray[19].rotation;
        skeletonList[19].position = skeletonDataArray[19].position;
        skeletonList[18].eulerAngles = skeletonDataArray[18].rotation;
        skeletonList[18].position = skeletonDataArray[18].position;
        skeletonList[17].eulerAngles = skeletonDataArray[17].rotation;
        skeletonList[17].position = skeletonDataArray[17].position;
        skeletonList[16].eulerAngles = skeletonDataArray[16].rotation;
        skeletonList[16].position = skeletonDataArray[16].position;
        //头部
        skeletonList[15].eulerAngles = skeletonDataArray[15].rotation;
        skeletonList[15].position = skeletonDataArray[15].position;
        //左手
        skeletonList[11].eulerAngles = skeletonDataArray[11].rotation;
        skeletonList[11].position = skeletonDataArray[11].position;
        skeletonList[12].eulerAngles = skeletonDataArray[12].rotation;
        skeletonList[12].position = skeletonDataArray[12].position;
        skeletonList[13].eulerAngles = skeletonDataArray[13].rotation;
        skeletonList[13].position = skeletonDataArray[13].position;
        skeletonList[14].eulerAngles = skeletonDataArray[14].rotation;
        skeletonList[14].position = skeletonDataArray[14].position;
        //右手
        skeletonList[7].eulerAngles = skeletonDataArray[7].rotation;
        skeletonList[7].position = skeletonDataArray[7].position;
        skeletonList[8].eulerAngles = skeletonDataArray[8].rotation;
        skeletonList[8].position = skeletonDataArray[8].position;
        skeletonList[9].eulerAngles = skeletonDataArray[9].rotation;
        skeletonList[9].position = skeletonDataArray[9].position;
        skeletonList[10].eulerAngles = skeletonDataArray[10].rotation;
        skeletonList[10].position = skeletonDataArray[10].position;
        //球杆渲染，自动
        skeletonList[21].eulerAngles = skeletonDataArray[21].rotation;
        skeletonList[21].position = skeletonDataArray[21].position;
        
        // The mass-centre marker is shown only for the FullBody model: either as the
        // configured default when no swing is loaded, or when the loaded swing uses that model.
        if ((ClientConfig.modelType == EnumModelType.FullBody && CurrentSwingClubData == null) || (CurrentSwingClubData != null && CurrentSwingClubData.modelType == EnumModelType.FullBody)) {
            massCenterObj.gameObject.SetActive(true);
            massCenterObj.transform.localPosition = massCenterGlobalPosition;
        } else {
            massCenterObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 计算BVHData中的X,Y,Z；
    /// 由于宾语的骨头中 相对于位置中头部的骨头的父容器是zeroPosition 所以计算中新的SkeletonData是从头节点开始的全局
    /// </summary>
    private SkeletonData GetValue(SkeletonData[] skeletonGlobalArray, SkeletonData[] skeletonLocalArray, int index) {
        // Memoized lookup: a filled slot is returned as is. Otherwise an empty SkeletonData goes
        // into the slot before Recursion fills it, so a repeated request during the same walk gets
        // that object instead of recursing again. For index 0, Recursion returns the input root
        // itself, and PNHitDataReceived stores it at i = 0 before any other bone.
        if (skeletonGlobalArray[index] != null) {
            return skeletonGlobalArray[index];
        } else {
            //全局骨头数据 局部骨头数据
            skeletonGlobalArray[index] = new SkeletonData();
            SkeletonData result = Recursion(skeletonGlobalArray, skeletonLocalArray, index);
            return result;
        }
    }

    /// <summary>
    /// 计算全局skeletonData
    /// </summary>
    private SkeletonData Recursion(SkeletonData[] skeletonGlobalArray, SkeletonData[] skeletonLocalArray, int index) {
        // Encodes the bone tree by index: 0 is the root; 1, 4 and 20 hang from the root; 7 and 11
        // from 17; 15 to 19 each from the next index up; 21 from hand 14 or 10 by grip; every
        // other index from the one below it. World position is the parent's position plus the
        // parent's rotation applied to the local offset, so a parent at (0, 1, 0) with no rotation
        // and an offset of (0, 0.5, 0) gives (0, 1.5, 0). Speeds are copied unchanged, and
        // out-of-range indices give null.
        if (index < 0 || index >= skeletonLocalArray.Length) {
            return null;  // 递归边界条件
        }
        SkeletonData skeletonData = skeletonGlobalArray[index];
        if (index == 0) {  // 根节点
            skeletonData = skeletonLocalArray[index];
        } else if (index == 1 || index == 4 || index == 20) { // 分支节点的子节点
            skeletonData.type = skeletonLocalArray[index].type;
            skeletonData.position = skeletonLocalArray[0].position + Quaternion.Euler(skeletonLocalArray[0].rotation) * skeletonLocalArray[index].position;
            skeletonData.speed = skeletonLocalArray[index].speed;
            skeletonData.accSpeed = skeletonLocalArray[index].accSpeed;
            skeletonData.angleSpeed = skeletonLocalArray[index].angleSpeed;
            skeletonData.rotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Cross(skeletonLocalArray[index].rotation, skeletonLocalArray[0].rotation));
        } else if (index == 7 || index == 11) { // 分支节点的子节点
            int tempParentIndex = 17;
            skeletonData.type = skeletonLocalArray[index].type;
            skeletonData.position = GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).position + Quaternion.Euler(GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation) * skeletonLocalArray[index].position;
            skeletonData.speed = skeletonLocalArray[index].speed;
            skeletonData.accSpeed = skeletonLocalArray[index].accSpeed;
            skeletonData.angleSpeed = skeletonLocalArray[index].angleSpeed;
            skeletonData.rotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Cross(skeletonLocalArray[index].rotation, GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation));
        } else if (index >= 15 && index < 20) { // 分支节点的根节点
            int tempChildIndex = index + 1;
            skeletonData.type = skeletonLocalArray[index].type;
            skeletonData.position = GetValue(skeletonGlobalArray, skeletonLocalArray, tempChildIndex).position + Quaternion.Euler(GetValue(skeletonGlobalArray, skeletonLocalArray, tempChildIndex).rotation) * skeletonLocalArray[index].position;
            skeletonData.speed = skeletonLocalArray[index].speed;
            skeletonData.accSpeed = skeletonLocalArray[index].accSpeed;
            skeletonData.angleSpeed = skeletonLocalArray[index].angleSpeed;
            skeletonData.rotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Cross(skeletonLocalArray[index].rotation, GetValue(skeletonGlobalArray, skeletonLocalArray, tempChildIndex).rotation));
        } else if (index == 21) { // 杆头
            int tempParentIndex = 0;
            if (CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle) {
                tempParentIndex = 14;
            } else {
                tempParentIndex = 10;
            }
            skeletonData.type = skeletonLocalArray[index].type;
            skeletonData.position = GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).position + Quaternion.Euler(GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation) * skeletonLocalArray[index].position;
            skeletonData.speed = skeletonLocalArray[index].speed;
            skeletonData.accSpeed = skeletonLocalArray[index].accSpeed;
            skeletonData.angleSpeed = skeletonLocalArray[index].angleSpeed;

            skeletonData.rotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Cross(skeletonLocalArray[index].rotation, GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation));
        } else { // 从子节点递归至根节点
            int tempParentIndex = index - 1;
            skeletonData.type = skeletonLocalArray[index].type;
            skeletonData.position = GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).position + Quaternion.Euler(GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation) * skeletonLocalArray[index].position;
            skeletonData.speed = skeletonLocalArray[index].speed;
            skeletonData.accSpeed = skeletonLocalArray[index].accSpeed;
            skeletonData.angleSpeed = skeletonLocalArray[index].angleSpeed;
            skeletonData.rotation = QuaternionHelper.Quaternion2Euler(QuaternionHelper.Cross(skeletonLocalArray[index].rotation, GetValue(skeletonGlobalArray, skeletonLocalArray, tempParentIndex).rotation));
        }
        return skeletonData;
    }

    /// <summary>
    /// Returns the first transform under parent, parent included, with exactly this name.
    /// GetComponentsInChildren without includeInactive skips inactive objects, so inactive bones
    /// are not found.
    /// </summary>
    Transform GetSkeletonObject(string name, Transform parent) {
        Transform[] objs = parent.GetComponentsInChildren<Transform>();
        foreach (Transform obj in objs) {
            if (obj.name.Equals(name)) {
                return obj;
            }
        }
        return null;
    }
    #endregion
}
