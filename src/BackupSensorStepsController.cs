/*
 * Runs a multi-step sensor backup wizard as a state machine. Start sweeps the hub across five
 * radio channels and stops the sensors on each one. ChooseChannel tunes the hub to the channel the
 * user picked and, after a settle delay, checks that exactly one sensor is reporting.
 * ChooseSegment lets the user pick the new sensor ID, then the ID change runs and ends in Finish
 * or Restart. SenserManager state and channel events, serial-port open results and a
 * once-per-second CheckStatus poll move the wizard along; delayed work uses Unity Invoke with
 * timeouts, and SetStep resets the shared flags on every transition.
 */
using System;
using System.Collections.Generic;
using Client.Language;
using Client.Skin;
using Client.Utils;
using Com.Torvafen.PNSerialPort;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
/// <summary>
/// Reached as a singleton by ChannelStatusButton and SensorSegmentToggle through MonoSingleton
/// Instance.
/// </summary>
public class BackupSensorStepsController : MonoSingleton<BackupSensorStepsController >
{
        /// <summary>
        /// Main wizard panel; it is hidden while a hub connection or ID change is pending, and
        /// every SetStep shows it again.
        /// </summary>
        public GameObject Panel;
        public Button OkButton;
        public Text OkButtonLabel;
        /// <summary>
        /// One page per step, indexed by step value minus one: Start is 0, ChooseChannel 1,
        /// ChooseSegment 2, Finish 3, Restart 4. A shorter array leaves the later pages never
        /// shown.
        /// </summary>
        public GameObject[] Steps;
        /// <summary>
        /// Channel buttons; RefreshChannelStatus colours the one matching ChannelUsed and greys the
        /// rest.
        /// </summary>
        public ChannelStatusButton[] channelGroups;
        public ToggleGroup SelectSegmantToggles;
        public Text SelectSegmantMessage;
        public Text SelectSegmantName;
        public GameObject PromptLayer;
        /// <summary>
        /// Prompt pages, indexed by the PromptMoreSensor, PromptNoSensor and PromptChangeSensorID
        /// constants below.
        /// </summary>
        public GameObject[] prompts;
        /// <summary>
        /// Left at its default of 0, so it selects the first prompt page.
        /// </summary>
        private static readonly int PromptMoreSensor;
        private static readonly int PromptNoSensor = 1;
        private static readonly int PromptChangeSensorID = 2;
        public Text promptSegmentMessage;
        public Text promptSegmentName;
        public LoadingPanel loadingPanel;
        [SerializeField]
        private BackupSensorSteps CurrentStep;
        private BackupSensorSteps LastStep;
        /// <summary>
        /// Blocks repeat presses of OK until SetStep, ClosePrompt or a failed requested hub
        /// connection clears it.
        /// </summary>
        private bool okButtonClicked;
        /// <summary>
        /// Channel the hub is being tuned to: the current sweep channel during Start, or the user's
        /// pick during ChooseChannel.
        /// </summary>
        private EnumSenserChannel ChannelUsed;
        /// <summary>
        /// True while StartCloseSensor is sweeping channels; it routes state and channel events
        /// into the sweep.
        /// </summary>
        private bool closeingAllSensor;
        /// <summary>
        /// Set once StopSensors has been requested on the current sweep channel, so that a later
        /// state event with no open sensors advances the sweep.
        /// </summary>
        private bool stoppingSensors;
        /// <summary>
        /// Position in channels during the sweep.
        /// </summary>
        private int closeChannelIndex;
        /// <summary>
        /// Polled by CheckStatus: a lost hub connection sends the wizard to Restart, or to a prompt
        /// at Start.
        /// </summary>
        private bool checkHubStatus;
        /// <summary>
        /// Polled by CheckStatus: the single reporting sensor must stay equal to oldSensorId.
        /// </summary>
        private bool checkSensorStatus;
        /// <summary>
        /// -1 means unknown; it is set to the only reporting sensor when ChooseChannel passes its
        /// check.
        /// </summary>
        private int oldSensorId = -1;
        /// <summary>
        /// -1 until a segment toggle is chosen.
        /// </summary>
        private int newSensorId = -1;
        /// <summary>
        /// Arms OnSenerChannelChange to watch for the hub reaching the chosen channel.
        /// </summary>
        private bool checkHubChannel;
        /// <summary>
        /// Once set, Update counts hubChangedCheckSensorDur up to the settle delay before checking
        /// sensors.
        /// </summary>
        private bool hubChannelChanged;
        private float hubChangedCheckSensorDur;
        /// <summary>
        /// Sweep order for StartCloseSensor. There are five entries, so the sweep ends on the sixth
        /// call.
        /// </summary>
        private readonly EnumSenserChannel[] channels = new EnumSenserChannel[]
        {
                EnumSenserChannel.C_2482,
                EnumSenserChannel.C_2402,
                EnumSenserChannel.C_2448,
                EnumSenserChannel.C_2475,
                EnumSenserChannel.C_2470
        };
        /// <summary>
        /// Seconds Update waits after a confirmed channel change, so sensors can report data before
        /// CanChangeSendorID is asked.
        /// </summary>
        private readonly float hubChangedCheckSensorDelay = 8f;
        /// <summary>
        /// Seconds to wait for the channel-change event before checking the sensors anyway.
        /// </summary>
        private readonly float CheckHubChannelTimeoutDur = 10f;
        /// <summary>
        /// Display name of the chosen segment, shown in the change prompt and in the finish
        /// message.
        /// </summary>
        private string replaceSegmentName;
        /// <summary>
        /// True between the ChangeSensorId request and its confirmation or timeout.
        /// </summary>
        private bool changingNewSensorID;
        /// <summary>
        /// Seconds before ChangeSensorIDTimeOutCheck decides the outcome of an ID change.
        /// </summary>
        private readonly float ChangeSensorIDTimeOutDur = 10f;
        /// <summary>
        /// Method names whose pending Invoke should be cancelled; Update drains it under a lock.
        /// </summary>
        private List<string> cancelInvokedQueue = new List<string>();
        /// <summary>
        /// True while a connection started by checkHubConnection waits for its open result.
        /// </summary>
        private bool startConnectHub;
        /// <summary>
        /// Last hub status recorded by Start, checkHubConnection and PNSerialPortOpenResult.
        /// </summary>
        private EnumConnectionStatus hubConnectionStatus;
        /// <summary>
        /// Method name that SendMessage calls once the hub is connected.
        /// </summary>
        private string hubConnectNextStep;
        public BackupSensorStepsController()
        {
        }

