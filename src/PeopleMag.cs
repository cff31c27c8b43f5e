/*
 * Coordinates the two avatars held in peopleList, where index 0 records and is the main replay
 * figure and index 1 is the second figure shown only for comparison. Mode methods set systemState,
 * switch the camera layout and start or stop the sensor stream. The loaders ask DataManager for
 * swing, blank or per-step test files. Their callbacks turn the returned JSON dictionary into
 * SwingClubData, rewrite the file when its version code is stale, and pass the data to a Play*
 * method, which imports frames into currentPeolpe and shows frame 0. Each async read must first
 * store the config on currentPeolpe, because the callbacks check file names against it. Save
 * methods write through DataManager, and their writer callbacks either clear the scene or, when
 * isSaveAndReview is set, reopen the saved take.
 */
using System.Collections;
using System.Collections.Generic;
using zalroVex.Data;
using System.IO;
using Client.Utils;
using Com.Torvafen.PNLibrary;
using Client.MiniJson.Extension;
using System.Text;
using zalroVex.UI.Pad;
using System;
using UnityEngine;

/// <summary>
/// There are two ways to reach the instance: the MonoSingleton base and the static It, which is set
/// in Awake. It stays null until Awake has run.
/// </summary>
public class PeopleMag : MonoSingleton<PeopleMag> {

    /// <summary>
    /// Returns the serialized list field itself, so anything a caller adds or removes changes the
    /// avatars this class indexes.
    /// </summary>
    public List<People> G_PeopleList
    {
        get
        {
            return peopleList;
        }
    }

    /// <summary>
    /// This value picks the branch taken by NextScreen, PreviousScreen, Pause, ClearPeople1 and the
    /// Play* methods. Only the mode methods assign it.
    /// </summary>
    private SystemState systemState;

    public static bool isInit = false;

    private static PeopleMag _this = null;
    public static PeopleMag It
    {
        get
        {
            return _this;
        }
    }

    /// <summary>
    /// Awake sets both _this and currentPeolpe before any Start or callback runs. It indexes
    /// peopleList[0], so an empty serialized list throws here.
    /// </summary>
    private void Awake()
    {
        _this = this;
        SetPeople1();
    }
    /// <summary>
    /// Kept so RecordingCountdownOver can destroy the countdown window it opened.
    /// </summary>
    private zalroVex.UI.Pad.CountdownUI _countdownUi = null;
    /// <summary>
    /// Stops Recording from starting a second countdown while one is running. RecordingCountdown
    /// sets it, and it is cleared again when the sensor is not connected or the countdown ends.
    /// </summary>
    public bool isRecordingCountDown = false;

    /// <summary>
    /// This list is filled in the inspector. Index 0 is the recording and main playback figure, and
    /// index 1 is the compare figure. SecondPeople, ClearP2Screen, HistoryAndCompareMode and every
    /// compare path need at least two entries.
    /// </summary>
    [SerializeField]
    private List<People> peopleList = new List<People>();

    /// <summary>
    /// The field is static, so every code path sees the same target. The load callbacks and the
    /// Play* methods write into whichever avatar this points at, and it is changed only by
    /// SetPeople1 and SetPeople2.
    /// </summary>
    private static People currentPeolpe; //当前操作中人员

    /// <summary>
    /// 骨骼模型数据列表
    /// </summary>
    private List<string> skeletonSizeFileNames = new List<string>();

    // 临时渲染的骨骼
    private string currentSkeletonSizeName = "null";

    public bool updateHitDataWhenIk;

    private SwingClubData TempSwingClub;

    private HitConfigData TempHitConfigData;

