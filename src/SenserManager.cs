/*
 * Manages the connection to a hub of body-worn motion sensors (plus a club sensor), tracks each
 * sensor's power and data rate, and runs sensor calibration, swing hit-data delivery and firmware
 * upgrades. Serial-port events from PNSerialPortSocket and callbacks from PNLibManager update
 * shared fields, and the class re-announces those changes through Messenger broadcasts or C#
 * events. Per-frame Update drains the hit-data queue and applies calibration progress. A
 * one-second repeating invoke refreshes data rates. Long exchanges with the hardware run as
 * coroutines that send a command, poll compassCaliCommandResult for a reply with the matching
 * frame index, and retry a bounded number of times. Firmware work follows a fixed order: check
 * battery, download and verify the files, compare versions, upgrade hub boot, then hub app, then
 * the three sensor images, then send jump commands and re-read the versions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Com.Torvafen.PNLibrary;
using System.IO;
using Ionic.Zip;
using Client.Utils;
using Client.Language;
using Client.TableConversion;
using System;
using zalroVex.Data;
using zalroVex.UI.Pad;
using Com.Torvafen.PNSerialPort;
using Com.Torvafen.PNLib;
using Com.Torvafen.EmagCalib;
using Com.Torvafen.Utils;

using PNLibCSharpImporter;

/// <summary>
/// One scene-wide instance, reached through MonoSingleton, keeps the connection state, the
/// per-body-part status table, the calibration buffers and the firmware-upgrade bookkeeping. All
/// coroutines and Invoke calls run on this component, so disabling or destroying it stops any
/// calibration or upgrade in progress.
/// </summary>
public class SenserManager : MonoSingleton<SenserManager>
{
    /// <summary>
    /// Messenger event names. Every broadcast in this class passes DONT_REQUIRE_LISTENER, so a
    /// broadcast is still sent when nobody has subscribed.
    /// </summary>
    public const string M_EVT_SENSER_CHANNEL_CHANGED = "m_evt_senser_channel_changed";

    public const string M_EVT_SENSER_AXISMODE_CHANGED = "m_evt_senser_axismode_changed";

    public const string M_EVT_SENSERSTATE_CHANGED = "m_evt_senser_state_changed";

    public const string M_EVT_CONNECTIONSTATE_CHANGED = "m_evt_connection_state_changed";

    /// <summary>
    /// These values match the id argument of the firmware status callbacks: hub stages report id 0,
    /// stage-wide messages report -1, and per-sensor messages pass the sensor id.
    /// </summary>
    public const int ID_HUB = 0;
    public const int ID_GLOBAL = -1;

    private EnumSenserChannel _currentSenserChannel;
    public EnumSenserChannel currentSenserChannel
    {
        get { return _currentSenserChannel; }
        set
        {
            // Broadcasts only on a real change, so setting the same channel twice sends one event.
            // i_StartSensors writes the backing field directly, which resets the channel to None
            // without any broadcast.
            if (_currentSenserChannel != value)
            {
                _currentSenserChannel = value;
                Messenger.Broadcast(M_EVT_SENSER_CHANNEL_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }


    /// <summary>
    /// Defaults to nine-axis mode. The parameterless StartDataCollecting and ResumeDataCollecting
    /// read this value, and StartDataCollecting uses it to choose between the nine-axis and
    /// six-axis realtime-recording commands.
    /// </summary>
    private EnmSenserAxisMode _currentSenserAxisMode = EnmSenserAxisMode.Nine;
    public EnmSenserAxisMode currentSenserAxisMode
    {
        get { return _currentSenserAxisMode; }
        set
        {
            if (_currentSenserAxisMode != value)
            {
                _currentSenserAxisMode = value;
                Messenger.Broadcast(M_EVT_SENSER_AXISMODE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }


    /// <summary>
    /// One-shot mute for connection feedback. While it is set, a status change still updates the
    /// field but sends no broadcast, and a failed open shows no prompt. Both serial-port handlers
    /// clear it at the end of their next call, so it covers exactly one port event.
    /// </summary>
    private bool ignoreNextConnectEvent = false;
    public void IgnoreNextConnectEventChange()
    {
        ignoreNextConnectEvent = true;
    }


    private EnumConnectionStatus _currentConnectionStatus = EnumConnectionStatus.Unconnect;
    public EnumConnectionStatus currentConnectionStatus
    {
        get { return _currentConnectionStatus; }
        set
        {
            // Same change-only rule as the channel setter, except the broadcast is also skipped
            // while ignoreNextConnectEvent is set.
            if (_currentConnectionStatus != value)
            {
                _currentConnectionStatus = value;
                if (!ignoreNextConnectEvent)
                {
                    Messenger.Broadcast(M_EVT_CONNECTIONSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }
    }



    /// <summary>
    /// Hardware sensor ids run from 1 to 18. PNPowerInfoReceived turns an id into a SkeletonType by
    /// subtracting 1, and SensorId_Club (18) also sets the size of gyroscopeCaliResult and the
    /// exclusive upper bound of the compass loops, which therefore visit ids 1–17 only.
    /// </summary>
    public const int SensorId_Hips = 1;
    public const int SensorId_RightUpLeg = 2;
    public const int SensorId_RightLeg = 3;
    public const int SensorId_RightFoot = 4;
    public const int SensorId_LeftUpLeg = 5;
    public const int SensorId_LeftLeg = 6;
    public const int SensorId_LeftFoot = 7;
    public const int SensorId_RightShoulder = 8;
    public const int SensorId_RightArm = 9;
    public const int SensorId_RightForeArm = 10;
    public const int SensorId_RightHand = 11;
    public const int SensorId_LeftShoulder = 12;
    public const int SensorId_LeftArm = 13;
    public const int SensorId_LeftForeArm = 14;
    public const int SensorId_LeftHand = 15;
    public const int SensorId_Head = 16;
    public const int SensorId_Spine2 = 17;
    public const int SensorId_Club = 18;

    /// <summary>
    /// Period, in seconds, of the repeating invokeCheckPNDateRate call set up in Awake.
    /// </summary>
    public const float REFRESH_SENSOR_DATA_RATIO_PERIOD = 1f;
    /// <summary>
    /// One entry per body part, keyed by SkeletonType. Entries are changed in place rather than
    /// replaced, so a SenserStatusInfo returned by the getters keeps showing later power and
    /// data-rate updates until RecreateSensorStatusList clears the table.
    /// </summary>
    private Dictionary<SkeletonType, SenserStatusInfo> _senserStatusInfoList = new Dictionary<SkeletonType, SenserStatusInfo>();
    public Dictionary<SkeletonType, SenserStatusInfo> senserStatusList { get { return _senserStatusInfoList; } }


    private bool _enableCheckHubConnectionStatus;
    public bool enableCheckHubConnectionStatus
    {
        get { return _enableCheckHubConnectionStatus; }
        set
        {
            _enableCheckHubConnectionStatus = value;
        }
    }
    /// <summary>
    /// Gates status refresh. While false, every data-rate tick and every power report zeroes the
    /// table instead of filling it. StartDataCollecting and a successful port open set it;
    /// StopSensors and SleepSensors clear it.
    /// </summary>
    private bool _enableCheckSensorStatus;
    public bool enableCheckSensorStatus
    {
        get { return _enableCheckSensorStatus; }
        set
        {
            _enableCheckSensorStatus = value;
        }
    }

    /// <summary>
    /// Insert-or-update: an existing entry keeps its identity and has all four fields overwritten;
    /// a missing type gets a new SenserStatusInfo.
    /// </summary>
    public void AddSenserStateInfo(SkeletonType type, string name, int serserID, float ratio, float power)
    {
        if (_senserStatusInfoList.ContainsKey(type) == true)
        {
            _senserStatusInfoList[type].sensorId = serserID;
            _senserStatusInfoList[type].powerLevel = power;
            _senserStatusInfoList[type].dataRatio = ratio;
            _senserStatusInfoList[type].sensorName = name;
        }
        else
            _senserStatusInfoList.Add(type, new SenserStatusInfo(type, name, serserID, ratio, power));
    }

    /// <summary>
    /// Zeroes power and data rate but keeps every entry and its name and id, so views still list
    /// all body parts with empty values.
    /// </summary>
    public void ClearSenserState()
    {
        foreach (var item in _senserStatusInfoList)
        {
            item.Value.powerLevel = 0;
            item.Value.dataRatio = 0;
        }
    }

    /// <summary>
    /// Types not in the table are silently ignored, so a report for a body part outside the current
    /// list changes nothing.
    /// </summary>
    public void SetSenserPowerInfo(SkeletonType type, int serserID, float power)
    {
        if (_senserStatusInfoList.ContainsKey(type) == true)
            _senserStatusInfoList[type].powerLevel = power;
    }
    public void SetSenserDataRate(SkeletonType type, int serserID, float ratio)
    {
        if (_senserStatusInfoList.ContainsKey(type) == true)
            _senserStatusInfoList[type].dataRatio = ratio;
    }
    /// <summary>
    /// Returns null rather than throwing when the type is not in the table.
    /// </summary>
    public SenserStatusInfo GetSenserStateBySkeletonType(SkeletonType type)
    {
        if (_senserStatusInfoList.ContainsKey(type))
        {
            return _senserStatusInfoList[type];
        }
        return null;
    }

    /// <summary>
    /// Asks PNLibManager which skeleton type the hardware id belongs to, then looks that type up
    /// here. Null is returned when the library has no info or the type is absent.
    /// </summary>
    public SenserStatusInfo GetSenserStateByBySensorId(int sensorId)
    {
        PNLibSensorInfo info = PNLibManager.GetSensorsRateBySensorId(sensorId);
        if(info != null && senserStatusList.ContainsKey(info.skeletonType))
        {
            return senserStatusList[info.skeletonType];
        }
        return null;
    }

    /// <summary>
    /// Startup order: restore the model type, build the status table, initialise PNLibManager,
    /// subscribe to the serial-port events, reset the calibration and hit-data state, then start
    /// the one-second data-rate poll.
    /// </summary>
    private void Awake()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never saved, so a first run gets the enum
        // member whose value is 0.
        ClientConfig.modelType = (EnumModelType)PlayerPrefs.GetInt("ModelType");
        // Passes true when no current person exists, otherwise that user's grasp style.
        RecreateSensorStatusList(PeopleMag.CurrentPeolpe == null ? true : PeopleMag.CurrentPeolpe.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle);
        PNLibManager.init();
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortEventReceived += PNSerialPortEventReceived;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortOpenResult += PNSerialPortOpenResult;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNPowerInfoReceived += PNPowerInfoReceived;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNHubFreqInfoReceived += PNHubFreqInfoReceived;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNGyroscopeCaliResult += PNGyroscopeCaliResult;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNTaskProgress += PNTaskProgress;
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNFirmareCertReceived += PNFirmwareCertReceived;
        initForCalibration();
        initForHitData();
        // The first call happens after one period (1 s), then once per second for the life of the
        // component.
        InvokeRepeating("invokeCheckPNDateRate", REFRESH_SENSOR_DATA_RATIO_PERIOD, REFRESH_SENSOR_DATA_RATIO_PERIOD);

    }

    /// <summary>
    /// Rebuilds the table from scratch with 18 entries and zero power and rate. Names are read from
    /// LanguageCommon now, so the stored labels stay in whatever language is active at this moment.
    /// </summary>
    public void RecreateSensorStatusList(bool _isLeft)
    {
        _senserStatusInfoList.Clear();
        AddSenserStateInfo(SkeletonType.Head, LanguageCommon.GetValue("SenserStatusUI.SensorItem_Head"), SenserManager.SensorId_Head, 0f, 0);
        AddSenserStateInfo(SkeletonType.Club, LanguageCommon.GetValue("SenserStatusUI.SensorItem_Club"), SenserManager.SensorId_Club, 0f, 0);
        AddSenserStateInfo(SkeletonType.Spine2, LanguageCommon.GetValue("SenserStatusUI.SensorItem_Ribcage"), SenserManager.SensorId_Spine2, 0f, 0);
        AddSenserStateInfo(SkeletonType.Hips, LanguageCommon.GetValue("SenserStatusUI.SensorItem_Pelvis"), SenserManager.SensorId_Hips, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftShoulder, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LShoulder"), SenserManager.SensorId_LeftShoulder, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightShoulder, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RShoulder"), SenserManager.SensorId_RightShoulder, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftArm, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LArm"), SenserManager.SensorId_LeftArm, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightArm, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RArm"), SenserManager.SensorId_RightArm, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftForeArm, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LForearm"), SenserManager.SensorId_LeftForeArm, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightForeArm, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RForearm"), SenserManager.SensorId_RightForeArm, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftHand, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LHand"), SenserManager.SensorId_LeftHand, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightHand, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RHand"), SenserManager.SensorId_RightHand, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftUpLeg, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LThigh"), SenserManager.SensorId_LeftUpLeg, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightUpLeg, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RThigh"), SenserManager.SensorId_RightUpLeg, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftLeg, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LShin"), SenserManager.SensorId_LeftLeg, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightLeg, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RShin"), SenserManager.SensorId_RightLeg, 0f, 0);
        AddSenserStateInfo(SkeletonType.LeftFoot, LanguageCommon.GetValue("SenserStatusUI.SensorItem_LFoot"), SenserManager.SensorId_LeftFoot, 0f, 0);
        AddSenserStateInfo(SkeletonType.RightFoot, LanguageCommon.GetValue("SenserStatusUI.SensorItem_RFoot"), SenserManager.SensorId_RightFoot, 0f, 0);
    }
    /// <summary>
    /// Static so other code can tell that the singleton has been torn down even after the instance
    /// is gone. Exceptions from PNLibManager.destroy during shutdown are swallowed.
    /// </summary>
    public static bool destroied;
    private void OnDestroy()
    {
        try
        {
            destroied = true;
            PNLibManager.destroy();
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Runs once per frame: first deliver queued hit data to the player, then apply the latest
    /// calibration progress reported by PNLibManager.
    /// </summary>
    private void Update()
    {
        invokeCheckHitData();
        invokeCheckCalibrationProgress();
    }




    /// <summary>
    /// Full shutdown of the sensors: stop collection (sensors sleep and stop by default), drop any
    /// calibration progress, power the sensors off, and stop status refresh. The next data-rate
    /// tick then zeroes and broadcasts the table.
    /// </summary>
    public void StopSensors()
    {
        LogManager.Instance.error("StopSensors");
        StopDataCollecting();
        CancelCalibration();
        MonoSingleton<PNSerialPortSocket>.Instance.PowerOffSensors();
        enableCheckSensorStatus = false;
    }

    /// <summary>
    /// Collection is stopped around the frequency change and restarted with the current axis mode
    /// and user.
    /// </summary>
    public void SetSensorFrequency(EnumSenserChannel freq)
    {
        StopDataCollecting(true, true);
        MonoSingleton<PNSerialPortSocket>.Instance.SetFrequency(freq);
        StartDataCollecting();
    }

    /// <summary>
    /// Closing the port sets the status to Unconnect, which broadcasts unless a one-shot ignore is
    /// pending.
    /// </summary>
    private void invokeCloseSerialPort()
    {
        MonoSingleton<PNSerialPortSocket>.Instance.CloseSerialPort(false);
        currentConnectionStatus = EnumConnectionStatus.Unconnect;
    }
    /// <summary>
    /// Stops collection only when connected, but always disables status refresh, so the table is
    /// zeroed on the next tick either way.
    /// </summary>
    public void SleepSensors()
    {
        if (currentConnectionStatus == EnumConnectionStatus.Connect)
        {
            StopDataCollecting();
        }
        enableCheckSensorStatus = false;
    }

    public void StartSensors(EnmSenserAxisMode axisMode = EnmSenserAxisMode.Nine)
    {
        i_StartSensors(axisMode);
    }

    /// <summary>
    /// Two paths. If already connected, collection starts at once with the requested axis mode.
    /// Otherwise the port is opened, and collection begins later in PNSerialPortOpenResult once the
    /// port reports PortOpened.
    /// </summary>
    private void i_StartSensors(EnmSenserAxisMode axisMode)
    {
        Debug.Log(currentConnectionStatus + "   ----" + Time.time);
        if (currentConnectionStatus == EnumConnectionStatus.Connect)
        {
            Debug.Log(currentConnectionStatus + "   直接收集数据：" + Time.time);
            StartDataCollecting(axisMode);
        }
        else
        {
            // Clears the channel silently so that the hub's next frequency report counts as a
            // change and broadcasts.
            _currentSenserChannel = EnumSenserChannel.None;
            MonoSingleton<PNSerialPortSocket>.Instance.OpenSerialPort();
        }
    }

    /// <summary>
    /// Integer overload: it only changes the frequency of a connected hub; when not connected it
    /// shows prompt 5021 and does nothing else.
    /// </summary>
    public void StartSensors(int freq)
    {
        if (currentConnectionStatus == EnumConnectionStatus.Connect)
        {
            MonoSingleton<PNSerialPortSocket>.Instance.SetFrequency(freq);
        }
        else
        {
            Singleton<PromptManager>.Instance.ShowPrompt(5021);
        }
    }

    /// <summary>
    /// Every status except PortOpened counts as disconnected. The property setter broadcasts only
    /// on a real change, and the one-shot ignore flag is cleared whether or not the status changed.
    /// </summary>
    private void PNSerialPortEventReceived(object sender, SerialPortStatus data)
    {
        EnumConnectionStatus connStatus;
        switch (data)
        {
            case SerialPortStatus.PortOpened:
                connStatus = EnumConnectionStatus.Connect;
                break;
            case SerialPortStatus.PortError:
                connStatus = EnumConnectionStatus.Unconnect;
                break;
            case SerialPortStatus.PortClosed:
                connStatus = EnumConnectionStatus.Unconnect;
                break;
            case SerialPortStatus.PortInvalid:
                connStatus = EnumConnectionStatus.Unconnect;
                break;
            default:
                connStatus = EnumConnectionStatus.Unconnect;
                break;
        }
        if (connStatus != currentConnectionStatus)
        {
            currentConnectionStatus = connStatus;
        }
        ignoreNextConnectEvent = false;
    }

    public static float CheckElectricQuantityTime = 0f;
    public static readonly float CheckElectricQuantityTimeOutDur = 15.0f;
    public static readonly float DataRatoExpectForChangeID = 0.8f;

    /// <summary>
    /// Result of OpenSerialPort. On success it marks the port connected, enables status refresh and
    /// starts collection with the current axis mode. Any other result marks it disconnected and,
    /// unless muted, shows prompt 5021 and closes the progress window.
    /// </summary>
    private void PNSerialPortOpenResult(object sender, SerialPortStatus data)
    {
        switch (data)
        {
            case SerialPortStatus.PortOpened:
                {
                    currentConnectionStatus = EnumConnectionStatus.Connect;
                    enableCheckSensorStatus = true;
                    StartDataCollecting();
                }
                break;
            case SerialPortStatus.PortError:
            case SerialPortStatus.PortClosed:
            case SerialPortStatus.PortInvalid:
            default:
                currentConnectionStatus = EnumConnectionStatus.Unconnect;
                if (!ignoreNextConnectEvent)
                {
                    Singleton<PromptManager>.Instance.ShowPrompt(5021);
                    Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE);
                }
                break;
        }
        // Cleared on both outcomes so that a muted open affects only this one result.
        ignoreNextConnectEvent = false;
    }

    /// <summary>
    /// Power reports are applied only while status refresh is on and the port is connected;
    /// otherwise the table is zeroed. Both branches broadcast M_EVT_SENSERSTATE_CHANGED, except
    /// that an empty report in the active branch broadcasts nothing.
    /// </summary>
    private void PNPowerInfoReceived(object sender, List<SensorPowerInfo> list)
    {
        if (enableCheckSensorStatus && currentConnectionStatus == EnumConnectionStatus.Connect)
        {
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    // Hardware ids are 1-based and SkeletonType values are read as 0-based, so
                    // sensor id 16 updates the entry keyed by (SkeletonType)15. Types missing from
                    // the table are ignored by SetSenserPowerInfo.
                    SetSenserPowerInfo((SkeletonType)(item.sensorId - 1), item.sensorId, item.powerLevel);
                }
                Messenger.Broadcast(M_EVT_SENSERSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
        else
        {
            ClearSenserState();
            Messenger.Broadcast(M_EVT_SENSERSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// The hub reports its current channel; the setter broadcasts only if it differs from the
    /// stored one.
    /// </summary>
    private void PNHubFreqInfoReceived(object sender, EnumSenserChannel freq)
    {
        currentSenserChannel = freq;
    }

    /// <summary>
    /// Runs every REFRESH_SENSOR_DATA_RATIO_PERIOD seconds. When enabled it copies each rate
    /// PNLibManager reports into the table and broadcasts once; when disabled it zeroes the table
    /// and broadcasts on every tick.
    /// </summary>
    public void invokeCheckPNDateRate()
    {

        if (enableCheckSensorStatus)
        {
            List<PNLibSensorInfo> sensorInfos = PNLibManager.GetSensorsRate();
            if (sensorInfos.Count > 0)
            {
                foreach (var item in sensorInfos)
                {
                    SetSenserDataRate(item.skeletonType, item.sensorId, item.dataRate);
                }
                Messenger.Broadcast(M_EVT_SENSERSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
        else
        {
            ClearSenserState();
            Messenger.Broadcast(M_EVT_SENSERSTATE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    #region calibration
    public float calibrationProgress { get { return currentCalibrationProgress; } }
    public CalibrationTypes calibrationType { get { return currentCalibrationType; } }
    /// <summary>
    /// Raised at the end of the three-step gyroscope calibration: result is true only when no
    /// sensor failed, and isSteady is true in every call made by this class.
    /// </summary>
    public delegate void OnSensorCalibrationFinishedHandler(bool result, bool isSteady);
    public event OnSensorCalibrationFinishedHandler OnSensorCalibrationFinished;
    public delegate void CalibrationCalculteFinishedEvent();
    public event CalibrationCalculteFinishedEvent OnCalibrationCalculteFinished;

    /// <summary>
    /// Raised after each sensor's compass parameters have been written and persisted, with how many
    /// are done out of the number of sensors that produced parameters.
    /// </summary>
    public delegate void CalibrationProgressHandler(int sensorid, int num_done, int total);
    public event CalibrationProgressHandler OnCalibrationProgressChanged;
    /// <summary>
    /// Progress and final status of writing compass parameters to the sensors. A true stopped flag
    /// marks the end, with succ telling success from failure.
    /// </summary>
    public delegate void CalibrationStatusChangeHandler(bool stopped, bool succ, string message);
    public event CalibrationStatusChangeHandler OnCalibrationStatusChanged;

    private CalibrationTypes currentCalibrationType;
    private float currentCalibrationProgress;
    /// <summary>
    /// Latest progress pushed by PNLibManager. The callback only stores it; Update applies it on
    /// the next frame through handleCalibrationProgressReceived.
    /// </summary>
    protected KeyValuePair<CalibrationTypes, int> receivedCalibrationProgress;
    private bool _enableCheckCalibrationProgress = false;
    public bool enableCheckCalibrationProgress
    {
        get { return _enableCheckCalibrationProgress; }
        set
        {
            _enableCheckCalibrationProgress = value;
        }
    }

    public const string M_EVT_CALIBRATION_PLAN_CHANGED = "m_evt_calibration_percent_changed";

    /// <summary>
    /// Starts with T-pose and zero progress, and subscribes to PNLibManager's progress callback
    /// once, at Awake.
    /// </summary>
    private void initForCalibration()
    {
        currentCalibrationType = CalibrationTypes.Cali_TPose;
        currentCalibrationProgress = 0;
        PNLibManager.OnCalibrationProgress += PNCalibrateProgressReceived;
    }

    /// <summary>
    /// Called every frame from Update; does nothing unless a calibration started by
    /// SendCalibrateMessage is still running.
    /// </summary>
    private void invokeCheckCalibrationProgress()
    {
        if (enableCheckCalibrationProgress)
        {
            handleCalibrationProgressReceived();
        }
    }

    public void UseNewCalibrationPose(bool isUseNew)
    {
        PNLibManager.UseCalibrationMode(isUseNew);
    }

    /// <summary>
    /// Enables progress tracking and resets progress before starting the library calibration, so
    /// the stored progress matches the new type from the first frame.
    /// </summary>
    public void SendCalibrateMessage(CalibrationTypes type, bool clear = false)
    {
        enableCheckCalibrationProgress = true;
        currentCalibrationType = type;
        currentCalibrationProgress = 0;
        PNLibManager.StartCalibration(type, clear);
    }

    /// <summary>
    /// Sends the stored axis mode; the overload below sends an explicit mode without changing the
    /// stored one.
    /// </summary>
    public void SetSensorAxis()
    {
        MonoSingleton<PNSerialPortSocket>.Instance.SetSensorAxis(currentSenserAxisMode);
    }

    public void SetSensorAxis(EnmSenserAxisMode mode)
    {
        MonoSingleton<PNSerialPortSocket>.Instance.SetSensorAxis(mode);
    }

    public void SendEnableAxisModeApose()
    {
        MonoSingleton<PNSerialPortSocket>.Instance.SetAxisModeEnableApose();
    }

    /// <summary>
    /// Also overwrites the stored progress with zero for T-pose, so a stale value from the
    /// cancelled run can no longer match on a later calibration.
    /// </summary>
    public void CancelCalibration()
    {
        enableCheckCalibrationProgress = false;
        currentCalibrationType = CalibrationTypes.Cali_TPose;
        currentCalibrationProgress = 0;
        receivedCalibrationProgress = new KeyValuePair<CalibrationTypes, int>(currentCalibrationType, 0);
    }

    /// <summary>
    /// Values that arrive while tracking is off are dropped, so late reports after a cancel or
    /// after completion cannot restart progress.
    /// </summary>
    public void PNCalibrateProgressReceived(KeyValuePair<CalibrationTypes, int> value)
    {
        if (enableCheckCalibrationProgress)
        {
            receivedCalibrationProgress = value;
        }
    }
    /// <summary>
    /// Requires a connected port, and every table entry whose SkeletonType value lies from 0 to 20
    /// must have a data rate of at least 0.6. For example, one body part at 0.55 blocks
    /// calibration; types absent from the table are skipped.
    /// </summary>
    public bool readyForCalibration()
    {
        if (currentConnectionStatus != EnumConnectionStatus.Connect)
            return false;

        for (int myEnum = 0; myEnum < 21; myEnum++)
        {
            if (_senserStatusInfoList.ContainsKey((SkeletonType)myEnum))
            {
                var senserStatusInfo = _senserStatusInfoList[(SkeletonType)myEnum];

                if (senserStatusInfo.dataRatio < 0.6f)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A report for a different calibration type is ignored. The raw value is a percentage: 57
    /// becomes 0.57, a negative value is clamped to 0, and anything above 0.99 (for example 100)
    /// becomes 1.0 and stops further tracking. Every matching frame broadcasts
    /// M_EVT_CALIBRATION_PLAN_CHANGED, even if the value did not change.
    /// </summary>
    public void handleCalibrationProgressReceived()
    {
        if (enableCheckCalibrationProgress && receivedCalibrationProgress.Key == currentCalibrationType)
        {
            currentCalibrationProgress = receivedCalibrationProgress.Value / 100f;
            if (currentCalibrationProgress < 0)
            {
                currentCalibrationProgress = 0;
            }
            else if (currentCalibrationProgress > 0.99f)
            {
                currentCalibrationProgress = 1.0f;
                enableCheckCalibrationProgress = false;
            }

            Messenger.Broadcast(SenserManager.M_EVT_CALIBRATION_PLAN_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    #endregion


    #region sensor gyroscope and compass calibration
    /// <summary>
    /// One flag per sensor id 1–18, stored at index id − 1. CaliGyroscope sets all flags to true;
    /// each step result clears the flags of the ids it lists as failed.
    /// </summary>
    public bool[] gyroscopeCaliResult = new bool[SensorId_Club];
    /// <summary>
    /// Counts the step results received since CaliGyroscope, so each result knows which command to
    /// send next.
    /// </summary>
    int gyroscopeCaliStep = 0;
    /// <summary>
    /// State machine driven by hardware replies. Result 1 triggers step 2, result 2 triggers step
    /// 3, result 3 tallies the flags and raises OnSensorCalibrationFinished, and any later result
    /// reports failure. A failure in an early step stays recorded through the later steps.
    /// </summary>
    public void PNGyroscopeCaliResult(object sender, List<byte> failedList)
    {
        gyroscopeCaliStep++;
        if (failedList != null)
        {
            foreach (var id in failedList)
            {
                gyroscopeCaliResult[id - 1] = false;
            }
        }

        switch (gyroscopeCaliStep)
        {
            case 1:
                {
                    MonoSingleton<PNSerialPortSocket>.Instance.GroupGyroscopeCaliStep2();
                    break;
                }
            case 2:
                {
                    MonoSingleton<PNSerialPortSocket>.Instance.GroupGyroscopeCaliStep3();
                    break;
                }
            case 3:
                {
                    // errCount counts false flags across all 18 slots. For example, if sensors 3
                    // and 17 failed, errCount is 2 and the finished event reports false.
                    string resultStr = string.Empty;
                    int errCount = 0;
                    for (int i = 0; i < gyroscopeCaliResult.Length; i++)
                    {
                        errCount += gyroscopeCaliResult[i] ? 0 : 1;
                        resultStr += string.Format("\t{0}: {1}\r\n", i + 1, gyroscopeCaliResult[i]);
                    }
                    Debug.LogFormat("Steady Cali Fin\r\n{0}", resultStr);
                    if (OnSensorCalibrationFinished != null)
                        OnSensorCalibrationFinished(errCount == 0, true);
                    break;
                }
            default:
                {
                    if (OnSensorCalibrationFinished != null)
                        OnSensorCalibrationFinished(false, true);
                    break;
                }
        }
    }

    /// <summary>
    /// Collection is stopped first, and the step counter and flags are reset before the start
    /// command, so the first result that arrives counts as step 1.
    /// </summary>
    public void CaliGyroscope()
    {
        StopDataCollecting();
        gyroscopeCaliStep = 0;
        for (int i = 0; i < gyroscopeCaliResult.Length; i++)
        {
            gyroscopeCaliResult[i] = true;
        }
        MonoSingleton<PNSerialPortSocket>.Instance.GroupGyroscopeCaliStart();
    }

    /// <summary>
    /// Compass calibration state shared by the config coroutine, the data handler and the
    /// write-back coroutine. Raw samples are stored as flat x, y, z shorts per sensor id; ids whose
    /// fit succeeded are recorded in calibrationDoneSets; the 48-byte result to write back is
    /// stored per id in sensorCaliParams.
    /// </summary>
    public Dictionary<int, IList<short>> sensorCaliDatas = new Dictionary<int, IList<short>>();
    public HashSet<int> calibrationDoneSets = new HashSet<int>();
    public Dictionary<int, byte[]> sensorCaliParams = new Dictionary<int, byte[]>();
    private const int MAX_COMPASSCALI_DATA_BUFFER = 6000;
    /// <summary>
    /// Buffer limits in shorts. MAX is 6000, that is 2000 x/y/z triples, and MIN is 6000 / 3 + 1 =
    /// 2001, that is 667 triples. Both are multiples of 3, so trimming keeps whole triples.
    /// </summary>
    private const int MIN_COMPASSCALI_DATA_BUFFER = MAX_COMPASSCALI_DATA_BUFFER / 3 + 1;
    /// <summary>
    /// Decides which sensor ids take part in compass calibration; every compass loop checks it as
    /// well as sensorIdsToRotate.
    /// </summary>
    public IPNSensorFilter caliSensorFilter = new FullbodyModelSensorFilter();

    public IList<int> sensorIdsToRotate = new List<int>();
    /// <summary>
    /// Must run before CaliCompassConfig, because the config, data and write-back steps only handle
    /// ids listed here. Each non-club entry whose data rate is strictly above the threshold is
    /// added, unless the optional filter ignores its id.
    /// </summary>
    public void storeRoationSensorIds(float _dataRatio, IPNSensorFilter _filter = null)
    {
        sensorIdsToRotate.Clear();
        foreach (var type in senserStatusList.Keys)
        {
            if (SkeletonType.Club != type)
            {
                if (_filter != null && _filter.Ignore(senserStatusList[type].sensorId))
                {
                    continue;
                }
                var info = senserStatusList[type];
                if (info != null && info.dataRatio > _dataRatio)
                {
                    sensorIdsToRotate.Add(senserStatusList[type].sensorId);
                }
            }
        }
    }

    /// <summary>
    /// Both the number of polls before a resend and the number of resends in the compass config
    /// coroutine.
    /// </summary>
    private const int MAX_SENSOR_COMMAND_TRY_TIMES = 5;
    /// <summary>
    /// Resets all compass buffers before the coroutine starts. StopDataCollecting is called with
    /// sleepSensor set to false, while stopsensors keeps its default of true.
    /// </summary>
    public void CaliCompassConfig()
    {
        StopDataCollecting(false);
        sensorCaliDatas.Clear();
        sensorCaliParams.Clear();
        calibrationDoneSets.Clear();
        StartCoroutine(CompassCaliConfigCoroutine());
    }

    public bool canCompassCaliStart = false;
    /// <summary>
    /// Phase one sends the first calibration command to each selected sensor and waits for an
    /// acknowledgement with the matching frame index. Phase two requests the data stream until
    /// caliDatas is non-empty. canCompassCaliStart becomes true only if both phases succeed; any
    /// give-up leaves it false.
    /// </summary>
    private IEnumerator CompassCaliConfigCoroutine()
    {
        canCompassCaliStart = false;
        // Data mode is stopped, and 0.3 s allowed to pass, before the per-sensor commands are
        // sent.
        MonoSingleton<PNSerialPortSocket>.Instance.StopDataMode();
        yield return new WaitForSeconds(0.3f);
        int try_times = 0;
        int counter = 0;
        byte frameIdx = 0;
        string message = string.Empty;

        message = string.Format("Sending calibration command to all sensors");
        // Ids 1 to 17 only; the club id is the exclusive bound.
        for (int sensorid = 1; sensorid < SensorId_Club; sensorid++)
        {
            if (caliSensorFilter.Ignore(sensorid))
            {
                continue;
            }
            if (!this.sensorIdsToRotate.Any(id => id == sensorid))
            {
                continue;
            }
            frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SendCompassCali1(sensorid);
            message = string.Format("Send calibration command to sensor {0}, frame index = {1}", sensorid, frameIdx);
            Debug.LogError(message);
            yield return new WaitForSeconds(0.5f);
            try_times = 0;
            counter = 0;
            // Retry rule: after the first 0.5 s, four polls 0.3 s apart, then a resend and a 1 s
            // wait, up to five resends. Worst case per sensor is about 0.5 + 6 × 1.2 + 5 × 1 =
            // 12.7 s before the coroutine gives up for all remaining sensors.
            while (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx)
            {
                counter++;
                if (counter < MAX_SENSOR_COMMAND_TRY_TIMES)
                {
                    yield return new WaitForSeconds(0.3f);
                }
                else if (try_times < MAX_SENSOR_COMMAND_TRY_TIMES)
                {
                    // A resend returns a new frame index, and only a reply to the newest send
                    // satisfies the loop.
                    frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SendCompassCali1(sensorid);
                    counter = 0;
                    try_times++;
                    message = string.Format("Send calibration command to sensor {0}, try times {1}, frame index = {2}", sensorid, try_times, frameIdx);
                    Debug.LogError(message);
                    yield return new WaitForSeconds(1f);
                }
                else
                {
                    message = string.Format("Sending calibration command to sensor id {0} failed, no response data!", sensorid);
                    Debug.LogError(message);
                    yield break;

                }
            }
        }

        // Old samples are cleared first, so the wait below only succeeds on data that arrives
        // after this request.
        MonoSingleton<PNSerialPortSocket>.Instance.clearCompassCalidata();
        message = "Sending calibration command(get data)!";
        frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SendCompassCali2();
        try_times = 0;
        counter = 0;
        // Same two-level retry as above, with 1 s polls and a 0.4 s pause after each of up to five
        // resends.
        while (MonoSingleton<PNSerialPortSocket>.Instance.caliDatas.Count <= 0)
        {
            counter++;
            if (counter < MAX_SENSOR_COMMAND_TRY_TIMES)
            {
                yield return new WaitForSeconds(1f);
            }
            else if (try_times < MAX_SENSOR_COMMAND_TRY_TIMES)
            {
                message = string.Format("Send calibration command(get data), try times {0}", try_times);
                Debug.LogError(message);
                frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SendCompassCali2();
                counter = 0;
                try_times++;
                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                message = "Sending calibration command(get data) failed, no response data!";
                Debug.LogError(message);
                yield break;

            }
        }

        message = "Compass calibration Config finished!";
        canCompassCaliStart = true;
        MonoSingleton<PNSerialPortSocket>.Instance.CompassCaliStart();
        yield break;
    }

    /// <summary>
    /// Forwards to OnCalibrationStatusChanged when a listener exists.
    /// </summary>
    void CompassCalibrationProgressChanged(bool stopped, bool succ, string message)
    {
        if (OnCalibrationStatusChanged != null)
            OnCalibrationStatusChanged(stopped, succ, message);
    }

    /// <summary>
    /// Subscribes the sample handler. FinishCompassCalibration removes it again, so each start
    /// needs exactly one finish to avoid duplicate handling.
    /// </summary>
    public void StartCompassCalibration()
    {
        MonoSingleton<PNSerialPortSocket>.Instance.OnCompassCaliDataReceived += OnCompassCaliDataReceived;
    }
    /// <summary>
    /// Unsubscribes and stops the hardware stream in every case. Only when succ is true is
    /// OnCalibrationCalculteFinished raised and the parameters written back.
    /// </summary>
    public void FinishCompassCalibration(bool succ = true)
    {
        MonoSingleton<PNSerialPortSocket>.Instance.OnCompassCaliDataReceived -= OnCompassCaliDataReceived;

        MonoSingleton<PNSerialPortSocket>.Instance.CompassCaliStop();

        if (succ)
        {
            if (OnCalibrationCalculteFinished != null)
                OnCalibrationCalculteFinished();
            StartCoroutine(ConfigSensorCalibrationParams());
        }
    }

    /// <summary>
    /// For each selected sensor that produced parameters, it writes the parameters, then makes them
    /// persistent on the sensor. Each write needs a reply with the matching frame index and three
    /// zero status bytes. Progress is reported per sensor, and the first sensor that still fails
    /// after all retries ends the whole run with a failure status.
    /// </summary>
    private IEnumerator ConfigSensorCalibrationParams()
    {
        int done = 0;
        string message = string.Empty;
        string confFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfData");
        string confTryFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfDataTry");
        string confFailedFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfDataFailed");
        string persistentConfFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfData");
        string persistentConfTryFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfDataTry");
        string persistentConfFailedFormat = Client.Language.LanguageCommon.GetValue("SensorCali.RotationCali.MessageWriteConfDataFailed");
        // Ids without new parameters are logged and skipped, not treated as failures, so the run
        // can still end with a success message.
        for (int sensorid = 1; sensorid < SensorId_Club; sensorid++)
        {
            if (caliSensorFilter.Ignore(sensorid))
            {
                continue;
            }
            if (!this.sensorIdsToRotate.Any(id => id == sensorid))
            {
                continue;
            }
            if (!sensorCaliParams.ContainsKey(sensorid) ||
                !sensorCaliParams[sensorid].Any())
            {
                Debug.LogErrorFormat("Sensor {0} has no new calibration config data!", sensorid);
                continue;
            }
            message = string.Format(confFormat, sensorid);
            CompassCalibrationProgressChanged(false, false, message);
            Debug.Log(message);
            byte frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.CompassSetCalibrationData(sensorid, sensorCaliParams[sensorid]);
            yield return 0;
            int try_times = 0;
            int counter = 0;
            while (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
            {
                // A reply with the right frame index but a non-zero status is logged; the loop
                // keeps waiting and later resends.
                if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult != null &&
                    MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex == frameIdx)
                {
                    Debug.LogErrorFormat(confFormat + " error: {1},{2},{3}",
                        sensorid, MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0],
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1],
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2]);
                }

                // Four 1 s polls, then a resend, up to MAX_SENSOR_COMMAND_TRY_TIMES resends; the
                // next time the poll count reaches 5, the run fails.
                counter++;
                if (counter < 5)
                {
                    yield return new WaitForSeconds(1f);
                }
                else if (try_times < MAX_SENSOR_COMMAND_TRY_TIMES)
                {
                    message = string.Format(confTryFormat, sensorid, try_times + 1);
                    CompassCalibrationProgressChanged(false, false, message);
                    Debug.Log(message);
                    frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.CompassSetCalibrationData(sensorid, sensorCaliParams[sensorid]);
                    counter = 0;
                    try_times++;
                    // Yielding a plain integer makes Unity resume on the next frame, so the first
                    // check after a resend happens one frame later.
                    yield return 2;
                }
                else
                {
                    message = string.Format(confFailedFormat, sensorid);
                    CompassCalibrationProgressChanged(true, false, message);
                    Debug.LogError(message);
                    yield break;
                }
            }

            message = string.Format(persistentConfFormat, sensorid);
            CompassCalibrationProgressChanged(false, false, message);
            Debug.Log(message);
            // The persist step uses the same acknowledgement and retry rules as the write step
            // above.
            frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SensorDataPersistent(sensorid);
            yield return new WaitForSeconds(0.5f);
            try_times = 0;
            counter = 0;
            while (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
            {
                counter++;
                if (counter < 5)
                {
                    yield return new WaitForSeconds(1f);
                }
                else if (try_times < MAX_SENSOR_COMMAND_TRY_TIMES)
                {
                    message = string.Format(persistentConfTryFormat, sensorid, try_times + 1);
                    CompassCalibrationProgressChanged(false, false, message);
                    Debug.Log(message);
                    frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.SensorDataPersistent(sensorid);
                    counter = 0;
                    try_times++;
                    yield return 2;
                }
                else
                {
                    message = string.Format(persistentConfFailedFormat, sensorid);
                    CompassCalibrationProgressChanged(true, false, message);
                    Debug.LogError(message);
                    yield break;
                }
            }

            // The total is sensorCaliParams.Keys.Count, so with parameters for five sensors the
            // calls report 1/5 through 5/5.
            if (OnCalibrationProgressChanged != null)
                OnCalibrationProgressChanged.Invoke(sensorid, ++done, sensorCaliParams.Keys.Count);
        }

        // Reached only when no sensor exhausted its retries.
        CompassCalibrationProgressChanged(true, true, Client.Language.LocalLanguage.instance.GetValue("SensorCali.RotationCali.MessageDone"));
        yield break;
    }

    /// <summary>
    /// Sample handler. It first checks whether every selected sensor is done and, if so, finishes
    /// the calibration. Otherwise it buffers the new triples and tries a fit for each sensor still
    /// pending. A successful fit marks the sensor done and stores its 48-byte parameters, and an
    /// oversized buffer is trimmed to its newest samples.
    /// </summary>
    public void OnCompassCaliDataReceived(object sender, IList<CompassCaliData> datas)
    {

        // Completion is checked before the new samples are processed, so finishing happens on the
        // batch after the last successful fit. An empty sensorIdsToRotate finishes on the first
        // batch.
        if (calibrationDoneSets.Count() >= sensorIdsToRotate.Count())
        {
            FinishCompassCalibration();
            return;
        }
        foreach (var data in datas)
        {
            // Only ids 1–17 are accepted; the club and out-of-range ids are dropped.
            if (data.sensorID < 1 || data.sensorID >= SensorId_Club)
            {
                continue;
            }
            if (caliSensorFilter.Ignore(data.sensorID))
            {
                continue;
            }
            if (!this.sensorIdsToRotate.Any(id => id == data.sensorID))
            {
                continue;
            }

            // Samples for sensors that are already done are discarded; a buffer is created on
            // first use.
            if (!calibrationDoneSets.Contains(data.sensorID))
            {
                if (!sensorCaliDatas.ContainsKey(data.sensorID) || sensorCaliDatas[data.sensorID] == null)
                {
                    sensorCaliDatas[data.sensorID] = new List<short>();
                }
                sensorCaliDatas[data.sensorID].Add(data.x);
                sensorCaliDatas[data.sensorID].Add(data.y);
                sensorCaliDatas[data.sensorID].Add(data.z);
            }
        }


        // Output buffers for EmagCalib.emag_calib_msp: nine floats and three floats, reused for
        // every sensor in this batch.
        float[] M = new float[9];
        float[] B = new float[3];
        foreach (var sensorid in sensorCaliDatas.Keys)
        {
            if (caliSensorFilter.Ignore(sensorid))
            {
                continue;
            }
            if (!this.sensorIdsToRotate.Any(id => id == sensorid))
            {
                continue;
            }
            if (calibrationDoneSets.Contains(sensorid))
            {
                continue;
            }
            // Fit settings passed to the library unchanged on every attempt.
            EMAG_CALIB_CFG_t cfg = new EMAG_CALIB_CFG_t();
            cfg.grip_threshold = 40;
            cfg.point_threshold_percent = 0.33f;
            var samples = sensorCaliDatas[sensorid].ToArray();
            // The count passed is the number of shorts, which is three times the number of
            // triples.
            if (EmagCalib.emag_calib_msp(samples, (uint)samples.Count(), 0, 0, 0, false, cfg, M, B))
            {
                Debug.LogErrorFormat("Sensor id {0} is calibrated succ!", sensorid);
                calibrationDoneSets.Add(sensorid);
                // Layout: the nine floats of the first buffer, read in order i * 3 + j, then the
                // three floats of the second, each as 4 bytes from BitConverter in platform byte
                // order. 12 × 4 = 48 bytes fill the array exactly.
                byte[] sendData = new byte[3 * 16];
                int idx = -1;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        var bytes = BitConverter.GetBytes(M[i * 3 + j]);
                        for (int k = 0; k < bytes.Count(); k++)
                        {
                            sendData[++idx] = bytes[k];
                        }
                    }
                }
                for (int i = 0; i < B.Count(); i++)
                {
                    var bytes = BitConverter.GetBytes(B[i]);
                    for (int k = 0; k < bytes.Count(); k++)
                    {
                        sendData[++idx] = bytes[k];
                    }
                }


                sensorCaliParams[sensorid] = sendData;
                continue;
            }

            // A failed fit keeps collecting. Once a buffer reaches 6000 shorts it is cut to its
            // newest 2001. Because every count here is a multiple of 3, removing from the front
            // keeps the x, y, z alignment; the last loop guarantees whole triples.
            if (sensorCaliDatas[sensorid].Count() >= MAX_COMPASSCALI_DATA_BUFFER)
            {
                while (sensorCaliDatas[sensorid].Count() > MIN_COMPASSCALI_DATA_BUFFER)
                {
                    sensorCaliDatas[sensorid].RemoveAt(0);
                }

                while (sensorCaliDatas[sensorid].Count() % 3 != 0)
                {
                    sensorCaliDatas[sensorid].RemoveAt(sensorCaliDatas[sensorid].Count() - 1);
                }
            }
        }
    }




    /// <summary>
    /// Sensor ids the caller asked to upgrade. Only these are compared against the latest versions
    /// and later sent jump commands.
    /// </summary>
    public IList<int> sensorIdsToUpgrade = new List<int>();

    void PNTaskProgress(object sender, List<string> progress)
    {
    }

    #endregion sensor gyroscope and compass calibration


    #region hitdata
    /// <summary>
    /// Gates whether incoming hit and club frames are queued. It is set by StartDataCollecting and
    /// cleared by StopDataCollecting.
    /// </summary>
    public bool enableReceiveHitData
    {
        get
        {
            return _enableReceiveHitData;
        }
        set
        {
            _enableReceiveHitData = value;
        }
    }



    /// <summary>
    /// Runs once from Awake; empties the shared queue and clears the drain timestamp.
    /// </summary>
    private void initForHitData()
    {
        currentHitDataQueue.Clear();
        lastBroadcastHitDataTime = 0;
    }

    private const int BROADCAST_HITDATA_FRAME_COUNT = 8 * 60;
    private bool _enableReceiveHitData = false;
    private bool enableBroadcastHitData = false;
    /// <summary>
    /// Holds DateTime.Now.Ticks from the last drain that found data. Zero means no drain has
    /// happened since broadcasting was last started, stopped or disabled.
    /// </summary>
    long lastBroadcastHitDataTime = 0;

    private void invokeCheckHitData()
    {
        handleHitDataReceived();
    }

    /// <summary>
    /// Static, so every instance and every collection session share one queue. StartDataCollecting
    /// clears it and binds it to the current user.
    /// </summary>
    static PNHitDataQueue currentHitDataQueue = new PNHitDataQueue();

    public void ClearHitDataQueue()
    {
        currentHitDataQueue.Clear();
    }

    public void StartDataCollecting()
    {
        StartDataCollecting(currentSenserAxisMode);
    }

    /// <summary>
    /// Uses the current user from DataManager and that user's current club, and sends the
    /// start-recording command.
    /// </summary>
    public void StartDataCollecting(EnmSenserAxisMode axisMode)
    {
        StartDataCollecting(DataManager.Instance.usersData.CurrentApplyUser,
            DataManager.Instance.usersData.CurrentApplyUser.bagInfo.GetCurrentClub(),
            true, axisMode);
    }

    public void ResumeDataCollecting()
    {
        ResumeDataCollecting(currentSenserAxisMode);
    }

    /// <summary>
    /// Same setup as StartDataCollecting, but startSensors is false, so no recording command is
    /// sent to sensors that are assumed to be still streaming.
    /// </summary>
    public void ResumeDataCollecting(EnmSenserAxisMode axisMode)
    {
        StartDataCollecting(DataManager.Instance.usersData.CurrentApplyUser,
            DataManager.Instance.usersData.CurrentApplyUser.bagInfo.GetCurrentClub(),
            false, axisMode);
    }


    /// <summary>
    /// Configures PNLibManager and the queue for the user and club before enabling intake, so
    /// frames that arrive after this call are attributed to the right player. It also turns on
    /// broadcasting and status refresh.
    /// </summary>
    public void StartDataCollecting(UserInfo user, ClubInfo club, bool startSensors, EnmSenserAxisMode axisMode)
    {
        PNLibManager.SetCurrentPlayer(user);
        PNLibManager.SetCurrentClubInfo(club);
        currentHitDataQueue.Clear();
        currentHitDataQueue.SetApplyUser(user);

        PNLibManager.initForSensors();
        PNLibManager.StartHitDataCollecting();

        if (startSensors)
        {
            if (axisMode == EnmSenserAxisMode.Nine)
            {
                MonoSingleton<PNSerialPortSocket>.Instance.StartRealtimeRecording();
            }
            else
            {
                MonoSingleton<PNSerialPortSocket>.Instance.StartSixAxisRealtimeRecording();
            }
        }
        enableReceiveHitData = true;
        enableBroadcastHitData = true;
        // With no club, the queue is told not to collect club data and no impact threshold is
        // sent; with a club, the threshold from the config is applied.
        if (club == null)
        {
            currentHitDataQueue.IsClubCollecting = false;
        }
        else
        {
            currentHitDataQueue.IsClubCollecting = true;
            MonoSingleton<PNSerialPortSocket>.Instance.SetImpactThreshold(Base.It.ConfigData.impactAngleSpeedThreshold);
        }


        enableCheckSensorStatus = true;
    }


    /// <summary>
    /// Disables intake and broadcasting first, so frames that arrive during shutdown are not
    /// queued, then tells the port to stop recording and the library to stop hit collection.
    /// </summary>
    public void StopDataCollecting(bool sleepSensor = true, bool stopsensors = true)
    {
        enableReceiveHitData = false;
        enableBroadcastHitData = false;
        lastBroadcastHitDataTime = 0;
        MonoSingleton<PNSerialPortSocket>.Instance.StopRealtimeRecording(sleepSensor, stopsensors);
        PNLibManager.StopHitDataCollecting();
    }
    public void PNHitDataReceived(PNHitData data)
    {
        if (enableReceiveHitData)
        {
            currentHitDataQueue.Enqueue(data);
        }
    }

    /// <summary>
    /// Counts requests for triggered club data since the last triggered frame arrived; capped at 3
    /// in PNBufferedClubDataReceived.
    /// </summary>
    int getTriggeredDataCount = 0;
    public void PNTriggeredClubDataReceived(PNTriggeredBoneData data)
    {
        getTriggeredDataCount = 0;
        if (enableReceiveHitData)
        {
            currentHitDataQueue.EnqueueTiggeredClubData(data);
        }
    }



    /// <summary>
    /// While the queue lacks valid triggered data, each buffered frame asks the hub for it again,
    /// at most three times until a triggered frame arrives or CheckFullBufferedData resets the
    /// count. The request is sent even while intake is disabled.
    /// </summary>
    public void PNBufferedClubDataReceived(PNBufferedBoneData data)
    {
        if (!currentHitDataQueue.hasValidTriggeredData() && getTriggeredDataCount < 3)
        {
            MonoSingleton<PNSerialPortSocket>.Instance.GetTriggeredClubData();
            getTriggeredDataCount++;
        }


        if (enableReceiveHitData)
        {
            currentHitDataQueue.EnqueueBufferedClubData(data);
        }
    }

    public void StartHitDataBroadcasting()
    {
        enableBroadcastHitData = true;
        lastBroadcastHitDataTime = 0;
    }
    public void StopHitDataBroadcasting()
    {
        enableBroadcastHitData = false;
        lastBroadcastHitDataTime = 0;
    }
    /// <summary>
    /// Called every frame. Disabled broadcasting resets the timestamp and returns. Otherwise the
    /// whole queue is drained in one frame, and each frame's data goes to the first person in
    /// G_PeopleList, with a flag that is true only for the item that empties the queue.
    /// </summary>
    public void handleHitDataReceived()
    {
        if (!enableBroadcastHitData)
        {
            lastBroadcastHitDataTime = 0;
            return;
        }
        long count = lastBroadcastHitDataTime == 0 ? 1 : ((System.DateTime.Now.Ticks - lastBroadcastHitDataTime) * BROADCAST_HITDATA_FRAME_COUNT) / 10000000L + 1;

        int i = 0;
        if (currentHitDataQueue.Count > 0 && i < count)
            lastBroadcastHitDataTime = System.DateTime.Now.Ticks;

        // Null entries are still dequeued but not forwarded, so they never stall the drain.
        while (currentHitDataQueue.Count > 0)
        {
            PNHitData hitData = currentHitDataQueue.Dequeue();
            if (hitData != null)
            {
                PeopleMag.Instance.G_PeopleList[0].PNHitDataReceived(hitData, currentHitDataQueue.Count == 0);
            }
            i++;
        }
    }

    public bool isAllSensorConnected(bool includeClub, IPNSensorFilter _filter = null)
    {
        return isAllSensorConnected(includeClub, 0.5f, _filter);
    }

    /// <summary>
    /// Counts every table entry that is not excluded (the club unless includeClub, and ids the
    /// filter ignores) and requires each counted entry's rate to be strictly above the threshold. A
    /// table with nothing counted returns true, because 0 equals 0.
    /// </summary>
    public bool isAllSensorConnected(bool includeClub, float _dataRatio, IPNSensorFilter _filter = null)
    {
        int connectedCnt = 0;
        int totalCnt = 0;
        foreach (var type in senserStatusList.Keys)
        {
            if (!includeClub && SkeletonType.Club == type)
            {
                continue;
            }
            if (_filter != null && _filter.Ignore(senserStatusList[type].sensorId))
            {
                continue;
            }
            totalCnt++;
            var info = senserStatusList[type];
            if (info != null && info.dataRatio > _dataRatio)
            {
                connectedCnt++;
            }
        }
        return totalCnt == connectedCnt;
    }

    #endregion


    /// <summary>
    /// Pauses broadcasting and schedules CheckFullBufferedData after waitingTime seconds, replacing
    /// any pending check so that only the latest wait applies.
    /// </summary>
    public void WaitForFullBufferedData(float waitingTime)
    {
        if (IsInvoking("CheckFullBufferedData"))
        {
            CancelInvoke("CheckFullBufferedData");
        }
        Invoke("CheckFullBufferedData", waitingTime);
        StopHitDataBroadcasting();
    }

    /// <summary>
    /// Stops raw-data saving if configured, drops the pending check and resumes broadcasting at
    /// once.
    /// </summary>
    public void CancelWaitForFullBufferedData()
    {
        if (Base.It.ConfigData.enableSaveRawData)
        {
            PNLibManager.StopHitDataFileSaving();
        }

        if (IsInvoking("CheckFullBufferedData"))
        {
            CancelInvoke("CheckFullBufferedData");
        }
        StartHitDataBroadcasting();
    }
    /// <summary>
    /// Runs when the wait expires. If the queue holds complete buffered club data, broadcasting
    /// resumes and the method returns true. Otherwise the queue and the first person's data are
    /// cleared, the progress window closes, either the swing-missed window or prompt 5015 is shown,
    /// and the play button is set to StopRecord.
    /// </summary>
    public bool CheckFullBufferedData()
    {
        if (Base.It.ConfigData.enableSaveRawData)
        {
            PNLibManager.StopHitDataFileSaving();
        }
        // The buffered club queue is cleaned and the retry counter reset before the completeness
        // check.
        currentHitDataQueue.CleanBufferedClubDataQueue();
        getTriggeredDataCount = 0;

        if (currentHitDataQueue.HasFullBufferedData)
        {
            StartHitDataBroadcasting();
            return true;
        }
        else
        {
            currentHitDataQueue.Clear();
            PeopleMag.Instance.G_PeopleList[0].Clear();
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE);
            if (MainUIContext.Instance.isShowSwingMissedWnd)
            {
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, SHOW_EFFECT.ZOOM);
            }
            else
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5015);
            }
            MainUIContext.Instance.PlayBtnEventTypeEnum = PlayBtnEventType.StopRecord;
        }
        return false;
    }

    #region sensor firmware upgrade
    public delegate void FirmwareDownloadFinishHandler(bool result, string reason);
    public FirmwareDownloadFinishHandler OnFirmwareDownloadFinished;

    public delegate void OnProgressHandler(string progressName);
    public event OnProgressHandler OnProgress;


    public delegate void OnUpdateFirmWareFinishedHandler(bool result, string reason);
    public event OnUpdateFirmWareFinishedHandler OnUpdateFirmWareFinished;

    /// <summary>
    /// Set by the certificate event handler. Only the arrival matters here; the certificate bytes
    /// are not stored by this handler.
    /// </summary>
    bool PNFimwareCertReceived = false;
    private void PNFirmwareCertReceived(object sender, List<byte> cert)
    {
        PNFimwareCertReceived = true;
    }

    /// <summary>
    /// Requests the certificate and polls the flag up to 1000 times, 0.005 s apart. That is at
    /// least 5 s, and usually more because each wait lasts at least one frame. Callers read
    /// PNFimwareCertReceived afterwards to tell success from timeout.
    /// </summary>
    private IEnumerator GetFirmwareCert()
    {
        PNFimwareCertReceived = false;
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetFirmareCert();
        yield return 0;
        int cnt = 0, MAX_FIMWARE_CERT_WAIT_TIME = 1000;
        while (cnt < MAX_FIMWARE_CERT_WAIT_TIME)
        {
            if (PNFimwareCertReceived)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.005f);
            cnt++;
        }
        yield break;

    }
    public delegate void FirmwareUpgradeStatusChanged(int _id, int _subid, FirmwareUpgradeStatus _status, string _msg);
    public FirmwareUpgradeStatusChanged OnFirmwareUpgradeStatusChanged;

    /// <summary>
    /// Status passed to OnFirmwareUpgradeStatusChanged for the hub, each sensor, or the stage as a
    /// whole.
    /// </summary>
    public enum FirmwareUpgradeStatus
    {
        NotStart = 0,
        InProgress = 1,
        Done = 2,
        Failed = 3
    }
    void HandleFirmwareUpgradeStatusChanged(int _id, int _subid, FirmwareUpgradeStatus _status, string _msg)
    {
        if (null != OnFirmwareUpgradeStatusChanged)
        {
            OnFirmwareUpgradeStatusChanged(_id, _subid, _status, _msg);
        }
    }

    #region firmware update
    /// <summary>
    /// Shared between the hub stages. UpdateFirmWare_HubBoot or UpdateFirmWare_HubApp set it to
    /// false on failure, and the runner stops when it is false after each hub stage.
    /// </summary>
    public bool hubFirmwareUpgradeReult = true;
    /// <summary>
    /// Upgrade runner, started by CheckFirmwareversionAndStart. Each stage runs only if upgradeDict
    /// lists something for it and a fresh certificate arrives first. A hub failure ends the run.
    /// Sensor stages run only while some listed sensor has not failed yet. Afterwards the runner
    /// sends jump commands, invalidates the stored versions, re-requests them, resets the hub, and
    /// checks the result after GetFirmwareVersionDur seconds.
    /// </summary>
    private IEnumerator FirmwareUpgradeRunning()
    {
        hubFirmwareUpgradeReult = true;
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmwareUpgrade"));

        //Check for hub update
        if (upgradeDict["hubboot"].Any())
        {
            // Yielding the enumerator directly makes this coroutine wait until GetFirmwareCert has
            // finished.
            yield return GetFirmwareCert();
            if (!PNFimwareCertReceived)
            {
                OnUpdateFirmWareFinished(false, "get firmware cert failed");
                yield break;
            }
            yield return StartCoroutine(UpdateFirmWare_HubBoot());
        }
        if (!hubFirmwareUpgradeReult)
        {
            Debug.LogError("Hub firmware1 upgrade failed, quit!");
            OnUpdateFirmWareFinished(false, "Hub firmware1 upgrade failed.");
            yield break;
        }
        if (upgradeDict["hubapp"].Any())
        {
            yield return GetFirmwareCert();
            if (!PNFimwareCertReceived)
            {
                OnUpdateFirmWareFinished(false, "get firmware cert failed");
                yield break;
            }
            yield return StartCoroutine(UpdateFirmWare_HubApp());
        }
        if (!hubFirmwareUpgradeReult)
        {
            Debug.LogError("Hub firmware2 upgrade failed, quit!");
            OnUpdateFirmWareFinished(false, "Hub firmware2 upgrade failed.");
            yield break;
        }


        //Check for sennsor update
        if (upgradeDict["sensorboot"].Any() && upgradeDict["sensorboot"].Count > updateFailedSensorIds.Count)
        {
            // The Count check skips a sensor stage when every listed sensor is already in
            // updateFailedSensorIds, because earlier stages add failed sensors to that list.
            yield return GetFirmwareCert();
            if (!PNFimwareCertReceived)
            {
                OnUpdateFirmWareFinished(false, "get firmware cert failed");
                yield break;
            }
            yield return StartCoroutine(UpdateFirmWare_SensorBoot(upgradeDict["sensorboot"], updateFailedSensorIds));
        }
        if (upgradeDict["sensorm0"].Any() && upgradeDict["sensorm0"].Count > updateFailedSensorIds.Count)
        {
            yield return GetFirmwareCert();
            if (!PNFimwareCertReceived)
            {
                OnUpdateFirmWareFinished(false, "get firmware cert failed");
                yield break;
            }
            yield return StartCoroutine(UpdateFirmWare_SensorM0(upgradeDict["sensorm0"], updateFailedSensorIds));
        }
        if (upgradeDict["sensorm4"].Any() && upgradeDict["sensorm4"].Count > updateFailedSensorIds.Count)
        {
            yield return GetFirmwareCert();
            if (!PNFimwareCertReceived)
            {
                OnUpdateFirmWareFinished(false, "get firmware cert failed");
                yield break;
            }
            yield return StartCoroutine(UpdateFirmWare_SensorM4(upgradeDict["sensorm4"], updateFailedSensorIds));
        }

        string message = string.Empty;
        // Only logs the failed ids; they are excluded from the jump step below.
        if (updateFailedSensorIds.Any())
        {
            foreach (var i in updateFailedSensorIds)
            {
                message += i + ",";
            }
            Debug.LogError("sensorIds to failed: " + message);
        }

        //Check which sensor need to do the jump process.
        {
            sensorIdsToJump.Clear();
            HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.JumpAllSensors"));
            // Every requested id that did not fail in any stage gets a jump command, including ids
            // that needed no image upgrade.
            sensorIdsToJump = sensorIdsToUpgrade.Except(updateFailedSensorIds).ToList();


            message = string.Empty;
            foreach (var i in sensorIdsToJump)
            {
                message += i + ",";
            }
            Debug.LogError("sensorIds to jump: " + message);
            ClearSensorJumpStatus();
            // The jump result handler is subscribed just before the jump coroutine, and the
            // coroutine unsubscribes it when it ends.
            MonoSingleton<PNSerialPortSocket>.Instance.OnPNSensorJumpResult += PNSensorJumpResultReceived;
            yield return StartCoroutine(UpdateFirmWare_SensorJump(sensorIdsToJump));
        }

        // Stored versions are invalidated before the new ones are requested, so a missing reply
        // shows up as invalid in UpdateFirmWareFinish instead of an old value passing the check.
        MonoSingleton<PNSerialPortSocket>.Instance.hubVersion.bootVer = VersionDef.InvalidVersion();
        MonoSingleton<PNSerialPortSocket>.Instance.hubVersion.appVer = VersionDef.InvalidVersion();
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion_New();
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_ResetHubWithDelay(3f);

        MonoSingleton<PNSerialPortSocket>.Instance.sensorsVersion.Clear();
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetSensorsVersion();
        // Gives the hub time to reset and report versions before the final comparison.
        Invoke("UpdateFirmWareFinish", GetFirmwareVersionDur);
    }
    #endregion
    #region firmware jump
    /// <summary>
    /// Indexed directly by sensor id, so only ids 0–18 fit. Index 0 is always 0 after
    /// ClearSensorJumpStatus, so it never blocks AllSensorJumped.
    /// </summary>
    byte[] sensorJumpStatus = new byte[19]; // 0: succ, 1: waiting, 2: failure
    IList<int> sensorIdsToJump = new List<int>();
    int MAX_TRY_JUMP_TIMES = 5;
    /// <summary>
    /// Marks ids 1–18 as waiting before a jump run.
    /// </summary>
    private void ClearSensorJumpStatus()
    {
        sensorJumpStatus[0] = 0;
        for (int i = 1; i < sensorJumpStatus.Count(); i++)
        {
            sensorJumpStatus[i] = 1;
        }
    }
    /// <summary>
    /// True when every id in sensorIdsToJump from 18 down to 1 has status 0; ids not in the list
    /// are not checked.
    /// </summary>
    private bool AllSensorJumped()
    {
        for (int i = sensorJumpStatus.Length - 1; i > 0; i--)
        {
            if (sensorIdsToJump.Contains(i))
            {
                if (sensorJumpStatus[i] != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Records each jump result reported by the hub; UpdateFirmWare_SensorJump polls the array for
    /// this change.
    /// </summary>
    private void PNSensorJumpResultReceived(object sender, SensorJumpResult result)
    {
        if (result.result)
        {
            int sensorId = result.sensorId;
            Debug.LogFormat("Sensor Jump Pass: {0}", sensorId);
            sensorJumpStatus[sensorId] = 0;
        }
        else
        {
            int sensorId = result.sensorId;
            Debug.LogFormat("Sensor Jump failed: {0}", sensorId);
            sensorJumpStatus[sensorId] = 2;
        }
    }
    private void SensorJumpCheckTimeOut()
    {
        Debug.LogFormat("Sensor Jump All TimeOut.");
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNSensorJumpResult -= PNSensorJumpResultReceived;
    }
    #endregion

    public Com.Torvafen.PNSerialPort.HubVersion GetHubVersion()
    {
        return MonoSingleton<PNSerialPortSocket>.Instance.hubVersion;
    }
    public List<Com.Torvafen.PNSerialPort.SensorVersion> GetSensorsVersion()
    {
        return MonoSingleton<PNSerialPortSocket>.Instance.sensorsVersion;
    }
    /// <summary>
    /// Accumulates sensor ids that exhausted their retries in any sensor stage. Later stages skip
    /// them, and UpdateFirmWare clears the list.
    /// </summary>
    List<int> updateFailedSensorIds = new List<int>();

    /// <summary>
    /// Step order is numeric, and checkFirmwareUpdateStep relies on that by adding fixed offsets.
    /// </summary>
    enum FirmWareUpdateStep
    {
        HubBootStart = 0,
        HubBoot,
        HubAppStart,
        HubApp,
        SensorBootStart,
        SensorBoot,
        SensorM0Start,
        SensorM0,
        SenserM4Start,
        SenserM4,
        SensorJump,
        FinishCheck,
    }
    /// <summary>
    /// Seconds between re-requesting versions and calling UpdateFirmWareFinish.
    /// </summary>
    public static readonly float GetFirmwareVersionDur = 15.0f;
    FirmWareUpdateStep firmwareUpdateStep;

    /// <summary>
    /// The checks run in sequence, so one call can skip several stages. With every list empty,
    /// starting from HubBootStart the step moves 0 → 2 → 4 → 6 → 8 → 11, that is to FinishCheck.
    /// The last check adds 3 and so skips SensorJump as well.
    /// </summary>
    private void checkFirmwareUpdateStep()
    {
        if (firmwareUpdateStep == FirmWareUpdateStep.HubBootStart && !upgradeDict["hubboot"].Any())
        {
            firmwareUpdateStep += 2;
        }
        if (firmwareUpdateStep == FirmWareUpdateStep.HubAppStart && !upgradeDict["hubapp"].Any())
        {
            firmwareUpdateStep += 2;
        }
        if (firmwareUpdateStep == FirmWareUpdateStep.SensorBootStart && !upgradeDict["sensorboot"].Any())
        {
            firmwareUpdateStep += 2;
        }
        if (firmwareUpdateStep == FirmWareUpdateStep.SensorM0Start && !upgradeDict["sensorm0"].Any())
        {
            firmwareUpdateStep += 2;
        }
        if (firmwareUpdateStep == FirmWareUpdateStep.SenserM4Start && !upgradeDict["sensorm4"].Any())
        {
            firmwareUpdateStep += 3;
        }
    }

    private void ExecuteFirmwareUpdateStep()
    {
    }

    private void StartNextFirmwareUpdateStep()
    {
        firmwareUpdateStep += 1;
        checkFirmwareUpdateStep();
        ExecuteFirmwareUpdateStep();
    }

    /// <summary>
    /// Uses the certificate currently held by PNSerialPortSocket as the AES key.
    /// </summary>
    public byte[] getFirmwareUploadData(string fileName, out int fileSize)
    {
        return getFirmwareUploadData(fileName, MonoSingleton<PNSerialPortSocket>.Instance.currentFirmWareUpdateSertKey, out fileSize);
    }

    /// <summary>
    /// Reads the file from the firmware folder and returns it AES-encrypted. fileSize is the length
    /// of the unencrypted file, which callers pass to Cmd_UseFlashBuffer.
    /// </summary>
    public byte[] getFirmwareUploadData(string fileName, List<byte> cert, out int fileSize)
    {
        string filePath = GetFirmwareFilePath() + fileName;
        byte[] data = CommonVariable.GetNormalBuffer(filePath);
        fileSize = data.Length;
        return AESEncrypt.Encrypt(data, cert);
    }

    /// <summary>
    /// Sends the data in frames and waits for each acknowledgement before sending the next.
    /// firmwareUploadResult holds the outcome: DONE_ERROR for empty data, a non-zero status or a
    /// timeout, DONE_SUCC once every frame is acknowledged.
    /// </summary>
    public IEnumerator Cmd_UpLoadFirmWareDataFrames(byte[] data)
    {
        firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.NOT_START;
        if (data == null || data.Length <= 0)
        {
            firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR;
            yield break;
        }
        firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.INPROGRESS;
        int dataSize = data.Length;

        int maxDataPerFrame = 512;
        // Example: 1300 bytes need ceil(1300 / 512) = 3 frames of 512, 512 and 276 bytes; the last
        // frame carries whatever remains after start.
        int frameCount = Mathf.CeilToInt(1f * dataSize / maxDataPerFrame);
        int frame = 0;
        int start = 0;
        while (frame <= frameCount - 1)
        {
            // Cleared before each send so an acknowledgement left over from an earlier frame
            // cannot satisfy this frame's wait.
            MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult = null;
            byte frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpLoadFirmWareDataFrame(frame, data, start, frame == frameCount - 1 ? dataSize - start : maxDataPerFrame);
            start += maxDataPerFrame;
            yield return frame;

            // Up to 200 polls 0.05 s apart, so at least 10 s per frame before the upload fails.
            int cnt = 0;
            while (cnt < 200)
            {
                if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
                    MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
                    if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
                    {
                        firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR;
                        yield break;
                    }
                    break;
                }
                cnt++;

            }
            if (cnt >= 200)
            {
                firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR;
                yield break;
            }
            frame++;
        }
        firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.DONE_SUCC;
    }

    public PNSerialPortSocket.FirmwareUploadStatus firmwareUploadResult = PNSerialPortSocket.FirmwareUploadStatus.NOT_START;

    /// <summary>
    /// Hub boot stage: upload the encrypted image into the flash buffer, ask the hub to apply it,
    /// wait up to five 3 s polls for the acknowledgement, then request the hub version. Status
    /// reports use id 0 and sub-id 1, and failures set hubFirmwareUpgradeReult to false.
    /// </summary>
    public IEnumerator UpdateFirmWare_HubBoot()
    {
        hubFirmwareUpgradeReult = true;
        HandleFirmwareUpgradeStatusChanged(0, 1, FirmwareUpgradeStatus.InProgress, string.Empty);

        string fileName = "mbh_b.bin";
        int originSz = 0;
        byte[] data = getFirmwareUploadData(fileName, out originSz);
        int size = data.Length;
        // The buffer is sized from the unencrypted file length, not from the encrypted data that
        // is uploaded.
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UseFlashBuffer(originSz);
        yield return StartCoroutine(Cmd_UpLoadFirmWareDataFrames(data));

        if (firmwareUploadResult == PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR)
        {
            hubFirmwareUpgradeReult = false;
            HandleFirmwareUpgradeStatusChanged(0, 1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware1UploadFailure"));
            yield break;
        }
        // The boolean argument selects the boot image; the app stage below passes false.
        byte frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpdateHubFirmware(true);
        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult = null;

        yield return 0;
        int try_times = 0;
        while ((MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
            MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx) && try_times < 5)
        {
            try_times++;
            yield return new WaitForSeconds(3f);
        }
        // After five polls the stage fails as timed out.
        if (try_times >= 5)
        {
            hubFirmwareUpgradeReult = false;
            HandleFirmwareUpgradeStatusChanged(0, 1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware1UpgradeFailure"));
            yield break;
        }
        // The acknowledgement must carry three zero status bytes; anything else is logged and
        // treated as failure.
        if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
               MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
               MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
        {
            Debug.LogErrorFormat("UpdateHubFirmware error response: {0},{1},{2}",
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0],
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1],
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2]);
            HandleFirmwareUpgradeStatusChanged(0, 1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware1UpgradeFailure"));
            hubFirmwareUpgradeReult = false;
            yield break;
        }
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion();
        yield return 0;

        HandleFirmwareUpgradeStatusChanged(0, 1, FirmwareUpgradeStatus.Done, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware1UpgradeDone"));
    }

    /// <summary>
    /// Hub app stage, mirroring the boot stage with sub-id 2 and the app image. It returns at once
    /// if the boot stage has already failed.
    /// </summary>
    public IEnumerator UpdateFirmWare_HubApp()
    {
        if (!hubFirmwareUpgradeReult)
        {
            Debug.LogError("firmware hub boot upgrade failed!");
            yield break;
        }
        HandleFirmwareUpgradeStatusChanged(0, 2, FirmwareUpgradeStatus.InProgress, string.Empty);
        hubFirmwareUpgradeReult = true;
        string fileName = "mbh_a.bin";
        int originSz = 0;
        byte[] data = getFirmwareUploadData(fileName, out originSz);
        int size = data.Length;
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UseFlashBuffer(originSz);
        yield return StartCoroutine(Cmd_UpLoadFirmWareDataFrames(data));

        if (firmwareUploadResult == PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR)
        {
            hubFirmwareUpgradeReult = false;
            HandleFirmwareUpgradeStatusChanged(0, 2, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware2UploadFailure"));
            yield break;
        }
        byte frameIdx = MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpdateHubFirmware(false);
        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult = null;

        yield return 0;
        int try_times = 0;
        while ((MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
            MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx) && try_times < 5)
        {
            try_times++;
            yield return new WaitForSeconds(3f);
        }
        if (try_times >= 5)
        {
            hubFirmwareUpgradeReult = false;
            HandleFirmwareUpgradeStatusChanged(0, 2, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware2UpgradeFailure"));
            yield break;
        }
        if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
        {
            Debug.LogErrorFormat("UpdateHubFirmware error response: {0},{1},{2}",
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0],
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1],
                MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2]);
            hubFirmwareUpgradeReult = false;
            HandleFirmwareUpgradeStatusChanged(0, 2, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware2UpgradeFailure"));
            yield break;
        }
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion();
        HandleFirmwareUpgradeStatusChanged(0, 2, FirmwareUpgradeStatus.Done, LanguageCommon.GetValue("FirmwareUpdate.Message.HubFirmware2UpgradeDone"));
    }

    /// <summary>
    /// Uploads the sensor boot image once, then applies it sensor by sensor and reports each sensor
    /// as done or failed with sub-id 1. Sensors already in fails are skipped, and new failures are
    /// appended to fails by TryUpdateFirmWare_Sensor.
    /// </summary>
    private IEnumerator UpdateFirmWare_SensorBoot(List<int> sensorIds, IList<int> fails)
    {
        if (!sensorIds.Any())
        {
            Debug.LogError("No sensor to upgrade firmware boot");
            yield break;
        }

        // Comparing counts assumes every id in fails also appears in sensorIds; when the counts
        // match, there is nothing left to do.
        if (sensorIds.Count == fails.Count)
        {
            Debug.LogError("In upgrade sensor boot, all sensors are failed.");
            yield break;
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware1Upload"));
        string fileName = "mbs_b.bin";
        int originSz = 0;
        byte[] data = getFirmwareUploadData(fileName, out originSz);
        int size = data.Length;
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UseFlashBuffer(originSz);
        yield return StartCoroutine(Cmd_UpLoadFirmWareDataFrames(data));

        Debug.LogError("Sensor firmware1 data upload:" + firmwareUploadResult);
        if (firmwareUploadResult == PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR)
        {
            Debug.LogError("Sensor firmware1 data upload failed!");
            HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware1UploadFailure"));
            yield break;
        }
        else
        {
            Debug.LogError("Sensor firmware1 data upload done!");
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware1UpgradeRunning"));
        int sensorID = 0;
        for (int i = 0; i < sensorIds.Count; i++)
        {
            sensorID = sensorIds[i];
            if (fails.Contains(sensorID))
            {
                Debug.LogErrorFormat("sensor {0} already failed, ingore boot update!", sensorID);
                continue;
            }

            HandleFirmwareUpgradeStatusChanged(sensorID, 1, FirmwareUpgradeStatus.InProgress, string.Empty);
            // The command is passed as a delegate, so one retry routine serves the boot, m0 and m4
            // stages.
            yield return TryUpdateFirmWare_Sensor(sensorID, fails, MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpdateSensorFirmwareBoot);
            if (fails.Contains(sensorID))
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 1, FirmwareUpgradeStatus.Failed, string.Empty);
            }
            else
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 1, FirmwareUpgradeStatus.Done, string.Empty);
            }
        }
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion();
    }

    /// <summary>
    /// Same flow as the boot stage with the m0 image, command and sub-id 2.
    /// </summary>
    private IEnumerator UpdateFirmWare_SensorM0(List<int> sensorIds, IList<int> fails)
    {
        if (!sensorIds.Any())
        {
            Debug.LogError("No sensor to upgrade firmware m0");
            yield break;
        }
        if (sensorIds.Count == fails.Count)
        {
            Debug.LogError("In upgrade sensor m0, all sensors are failed.");
            yield break;
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware2Upload"));
        string fileName = "mbs_am0.bin";
        int originSz = 0;
        byte[] data = getFirmwareUploadData(fileName, out originSz);
        int size = data.Length;
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UseFlashBuffer(originSz);
        yield return StartCoroutine(Cmd_UpLoadFirmWareDataFrames(data));

        if (firmwareUploadResult == PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR)
        {
            Debug.LogError("Sensor firmware2 data upload failed!");
            HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware2UploadFailure"));
            yield break;
        }
        else
        {
            Debug.LogError("Sensor firmware2 data upload done!");
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware2UpgradeRunning"));
        int sensorID = 0;
        for (int i = 0; i < sensorIds.Count; i++)
        {
            sensorID = sensorIds[i];
            if (fails.Contains(sensorID))
            {
                Debug.LogErrorFormat("sensor {0} already failed, ingore m0 update!", sensorID);
                continue;
            }

            HandleFirmwareUpgradeStatusChanged(sensorID, 2, FirmwareUpgradeStatus.InProgress, string.Empty);
            yield return TryUpdateFirmWare_Sensor(sensorID, fails, MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpdateSensorFirmwareM0);


            if (fails.Contains(sensorID))
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 2, FirmwareUpgradeStatus.Failed, string.Empty);
            }
            else
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 2, FirmwareUpgradeStatus.Done, string.Empty);
            }
        }

        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion();
    }

    /// <summary>
    /// Same flow as the boot stage with the m4 image, command and sub-id 3.
    /// </summary>
    private IEnumerator UpdateFirmWare_SensorM4(List<int> sensorIds, IList<int> fails)
    {
        if (!sensorIds.Any())
        {
            Debug.LogError("No sensor to upgrade firmware m4");
            yield break;
        }
        if (sensorIds.Count == fails.Count)
        {
            Debug.LogError("In upgrade sensor m4, all sensors are failed.");
            yield break;
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware3Upload"));
        string fileName = "mbs_am4.bin";
        int originSz = 0;
        byte[] data = getFirmwareUploadData(fileName, out originSz);
        int size = data.Length;
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UseFlashBuffer(originSz);
        yield return StartCoroutine(Cmd_UpLoadFirmWareDataFrames(data));

        if (firmwareUploadResult == PNSerialPortSocket.FirmwareUploadStatus.DONE_ERROR)
        {
            Debug.LogError("Sensor firmware3 data upload failure!");
            HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware3UploadFailure"));
            yield break;
        }
        else
        {
            Debug.LogError("Sensor firmware3 data upload done!");
        }
        HandleFirmwareUpgradeStatusChanged(-1, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.SensorFirmware3UpgradeRunning"));

        int sensorID = 0;
        for (int i = 0; i < sensorIds.Count; i++)
        {
            sensorID = sensorIds[i];
            if (fails.Contains(sensorID))
            {
                Debug.LogErrorFormat("sensor {0} already failed, ingore m4 update!", sensorID);
                continue;
            }

            HandleFirmwareUpgradeStatusChanged(sensorID, 3, FirmwareUpgradeStatus.InProgress, string.Empty);
            yield return TryUpdateFirmWare_Sensor(sensorID, fails, MonoSingleton<PNSerialPortSocket>.Instance.Cmd_UpdateSensorFirmwareM4);

            if (fails.Contains(sensorID))
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 3, FirmwareUpgradeStatus.Failed, string.Empty);
            }
            else
            {
                HandleFirmwareUpgradeStatusChanged(sensorID, 3, FirmwareUpgradeStatus.Done, string.Empty);
            }
        }
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetHubVersion();
    }

    /// <summary>
    /// Sends the command and waits for a matching acknowledgement. It retries up to
    /// MAX_UPGRADE_TRY_TIMES (8) times, and each attempt polls up to 600 times 0.1 s apart, so at
    /// least 60 s. A non-zero status or a timeout moves to the next attempt; after all 8 fail, the
    /// id is added to fails.
    /// </summary>
    private IEnumerator TryUpdateFirmWare_Sensor(int sensorID, IList<int> fails, System.Func<int, byte> sensorCommand)
    {
        int try_times = 0;
        try_times = 0;
        while (try_times < MAX_UPGRADE_TRY_TIMES)
        {
            MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult = null;
            byte frameIdx = sensorCommand(sensorID);
            yield return 0;
            int counter = 0;
            bool failed = false;
            const int MAX_TIME_CHECKRESULT = 600;
            counter = 0;
            while (counter < MAX_TIME_CHECKRESULT)
            {
                if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult == null ||
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.frameIndex != frameIdx)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    if (MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[0] != 0 ||
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[1] != 0 ||
                        MonoSingleton<PNSerialPortSocket>.Instance.compassCaliCommandResult.value[2] != 0)
                    {
                        failed = true;
                    }
                    break;
                }
                counter++;
            }

            // Success requires both a matching reply with zero status bytes and no timeout.
            if (!failed && counter < MAX_TIME_CHECKRESULT)
            {
                break;
            }
            try_times++;
        }

        if (try_times >= MAX_UPGRADE_TRY_TIMES)
        {
            fails.Add(sensorID);
        }
    }

    /// <summary>
    /// For each id, up to MAX_TRY_JUMP_TIMES attempts. Each attempt marks the id waiting, sends the
    /// jump, waits 0.2 s, then polls up to 50 more times 0.2 s apart (at least 10 s) for
    /// PNSensorJumpResultReceived to record success. Every unsuccessful attempt reports Failed,
    /// even if a later attempt succeeds.
    /// </summary>
    public IEnumerator UpdateFirmWare_SensorJump(IList<int> tojump)
    {
        if (tojump != null)
        {
            foreach (var id in tojump)
            {
                HandleFirmwareUpgradeStatusChanged(id, -1, FirmwareUpgradeStatus.InProgress, LanguageCommon.GetValue("FirmwareUpdate.Message.Jumping"));
                int try_times = 0;
                while (try_times < MAX_TRY_JUMP_TIMES)
                {
                    sensorJumpStatus[id] = 1;
                    Debug.LogErrorFormat("sensor jump: {0}, try times {1}", id, try_times);
                    MonoSingleton<PNSerialPortSocket>.Instance.Cmd_SenSorJump(id);
                    yield return new WaitForSeconds(0.2f);
                    int cnt = 0;
                    // A failure result (status 2) is not treated specially here; polling continues
                    // until the status becomes 0 or the poll limit is reached.
                    while (sensorJumpStatus[id] != 0 && cnt < 50)
                    {
                        cnt++;
                        yield return new WaitForSeconds(0.2f);
                    }
                    if (sensorJumpStatus[id] == 0)
                    {
                        HandleFirmwareUpgradeStatusChanged(id, -1, FirmwareUpgradeStatus.Done, LanguageCommon.GetValue("FirmwareUpdate.Message.JumpDone"));
                        break;
                    }
                    HandleFirmwareUpgradeStatusChanged(id, -1, FirmwareUpgradeStatus.Failed, LanguageCommon.GetValue("FirmwareUpdate.Message.JumpFailed"));
                    try_times++;
                }
            }
        }
        // Unsubscribes even when tojump is null, so the handler never stays attached after a jump
        // run.
        MonoSingleton<PNSerialPortSocket>.Instance.OnPNSensorJumpResult -= PNSensorJumpResultReceived;
        if (tojump == null || !tojump.Any())
        {
            Debug.LogFormat("Nothing to jump");
        }
        else if (AllSensorJumped())
        {
            Debug.LogFormat("Sensor Jump All Passed");
        }
        else
        {
            Debug.LogFormat("Sensor Jump Not All Passed");
        }
    }

    /// <summary>
    /// Adds to sensorIdsToJump every sensor that appears in any sensor upgrade list and whose three
    /// reported versions all equal the latest ones.
    /// </summary>
    private void invokeCheckSensorFWVersion()
    {
        IList<int> upgradesensorIds = new List<int>();
        upgradesensorIds = upgradesensorIds.Concat(upgradeDict["sensorboot"]).Concat(upgradeDict["sensorm0"]).Concat(upgradeDict["sensorm4"]).Distinct().ToList();
        foreach (Com.Torvafen.PNSerialPort.SensorVersion version in GetSensorsVersion())
        {
            if (version.bootVer.Equals(latestVersion.sensor.bootVer) &&
                version.m0Ver.Equals(latestVersion.sensor.m0Ver) &&
                version.m4Ver.Equals(latestVersion.sensor.m4Ver) &&
                upgradesensorIds.Contains(version.sensorId))
            {
                sensorIdsToJump.Add(version.sensorId);
            }
        }
        if (!sensorIdsToJump.Any())
        {
            Debug.LogError("No sensor is upgrated!");
        }
    }


    /// <summary>
    /// Final check after the upgrade. Hub versions are compared only for stages that were needed.
    /// If the hub matches, every sensor from the three sensor lists must report a valid version
    /// equal to the latest boot, m0 and m4 versions. The outcome and a message key go to
    /// OnUpdateFirmWareFinished.
    /// </summary>
    public void UpdateFirmWareFinish()
    {
        var sensorsVersion = GetSensorsVersion();
        var sensorBootVersions = upgradeDict["sensorboot"];
        var sensorM0Versions = upgradeDict["sensorm0"];
        var sensorM4Versions = upgradeDict["sensorm4"];
        var hubVersion = GetHubVersion();
        var latestSensorVersion = latestVersion.sensor;
        IList<int> upgradesensorIds = new List<int>();
        upgradesensorIds = sensorBootVersions.Concat(sensorM0Versions).Concat(sensorM4Versions).Distinct().ToList();

        bool ok = true;
        //hub version check
        string promptmsg = string.Empty;
        if (upgradeDict["hubboot"].Count > 0)
        {
            // A hub that needed no upgrade is not re-checked, so ok stays true for it.
            ok = ok && latestVersion.hub.bootVer.Equals(hubVersion.bootVer);
        }
        if (ok && upgradeDict["hubapp"].Count > 0)
        {
            ok = ok && latestVersion.hub.appVer.Equals(hubVersion.appVer);
        }
        if (ok)
        {
            foreach (var id in upgradesensorIds)
            {
                Com.Torvafen.PNSerialPort.SensorVersion version = sensorsVersion.FirstOrDefault(sv => sv.sensorId == id);
                // Every mismatched sensor is logged, not just the first, and any one of them makes
                // the overall result false.
                if (!version.isValid() ||
                    !latestSensorVersion.bootVer.Equals(version.bootVer) ||
                    !latestSensorVersion.m0Ver.Equals(version.m0Ver) ||
                    !latestSensorVersion.m4Ver.Equals(version.m4Ver))
                {
                    promptmsg = "UpdFirware.sensorUpdFailed";
                    Debug.LogFormat("Sensor {0} Version mismatch boot:{1} m0:{2} m4:{3} latest boot:{4} m0:{5} m4:{6}",
                        id, version.bootVer.str(), version.m0Ver.str(), version.m4Ver.str(),
                        latestSensorVersion.bootVer.str(), latestSensorVersion.m0Ver.str(), latestSensorVersion.m4Ver.str());
                    ok = false;
                }
            }
        }
        else
        {
            promptmsg = "UpdFirware.hubUpdFailed";
            Debug.LogFormat("Hub Version mismatch boot:{0} app:{1} latest boot:{2} m0:{3}", hubVersion.bootVer.str(), hubVersion.appVer.str(),
                latestVersion.hub.bootVer.str(), latestVersion.hub.appVer.str());
        }

        if (OnUpdateFirmWareFinished != null)
            OnUpdateFirmWareFinished(ok, promptmsg);
    }




    /// <summary>
    /// Downloads the firmware into the config data folder and verifies it, then reports through
    /// OnFirmwareDownloadFinished. In zip mode, one archive is fetched and unpacked, and each of
    /// the five images is checked against the MD5 listed in the version file. Otherwise, the
    /// version file is fetched first and each image is downloaded with its MD5 checked on arrival.
    /// </summary>
    public IEnumerator DownLoadFirmWare()
    {
        if (OnProgress != null)
            OnProgress("UpdFirware.downloadlatest");
        // Stores the folder path, which getFirmwareUploadData and getFirmwareVerFromFile later
        // read.
        string path = FileHelper.FormatPath(string.Format("{0}/firmware/", CommonVariable.ConfigDataPath));
        SetFirmwareFilePath(path);
        string localPath = GetFirmwareFilePath();
        // FirmwareDownloadZipFile is a static readonly true, so this branch is the one that runs.
        if (FirmwareDownloadZipFile)
        {
            yield return StartCoroutine(DownloadAndSaveFile(FirmwareDownloadAddr, FirmwareDownloadZipFileName, localPath, null));
            if (!hasDownloadError)
            {
                Debug.LogError(localPath + FirmwareDownloadZipFileName);
                // The zip name code page is switched to UTF-8 only for the unpack call and
                // restored right after.
                int defaultCodePage = ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage;
                ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = System.Text.Encoding.UTF8.CodePage;
                var uncompressRet = ZipHelper.UnZip(localPath + FirmwareDownloadZipFileName, localPath);
                ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = defaultCodePage;
                if (uncompressRet)
                {
                    string name = "version";
                    // The version file is parsed as JSON into a dictionary; a null result means it
                    // could not be parsed, and its raw text is logged instead.
                    var ver = FileHelper.ReadJsonFromFile(localPath + name) as Dictionary<string, object>;
                    bool ignoreMd5Check = false;
                    if (ver != null)
                    {
                        string[] files = { "mbh_b.bin", "mbh_a.bin", "mbs_b.bin", "mbs_am0.bin", "mbs_am4.bin" };
                        string md5 = string.Empty;
                        string calcMd5 = string.Empty;
                        for (int i = 0; i < files.Length; i++)
                        {
                            name = files[i];
                            // The first MD5 mismatch sets the error, stores a localized message
                            // with both hashes, and stops checking the remaining files.
                            md5 = ignoreMd5Check ? null : ver[name] as string;
                            long l = 0;
                            FileHelper.GetMD5HashFromFile(localPath + name, ref calcMd5, ref l);
                            if (md5 != null && !md5.Equals(calcMd5))
                            {
                                hasDownloadError = true;
                                downloadError = string.Format(LanguageCommon.GetValue("FirmwareUpdate.MessageDownloadMD5Error"), calcMd5, md5);

                                break;
                            }
                        }
                        if (!hasDownloadError)
                        {
                            Debug.LogFormat("Down fin");
                        }
                    }
                    else
                    {
                        StreamReader reader = new StreamReader(localPath + name);
                        string content = reader.ReadToEnd();
                        reader.Close();
                        Debug.LogFormat("File {0} Parse error Content: {1}", name, content);
                        DownLoadError();
                    }
                }
                else
                {
                    hasDownloadError = true;
                    downloadError = LanguageCommon.GetValue("FirmwareUpdate.MessageDownloadUncompressError");
                }

            }

            // Any error in the zip path also calls DownLoadError, which reports a failed upgrade
            // through OnUpdateFirmWareFinished.
            if (hasDownloadError)
            {
                Debug.LogFormat("Download {0} got ERROR: {1}", base.name, downloadError);
                DownLoadError();
            }
            if (OnFirmwareDownloadFinished != null)
                OnFirmwareDownloadFinished(!hasDownloadError, downloadError);
            yield break;
        }
        else
        {
            string name = "version";
            yield return StartCoroutine(DownloadAndSaveFile(FirmwareDownloadAddr, name, localPath, null));
            if (!hasDownloadError)
            {
                var ver = FileHelper.ReadJsonFromFile(localPath + name) as Dictionary<string, object>;
                // Set to false as soon as the version file parses, so each image download is
                // checked against its listed MD5.
                bool ignoreMd5Check = true;
                if (ver != null)
                {
                    ignoreMd5Check = false;
                    string[] files = new string[] { "mbh_b.bin", "mbh_a.bin", "mbs_b.bin", "mbs_am0.bin", "mbs_am4.bin" };
                    string md5 = string.Empty;
                    for (int i = 0; i < files.Length; i++)
                    {
                        name = files[i];
                        md5 = ignoreMd5Check ? null : ver[name] as string;
                        // DownloadAndSaveFile resets the shared error fields each time, so
                        // hasDownloadError reflects only the file just fetched.
                        yield return StartCoroutine(DownloadAndSaveFile(FirmwareDownloadAddr, name, localPath, md5));
                        if (hasDownloadError)
                        {
                            Debug.LogFormat("Download {0} got ERROR: {1}", name, downloadError);
                            DownLoadError();
                            break;
                        }
                    }
                    if (!hasDownloadError)
                    {
                        Debug.LogFormat("Down fin");
                    }
                }
                else
                {
                    StreamReader reader = new StreamReader(localPath + name);
                    string content = reader.ReadToEnd();
                    reader.Close();
                    Debug.LogFormat("File {0} Parse error Content: {1}", name, content);
                    DownLoadError();
                }
            }
            else
            {
                Debug.LogFormat("Download {0} got ERROR: {1}", name, downloadError);
                DownLoadError();
            }

        }

        // Reached only by the per-file path, since the zip path returns after its own
        // notification.
        if (OnFirmwareDownloadFinished != null)
        {
            OnFirmwareDownloadFinished(!hasDownloadError, downloadError);
        }

    }

    public void SetFirmwareFilePath(string path)
    {
        this.firmewareStorePath = path;
    }

    private string firmewareStorePath;
    public string GetFirmwareFilePath()
    {
        return this.firmewareStorePath;
    }

    /// <summary>
    /// Decodes one uuencoded line. The first byte gives the decoded length: 0x60 or any value up to
    /// 32 means zero, otherwise it is the byte minus 0x20. Each group of four input characters,
    /// with 0x60 read as 0 and every other character minus 0x20, yields three output bytes. outb
    /// must have room for the length rounded up to a multiple of three.
    /// </summary>
    private int uudecode(byte[] inb, byte[] outb)
    {
        int n = 0;

        // A zero length clears the first three output bytes and returns 0.
        if (inb[0] == 0x60 || inb[0] <= 32)
        {
            n = 0;
        }
        else
        {
            n = inb[0] - 0x20;
        }

        if (n < 1)
        {
            outb[0] = outb[1] = outb[2] = 0;
            return 0;
        }

        int i = 1;
        byte[] magic_table = new byte[4];

        for (int j = 0; j < n; j += 3)
        {
            magic_table[0] = (byte)(inb[i] == 0x60 ? 0 : inb[i] - 0x20);
            magic_table[1] = (byte)(inb[i + 1] == 0x60 ? 0 : inb[i + 1] - 0x20);
            magic_table[2] = (byte)(inb[i + 2] == 0x60 ? 0 : inb[i + 2] - 0x20);
            magic_table[3] = (byte)(inb[i + 3] == 0x60 ? 0 : inb[i + 3] - 0x20);
            // The four six-bit values are packed into 24 bits and split into three bytes, most
            // significant first.
            outb[j] = (byte)((magic_table[0] << 2) | ((magic_table[1] >> 4) & 0x3));
            outb[j + 1] = (byte)((magic_table[1] << 4) | ((magic_table[2] >> 2) & 0xF));
            outb[j + 2] = (byte)((magic_table[2] << 6) | (magic_table[3] & 0x3F));

            i += 4;
        }

        return n;
    }

    /// <summary>
    /// Fills every component from the local firmware files and always returns true. An unreadable
    /// or short file shows up as an invalid version, which CheckFirmwareversionAndStart detects
    /// through isValid.
    /// </summary>
    public bool GetLatestFirmwareVersion(out LatestFirmwareVersion ver)
    {
        ver = new LatestFirmwareVersion();
        ver.hub.bootVer = getFirmwareVerFromFile("mbh_b.bin");
        ver.hub.appVer = getFirmwareVerFromFile("mbh_a.bin");
        ver.sensor.bootVer = getFirmwareVerFromFile("mbs_b.bin");
        ver.sensor.m0Ver = getFirmwareVerFromFile("mbs_am0.bin");
        ver.sensor.m4Ver = getFirmwareVerFromFile("mbs_am4.bin");
        return true;
    }

    /// <summary>
    /// Reads the version from a fixed offset in the image. Files of 1029 bytes or fewer return
    /// InvalidVersion.
    /// </summary>
    private VersionDef getFirmwareVerFromFile(string fileName)
    {
        string filePath = GetFirmwareFilePath() + fileName;
        byte[] buf = CommonVariable.GetNormalBuffer(filePath);
        if (buf.Length > 1029)
        {
            byte[] imgBuffer = new byte[6];
            // As a uuencode length byte, 0x23 gives 0x23 − 0x20 = 3, so uudecode decodes exactly
            // one four-character group (file bytes 0x400–0x403) into decompress[0..2].
            imgBuffer[0] = 0x23;
            imgBuffer[1] = buf[0x400];
            imgBuffer[2] = buf[0x401];
            imgBuffer[3] = buf[0x402];
            imgBuffer[4] = buf[0x403];
            imgBuffer[5] = buf[0x404];
            byte[] decompress = new byte[4];
            uudecode(imgBuffer, decompress);
            VersionDef ver;
            // Fields are taken from nibbles of the decoded bytes 1 and 2; test is the raw file
            // byte at 0x404 and is not decoded.
            ver.main = (byte)(decompress[1] & 0xf);
            ver.sub = (byte)((decompress[2] & 0xf0) >> 4);
            ver.ctrl = (byte)(decompress[2] & 0xf);
            ver.test = imgBuffer[5];
            return ver;
        }
        return VersionDef.InvalidVersion();
    }

    #endregion sensor firmware upgrade

    /// <summary>
    /// Reports the download failure as a failed upgrade with the localized key.
    /// </summary>
    private void DownLoadError()
    {
        if (OnUpdateFirmWareFinished != null)
            OnUpdateFirmWareFinished(false, "UpdFirware.DownloadError");
    }
    /// <summary>
    /// Fetches url + name with WWW, writes the bytes to savePath + name, and, when a checksum is
    /// given, compares the saved file's MD5 with it. The outcome is left in hasDownloadError and
    /// downloadError, which are reset on entry.
    /// </summary>
    private IEnumerator DownloadAndSaveFile(string url, string name, string savePath, string md5Checksum)
    {
        hasDownloadError = false;
        downloadError = string.Empty;
        WWW www = new WWW(url + name);
        yield return www;
        if (www.error == null)
        {
            // The file is written before the checksum test, so a mismatching file stays on disk.
            ConversionCommon.CreateFile(@savePath + name, www.bytes);
            if (md5Checksum != null)
            {
                string md5 = string.Empty;
                long fLength = 0;
                FileHelper.GetMD5HashFromFile(savePath + name, ref md5, ref fLength);
                if (!md5.Equals(md5Checksum))
                {
                    hasDownloadError = true;
                    downloadError = string.Format(LanguageCommon.GetValue("FirmwareUpdate.MessageDownloadMD5Error"), md5, md5Checksum);
                }
            }
        }
        else
        {
            hasDownloadError = true;
            downloadError = www.error;
        }
        yield break;
    }

    /// <summary>
    /// Base address; each download appends a file name to it.
    /// </summary>
    public static string FirmwareDownloadAddr = "https://firmware.example/firmware/";

    public static readonly string FirmwareDownloadZipFileName = "firmware.zip";
    public static readonly bool FirmwareDownloadZipFile = true;

    /// <summary>
    /// Shared result of the latest DownloadAndSaveFile or verification step, read by
    /// DownLoadFirmWare after each yield.
    /// </summary>
    bool hasDownloadError = false;
    string downloadError = string.Empty;



    /// <summary>
    /// Defers the version check with a zero-delay Invoke, so it runs on a later frame rather than
    /// inside the caller.
    /// </summary>
    public void GetFirmwareversionAndCheck()
    {
        if (OnProgress != null)
            OnProgress("UpdFirware.genupdatelist");
        Invoke("CheckFirmwareversionAndStart", 0.0f);
    }
    LatestFirmwareVersion latestVersion;
    /// <summary>
    /// Always holds five lists after CheckFirmwareversionAndStart, under the keys shown. The hub
    /// lists hold a single placeholder 1 when an upgrade is needed, and the sensor lists hold
    /// sensor ids.
    /// </summary>
    Dictionary<string, List<int>> upgradeDict = new Dictionary<string, List<int>>();// keys: hubboot, hubapp, sensorboot, sensorm0, sensorm4

    /// <summary>
    /// Attempts per sensor in TryUpdateFirmWare_Sensor.
    /// </summary>
    private const int MAX_UPGRADE_TRY_TIMES = 8;
    /// <summary>
    /// Compares the versions reported by the hardware with those read from the downloaded images,
    /// fills upgradeDict, and either starts FirmwareUpgradeRunning or reports success at once when
    /// nothing differs. Invalid local images end the process with a download error.
    /// </summary>
    public void CheckFirmwareversionAndStart()
    {
        var sensorsVersion = GetSensorsVersion();
        var hubVersion = GetHubVersion();
        GetLatestFirmwareVersion(out latestVersion);
        Com.Torvafen.PNSerialPort.HubVersion hubVer = latestVersion.hub;
        Com.Torvafen.PNSerialPort.SensorVersion senVer = latestVersion.sensor;
        Debug.LogFormat("Update firmware to hub boot {0} app {1}, sensor boot {2} am0 {3} am4 {4}",
                            hubVer.bootVer.str(), hubVer.appVer.str(), senVer.bootVer.str(),
                            senVer.m0Ver.str(), senVer.m4Ver.str());

        if (!latestVersion.isValid())
        {
            Debug.LogFormat("Get Invalid version form downloaded firmware files.");
            if (OnUpdateFirmWareFinished != null)
                OnUpdateFirmWareFinished(false, "UpdFirware.DownloadError");
            return;
        }

        upgradeDict.Clear();
        int cnt = 0;
        // Every key is assigned even when its list is empty, so later lookups such as
        // upgradeDict["hubboot"] never miss.
        List<int> hubBootUpgrade = new List<int>(1);
        if (!hubVer.bootVer.Equals(hubVersion.bootVer))
        {
            hubBootUpgrade.Add(1);
            ++cnt;
            Debug.LogFormat("Need Update: hub boot");
        }
        upgradeDict["hubboot"] = hubBootUpgrade;

        List<int> hubAppUpgrade = new List<int>(1);
        if (!hubVer.appVer.Equals(hubVersion.appVer))
        {
            hubAppUpgrade.Add(1);
            ++cnt;
            Debug.LogFormat("Need Update: hub app");
        }
        upgradeDict["hubapp"] = hubAppUpgrade;
        var count = sensorsVersion.Count;
        List<int> senBootUpgrade = new List<int>(count);
        List<int> senM0Upgrade = new List<int>(count);
        List<int> senM4Upgrade = new List<int>(count);
        if (count > 0)
        {
            foreach (Com.Torvafen.PNSerialPort.SensorVersion sensorVer in sensorsVersion)
            {
                // Reported sensors not requested by UpdateFirmWare are ignored, so they are never
                // upgraded.
                if (!sensorIdsToUpgrade.Contains(sensorVer.sensorId))
                {
                    continue;
                }
                if (!senVer.bootVer.Equals(sensorVer.bootVer))
                {
                    senBootUpgrade.Add(sensorVer.sensorId);
                    ++cnt;
                    Debug.LogFormat("Need Update: sensor {0} boot", sensorVer.sensorId);
                }
                if (!senVer.m0Ver.Equals(sensorVer.m0Ver))
                {
                    senM0Upgrade.Add(sensorVer.sensorId);
                    ++cnt;
                    Debug.LogFormat("Need Update: sensor {0} m0app", sensorVer.sensorId);
                }
                if (!senVer.m4Ver.Equals(sensorVer.m4Ver))
                {
                    senM4Upgrade.Add(sensorVer.sensorId);
                    ++cnt;
                    Debug.LogFormat("Need Update: sensor {0} m4app", sensorVer.sensorId);
                }
            }
        }
        upgradeDict["sensorboot"] = senBootUpgrade;
        upgradeDict["sensorm0"] = senM0Upgrade;
        upgradeDict["sensorm4"] = senM4Upgrade;


        // cnt counts individual mismatches. For example, one sensor behind on both boot and m4
        // gives cnt = 2, and the runner starts.
        if (cnt > 0)
        {
            checkFirmwareUpdateStep();
            Debug.LogFormat("Update start {0}", firmwareUpdateStep);
            StartCoroutine(FirmwareUpgradeRunning());
        }
        else
        {
            if (OnUpdateFirmWareFinished != null)
                OnUpdateFirmWareFinished(true, string.Empty);
        }
    }
    /// <summary>
    /// First step of an upgrade: clear the stored power readings, reset the hub, request sensor
    /// power, then after 0.5 s start the firmware download.
    /// </summary>
    public void CheckElectricQuantity()
    {
        if (OnProgress != null)
            OnProgress("UpdFirware.checkElectricQuantity");
        MonoSingleton<PNSerialPortSocket>.Instance.currentSensorsPowerInfo.Clear();
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_ResetHub();
        MonoSingleton<PNSerialPortSocket>.Instance.Cmd_GetSensorsPowerInfo();
        CheckElectricQuantityTime = 0.0f;
        // CheckElectricQuantityResult cancels this repeating invoke on its first call, so it
        // effectively runs once, 0.5 s later.
        InvokeRepeating("CheckElectricQuantityResult", 0.5f, 0.5f);
    }
    /// <summary>
    /// Starts DownLoadFirmWare by name, so the coroutine can also be stopped by name.
    /// </summary>
    public void CheckElectricQuantityResult()
    {
        CancelInvoke("CheckElectricQuantityResult");
        StartCoroutine("DownLoadFirmWare");
    }
    /// <summary>
    /// Replaces the requested sensor list, resets the step and failure list, stops collection, and
    /// compares versions. The Union with an empty list also drops duplicate ids.
    /// </summary>
    public void UpdateFirmWare(IList<int> _sensorIdsToUpgrade)
    {

        sensorIdsToUpgrade.Clear();
        sensorIdsToUpgrade = sensorIdsToUpgrade.Union(_sensorIdsToUpgrade).ToList();
        firmwareUpdateStep = FirmWareUpdateStep.HubBootStart;
        updateFailedSensorIds.Clear();
        StopDataCollecting();
        CheckFirmwareversionAndStart();
    }

    #region frequency selection
    /// <summary>
    /// Same stop, change, restart pattern as SetSensorFrequency, but through the hub command.
    /// </summary>
    public void SetHubFrequency(EnumSenserChannel freq)
    {
        StopDataCollecting();
        MonoSingleton<PNSerialPortSocket>.Instance.SetHubFrequency(freq);
        StartDataCollecting();
    }

    #endregion frequency selection

    /// <summary>
    /// A sensor counts as opened when its data rate is above 0.01.
    /// </summary>
    public int GetOpenedSensorCount()
    {
        int openedCnt = 0;
        foreach (var type in senserStatusList.Keys)
        {
            var info = senserStatusList[type];
            if (info != null && info.dataRatio > 0.01f)
            {
                openedCnt++;
            }
        }

        return openedCnt;
    }
    /// <summary>
    /// Why CanChangeSendorID refused: more than one sensor active, none active, or the single
    /// active sensor's rate below DataRatoExpectForChangeID.
    /// </summary>
    public enum ChangeSensorIDFailReason
    {
        None,
        MoreThanOneSensorActive,
        NoneSensorActive,
        DataRatoLow
    }
    /// <summary>
    /// Exactly one opened sensor (rate above 0.01) with a rate of at least 0.8 is required. For
    /// example, rates 0.9 and 0.02 give MoreThanOneSensorActive, while a lone 0.7 gives
    /// DataRatoLow.
    /// </summary>
    public bool CanChangeSendorID(out ChangeSensorIDFailReason reason)
    {
        int openedCnt = 0;
        float dataRateMax = 0.0f;
        var sensorId = 1;
        reason = ChangeSensorIDFailReason.None;
        foreach (var type in senserStatusList.Keys)
        {
            var info = senserStatusList[type];
            if (info != null && info.dataRatio > 0.01f)
            {
                sensorId = info.sensorId;
                dataRateMax = info.dataRatio;
                openedCnt++;
            }
        }

        if (openedCnt > 1)
        {
            Debug.LogFormat("sensorCount = {0}", openedCnt);
            reason = ChangeSensorIDFailReason.MoreThanOneSensorActive;
            return false;
        }
        else if (openedCnt == 0)
        {
            reason = ChangeSensorIDFailReason.NoneSensorActive;
            return false;
        }
        else if (openedCnt == 1 && dataRateMax < DataRatoExpectForChangeID)
        {
            Debug.LogFormat("Data rato = {0}", dataRateMax);
            reason = ChangeSensorIDFailReason.DataRatoLow;
            return false;
        }
        Debug.LogFormat("Ok to change sensor ID oldId: {0}", sensorId);
        return true;
    }

    /// <summary>
    /// Re-checks the precondition and does nothing if it fails. Otherwise it stops collection,
    /// sends the id change with the caller's ids, and restarts collection.
    /// </summary>
    public void ChangeSensorId(int oldId, int newId)
    {
        ChangeSensorIDFailReason reason;
        if (CanChangeSendorID(out reason))
        {
            StopDataCollecting();
            MonoSingleton<PNSerialPortSocket>.Instance.ChangeDensorID(oldId, newId);
            StartDataCollecting();
        }
    }
}
