/*
 * Drives a side menu of Swing, Screens, Blank and Train toggles plus Setting and Comments buttons,
 * keeping their images, marks and interactivity in step with the current page and the open data
 * type in the MainUIContext singleton. RefreshUI handles page changes, lowering or raising Setting
 * and Comments by 44.5 units when entering or leaving the Swing page, and runs again on the
 * open-type Messenger event. The four menu click handlers share the same guards: on Swing they
 * ignore clicks while the first player records or training plays, and they ignore a false toggle
 * state. On a real type change they clear PeopleMag, set the new OpenDataType, set the graph menu
 * type (except for Train) and refresh the visuals through SetButtonVis.
 */
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SwingButtonUI : MonoBehaviour
    {
        /// <summary>
        /// Height of one toggle row; it equals the 44.5 shift that RefreshUI applies to the Setting
        /// and Comments buttons.
        /// </summary>
        private const float toggleHeight = 44.5f;

        public GameObject offset;

        public GridLayoutGroup grid;

        public Toggle SwingToggle;

        public Toggle ScreenToggle;

        public Toggle BlankToggle;

        public Toggle TrainToggle;

        public Button SettingButton;

        public Button CommentsButton;

        /// <summary>
        /// SetButtonVis(OpenDataType) turns on exactly one of the four type images, the one
        /// matching the open data type.
        /// </summary>
        public Image swingButtonImage;

        public Image screenButtonImage;

        public Image blankButtonImage;

        public Image trainButtonImage;

        /// <summary>
        /// Marks shown over a toggle while it is unavailable: swingMark for the Spine model on
        /// Swing, screenMark and blankMark for a non-zero modelType on Swing.
        /// </summary>
        public Image swingMark;

        public Image screenMark;

        public Image blankMark;

        public Image trainMark;

        /// <summary>
        /// Swing, Review or Compare page seen on the last RefreshUI on one of them, used so the
        /// button shift is applied once on entering or leaving Swing instead of on every refresh.
        /// </summary>
        private PageType prePageType;

        private Color colorGray = new Color(0.23529412f, 0.47058824f, 0.5019608f);

        private Color colorHighLight = new Color(0.12156863f, 0.70980394f, 0.6745098f);

        public bool _screenOpen = true;

        /// <summary>
        /// Listeners are added in Start, so events sent before Start are not received; OnDestroy
        /// removes the same keys.
        /// </summary>
        private void Start()
        {
            Client.Utils.Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenTypeChange);
            Client.Utils.Messenger.AddListener("m_evt_showbody_current_mode_change", OnCurrentModelChange);
        }

        private void OnDestroy()
        {
            Client.Utils.Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenTypeChange);
            Client.Utils.Messenger.RemoveListener("m_evt_showbody_current_mode_change", OnCurrentModelChange);
        }

        /// <summary>
        /// Does nothing on pages other than Swing, Review and Compare, and records only these
        /// pages, so the next shift compares against the last of them.
        /// </summary>
        public void RefreshUI()
        {
            PageType currentPage = MonoSingleton<MainUIContext>.Instance.currentPage;
            if (currentPage == PageType.Swing || currentPage == PageType.Review || currentPage == PageType.Compare)
            {
                // The Swing toggle is re-enabled and its mark hidden on every refresh, then
                // disabled again below only for the Spine model on the Swing page.
                SwingToggle.enabled = true;
                swingMark.gameObject.SetActive(value: false);
                if (currentPage == PageType.Swing)
                {
                    TrainToggle.gameObject.SetActive(value: true);
                    if (ClientConfig.modelType == EnumModelType.Spine)
                    {
                        SwingToggle.enabled = false;
                        swingMark.gameObject.SetActive(value: true);
                    }
                    // The shift happens only on the transition into Swing, so repeated refreshes
                    // while on Swing do not move the buttons again. Example: Review to Swing
                    // lowers both buttons by 44.5, and Swing to Compare later raises them by 44.5
                    // back to where they were.
                    if (prePageType != PageType.Swing)
                    {
                        if ((Object)SettingButton.GetComponent<RectTransform>() != (Object)null)
                        {
                            RectTransform component = SettingButton.GetComponent<RectTransform>();
                            // Lowers the button by one toggle height while the Train toggle is
                            // shown on Swing.
                            component.localPosition -= new Vector3(0f, 44.5f, 0f);
                        }
                        if ((Object)CommentsButton.GetComponent<RectTransform>() != (Object)null)
                        {
                            RectTransform component2 = CommentsButton.GetComponent<RectTransform>();
                            component2.localPosition -= new Vector3(0f, 44.5f, 0f);
                        }
                    }
                }
                else
                {
                    // Raises both buttons only when leaving Swing, which undoes the earlier
                    // downward shift.
                    if (prePageType == PageType.Swing)
                    {
                        if ((Object)SettingButton.GetComponent<RectTransform>() != (Object)null)
                        {
                            RectTransform component3 = SettingButton.GetComponent<RectTransform>();
                            component3.localPosition += new Vector3(0f, 44.5f, 0f);
                        }
                        if ((Object)CommentsButton.GetComponent<RectTransform>() != (Object)null)
                        {
                            RectTransform component4 = CommentsButton.GetComponent<RectTransform>();
                            component4.localPosition += new Vector3(0f, 44.5f, 0f);
                        }
                    }
                    TrainToggle.gameObject.SetActive(value: false);
                }
                // Runs after the page branch. Its Swing-page check reads currentPage directly, so
                // it disables Screens and Blank only on Swing.
                SetButtonVis(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType);
                // Comments is visible only on Review here; Swing and Compare hide it.
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
                {
                    if (CommentsButton != null)
                    {
                        CommentsButton.gameObject.SetActive(value: true);
                    }
                }
                else if (CommentsButton != null)
                {
                    CommentsButton.gameObject.SetActive(value: false);
                }
                // Recorded last so that the transition checks above compare against the previous
                // page, not the current one.
                prePageType = currentPage;
            }
        }

        /// <summary>
        /// Uses the same page filter as RefreshUI, so on other pages the open-type event has no
        /// effect.
        /// </summary>
        private void OnOpenTypeChange()
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                RefreshUI();
            }
        }

        /// <summary>
        /// Only the AllBody mode shows the Setting button again; the Hand branch and any other mode
        /// leave it as it is.
        /// </summary>
        public void OnCurrentModelChange()
        {
            if (MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody)
            {
                SettingButton.gameObject.SetActive(value: true);
            }
            else if (MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.Hand)
            {
            }
        }

        /// <summary>
        /// Boolean overload: true shows the swing image and false the screen image, and the Blank
        /// and Train images are left unchanged. Unlike the OpenDataType overload, it switches
        /// ScreenToggle.enabled rather than interactable and touches no marks.
        /// </summary>
        public void SetButtonVis(bool state)
        {
            swingButtonImage.gameObject.SetActive(state);
            screenButtonImage.gameObject.SetActive(!state);
            // modelType is compared with 0, so any non-zero model on the Swing page disables the
            // Screen toggle.
            if (ClientConfig.modelType != 0 && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                ScreenToggle.enabled = false;
            }
            else
            {
                ScreenToggle.enabled = true;
            }
        }

        /// <summary>
        /// Shows exactly one of the four type images and hides the Setting button only for Train. A
        /// value outside the four cases leaves the images and Setting unchanged, though the toggle
        /// block below still runs.
        /// </summary>
        public void SetButtonVis(OpenDataType openDataType)
        {
            switch (openDataType)
            {
                case OpenDataType.Swing:
                    swingButtonImage.gameObject.SetActive(value: true);
                    screenButtonImage.gameObject.SetActive(value: false);
                    blankButtonImage.gameObject.SetActive(value: false);
                    trainButtonImage.gameObject.SetActive(value: false);
                    SettingButton.gameObject.SetActive(value: true);
                    break;
                case OpenDataType.Screens:
                    swingButtonImage.gameObject.SetActive(value: false);
                    screenButtonImage.gameObject.SetActive(value: true);
                    blankButtonImage.gameObject.SetActive(value: false);
                    trainButtonImage.gameObject.SetActive(value: false);
                    SettingButton.gameObject.SetActive(value: true);
                    break;
                case OpenDataType.Blank:
                    swingButtonImage.gameObject.SetActive(value: false);
                    screenButtonImage.gameObject.SetActive(value: false);
                    blankButtonImage.gameObject.SetActive(value: true);
                    trainButtonImage.gameObject.SetActive(value: false);
                    SettingButton.gameObject.SetActive(value: true);
                    break;
                case OpenDataType.Train:
                    swingButtonImage.gameObject.SetActive(value: false);
                    screenButtonImage.gameObject.SetActive(value: false);
                    blankButtonImage.gameObject.SetActive(value: false);
                    trainButtonImage.gameObject.SetActive(value: true);
                    SettingButton.gameObject.SetActive(value: false);
                    break;
            }
            // On the Swing page with a non-zero modelType, Screens and Blank become
            // non-interactable and their marks are shown; on every other page both are restored.
            if (ClientConfig.modelType != 0 && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                ScreenToggle.interactable = false;
                BlankToggle.interactable = false;
                screenMark.gameObject.SetActive(value: true);
                blankMark.gameObject.SetActive(value: true);
            }
            else
            {
                ScreenToggle.interactable = true;
                BlankToggle.interactable = true;
                screenMark.gameObject.SetActive(value: false);
                blankMark.gameObject.SetActive(value: false);
            }
        }

        /// <summary>
        /// On Swing, a click is ignored while the first listed player is recording or training is
        /// playing. A false state, sent when the toggle turns off, is ignored after those checks.
        /// Picking the type that is already open skips the clear and goes straight to the Comments
        /// visibility below.
        /// </summary>
        public void OnClickSwingMenuButton(bool state)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                // Only index 0 is checked for recording. The Object casts use Unity's equality,
                // which also treats a destroyed object as null.
                if ((Object)MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != (Object)null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                {
                    return;
                }
                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    return;
                }
            }
            if (!state)
            {
                return;
            }
            // On a type change PeopleMag is cleared first, then the type is set and the graph menu
            // reset to Curve before the visuals are updated.
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Swing)
            {
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType = OpenDataType.Swing;
                MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Curve;
                SetButtonVis(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType);
            }
            // Runs even when the type did not change; Comments is shown only on Review.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
            {
                if (CommentsButton != null)
                {
                    CommentsButton.gameObject.SetActive(value: true);
                }
            }
            else if (CommentsButton != null)
            {
                CommentsButton.gameObject.SetActive(value: false);
            }
        }

        /// <summary>
        /// Same guards and order as OnClickSwingMenuButton, but the graph menu is set to
        /// Screens3DBox instead of Curve.
        /// </summary>
        public void OnClickScreenMenuButton(bool state)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if ((Object)MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != (Object)null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                {
                    return;
                }
                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    return;
                }
            }
            if (!state)
            {
                return;
            }
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Screens)
            {
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType = OpenDataType.Screens;
                MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Screens3DBox;
                SetButtonVis(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType);
            }
            // Comments is hidden on Swing and Compare, shown on Review, and left unchanged on any
            // other page, unlike the Swing handler, which hides it everywhere but Review.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                if (CommentsButton != null)
                {
                    CommentsButton.gameObject.SetActive(value: false);
                }
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review && CommentsButton != null)
            {
                CommentsButton.gameObject.SetActive(value: true);
            }
        }

        /// <summary>
        /// Train leaves the current graph menu type untouched and always hides Comments, whatever
        /// the page.
        /// </summary>
        public void OnClickTrainMenuButton(bool state)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if ((Object)MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != (Object)null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                {
                    return;
                }
                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    return;
                }
            }
            if (!state)
            {
                return;
            }
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train)
            {
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType = OpenDataType.Train;
                SetButtonVis(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType);
            }
            if (CommentsButton != null)
            {
                CommentsButton.gameObject.SetActive(value: false);
            }
        }

        /// <summary>
        /// Blank resets the graph menu to Curve like Swing but follows the Screens handler's rules
        /// for Comments visibility.
        /// </summary>
        public void OnClickBlankMenuButton(bool state)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if ((Object)MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != (Object)null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                {
                    return;
                }
                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    return;
                }
            }
            if (!state)
            {
                return;
            }
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Blank)
            {
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType = OpenDataType.Blank;
                MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Curve;
                SetButtonVis(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType);
            }
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing || MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                if (CommentsButton != null)
                {
                    CommentsButton.gameObject.SetActive(value: false);
                }
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review && CommentsButton != null)
            {
                CommentsButton.gameObject.SetActive(value: true);
            }
        }

        /// <summary>
        /// Opens the IP_SETTINGSWINDOW window with the ZOOM show effect.
        /// </summary>
        public void OnClickSettingButton()
        {
            Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SETTINGSWINDOW, SHOW_EFFECT.ZOOM, true, false);
        }

        /// <summary>
        /// Swing and Blank set commentEditType to Normal before AddNewTag so the new tag is created
        /// in that mode. Screens adds a test tag, and Train or any other type does nothing.
        /// </summary>
        public void OnClickCommentsButton()
        {
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
            {
                MonoSingleton<CommentTagMag>.Instance.commentEditType = CommentEditType.Normal;
                MonoSingleton<CommentTagMag>.Instance.AddNewTag();
            }
            else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                MonoSingleton<CommentTagMag>.Instance.AddTestTag();
            }
        }

        public void Test3DHeadBox(bool isCheck)
        {
            try
            {
            }
            catch (System.Exception)
            {
            }
        }
    }
}