    void Start()
    {

    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when the list is empty.
    /// </summary>
    public People FirstPeople
    {
        get
        {
            return peopleList[0];
        }
    }

    /// <summary>
    /// Throws unless the list has at least two entries.
    /// </summary>
    public People SecondPeople
    {
        get
        {
            return peopleList[1];
        }
    }

    public SystemState SystemState
    {
        get
        {
            return systemState;
        }
    }

    /// <summary>
    /// Reads the text "null" until GetSkeletonSizeInFile has been called.
    /// </summary>
    public string CurrentSkeletonSizeName
    {
        get
        {
            return currentSkeletonSizeName;
        }
    }

    /// <summary>
    /// These are public fields on a MonoBehaviour, so Unity serializes them and the values saved in
    /// the inspector replace these initializers at load time.
    /// </summary>
    public float OFFSET_CLUB_TO_LEADHAND = 0.05f;
    /// <summary>
    /// 握杆手厚度，当计算握杆手姿态时，  握杆手手部前后出现颤抖的情况，造成握杆手不自然。因此，握杆手角度计算应取握杆手的厚度
    /// </summary>
    public float OFFSET_HAND_THICKNESS = 0.02f;
    public float OFFSET_CLUB_TO_TRAILHAND = 0.1f;

    public float RATION_POWER = 4;
    /// <summary>
    /// The three default ratios below add up to exactly 1.00 (0.55 + 0.28 + 0.17).
    /// </summary>
    public float RATIO_IK_SHOUDLER_ARM_ANGLE = 0.55f;
    public float RATIO_IK_SHOULDER_UP_ANGLE = 0.28f;
    public float RATIO_IK_ARMS_ANGLE = 0.17f;
    public float maxDistance = 0.01f;//10三角形的顶点和深度图上的顶点重合后，高度的误差
    public int maxTries = 500;   //迭代计算深度的最大迭代次数

    /// <summary>
    /// 录制模式
    /// </summary>
    public void RecordingMode()
    {
        // Clear runs while systemState still holds the previous mode. ClearPeople1 therefore picks
        // its sensor branch from the old mode, and the sensors are started explicitly below once
        // the state is Recording.
        peopleList[0].SetInitPlayerState(PlayerState.ReadyToRecord);
        Clear();
        systemState = SystemState.Recording;
        SetPeople1();

        Client.Utils.MonoSingleton<CameraMag>.Instance.Simple();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StartDataCollecting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting();
        // Assigning with = replaces any handler already on OnSwingFinished, so StopRecording is
        // the only one that runs when a swing finishes. SettingMode removes it again.
        peopleList[0].OnSwingFinished = StopRecording;
    }

    /// <summary>
    /// 比较模式
    /// </summary>
    public void CompareMode()
    {
        // The state must be set before HistoryAndCompareMode runs. Its Clear then sees Compare and
        // takes ClearPeople1's else branch, which stops collection instead of restarting it.
        this.systemState = SystemState.Compare;
        HistoryAndCompareMode();
        Client.Utils.MonoSingleton<CameraMag>.Instance.Double();
    }
    /// <summary>
    /// 分析模式
    /// </summary>
    public void HistoryMode()
    {
        // Set first for the same reason as in CompareMode. SetPeople1 afterwards points
        // currentPeolpe back at person 0, because a compare load chain leaves it on person 1.
        systemState = SystemState.History;
        HistoryAndCompareMode();
        SetPeople1();
        Client.Utils.MonoSingleton<CameraMag>.Instance.Simple();
    }

    /// <summary>
    /// Like RecordingMode, but it also wipes per-step screen data, uses the Test camera layout and
    /// does not hook OnSwingFinished. It sets the state to Recording, so later Pause and
    /// ClearPeople1 calls take their Recording branches.
    /// </summary>
    public void TestMode()
    {
        peopleList[0].SetInitPlayerState(PlayerState.ReadyToRecord);
        Clear();
        ClearScreen();
        systemState = SystemState.Recording;
        Client.Utils.MonoSingleton<CameraMag>.Instance.Test();
        SetPeople1();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StartDataCollecting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting(); 
    }
    public void StudentsMode()
    {
        // Stops and sleeps the sensors and empties the hit queue, but leaves both avatars and
        // their data as they are.
        systemState = SystemState.Students;
        Client.Utils.MonoSingleton<CameraMag>.Instance.Students();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.SleepSensors();
        Client.Utils.MonoSingleton<SenserManager>.Instance.ClearHitDataQueue();
    }
    public void SettingMode()
    {
        systemState = SystemState.Settings;
        Client.Utils.MonoSingleton<CameraMag>.Instance.Settings();
        // The removal followed by the assignment of null leaves OnSwingFinished with no handlers,
        // whatever had been attached.
        peopleList[0].OnSwingFinished -= StopRecording;
        peopleList[0].OnSwingFinished = null;
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.SleepSensors();
        Client.Utils.MonoSingleton<SenserManager>.Instance.ClearHitDataQueue();
    }

    public void HistoryAndCompareMode()
    {
        // Both avatars are reset to ReadyToPlay, so any mode that reaches this needs two entries
        // in peopleList.
        peopleList[0].SetInitPlayerState(PlayerState.ReadyToPlay);
        peopleList[1].SetInitPlayerState(PlayerState.ReadyToPlay);
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.SleepSensors();
        Client.Utils.MonoSingleton<SenserManager>.Instance.ClearHitDataQueue();

        // After a save-and-review, the freshly saved take must survive the mode switch. Clear is
        // skipped once and the flag is reset, so any later switch clears normally.
        if (isSaveAndReview)
        {
            isSaveAndReview = false;
        }
        else
        {
            Clear();
        }
    }

    /// <summary>
    /// 开始录制倒数
    /// </summary>
    public void RecordingCountdown()
    {
        // The flag is raised before the connection test. Without a connection a prompt is shown
        // and the flag is lowered again, so the next Recording call can retry.
        isRecordingCountDown = true;
        if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
        {

        }
        else
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5010);
            isRecordingCountDown = false;
            return;
        }
        // openWindowObject returns the CountdownUI component. When it is null, no countdown or
        // recording is started from here.
        _countdownUi = Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject<CountdownUI>(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true, false);
        if (_countdownUi != null)
        {

            // After three seconds RecordingCountdownOver runs. It destroys this window and starts
            // Swing or Blank recording.
            _countdownUi.StartCountDown(3, RecordingCountdownOver);
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                // For Screens data, recording starts from a separate timer after 2 seconds, one
                // second before the countdown ends. Invoke finds the method by this string, so
                // renaming ScreenRecordingCountdownOver breaks it without a compile error.
                Invoke("ScreenRecordingCountdownOver", 2f);
            }
        }
    }

    public void ScreenRecordingCountdownOver()
    {
        UnityEngine.Debug.LogError("ScreenRecordingCountdownOver .... ");
        // Test recording starts on person 0 before the sensor stream is resumed, so the avatar is
        // ready when data arrives.
        peopleList[0].StartTestRecording();
        // In nine-axis mode the stream is resumed rather than restarted. Every other mode calls
        // StartDataCollecting. The same split appears in NextScreen and ClearPeople1.
        if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentSenserAxisMode == EnmSenserAxisMode.Nine)
        {
            Client.Utils.MonoSingleton<SenserManager>.Instance.ResumeDataCollecting();
        }
        else
        {
            Client.Utils.MonoSingleton<SenserManager>.Instance.StartDataCollecting();
        }
        Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting();
        
    }

    /// <summary>
    /// 3秒完成回调
    /// </summary>
    public void RecordingCountdownOver()
    {
        // Lowering the flag here lets Recording start a new countdown later.
        isRecordingCountDown = false;
        if (_countdownUi != null)
        {
            Destroy(_countdownUi.gameObject);
        }
        // Only Swing and Blank sessions start recording from the countdown. Screens sessions were
        // already started by the 2-second Invoke, so for them this callback only removes the
        // window.
        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType== OpenDataType.Swing
            ||
            Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank
            )
        {
            Client.Utils.MonoSingleton<SenserManager>.Instance.ResumeDataCollecting();
            peopleList[0].StartRecording();
            Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting();
        }
    }

    /// <summary>
    /// 开始录制
    /// </summary>
    public void Recording()
    {
        // Nothing happens unless person 0 reports it can record.
        if (peopleList[0].IsCanRecording())
        {
            // When raw-data saving is enabled in the config, the raw hit-data file saving starts
            // before the countdown and is not tied to the countdown flag.
            if (Base.It.ConfigData.enableSaveRawData)
            {
                PNLibManager.StartHitDataFileSaving();
            }

            if (isRecordingCountDown == false)
            {
                RecordingCountdown();
            }
            

        }
    }

    public void StopTestRecord()
    {
        // Nothing is stopped when the sensor is not connected, including the StopTesting call on
        // person 0.
        if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
        {
            if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentSenserAxisMode==EnmSenserAxisMode.Nine)
            {
                // The nine-axis mode uses the two-argument overload. Other modes use the default
                // one, mirroring the resume/start split used when collection begins.
                Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting(false, false);
            }
            else
            {
                Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
            }
            
            Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
            this.peopleList[0].StopTesting();
        }
    }

    // 测试下，接收数据是否正常
    private void UpdataTestData(object source, float[] data)
    {
       
    }
    public void StopRecording()
    {
        // This is the overload used as the OnSwingFinished handler. It passes false, so an
        // automatic finish only changes the play-button state and leaves the avatar to stop
        // itself.
        StopRecording(false);
    }
    public void StopRecording(bool fromUI)
    {
        Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.StopRecord;
        // Only a stop requested from the UI tells person 0 to stop recording.
        if (fromUI == true)
        {
            peopleList[0].StopRecording();
        }
    }

    /// <summary>
    /// 下一个测试
    /// </summary>
    public void NextScreen()
    {
        // While recording, the next step is prepared, the sensors are restarted with the nine-axis
        // resume rule, and Recording() is called, which opens a new countdown when none is
        // running.
        if (systemState == SystemState.Recording)
        {
            peopleList[0].ClearScreenStepData();
            peopleList[0].StartNextScreenRecord();
            if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentSenserAxisMode == EnmSenserAxisMode.Nine)
            {
                Client.Utils.MonoSingleton<SenserManager>.Instance.ResumeDataCollecting();
            }
            else
            {
                Client.Utils.MonoSingleton<SenserManager>.Instance.StartDataCollecting();
            }
            Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting();

            Recording();
        }
        else if (systemState == SystemState.History)
        {
            // In History the next step is loaded from disk. The progress window opened here is
            // closed by OnTestDataReaderEventStatus on success or failure.
            peopleList[0].StartNextScreenPlay();
            Client.Utils.MonoSingleton<WindowsPanelContext>.Instance.currentPanel = WinPanelType.None;
            Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true, false);
            AsyncReadTestDataAndPlay(peopleList[0].CurrentTestConfigData, peopleList[0].CurrentTestStep);
        }
        else if (systemState == SystemState.Compare)
        {
            // Both avatars advance one step, but the step index passed on is taken from person 0
            // alone.
            peopleList[0].ClearScreenStepData();
            peopleList[0].StartNextScreenPlay();

            peopleList[1].ClearScreenStepData();
            peopleList[1].StartNextScreenPlay();
            AsyncReadCompareTestDataAndPlay(peopleList[0].CurrentTestConfigData, peopleList[1].CurrentTestConfigData, peopleList[0].CurrentTestStep);
        }
    }
    /// <summary>
    /// 做上一个测试
    /// </summary>
    public void PreviousScreen()
    {
        // When recording, it only moves back a step. Unlike NextScreen, it does not restart the
        // sensors or start a countdown.
        if (systemState == SystemState.Recording)
        {
            peopleList[0].ClearScreenStepData();
            peopleList[0].StartPreviousScreenRecord();
        }
        else if(systemState==SystemState.History)
        {
            // History playback of the previous step. Unlike NextScreen, it clears step data first
            // and leaves currentPanel unchanged.
            peopleList[0].ClearScreenStepData();
            peopleList[0].StartPreviousScreenPlay();
            Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true, false);
            AsyncReadTestDataAndPlay(peopleList[0].CurrentTestConfigData, peopleList[0].CurrentTestStep);
        }
        else if(systemState==SystemState.Compare)
        {
            peopleList[0].ClearScreenStepData();
            peopleList[0].StartPreviousScreenPlay();
            peopleList[1].ClearScreenStepData();
            peopleList[1].StartPreviousScreenPlay();
            AsyncReadCompareTestDataAndPlay(peopleList[0].CurrentTestConfigData, peopleList[1].CurrentTestConfigData, peopleList[0].CurrentTestStep);
        }
    }

    // 暂停
    public void Pause()
    {
        // Recording and Test pause only person 0. History and Compare pause every avatar active in
        // the hierarchy, so a hidden second figure is skipped.
        if (systemState == SystemState.Recording || systemState == SystemState.Test)
        {
            peopleList[0].Pause();
        }
        else if (systemState == SystemState.History || systemState == SystemState.Compare)
        {
            for (int i = 0; i < peopleList.Count; i++)
            {
                if (peopleList[i].gameObject.activeInHierarchy)
                {
                    peopleList[i].Pause();
                }
            }
        }
    }

    // 播放
    public void Play()
    {
        // Both Play overloads act only on person 0. Play2 is the variant that reaches every
        // avatar.
        peopleList[0].Play();
    }

    // 播放
    public void Play(int frame)
    {
        peopleList[0].PlayFrame(frame);
    }

    // 播放
    public void Play2()
    {

        // Starts each avatar whose IsCanPlay is true, so in Compare a figure without loaded data
        // stays still.
        for (int i = 0; i < peopleList.Count; i++)
        {
            if (peopleList[i].IsCanPlay())
            {
                People people = peopleList[i];
                peopleList[i].Play();
            }
        }
    }

    // 清除
    public void Clear(bool forceStopCollecting = false)
    {
        
        // forceStopCollecting only affects ClearPeople1's sensor handling. ClearPeople2 never
        // touches the sensors.
        ClearPeople1(forceStopCollecting);
        ClearPeople2();
    }

    // 清除
    public void ClearPeople1(bool forceStopCollecting = false)
    {
        // Avatars are picked by their IsMain flag, not by their index in the list.
        for (int i = 0; i < peopleList.Count; i++)
        {
            if (peopleList[i].IsMain)
                peopleList[i].Clear();
        }
        Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearPeople1ClubPath();
        // In Recording or Test the sensors keep running after a clear, ready for the next swing,
        // unless forceStopCollecting is true. In every other state they are stopped.
        if (systemState == SystemState.Recording || systemState == SystemState.Test)
        {
            if (!forceStopCollecting)
            {
                if (Client.Utils.MonoSingleton<SenserManager>.Instance.currentSenserAxisMode == EnmSenserAxisMode.Nine)
                {
                    Client.Utils.MonoSingleton<SenserManager>.Instance.ResumeDataCollecting();
                }
                else
                {
                    Client.Utils.MonoSingleton<SenserManager>.Instance.StartDataCollecting();
                }
                Client.Utils.MonoSingleton<SenserManager>.Instance.StartHitDataBroadcasting();
            }
            else
            {
                Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
                Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
            }
        }
        else
        {
            Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
            Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        }

        Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.Clear1;
    }

    // 清除
    public void ClearPeople2()
    {
        // Clears every avatar whose IsMain is false, together with its club path.
        for (int i = 0; i < peopleList.Count; i++)
        {
            if (!peopleList[i].IsMain)
                peopleList[i].Clear();
        }
        Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearPeople2ClubPath();
        Client.Utils.MonoSingleton<MainUIContext>.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.Clear1;
    }

    /// <summary>
    /// 清除所有测试屏幕步骤的记录
    /// </summary>
    public void ClearScreen()
    {
        ClearP1Screen();
        ClearP2Screen();
    }
    /// <summary>
    /// 清除测试人员1测试步骤记录
    /// </summary>
    public void ClearP1Screen()
    {
        peopleList[0].ClearScreenStepData();
    }
    /// <summary>
    /// 清除测试人员2测试步骤记录
    /// </summary>
    public void ClearP2Screen()
    {
        // Throws unless peopleList has a second entry.
        peopleList[1].ClearScreenStepData();
    }
    /// <summary>
    /// 打开历史聚力文件并播放
    /// </summary>
    /// <param name="hitdata"></param>
    public void HistoryPlay(HitConfigData hitdata)
    {
        // Only the half of the scene that matches the current avatar is cleared. When
        // currentPeolpe is null nothing is cleared, and the read still goes ahead.
        if (CurrentPeolpe != null)
        {
            if (CurrentPeolpe.IsMain)
            {
                ClearPeople1();
            }
            else
            {
                ClearPeople2();
            }
        }
        AsyncReadHitDataAndPlay(hitdata);
    }

    /// <summary>
    /// 打开历史多屏数据并进行播放
    /// </summary>
    /// <param name="configData"></param>
    public void HistoryScreensDataPlay(TestConfigData configData)
    {
        // Sensor output is stopped before the step-0 file is read, so no live frames can reach the
        // avatar during playback.
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
        AsyncReadTestDataAndPlay(configData, 0);
    }

    /// <summary>
    /// 多屏对比播放
    /// </summary>
    /// <param name="configData"></param>
    /// <param name="configData2"></param>
    public void CompareScreensDataPlay(TestConfigData configData, TestConfigData configData2)
    {
        // Same as HistoryScreensDataPlay but for two configs. The load starts at step 0 and runs
        // through the compare callback chain.
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
        Client.Utils.MonoSingleton<SenserManager>.Instance.StopDataCollecting();
        AsyncReadCompareTestDataAndPlay(configData, configData2, 0);
    }
    /// <summary>
    /// 使用TPost提交房数据
    /// </summary>
    IEnumerator test1(string str1)
    {
        byte[] bytes1 = System.Text.Encoding.UTF8.GetBytes(str1);
        WWW postReq = new WWW(string.Empty, bytes1);
        // In this coroutine, yielding the WWW waits for the request to finish before its response
        // text is logged.
        yield return postReq;

        UnityEngine.Debug.Log(postReq.text);
    }

    public static People CurrentPeolpe { get { return currentPeolpe; } }

    /// <summary>
    /// 作用：控制视频录制人员
    /// </summary>
    public void SetPeopleSwingUserInfo()
    {
        // Copies the user currently applied in DataManager onto person 0 only.
        peopleList[0].CurrentSwingUserInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
    }

    public People GetCurrentPeople()
    {
        return currentPeolpe;
    }

    public void SetPeople1()
    {
        // The load callbacks and Play* methods write into whichever avatar currentPeolpe points
        // at, so call this or SetPeople2 before starting a load.
        currentPeolpe = peopleList[0];
    }

    public void SetPeople2()
    {
        currentPeolpe = peopleList[1];
    }

    // 更新各类杆的手握杆类型
    public void RefreshClubHand()
    {
        // 遍历人员
        for (int i = 0; i < peopleList.Count; i++)
        {
            var people = peopleList[i];
            // Each avatar recomputes its own club-hand position and type. The loop has no other
            // shared state.
            people.RefreshClubHandPositionAndType();
        }
    }

    #region 保存设置参数
    public void SaveBaseConfig()
    {
        // Serializes the whole config object to BaseConfig.xml. ReadSkeletons and
        // GetSkeletonSizeInFile read XML back through the same FileSave helper.
        FileSave.ObjectToXML(Base.It.ConfigData, "BaseConfig.xml");
    }
    #endregion


    /// <summary>
    /// 读取并播放聚力数据
    /// </summary>
    /// <param name="config"></param>
    public void ReadHitDataAndPlay(HitConfigData config)
    {
        // This is the synchronous load path. The config is stored for CommentTagMag before the
        // file is read.
        Client.Utils.MonoSingleton<CommentTagMag>.Instance.currentHitConfigData = config;
        SwingClubData _swingClubData = null;
        _swingClubData = Client.Utils.Singleton<DataManager>.Instance.ReadSwingClubData(config);

        List<HitData> hitData = _swingClubData.hitData;
        // A missing or empty frame list shows a prompt and returns before the avatar is changed.
        if (hitData == null || hitData.Count == 0)
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            return;
        }
        HitData[] hitArray = hitData.ToArray();


        currentPeolpe.CurrentSwingClubData = _swingClubData;
        currentPeolpe.CurrentSwingUserInfo = _swingClubData.userInfo;

        // 缩放调整
        SkelectonScale.SetScale(currentPeolpe, _swingClubData.userInfo.bodyInfo);

        // Converts the peakData list into a HitState map: the position becomes the key and -1
        // entries are dropped. For example, peakData [12, -1, 40] gives {(HitState)0: 12,
        // (HitState)2: 40}. Keys come from distinct indices, so Add cannot hit a duplicate.
        Dictionary<HitState, int> dict = new Dictionary<HitState, int>();
        if (_swingClubData.peakData != null)
        {
            for (int j = 0; j < _swingClubData.peakData.Count; j++)
            {
                if (_swingClubData.peakData[j] != -1)
                {
                    dict.Add((HitState)j, _swingClubData.peakData[j]);
                }
            }
        }
        else
        {
            // When peakData is null, the error is logged and the map stays empty, so frames are
            // imported without any marked states.
            Client.Utils.MonoSingleton<LogManager>.Instance.error("ReadHitDataAndPlay _swingClubData.peakData is null ");
        }
        currentPeolpe.importHitDatas(_swingClubData.hitData, dict);
        currentPeolpe.CurrentHitConfigData = config;
        if (_swingClubData.userInfo != null)
        {
            // The club is taken from the user's bag only when userInfo is present.
            currentPeolpe.SetClub(_swingClubData.userInfo.bagInfo.GetCurrentClub());
        }
        // In Compare both avatars start together, and only if both can play. Otherwise neither
        // starts. Both are given the user info of this one file.
        if (systemState == SystemState.Compare)
        {
            if (peopleList[0].IsCanPlay() && peopleList[1].IsCanPlay())
            {
                peopleList[0].CurrentSwingUserInfo = _swingClubData.userInfo;
                PeoplePlay(peopleList[0]);
                peopleList[1].CurrentSwingUserInfo = _swingClubData.userInfo;
                PeoplePlay(peopleList[1]);
                Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            }
        }
        else
        {
            PeoplePlay(currentPeolpe);
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
        }
    }

    #region  回调方法

    /// <summary>
    /// 聚力数据读取写入状态回调
    /// </summary>
    /// <param name="fname"></param>
    /// <param name="dtype"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>
    public void OnSwingClubDataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        // A read notification is ignored unless currentPeolpe has a hit config, which
        // AsyncReadHitDataAndPlay sets before reading.
        if (currentPeolpe.CurrentHitConfigData == null)
            return;
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                #region 如果是聚力文件
                // Only the plain or encrypted swing file of the current config is handled. A
                // success for any other name does nothing and leaves the progress window open.
                if (fname.Equals(currentPeolpe.CurrentHitConfigData.GetSwingDataFileName())
                    || fname.Equals(currentPeolpe.CurrentHitConfigData.GetEncryptSwingDataFileName())
                    )
                {
                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    // The version code stored in the file decides how the SwingClubData
                    // constructor parses the dictionary.
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    // A file with a version code older or newer than the client's is converted.
                    // The plain copy is deleted and the data is re-serialized at the client's code
                    // into the encrypted file name. The next load then reads the current format,
                    // whichever of the two files was loaded this time.
                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentHitConfigData.GetSwingDataFileName();
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }

                        fname = currentPeolpe.CurrentHitConfigData.GetEncryptSwingDataFileName();

                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }

                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    // When enabled, the impact-hand adjustment is tried, and any exception is
                    // swallowed, so the take still plays unadjusted.
                    if (Base.It.ConfigData.enableAdjustImpactHandData)
                    {
                        try
                        {
                            _swingClubData.AdjustImpactHandData();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Frames are renumbered and timed at i / (BaseFrameCountPerSecond *
                    // insertFrameCount). For example, with 100 and 2, frame 50 lands at 0.25 s.
                    // The numerator is a float, so a product of 0 yields Infinity (NaN for frame
                    // 0) instead of an exception.
                    for (int i = 0; i < _swingClubData.hitData.Count; i++)
                    {
                        _swingClubData.hitData[i].totalIndex = i;
                        _swingClubData.hitData[i].time = i * 1f / (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
                    }
                    
                    PlaySwingClubData(_swingClubData);
                    // Marks load completion on the avatar after playback has been set up and
                    // records the config as the last opened swing.
                    currentPeolpe.PlayerTimePoint = PlayTimePoint.LoadDataSuccess;
                    Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenHitConfigData = currentPeolpe.CurrentHitConfigData;
                    Client.Utils.MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(_swingClubData.userInfo);
                }
                #endregion
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    /// <summary>
    /// 解析和播放测试数据
    /// </summary>
    /// <param name="fname"></param>
    /// <param name="dtype"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>
    public void OnTestDataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        if (currentPeolpe.CurrentTestConfigData == null)
            return;
        // The step number is parsed from the file name before the status is checked. Only the
        // single character after "step_" is read, so "x_step_3" gives 3 and a two-digit step such
        // as 12 gives 1. When TryParse fails, step stays 0.
        int step = 0;
        int index = fname.IndexOf("step_");
        char intChar = fname[index + "step_".Length];
        int.TryParse(intChar.ToString(), out step);

        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                // The parsed step rebuilds the expected names, so only the step file this config
                // asked for is played.
                if (fname.Equals(currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step)) || fname.Equals(currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step)))
                {

                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step);
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step);

                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }

                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    // The version rewrite above saves the data as it was read. Interpolation is
                    // applied only to the in-memory copy that is played.
                    _swingClubData = SwingCalculate.Interpolation(_swingClubData);

                    PlayTestData(_swingClubData);
                    Client.Utils.MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(_swingClubData.userInfo);
                }
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    /// <summary>
    /// 解析和播放测试数据
    /// </summary>
    /// <param name="fname"></param>
    /// <param name="dtype"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>
    public void OnBlankDataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        // Blank files are tracked through the hit config, not the test config, so this guard
        // matches the swing callback's.
        if (currentPeolpe.CurrentHitConfigData == null)
            return;
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                #region 测试
                if (fname.Equals(currentPeolpe.CurrentHitConfigData.GetBlankDataFileName())
                    || fname.Equals(currentPeolpe.CurrentHitConfigData.GetEncryptBlankDataFileName())
                    )
                {
                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentHitConfigData.GetBlankDataFileName();
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = currentPeolpe.CurrentHitConfigData.GetEncryptBlankDataFileName();
                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }


                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    _swingClubData = SwingCalculate.Interpolation(_swingClubData);
                    PlayBlankData(_swingClubData);
                    currentPeolpe.PlayerTimePoint = PlayTimePoint.LoadDataSuccess;
                    Client.Utils.MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(_swingClubData.userInfo);
                    Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenBlankData = currentPeolpe.CurrentHitConfigData;

                    // In the save-and-review flow, the saved blank take is shown at frame 0 on
                    // person 0 and the flag is reset, so later loads behave normally.
                    if (isSaveAndReview == true)
                    {
                        CurrentPeolpe.SetHeadTransparentCube();
                        CurrentPeolpe.SetBodyPlanesTransform();
                        Client.Utils.MonoSingleton<PeopleMag>.Instance.Play(0);
                        isSaveAndReview = false;
                    }
                }
                #endregion
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    public void OnCompareTestDataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        // This is the first stage of the compare load. AsyncReadCompareTestDataAndPlay set
        // currentPeolpe to person 0, so the checks and PlayTestData below act on person 0.
        if (currentPeolpe.CurrentTestConfigData == null)
            return;
        int step = 0;
        int index = fname.IndexOf("step_");
        char intChar = fname[index + "step_".Length];
        int.TryParse(intChar.ToString(), out step);

        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                if (fname.Equals(currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step)) || fname.Equals(currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step)))
                {

                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step);
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step);
                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }

                    _swingClubData = SwingCalculate.Interpolation(_swingClubData);
                    PlayTestData(_swingClubData);

                    // Switching to person 1 before the second read makes the next callback's
                    // config check, name match and PlayTestData all target the second avatar.
                    // currentPeolpe is left on person 1 when the chain ends.
                    SetPeople2();
                    // The same step is requested from person 1's config. The progress window stays
                    // open until the second stage finishes or fails.
                    Client.Utils.Singleton<DataManager>.Instance.AsyncReadTestData(peopleList[1].CurrentTestConfigData, step, OnCompareTest2DataReaderEventStatus);
                }
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    public void OnCompareTest2DataReaderEventStatus(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        // By now currentPeolpe is person 1, so this guard and the name match use the second
        // config.
        if (currentPeolpe.CurrentTestConfigData == null)
            return;
        int step = 0;
        int index = fname.IndexOf("step_");
        char intChar = fname[index + "step_".Length];
        int.TryParse(intChar.ToString(), out step);

        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                if (fname.Equals(currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step))
                    || fname.Equals(currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step)))
                {

                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentTestConfigData.GetTestStepDataFileName(step);
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = currentPeolpe.CurrentTestConfigData.GetEncryptTestStepDataFileName(step);

                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }

                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    _swingClubData = SwingCalculate.Interpolation(_swingClubData);
                    // PlayTestData in Compare pauses both avatars at frame 0. Only this call can
                    // pass its both-can-play check, because person 1 has no data before it.
                    PlayTestData(_swingClubData);
                }
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    #endregion

    #region    历史回顾

    /// <summary>
    /// 异步读取聚力并播放
    /// </summary>
    /// <param name="config"></param>
    public void AsyncReadHitDataAndPlay_GenerateSnapshot(HitConfigData config, FileReadTaskEventHandler handler)
    {
        // Any exception from the assignment is swallowed, which includes a null currentPeolpe, so
        // the read still starts. The caller supplies the completion handler.
        try
        {
            currentPeolpe.CurrentHitConfigData = config;
        }
        catch (Exception )
        {

        }
        Client.Utils.Singleton<DataManager>.Instance.AsyncReadSwingClubData(config, handler);
    }

    /// <summary>
    /// 异步读取聚力并播放
    /// </summary>
    /// <param name="config"></param>
    public void AsyncReadHitDataAndPlay(HitConfigData config)
    {
        // The config must be on currentPeolpe before the read, because the reader callbacks
        // compare file names against it.
        try
        {
            currentPeolpe.CurrentHitConfigData = config;
        }
        catch (Exception )
        {
            
        }
        
        // The reader is chosen by the open data type. Any type other than Swing or Blank reads
        // nothing.
        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
        {
            Client.Utils.Singleton<DataManager>.Instance.AsyncReadSwingClubData(config, OnSwingClubDataReaderEventStatus);
        }
        else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
        {
            Client.Utils.Singleton<DataManager>.Instance.AsyncReadBlankData(config, OnBlankDataReaderEventStatus);
        }

    }

    /// <summary>
    /// The config is not stored here. The callbacks compare names against currentPeolpe's existing
    /// config, which SaveHitData sets on person 0.
    /// </summary>
    public void AsyncReadHitDataAndPlaySaveAndReview(HitConfigData config)
    {
        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
        {
            Client.Utils.Singleton<DataManager>.Instance.AsyncReadSwingClubData(config, OnSwingClubDataReaderEventStatus);
        }
        else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
        {
            Client.Utils.Singleton<DataManager>.Instance.AsyncReadBlankData(config, OnBlankDataReaderEventStatus);
        }
    }

    /// <summary>
    /// 异步读取测试数据并播放
    /// </summary>
    /// <param name="config"></param>
    public void AsyncReadTestDataAndPlay(TestConfigData config, int step)
    {
        // Clearing the hit config makes any swing or blank reader callback that arrives later
        // return at its null check, so only test data reaches the avatar.
        currentPeolpe.CurrentHitConfigData = null;
        currentPeolpe.CurrentTestConfigData = config;
        Client.Utils.Singleton<DataManager>.Instance.AsyncReadTestData(config, step, OnTestDataReaderEventStatus);
        
    }


    public void AsyncReadCompareTestDataAndPlay(TestConfigData config, TestConfigData config2, int step)
    {
        // Both configs are stored before the null checks, so passing null still replaces what each
        // avatar had.
        peopleList[0].CurrentHitConfigData = null;
        peopleList[1].CurrentHitConfigData = null;
        peopleList[0].CurrentTestConfigData = config;
        peopleList[1].CurrentTestConfigData = config2;

        // Returning early skips the progress window and the read, so a single null config loads
        // nothing for either avatar.
        if (config==null)
        {
            return;
        }
        if (config2==null)
        {
            return;
        }
        
        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true, false);
        // The chain starts on person 0. OnCompareTestDataReaderEventStatus switches to person 1
        // for the second file.
        SetPeople1();
        Client.Utils.Singleton<DataManager>.Instance.AsyncReadTestData(config, step, OnCompareTestDataReaderEventStatus);
    }
    /// <summary>
    /// 播放历史数据，雷达类型可能不一样
    /// </summary>
    /// <param name="_swingClubData"></param>
    public void PlaySwingClubData(SwingClubData _swingClubData)
    {
        List<HitData> hitData = _swingClubData.hitData;
        // An empty take shows a prompt and returns before the avatar's data is replaced.
        if (hitData == null || hitData.Count == 0)
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            return;
        }
        currentPeolpe.CurrentSwingClubData = _swingClubData;
        currentPeolpe.CurrentSwingUserInfo = _swingClubData.userInfo;

        // 缩放调整
        SkelectonScale.SetScale(currentPeolpe, _swingClubData.userInfo.bodyInfo);

        // Club-hand placement and the grasp rotation are set before the frames are imported and
        // frame 0 is shown.
        currentPeolpe.RefreshClubHandPositionAndType();
        currentPeolpe.SetGraspClubHandRotation(true);

        Dictionary<HitState, int> dict = new Dictionary<HitState, int>();
        if (_swingClubData.peakData != null)
        {
            for (int j = 0; j < _swingClubData.peakData.Count; j++)
            {
                if (_swingClubData.peakData[j] != -1)
                {
                    dict.Add((HitState)j, _swingClubData.peakData[j]);
                }
            }
        }
        else
        {
            Client.Utils.MonoSingleton<LogManager>.Instance.error("ReadHitDataAndPlay _swingClubData.peakData is null ");
        }
        currentPeolpe.importHitDatas(_swingClubData.hitData, dict);

        // 直接播放第一帧
        currentPeolpe.GetSkeletonTypePosAndRot();
        if (_swingClubData.userInfo != null)
        {
            currentPeolpe.SetClub(_swingClubData.userInfo.bagInfo.GetCurrentClub());
        }
        // In Compare, each avatar that can play is paused on frame 0. Both then get their head and
        // body helpers refreshed and frame 0 applied again, whether or not they can play.
        if (systemState == SystemState.Compare)
        {
            // 系统状态
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            if (peopleList[0].IsCanPlay())
            {
                peopleList[0].playerState = PlayerState.Pause;
                peopleList[0].PlayInOneFarme(0);
            }
            if(peopleList[1].IsCanPlay())
            {
                peopleList[1].playerState = PlayerState.Pause;
                peopleList[1].PlayInOneFarme(0);
            }
            peopleList[1].SetHeadTransparentCube();
            peopleList[1].SetBodyPlanesTransform();
            peopleList[1].PlayInOneFarme(0);
            peopleList[0].SetHeadTransparentCube();
            peopleList[0].SetBodyPlanesTransform();
            peopleList[0].PlayInOneFarme(0);
        }
        else if (systemState == SystemState.History)
        {
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            currentPeolpe.PlayInOneFarme(0);
        }
        else if (systemState == SystemState.Recording)
        {
            // When a take is loaded while recording, it starts playing at once and is then put on
            // frame 0.
            PeoplePlay(currentPeolpe);
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            currentPeolpe.PlayInOneFarme(0);
        }
        // These three calls run in every state, so the current avatar always ends posed at frame 0
        // with its head and body helpers placed.
        currentPeolpe.SetHeadTransparentCube();
        currentPeolpe.SetBodyPlanesTransform();
        currentPeolpe.PlayInOneFarme(0);

    }

    public void PlaySwingClubData_SnapShot(SwingClubData _swingClubData)
    {
        // With i fixed at 0, the snapshot path always loads into person 0, whatever currentPeolpe
        // points at.
        int i = 0;
        List<HitData> hitData = _swingClubData.hitData;
        if (hitData == null || hitData.Count == 0)
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            return;
        }
        peopleList[i].CurrentSwingClubData = _swingClubData;
        peopleList[i].CurrentSwingUserInfo = _swingClubData.userInfo;

        // 缩放调整
        SkelectonScale.SetScale(peopleList[i], _swingClubData.userInfo.bodyInfo);

        peopleList[i].RefreshClubHandPositionAndType();
        peopleList[i].SetGraspClubHandRotation(true);

        Dictionary<HitState, int> dict = new Dictionary<HitState, int>();
        if (_swingClubData.peakData != null)
        {
            for (int j = 0; j < _swingClubData.peakData.Count; j++)
            {
                if (_swingClubData.peakData[j] != -1)
                {
                    dict.Add((HitState)j, _swingClubData.peakData[j]);
                }
            }
        }
        else
        {
            Client.Utils.MonoSingleton<LogManager>.Instance.error("ReadHitDataAndPlay _swingClubData.peakData is null ");
        }
        peopleList[i].importHitDatas(_swingClubData.hitData, dict);


        if (_swingClubData.userInfo != null)
        {
            peopleList[i].SetClub(_swingClubData.userInfo.bagInfo.GetCurrentClub());
        }
        // Only History shows frame 0. It does not refresh the head or body helpers or call
        // GetSkeletonTypePosAndRot, unlike PlaySwingClubData.
        if (systemState == SystemState.History)
        {
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            peopleList[i].PlayInOneFarme(0);
        }

    }

    public void PlayTestData(SwingClubData _swingClubData)
    {
        List<HitData> hitData = _swingClubData.hitData;
        if (hitData == null || hitData.Count == 0)
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            return;
        }
        currentPeolpe.CurrentSwingClubData = _swingClubData;
        currentPeolpe.CurrentSwingUserInfo = _swingClubData.userInfo;
        // Test data is played without a club, and the grasp rotation is turned off.
        currentPeolpe.ShowClub(false);
        currentPeolpe.SetGraspClubHandRotation(false);

        // peakData is not read here, so test frames are always imported with an empty HitState
        // map.
        Dictionary<HitState, int> dict = new Dictionary<HitState, int>();
        if (_swingClubData.peakData != null)
        {
           
        }

        currentPeolpe.importHitDatas(_swingClubData.hitData, dict);

        // 直接播放第一帧
        currentPeolpe.GetSkeletonTypePosAndRot();
        // Frame 0 is shown before the state branch runs, so each avatar shows its pose even when
        // the compare check below returns early.
        currentPeolpe.PlayInOneFarme(0);
        if (systemState == SystemState.Compare)
        {
            // In Compare the shared pause and reset happen only once both avatars can play, which
            // means after the second load.
            if(!peopleList[0].IsCanPlay()||!peopleList[1].IsCanPlay())
            {
                return;
            }
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            peopleList[0].playerState = PlayerState.Pause;
            peopleList[0].PlayInOneFarme(0);
            peopleList[1].playerState = PlayerState.Pause;
            peopleList[1].PlayInOneFarme(0);
        }
        else if (systemState == SystemState.History)
        {
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
        }
        else if (systemState == SystemState.Recording)
        {
            PeoplePlay(currentPeolpe);
            Client.Utils.MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
        }
    }


    public void PlayBlankData(SwingClubData _swingClubData)
    {
        List<HitData> hitData = _swingClubData.hitData;
        if (hitData == null || hitData.Count == 0)
        {
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5017);
            return;
        }
        currentPeolpe.CurrentSwingClubData = _swingClubData;
        currentPeolpe.CurrentSwingUserInfo = _swingClubData.userInfo;

        // 缩放调整
        SkelectonScale.SetScale(currentPeolpe, _swingClubData.userInfo.bodyInfo);

        // Unlike swing data, blank data is played with the grasp rotation turned off.
        currentPeolpe.SetGraspClubHandRotation(false);

        Dictionary<HitState, int> dict = new Dictionary<HitState, int>();
        if (_swingClubData.peakData != null)
        {
            for (int j = 0; j < _swingClubData.peakData.Count; j++)
            {
                if (_swingClubData.peakData[j] != -1)
                {
                    dict.Add((HitState)j, _swingClubData.peakData[j]);
                }
            }
        }
        else
        {
            Client.Utils.MonoSingleton<LogManager>.Instance.error("ReadHitDataAndPlay _swingClubData.peakData is null ");
        }
        currentPeolpe.importHitDatas(_swingClubData.hitData, dict);

        // 直接播放第一帧
        currentPeolpe.GetSkeletonTypePosAndRot();
        // Same compare handling as PlaySwingClubData, except the club path is not cleared here.
        if (systemState == SystemState.Compare)
        {
            // 系统状态
            if (peopleList[0].IsCanPlay())
            {
                peopleList[0].playerState = PlayerState.Pause;
                peopleList[0].PlayInOneFarme(0);
            }
            if (peopleList[1].IsCanPlay())
            {
                peopleList[1].playerState = PlayerState.Pause;
                peopleList[1].PlayInOneFarme(0);
            }
            peopleList[1].SetHeadTransparentCube();
            peopleList[1].SetBodyPlanesTransform();
            peopleList[1].PlayInOneFarme(0);
            peopleList[0].SetHeadTransparentCube();
            peopleList[0].SetBodyPlanesTransform();
            peopleList[0].PlayInOneFarme(0);
        }
        else if (systemState == SystemState.History)
        {
            currentPeolpe.PlayInOneFarme(0);
        }
        else if (systemState == SystemState.Recording)
        {
            PeoplePlay(currentPeolpe);
            currentPeolpe.PlayInOneFarme(0);
        }
        // The club is hidden after the state branch, so a blank take shows no club in any state.
        currentPeolpe.ShowClub(false);
        currentPeolpe.SetHeadTransparentCube();
        currentPeolpe.SetBodyPlanesTransform();
        currentPeolpe.PlayInOneFarme(0);
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void PeoplePlay(People p)
    {
        p.Play();
    }

    #endregion

    #region 读取骨骼数据
    /// <summary>
    /// 读取骨骼数据
    /// </summary>
    public void ReadSkeletons()
    {
        // Replaces the list with the names read from SkeletonSize.xml.
        skeletonSizeFileNames = FileSave.XMLToObject<List<string>>("SkeletonSize.xml");
    }

    public BoneDimension GetSkeletonSizeInFile(string fileName)
    {
        // The name is recorded before the file is read, so it changes even when the load that
        // follows fails. The path is relative: "SkeletonSize/" plus the given name.
        currentSkeletonSizeName = fileName;
        BoneDimension bd = FileSave.XMLToObject<BoneDimension>("SkeletonSize/" + fileName);
        return bd;
    }
    #endregion

    /// <summary>
    /// SaveHitData sets this. GenerateSnapShotListCallback, OnBlankDataReaderEventStatus and
    /// HistoryAndCompareMode read it and reset it.
    /// </summary>
    public bool isSaveAndReview = false;

    #region 写入数据

    public void OnSwingClubDataWriterEventStatus(string fname, FileDataType dtype, FileTaskStatus status)
    {
        // The check relies on SaveHitData having stored the returned config on person 0. Only the
        // encrypted swing name is matched.
        if (peopleList[0].CurrentHitConfigData == null)
            return;

        if (fname.Equals(peopleList[0].CurrentHitConfigData.GetEncryptSwingDataFileName()))
        {
            switch (status)
            {
                case FileTaskStatus.Progressing:
                    break;
                case FileTaskStatus.Success:
                    // An exception from the snapshot step is only logged. If SaveAsFlightScopeData
                    // throws, the progress-window close inside GenerateSnapShotListCallback is
                    // skipped.
                    try
                    {
                        GenerateSnapShotListCallback();
                    }
                    catch (Exception e1)
                    {
                        UnityEngine.Debug.Log( "保存雷达失败，失败信息：" + e1.ToString());
                    }
                    break;
                case FileTaskStatus.Failed:
                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    // A failed write clears both avatars after closing the window, so the unsaved
                    // take is discarded.
                    Clear();
                    Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                    break;
            }
        }
    }

    public void OnBlankDataWriterEventStatus(string fname, FileDataType dtype, FileTaskStatus status)
    {
        if (peopleList[0].CurrentHitConfigData == null)
            return;
        if (fname.Equals(peopleList[0].CurrentHitConfigData.GetEncryptBlankDataFileName()))
        {
            switch (status)
            {
                case FileTaskStatus.Progressing:
                    break;
                case FileTaskStatus.Success:
                    try
                    {
                        GenerateSnapShotListCallback();
                    }
                    catch (Exception e1)
                    {
                        UnityEngine.Debug.Log( "保存Free 数据出现异常：：" + e1.ToString());
                    }
                    break;
                case FileTaskStatus.Failed:
                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    Clear();
                    Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                    break;
            }
        }
    }


    public void GenerateSnapShotListCallback()
    {
        // Only Swing sessions save radar data. Blank sessions go straight to closing the window.
        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Swing)
        {
            Client.Utils.MonoSingleton<RadarMonitor>.Instance.SaveAsFlightScopeData();
        }

        Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
        UnityEngine.Debug.LogError("=========================截图生成回调");
        if (isSaveAndReview == true)
        {
            if (peopleList[0].CurrentSwingClubData != null)
            {
                // The open type is read before currentPage is set and written back afterwards, so
                // it keeps the value it had on entry.
                OpenDataType type = Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
                Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage = PageType.Review;
                Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType = type;

                // For a swing review, the recorded data gets the same impact-hand adjustment and
                // frame retiming as a loaded file. Then its dataStore is emptied.
                if (type == OpenDataType.Swing)
                {
                    if (Base.It.ConfigData.enableAdjustImpactHandData)
                    {
                        try
                        {
                            peopleList[0].CurrentSwingClubData.AdjustImpactHandData();
                        }
                        catch (Exception )
                        {
                           
                        }
                    }
                    for (int i = 0; i < peopleList[0].CurrentSwingClubData.hitData.Count; i++)
                    {
                        peopleList[0].CurrentSwingClubData.hitData[i].totalIndex = i;
                        peopleList[0].CurrentSwingClubData.hitData[i].time = i * 1f / (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
                    }
                    peopleList[0].PlayerTimePoint = PlayTimePoint.LoadDataSuccess;
                    Client.Utils.MonoSingleton<SettingControlProcess>.Instance.RefreshSettingOptionByHistoryData(peopleList[0].CurrentSwingClubData.userInfo);
                    peopleList[0].CurrentSwingClubData.dataStore.Clear();
                    peopleList[0].SetHeadTransparentCube();
                    peopleList[0].SetBodyPlanesTransform();
                    if (peopleList[0].CurrentHitConfigData != null)
                    {
                        Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenHitConfigData = peopleList[0].CurrentHitConfigData;
                    }
                }
                else if (type == OpenDataType.Blank)
                {
                    if (peopleList[0].CurrentHitConfigData != null)
                    {
                        Client.Utils.MonoSingleton<MainUIContext>.Instance.LastOpenBlankData = peopleList[0].CurrentHitConfigData;
                    }
                    // A blank review only records the config and shows frame 0 on person 0.
                    peopleList[0].PlayFrame(0);
                }
            }
        }
        else
        { 
            // Without review, a finished save clears both avatars for the next take.
            Clear();
        }
    }

    public void OnSwingClubDataReaderEventStatusReview(string fname, FileDataType dtype, FileTaskStatus status, object data)
    {
        // Same steps as OnSwingClubDataReaderEventStatus, except it leaves the progress window and
        // LastOpenHitConfigData untouched and starts playback of person 0 at the end.
        if (currentPeolpe.CurrentHitConfigData == null)
            return;
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                #region 如果是聚力文件
                if (fname.Equals(currentPeolpe.CurrentHitConfigData.GetSwingDataFileName()) || fname.Equals(currentPeolpe.CurrentHitConfigData.GetEncryptSwingDataFileName()))
                {
                    Dictionary<string, object> _dicSwingClubData = data as Dictionary<string, object>;
                    int dataVersionCode = JsonHelper.GetInteger(_dicSwingClubData, "DataVersionCode");
                    SwingClubData _swingClubData = new SwingClubData(_dicSwingClubData, dataVersionCode);

                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        fname = currentPeolpe.CurrentHitConfigData.GetSwingDataFileName();
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }

                        fname = currentPeolpe.CurrentHitConfigData.GetEncryptSwingDataFileName();

                        Client.Utils.MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, _swingClubData.Serialize(ClientConfig.DataVersionCode));
                    }
                    if (Base.It.ConfigData.enableAdjustImpactHandData)
                    {
                        try
                        {
                            _swingClubData.AdjustImpactHandData();
                        }
                        catch (Exception)
                        {
                            
                        }
                    }

                    for (int i = 0; i < _swingClubData.hitData.Count; i++)
                    {
                        _swingClubData.hitData[i].totalIndex = i;
                        _swingClubData.hitData[i].time = i * 1f / (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
                    }

                    PlaySwingClubData(_swingClubData);
                    // Play acts on person 0, so this review path assumes currentPeolpe is person
                    // 0.
                    Play();
                }
                #endregion
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    public void SaveHitData()
    {
        // Saving opens a comment window matched to the data type. The actual write happens later
        // through the overload that takes a title and description, and only in Recording state.
        if (peopleList[0].HitDatas.Count != 0)
        {
            if (systemState == SystemState.Recording)
            {
                if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, false);
                }
                else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_TESTDATACOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, false);
                }
                else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, false);
                }
            }
        }
        else
        {
            // With no frames, a prompt is shown and both avatars are cleared.
            Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5020);
            Clear();
        }

    }

    /// <summary>
    /// 保存测试数据
    /// </summary>
    public void SaveTestData(bool isPass, string comment)
    {
        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true, false);
        // Time, pass flag and comment are set on the config before the gauge data is written with
        // it.
        peopleList[0].CurrentTestConfigData.time = DateTime.Now;
        peopleList[0].CurrentTestConfigData.isPass = isPass;
        peopleList[0].CurrentTestConfigData.comment = comment;
        Client.Utils.Singleton<DataManager>.Instance.WriteTestGaugeData(peopleList[0].CurrentTestGaugeData, peopleList[0].CurrentTestConfigData);
        // The counter is reset before any step save is queued, so each completion callback counts
        // toward this batch.
        saveTestStep = 0;
        for (int i = 0; i < peopleList[0].currentTestHitDataList.Count; i++)
        {
            SwingClubData _swingClubData = peopleList[0].currentTestHitDataList[i];
            // Each step is sampled before it is queued. Its list index is used as the step number
            // in the saved file.
            _swingClubData = SwingCalculate.Sampling(_swingClubData);
            Client.Utils.Singleton<DataManager>.Instance.AsyncSaveTestHitData(peopleList[0].CurrentTestConfigData, i, _swingClubData, OnTestHitDataWriterEventStatus);
        }

    }

    /// <summary>
    /// Counts successful step writes for the batch that SaveTestData started.
    /// </summary>
    private int saveTestStep;

    public void OnTestHitDataWriterEventStatus(string fname, FileDataType dtype, FileTaskStatus status)
    {
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                // For example, with three steps the third success closes the window and clears the
                // scene. A failed write closes the window with a prompt and is not counted, so the
                // final Clear is not reached.
                saveTestStep++;
                if (saveTestStep == peopleList[0].currentTestHitDataList.Count)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                    Clear();

                }
                break;
            case FileTaskStatus.Failed:
                Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true);
                Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5019);
                break;
        }
    }

    private Dictionary<string, object> _hitDataConfigLastSaveData = null;

    /// <summary>
    /// 保存聚力数据
    /// </summary>
    public void SaveHitData(string title, string desc, bool isReview = false)
    {
        // The flag is set before the async save starts, so the writer callback and
        // GenerateSnapShotListCallback see whether to reopen the take.
        isSaveAndReview = isReview;
        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.ZOOM, true, false);
        UserInfo userInfo = peopleList[0].CurrentSwingUserInfo;
        // When the type is neither Swing nor Blank, this empty config is what ends up stored on
        // person 0 below.
        HitConfigData hitConfigData = new HitConfigData();
        if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
        {
            hitConfigData = Client.Utils.Singleton<DataManager>.Instance.AsyncSaveSwingClubData(
                peopleList[0].HitDatas,
                peopleList[0].HitStates,
                userInfo, title, desc,
                string.Empty,
                string.Empty,
                string.Empty,
                OnSwingClubDataWriterEventStatus
                );
        }
        else if (Client.Utils.MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
        {
            hitConfigData = Client.Utils.Singleton<DataManager>.Instance.AsyncSaveBlankData(
                peopleList[0].HitDatas,
                peopleList[0].HitStates,
                userInfo,
                title,
                desc,
                string.Empty,
                string.Empty,
                string.Empty,
                OnBlankDataWriterEventStatus
                );
        }
        // If DataManager returns null, person 0 keeps its previous config, and the writer
        // callbacks compare names against that.
        if (hitConfigData != null)
        {
            peopleList[0].CurrentHitConfigData = hitConfigData;
        }
        // Serializes the config at the client's current version code and stores the result in
        // _hitDataConfigLastSaveData.
        _hitDataConfigLastSaveData = hitConfigData.Serialize(ClientConfig.DataVersionCode);
    }
    #endregion
}