        /// <summary>
        /// Hides every step page first. Without a hub connection, the wizard stays hidden behind
        /// the loading panel and starts only when PNSerialPortOpenResult calls StartGuide. With a
        /// connection, the guide starts at once.
        /// </summary>
        private void Start()
        {
                for (int i = 0; i < this.Steps.Length; i++)
                {
                        this.Steps[i].SetActive(false);
                }
                if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
                {
                        this.ShowLoading();
                        this.Panel.SetActive(false);
                        MonoSingleton<SenserManager>.Instance.StartSensors(EnmSenserAxisMode.Nine);
                }
                else
                {
                        this.hubConnectionStatus = EnumConnectionStatus.Connect;
                        MonoSingleton<SenserManager>.Instance.StartSensors(EnmSenserAxisMode.Nine);
                        this.StartGuide();
                }
        }

        /// <summary>
        /// Runs only from None, so repeated port-open results do not restart a guide already in
        /// progress. It starts the CheckStatus poll, first after 1 second and then every second,
        /// and shows the Start page.
        /// </summary>
        private void StartGuide()
        {
                if (this.CurrentStep == BackupSensorSteps.None)
                {
                        this.Panel.SetActive(true);
                        base.InvokeRepeating("CheckStatus", 1f, 1f);
                        this.SetStep(BackupSensorSteps.Start);
                }
        }

        /// <summary>
        /// Subscribes to serial-port open results and to SenserManager state and channel events,
        /// which drive the step transitions; OnDisable removes the same handlers.
        /// </summary>
        private void OnEnable()
        {
                MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortOpenResult += new PNSerialPortSocket.PNSerialPortOpenResultHandler(this.PNSerialPortOpenResult);
                Messenger.AddListener("m_evt_senser_state_changed", new Callback(this.OnSenserStateChange));
                Messenger.AddListener("m_evt_senser_channel_changed", new Callback(this.OnSenerChannelChange));
        }

        private void OnDisable()
        {
                // A newly created delegate removes the earlier one because delegates compare by
                // target and method.
                MonoSingleton<PNSerialPortSocket>.Instance.OnPNSerialPortOpenResult -= new PNSerialPortSocket.PNSerialPortOpenResultHandler(this.PNSerialPortOpenResult);
                Messenger.RemoveListener("m_evt_senser_state_changed", new Callback(this.OnSenserStateChange));
                Messenger.RemoveListener("m_evt_senser_channel_changed", new Callback(this.OnSenerChannelChange));
        }

        /// <summary>
        /// Queues a CancelInvoke instead of calling it, so the cancel takes effect only on the next
        /// Update. SetStep and the event handlers use this for timeouts and for the delayed hub
        /// action.
        /// </summary>
        private void pleaseCancel(string method)
        {
                List<string> obj = this.cancelInvokedQueue;
                checked
                {
                        lock (obj)
                        {
                                this.cancelInvokedQueue.Add(method);
                        }
                }
        }

        private void Update()
        {
                // Drains queued cancels under the same lock pleaseCancel uses, then empties the
                // queue so each name is cancelled once.
                List<string> obj = this.cancelInvokedQueue;
                checked
                {
                        lock (obj)
                        {
                                if (this.cancelInvokedQueue.Count > 0)
                                {
                                        for (int i = 0; i < this.cancelInvokedQueue.Count; i++)
                                        {
                                                base.CancelInvoke(this.cancelInvokedQueue[i]);
                                        }
                                        this.cancelInvokedQueue.Clear();
                                }
                        }
                        // After the hub reaches the chosen channel, waits
                        // hubChangedCheckSensorDelay seconds of frame time, then checks the
                        // sensors. At 60 fps this is about 480 frames.
                        if (this.hubChannelChanged)
                        {
                                if (this.hubChangedCheckSensorDur < this.hubChangedCheckSensorDelay)
                                {
                                        this.hubChangedCheckSensorDur += Time.deltaTime;
                                }
                                else
                                {
                                        this.hubChangedCheckSensorDur = 0f;
                                        this.hubChannelChanged = false;
                                        this.HideLoading();
                                        this.CheckStepChooseChannelOK();
                                }
                        }
                }
        }

