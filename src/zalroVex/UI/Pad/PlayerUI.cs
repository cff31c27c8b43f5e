/*
 * Drives the playback bar under the avatar view. It mirrors each People's frame index onto a
 * slider, places hit-state markers along it, and chooses which play, record, save, next-screen,
 * calibration and training buttons are shown or greyed out. Awake pairs the first two People from
 * PeopleMag with the compare sliders, marker arrays and time labels, then subscribes to Messenger
 * events. Frame-index changes flow into UpdateProgress; state, swing-data, test-step, connection
 * and open-data changes flow into RefeashPlayButtonUI. Button handlers forward to PeopleMag,
 * SenserManager and window singletons, and the page type, open data type, user type and connection
 * state decide each branch. On the Review page a frozen, re-shaded copy of the first person can
 * stay in the scene as a pose reference.
 */
#region Assemblies
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Skin;
using Client.TableConversion;
using Client.Utils;
using Com.Torvafen.PNLibrary;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;
#endregion
namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Needs PeopleMag to hold at least two People before Awake runs. Awake indexes peoples[0] and
    /// peoples[1] directly and maps one person per compare slider.
    /// </summary>
    public class PlayerUI : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// A copy of PeopleMag.G_PeopleList taken once in Awake. Index 0 is handled as the main
        /// person and index 1 as the compare person everywhere below, and People added to the list
        /// later never appear here.
        /// </summary>
        private People[] peoples;

        /// <summary>
        /// The full player bar. SwitchPlayer always shows exactly one of this and quickUI, hiding
        /// the other.
        /// </summary>
        [SerializeField]
        private GameObject playerUI;
        #region quick ui
        /// <summary>
        /// The compact bar shown while the full bar is hidden; the quick* fields in the next region
        /// are its buttons.
        /// </summary>
        [SerializeField]
        private GameObject quickUI;
        /// <summary>
        /// The single-person slider. Its value is PlayCurrentIndex divided by the last frame index,
        /// so it reads 0 on the first frame and 1 on the last.
        /// </summary>
        [SerializeField]
        private Slider progress;
        /// <summary>
        /// Its rect width turns a frame fraction into a marker x position outside Compare mode, and
        /// it is also used for the freeze-avatar point.
        /// </summary>
        [SerializeField]
        private RectTransform progressUI;
        [SerializeField]
        private RectTransform anchor_progress;
        /// <summary>
        /// The two containers for the compare bars. They are shown only on the Compare page, where
        /// anchor_progress is hidden.
        /// </summary>
        [SerializeField]
        private RectTransform[] anchor_CompareProgress;
        /// <summary>
        /// Markers for the single bar. Element i stands for HitState value i, both when it is
        /// coloured in UpdateProgress and when it is placed in UpdatePointPos.
        /// </summary>
        [SerializeField]
        private Image[] points;
        [SerializeField]
        private Text timeLabel;
        /// <summary>
        /// Only element 0's width is read, and it positions the markers of both compare bars.
        /// </summary>
        [SerializeField]
        private RectTransform[] progressCompareUI;
        /// <summary>
        /// Indexed like peoples: slot 0 for the main person and slot 1 for the compare person. Its
        /// length also sets how many People Awake maps to sliders and time labels.
        /// </summary>
        [SerializeField]
        private Slider[] progressCompare;
        /// <summary>
        /// Markers for compare bar 0, indexed by HitState like points. ClearPeople1 walks it using
        /// points.Length, so it must have at least that many elements.
        /// </summary>
        [SerializeField]
        private Image[] pointCompare1;
        /// <summary>
        /// Markers for compare bar 1, with the same indexing; ClearPeople2 also walks it using
        /// points.Length.
        /// </summary>
        [SerializeField]
        private Image[] pointCompare2;   
        /// <summary>
        /// Time labels for the compare bars, indexed like progressCompare and mapped per person in
        /// Awake.
        /// </summary>
        [SerializeField]
        private Text[] timeLabels;

        /// <summary>
        /// Ordered like the PlayerAction enum. SetActionButtonVis activates only the element whose
        /// index equals (int)action and hides every other one.
        /// </summary>
        public Button[] actionButtons;
        public GameObject SpeedButtonObject;
        public GameObject PlayerSaveBtn;
        public GameObject PlayerPreviousBtn;
        public GameObject PlayerNextBtn;
        public GameObject PlayerLoopBtn;

        [SerializeField]
        private Toggle loopToggle;
        /// <summary>
        /// Carries a Toggle and a UToggleSupplement. Code that switches it off sets isOn to false
        /// and also calls OnValueChange(false) directly.
        /// </summary>
        public GameObject FreezeAvatarBtn;
        /// <summary>
        /// Marks on the main bar the frame at which the frozen pose was taken; UpdatePosAvatarPos
        /// places and shows or hides it.
        /// </summary>
        public Image FreezeAvatarPoint;
        #endregion
        #region quick UI
        [SerializeField]
        private GameObject quickCaptureBtn;
        [SerializeField]
        private GameObject quickUserBtn;
        [SerializeField]
        private GameObject quickClubBtn;
        [SerializeField]
        private GameObject quickScreenCenterBtn;
        /// <summary>
        /// Uses the same PlayerAction ordering as actionButtons. The Blank branch of
        /// RefeashPlayButtonUI also toggles elements 0 and 3 by index.
        /// </summary>
        [SerializeField]
        public Button[] quickActionButtons;
        [SerializeField]
        private GameObject quickSaveBtn;
        [SerializeField]
        private GameObject quickNextScreenBtn;
        /// <summary>
        /// Hidden during training and while recording, and shown enabled when the sensors are
        /// connected and idle; see the closing block of the Swing branch.
        /// </summary>
        [SerializeField]
        private GameObject quickCalibrationBtn;
        [SerializeField]
        private Text playerbarUserIcon;
        [SerializeField]
        private Text playerbarClubIcon;
        [SerializeField]
        private GameObject quickTrainObj;
        [SerializeField]
        private GameObject quickRadarBtn;
        #endregion
        #region train ui
        /// <summary>
        /// Element 0 is shown while training is not playing and element 1 while it plays;
        /// SetTrainButtonVis keeps exactly one of them visible.
        /// </summary>
        public Button[] trainActionsBtn;
        public RectTransform btnGridTrans;
        #endregion

        /// <summary>
        /// Colour channels are written as 0–255 values divided by 255.0f to get Unity's 0–1 range,
        /// with alpha 1.
        /// </summary>
        private Color spriteColor_red = new Color(249 / 255.0f, 98 / 255.0f, 87 / 255.0f, 1);
        private Color spriteColor_blue = new Color(31 / 255.0f, 181 / 255.0f, 173 / 255.0f, 1);
        /// <summary>
        /// Starts in TimeMode, where SwingLogic does nothing. Modeltoggle(true) switches to
        /// SwingMode, which adjusts the compare person's playback speed.
        /// </summary>
        private PlayerMode playMode = PlayerMode.TimeMode;
        /// <summary>
        /// Filled once in Awake. Looking up a People that was not registered there throws
        /// KeyNotFoundException in UpdateProgress.
        /// </summary>
        private Dictionary<People, Slider> peopleKeyProgress = new Dictionary<People, Slider>();
        /// <summary>
        /// The reverse of peopleKeyProgress. PlayInFram uses it to find which person a dragged
        /// compare slider belongs to.
        /// </summary>
        private Dictionary<Slider, People> progressKeyPeople = new Dictionary<Slider, People>();
        /// <summary>
        /// Holds entries only for peoples[0] and peoples[1], which are assigned by hand in Awake
        /// rather than in the slider loop.
        /// </summary>
        private Dictionary<People, Image[]> peopleKeyPoint = new Dictionary<People, Image[]>();
        private Dictionary<People, Text> peopleKeyTime = new Dictionary<People, Text>();
        /// <summary>
        /// The last (frame index, last frame index) that UpdateProgress wrote for each slider.
        /// IsAllStop uses only its entry count.
        /// </summary>
        private Dictionary<Slider, Vector2> currentProgress = new Dictionary<Slider, Vector2>();
        /// <summary>
        /// The sorted frame indices of the hit states both People share, filled by GetSameKey. It
        /// stays null until the first joint Compare play, and SwingLogic checks for that.
        /// </summary>
        private List<int> mainStateValue;
        /// <summary>
        /// The compare person's counterpart list, built by GetSameKey in the same pass as
        /// mainStateValue, so both lists have the same length.
        /// </summary>
        private List<int> otherStateValue;
        /// <summary>
        /// The index of the shared key SwingLogic is heading toward. PlayOrResume sets it back to 0
        /// on each joint Compare play.
        /// </summary>
        private int currentStateIndex = 0;
        /// <summary>
        /// Holds the value of the last SwitchPlayer call. On the Swing page it decides whether
        /// RefeashPlayButtonUI configures the full bar or the quick bar.
        /// </summary>
        private bool isShowPlyerUI;
        /// <summary>
        /// The frozen pose copy. After Destroy, Unity's overloaded == makes it compare equal to
        /// null, so a later toggle-on builds a new copy.
        /// </summary>
        private GameObject thirdPerson = null;
        #endregion

        #region Unity functions

        /// <summary>
        /// Runs before any Messenger event can arrive, so the People-to-widget maps exist when
        /// UpdateProgress first looks them up.
        /// </summary>
        private void Awake()
        {
            #region event
            // ToArray takes a copy, so later changes to G_PeopleList leave this array unchanged.
            peoples = MonoSingleton<PeopleMag>.Instance.G_PeopleList.ToArray();
            foreach (var item in peoples)
            {
                // PeopleStop decides whether a person whose playback stopped should restart.
                item.OnStop += PeopleStop;
            }
            // Pairs by position: with two compare sliders, peoples[0] gets progressCompare[0] and
            // timeLabels[0], and peoples[1] gets slot 1. The same People appearing twice would
            // make Dictionary.Add throw ArgumentException.
            for (int i = 0; i < progressCompare.Length; i++)
            {
                peopleKeyProgress.Add(peoples[i], progressCompare[i]);
                progressKeyPeople.Add(progressCompare[i], peoples[i]);
                peopleKeyTime.Add(peoples[i], timeLabels[i]);
            }

            // The marker arrays are not in an array of their own, so the two People are mapped one
            // by one.
            peopleKeyPoint.Add(peoples[0], pointCompare1);
            peopleKeyPoint.Add(peoples[1], pointCompare2);
            // Playback starts with speed matching off.
            TimeMode();
            #endregion
            #region messagedelegate

            // Frame-index changes redraw the bars. The other subscriptions refresh buttons, slider
            // interactivity, training state or the freeze avatar.
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED, OnPeoplePlayCurrentIndexChange);
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_PLAYERSTATE_CHANGED, OnPeopleStateChange);

            Messenger.AddListener(SenserManager.M_EVT_CONNECTIONSTATE_CHANGED, OnHubStateChange);
            Messenger<People>.AddListener(People.M_UI_EVT_CURRENT_TESTSTEP_CHANGED, OnTestStepChange);
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_SWINGCLUBDATA_CHANGED, OnPeopleSwingDataChange);
            Messenger.AddListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, OnOpenDataChange);
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED, OnCurrentTestConfigDataChange);
            Messenger<People>.AddListener(People.M_EVT_CLEAR_PEOPLE, OnClearPeople);

            Messenger.AddListener(MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
            // This is a second handler on the same swing-data event as OnPeopleSwingDataChange. On
            // the Review page it switches off the freeze avatar when new data is loaded.
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_SWINGCLUBDATA_CHANGED, FreezeAvatorSwingDate);
            Messenger<bool>.AddListener(MainUIContext.M_UI_EVT_APP_MAX_MIN_CHANGED, OnAppMaxMin);
            
            #endregion

        }

        private void Start()
        {
        }

        /// <summary>
        /// Unsubscribes from the Messenger events using the same keys and handlers registered in
        /// Awake.
        /// </summary>
        private void OnDestroy()
        {
            #region messagedelegate
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED, OnPeoplePlayCurrentIndexChange);
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_PLAYERSTATE_CHANGED, OnPeopleStateChange);
            Messenger.RemoveListener(SenserManager.M_EVT_CONNECTIONSTATE_CHANGED, OnHubStateChange);
            Messenger<People>.RemoveListener(People.M_UI_EVT_CURRENT_TESTSTEP_CHANGED, OnTestStepChange);
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_SWINGCLUBDATA_CHANGED, OnPeopleSwingDataChange);
            Messenger.RemoveListener(MainUIContext.M_UI_EVT_CURRENT_OPENDATATYPE_CHANGED, OnOpenDataChange);
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED, OnCurrentTestConfigDataChange);
            Messenger<People>.RemoveListener(People.M_EVT_CLEAR_PEOPLE, OnClearPeople);
            Messenger.RemoveListener(MainUIContext.M_UI_EVT_CURRENT_PAGE_CHANGED, OnPageChange);
            Messenger<bool>.RemoveListener(MainUIContext.M_UI_EVT_APP_MAX_MIN_CHANGED, OnAppMaxMin);
            #endregion
        }

        /// <summary>
        /// Public entry for the app maximise/minimise event. The work is deferred to a coroutine.
        /// </summary>
        public void OnAppMaxMin(bool state)
        {
            StartCoroutine(OnAppMaxMin_impl(state));
        }
        /// <summary>
        /// The redraw runs 0.1 s later. UpdatePointPos reads progressUI.rect.width, so redrawing
        /// after the delay places the markers against the bar's width after the resize.
        /// </summary>
        IEnumerator OnAppMaxMin_impl(bool state)
        {
            yield return new WaitForSeconds(0.1f);
            
            // Review redraws only the main person. Compare redraws both, each against its own
            // slider, through the Compare path of UpdateProgress.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                UpdateProgress(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                UpdateProgress(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
                UpdateProgress(MonoSingleton<PeopleMag>.Instance.G_PeopleList[1]);
            }
        }

        /// <summary>
        /// Handles a People's OnStop event and decides whether playback loops.
        /// </summary>
        public void PeopleStop(People _people)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                // Any person that is not both ReadyToPlay and looping cancels the restart. In
                // Compare, a loop therefore restarts only once both have finished, and then both
                // play together.
                foreach (var item in peoples)
                {
                    if (item.playerState != PlayerState.ReadyToPlay || !item.IsLoop)
                    {
                        return;
                    }
                }

                foreach (var item in peoples)
                {
                    item.Play();
                }
            }
            else
            {
                // Outside Compare, a looping person goes straight back into Play, and a
                // non-looping person stays stopped.
                if (_people.IsLoop)
                {
                    _people.playerState = PlayerState.Play;
                }
            }
        }

        /// <summary>
        /// The main person clears slider 0, the single bar and its markers; any other person clears
        /// compare slot 1.
        /// </summary>
        private void OnClearPeople(People people)
        {
            if (people.IsMain)
            {
                ClearPeople1();
            }
            else
            {
                ClearPeople2();
            }
        }
        /// <summary>
        /// Sets the flag on both of the first two People, so the all-looping check in PeopleStop
        /// can pass in Compare.
        /// </summary>
        public void OnClickLoopToggle(bool state)
        {
            peoples[0].IsLoop = state;
            peoples[1].IsLoop = state;
        }
        # region news of state change
        /// <summary>
        /// Called on every frame-index change, so a person's slider and markers follow playback.
        /// </summary>
        private void OnPeoplePlayCurrentIndexChange(People _people)
        {
            UpdateProgress(_people);
        }

        private void OnCurrentTestConfigDataChange(People _people)
        {
            RefeashPlayButtonUI();
        }
        /// <summary>
        /// Only the main person's state changes the buttons, but slider interactivity is rechecked
        /// for any person, including null.
        /// </summary>
        private void OnPeopleStateChange(People _pople)
        {
            if (_pople != null && _pople.IsMain)
            {
                RefeashPlayButtonUI();
            }
            SetProgressSliderVis();
        }

        /// <summary>
        /// If the sensors drop while a training run plays, the run is stopped before the buttons
        /// are refreshed.
        /// </summary>
        private void OnHubStateChange()
        {
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
            {
                if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus != EnumConnectionStatus.Connect
                    && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.Stop;
                }
            }

            RefeashPlayButtonUI();
        }

        private void OnPeopleSwingDataChange(People _pople)
        {
            RefeashPlayButtonUI();
            SetProgressSliderVis();
        }

        private void OnTestStepChange(People _people)
        {
            RefeashPlayButtonUI();
        }

        /// <summary>
        /// Either branch leaves PlayerTrainState at None, so changing the open data type always
        /// ends a training run. The freeze avatar is also refreshed for the new type.
        /// </summary>
        private void OnOpenDataChange()
        {
            RefeashPlayButtonUI();
            OnOpenDataTypeChangeFreezeAvatarRefresh();
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
            {
                MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.None;
            }
            else if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState != PlayerTrainState.None)
            {
                MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.None;
            }
        }
        #endregion

        /// <summary>
        /// Redraws the main person's bar on the Review page only; on other pages it does nothing.
        /// </summary>
        public void RefreshUI()
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                UpdateProgress(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
            }
        }


        #endregion

        /// <summary>
        /// Maps the option index to a playback rate: 0 to Speed1, 1 to Speed2, 2 to Speed4 and 3 to
        /// Speed8. Any other index is ignored.
        /// </summary>
        public void OnSpeedOptionChange(int index)
        {
            if (index == 0)
            {
                Speed1();
            }
            else if (index == 1)
            {
                Speed2();
            }
            else if (index == 2)
            {
                Speed4();
            }
            else if (index == 3)
            {
                Speed8();
            }
        }

        public void OnClickPlayButton()
        {
            PlayOrResume();
        }

        /// <summary>
        /// PeopleMag applies the pause; the page type read here does not change the outcome.
        /// </summary>
        public void OnClickPauseButton()
        {
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            MonoSingleton<PeopleMag>.Instance.Pause();
        }

        /// <summary>
        /// Before recording, checks that a real user, and for swings a club, is selected, and opens
        /// the matching picker instead if not.
        /// </summary>
        public void OnClickRecordButton()
        {
            OpenDataType pageType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            // For Screens and Blank, a Demo or Coach account must first pick a user; the selection
            // window opens and nothing is recorded.
            if (pageType == OpenDataType.Screens || pageType == OpenDataType.Blank)
            {
                if(Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo
                   || Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Coach)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                    return;
                }
            }
            else if (pageType == OpenDataType.Swing)
            {
                // Swing recording needs a current club. Demo and Coach accounts pick a user first,
                // with the club window chained after it.
                if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.bagInfo.GetRealCurrentClub() == null)
                {
                    if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo
                        || Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Coach)
                    {
                        var wnd = Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject<SelectUserController>(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                        wnd.setNeedOpenClubWnd(true);
                        return;
                    }
                }
                // An ordinary user with no club gets the club picker directly. The user-type test
                // keeps this from reopening for accounts already handled above.
                if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.bagInfo.GetRealCurrentClub() == null
                    && Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType != UserType.Demo
                    && Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType != UserType.Coach)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB, SHOW_EFFECT.ZOOM, true, true);
                    return;
                }
            }

            // With a test config chosen, the previous club path is cleared. Without one, the
            // screen-type panel is opened, and recording still starts below either way.
            if (PeopleMag.CurrentPeolpe.CurrentTestConfigData != null)
            {
                MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
            }
            else
            {
                MonoSingleton<WindowsPanelContext>.Instance.currentPanel = WinPanelType.ScreenTypeSelectUI_Window;
            }
            // Hides the club, then asks PeopleMag to start recording; this line runs on every path
            // that passed the checks above.
            MonoSingleton<PeopleShowMag>.Instance.DisabledClub();
            MonoSingleton<PeopleMag>.Instance.Recording();
        }

        /// <summary>
        /// The button acts as stop while the current person records and as pause otherwise.
        /// </summary>
        public void OnClickStopRecordButton()
        {
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            // Swing and Blank stop with StopRecording(true), and Screens stops with
            // StopTestRecord. A recording under any other data type is not stopped here.
            if (PeopleMag.CurrentPeolpe.playerState == PlayerState.Recording)
            {
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    MonoSingleton<PeopleMag>.Instance.StopRecording(true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    MonoSingleton<PeopleMag>.Instance.StopTestRecord();
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    MonoSingleton<PeopleMag>.Instance.StopRecording(true);
                }
            }
            else
            {
                MonoSingleton<PeopleMag>.Instance.Pause();
            }

        }

        public void OnClickSelectScreenTypeButton()
        {
            Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTTESTTYPE,
                SHOW_EFFECT.ZOOM, true, true);
        }

        /// <summary>
        /// Starts a screen-test recording, or asks for a test type first if none is chosen.
        /// </summary>
        public void OnClickScreenRecordButton()
        {
            // Demo accounts on the Swing page with Screens data only get prompt 5013, and no
            // recording starts.
            if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo 
                && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                  Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5013, 1, null, null, null);
                  return;
            }
            // Recording starts only when a test config exists. Otherwise the screen-type selection
            // panel is opened instead.
            if (PeopleMag.CurrentPeolpe.CurrentTestConfigData != null)
            {
                MonoSingleton<PeopleShowMag>.Instance.ClearClubPath();
                MonoSingleton<PeopleMag>.Instance.Recording();
            }
            else
            {
                MonoSingleton<WindowsPanelContext>.Instance.currentPanel = WinPanelType.ScreenTypeSelectUI_Window;
            }
        }

        /// <summary>
        /// After PeopleMag moves to the next test step, Reset zeros the sliders and marker colours
        /// so the new step starts from a blank bar.
        /// </summary>
        public void OnClickNextScreenBotton()
        {
            MonoSingleton<PeopleMag>.Instance.NextScreen();
            Reset();
        }

        /// <summary>
        /// Moves to the previous step, with the same bar reset as for the next step.
        /// </summary>
        public void OnClickPreviousScreenBotton()
        {
            MonoSingleton<PeopleMag>.Instance.PreviousScreen();
            Reset();
        }

        /// <summary>
        /// The same stop-or-pause rule as OnClickStopRecordButton, always using StopTestRecord.
        /// </summary>
        public void OnClickScreenStopButton()
        {
            if (PeopleMag.CurrentPeolpe.playerState == PlayerState.Recording)
            {
                MonoSingleton<PeopleMag>.Instance.StopTestRecord();
            }
            else
            {
                MonoSingleton<PeopleMag>.Instance.Pause();
            }
        }

        /// <summary>
        /// On the Swing page this is blocked while the main person records or a training run plays.
        /// The user and sensor buttons use the same guard.
        /// </summary>
        public void OnClickSelectModleType()
        {

            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null)
                {
                    if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                        return;
                }

                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }

            Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_ZALROVEXPROMODETYPEBOX,
                SHOW_EFFECT.ZOOM, true, true);
        }

        /// <summary>
        /// Blocked on the Swing page during recording or training, like the mode button.
        /// </summary>
        public void OnClickSelectUserButton()
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null)
                {
                    if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                        return;
                }

                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }

            Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject<SelectUserController>(WINDOWOBJECT_TYPE.IP_SELECTUSER,
                SHOW_EFFECT.ZOOM, true, true);
        }

        /// <summary>
        /// On the Swing page, Demo and Coach accounts go through user selection with the club
        /// window chained. Other accounts, and other pages, open the club window directly.
        /// </summary>
        public void OnClickSelectClubButton()
        {
            if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo
                    || Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Coach)
            {
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    var wnd = Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject<SelectUserController>(WINDOWOBJECT_TYPE.IP_SELECTUSER,
                                                        SHOW_EFFECT.ZOOM, true, true);
                    wnd.setNeedOpenClubWnd(true);
                    return;
                }
            }


            Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB,
                SHOW_EFFECT.ZOOM, true, true);
        }

        /// <summary>
        /// Starts sensor calibration for a real user, or sends Demo and Coach accounts to user
        /// selection.
        /// </summary>
        public void OnClickCaribrationButton()
        {
            // In serial-port simulation, a saved calibration JSON in the extension directory is
            // pushed to PNLib for the current avatar. A missing or empty file skips this step.
            if (ApplicationExtensionArgus.SerialPortSimu)
            {
                var file = Path.Combine(ApplicationExtensionArgus.EXTENSION_DIRECTORY, "calibrationdata.txt");
                if (File.Exists(file))
                {
                    var text = Client.Utils.MonoSingleton<Client.Utils.FileManager>.Instance.ReadString(file);
                    // Any() on a string tests for at least one character, so an empty file is not
                    // parsed.
                    if (text.Any())
                    {
                        var data = CalibrationData.CalibrationDataFromJson(text);
                        PNLib.PNSetCalibrationData(PNLibManager.currentAvatarId, ref data);
                    }
                }
            }

            // Demo and Coach accounts open user selection under the four listed data types, and
            // nothing happens under any other type. Calibration itself never starts for them here.
            if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo
                || Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Coach)
            {
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                }
            }
            else
            {
                // Ordinary users go through the sensor check, which leads into calibration.
                StartCoroutine(CheckAllSensorConnection(null));
            }            
        }

        /// <summary>
        /// If no sensor is active, shows prompt 5043 with StartCalibration as its callback and
        /// stops; otherwise starts calibration.
        /// </summary>
        public IEnumerator CheckAllSensorConnection(object o)
        {
            if (!SenserController.CheckCurrentActiveSensor())
            {
              Client.Utils.Singleton<PromptManager>.Instance.ShowPrompt(5043, StartCalibration);
                yield break;
            }

            // Calibration runs as its own coroutine, and this one ends right after starting it.
            StartCoroutine(StartCalibration(null));

        }

        /// <summary>
        /// Sets the new-calibrate flag before opening the help-tips window, then switches that
        /// window to its calibration content.
        /// </summary>
        public IEnumerator StartCalibration(object o)
        {
            MonoSingleton<WindowsPanelContext>.Instance.isNewCalibrateMode = true;

            HelpTipsController _helptips = Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true, true);
            _helptips.RefreshUI(TipsTypeEnum.Calibration);
            yield break;
        }

        /// <summary>
        /// Opens the sensor connection flow unless the Swing page is busy recording or training.
        /// </summary>
        public void OnclickConnectSensor()
        {
            if(MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null)
                {
                    if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                        return;
                }

                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                    return;
            }
            
            // PlayerContext.ishows[2] decides between the help-tips window with connection tips
            // and the check-sensor window. isConnSuccessCabri is reset to false on both paths.
            if (MonoSingleton<PlayerContext>.Instance.ishows[2])
            {
                HelpTipsController _helptips = Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true, true);
                CheckSenserStateController.isConnSuccessCabri = false;
                _helptips.RefreshUI(TipsTypeEnum.Connect);
            }
            else
            {
                CheckSenserStateController.isConnSuccessCabri = false;
                Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, SHOW_EFFECT.NONE, false, true);
            }
        }

        #region 训练
        /// <summary>
        /// Private wrappers that reuse the general record, play and stop handlers for the training
        /// bar.
        /// </summary>
        private void OnClickBtnPlayerXRecording()
        {
            OnClickRecordButton();
        }

        private void OnClickPlayXbtn()
        {
            OnClickPlayButton();
        }

        private void OnClickplayerRecordBarStopRecordBtn()
        {
            OnClickStopRecordButton();
        }
        #endregion
        /// <summary>
        /// PeopleMag saves the recorded hit data.
        /// </summary>
        public void OnClickSaveButton()
        {
            //保存数据
            MonoSingleton<PeopleMag>.Instance.SaveHitData();
        }

        public void OnClickRadarBtn()
        {
            Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTRADARWINDOW,
                             SHOW_EFFECT.ZOOM, true, true);
        }

        /// <summary>
        /// Starts a training run once the user, menu and data checks pass.
        /// </summary>
        public void OnClickTrainPlayButton()
        {
            // Demo and Coach accounts are sent to user selection and training does not start.
            if (Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Demo
                    || Client.Utils.Singleton<Data.DataManager>.Instance.CurrentApplyUser.userBaseInfo.userType == UserType.Coach)
            {
                Client.Utils.Singleton<Client.Utils.ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, SHOW_EFFECT.ZOOM, true, true);
                return;
            }

            TopSwitchMenuEnum currentTopMenu = MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType;
            TopSwitchMenuController topSwitchMenuController = FindObjectOfType<TopSwitchMenuController>();

            // From the Sensors menu, the first click only switches to the Graph view, and training
            // starts on a later click made from Graph.
            if (MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType == TopSwitchMenuEnum.Sensors)
            {
                if (topSwitchMenuController != null)
                {
                    topSwitchMenuController.OnClickGraphToggle(true);
                }
                return;
            }
            else
            {
                // On Graph, training needs a TrainActionView whose data passes CheckDatAvalidity.
                // The voice toggle's value is copied into a static flag when the run starts.
                if (MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType == TopSwitchMenuEnum.Graph)
                {
                    var trainActionView = FindObjectOfType<TrainActionView>();
                    if (trainActionView == null)
                    {
                        return;
                    }
                    else if (!trainActionView.CheckDatAvalidity())
                    {
                        return;
                    }

                    TrainActionView.bShowVoice = trainActionView.voiceToggle.isOn;
                }
            }


            // Setting the shared state to Play makes OnHubStateChange stop the run if the
            // connection drops. SetTrainButtonVis then swaps start for stop.
            MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.Play;
            SetTrainButtonVis();
            //按钮设置
            if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
            {
                // enable true with isVis false hides the calibration button for the length of the
                // run.
                setPlayerUIBtnState(quickCalibrationBtn, true, false);
            }
        }

        /// <summary>
        /// Ends the training run; when connected, the calibration button is shown enabled again.
        /// </summary>
        public void OnClickTrainStopButton()
        {
            MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.Stop;
            //按钮设置
            if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
            {
                setPlayerUIBtnState(quickCalibrationBtn, true, true);
            }

            SetTrainButtonVis();
        }
        /// <summary>
        /// Maps a player state to the one action button to show: ReadyToRecord to record, Recording
        /// to stoprecord, ReadyToPlay and Pause to Play, Play to pause. Any other state leaves the
        /// buttons as they were.
        /// </summary>
        private void ShowPlayButton(PlayerState _playerState, Button[] actionButtons, bool isEnable)
        {
            if (_playerState == PlayerState.ReadyToRecord)
            {

                SetActionButtonVis(PlayerAction.record, actionButtons, isEnable);
            }
            else if (_playerState == PlayerState.Recording)
            {
                SetActionButtonVis(PlayerAction.stoprecord, actionButtons, isEnable);
            }
            else if (_playerState == PlayerState.ReadyToPlay)
            {
                SetActionButtonVis(PlayerAction.Play, actionButtons, isEnable);
            }
            else if (_playerState == PlayerState.Play)
            {
                SetActionButtonVis(PlayerAction.pause, actionButtons, isEnable);
            }
            else if (_playerState == PlayerState.Pause)
            {
                SetActionButtonVis(PlayerAction.Play, actionButtons, isEnable);
            }
        }

        

        #region show ui

        /// <summary>
        /// Rebuilds the whole button layout from the current page, the open data type, the first
        /// person's state and the connection status. Every branch sets visibility explicitly, so
        /// the result does not depend on which event triggered it.
        /// </summary>
        private void RefeashPlayButtonUI()
        {
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            // Reads both People on every call, so G_PeopleList needs two entries whichever page is
            // open.
            PlayerState first_playerState = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState;
            PlayerState first_playerLastState = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerLastState;
            PlayerState second_playerState = MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].playerState;
            PlayerState second_playerLastState = MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].playerLastState;
            OpenDataType openDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;

            if (pageType == PageType.Swing)
            {
                #region
                // Right after a recording ends (last state Recording, now ReadyToPlay), the full
                // player bar replaces the quick bar and Save is hidden. Entering ReadyToRecord
                // brings the quick bar back, and any other state keeps whichever bar was showing.
                if (first_playerLastState == PlayerState.Recording && first_playerState == PlayerState.ReadyToPlay)
                {
                    SwitchPlayer(true);
                    setPlayerUIBtnState(PlayerSaveBtn, false, false);

                }
                else if (first_playerState == PlayerState.ReadyToRecord)
                {
                    SwitchPlayer(false);
                }

                // The full bar on the Swing page shows the single slider only, with the action
                // button taken from the main person's state.
                if (isShowPlyerUI)
                {
                    anchor_progress.gameObject.SetActive(true);
                    anchor_CompareProgress[0].gameObject.SetActive(false);
                    anchor_CompareProgress[1].gameObject.SetActive(false);
                    ShowPlayButton(first_playerState, actionButtons, true);
                    SpeedButtonObject.SetActive(true);
                    PlayerLoopBtn.SetActive(true);

                    if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                    {
                        PlayerPreviousBtn.SetActive(false);
                        PlayerNextBtn.SetActive(false);
                    }
                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                    {
                        // The test config row is looked up by testID; a missing row leaves
                        // configData null, and both buttons below then fall to their off state.
                        TestConfigData currentConfigData = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestConfigData;
                        int currentSetp = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep;
                        MT_Data_TestConfig configData = null;
                        if (currentConfigData != null)
                        {
                            configData = Client.TableConversion.TableManager.Instance.TableTestConfig.GetElement(currentConfigData.testID);
                        }

                        // Example: a config with 3 actions enables Next on steps 0 and 1 (1 + 1 <
                        // 3), greys it on step 2, and enables Save only on step 2.
                        if (currentConfigData != null && configData != null && currentSetp + 1 < configData.Action.Count)
                        {
                            setPlayerUIBtnState(PlayerNextBtn, true, true);
                        }
                        else
                        {
                            setPlayerUIBtnState(PlayerNextBtn, false, true);
                        }

                        if (currentConfigData != null && configData != null && currentSetp == configData.Action.Count - 1)
                        {
                            setPlayerUIBtnState(PlayerSaveBtn, true, true);
                        }
                        else
                        {
                            setPlayerUIBtnState(PlayerSaveBtn, false, false);
                        }

                        // Previous is hidden on the Swing page, so a screen test only moves
                        // forward while recording.
                        setPlayerUIBtnState(PlayerPreviousBtn, false, false);
                    }
                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                    {
                        PlayerPreviousBtn.SetActive(false);
                        PlayerNextBtn.SetActive(false);
                        // In Blank mode, Save is shown once the main person holds swing data.
                        if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null)
                        {
                            setPlayerUIBtnState(PlayerSaveBtn, true, true);
                        }
                        else
                        {
                            setPlayerUIBtnState(PlayerSaveBtn, false, false);
                        }

                    }
                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                    {
                        PlayerPreviousBtn.SetActive(false);
                        PlayerNextBtn.SetActive(false);
                        PlayerSaveBtn.SetActive(false);
                    }
                }
                else
                {
                    // Quick-bar defaults are set first, and each data-type branch below overrides
                    // them.
                    setPlayerUIBtnState(quickClubBtn, true, true);
                    //手机模式按钮切换
                    quickRadarBtn.SetActive(false);
                    quickUserBtn.SetActive(true);
                    quickCaptureBtn.SetActive(true);

                    // The calibration button is shown only while the sensors are connected.
                    if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                    {
                        setPlayerUIBtnState(quickCalibrationBtn, true, true);
                    }
                    else
                    {
                        setPlayerUIBtnState(quickCalibrationBtn, true, false);
                    }

                    if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                    {

                        // Without a connection the action button stays visible but greyed out,
                        // since nothing can be recorded.
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, true);
                        }
                        else
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, false);
                        }

                        quickNextScreenBtn.SetActive(false);
                        quickScreenCenterBtn.SetActive(false);
                        // Save is always visible here but enabled only in ReadyToPlay, meaning
                        // after a recording has finished.
                        setPlayerUIBtnState(quickSaveBtn, first_playerState == PlayerState.ReadyToPlay, true);
                        quickTrainObj.SetActive(false);
                        quickRadarBtn.SetActive(true);
                    }

                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                    {
                        // Screens tests grey the club button and hide capture; the centre button
                        // is shown while waiting to record and greyed while recording.
                        setPlayerUIBtnState(quickClubBtn, false, true);
                        quickCaptureBtn.SetActive(false);

                        if (first_playerState == PlayerState.ReadyToRecord)
                        {
                            setPlayerUIBtnState(quickScreenCenterBtn, true, true);
                        }
                        else if (first_playerState == PlayerState.Recording)
                        {
                            setPlayerUIBtnState(quickScreenCenterBtn, false, true);
                        }
                        TestConfigData currentConfigData = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestConfigData;
                        int currentSetp = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep;
                        MT_Data_TestConfig configData = null;
                        if (currentConfigData != null)
                        {
                            configData = Client.TableConversion.TableManager.Instance.TableTestConfig.GetElement(currentConfigData.testID);
                        }

                        // Recording a screen step needs both a live connection and a chosen test
                        // config.
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect && currentConfigData != null)
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, true);
                        }
                        else
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, false);
                        }

                        // Next is enabled only with steps left and after the current step's
                        // recording is ready to play.
                        if (currentConfigData != null && configData != null && currentSetp + 1 < configData.Action.Count
                            && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.ReadyToPlay)
                        {
                            setPlayerUIBtnState(quickNextScreenBtn, true, true);
                        }
                        else
                        {
                            setPlayerUIBtnState(quickNextScreenBtn, false, true);
                        }

                        // The user button stays visible but greyed except on step 0 before
                        // recording, so the user cannot change in the middle of a test.
                        if (currentSetp == 0 && first_playerState == PlayerState.ReadyToRecord)
                        {
                            setPlayerUIBtnState(quickUserBtn, true, true);
                        }
                        else
                        {
                            setPlayerUIBtnState(quickUserBtn, true, false);
                        }

                        // Save is enabled only on the last step of the config and only once that
                        // step's recording is ready to play.
                        if (currentConfigData != null && configData != null && currentSetp == configData.Action.Count - 1)
                        {
                            if (first_playerState == PlayerState.ReadyToPlay)
                                setPlayerUIBtnState(quickSaveBtn, true, true);
                            else
                            {
                                setPlayerUIBtnState(quickSaveBtn, false, true);
                            }
                        }
                        else
                        {
                            setPlayerUIBtnState(quickSaveBtn, false, true);
                        }
                        quickTrainObj.SetActive(false);
                    }

                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                    {
                        quickCaptureBtn.SetActive(false);
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, true);
                        }
                        else
                        {
                            ShowPlayButton(first_playerState, quickActionButtons, false);
                        }

                        quickNextScreenBtn.SetActive(false);
                        quickScreenCenterBtn.SetActive(false);
                        setPlayerUIBtnState(quickSaveBtn, first_playerState == PlayerState.ReadyToPlay, true);
                        setPlayerUIBtnState(quickClubBtn, false, true);
                        // While Blank is recording, elements 0 and 3 (PlayerAction order) are
                        // toggled directly, overriding the single button chosen by ShowPlayButton.
                        if (first_playerState == PlayerState.Recording)
                        {
                            quickActionButtons[0].gameObject.SetActive(false);
                            quickActionButtons[3].gameObject.SetActive(true);
                        }
                        else if (first_playerState == PlayerState.ReadyToPlay)
                        {
                            setPlayerUIBtnState(quickSaveBtn, true, true);
                        }
                        quickTrainObj.SetActive(false);
                    }

                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                    {
                        //按钮设置
                        if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
                        {
                            // Training controls appear only while connected, and SetTrainButtonVis
                            // picks start or stop from the current train state.
                            quickTrainObj.SetActive(true);
                            SetTrainButtonVis();
                        }
                        else
                        {
                            quickTrainObj.SetActive(false);
                        }

                        // In Train mode every quick action button is hidden, and the
                        // trainActionsBtn pair takes their place.
                        for (int i = 0; i < quickActionButtons.Length; i++)
                        {
                            quickActionButtons[i].gameObject.SetActive(false);
                        }
                        setPlayerUIBtnState(quickClubBtn, false, false);
                        quickNextScreenBtn.SetActive(false);
                        quickScreenCenterBtn.SetActive(false);
                        quickSaveBtn.SetActive(false);
                    }
                }



                // Applies after both bars have been set up. Connected while recording hides
                // calibration, and connected otherwise shows it enabled. When disconnected, the
                // value chosen by the branch above stays.
                if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect && first_playerState == PlayerState.Recording)
                {
                    //正在录制不能校准
                    setPlayerUIBtnState(quickCalibrationBtn, true, false);
                }
                else if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect && first_playerState != PlayerState.Recording)
                {
                    setPlayerUIBtnState(quickCalibrationBtn, true, true);
                }
                #endregion
            }
            else if (pageType == PageType.Review)
            {
                #region
                // Review always uses the full bar with the single slider, and Save stays hidden.
                SwitchPlayer(true);
                anchor_progress.gameObject.SetActive(true);
                anchor_CompareProgress[0].gameObject.SetActive(false);
                anchor_CompareProgress[1].gameObject.SetActive(false);
                ShowPlayButton(first_playerState, actionButtons, true);
                setPlayerUIBtnState(PlayerSaveBtn, false, false);

                // Non-screen data has no steps, so Previous and Next are hidden.
                if (openDataType == OpenDataType.Swing
                    || openDataType == OpenDataType.Blank
                    || openDataType == OpenDataType.Train)
                {
                    SpeedButtonObject.SetActive(true);
                    PlayerLoopBtn.SetActive(true);
                    setPlayerUIBtnState(PlayerSaveBtn, false, false);
                    PlayerPreviousBtn.SetActive(false);
                    PlayerNextBtn.SetActive(false);
                }
                else
                {
                    SpeedButtonObject.SetActive(true);
                    PlayerLoopBtn.SetActive(true);
                    setPlayerUIBtnState(PlayerSaveBtn, false, false);

                    TestConfigData currentConfigData = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestConfigData;
                    int currentSetp = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep;
                    MT_Data_TestConfig configData = null;
                    if (currentConfigData != null)
                    {
                        configData = Client.TableConversion.TableManager.Instance.TableTestConfig.GetElement(currentConfigData.testID);
                    }

                    // Review steps both ways. Example with 3 actions: step 0 gives Next enabled
                    // and Previous greyed, and step 2 gives Next greyed and Previous enabled.
                    if (currentConfigData != null && configData != null  && currentSetp + 1 < configData.Action.Count)
                    {
                        setPlayerUIBtnState(PlayerNextBtn, true, true);
                    }
                    else
                    {
                        setPlayerUIBtnState(PlayerNextBtn, false, true);
                    }
                    if (currentConfigData != null && configData != null && currentSetp - 1 >= 0)
                    {
                        setPlayerUIBtnState(PlayerPreviousBtn, true, true);
                    }
                    else
                    {
                        setPlayerUIBtnState(PlayerPreviousBtn, false, true);
                    }
                }

                #endregion
            }
            else if (pageType == PageType.Compare)
            {
                #region
                // Compare hides the single slider and shows both compare bars. The action button
                // follows the main person only.
                SwitchPlayer(true);
                anchor_progress.gameObject.SetActive(false);
                anchor_CompareProgress[0].gameObject.SetActive(true);
                anchor_CompareProgress[1].gameObject.SetActive(true);
                ShowPlayButton(first_playerState, actionButtons, true);

                if (openDataType == OpenDataType.Swing
                    || openDataType == OpenDataType.Blank
                    || openDataType == OpenDataType.Train)
                {
                    SpeedButtonObject.SetActive(true);
                    PlayerLoopBtn.SetActive(true);
                    PlayerPreviousBtn.SetActive(false);
                    PlayerNextBtn.SetActive(false);
                    // Save is hidden on Compare for every data type.
                    PlayerSaveBtn.gameObject.SetActive(false);
                }
                else
                {
                    SpeedButtonObject.SetActive(true);
                    PlayerLoopBtn.SetActive(true);
                    PlayerSaveBtn.gameObject.SetActive(false);
                    TestConfigData currentConfigData = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestConfigData;
                    int currentSetp = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep;
                    MT_Data_TestConfig configData = null;
                    if (currentConfigData != null)
                    {
                        configData = Client.TableConversion.TableManager.Instance.TableTestConfig.GetElement(currentConfigData.testID);
                    }
                    // Same step rule as on Review, using the main person's test config and step.
                    if (currentConfigData != null && configData!=null && currentSetp + 1 < configData.Action.Count)
                    {
                        setPlayerUIBtnState(PlayerNextBtn, true, true);
                    }
                    else
                    {
                        setPlayerUIBtnState(PlayerNextBtn, false, true);
                    }
                    if (currentConfigData != null && configData!=null && currentSetp - 1 >= 0)
                    {
                        setPlayerUIBtnState(PlayerPreviousBtn, true, true);
                    }
                    else
                    {
                        setPlayerUIBtnState(PlayerPreviousBtn, false, true);
                    }
                    
                }
                #endregion
            }
            else
            {
                // Any other page hides both bars.
                playerUI.SetActive(false);
                quickUI.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the stop button while training plays and the start button otherwise.
        /// </summary>
        private void SetTrainButtonVis()
        {
            if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
            {
                trainActionsBtn[0].gameObject.SetActive(false);
                trainActionsBtn[1].gameObject.SetActive(true);
            }
            else
            {
                trainActionsBtn[0].gameObject.SetActive(true);
                trainActionsBtn[1].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// For action value k, only element k is active and gets the given enable state. An action
        /// value outside the array leaves every button hidden.
        /// </summary>
        private void SetActionButtonVis(PlayerAction _action, Button[] actionButtons, bool isEnable)
        {
            for (int i = 0; i < actionButtons.Length; i++)
            {

                Button button = actionButtons[i];

                if (i == (int)_action)
                {
                    button.gameObject.SetActive(true);
                    setPlayerUIBtnState(button.gameObject, isEnable, true);
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Float division. An all of 0 yields Infinity, or NaN when current is also 0, instead of
        /// throwing.
        /// </summary>
        public float GetProgress(float current, float all)
        {
            return current / all;
        }

        #region new
        /// <summary>
        /// Routes a person's frame update to the right slider, markers and time label.
        /// </summary>
        public void UpdateProgress(People people)
        {
            // In Compare, SwingLogic runs first so the speed for the next leg is set on the same
            // update that crossed a key. The person's own compare slider, markers and label come
            // from the Awake maps.
            if (PeopleMag.It.SystemState == SystemState.Compare)
            {
                SwingLogic();
                UpdateProgress(people, peopleKeyProgress[people], peopleKeyPoint[people]);
                peopleKeyTime[people].text = people.GetTime();
            }
            else if (people.IsMain)
            {
                UpdateProgress(people, progress, points);
                timeLabel.text = people.GetTime();
            }
        }

        /// <summary>
        /// In SwingMode, rescales the compare person's playback speed so that both reach each
        /// shared hit state at the same moment.
        /// </summary>
        private void SwingLogic()
        {
            switch (playMode)
            {
                case PlayerMode.SwingMode:
                    // Runs only when both can play, GetSameKey has filled the lists, and keys
                    // remain; after the last key it does nothing more.
                    if (peoples[0].IsCanPlay()
                        && peoples[1].IsCanPlay()
                        && mainStateValue != null && currentStateIndex < mainStateValue.Count)
                    {
                        int currentMax = peoples[0].PlayCurrentIndex;
                        int compareMax =
                            peoples[1].PlayCurrentIndex;
                        // A key counts as passed as soon as either person goes past its own frame
                        // for it. The index then moves to the next shared key.
                        if (currentMax > mainStateValue[currentStateIndex]
                            || compareMax > otherStateValue[currentStateIndex])
                        {
                            currentStateIndex++;
                            float offsizeSpeed = 1;
                            // On the last key, the ratio uses the frames left to each person's
                            // final frame, so both end together.
                            if (currentStateIndex == mainStateValue.Count - 1)
                            {
                                int x_range = Mathf.Abs(peoples[0].HitDatas.Count - currentMax);
                                int y_range = Mathf.Abs(peoples[1].HitDatas.Count - compareMax);
                                // Example: main at 90 of 100 frames and compare at 110 of 130 give
                                // x = 10, y = 20, so the compare person plays at twice the speed.
                                offsizeSpeed = (float)y_range / (float)x_range;
                            }
                            else
                            {
                                // Otherwise the ratio is frames to the next key for compare over
                                // frames for main.
                                if (currentStateIndex < mainStateValue.Count)
                                {
                                    float x_range =
                                        Mathf.Abs(mainStateValue[currentStateIndex] - currentMax);
                                    float y_range =
                                        Mathf.Abs(otherStateValue[currentStateIndex] -
                                                  compareMax);
                                    // Example: keys main [20, 50, 80] and other [30, 60, 100],
                                    // main at 21, compare at 28. The index moves to 1, x = 50 − 21
                                    // = 29, y = 60 − 28 = 32, speed 32/29 ≈ 1.10.
                                    offsizeSpeed = y_range / x_range;
                                }
                            }
                            // Only peoples[1] is rescaled; the main person keeps the user's speed.
                            peoples[1].SetPlayOffsizeSpeed(offsizeSpeed);
                        }
                    }
                    break;
                case PlayerMode.TimeMode:

                    break;
            }
        }

        /// <summary>
        /// Moves slider ui to the person's frame fraction, colours marker array p by whether each
        /// hit state is already passed, records the position, then repositions the markers.
        /// </summary>
        public void UpdateProgress(People people, Slider ui, Image[] p)
        {
            float currentIndex = people.PlayCurrentIndex;

            // The last frame index, so the final frame gives a value of exactly 1.
            float allIndex = people.HitDatas.Count - 1;
            ui.value = GetProgress(currentIndex, allIndex);
            for (int i = 0; i < p.Length; i++)
            {
                var key = (HitState)i;

                if (people.HitStates.ContainsKey(key))
                {
                    // A marker counts as reached once the slider passes its frame fraction. The
                    // 0.00001 tolerance lets it flip on its own frame despite float rounding.
                    // Example: 100 frames, hit at 50, current 50 gives 50/99 against 50/99 −
                    // 0.00001, so it is reached.
                    if (ui.value > (float)(people.HitStates[key]) / (float)((int)allIndex) - 0.00001f)
                    {
                        // Markers whose object name contains "key" stay red whether passed or not.
                        // Others go green when passed and grey before.
                        if (p[i].gameObject.name.Contains("key"))
                        {
                            p[i].color = Color.red;
                        }
                        else
                        {
                            p[i].color = Color.green;
                        }
                    }
                    else
                    {
                        if (p[i].gameObject.name.Contains("key"))
                        {
                            p[i].color = Color.red;
                        }
                        else
                        {
                            p[i].color = Color.grey;
                        }
                    }
                }
            }

            // The indexer would also insert; the explicit branch gives the same result either way.
            if (currentProgress.ContainsKey(ui))
            {
                currentProgress[ui] = new Vector2(currentIndex, allIndex);
            }
            else
            {
                currentProgress.Add(ui, new Vector2(currentIndex, allIndex));
            }

            // Marker positions are recomputed on every update, so changes to HitStates made during
            // playback show up.
            UpdatePointPos(people);
        }

        /// <summary>
        /// Reports whether Compare playback counts as stopped.
        /// </summary>
        private bool IsAllStop()
        {
            // Before both sliders have been updated at least once, playback counts as stopped.
            if (currentProgress.Count < 2)
            {
                return true;
            }

            // When both can play, it is stopped only if each one is paused or ready to play.
            if (peoples[0].IsCanPlay() && peoples[1].IsCanPlay())
            {

                int i = (int)peoples[0].playerState;
                int j = (int)peoples[1].playerState;

                if (peoples[0].playerState == PlayerState.Pause
                    || peoples[0].playerState == PlayerState.ReadyToPlay)
                {
                    if (peoples[1].playerState == PlayerState.Pause
                        || peoples[1].playerState == PlayerState.ReadyToPlay)
                    {
                        return true;
                    }
                }
            }
            else if (peoples[0].IsCanPlay()
                     || peoples[1].IsCanPlay())
            {
                // When exactly one person can play, it always counts as stopped.
                return true;
            }

            // Reached when both can play but at least one is running, or when neither can play.
            return false;
        }

        /// <summary>
        /// Zeros every slider, then returns every marker on every bar to its idle colour.
        /// </summary>
        public void Reset()
        {
            SetState(false);
            for (int i = 0; i < points.Length; i++)
            {
                // The idle colour is white for the Normal skin and grey for any other skin.
                if (ClientConfig.skinType == EnumSkinSetting.Normal)
                {
                    points[i].color = Color.white;
                }
                else
                {
                    points[i].color = Color.grey;
                }

            }
            foreach (var item in peopleKeyPoint)
            {
                for (int i = 0; i < item.Value.Length; i++)
                {
                    if (ClientConfig.skinType == EnumSkinSetting.Normal)
                    {
                        item.Value[i].color = Color.white;
                    }
                    else
                    {
                        item.Value[i].color = Color.grey;
                    }

                }
            }
        }

        /// <summary>
        /// Both callees zero their sliders whatever ctrl is.
        /// </summary>
        public void SetState(bool ctrl)
        {
            SetPeople1State(ctrl);
            SetPeople2State(ctrl);
        }

        /// <summary>
        /// Zeroes the single bar and compare slot 0, since both show the main person.
        /// </summary>
        public void SetPeople1State(bool ctrl)
        {
            progress.value = 0;
            progressCompare[0].value = 0;
        }

        public void SetPeople2State(bool ctrl)
        {
            progressCompare[1].value = 0;
        }

        /// <summary>
        /// Applies the rate to every person in the snapshot. It does nothing if called before Awake
        /// has filled peoples.
        /// </summary>
        public void Speed1()
        {
            if (peoples == null)
                return;
            for (int i = 0; i < peoples.Length; i++)
            {
                peoples[i].Speed1();
            }
        }

        public void Speed2()
        {
            if (peoples == null)
                return;

            for (int i = 0; i < peoples.Length; i++)
            {
                peoples[i].Speed2();
            }
        }

        public void Speed4()
        {
            if (peoples == null)
                return;
            for (int i = 0; i < peoples.Length; i++)
            {
                peoples[i].Speed4();
            }
        }

        public void Speed8()
        {
            if (peoples == null)
                return;
            for (int i = 0; i < peoples.Length; i++)
            {
                peoples[i].Speed8();
            }
        }

        /// <summary>
        /// 相同关键点
        /// </summary>
        public void GetSameKey(People p1, People p2)
        {
            // Collects the frame indices of hit states that both People have, skipping entries
            // equal to -1. Each list is then sorted on its own, so after sorting the i-th entries
            // pair by rank, not by HitState. Example: p1 {A: 40, B: 10} and p2 {A: 55, B: 20} give
            // [10, 40] and [20, 55].
            mainStateValue = new List<int>();
            otherStateValue = new List<int>();
            foreach (var item in p1.HitStates)
            {
                if (p2.HitStates.ContainsKey(item.Key)
                    && item.Value != -1
                    && p2.HitStates[item.Key] != -1)
                {
                    mainStateValue.Add(item.Value);
                    otherStateValue.Add(p2.HitStates[item.Key]);
                }
            }
            ListOrder(ref mainStateValue);
            ListOrder(ref otherStateValue);
        }

        /// <summary>
        /// Replaces the caller's variable with a new ascending list through ref; the original list
        /// object is left unchanged.
        /// </summary>
        private void ListOrder(ref List<int> source)
        {
            IOrderedEnumerable<int> itemsOrderBy = source.OrderBy(items => items);

            List<int> res = new List<int>();
            foreach (var item in itemsOrderBy)
            {
                res.Add(item);
            }

            source = res;
        }
        #endregion

        #region AddListener UI control function

        /// <summary>
        /// Shows the full bar, zeros the sliders and reveals either both compare sliders or the
        /// single bar, depending on whether PeopleMag is in Compare.
        /// </summary>
        public void BeginPlay()
        {
            playerUI.SetActive(true);
            SetState(true);
            if (PeopleMag.It.SystemState == SystemState.Compare)
            {
                for (int i = 0; i < progressCompare.Length; i++)
                {
                    progressCompare[i].gameObject.SetActive(true);
                }
            }
            else
            {
                progressUI.gameObject.SetActive(true);
            }
        }
        #endregion
        #region new UI control function
        /// <summary>
        /// Passes the frame count, not the last index, as max, so marker positions use a slightly
        /// different scale from the slider value.
        /// </summary>
        public bool UpdatePointPos(People people)
        {
            if (PeopleMag.It.SystemState == SystemState.Compare)
            {
                return UpdatePointPos(people.HitStates, people.HitDatas.Count, peopleKeyPoint[people]);
            }
            else
            {
                return UpdatePointPos(people.HitStates, people.HitDatas.Count, points);
            }
        }

        /// <summary>
        /// true turns on SwingMode speed matching, and false returns to TimeMode.
        /// </summary>
        public void Modeltoggle(bool Result)
        {
            if (Result)
            {
                SwingMode();

            }
            else
            {
                TimeMode();
            }
        }
        public void SwingMode()
        {
            playMode = PlayerMode.SwingMode;
        }
        public void TimeMode()
        {
            playMode = PlayerMode.TimeMode;
        }

        /// <summary>
        /// Places one marker per HitState along the bar at hitIndex / max of the bar width, and
        /// hides markers for states the person lacks.
        /// </summary>
        public bool UpdatePointPos(Dictionary<HitState, int> hitState, int max, Image[] p)
        {
            try
            {
                for (int i = 0; i < p.Length; i++)
                {
                    HitState key = (HitState)i;
                    if (hitState.ContainsKey(key))
                    {
                        int currentIndex = hitState[key];
                        p[i].gameObject.SetActive(true);
                        // Indices past max are clamped, so a marker never sits beyond the bar's
                        // end.
                        if (currentIndex > max)
                        {
                            currentIndex = max;
                        }

                        // In Compare, compare bar 0's width is used for both bars.
                        float width = progressUI.rect.width;

                        if (MonoSingleton<PeopleMag>.Instance.SystemState == SystemState.Compare)
                        {
                            var obj = progressCompareUI[0];
                            if (obj != null)
                            {
                                width = obj.rect.width;
                            }
                        }

                        // Example: a hit at frame 30, 101 frames and a 500-pixel bar give 30 / 101
                        // × 500 ≈ 148.5.
                        float positionX = (float)currentIndex / max * width;

                        // A Point component is added on first use and then stores the marker's
                        // frame index and fraction.
                        var point = p[i].GetComponent<Point>();
                        if (point == null)
                        {
                            p[i].gameObject.AddComponent<Point>();
                            point = p[i].GetComponent<Point>();
                        }
                        point.index = currentIndex;
                        point.value = (float)currentIndex / max;
                        // Only x is set, relative to the marker's parent.
                        p[i].transform.localPosition = new Vector3(positionX, 0, 0);
                    }
                    else
                    {
                        p[i].gameObject.SetActive(false);
                    }
                }
                // max 0 returns false after the markers have been placed. Any exception in the
                // loop is swallowed, and true is returned.
                if (max == 0)
                    return false;
            }
            catch
            {
            }
            return true;
        }



        /// <summary>
        /// Clears both people's bars, markers and labels.
        /// </summary>
        public void Clear()
        {
            ClearPeople1();
            ClearPeople2();
        }

        /// <summary>
        /// On the Swing page ClostProgress also runs, and through SetState it zeros compare slot 1
        /// as well.
        /// </summary>
        public void ClearPeople1()
        {
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            if (pageType == PageType.Swing)
            {
                ClostProgress();
            }

            SetPeople1State(false);

            // Hides the single-bar markers and compare-0 markers, walking pointCompare1 with
            // points.Length.
            for (int i = 0; i < points.Length; i++)
            {
                points[i].gameObject.SetActive(false);
                pointCompare1[i].gameObject.SetActive(false);
            }

            // Labels return to a zeroed time readout.
            timeLabel.text = "00:00/00:00s";
            timeLabels[0].text = "00:00/00:00s";
        }

        /// <summary>
        /// Zeros compare slot 1, hides its markers and resets its label.
        /// </summary>
        public void ClearPeople2()
        {
            SetPeople2State(false);

            for (int i = 0; i < points.Length; i++)
            {
                pointCompare2[i].gameObject.SetActive(false);
            }
            timeLabels[1].text = "00:00/00:00s";
        }

        public void ClostProgress()
        {
            SetState(false);

        }

        /// <summary>
        /// Jumps a person to one frame from a slider. In Compare the slider picks the person, and
        /// an unknown slider throws. Otherwise the main person is used whatever slider is passed.
        /// </summary>
        public void PlayInFram(int index, Slider progress)
        {
            People people = null;
            if (PeopleMag.It.SystemState == SystemState.Compare)
            {
                people = progressKeyPeople[progress];
            }
            else
            {
                people = peoples[0];
            }

            people.PlayInOneFarme(index);
        }
        #endregion
        #region get set

        public Slider Progress
        {
            get { return progress; }
        }

        /// <summary>
        /// Returns -1 when the slot is unassigned or destroyed, since Unity's == treats destroyed
        /// objects as null.
        /// </summary>
        public float getCompareSlider1Value()
        {
            if (progressCompare[0] !=null)
            {
                return progressCompare[0].value;
            }
            else
            {
                return -1;
            }
        }

        public float getCompareSlider2Value()
        {
            if (progressCompare[1] != null)
            {
                return progressCompare[1].value;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        /// <summary>
        /// Swaps the full and quick bars and records the choice for RefeashPlayButtonUI.
        /// </summary>
        private void SwitchPlayer(bool isShow)
        {
            isShowPlyerUI = isShow;
            playerUI.SetActive(isShow);
            quickUI.SetActive(!isShow);

        }

        /// <summary>
        /// isVis false hides obj, whatever enable says. Otherwise obj is shown, and enable controls
        /// clicks and dimming.
        /// </summary>
        public void setPlayerUIBtnState(GameObject obj, bool enable, bool isVis)
        {
            if (isVis)
            {
                obj.SetActive(true);

                if (obj.GetComponent<Button>() != null)
                {
                    // Disabling the Button component makes clicks do nothing while the button
                    // stays visible.
                    obj.GetComponent<Button>().enabled = enable;
                }

                #region 根据皮肤风格调制按钮灰度
                // A UISkinColor in the children takes the alpha. Otherwise the first child Image
                // keeps its RGB and gets alpha 1 when enabled or 0.3 when disabled.
                var comp_UISkin = obj.GetComponentInChildren<UISkinColor>();
                if (comp_UISkin != null)
                {
                    comp_UISkin.SetAlpha(enable ? 1f : 0.3f);
                }
                else
                {
                    var comp_Image = obj.GetComponentInChildren<UnityEngine.UI.Image>();
                    if (comp_Image != null)
                    {
                        comp_Image.color = enable
                            ? new UnityEngine.Color(comp_Image.color.r, comp_Image.color.g, comp_Image.color.b, 1f)
                            : new UnityEngine.Color(comp_Image.color.r, comp_Image.color.g, comp_Image.color.b, 0.3f);
                    }
                }
                #endregion
            }
            else
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// Writes to the first Text found under the quick user button.
        /// </summary>
        private void setQuiUserIconName(string value)
        {
            quickUserBtn.GetComponentInChildren<Text>().text = value;
        }

        private void setPlayerBarClubName(string value)
        {
            quickClubBtn.GetComponentInChildren<Text>().text = value;
        }

        /// <summary>
        /// A slider is made non-interactive while its person is ReadyToPlay with no swing club
        /// data, so there is nothing to scrub, and interactive otherwise.
        /// </summary>
        public void SetProgressSliderVis()
        {
            People mainPeople = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];
            People otherPeople = MonoSingleton<PeopleMag>.Instance.G_PeopleList[1];

            // Each call returns the Slider on that object, which is the serialized slider itself.
            Slider progress1 = progress.gameObject.GetComponent<Slider>();
            Slider compareProgress1 = progressCompare[0].gameObject.GetComponent<Slider>();
            Slider compareProgress2 = progressCompare[1].gameObject.GetComponent<Slider>();

            if (mainPeople != null)
            {
                var playerState = mainPeople.playerState;
                var swingClubData = mainPeople.CurrentSwingClubData;
                var pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
                // This Swing/Swing check is a separate if. The if/else-if chain after it covers
                // Swing/Screens, Review and Compare.
                if (pageType == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    if (playerState == PlayerState.ReadyToPlay && swingClubData == null)
                    {
                        if (progress1 != null)
                        {
                            progress1.interactable = false;
                        }
                    }
                    else
                    {

                        if (progress1 != null)
                        {
                            progress1.interactable = true;
                        }
                    }
                }
                if (pageType == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    if (playerState == PlayerState.ReadyToPlay && swingClubData == null)
                    {
                        if (progress1 != null)
                        {
                            progress1.interactable = false;
                        }
                    }
                    else
                    {

                        if (progress1 != null)
                        {
                            progress1.interactable = true;
                        }
                    }
                }
                else if (pageType == PageType.Review)
                {
                    if (playerState == PlayerState.ReadyToPlay && swingClubData == null)
                    {
                        if (progress1 != null)
                        {
                            progress1.interactable = false;
                        }
                    }
                    else
                    {

                        if (progress1 != null)
                        {
                            progress1.interactable = true;
                        }
                    }
                }
                else if (pageType == PageType.Compare)
                {
                    // On Compare, the main person controls compare slider 0.
                    if (playerState == PlayerState.ReadyToPlay && swingClubData == null)
                    {
                        if (compareProgress1 != null)
                        {
                            compareProgress1.interactable = false;
                        }
                    }
                    else
                    {
                        if (compareProgress1 != null)
                        {
                            compareProgress1.interactable = true;
                        }
                    }
                }
            }

            // The second person affects only compare slider 1, and only on the Compare page.
            if (otherPeople != null)
            {
                var playerState = otherPeople.playerState;
                var swingClubData = otherPeople.CurrentSwingClubData;
                var pageType = MonoSingleton<MainUIContext>.Instance.currentPage;

                if (pageType == PageType.Compare)
                {
                    if (playerState == PlayerState.ReadyToPlay && swingClubData == null)
                    {
                        if (compareProgress2 != null)
                        {
                            compareProgress2.interactable = false;
                        }
                    }
                    else
                    {

                        if (compareProgress2 != null)
                        {
                            compareProgress2.interactable = true;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Starts or resumes playback in the way the current page and data type need, or opens a
        /// history window when there is nothing to play.
        /// </summary>
        public void PlayOrResume()
        {
            MonoSingleton<PeopleShowMag>.Instance.DisabledClub();
            PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            // After a screen-test recording, the club is hidden and the grasp-hand rotation is
            // turned off before playing the main person.
            if (pageType == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].ShowClub(false);
                MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
                peoples[0].SetGraspClubHandRotation(false);
                peoples[0].RefreshSkeletonScale();
                peoples[0].Play();
                BeginPlay();
            }
            else if (pageType == PageType.Swing)
            {
                // For other Swing data, live data collection stops and the grasp-hand rotation is
                // turned on before playback.
                MonoSingleton<SenserManager>.Instance.StopDataCollecting(true, true);
                MonoSingleton<SenserManager>.Instance.StopHitDataBroadcasting();
                peoples[0].SetGraspClubHandRotation(true);
                peoples[0].RefreshSkeletonScale();
                peoples[0].Play();
                BeginPlay();
            }
            else if (pageType == PageType.Swing || pageType == PageType.Review)
            {
                // Only the Review page reaches this branch, because both Swing cases are handled
                // above. With more than one frame it plays; otherwise it opens the history window
                // matching the data type.
                if (PeopleMag.CurrentPeolpe.HitDatas.Count > 1)
                {
                    PeopleMag.CurrentPeolpe.SetHeadTransparentCube();
                    PeopleMag.CurrentPeolpe.SetBodyPlanesTransform();
                    MonoSingleton<PeopleMag>.Instance.Play();
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                }
                else
                {
                    Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.ZOOM, true, true);
                }
            }
            else if (pageType == PageType.Compare)
            {
                // With both playable and both idle, a fresh joint play starts. Otherwise only the
                // idle ones resume, so a running person is not restarted.
                if (peoples[0].IsCanPlay() && peoples[1].IsCanPlay())
                {
                    if ((peoples[0].playerState == PlayerState.Pause
                        || peoples[0].playerState == PlayerState.ReadyToPlay)
                        && (peoples[1].playerState == PlayerState.Pause
                            || peoples[1].playerState == PlayerState.ReadyToPlay))
                    {
                        //点击播放按钮即播放两个人（如果都可以播放的话）
                        currentStateIndex = 0;
                        // Play2 starts both People, then GetSameKey rebuilds the shared key lists
                        // that SwingLogic follows from index 0.
                        MonoSingleton<PeopleMag>.Instance.Play2();
                        GetSameKey(peoples[0], peoples[1]);
                    }
                    else
                    {
                        if (peoples[0].playerState == PlayerState.Pause
                          || peoples[0].playerState == PlayerState.ReadyToPlay)
                        {
                            peoples[0].Play();
                        }
                        if (peoples[1].playerState == PlayerState.Pause
                          || peoples[1].playerState == PlayerState.ReadyToPlay)
                        {
                            peoples[1].Play();
                        }
                    }
                }
                else if (!peoples[0].IsCanPlay() || !peoples[1].IsCanPlay())
                {
                    // At least one person has nothing to play. If the first is loaded and the
                    // second empty, slot 2 is filled; if the first is empty, slot 1 is filled. The
                    // history window then opens for that slot.
                    if(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                    {
                        //history1
                        if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject != null && MonoSingleton<PeopleMag>.Instance.SecondPeople.testSortTempObject == null)
                        {
                            // For Screens data, loaded means testSortTempObject is set; the Blank
                            // and swing branches below test CurrentHitConfigData instead.
                            MonoSingleton<PeopleMag>.Instance.SetPeople2();
                        }
                        //history2
                        else if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject == null)
                        {
                            MonoSingleton<PeopleMag>.Instance.SetPeople1();
                        }
                        //打开那个测试数据历史界面
                        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                    }
                    else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                    {
                        //history1
                        if (MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentHitConfigData != null && MonoSingleton<PeopleMag>.Instance.SecondPeople.CurrentHitConfigData == null)
                        {
                            MonoSingleton<PeopleMag>.Instance.SetPeople2();
                        }
                        //history2
                        else if (MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentHitConfigData == null)
                        {
                            MonoSingleton<PeopleMag>.Instance.SetPeople1();
                        }
                        //打开那个测试数据历史界面
                        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                    }
                    else
                    {
                        //history1
                        if (MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentHitConfigData != null && MonoSingleton<PeopleMag>.Instance.SecondPeople.CurrentHitConfigData == null)
                        {
                            MonoSingleton<PeopleMag>.Instance.SetPeople2();
                        }
                        //history2
                        else if (MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentHitConfigData == null)
                        {
                            MonoSingleton<PeopleMag>.Instance.SetPeople1();
                        }
                        //打开那个测试数据历史界面
                        Client.Utils.Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.ZOOM, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// 冻结姿势的透明点
        /// </summary>
        public void UpdatePosAvatarPos(bool isShow)
        {
            
            // The point sits at the main slider's current fraction of the single bar's width,
            // marking the frozen frame.
            FreezeAvatarPoint.gameObject.SetActive(isShow);
            float width = progressUI.rect.width;
            float positionX = this.progress.value * width;

            FreezeAvatarPoint.transform.localPosition = new Vector3(positionX, 0, 0);
        }




        /// <summary>
        /// When new swing data arrives on Review, an active freeze avatar is switched off through
        /// both the Toggle and its supplement handler.
        /// </summary>
        private void FreezeAvatorSwingDate(People p)
        {

            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                if (FreezeAvatarBtn.GetComponent<Toggle>().isOn == true)
                {
                    FreezeAvatarBtn.GetComponent<Toggle>().isOn = false;
                    FreezeAvatarBtn.GetComponent<UToggleSupplement>().OnValueChange(false);
                }
            }
        }

        /// <summary>
        /// The freeze button exists only on Review. Leaving Review switches it off first, which
        /// destroys any frozen copy, and any training run is reset to None.
        /// </summary>
        private void OnPageChange()
        {
            //评价資料時
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                FreezeAvatarBtn.SetActive(true);
            }
            else
            {
                FreezeAvatarBtn.GetComponent<Toggle>().isOn = false;
                FreezeAvatarBtn.GetComponent<UToggleSupplement>().OnValueChange(false);
                FreezeAvatarBtn.SetActive(false);
            }

            if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState != PlayerTrainState.None)
            {
                MonoSingleton<MainUIContext>.Instance.PlayerTrainState = PlayerTrainState.None;
            }
        }
        /// <summary>
        /// 如果换 sessional 需要自动关掉 冻结姿势
        /// 只有评价資料时
        /// </summary>
        private void OnOpenDataTypeChangeFreezeAvatarRefresh()
        {
            //评价資料時
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                // On Review, Screens and Blank data cannot use the freeze avatar, so it is
                // switched off and hidden; other data types show the button.
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                    MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                {
                    FreezeAvatarBtn.GetComponent<Toggle>().isOn = false;
                    FreezeAvatarBtn.GetComponent<UToggleSupplement>().OnValueChange(false);
                    FreezeAvatarBtn.SetActive(false);
                }
                else
                {
                    FreezeAvatarBtn.SetActive(true);
                }
                
            }
        }

        /// <summary>
        /// On: clones the first person at the current pose and re-shades the clone. Off: destroys
        /// the clone. Either way the freeze point is updated.
        /// </summary>
        public void OnClickTogFreezeAvatar(bool isCheck)
        {
            if (isCheck)
            {
                //创建出来一个姿势
                if (thirdPerson == null)
                {
                    // Only one frozen copy exists at a time; toggling on again while it exists
                    // does nothing.
                    GameObject CurrnetPerson = MonoSingleton<PeopleMag>.Instance.FirstPeople.gameObject;
                    GameObject CurrnetClub = MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentClubObj.gameObject;
                    if (CurrnetPerson != null)
                    {                         //将手的父亲有碰撞的组件 Rigidbody 全部关掉
                        // The hand components are disabled before cloning, so the clone's copies
                        // start disabled, and they are re-enabled on the original afterwards.
                        var allHand = CurrnetPerson.gameObject.GetComponent<People>()._playerHandArray;

                        for (int i = 0; i < allHand.Length; i++)
                        {
                            allHand[i].enabled = false;
                        }

                        // Instantiate copies the whole hierarchy at the original's pose and
                        // transform.
                        thirdPerson = Instantiate(CurrnetPerson, CurrnetPerson.transform.position, CurrnetPerson.transform.rotation) as GameObject;
                        //关闭点的支撑层
                        var parentSupport = thirdPerson.gameObject.transform.FindChild("PlaneParent");
                        // The clone's "PlaneParent" support layer is hidden when present.
                        if (parentSupport != null)
                        {
                            parentSupport.gameObject.SetActive(false);
                        }
                        // The clone's People script is disabled so it stops animating and keeps
                        // the pose. Its own club is hidden because a separate club copy is
                        // attached below.
                        var mCuPerson = thirdPerson.gameObject.GetComponent<People>();
                        mCuPerson.bodyLine.SetFreezeAvatar(isCheck);
                        mCuPerson.enabled = false;
                        mCuPerson.CurrentClubObj.gameObject.SetActive(false);
                        if (mCuPerson.GroundHand.gameObject)//如果状态为双手上球杆 则球杆为自己人实时动画.更新球杆为动画最后一帧状态，此时关闭该关节，状态固定
                        {
                            mCuPerson.GroundHand.gameObject.SetActive(false);
                        }
                        // A copy of the current club, at its current pose, is parented to the
                        // clone so the frozen pose includes the club.
                        var tempP = Instantiate(CurrnetClub, CurrnetClub.transform.position, CurrnetClub.transform.rotation) as GameObject;
                        tempP.transform.SetParent(thirdPerson.transform);
                        //全部修改贴图
                        ModifyPersonMaterial(thirdPerson.transform);

                        // The original's hands, People component and body line are switched back
                        // on after cloning.
                        for (int i = 0; i < allHand.Length; i++)
                        {
                            allHand[i].enabled = true;
                        }
                        MonoSingleton<PeopleMag>.Instance.FirstPeople.gameObject.GetComponent<People>().enabled = true;
                        MonoSingleton<PeopleMag>.Instance.FirstPeople.gameObject.GetComponent<People>().bodyLine.enabled = true;
                    }

                }
            }
            else
            {
                //删除创建出来的姿势
                if (thirdPerson != null)
                {
                    // Destroy takes effect at the end of the frame; thirdPerson then compares
                    // equal to null, which allows a new copy on the next toggle.
                    Destroy(thirdPerson.gameObject);
                }
            }
            // The freeze point is shown at the current frame when switching on and hidden when
            // switching off.
            UpdatePosAvatarPos(isCheck);
        }


        /// <summary>
        /// Replaces shaders and materials across the whole hierarchy under parent.
        /// </summary>
        public void ModifyPersonMaterial(Transform parent)
        {
            GetTransform(parent);
        }


        //获取节点
        private void GetTransform(Transform check)
        {
            // Visits every descendant depth-first. Each child is handled by name, leaf status and
            // layer, then recursed into.
            foreach (Transform each in check)
            {
                //可抓取的 节点的去 骨骼
                if (each.gameObject.name == "grip")
                {
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponentInChildren<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    // grip, head and shaft each get a new material on the joint shader, with an
                    // ambient colour of black, white, or black at alpha 0.9 for the shaft.
                    mesh.material = new Material(Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_joint"));
                    mesh.material.SetColor("_Ambient", new Color(0, 0, 0, 1));
                }
                else if (each.gameObject.name == "head")
                {
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponentInChildren<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    mesh.material = new Material(Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_joint"));
                    mesh.material.SetColor("_Ambient", new Color(1, 1, 1, 1));
                }
                else if (each.gameObject.name == "shaft")//球杆
                {
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponentInChildren<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    mesh.material = new Material(Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_joint"));
                    mesh.material.SetColor("_Ambient", new Color(0, 0, 0, 0.9f));
                }

                //球杆top
                if (each.gameObject.name == "Sphere")
                {
                    // "Sphere" nodes get a new joint-shader material without an ambient colour.
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponent<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    mesh.material = new Material(Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_joint"));
                }

                // Leaf nodes keep their materials but have the shader swapped by material name.
                if (each.childCount == 0)
                {
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponent<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    if (mesh != null)
                    {
                        // Renderer.materials returns per-renderer instances, which is why the
                        // names below end in " (Instance)"; only the clone's materials change.
                        Material[] res = mesh.materials;
                        for (int i = 0; i < res.Length; i++)
                        {
                            if (res[i].name == "phong2 (Instance)" || res[i].name == "phong1 (Instance)")
                            {
                                res[i].shader = Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_OuterSkin");
                            }
                            else if (res[i].name == "blinn5 (Instance)")
                            {
                                res[i].shader = Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_InnerSkeleton");
                            }
                            else if (res[i].name == "pasted__pasted__pasted__blinn1 (Instance)")
                            {
                                res[i].shader = Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_joint");
                            }
                        }
                    }
                }
                //手上自己 直接设置图层包含上表面
                if (each.gameObject.layer == LayerMask.NameToLayer("people1_hand_top1") ||
                    each.gameObject.layer == LayerMask.NameToLayer("people1_hand_top2") ||
                    each.gameObject.layer == LayerMask.NameToLayer("people1_hand_top3") ||
                    each.gameObject.layer == LayerMask.NameToLayer("people1_hand"))
                {

                    // Hand meshes on the listed layers are matched by material-name prefix, since
                    // their names are not fixed.
                    MeshRenderer mesh = null;
                    try
                    {
                        mesh = each.gameObject.GetComponent<MeshRenderer>();
                    }
                    catch (System.Exception)
                    {
                    }
                    if (mesh != null)
                    {
                        Material[] res = mesh.materials;
                        for (int i = 0; i < res.Length; i++)
                        {
                            if (res[i].name.StartsWith("shou_4_shou_4_blinn1"))
                            {
                                res[i].shader = Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_OuterSkin");
                            }
                            else if (res[i].name.StartsWith("shou_4_shou_4_blinn2"))
                            {
                                res[i].shader = Resources.Load<Shader>(@"Pad/FreezeAavatar/FreezeAvatar_InnerSkeleton");
                            }
                        }
                    }
                }
                // Recursion continues under each child after it is handled, so nested meshes are
                // reached too.
                GetTransform(each);
            }

        }
        #endregion
    }
}
