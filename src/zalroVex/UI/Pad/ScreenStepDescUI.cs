/*
 * Shows the current step of a screen test (action image, step counter text and localized
 * description) while the Swing page's Screens data view is open, and runs a per-second recording
 * countdown. Message listeners added in Start and removed in OnDestroy route person and view
 * changes into RefreshUI and SetTimeOffsetVis. The update manager calls update at the SECOND
 * interval; while element 0 of G_PeopleList is Recording, testTime falls by one per call and
 * RefreashTime prints it and stops the record at zero. RefreshUI does nothing until
 * OnOpenDataTypeChange has made offset active.
 */
using zalroVex.Data;
using zalroVex.Graph;
using System;
using UnityEngine;
using UnityEngine.UI;
using Client.Language;
using Client.Utils;
using Client.TableConversion;

namespace zalroVex.UI.Pad
{
    public class ScreenStepDescUI : MonoBehaviour, UpdateComponent
    {
        public GameObject offset;
        public Text contextLabel;
        public Image actionSprite;
        public Text titleLabel;
        public Text stepLabel;
        public GameObject offset2;
        public GameObject timeOffset;
        public Text timelabel;
        /// <summary>
        /// Seconds left on the countdown; it starts at 5 and is set back to 5 whenever the first
        /// person is ReadyToRecord.
        /// </summary>
        int testTime = 5;
        public void Start() {
            Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);
            Messenger<People>.AddListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
            Messenger<People>.AddListener("m_evt_people_current_testconfigdata_change", OnTestConfigDataChange);
            Messenger<People>.AddListener("m_ui_evt_current_teststep_change", OnTestStepChange);
            // Registering at the SECOND interval is what makes each update call count as one
            // second of the countdown.
            Singleton<UpdateComponentManager>.Instance.addUpdateComponent(this, UPDATE_SPACE.SECOND);
        }