        /// <summary>
        /// Polled each second once the guide starts. While checkHubStatus is set, a connected hub
        /// gets StartHubConnection again and a lost one resets the wizard. While checkSensorStatus
        /// is set (during ChooseSegment), the only reporting sensor must still be oldSensorId, or
        /// the wizard restarts.
        /// </summary>
        private void CheckStatus()
        {
                if (this.checkHubStatus)
                {
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                        {
                                MonoSingleton<PNSerialPortSocket>.Instance.StartHubConnection();
                        }
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
                        {
                                // At Start the page stays in place: the flags, the prompt, the
                                // loading panel and the channel timeout are cleared, and prompt
                                // 5021 is shown.
                                if (this.CurrentStep == BackupSensorSteps.Start)
                                {
                                        this.okButtonClicked = false;
                                        this.changingNewSensorID = false;
                                        this.checkHubStatus = false;
                                        this.checkSensorStatus = false;
                                        this.checkHubChannel = false;
                                        this.hubChannelChanged = false;
                                        this.hubChangedCheckSensorDur = 0f;
                                        this.Panel.SetActive(true);
                                        this.ClosePrompt();
                                        this.HideLoading();
                                        this.pleaseCancel("CheckHubChannelTimeout");
                                        this.closeingAllSensor = false;
                                        this.stoppingSensors = false;
                                        this.closeChannelIndex = 0;
                                        Singleton<PromptManager>.Instance.ShowPrompt(5021, null, null, null, new object[0]);
                                }
                                else
                                {
                                        this.SetStep(BackupSensorSteps.Restart);
                                }
                        }
                }
                if (this.checkSensorStatus)
                {
                        int theOnlyConnectSensorId = this.GetTheOnlyConnectSensorId();
                        // Example: with oldSensorId 3 and sensors 3 and 5 both reporting, the
                        // result is -1, so the wizard restarts.
                        if (theOnlyConnectSensorId == -1 || theOnlyConnectSensorId != this.oldSensorId)
                        {
                                this.SetStep(BackupSensorSteps.Restart);
                        }
                }
        }

        /// <summary>
        /// Handles SenserManager state events for two flows: advancing the channel sweep and
        /// confirming a sensor ID change.
        /// </summary>
        public void OnSenserStateChange()
        {
                int openedSensorCount = MonoSingleton<SenserManager>.Instance.GetOpenedSensorCount();
                if (this.closeingAllSensor)
                {
                        // Sensors on this channel have been stopped and none remain open, so the
                        // sweep moves to the next channel.
                        if (this.stoppingSensors && openedSensorCount == 0)
                        {
                                Debug.LogFormat("Begin CloseSensor 3 freq: {0}", new object[]
                                {
                                        this.ChannelUsed
                                });
                                this.StartCloseSensor();
                        }
                        else if (!this.stoppingSensors)
                        {
                                // Before a stop request: a lost hub is handed to CheckStatus. A
                                // hub left with no channel clears the sweep flag, so
                                // StartCloseSensor begins again at the first channel.
                                if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
                                {
                                        this.checkHubStatus = true;
                                        this.CheckStatus();
                                }
                                else if (MonoSingleton<SenserManager>.Instance.currentSenserChannel == EnumSenserChannel.None)
                                {
                                        this.closeingAllSensor = false;
                                        this.StartCloseSensor();
                                }
                        }
                }
                // Confirms the ID change as soon as the new ID reports with enough data, and
                // cancels the 10 second timeout.
                if (this.changingNewSensorID)
                {
                        int num = this.CheckChangeSensorIdResult(this.newSensorId);
                        Debug.LogFormat("Change CloseSensor {0} -> {1}: {2} - {3}", new object[]
                        {
                                this.oldSensorId,
                                this.newSensorId,
                                num,
                                openedSensorCount
                        });
                        if (num == this.newSensorId)
                        {
                                this.HideLoading();
                                this.pleaseCancel("ChangeSensorIDTimeOutCheck");
                                this.SetStep(BackupSensorSteps.Finish);
                        }
                }
        }

        /// <summary>
        /// Unity SendMessage calls the named method on every component of this object, so
        /// hubConnectNextStep must name a method such as onClickStepStart.
        /// </summary>
        private void doActionAfterHubConnect()
        {
                base.gameObject.SendMessage(this.hubConnectNextStep);
        }

