/*
 * Runs a step-by-step sensor calibration panel. The start button sets SenserManager's axis mode,
 * advances CalibrationStep and moves _calibrationStatus to Ready. After an optional two-second
 * wait and a three-second countdown, the step's pose is sent to SenserManager and the status
 * becomes Calibrating. Progress arrives through the "m_evt_calibration_percent_changed" message
 * and drives the slider. Above 0.99 the step becomes Calibrated: on the final step (CALIBRATESTEP)
 * hit-data collection starts and the panel closes, while in auto mode the next step begins
 * instead. The close button, or losing the connection, resets the step to 1 and the status to
 * None.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Utils;
using UnityEngine.UI;
using System.Collections;
using Client.Language;
using CalibrationTypes = PNLibCSharpImporter.CalibrationTypes;

namespace zalroVex.UI.Pad
{
    public class CalibrationController : MonoBehaviour
    {
        public SenserImageItem[] senserImageArray;

        public GameObject senserImageParent;

        /// <summary>
        /// Number of seconds used both for the countdown window and for the timer that ends the
        /// ready phase, so the two stay in step.
        /// </summary>
        public const int WAIT_FOR_CALIBRATION_READY = 3;

        public Slider calibrationSlider;

        public GameObject CalibrateButton;

        public GameObject CalibrateButton2;

        public CountdownUI _countdownUI;
        //--tips desc
        public Text descText;

        public Text stepText;

        /// <summary>
        /// Number of steps in the sequence: 4 in advanced mode, and 3 in quick mode or when
        /// isTestCalib is set. CalibrateStepChange treats reaching exactly this value as the end of
        /// calibration.
        /// </summary>
        public int CALIBRATESTEP = 4;

        /// <summary>
        /// Chooses between the advanced and the quick pose sequence. It affects both the messages
        /// sent in CalibrateActionStart and the texts and images shown by RefreashCalibrationUI.
        /// </summary>
        public bool isNewCalibrateMode = true;
        /// <summary>
        /// PlayerPrefs key for the auto-advance choice; the stored value is 1 for auto and 0 for
        /// manual.
        /// </summary>
        public String isCalibrationAutoStr = "isCalibrationAutoStr";

        /// <summary>
        /// Sound object captured by PlayCollecttSound while a pose is being collected. It is
        /// destroyed when a step ends and when this component is destroyed.
        /// </summary>
        public GameObject _soundObject;

        /// <summary>
        /// Progress markers, one per pose position; RefreashCalibrationUI activates only the one at
        /// the current selector. Index 3 is accessed directly, so this array and proGameO2 each
        /// need at least four entries.
        /// </summary>
        public GameObject[] proGameO;
        public GameObject[] proGameO2;
        public Text CalibratModeLabel;
        public Text autoCalibratLabel;

        /// <summary>
        /// When this toggle is checked it means manual stepping, so its state is the inverse of
        /// isAuto.
        /// </summary>
        public Toggle isAutoCalibration;

        #region Calibration
        /// <summary>
        /// 校正时的进度条 百分比
        /// </summary>
        public float _calibrationPercent = 0;

        /// <summary>
        /// Current step, counted from 1. StartCalibrate_impl and auto mode raise it; the close
        /// button and connection loss put it back to 1.
        /// </summary>
        public int CalibrationStep = 1;

        /// <summary>
        /// 当前校正状态
        /// </summary>
        public CalibrationStatus _calibrationStatus = CalibrationStatus.None;

        /// <summary>
        /// 当前校正时的动作
        /// </summary>
        public GameObject[] PosImageArray;
        /// <summary>
        /// When true, the start button refuses to begin unless SenserManager reports it is ready
        /// for calibration.
        /// </summary>
        public bool testForCheckBeforeCalibration = false;

        #endregion
        // Test Button:  OnTestClickNineAxis  OnTestClikcSendAxis  OnTestClikstartcollect  OnTestClikStopDataCollecting OnTestClikenableapose

        void Awake()
        {
            // Handlers are subscribed in Awake and removed in OnDestroy, so they stay registered
            // for the component's whole lifetime.
            Messenger.AddListener("m_evt_calibration_percent_changed", OnCalibrationProgressChange);
            // 连接状态改变时  校正后连接断开了也要响应
            Messenger.AddListener("m_evt_connection_state_changed", OnConnectionStateChange);
        }

        /// <summary>
        /// Checked means manual: isAuto becomes false and 0 is stored. Unchecked means auto and 1
        /// is stored, which Start reads back.
        /// </summary>
        public void AtuoCalibrationToggle(bool isCheck)
        {
            if (isCheck) {
                isAuto = false;
                PlayerPrefs.SetInt(isCalibrationAutoStr, 0);

            } else
            {
                isAuto = true;
                PlayerPrefs.SetInt(isCalibrationAutoStr, 1);

            }
        }
        /// <summary>
        /// TEST
        /// </summary>
        public bool isTestCalib = false;

        /// <summary>
        /// When true, each completed step other than the last one starts the next step without
        /// another click.
        /// </summary>
        public bool isAuto = false;

        /// <summary>
        /// Switches between quick mode (three steps) and advanced mode (four steps) and tells
        /// SenserManager which pose set to use. It then redraws the buttons and pose texts so the
        /// displayed step count matches.
        /// </summary>
        public void ChangeCalibrationModeToggle(bool isCheck)
        {
            if (!isCheck)
            {
                CalibratModeLabel.text = "Quick";
                isNewCalibrateMode = false;
                CALIBRATESTEP = 3;
                SenserManager.Instance.UseNewCalibrationPose(false);
            } else
            {
                CalibratModeLabel.text = "Advanced";
                isNewCalibrateMode = true;
                CALIBRATESTEP = 4;
                SenserManager.Instance.UseNewCalibrationPose(true);
            }

            RefreashBtnVis();
            RefreashCalibrationUI();
        }

        // Use this for initialization
        void Start()
        {
            // The mode comes from WindowsPanelContext. In advanced mode, isTestCalib cuts the
            // sequence to three steps while still using the new pose set, so the LS pose step is
            // never reached.
            isNewCalibrateMode = WindowsPanelContext.Instance.isNewCalibrateMode;
            if (!isNewCalibrateMode)
            {
                CALIBRATESTEP = 3;
                SenserManager.Instance.UseNewCalibrationPose(false);
            } else
            {
                if (isTestCalib)
                {
                    CALIBRATESTEP = 3;
                }
                else {
                    CALIBRATESTEP = 4;
                }
              
                SenserManager.Instance.UseNewCalibrationPose(true);
            }
        
            RefreashBtnVis();
            RefreashCalibrationUI();

            // auto mode      
           bool isOn = PlayerPrefs.GetInt(isCalibrationAutoStr) ==1 ? true:false;
            // The toggle shows the inverse of the stored flag. A stored 1 (auto) leaves it off,
            // while a missing key reads as 0 and turns it on (manual).
            isAutoCalibration.isOn = !isOn;
            // Both one-shot flags are cleared here, so the axis-mode setup in StartCalibrate_impl
            // and the 0.5 progress check can run again.
            isSendEnableAxisModeApose = false;
            isSendAxisMode = false;
            isNeedAxisMode = WindowsPanelContext.Instance.isNeedAxisMode;


        }

        void OnDestroy()
        {
            // Stops any collection sound still playing before the message handlers are removed.
            DestoryCollectSound();



            Messenger.RemoveListener("m_evt_calibration_percent_changed", OnCalibrationProgressChange);
            Messenger.RemoveListener("m_evt_connection_state_changed", OnConnectionStateChange);
        }

        /// <summary>
        /// Reads the latest value from SenserManager and applies it only while Calibrating.
        /// Progress reported during the countdown or after a step has finished leaves the slider
        /// unchanged.
        /// </summary>
        public void OnCalibrationProgressChange()
        {
            float progress = SenserManager.Instance.calibrationProgress;
            CalibrationTypes type = SenserManager.Instance.calibrationType;
            if (_calibrationStatus == CalibrationStatus.Calibrating)
            {

                SetCalibrationProgress(progress);
            }
        }

        /// <summary>
        /// Any status other than Connect aborts the calibration: the step goes back to 1, the
        /// status to None and the percent to 0, the panel closes and prompt 5028 is shown. A change
        /// to Connect does nothing here.
        /// </summary>
        public void OnConnectionStateChange()
        {
            // 连接状态改变是  
            EnumConnectionStatus status =SenserManager.Instance.currentConnectionStatus;
            if (status!= EnumConnectionStatus.Connect)
            {
                // 断开连接了
                CalibrationStep =1;
                _calibrationStatus = CalibrationStatus.None;
                _calibrationPercent = 0;
                ClosePanel();



                PromptManager.Instance.ShowPrompt(5028);
            }
        }


        /// <summary>
        /// Cancels any running calibration in SenserManager and also closes the countdown window.
        /// Without this, a close during the countdown would leave that window open, because
        /// OnClibrateReadEnd then bails out before closing it.
        /// </summary>
        public void OnClickCloseButton()
        {
            _calibrationStatus = CalibrationStatus.None;
            _calibrationPercent = 0;
            SenserManager.Instance.CancelCalibration();
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true);


            // If the step is below 1, the sensors are restarted with the current axis mode before
            // the step is reset to 1.
            if (CalibrationStep < 1)
            {
                Debug.Log("Reconnect sensors");
                SenserManager.Instance.StartSensors(SenserManager.Instance.currentSenserAxisMode);
            }
            CalibrationStep = 1;
            ClosePanel();
        }

        /// <summary>
        /// Copied from WindowsPanelContext in Start. When false, StartCalibrate_impl skips the
        /// sensor re-initialisation and the A-pose axis message.
        /// </summary>
        public bool isNeedAxisMode = false;

        /// <summary>
        /// One-shot guard so the sensor re-initialisation in StartCalibrate_impl runs only on the
        /// first start click after Start clears it.
        /// </summary>
        bool isSendAxisMode = false;
        /// <summary>
        /// start 按钮被点击  开始读秒然后后创建PNLibrary
        /// </summary>
        public void OnClickStartButton()
        {
            // Closing the panel and showing a prompt returns, so the calibration coroutine
            // below does not start.
            if (SenserManager.Instance.currentConnectionStatus == EnumConnectionStatus.Unconnect)
            {
                ClosePanel();
                PromptManager.Instance.ShowPrompt(5010);
                return;
            }
            else if (!SenserManager.Instance.readyForCalibration()&& testForCheckBeforeCalibration)
            {
                ClosePanel();
                PromptManager.Instance.ShowPrompt(5028);
                return;
            }

            // Runs the start sequence as a coroutine so it can wait two seconds before the axis
            // message.
            Common.StartCoroutine(StartCalibrate_impl());
        }

     

        /// <summary>
        /// Applies the axis mode chosen in the panel context. On the first call with isNeedAxisMode
        /// set, it also re-initialises PNLibManager and restarts the sensors. It then advances the
        /// step and enters Ready. Two seconds later, if the axis mode's numeric value is 0, it
        /// sends the enable-axis A-pose message.
        /// </summary>
        private IEnumerator StartCalibrate_impl()
        {
            

            SenserManager.Instance.currentSenserAxisMode = WindowsPanelContext.Instance.tempSenserAxisMode;
            if (!isSendAxisMode && isNeedAxisMode)
            {
                isSendAxisMode = true;
                zalroVex.UI.Pad.WindowsPanelContext.Instance.currentToggleSenserAxisMode = SenserManager.Instance.currentSenserAxisMode;
                Com.Torvafen.PNLibrary.PNLibManager.initForSensors();
                SenserManager.Instance.ClearSenserState();
                SenserManager.Instance.StartSensors(SenserManager.Instance.currentSenserAxisMode);
            }
            // The step is raised before CalibrateReadStart, so that call sees the new value. From
            // 1 it becomes 2, which takes the two-second timer path instead of the immediate
            // countdown.
            CalibrationStep++;
            CalibrateReadStart();
            yield return new UnityEngine.WaitForSeconds(2f);

         
            if (isNeedAxisMode && (int)SenserManager.Instance.currentSenserAxisMode == 0)
                SenserManager.Instance.SendEnableAxisModeApose();
        }
    

        /// <summary>
        /// One-shot flag, set the first time progress passes 0.5 on step 1 in axis mode 0 with
        /// isNeedAxisMode on; Start clears it.
        /// </summary>
        bool isSendEnableAxisModeApose = false;


        /// <summary>
        /// Test hooks that switch the sensor axis mode to six or nine axes directly through
        /// SenserManager.
        /// </summary>
        public void OnTestClikcSendAxis()
        {
            SenserManager.Instance.SetSensorAxis(EnmSenserAxisMode.Six);
        }

        public void OnTestClickNineAxis()
        {
            SenserManager.Instance.SetSensorAxis(EnmSenserAxisMode.Nine);
        }

        /// <summary>
        /// Repeats the sensor start-up of StartCalibrate_impl without its one-shot guard, so it can
        /// run any number of times.
        /// </summary>
        public void OnTestClikstartcollect()
        {
            Com.Torvafen.PNLibrary.PNLibManager.initForSensors();
            SenserManager.Instance.ClearSenserState();
            SenserManager.Instance.StartSensors(SenserManager.Instance.currentSenserAxisMode);
        }

        public void OnTestClikStopDataCollecting()
        {
            SenserManager.Instance.StopDataCollecting(true,true);
        }

        public void OnTestClikenableapose()
        {
           SenserManager.Instance.SendEnableAxisModeApose();
        }

        /// <summary>
        /// Stores the progress and moves the slider, rounding anything above 0.92 up to full: 0.95
        /// shows as 1, while 0.5 shows as 0.5. The step completes only when progress exceeds 0.99
        /// (0.995 ends it, exactly 0.99 does not), and this check runs even when the slider is
        /// hidden. Nothing happens outside Calibrating.
        /// </summary>
        private void SetCalibrationProgress(float progress)
        {
            Debug.Log("SetCalibrationProgress  "+ progress);
            if (_calibrationStatus == CalibrationStatus.Calibrating)
            {
                _calibrationPercent = progress;
                if (calibrationSlider.gameObject.activeSelf)
                {

                    if (progress >0.5 && !isSendEnableAxisModeApose && (int)SenserManager.Instance.currentSenserAxisMode == 0 && CalibrationStep ==1 && isNeedAxisMode)
                    {
                       
                        isSendEnableAxisModeApose = true;
                    }
                   
                    if (progress >0.92)
                    {
                        
                        calibrationSlider.value = 1f;
                    }
                    else
                    {
                        calibrationSlider.value = progress;
                    }
                    
                }
                if (progress > 0.99f)
                {
                    
                    // 传感器校正完成后后续工作
                    CalibrateActionEnd();
                }
            }
        }

        /// <summary>
        /// Enters Ready only once; a second call while already Ready returns without starting
        /// another countdown. Steps 0 and 1 open the countdown at once, while later steps first
        /// wait two seconds through TimeCallManager.
        /// </summary>
        void CalibrateReadStart()
        {
            if (_calibrationStatus == CalibrationStatus.Ready)
                return;
            _calibrationStatus = CalibrationStatus.Ready;
            RefreashBtnVis();

            if (CalibrationStep == 0|| CalibrationStep == 1)
            {
                Common.StartCoroutine(OnClibrateReadWaitEnd(null));
            }
            else
            {
                TimeCallManager.GetInstance().addTimeCall(2, OnClibrateReadWaitEnd, null);
            }
           
            RefreashCalibrationUI();

        }
        /// <summary>
        /// If the status has left Ready during the wait (for example after a close or disconnect),
        /// this stops. Otherwise it schedules OnClibrateReadEnd after WAIT_FOR_CALIBRATION_READY
        /// seconds and opens a countdown window counting the same number of seconds.
        /// </summary>
        IEnumerator OnClibrateReadWaitEnd(object o)
        {
            if (_calibrationStatus != CalibrationStatus.Ready)
                yield break;
            // 读秒3秒
            TimeCallManager.GetInstance().addTimeCall(CalibrationController.WAIT_FOR_CALIBRATION_READY, OnClibrateReadEnd, null);

            CountdownUI _countdownUI = ApplicationUI.Instance.openWindowObject<CountdownUI>(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true);
            _countdownUI.StartCountDown(CalibrationController.WAIT_FOR_CALIBRATION_READY);
            yield break;
        }

        /// <summary>
        /// Second Ready check: a close or disconnect during the countdown sets the status to None,
        /// so no pose is sent.
        /// </summary>
        IEnumerator OnClibrateReadEnd(object o)
        {
            if (_calibrationStatus != CalibrationStatus.Ready)
                yield break;
            CalibrateReadEnd();
            yield break;
        } 

        void CalibrateReadEnd()
        {

            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true);
            CalibrateActionStart();
        }

        /// <summary>
        /// Sets Calibrating before sending, so the progress handler accepts updates, then sends the
        /// pose for the current step. Advanced mode: 1 seven-pose, 2 T-pose, 3 LN, 4 LS. Quick
        /// mode: 1 T-pose, 2 A-pose, 3 S-pose for full-body models and N-pose otherwise. Only step
        /// 1 passes true as the second argument. A step with no matching branch, such as 4 when
        /// CALIBRATESTEP is 3, sends nothing, but the sound still starts.
        /// </summary>
        private void CalibrateActionStart()
        {
            _calibrationStatus = CalibrationStatus.Calibrating;
            RefreashBtnVis();

            if (isNewCalibrateMode)
            {
                if (CalibrationStep == 1)
                {
                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_SevenPose, true);
                }
                else if (CalibrationStep == 2)
                {
                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_TPose, false);
                }
                else if (CalibrationStep == 3 && CalibrationStep <= CALIBRATESTEP)
                {
                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_LNPose, false);
                }
                else if (CalibrationStep == 4 && CalibrationStep <= CALIBRATESTEP)
                {
                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_LSPose, false);
                }
            }
            else
            {

                if (CalibrationStep == 1)
                {

                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_TPose, true);
                }
                else if (CalibrationStep == 2)
                {
                    SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_APose);
                }
                else if (CalibrationStep == 3 && CalibrationStep <= CALIBRATESTEP)
                {
                    if (ClientConfig.modelType == EnumModelType.FullBody)
                    {
                        SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_SPose, false);
                    }
                    else
                    {
                        SenserManager.Instance.SendCalibrateMessage(CalibrationTypes.Cali_NPose, false);
                    }
                }
            }



            // Passes 3 as the sound's time; the object it creates is kept in _soundObject for
            // DestoryCollectSound.
            Common.StartCoroutine(PlayCollecttSound(3));

        }



        /// <summary>
        /// Marks the step Calibrated before refreshing, so RefreashCalibrationUI already shows the
        /// following step. It then decides whether to finish or continue.
        /// </summary>
        private void CalibrateActionEnd()
        {
            _calibrationStatus = CalibrationStatus.Calibrated;

            DestoryCollectSound();

            RefreashBtnVis();
            RefreashCalibrationUI();

            CalibrateStepChange();

        }

        /// <summary>
        /// Only an exact match with CALIBRATESTEP ends the sequence. In manual mode an earlier step
        /// stops here and waits for the start button, which raises the step again.
        /// </summary>
        void CalibrateStepChange()
        {
            if (CalibrationStep == CALIBRATESTEP)//最后一步
            {
                SetCalibrationResult(true);
                SenserManager.Instance.CancelCalibration(); //最后一步的动作反馈结果还会发来，这里结束结果轮询
            }
            else if(isAuto)
            {
                CalibrationStep ++;
                CalibrateReadStart();
            }
        }

        /// <summary>
        /// Closes the panel in either case. On success it first reads calibration data if
        /// SaveSerialPortData is set, then starts hit-data collection in PNLibManager and
        /// broadcasting in SenserManager. On failure it shows prompt 5030.
        /// </summary>
        void SetCalibrationResult(bool success)
        {
            ClosePanel();
            if (success)
            {
                if (ApplicationExtensionArgus.SaveSerialPortData)
                {
                    Com.Torvafen.PNLibrary.PNLibManager.GetCalibrationData();
                }
                Com.Torvafen.PNLibrary.PNLibManager.StartHitDataCollecting();
                SenserManager.Instance.StartHitDataBroadcasting();
            }
            else
            {
                PromptManager.Instance.ShowPrompt(5030);
            }
        }

        /// <summary>
        /// Works out which step to display. While Calibrated, it is the next step, or 0 after the
        /// last one, which shows the step 1 texts again. For CALIBRATESTEP 4, a Calibrated step 2
        /// shows step 3, and a Calibrated step 4 shows step 1 of 4. selector then picks the active
        /// progress marker and pose image.
        /// </summary>
        void RefreashCalibrationUI()
        {
            int selector = 0;
            // Offset into PosImageArray where the quick-mode images begin; advanced mode uses
            // indices 0 to 3.
            int 变换 = 4;
            
            int myStep = CalibrationStep;
            if (_calibrationStatus == CalibrationStatus.Calibrated)
            {

                myStep = this.CalibrationStep + 1 <= CALIBRATESTEP ? CalibrationStep + 1 : 0;

            }
            if (isNewCalibrateMode)
            {
                if (myStep == 0)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.newPosdesc1", "Error Language!");
                    selector = 0;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 1, CALIBRATESTEP);

                }
                else if (myStep == 1)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.newPosdesc1", "Error Language!");

                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 1, CALIBRATESTEP);
                    selector = 0;
                }
                else if (myStep == 2)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.newPosdesc2", "Error Language!");

                    selector = 1;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 2, CALIBRATESTEP);
                }
                else if (myStep == 3)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.newPosdesc3", "Error Language!");
                    selector = 2;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 3, CALIBRATESTEP);

                }
                else if (myStep == 4)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.newPosdesc4", "Error Language!");
                    selector = 3;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 4, CALIBRATESTEP);

                }


                // proGameO[3] is turned off here, but the loop below turns it back on when
                // selector is 3.
                this.proGameO[3].SetActive(false);
                this.proGameO2[3].SetActive(true);
                for (int i = 0; i < proGameO.Length; i++)
                {
                    if (selector == i)
                    {
                        proGameO[i].SetActive(true);
                    }
                    else
                    {
                        proGameO[i].SetActive(false);
                    }
                }
            } else { 
                if (myStep == 0)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.Posdesc1", "Error Language!");
                    selector = 0;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 1, CALIBRATESTEP);

                }
                else if (myStep == 1)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.Posdesc1", "Error Language!");

                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 1, CALIBRATESTEP);
                    selector = 0;
                }
                else if (myStep == 2)
                {
                    this.descText.text = LanguageCommon.GetValue("CalibrateWindow.Posdesc2", "Error Language!");

                    selector = 1;
                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 2, CALIBRATESTEP);
                }
                else if (myStep == 3)
                {
                    selector = 2;
                    if (ClientConfig.modelType != EnumModelType.FullBody)
                    {
                        this.descText.text = LanguageCommon.GetValue("CalibrateWindow.Posdesc4", "Error Language!");
                    }else
                    {
                        this.descText.text = LanguageCommon.GetValue("CalibrateWindow.Posdesc3", "Error Language!");
                    }

                    this.stepText.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex", "Error Language!"), 3, CALIBRATESTEP);


                }


                // Quick mode hides proGameO2[3]. Here selector never exceeds 2, so proGameO[3]
                // also ends up off.
                this.proGameO2[3].SetActive(false);
                this.proGameO2[3].SetActive(false);
                for (int i = 0; i < proGameO.Length; i++)
                {
                    if (selector == i)
                    {
                        proGameO[i].SetActive(true);
                    }
                    else
                    {
                        proGameO[i].SetActive(false);
                    }
                }
                // Quick mode shifts to images 4 to 6, and step 3 on a model that is not full body
                // moves one further: selector 2 becomes 6 and then 7. PosImageArray therefore
                // needs eight entries to cover every case.
                selector = selector + 变换;
                if (myStep == 3 && ClientConfig.modelType != EnumModelType.FullBody)
                {

                    selector = selector + 1;

                }
            }
            

            // At most one pose image stays active; if selector is past the end of the array, none
            // is.
            for (int i = 0; i < PosImageArray.Length; i++)
            {
                PosImageArray[i].SetActive(i == selector);
            }
        }

        /// <summary>
        /// Every state clears _calibrationPercent. None and Calibrated show the first button and
        /// hide the slider; Ready and Calibrating show the second button and reset the slider to 0.
        /// Calibrated leaves the slider value as it was.
        /// </summary>
        void RefreashBtnVis()
        {
                switch(_calibrationStatus)
                {
                case CalibrationStatus.None:
                    _calibrationPercent = 0;
                    calibrationSlider.gameObject.SetActive(false);
                    calibrationSlider.value = 1;
                    CalibrateButton.SetActive(true);
                    CalibrateButton2.SetActive(false);
                    break;
                    case CalibrationStatus.Ready:
                    _calibrationPercent = 0;
                    calibrationSlider.gameObject.SetActive(true);
                    calibrationSlider.value = 0;
                    CalibrateButton.SetActive(false);
                    CalibrateButton2.SetActive(true);
                        break;

                case CalibrationStatus.Calibrating:
                    _calibrationPercent = 0;
                    calibrationSlider.gameObject.SetActive(true);
                    calibrationSlider.value = 0;
                    CalibrateButton.SetActive(false);
                    CalibrateButton2.SetActive(true);
                   break;

                case CalibrationStatus.Calibrated:
                    _calibrationPercent = 0;
                    calibrationSlider.gameObject.SetActive(false);
                    CalibrateButton.SetActive(true);
                    CalibrateButton2.SetActive(false);
                    break;
                }
        }

        /// <summary>
        /// Closes only the IP_CALIBRATATION window; step and status are left as they are.
        /// </summary>
        void ClosePanel()
        {
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_CALIBRATATION, SHOW_EFFECT.NONE, true);
        }

        private void DestoryCollectSound()
        {
            // The check skips the case where no sound object was ever captured.
            if (_soundObject != null)
            {
                UnityEngine.Object.Destroy(_soundObject);
            }
        }

        /// <summary>
        /// Hands a CoroutineParam to SoundManager. Once playSound has finished yielding, any
        /// GameObject returned through that parameter is kept, so the sound can be destroyed later.
        /// </summary>
        private IEnumerator PlayCollecttSound(float time)
        {
            CoroutineParam param = new CoroutineParam();
            yield return Singleton<SoundManager>.Instance.playSound(SOUND.COLLECT, base.gameObject, true, time, param);
            if (param.param != null)
            {
                _soundObject = param.param as GameObject;
            }
            yield break;
        }
    }
}
