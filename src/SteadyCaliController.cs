/*
 * Runs the gyroscope (angular velocity) calibration window as a two-step flow. In the Start step
 * every sensor widget is refreshed each frame, and OK is shown only while SenserManager reports
 * all sensors connected. Pressing OK starts CaliGyroscope and subscribes to
 * OnSensorCalibrationFinished. A failure brings up a retry prompt until updateMaxTimes attempts
 * are used, then the Finish step shows success or failure, and OK either closes the window or
 * returns to Start. okButtonClicked and updateStarted keep repeated clicks from starting the
 * calibration twice.
 */
using System.Collections.Generic;
using zalroVex.Data;
using Client.Language;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SteadyCaliController : MonoSingleton<SteadyCaliController>
{
    /// <summary>
    /// The step index is the value minus one: Start shows Steps[0] and Finish shows Steps[1].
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


    public GameObject PromptLayer;
    public Text PromptTitle;
    public Text PromptMessage;

    [SerializeField]
    private StaticCaliSteps CurrentStep = StaticCaliSteps.None;
    private int updateTimes = 0;
    /// <summary>
    /// Set on the first OK click and cleared by SetStep, ClosePrompt and the Start branch of
    /// onClickNextStep, so only one click is handled in between.
    /// </summary>
    private bool okButtonClicked = false;
    /// <summary>
    /// True from startCalibration until finishCalibration; it stops per-frame status refreshes and
    /// blocks a second start.
    /// </summary>
    private bool updateStarted = false;
    private bool updateResult = false;
    private string updateFailReason = string.Empty;
    private List<SensorStatusController> _sensorsList = new List<SensorStatusController>();

    //角速度校准成功需要所有的传感器都连接
    private static readonly bool needAllSensorConnect = true;
    //校准失败时最大重试次数
    private static readonly int updateMaxTimes = 2;

    void Start()
    {
        // Every widget under both containers is kept, with no filtering, and the window then
        // enters Start, which wakes the sensors.
        Panel.SetActive(true);
        SensorStatusController[] tSensorStatuss = sensors.GetComponentsInChildren<SensorStatusController>();
        if (tSensorStatuss != null)
        {
            foreach (var ontroller in tSensorStatuss)
            {
                _sensorsList.Add(ontroller);
            }
        }
        tSensorStatuss = bodySensors.GetComponentsInChildren<SensorStatusController>();
        if (tSensorStatuss != null)
        {
            foreach (var ontroller in tSensorStatuss)
            {
                _sensorsList.Add(ontroller);
            }
        }
        SetStep(StaticCaliSteps.Start);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        // Status polling runs only in the Start step and only before a calibration has begun.
        if (!updateStarted && CurrentStep == StaticCaliSteps.Start)
        {
            if (sensors.activeSelf || bodySensors.activeSelf)
            {
                UpdateSensorStatus();
            }
        }
    }

    private void CloseWindow()
    {
        Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SENSOR_STTEADY_CALI, SHOW_EFFECT.ZOOM, true);
    }

    private void UpdateSensorStatus()
    {
        foreach (var item in _sensorsList)
        {
            SenserStatusInfo info = SenserManager.Instance.GetSenserStateBySkeletonType(item.skeletonType);
            if (info != null && item != null)
            {
                item.Refresh(info);
            }
        }
        // The per-frame recheck makes OK appear or disappear as sensors connect or drop.
        CheckAllSensorConnect(false);
    }

    private void SetStep(StaticCaliSteps st)
    {
        CurrentStep = st;
        // Every step change resets the OK label, the click guard and the prompt; the Finish branch
        // then relabels OK as finish or restart.
        OkButtonLabel.text = LocalLanguage.instance.GetValue("SensorCali.Calibrate");
        okButtonClicked = false;
        HideNextButton();
        ClosePrompt();
        bool stepShownSuccessfully = true;
        switch (st)
        {
            case StaticCaliSteps.Start:
                RefreshButton.gameObject.SetActive(true);
                updateStarted = false;
                progressbar.HideLoadingHandle();
                SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
                break;
            case StaticCaliSteps.Finish:
                RefreshButton.gameObject.SetActive(false);
                finishCalibration();
                progressbar.StopUpdate(1f);
                if (updateResult)
                {
                    OkButtonLabel.text = LocalLanguage.instance.GetValue("BackupSensor.Finish");
                    UpdateResultLabel.text = LocalLanguage.instance.GetValue("UpdFirware.success");
                    ShowNextButton();
                }
                else
                {
                    // On failure OK stays visible, labelled restart, so that OnClickFinish can
                    // return to Start.
                    OkButtonLabel.text = LocalLanguage.instance.GetValue("BackupSensor.Restart");
                    string failReason = LocalLanguage.instance.GetValue(updateFailReason);
                    if (failReason == "Error Language!")
                    {
                        failReason = LocalLanguage.instance.GetValue("SensorCali.SteadyCaliFailed");
                    }
                    UpdateResultLabel.text = failReason;
                    ShowNextButton();
                }
                break;
            default:
                break;
        }
        if (stepShownSuccessfully)
        {
            int step = (int)CurrentStep - 1;
            for (int i = 0; i < Steps.Length; ++i)
            {
                Steps[i].SetActive(step == i);
            }
        }
    }

    /// <summary>
    /// With goNextIfReady false it only shows or hides OK; with true it starts the calibration.
    /// needAllSensorConnect is true, so the manager's answer is used as is. A missing sensor hides
    /// OK only in the Start step.
    /// </summary>
    private void CheckAllSensorConnect(bool goNextIfReady)
    {
        bool bAllConnect = SenserManager.Instance.isAllSensorConnected(true);
        if (!needAllSensorConnect)
        {
            bAllConnect = true;
        }
        if (bAllConnect)
        {
            if (goNextIfReady)
            {
                startCalibration();
            }
            else
            {
                ShowNextButton();
            }
        }
        else
        {
            if (CurrentStep == StaticCaliSteps.Start)
                HideNextButton();
        }
    }

    private void OnClickCheckAllSensorConnected()
    {
        CheckAllSensorConnect(true);
    }

    private void startCalibration()
    {
        // The guard prevents a second subscription; updateTimes starts at 1 for the first attempt.
        if (!updateStarted)
        {
            updateStarted = true;
            updateTimes = 1;
            SenserManager.Instance.OnSensorCalibrationFinished += new SenserManager.OnSensorCalibrationFinishedHandler(onSteadyCaliFinished);
            SenserManager.Instance.CaliGyroscope();
            progressbar.StartUpdate(0f);
        }
    }

    private void finishCalibration()
    {
        updateStarted = false;
        SenserManager.Instance.OnSensorCalibrationFinished -= onSteadyCaliFinished;
        CloseButton.gameObject.SetActive(true);
        progressbar.StopUpdate(1f);
    }

    private void onSteadyCaliFinished(bool result, bool isSteady)
    {
        // Only results with isSteady true count. Trace with updateMaxTimes 2: the first failure
        // has updateTimes 1, below 2, so the retry prompt appears. OnPromptOK raises it to 2 and
        // reruns CaliGyroscope, and a second failure goes to Finish as failed.
        if (isSteady)
        {
            if (!result && updateTimes < updateMaxTimes)
            {
                ShowRetryPrompt();
            }
            else
            {
                updateResult = result;
                updateFailReason = string.Empty;
                SetStep(StaticCaliSteps.Finish);
            }
        }
    }

    private void OnClickFinish()
    {
        if (updateResult)
        {
            CloseWindow();
        }
        else
        {
            SetStep(StaticCaliSteps.Start);
        }
    }

    /// <summary>
    /// Hiding deactivates the button's GameObject, which onClickNextStep checks through IsActive.
    /// </summary>
    private void HideNextButton()
    {
        OkButton.gameObject.SetActive(false);
    }

    private void ShowNextButton()
    {
        OkButton.gameObject.SetActive(true);
    }

    public void onClickNextStep()
    {
        if (OkButton.IsActive() && !okButtonClicked)
        {
            okButtonClicked = true;
            switch (CurrentStep)
            {
                // In Start the guard is released at once, so the user can press again if not all
                // sensors were connected. In Finish it stays set until SetStep or ClosePrompt
                // clears it.
                case StaticCaliSteps.Start:
                    OnClickCheckAllSensorConnected();
                    okButtonClicked = false;
                    break;
                case StaticCaliSteps.Finish:
                    OnClickFinish();
                    break;
            }
        }
    }


    public void onClickClose()
    {
        CloseWindow();
    }
    public void onClickRefreshSensor()
    {
        // This only wakes the sensors in nine-axis mode; the per-frame check then updates OK.
        SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
    }


    public void ShowRetryPrompt()
    {
        PromptLayer.SetActive(true);
    }

    public void ClosePrompt()
    {
        PromptLayer.SetActive(false);
        okButtonClicked = false;
    }

    /// <summary>
    /// Counts the attempt and reruns the gyroscope calibration. The handler added in
    /// startCalibration is still subscribed and receives the result.
    /// </summary>
    public void OnPromptOK()
    {
        ClosePrompt();
        updateTimes++;
        SenserManager.Instance.CaliGyroscope();
    }
}