        /// <summary>
        /// Runs nextStep once the hub is connected. If the hub is connected and force is false,
        /// nextStep runs now. Otherwise the hub reconnects: the manager status is reset to None,
        /// the next connect event is ignored and the sensors restart, and PNSerialPortOpenResult
        /// later schedules nextStep. A call while a connect is pending only replaces nextStep.
        /// </summary>
        public void checkHubConnection(string nextStep, bool force)
        {
                this.hubConnectNextStep = nextStep;
                if (force || MonoSingleton<SenserManager>.Instance.currentConnectionStatus != EnumConnectionStatus.Connect)
                {
                        if (!this.startConnectHub)
                        {
                                this.startConnectHub = true;
                                this.ShowLoading();
                                this.hubConnectionStatus = MonoSingleton<SenserManager>.Instance.currentConnectionStatus;
                                MonoSingleton<SenserManager>.Instance.currentConnectionStatus = EnumConnectionStatus.None;
                                MonoSingleton<SenserManager>.Instance.IgnoreNextConnectEventChange();
                                MonoSingleton<SenserManager>.Instance.StartSensors(EnmSenserAxisMode.Nine);
                        }
                }
                else
                {
                        this.doActionAfterHubConnect();
                }
        }

        public void PNSerialPortOpenResult(object sender, SerialPortStatus data)
        {
                // Any status other than PortOpened counts as a failure.
                EnumConnectionStatus enumConnectionStatus = EnumConnectionStatus.Unconnect;
                if (data == SerialPortStatus.PortOpened)
                {
                        enumConnectionStatus = EnumConnectionStatus.Connect;
                }
                if (enumConnectionStatus == EnumConnectionStatus.Connect)
                {
                        // A requested connect runs its pending step after 3 seconds, and SetStep
                        // can cancel it. An unrequested open only starts the guide, which does
                        // nothing once past None.
                        if (this.startConnectHub)
                        {
                                this.startConnectHub = false;
                                base.Invoke("doActionAfterHubConnect", 3f);
                        }
                        else
                        {
                                this.StartGuide();
                        }
                        this.checkHubStatus = true;
                        this.hubConnectionStatus = enumConnectionStatus;
                }
                else
                {
                        this.HideLoading();
                        // A failed requested connect re-enables OK; at Start it shows prompt 5021,
                        // and later steps go to Restart. A failure nobody requested still starts
                        // the guide.
                        if (this.startConnectHub)
                        {
                                this.startConnectHub = false;
                                this.okButtonClicked = false;
                                if (this.CurrentStep == BackupSensorSteps.Start)
                                {
                                        Singleton<PromptManager>.Instance.ShowPrompt(5021, null, null, null, new object[0]);
                                }
                                else
                                {
                                        this.SetStep(BackupSensorSteps.Restart);
                                }
                        }
                        else
                        {
                                this.StartGuide();
                        }
                }
        }

        /// <summary>
        /// Reacts only when the hub reaches ChannelUsed. During a sweep, it stops the sensors on
        /// that channel, and stoppingSensors lets OnSenserStateChange advance once none are open.
        /// During the channel check, it cancels the timeout and Update begins its settle delay.
        /// </summary>
        private void OnSenerChannelChange()
        {
                if (this.closeingAllSensor && this.ChannelUsed == MonoSingleton<SenserManager>.Instance.currentSenserChannel)
                {
                        Debug.LogFormat("Begin CloseSensor 2 freq: {0}", new object[]
                        {
                                this.ChannelUsed
                        });
                        this.stoppingSensors = true;
                        MonoSingleton<SenserManager>.Instance.StopSensors();
                }
                if (this.checkHubChannel && this.ChannelUsed == MonoSingleton<SenserManager>.Instance.currentSenserChannel)
                {
                        Debug.Log("OnSenerChannelChange");
                        this.pleaseCancel("CheckHubChannelTimeout");
                        this.hubChannelChanged = true;
                }
        }

        /// <summary>
        /// Steps through the channels one at a time. The first call starts at index 0 and shows the
        /// loading panel. Each later call, made by OnSenserStateChange after a channel's sensors
        /// stop, moves on. Indexes 0 to 4 cover the five channels; the sixth call reaches 5, ends
        /// the sweep and calls AllSensorClosed.
        /// </summary>
        private void StartCloseSensor()
        {
                checked
                {
                        if (!this.closeingAllSensor)
                        {
                                this.closeingAllSensor = true;
                                this.closeChannelIndex = 0;
                                this.ShowLoading();
                        }
                        else
                        {
                                this.closeChannelIndex++;
                                if (this.closeChannelIndex >= this.channels.Length)
                                {
                                        this.closeingAllSensor = false;
                                        this.stoppingSensors = false;
                                        this.AllSensorClosed();
                                        return;
                                }
                        }
                        this.ChannelUsed = this.channels[this.closeChannelIndex];
                        this.stoppingSensors = false;
                        Debug.LogFormat("Begin CloseSensor freq: {0} - CURR {1}", new object[]
                        {
                                this.ChannelUsed,
                                MonoSingleton<SenserManager>.Instance.currentSenserChannel
                        });
                        // If the hub is on another channel, it is retuned and the sweep waits for
                        // the channel event; if it is already there, the sensors are stopped now.
                        if (this.ChannelUsed != MonoSingleton<SenserManager>.Instance.currentSenserChannel)
                        {
                                MonoSingleton<SenserManager>.Instance.SetHubFrequency(this.ChannelUsed);
                        }
                        else
                        {
                                this.stoppingSensors = true;
                                MonoSingleton<SenserManager>.Instance.StopSensors();
                        }
                }
        }

