/*
 * Drives the compass calibration window: it shows each usable sensor's live status, waits for the
 * serial port and sensors, starts the compass calibration once the user confirms a prompt, and
 * shows the result. Control moves through SenserManager and PNSerialPortSocket events and timed
 * Invoke callbacks. A PortInvalid report or the refresh button leads to
 * invokeCheckConnectionStatus, then ConfigCalibration polls until the manager allows a start,
 * which enables OK. A status event with stopped set ends the run through onRotationCaliFinished
 * and SetStep(Finish). Start saves ClientConfig's model type and wear mode, and OnDestroy restores
 * them and removes the four handlers added here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Language;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
using Com.Torvafen.PNSerialPort;
using RenderHeads.Media.AVProVideo;

public class RotationCaliController : MonoBehaviour
{
    /// <summary>
    /// The page index is the value minus one, so Start shows Steps[0], Finish shows Steps[1] and
    /// None hides every page.
    /// </summary>
    private enum StaticCaliSteps
    {
        None,
        Start,
        Finish
    }
    public GameObject Panel;
    public Button OkButton;
    public Text OkButtonLabel;
    public Button RefreshButton;
    public Button CloseButton;
    public Text UpdateResultLabel;
    public GameObject[] Steps;
    public GameObject sensors;
    public GameObject bodySensors;
    public LoadingProgressBar progressbar;

    public Text ProgressMessage;


    public GameObject PromptLayer;
    public Text PromptTitle;
    public Text PromptMessage;
    public Button PromptOKButton;

    [SerializeField]
    private MediaPlayer movieRawTexture;

    /// <summary>
    /// Localized texts, filled once in Start; they are null until Start has run.
    /// </summary>
    private string MESSAGE_BEGIN;
    private string MESSAGE_BEGIN_CONNECT;
    private string MESSAGE_SENSOR_CONNECTING;
    private string MESSAGE_SENSOR_WEAK;
    private string MESSAGE_TRY_AGAIN;
    private string MESSAGE_CALIBRATION_RUNNING;

    [SerializeField]
    private StaticCaliSteps CurrentStep = StaticCaliSteps.None;
    private int updateTimes = 0;
    private bool okButtonClicked = false;
    private bool updateStarted = false;
    private bool updateResult = false;
    private string updateFailReason = string.Empty;
    /// <summary>
    /// Status widgets for sensors that passed the filter in Start; UpdateSensorStatus refreshes
    /// only these.
    /// </summary>
    private List<SensorStatusController> _sensorsList = new List<SensorStatusController>();
    /// <summary>
    /// Global settings saved in Start so that OnDestroy can put them back after this window sets
    /// modelType to None.
    /// </summary>
    private EnumModelType currentModeType = EnumModelType.None;
    private EnumWearMode currWearMode;
    private bool currRightHand = true;

    //罗盘校准成功需要所有的传感器都连接
    private static readonly bool needAllSensorConnect = true;
    //校准失败时最大重试次数
    private static readonly int updateMaxTimes = 2;

    void Start()
    {
        MESSAGE_BEGIN = LanguageCommon.GetValue("SensorCali.RotationCali.MessageBegin");
        MESSAGE_BEGIN_CONNECT = LanguageCommon.GetValue("SensorCali.RotationCali.MessageBeginConnect");
        MESSAGE_SENSOR_CONNECTING = LanguageCommon.GetValue("SensorCali.RotationCali.MessageSensorConnecting");
        MESSAGE_SENSOR_WEAK = LanguageCommon.GetValue("SensorCali.RotationCali.MessageSensorWeak");
        MESSAGE_TRY_AGAIN = LanguageCommon.GetValue("SensorCali.RotationCali.MessageTryAgain");
        MESSAGE_CALIBRATION_RUNNING = LanguageCommon.GetValue("SensorCali.RotationCali.MessageRunning");
        currentModeType = ClientConfig.modelType;
        currWearMode = ClientConfig.wearMode;
        // Handedness is read only when a current person exists; otherwise it stays true.
        if (PeopleMag.CurrentPeolpe != null)
            currRightHand = PeopleMag.CurrentPeolpe.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
        ClientConfig.modelType = EnumModelType.None;
        Panel.SetActive(true);
        SensorStatusController[] tSensorStatuss = sensors.GetComponentsInChildren<SensorStatusController>();
        if (tSensorStatuss != null)
        {
            // Body sensors are appended only when the first lookup returned an array. Widgets with
            // no status, those rejected by the calibration filter, and sensor id 18 are hidden and
            // left out of _sensorsList.
            tSensorStatuss = tSensorStatuss.Concat(bodySensors.GetComponentsInChildren<SensorStatusController>()).ToArray();
            foreach (var ontroller in tSensorStatuss)
            {
                zalroVex.Data.SenserStatusInfo info = SenserManager.Instance.GetSenserStateBySkeletonType(ontroller.skeletonType);
                if (info == null || SenserManager.Instance.caliSensorFilter.Ignore(info.sensorId) || info.sensorId == 18)
                {
                    ontroller.gameObject.SetActive(false);
                    continue;
                }
                _sensorsList.Add(ontroller);
            }
        }
        // OK stays disabled and the bar stays at zero until the connection check and start polling
        // succeed.
        HideNextButton();
        progressbar.updateSize = true;
        progressbar.StopUpdate(0);
        ClosePrompt();
        ProgressMessage.text = MESSAGE_BEGIN_CONNECT;
        // These two subscriptions last until OnDestroy; the progress and status handlers are added
        // later, in ConfigCalibration.
        SenserManager.Instance.OnCalibrationCalculteFinished += OnCalibrationCalculteFinished;
        PNSerialPortSocket.Instance.OnPNSerialPortOpenResult += PNSerialPortOpenResult;
    }

    private void OnDestroy()
    {
        SenserManager.Instance.OnCalibrationCalculteFinished -= OnCalibrationCalculteFinished;
        SenserManager.Instance.OnCalibrationProgressChanged -= OnCalibrationProgressChanged;
        SenserManager.Instance.OnCalibrationStatusChanged -= OnCalibrationStatusChanged;
        ClientConfig.modelType = currentModeType;
        ClientConfig.wearMode = currWearMode;
        PNSerialPortSocket.Instance.OnPNSerialPortOpenResult -= PNSerialPortOpenResult;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }


    /// <summary>
    /// Refreshes the status widgets every frame while either sensor container is visible.
    /// </summary>
    void Update()
    {
        if (sensors.activeSelf || bodySensors.activeSelf)
        {
            UpdateSensorStatus();
        }
    }

    private void CloseWindow()
    {
        // Closing before a result was shown reports a failure and ends the compass calibration in
        // SenserManager, so a running calibration is not left open.
        if (CurrentStep != StaticCaliSteps.Finish)
        {
            onRotationCaliFinished(false, false);
            SenserManager.Instance.FinishCompassCalibration(false);
        }
        Client.Utils.Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SENSOR_ROTATION_CALI, SHOW_EFFECT.ZOOM, true);
    }

    private void UpdateSensorStatus()
    {
        foreach (var item in _sensorsList)
        {
            zalroVex.Data.SenserStatusInfo info = SenserManager.Instance.GetSenserStateBySkeletonType(item.skeletonType);
            if (info != null && item != null)
            {
                item.Refresh(info);
            }
        }
    }

    /// <summary>
    /// Sensors are put to sleep on every step change; only the Start branch wakes them again in
    /// nine-axis mode.
    /// </summary>
    private void SetStep(StaticCaliSteps st)
    {
        CurrentStep = st;
        SenserManager.Instance.SleepSensors();
        HideNextButton();
        ClosePrompt();
        bool stepShownSuccessfully = true;
        switch (st)
        {
            case StaticCaliSteps.Start:
                RefreshButton.gameObject.SetActive(true);
                progressbar.HideLoadingHandle();
                SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
                break;
            case StaticCaliSteps.Finish:
                RefreshButton.interactable = true;
                ClosePrompt();
                // finishCalibration removes the progress and status handlers, so late events can't
                // change the result screen.
                finishCalibration();
                progressbar.StopUpdate(1f);
                if (updateResult)
                {
                    ProgressMessage.text = string.Empty;
                    RefreshButton.gameObject.SetActive(false);
                    Debug.LogError("Compass Calibration finished!");
                    // This label is how onClickNextStep recognises the result screen: a later
                    // click on OK compares against the same localized finish text and closes the
                    // window.
                    OkButtonLabel.text = LanguageCommon.GetValue("BackupSensor.Finish");
                    UpdateResultLabel.text = Regex.Unescape(LanguageCommon.GetValue("SensorCali.CaliFinish"));


                    ShowNextButton();
                }
                else
                {
                    // updateFailReason is used as a language key; when the lookup returns the text
                    // compared here, the generic rotation-failure text is shown instead.
                    string failReason = LanguageCommon.GetValue(updateFailReason);
                    if (failReason == "Error Language!")
                    {
                        failReason = LanguageCommon.GetValue("SensorCali.RotationCaliFailed");
                    }
                    UpdateResultLabel.text = failReason;

                    // On failure the step pages are left as they were, so only the message
                    // changes.
                    stepShownSuccessfully = false;
                }
                break;
            default:
                break;
        }
        if (stepShownSuccessfully)
        {
            // Example: Finish is 2, so step is 1 and only Steps[1] stays active.
            int step = (int)CurrentStep - 1;
            for (int i = 0; i < Steps.Length; ++i)
            {
                Steps[i].SetActive(step == i);
            }
        }
    }

    /// <summary>
    /// The first start check runs after 0.01 s and then every 0.2 s, and a one-shot check at 30 s
    /// gives up if the start flag is still false, so there are about 150 polls at most. Whichever
    /// check sees canCompassCaliStart first cancels both timers.
    /// </summary>
    private void ConfigCalibration()
    {
        SenserManager.Instance.OnCalibrationProgressChanged += OnCalibrationProgressChanged;
        SenserManager.Instance.OnCalibrationStatusChanged += OnCalibrationStatusChanged;
        progressbar.StartUpdate(0.1f);
        if (progressbar != null)
        {
            progressbar.updateSize = false;
        }
        SenserManager.Instance.CaliCompassConfig();

        InvokeRepeating("invokeRepeatCheckCompassCaliStarted", 0.01f, 0.2f);
        Invoke("invokeCheckCompassCaliStarted", 30f);
    }

    /// <summary>
    /// Every status message is shown; when stopped is true the start polling is cancelled and the
    /// run ends with succ as its result.
    /// </summary>
    private void OnCalibrationStatusChanged(bool stopped, bool succ, string message)
    {
        ProgressMessage.text = message;
        if (stopped)
        {
            CancelInvoke("invokeRepeatCheckCompassCaliStarted");
            CancelInvoke("invokeCheckCompassCaliStarted");
            onRotationCaliFinished(succ, false);
        }
    }
    private void invokeRepeatCheckCompassCaliStarted()
    {
        // OK is enabled as soon as the manager reports that the calibration can start.
        if (SenserManager.Instance.canCompassCaliStart)
        {
            CancelInvoke("invokeCheckCompassCaliStarted");
            CancelInvoke("invokeRepeatCheckCompassCaliStarted");
            RefreshStartCaliUI();
        }
    }

    private void RefreshStartCaliUI()
    {
        ShowNextButton();
        ProgressMessage.text = MESSAGE_BEGIN;
        Debug.LogError("Compass Calibration started!");
    }

    /// <summary>
    /// This is the last check, at 30 s. It cancels both timers, then either enables OK or reports a
    /// start failure and jumps to the Finish step with a failed result.
    /// </summary>
    private void invokeCheckCompassCaliStarted()
    {
        CancelInvoke("invokeCheckCompassCaliStarted");
        CancelInvoke("invokeRepeatCheckCompassCaliStarted");
        if (SenserManager.Instance.canCompassCaliStart == true)
        {
            RefreshStartCaliUI();
        }
        else
        {
            string a = LanguageCommon.GetValue("SensorCali.RotationCali.MessageFailStart");
            Debug.LogError(a);
            ProgressMessage.text = a;
            onRotationCaliFinished(false, false);
        }
    }

    private void OnCalibrationProgressChanged(int sensorid, int num_done, int total)
    {
        // Counts are cast to float, so for example 3 of 12 gives 0.25 rather than integer
        // division's 0. Updates are skipped while the bar is hidden.
        if (progressbar.gameObject.activeSelf)
            progressbar.SetProgress((float)num_done / (float)total);
    }

    private void finishCalibration()
    {
        SenserManager.Instance.OnCalibrationProgressChanged -= OnCalibrationProgressChanged;
        SenserManager.Instance.OnCalibrationStatusChanged -= OnCalibrationStatusChanged;
        CloseButton.gameObject.SetActive(true);
        progressbar.StopUpdate(1f);
    }


    /// <summary>
    /// Calls with isSteady true are ignored. A false result writes the try-again message before
    /// SetStep(Finish) runs.
    /// </summary>
    private void onRotationCaliFinished(bool result, bool isSteady)
    {
        if (!isSteady)
        {
            if (!result)
            {
                ProgressMessage.text = MESSAGE_TRY_AGAIN;
            }
            updateResult = result;
            SetStep(StaticCaliSteps.Finish);
        }
    }

    /// <summary>
    /// Raised by SenserManager when the calculation is done. It stops the help video, shows the
    /// completion prompt, and resets the bar to zero with size updates on.
    /// </summary>
    private void OnCalibrationCalculteFinished()
    {
        StopHelpVideo();
        ShowPrompt(LanguageCommon.GetValue("SensorCali.RotationCaliTitle"), LanguageCommon.GetValue("SensorCali.RotationCali.Complete"), false);
        if (progressbar != null)
        {
            progressbar.StopUpdate(0f);
            progressbar.updateSize = true;
        }
    }

    /// <summary>
    /// The window closes only after a successful run; after a failure this click does nothing.
    /// </summary>
    private void OnClickFinish()
    {
        if (updateResult)
        {
            CloseWindow();
        }
    }


    private void ShowRefreshButton()
    {
        RefreshButton.interactable = true;
    }

    private void HideRefreshButton()
    {
        RefreshButton.interactable = false;
    }

    private void HideNextButton()
    {
        OkButton.interactable = false;
    }

    private void ShowNextButton()
    {
        OkButton.interactable = true;
    }

    //开始校准
    public IEnumerator OnMessageboxStartCalibration(object args)
    {
        // Callback of prompt 5052, run as a coroutine once the user confirms. It starts the
        // compass calibration, locks both buttons and plays the looping help video, and it ends
        // after one pass because of yield break.
        ProgressMessage.text = MESSAGE_CALIBRATION_RUNNING;
        SenserManager.Instance.StartCompassCalibration();
        HideRefreshButton();
        HideNextButton();
        PlayHelpVideo();
        yield break;
    }

    public void onClickNextStep()
    {
        // The click's meaning comes from the OK label text. The localized finish text means the
        // result screen; anything else opens prompt 5052, whose OK callback starts the
        // calibration.
        if (OkButtonLabel.text == LanguageCommon.GetValue("BackupSensor.Finish"))
        {
            OnClickFinish();
        }
        else
        {

            //提示
            if (progressbar != null)
            {
                progressbar.updateSize = false;
            }
            Singleton<PromptManager>.Instance.ShowPrompt(5052, new PromptManager.OnMessageBoxButtonClick(OnMessageboxStartCalibration));
        }
    }


    /// <summary>
    /// Switches page Steps[0] off and Steps[2] on, so Steps needs at least three entries. The movie
    /// loops until StopHelpVideo runs.
    /// </summary>
    public void PlayHelpVideo()
    {
        StopHelpVideo();
        Steps[0].SetActive(false);
        Steps[2].SetActive(true);
        if (movieRawTexture != null)
        {
            movieRawTexture.m_Loop = true;
            movieRawTexture.Play();
        }

    }

    public void StopHelpVideo()
    {
        // Restores page Steps[0] and turns looping off before stopping the player.
        Steps[0].SetActive(true);
        Steps[2].SetActive(false);
        if (movieRawTexture != null)
        {
            movieRawTexture.m_Loop = false;
            movieRawTexture.Stop();
        }
    }

    public void onClickClose()
    {
        CloseWindow();
    }
    /// <summary>
    /// Sensors are restarted only if some filtered sensor is not connected. One connection check is
    /// then scheduled 10 s later; the IsInvoking test keeps repeated clicks from queuing more
    /// checks.
    /// </summary>
    public void onClickRefreshSensor()
    {
        if (!SenserManager.Instance.isAllSensorConnected(false, SenserManager.Instance.caliSensorFilter))
        {
            RefreshButton.interactable = false;
            ProgressMessage.text = MESSAGE_SENSOR_CONNECTING;
            SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
        }

        if (!IsInvoking("invokeCheckConnectionStatus"))
        {
            HideNextButton();
            Invoke("invokeCheckConnectionStatus", 10f);
            RefreshButton.interactable = false;
        }
    }

    /// <summary>
    /// Only PortInvalid is acted on. It runs the connection check at once, and the connect prompt
    /// set afterwards replaces any weak-signal message the check wrote.
    /// </summary>
    private void PNSerialPortOpenResult(object sender, SerialPortStatus data)
    {
        switch (data)
        {
            case SerialPortStatus.PortInvalid:
                HideNextButton();
                invokeCheckConnectionStatus();
                ProgressMessage.text = MESSAGE_BEGIN_CONNECT;
                break;
            case SerialPortStatus.PortOpened:
                break;
            default:
                break;
        }
    }

    private void invokeCheckConnectionStatus()
    {
        // Stores which sensors will be rotated, using 0.5f and the calibration filter. One stored
        // sensor is enough to go on to ConfigCalibration; otherwise the weak-signal message is
        // shown and refresh is enabled again.
        SenserManager.Instance.storeRoationSensorIds(0.5f, SenserManager.Instance.caliSensorFilter);
        bool bFull = SenserManager.Instance.sensorIdsToRotate.Any();
        if (bFull)
        {
            ConfigCalibration();
        }
        else
        {
            ProgressMessage.text = MESSAGE_SENSOR_WEAK;
            RefreshButton.interactable = true;
        }
    }

    /// <summary>
    /// Unlike invokeCheckConnectionStatus, this check needs every filtered sensor to be connected.
    /// On success it cancels both pending checks before configuring.
    /// </summary>
    private void invokeCheckConnectionStatusRepeat()
    {
        bool bFull = SenserManager.Instance.isAllSensorConnected(false, SenserManager.Instance.caliSensorFilter);
        if (bFull)
        {
            CancelInvoke("invokeCheckConnectionStatusRepeat");
            CancelInvoke("invokeCheckConnectionStatus");
            ConfigCalibration();
        }
    }


    /// <summary>
    /// Fills and shows the shared prompt layer; ClosePrompt hides it again.
    /// </summary>
    public void ShowPrompt(string title, string message, bool showokbtn)
    {
        PromptTitle.text = title;
        PromptMessage.text = message;
        PromptLayer.SetActive(true);
    }

    public void ClosePrompt()
    {
        PromptLayer.SetActive(false);
    }

    /// <summary>
    /// Dismissing the prompt counts one more attempt in updateTimes.
    /// </summary>
    public void OnPromptOK()
    {
        ClosePrompt();
        updateTimes++;
    }
}
