/*
 * Drives the top menu bar of the pad UI: it sizes the bar to the screen aspect, keeps one of five
 * page toggles highlighted to match MainUIContext.currentPage, switches window style on Escape,
 * and puts a confirmation prompt in front of application exit. Page state flows both ways: the
 * click handlers write currentPage, and the page-changed message registered in Awake calls
 * OnPageChange to redraw every toggle. Clicks are ignored while the Swing page has the first
 * person recording or training in Play. The static flagClose lets OnApplicationQuit cancel a quit
 * until the prompt's OK coroutine clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using zalroVex;
using zalroVex.Data;
using System;
using Client.Utils;

namespace zalroVex.UI.Pad {

    public class TopMenuController : UIBehaviour {
        public Toggle userToggle;
        public Toggle swingToggle;
        public Toggle reviewToggle;
        public Toggle compareToggle;
        public Toggle helpToggle;
        public GameObject updateTip;
        public RectTransform rect_Anchor1;
        /// <summary>
        /// Shared by all instances; while true, any quit request is cancelled and replaced by the
        /// confirm prompt, and only the OK coroutine sets it to false before quitting.
        /// </summary>
        public static bool flagClose = true; 
        public GameObject MiniBtnGameObject;
        public GameObject CloseBtnGameObject;
        #region interfaceLaunchSkip
        /// <summary>
        /// Registered here and removed in OnDestroy, so the handler lives exactly as long as this
        /// object; the message name must match the broadcaster's string exactly.
        /// </summary>
        private void Awake()
        {
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
        }

        private void Start()
        {
            // Reads the display's current resolution, not this window's size, so the bar width
            // does not follow window resizes.
            float resoWidth = Screen.currentResolution.width;   
            float resoHeigth = Screen.currentResolution.height;

            float w = 100;
           
            // Wider than 16:10: the width of a row scaled to height 800, minus 140 and 540, is
            // divided by four, e.g. 1920x1080 gives (1422.2 - 680) / 4 = 185.6; exactly 16:10 or
            // narrower uses 200.
            if (resoWidth / resoHeigth > 1.6f )
            {
                w = (resoWidth * 800/resoHeigth  - 140 - 540 )/4;  
            }
            else
            {
                w = 200;
            }
            // The anchor is five widths wide, so 1920x1080 yields about 928 and the fallback
            // yields 1000.
            rect_Anchor1.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,w*5);
            #region for LaunchSkipinterface UP (hit / record) button Hide

            // Only the review and compare toggles stay visible, and the start page is forced to
            // Review.
            userToggle.gameObject.SetActive(false);
            swingToggle.gameObject.SetActive(false);
            helpToggle.gameObject.SetActive(false);
            MainUIContext.Instance.currentPage = PageType.Review;
            #endregion
            // On the Windows standalone player the minimize button starts hidden; pressing Escape
            // while not in full screen shows it again.
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                MiniBtnGameObject.SetActive(false);
            }
        }



        /// <summary>
        /// Runs whenever this RectTransform is resized; CurrentAppMaxMin is called with false and
        /// then true, so the true state is the one left in place.
        /// </summary>
        protected override void OnRectTransformDimensionsChange() {
            base.OnRectTransformDimensionsChange();

            MainUIContext.Instance.CurrentAppMaxMin(false);
            MainUIContext.Instance.CurrentAppMaxMin(true);
        }

        void Update() {
          
            // Escape toggles between two window styles: from full screen it switches to
            // WindowedFullScreen and hides the minimize and close buttons, otherwise it switches
            // to FullScreen and shows them; each switch broadcasts the style-changed message
            // without requiring a listener.
            if (Input.GetKeyDown(KeyCode.Escape) && Screen.fullScreen == true)
            {
                WindowMod.Instance.SetWindow(WindowMod.appStyle.WindowedFullScreen);
                Messenger.Broadcast("m_ui_evt_main_window_style_changed", MessengerMode.DONT_REQUIRE_LISTENER);
                MiniBtnGameObject.gameObject.SetActive(false);
                CloseBtnGameObject.gameObject.SetActive(false);
                MainUIContext.Instance.CurrentAppMaxMin(false);
            }
            if (Input.GetKeyDown(KeyCode.Escape) && Screen.fullScreen == false)
            {
                WindowMod.Instance.SetWindow(WindowMod.appStyle.FullScreen);
                Messenger.Broadcast("m_ui_evt_main_window_style_changed", MessengerMode.DONT_REQUIRE_LISTENER);
                MiniBtnGameObject.gameObject.SetActive(true);
                CloseBtnGameObject.gameObject.SetActive(true);
                MainUIContext.Instance.CurrentAppMaxMin(true);
            }
            // GetKey, not GetKeyDown, so the style-changed message is broadcast on every frame F10
            // is held.
            if(Input.GetKey(KeyCode.F10))
            {
                Messenger.Broadcast("m_ui_evt_main_window_style_changed", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        /// <summary>
        /// Each enable re-syncs the Users toggle: if it is already on, the page is set and
        /// highlighted directly; otherwise isOn is set to true, which raises the toggle's
        /// onValueChanged so any handler wired to it runs.
        /// </summary>
        void OnEnable () {
            if( userToggle.isOn) {
                MainUIContext.Instance.currentPage = PageType.Users;
                SetToggleShowState(userToggle,true);
            }else{
              userToggle.isOn = true;  
            }

        }

        void OnDestroy() {
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
        }
        #endregion // interfaceLaunchSkip
        /// <summary>
        /// Redraws all five toggles so only the one matching currentPage is highlighted; any other
        /// page value leaves them as they were.
        /// </summary>
        void OnPageChange() {
            PageType pageType = MainUIContext.Instance.currentPage;
            if (pageType == PageType.Users) {
                SetToggleShowState(userToggle, true);
                SetToggleShowState(swingToggle, false);
                SetToggleShowState(reviewToggle, false);
                SetToggleShowState(compareToggle, false);
                SetToggleShowState(helpToggle, false);
            } else if (pageType == PageType.Swing) {
                SetToggleShowState(userToggle, false);
                SetToggleShowState(swingToggle, true);
                SetToggleShowState(reviewToggle, false);
                SetToggleShowState(compareToggle, false);
                SetToggleShowState(helpToggle, false);
            } else if (pageType == PageType.Review) {
                SetToggleShowState(userToggle, false);
                SetToggleShowState(swingToggle, false);
                SetToggleShowState(reviewToggle, true);
                SetToggleShowState(compareToggle, false);
                SetToggleShowState(helpToggle, false);
            } else if (pageType == PageType.Compare) {
                SetToggleShowState(userToggle, false);
                SetToggleShowState(swingToggle, false);
                SetToggleShowState(reviewToggle, false);
                SetToggleShowState(compareToggle, true);
                SetToggleShowState(helpToggle, false);
            } else if (pageType == PageType.Tutorial) {
                SetToggleShowState(userToggle, false);
                SetToggleShowState(swingToggle, false);
                SetToggleShowState(reviewToggle, false);
                SetToggleShowState(compareToggle, false);
                SetToggleShowState(helpToggle, true);   
            }

            // PlayerPrefs.GetInt returns 0 for a missing key, so the update tip stays hidden
            // unless a nonzero value has been stored.
            if (Convert.ToBoolean(PlayerPrefs.GetInt("isNeedUpdateSoft"))) {
                updateTip.SetActive(true);
            }else {
                updateTip.SetActive(false);
            }
        }

        /// <summary>
        /// Each click handler refuses to leave the Swing page while the first person is recording
        /// or training is in Play, returning before the toggle is redrawn; with state false only
        /// the highlight is removed and currentPage is left unchanged.
        /// </summary>
        public void OnClickUsersButton(bool state)
        {
            if (MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (((PeopleMag.Instance.G_PeopleList[0] != null) && (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording))
                    || (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)){
                  return;
                }
            }
            SetToggleShowState(userToggle, state);
            if (state) {
                MainUIContext.Instance.currentPage = PageType.Users;
            }
        }

        public void OnClickSwingButton(bool state)
        {
            if (MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (((PeopleMag.Instance.G_PeopleList[0] != null) && (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording))
                   ||(MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)){
                    return;
                }
            }
            
            SetToggleShowState(swingToggle, state);
            if (state) {
                MainUIContext.Instance.currentPage = PageType.Swing;
            }
        }

        public void OnClickReviewButton(bool state)
        {
            if (MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (((PeopleMag.Instance.G_PeopleList[0] != null) && (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording))
                  || (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)) {
                    return;
                }
            }
            SetToggleShowState(reviewToggle, state);
            if (state) {
                MainUIContext.Instance.currentPage = PageType.Review;
            }
        }

        public void OnClickCompareButton(bool state)
        {
            if (MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (((PeopleMag.Instance.G_PeopleList[0] != null) && (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording))
                  || (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play))
                {
                    return;
                }
            }
            SetToggleShowState(compareToggle, state);
            if (state) {
                MainUIContext.Instance.currentPage = PageType.Compare;
            }
        }

        public void OnClickTutorialButton(bool state)
        {
            if (MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (((PeopleMag.Instance.G_PeopleList[0] != null) && (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording))
                     || (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)){
                    return;
                }
            }
            SetToggleShowState(helpToggle, state);
            if (state) {
                MainUIContext.Instance.currentPage = PageType.Tutorial;
            }
        }

        public void OnClickPlayerLog() {
        }
        #region PingTai
        /// <summary>
        /// PC充满更　点击right top X按钮请求确认退出提示
        /// </summary>
        public void OnClickApplictionQuit() {
            // Prompt id 5007 also keys the check box value that the OK callback reads from
            // PlayerPrefs.
            Singleton<PromptManager>.Instance.ShowPrompt(5007, OnClickOkButtonCallback, null);
        }
        /// <summary>
        /// Application.CancelQuit stops the quit while flagClose is true, so closing the window
        /// shows the confirmation instead; once the OK coroutine clears the flag, its own
        /// Application.Quit passes through.
        /// </summary>
        void OnApplicationQuit() {
            if (flagClose) {
                Application.CancelQuit();
              Singleton<PromptManager>.Instance.ShowPrompt(5007, OnClickOkButtonCallback, null);
            }
        }
        /// <summary>
        /// PC充满更　点击right top X按钮请求确认提示操作
        /// </summary>
        IEnumerator OnClickOkButtonCallback(object o) {
                       
            // User data is saved and sensors put to sleep first, then the coroutine waits one
            // second before reading the check box choice stored under CheckBox5007.
            Singleton<DataManager>.Instance.SaveUserData(); 
            MonoSingleton<SenserManager>.Instance.SleepSensors();
            yield return new WaitForSeconds(1f);
            int CheckBoxValue = PlayerPrefs.GetInt("CheckBox" + 5007);
            // When positive, people are cleared and sensors stopped; if the sensor manager still
            // reports Connect after 0.2 s, both steps run once more followed by a one-second wait.
            if (CheckBoxValue > 0) {
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                MonoSingleton<SenserManager>.Instance.StopSensors();
                yield return new WaitForSeconds(.2f);
                if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus
                    == EnumConnectionStatus.Connect) {
                    MonoSingleton<PeopleMag>.Instance.Clear(false);
                    MonoSingleton<SenserManager>.Instance.StopSensors();
                    yield return new WaitForSeconds(1f);
                }
            }
            // Stores full-screen mode for the next launch, then clears flagClose before
            // Application.Quit; with the flag still set, OnApplicationQuit would cancel this quit
            // and prompt again.
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);
            flagClose = false;
            Application.Quit();
        }
        /// <summary>
        ///PC充满更　点击右上角最小化按钮
        /// </summary>
        public void OnClickMinButton()
        {
            // Logs the click time, then asks WindowMod to minimize the window.
            Debug.Log("OnClickMinButton-------"+Time.time);
            WindowMod.Instance.WindMin(); 
        }
        #endregion

        /// <summary>
        /// Looks up children named Highlight and SlicedSprite and shows one while hiding the other:
        /// true shows Highlight, false shows SlicedSprite; a missing child is skipped.
        /// </summary>
        public void SetToggleShowState(Toggle toggle, bool state){
            Transform highlightTran = toggle.transform.FindChild("Highlight");
            Transform SlicedSpriteTran = toggle.transform.FindChild("SlicedSprite");
            if (state) {
                if (highlightTran != null) {
                    highlightTran.gameObject.SetActive(true);
                }
                if (SlicedSpriteTran != null) {
                    SlicedSpriteTran.gameObject.SetActive(false);
                }
            }else {
                if (highlightTran != null) {
                    highlightTran.gameObject.SetActive(false);
                }
                if (SlicedSpriteTran != null) {
                    SlicedSpriteTran.gameObject.SetActive(true);
                }
            }
        }
    }
}