        public void OnDestroy()
        {
            Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);
            Messenger<People>.RemoveListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
            Messenger<People>.RemoveListener("m_evt_people_current_testconfigdata_change", OnTestConfigDataChange);
            Messenger<People>.RemoveListener("m_ui_evt_current_teststep_change", OnTestStepChange);
        }
        private void OnPlayerStateChange(People _people) {
            SetTimeOffsetVis(_people);
        }

        /// <summary>
        /// Acts only for a main person while the Swing page and Screens view are open, and then
        /// shows the countdown only when the current config has testID 5. A null person, a non-main
        /// person or another view leaves the block as it is rather than hiding it.
        /// </summary>
        public void SetTimeOffsetVis(People _people)
        {
            if (_people != null)
            {
                if (_people.IsMain && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                { 
                   PlayerState state = _people.playerState;
                    if (_people.CurrentTestConfigData != null&& _people.CurrentTestConfigData.testID==5) 
                    { 
                        timeOffset.gameObject.SetActive(true);
                    }
                    else {
                        timeOffset.gameObject.SetActive(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads element 0 of G_PeopleList, not the person named by any event. Example: from 5 with
        /// Recording held, five calls show 00:04, 00:03, 00:02, 00:01, 00:00, and the fifth call
        /// triggers StopTestRecord.
        /// </summary>
        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {
            if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState== PlayerState.Recording) {
                testTime--;
                RefreashTime(true);
            }
            else if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.ReadyToRecord)
            {
                testTime = 5;
                RefreashTime(false);
            }
            else {
                // Any other state keeps testTime unchanged, so the label redraws the last value
                // without counting.
                RefreashTime(false);
            }
        }

        /// <summary>
        /// 刷新timeLabel
        /// <para>0：00</para>
        /// </summary>
        public void RefreashTime(bool isRecoding) {
            // Label updates and the stop check run only while timeOffset is visible and the
            // Swing/Screens view is open; update still decrements testTime when this is false.
            if (timeOffset.activeSelf&& MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                // TimeSpan splits the seconds into minutes and seconds, e.g. 75 gives 1 and 15,
                // shown as 01:15; D2 pads each part to two digits.
                TimeSpan ts = new System.TimeSpan(0, 0, testTime);
                timelabel.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
                // Only the exact value 0 while recording calls StopTestRecord.
                if (isRecoding && testTime== 0) {
                    MonoSingleton<PeopleMag>.Instance.StopTestRecord();
                } 
            }
        }
        
        private void OnOpenDataTypeChange()
        {
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            OpenDataType openDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            // Entering the Screens view shows the panel and fills it from the first person in
            // G_PeopleList.
            if (pageType == PageType.Swing && openDataType == OpenDataType.Screens)
            {
                offset.SetActive(true);
                RefreshUI(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
            }
            else
            {
                offset.SetActive(false);
            }
        }

        private void OnTestConfigDataChange(People _people) {
            RefreshUI(_people);
            SetTimeOffsetVis(_people);
        }

        private void OnTestStepChange(People _people) {
            RefreshUI(_people);
        }

        /// <summary>
        /// Bails out while offset is hidden, and ignores null or non-main persons. With a config,
        /// offset2 is shown and the step's action row supplies image, step text and description;
        /// with no config, offset2 is hidden.
        /// </summary>
        private void RefreshUI(People _peole) {
            if (!offset.activeSelf)
                return;
            if (_peole != null && _peole.IsMain)
            {
                TestConfigData testConfigData = _peole.CurrentTestConfigData;
                int testStep = _peole.CurrentTestStep;
                
                if (testConfigData != null)
                {
                    // A config row missing for testID logs an error and returns, leaving the
                    // previous labels on screen.
                    MT_Data_TestConfig table_TestConfig = TableManager.Instance.TableTestConfig.GetElement(testConfigData.testID);
                      if(table_TestConfig == null)
                    {
                            MonoSingleton<LogManager>.Instance.error("MT_Data_TestConfig  is null.");
                        return;
                    }
                    offset2.SetActive(true);
                    MT_Data_TestAction table_TestAction = GetTestActionDataByStep(testStep, table_TestConfig);
                    if (table_TestAction != null)
                    {
                        // The action row's Image value is appended to the Resources folder path;
                        // the loaded sprite replaces the current one as is.
                        Sprite sprite = Resources.Load<Sprite>("Pad/UI/ScreenDataUI/TestImage/" + table_TestAction.Image);
                        actionSprite.sprite = sprite;
                        // A one-action test uses a fixed label; otherwise the zero-based step is
                        // shown plus one, e.g. step 1 of 3 actions fills the format with 2 and 3.
                        if (table_TestConfig.Action.Count == 1)
                            stepLabel.text = LanguageCommon.GetValue("Capture.Screen.Label.OneStep");
                        else
                            stepLabel.text = string.Format(LanguageCommon.GetValue("Capture.Screen.Label.StepIndex"), testStep + 1, table_TestConfig.Action.Count);
                        contextLabel.text = table_TestAction.GetLocalizedTestActionDesc();
                       
                    }
                }
                else {
                    offset2.SetActive(false);
                }

            }
        }

        /// <summary>
        /// Maps a zero-based step to an action id through the config's Action list, then to its
        /// action row; a step at or past the list's end returns null, so RefreshUI keeps the old
        /// labels.
        /// </summary>
        private MT_Data_TestAction GetTestActionDataByStep(int step, MT_Data_TestConfig testConfigData)
        {
            if (testConfigData != null && step < testConfigData.Action.Count)
            {
                int _data = testConfigData.Action[step];
                MT_Data_TestAction table_TestAction = TableManager.Instance.TableTestAction.GetElement(_data);
                return table_TestAction;
            }
            return null;
        }

        /// <summary>
        /// Toggles the countdown block and the content block together; offset itself is untouched.
        /// </summary>
        public void SetOffsetVis(bool state) {
            this.timeOffset.gameObject.SetActive(state);
            this.offset2.gameObject.SetActive(state);
        }
    }
}