        /// <summary>
        /// Called when the sweep ends at Start, so gotoNextStep moves the wizard to ChooseChannel.
        /// </summary>
        private void AllSensorClosed()
        {
                this.gotoNextStep();
        }

        /// <summary>
        /// Closes the wizard window with a zoom effect; both the Finish step and the close button
        /// use it.
        /// </summary>
        private void CloseWindow()
        {
                Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_STEPS, SHOW_EFFECT.ZOOM, true);
        }

        /// <summary>
        /// Colours only the button whose Channel equals ChannelUsed; the rest turn grey.
        /// </summary>
        private void RefreshChannelStatus()
        {
                ChannelStatusButton[] array = this.channelGroups;
                checked
                {
                        for (int i = 0; i < array.Length; i++)
                        {
                                ChannelStatusButton channelStatusButton = array[i];
                                channelStatusButton.SetStatusActive(channelStatusButton.Channel == this.ChannelUsed);
                        }
                }
        }

        /// <summary>
        /// Returns expectID if any listed sensor has that ID and a data ratio at least
        /// SenserManager.DataRatoExpectForChangeID; otherwise it returns -1. Null entries are
        /// skipped.
        /// </summary>
        private int CheckChangeSensorIdResult(int expectID)
        {
                int result = -1;
                Dictionary<SkeletonType, SenserStatusInfo> senserStatusList = MonoSingleton<SenserManager>.Instance.senserStatusList;
                foreach (SkeletonType key in senserStatusList.Keys)
                {
                        SenserStatusInfo senserStatusInfo = senserStatusList[key];
                        if (senserStatusInfo != null && senserStatusInfo.sensorId == expectID && senserStatusInfo.dataRatio >= SenserManager.DataRatoExpectForChangeID)
                        {
                                result = senserStatusInfo.sensorId;
                        }
                }
                return result;
        }

        /// <summary>
        /// Returns the ID only when exactly one sensor meets the data-ratio threshold; none, or two
        /// or more, give -1. Example: with sensors 4 and 9 both above the threshold, it returns -1
        /// as soon as the second one is seen.
        /// </summary>
        private int GetTheOnlyConnectSensorId()
        {
                int result = -1;
                Dictionary<SkeletonType, SenserStatusInfo> senserStatusList = MonoSingleton<SenserManager>.Instance.senserStatusList;
                foreach (SkeletonType key in senserStatusList.Keys)
                {
                        SenserStatusInfo senserStatusInfo = senserStatusList[key];
                        if (senserStatusInfo != null && senserStatusInfo.dataRatio >= SenserManager.DataRatoExpectForChangeID)
                        {
                                if (result == -1)
                                {
                                        result = senserStatusInfo.sensorId;
                                }
                                else
                                {
                                        return -1;
                                }
                        }
                }
                return result;
        }

        /// <summary>
        /// Invoked when the channel-change event did not arrive within 10 seconds. It ends the wait
        /// the same way Update's settle path does and checks the sensors anyway.
        /// </summary>
        private void CheckHubChannelTimeout()
        {
                this.hubChangedCheckSensorDur = 0f;
                this.hubChannelChanged = false;
                this.HideLoading();
                this.CheckStepChooseChannelOK();
        }

        /// <summary>
        /// Starts the ChooseChannel check. If the hub must retune, the check waits for
        /// OnSenerChannelChange or the 10 second timeout. If the hub is already on the channel,
        /// data collecting starts and Update's settle delay runs at once.
        /// </summary>
        private void CheckHubChannelCorrect()
        {
                this.checkHubChannel = true;
                this.hubChangedCheckSensorDur = 0f;
                this.ShowLoading();
                if (this.ChannelUsed != MonoSingleton<SenserManager>.Instance.currentSenserChannel)
                {
                        this.hubChannelChanged = false;
                        MonoSingleton<SenserManager>.Instance.SetHubFrequency(this.ChannelUsed);
                        base.Invoke("CheckHubChannelTimeout", this.CheckHubChannelTimeoutDur);
                }
                else
                {
                        this.hubChannelChanged = true;
                        MonoSingleton<SenserManager>.Instance.StartDataCollecting();
                }
        }

        /// <summary>
        /// Called by a channel button. OK stays hidden until the new channel passes
        /// CheckStepChooseChannelOK; outside ChooseChannel only the highlight changes.
        /// </summary>
        public void SetChannel(EnumSenserChannel channelIdx)
        {
                this.ChannelUsed = channelIdx;
                this.RefreshChannelStatus();
                if (this.OkButton.gameObject.activeSelf)
                {
                        this.OkButton.gameObject.SetActive(false);
                }
                if (this.CurrentStep == BackupSensorSteps.ChooseChannel)
                {
                        this.CheckHubChannelCorrect();
                }
        }

        /// <summary>
        /// Called when a segment toggle turns on. It records the target ID and name and enables OK,
        /// so ChooseSegment can proceed.
        /// </summary>
        public void SetNewSennsorID(int id, string name)
        {
                checked
                {
                        this.newSensorId = id;
                        this.replaceSegmentName = name;
                        this.OkButton.gameObject.SetActive(true);
                        Debug.LogFormat("new SensorId {0}", new object[]
                        {
                                this.newSensorId
                        });
                }
        }

        private void ClearSelectSegmentToggles()
        {
                // GetComponentsInChildren without arguments skips inactive toggles, so only active
                // ones are cleared.
                Toggle[] componentsInChildren = this.SelectSegmantToggles.GetComponentsInChildren<Toggle>();
                Toggle[] array = componentsInChildren;

                foreach (Toggle toggle in array)
                {
                        toggle.isOn = false;
                }
        }

        /// <summary>
        /// Each transition first clears the per-step flags, hides OK and any prompt or loading
        /// panel, and queues cancels for the channel timeout and the delayed hub action. Each case
        /// then re-arms what its step needs and shows OK only where it can be pressed at once.
        /// </summary>
        private void SetStep(BackupSensorSteps st)
        {
                this.LastStep = this.CurrentStep;
                this.CurrentStep = st;
                this.OkButtonLabel.text = LanguageCommon.GetValue("BackupSensor.Next", "Error Language!");
                this.okButtonClicked = false;
                this.changingNewSensorID = false;
                this.checkHubStatus = false;
                this.checkSensorStatus = false;
                this.OkButton.gameObject.SetActive(false);
                this.Panel.SetActive(true);
                this.ClosePrompt();
                this.HideLoading();
                this.pleaseCancel("CheckHubChannelTimeout");
                this.pleaseCancel("doActionAfterHubConnect");
                switch (st)
                {
                        case BackupSensorSteps.None:
                                break;
                        case BackupSensorSteps.Start:
                                this.closeingAllSensor = false;
                                this.stoppingSensors = false;
                                this.closeChannelIndex = 0;
                                this.checkHubChannel = false;
                                this.hubChannelChanged = false;
                                this.hubChangedCheckSensorDur = 0f;
                                this.OkButton.gameObject.SetActive(true);
                                break;
                        // OK stays hidden until a channel is picked and passes
                        // CheckStepChooseChannelOK. oldSensorId is cleared so that a fresh one is
                        // taken.
                        case BackupSensorSteps.ChooseChannel:
                                {
                                        this.checkHubStatus = true;
                                        this.checkSensorStatus = false;
                                        this.oldSensorId = -1;
                                        this.checkHubChannel = false;
                                        this.hubChannelChanged = false;
                                        this.hubChangedCheckSensorDur = 0f;
                                        ChannelStatusButton[] array = this.channelGroups;
                                        checked
                                        {
                                                for (int i = 0; i < array.Length; i++)
                                                {
                                                        ChannelStatusButton channelStatusButton = array[i];
                                                        channelStatusButton.SetStatusActive(false);
                                                }
                                                break;
                                        }
                                }
                        // Watches both the hub and the sensor's identity. OK appears only after a
                        // toggle calls SetNewSennsorID.
                        case BackupSensorSteps.ChooseSegment:
                                this.checkHubStatus = true;
                                this.checkSensorStatus = true;
                                this.ClearSelectSegmentToggles();
                                this.newSensorId = -1;
                                break;
                        // The message embeds the segment name in its skinned colour, so the
                        // separate name label is hidden.
                        case BackupSensorSteps.Finish:
                                this.checkHubStatus = false;
                                this.checkSensorStatus = false;
                                this.OkButtonLabel.text = LanguageCommon.GetValue("BackupSensor.Finish", "Error Language!");
                                this.SelectSegmantName.text = this.replaceSegmentName;
                                UISkinColor component = this.SelectSegmantName.GetComponent<UISkinColor>();
                                if (component != null)
                                {
                                        component.SetColor();
                                }
                                string text = LanguageCommon.GetValue("BackupSensor.BuckupSuccess", "Error Language!");
                                // On Android the bold tags are removed from the localized text
                                // before it is formatted.
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                        text = text.Replace("<b>", string.Empty);
                                        text = text.Replace("</b>", string.Empty);
                                }
                                // Builds the colour as #RRGGBBAA, with each value truncated toward
                                // zero. Example: r=1, g=0.5, b=0, a=1 gives 255, 127, 0, 255, so
                                // the string is #FF7F00FF.
                                string text2 = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", checked((int)(255f * this.SelectSegmantName.color.r)), (int)(255f * this.SelectSegmantName.color.g), (int)(255f * this.SelectSegmantName.color.b), (int)(255f * this.SelectSegmantName.color.a));
                                // In the localized text, {0} takes the segment name and {1} the
                                // colour string.
                                this.SelectSegmantMessage.text = string.Format(text, this.SelectSegmantName.text, text2);
                                this.SelectSegmantName.gameObject.SetActive(false);
                                this.OkButton.gameObject.SetActive(true);
                                break;
                        case BackupSensorSteps.Restart:
                                this.checkHubStatus = false;
                                this.checkSensorStatus = false;
                                this.OkButtonLabel.text = LanguageCommon.GetValue("BackupSensor.Restart", "Error Language!");
                                this.OkButton.gameObject.SetActive(true);
                                break;
                        default:
                                break;
                }
                checked
                {
                        // The page index is the step value minus one; None gives -1, so every page
                        // is hidden.
                        int num = (int)(this.CurrentStep - 1);
                        for (int i = 0; i < this.Steps.Length; i++)
                        {
                                this.Steps[i].SetActive(num == i);
                        }
                }
        }

        /// <summary>
        /// Works only in ChooseChannel, so a late timeout or settle check after the step has moved
        /// does nothing. On success it records the single reporting sensor as oldSensorId and shows
        /// OK. A multi-sensor failure shows prompt 0; no sensor or a low data rate shows prompt 1;
        /// any other reason shows nothing.
        /// </summary>
        private void CheckStepChooseChannelOK()
        {
                if (this.CurrentStep != BackupSensorSteps.ChooseChannel)
                {
                        return;
                }
                SenserManager.ChangeSensorIDFailReason changeSensorIDFailReason;
                bool flag = MonoSingleton<SenserManager>.Instance.CanChangeSendorID(out changeSensorIDFailReason);
                Debug.LogFormat("CheckStepChooseChannelOK {0} : {1}", new object[]
                {
                        flag,
                        changeSensorIDFailReason
                });
                checked
                {
                        if (flag)
                        {
                                this.oldSensorId = this.GetTheOnlyConnectSensorId();
                                Debug.LogFormat("oldSensorId : {0}", new object[]
                                {
                                        this.oldSensorId
                                });
                                this.OkButton.gameObject.SetActive(true);
                        }
                        else if (changeSensorIDFailReason == SenserManager.ChangeSensorIDFailReason.MoreThanOneSensorActive)
                        {
                                Debug.LogFormat("Sensor Count > 1.", new object[0]);
                                this.ShowPrompt(PromptMoreSensor);
                        }
                        else if (changeSensorIDFailReason == SenserManager.ChangeSensorIDFailReason.NoneSensorActive)
                        {
                                Debug.LogFormat("No Sensor dected", new object[0]);
                                this.ShowPrompt(PromptNoSensor);
                        }
                        else if (changeSensorIDFailReason == SenserManager.ChangeSensorIDFailReason.DataRatoLow)
                        {
                                Debug.LogFormat("Data rate not good", new object[0]);
                                this.ShowPrompt(PromptNoSensor);
                        }
                }
        }

        /// <summary>
        /// Reads the single reporting sensor but does not store it. If one exists it calls
        /// ChangeSensorID; otherwise it goes to Restart.
        /// </summary>
        private void RefreshOldSensorId()
        {
                int theOnlyConnectSensorId = this.GetTheOnlyConnectSensorId();
                if (theOnlyConnectSensorId != -1)
                {
                        this.ChangeSensorID();
                }
                else
                {
                        this.SetStep(BackupSensorSteps.Restart);
                }
        }

        /// <summary>
        /// Needs both IDs. If they differ, it hides the panel, asks SenserManager to change the old
        /// ID to the new one, and waits for OnSenserStateChange or the 10 second timeout. Equal IDs
        /// finish at once. A missing old ID restarts the wizard; a missing new ID alone does
        /// nothing. Example: IDs 3 and 7 send ChangeSensorId(3, 7).
        /// </summary>
        private void ChangeSensorID()
        {
                Debug.LogFormat("Start Change CloseSensor {0} -> {1}", new object[]
                {
                        this.oldSensorId,
                        this.newSensorId
                });
                if (this.oldSensorId != -1 && this.newSensorId != -1)
                {
                        checked
                        {
                                if (this.oldSensorId != this.newSensorId)
                                {
                                        this.checkSensorStatus = false;
                                        this.ShowLoading();
                                        this.Panel.SetActive(false);
                                        MonoSingleton<SenserManager>.Instance.ChangeSensorId(this.oldSensorId, this.newSensorId);
                                        this.changingNewSensorID = true;
                                        base.Invoke("ChangeSensorIDTimeOutCheck", this.ChangeSensorIDTimeOutDur);
                                }
                                else
                                {
                                        this.SetStep(BackupSensorSteps.Finish);
                                }
                        }
                        return;
                }
                checked
                {
                        if (this.oldSensorId == -1)
                        {
                                this.SetStep(BackupSensorSteps.Restart);
                        }
                }
        }

        /// <summary>
        /// Runs 10 seconds after the change request unless it is cancelled. It finishes if the new
        /// ID now reports and otherwise restarts; it also restarts if the change flag was already
        /// cleared.
        /// </summary>
        private void ChangeSensorIDTimeOutCheck()
        {
                if (this.changingNewSensorID)
                {
                        this.HideLoading();
                        int num = this.CheckChangeSensorIdResult(this.newSensorId);
                        Debug.LogFormat("ChangeSensorIDTimeOutCheck {0} -> {1} : {2}", new object[]
                        {
                                this.oldSensorId,
                                this.newSensorId,
                                num
                        });
                        checked
                        {
                                if (num == this.newSensorId)
                                {
                                        this.SetStep(BackupSensorSteps.Finish);
                                }
                                else
                                {
                                        this.SetStep(BackupSensorSteps.Restart);
                                }
                        }
                }
                else
                {
                        Debug.Log("Unknown error");
                        this.SetStep(BackupSensorSteps.Restart);
                }
        }

        /// <summary>
        /// Advances by one step value: None to Start, Start to ChooseChannel, ChooseChannel to
        /// ChooseSegment. ChooseSegment, Finish and Restart have their own actions and never
        /// advance here.
        /// </summary>
        private void gotoNextStep()
        {
                Debug.LogFormat("gotoNextStep cur: {0}", new object[]
                {
                        this.CurrentStep
                });
                checked
                {
                        if (this.CurrentStep != BackupSensorSteps.ChooseSegment)
                        {
                                if (this.CurrentStep != BackupSensorSteps.Finish && this.CurrentStep != BackupSensorSteps.Restart)
                                {
                                        int num = (int)(this.CurrentStep + 1);
                                        this.SetStep((BackupSensorSteps)num);
                                }
                        }
                }
        }

        /// <summary>
        /// Reached by name through SendMessage after the hub connection check.
        /// </summary>
        private void onClickStepStart()
        {
                Debug.LogFormat("UI close sensor.", new object[0]);
                this.StartCloseSensor();
        }

        private void onClickStepChooseChannel()
        {
                this.gotoNextStep();
        }

        /// <summary>
        /// Asks for confirmation; the change itself starts from onPromptChangeIDBtnTouched.
        /// </summary>
        private void onClickStepChooseFregment()
        {
                this.ShowPrompt(PromptChangeSensorID);
        }

        private void onClickStepFinish()
        {
                this.CloseWindow();
        }

        /// <summary>
        /// Returning to Start means the channel sweep runs again on the next OK.
        /// </summary>
        private void onClickStepRestart()
        {
                this.SetStep(BackupSensorSteps.Start);
        }

        /// <summary>
        /// Acts only when OK is visible and not already pressed. The flag stays set until the
        /// step's work resets it. Start first makes sure the hub is connected, then calls
        /// onClickStepStart. A press in None has no case and leaves the flag set.
        /// </summary>
        public void onClickNextStep()
        {
                if (this.OkButton.IsActive() && !this.okButtonClicked)
                {
                        this.okButtonClicked = true;
                        switch (this.CurrentStep)
                        {
                                case BackupSensorSteps.Start:
                                        this.checkHubConnection("onClickStepStart", false);
                                        break;
                                case BackupSensorSteps.ChooseChannel:
                                        this.onClickStepChooseChannel();
                                        break;
                                case BackupSensorSteps.ChooseSegment:
                                        this.onClickStepChooseFregment();
                                        break;
                                case BackupSensorSteps.Finish:
                                        this.onClickStepFinish();
                                        break;
                                case BackupSensorSteps.Restart:
                                        this.onClickStepRestart();
                                        break;
                        }
                }
        }

        public void onClickClose()
        {
                this.CloseWindow();
        }

        /// <summary>
        /// Shows only prompts[style], so style must be a valid index. For the change-ID prompt, the
        /// segment name is embedded in the message with its skinned colour as #RRGGBBAA, as in
        /// Finish, and the separate name label is hidden.
        /// </summary>
        public void ShowPrompt(int style)
        {
                this.PromptLayer.SetActive(true);
                GameObject[] array = this.prompts;
                checked
                {
                        for (int i = 0; i < array.Length; i++)
                        {
                                GameObject gameObject = array[i];
                                gameObject.SetActive(false);
                        }
                        this.prompts[style].SetActive(true);
                        if (style == PromptChangeSensorID)
                        {
                                this.promptSegmentName.text = this.replaceSegmentName;
                                UISkinColor component = this.promptSegmentName.GetComponent<UISkinColor>();
                                if (component != null)
                                {
                                        component.SetColor();
                                }
                                string text = LanguageCommon.GetValue("BackupSensor.PromptChangeMessage", "Error Language!");
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                        text = text.Replace("<b>", string.Empty);
                                        text = text.Replace("</b>", string.Empty);
                                }
                                this.promptSegmentName.gameObject.SetActive(false);
                                string text2 = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", checked((int)(this.promptSegmentName.color.r * 255f)), (int)(255f * this.promptSegmentName.color.g), (int)(255f * this.promptSegmentName.color.b), (int)(255f * this.promptSegmentName.color.a));
                                this.promptSegmentMessage.text = string.Format(text, this.replaceSegmentName, text2);
                        }
                }
        }

        /// <summary>
        /// Clearing okButtonClicked lets OK be pressed again after a prompt is dismissed.
        /// </summary>
        private void ClosePrompt()
        {
                this.PromptLayer.SetActive(false);
                this.okButtonClicked = false;
        }

        public void onPromptCloseTouched()
        {
                this.ClosePrompt();
        }

        public void onPromptChangeIDBtnTouched()
        {
                this.ClosePrompt();
                // ClosePrompt cleared the OK guard, so it is set again to block OK while the ID
                // change runs.
                this.okButtonClicked = true;
                this.ChangeSensorID();
        }

        private void ShowLoading()
        {
                this.loadingPanel.Show();
        }

        private void HideLoading()
        {
                this.loadingPanel.Hide();
        }

        /// <summary>
        /// Numeric order matters: SetStep maps the value minus one to Steps, and gotoNextStep adds
        /// one.
        /// </summary>
        private enum BackupSensorSteps
        {
                None,
                Start,
                ChooseChannel,
                ChooseSegment,
                Finish,
                Restart
        }
}
