/*
 * Runs the right-hand data panel of the pad UI: two toggles pick between a sensor view and a data
 * view (graph, screen or train), and an extend button slides the panel out or collapses it.
 * Messenger events for view type, open data type, player state, swing data and layout drive it.
 * Each handler reads the shared context singletons (MainUIContext, RightUIContext, SenserContext,
 * GraphContext) and then shows one sub-view and hides the others. Handlers also reshape the offset
 * RectTransform through SetAnchor presets and animate it with Extend. The selected toggle is
 * stored in SenserContext.CurrenTopSwitchMenuType. prevDataType and rightshowmode carry state from
 * one OnOpenDataChange call to the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Client.Utils;
using Client.Skin;
using Client.Language;
using zalroVex;

namespace zalroVex.UI.Pad
{
    public class TopSwitchMenuController : MonoBehaviour
    {
        /// <summary>
        /// The panel root. SetAnchor changes its anchors and size, and Extend tweens its local X to
        /// slide it in or out.
        /// </summary>
        public RectTransform offset;
        public Toggle sensorsToggle;
        public Toggle graphToggle;
        public Button ExtendButton;

        public RectTransform anchor_sensor;
        /// <summary>
        /// Used as the parent transform when the graph UI is first loaded by the graphUI getter.
        /// </summary>
        public RectTransform anchor_graph;
        public RectTransform andchor_screen;
        public RectTransform andchor_train;

        /// <summary>
        /// Backing field for the graph view. Handlers test this field instead of the property, so a
        /// check alone never makes the graph load.
        /// </summary>
        GraphController _graphUI;
        public GraphController graphUI
        {
            get
            {
                // Lazy load: the first get asks ApplicationUI to create the graph window under
                // anchor_graph. Later gets reuse it until the setter stores null.
                if (_graphUI == null)
                {
                    _graphUI = Singleton<ApplicationUI>.Instance.LoadUI<GraphController>(WINDOWOBJECT_TYPE.IP_GRAPH, anchor_graph);
                }
                return _graphUI;
            }
            set { _graphUI = value; }
        }

        SenserController _senserUI;
        public SenserController senserUI
        {
            get
            {
                if (_senserUI == null)
                {
                    // Each get while the field is null fetches the cached sensor asset again. So
                    // an expression like senserUI != null elsewhere resolves the asset instead of
                    // only testing the field.
                    var asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject<SensorStatusUIAsset>(ASSET_TYPE.SensorUI);
                    _senserUI = asset.senserController;
                }
                return _senserUI;
            }
            set { _senserUI = value; }
        }

        ScreenDataUI _screenUI;
        public ScreenDataUI screenUI
        {
            get
            {
                if (_screenUI == null)
                {
                    // Same lazy pattern as the sensor view, taking the screen data component from
                    // its cached asset.
                    var asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject<ScreenUIAsset>(ASSET_TYPE.ScreenUI);
                    _screenUI = asset.screenDataUI;
                }
                return _screenUI;
            }
            set { _screenUI = value; }
        }

        TrainDataUI _trainUI;
        public TrainDataUI trainUI
        {
            get
            {
                if (_trainUI == null)
                {
                    // Same lazy pattern again, for the training data view.
                    var asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject<TrainUIAsset>(ASSET_TYPE.TrainUI);
                    _trainUI = asset.trainDataUI;
                }

                return _trainUI;
            }
            set { _trainUI = value; }
        }

        private void Start()
        {
            // Every listener added here has a matching RemoveListener in OnDestroy. A new event
            // must be added to both, or its callback outlives the component.
            Messenger.AddListener("m_evt_simpleshowtype_change", OnSimpleGraphViewChange);
            Messenger.AddListener("m_evt_compare_showtype_change", OnCompareGraphViewChange);
            Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataChange);
            Messenger<People>.AddListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
            Messenger<People>.AddListener("m_evt_people_current_swingclubdata_change", OnCurrentSwingClubDataChange);
            Messenger.AddListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_simpleshowtype_change", OnSimpleGraphViewChange);
            Messenger.RemoveListener("m_evt_compare_showtype_change", OnCompareGraphViewChange);
            Messenger<People>.RemoveListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
            Messenger<People>.RemoveListener("m_evt_people_current_swingclubdata_change", OnCurrentSwingClubDataChange);
            Messenger.RemoveListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
            Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataChange);
        }

        private void OnLayoutChange()
        {
            // Points the extend arrow: 0 degrees when the panel is extended, 180 when it is mini.
            // Any other mode leaves the arrow as it is.
            if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
            {
                extendJiantouImage.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
            {
                extendJiantouImage.eulerAngles = new Vector3(0, 0, 180);
            }

        }

        private void OnCurrentSwingClubDataChange(People people)
        {
            // Forwards new swing data only when the graph window already exists and is enabled and
            // active. Testing _graphUI first keeps this event from loading the graph.
            if (gameObject.activeSelf && _graphUI != null && _graphUI.enabled && _graphUI.gameObject.activeSelf)
            {
                graphUI.OnCurrentSwingClubDataChange(people);
            }
        }

        private void OnPlayerStateChange(People _people)
        {
            var pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            var open = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            // Rebuilds the menu only when the main player becomes ReadyToRecord while the Swing
            // page shows swing data. Other people and states are ignored.
            if (_people.IsMain && _people.playerState == PlayerState.ReadyToRecord && pageType == PageType.Swing && open == OpenDataType.Swing)
            {
                StartCoroutine(RefreshSwingMenuUI());
            }


        }
        /// <summary>
        /// The open data type seen at the end of the previous OnOpenDataChange call, set first when
        /// the component object is constructed. It tells whether the panel is returning from Blank
        /// (restore the saved show mode) or leaving Train (restore the toggle label).
        /// </summary>
        OpenDataType prevDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
        private void OnOpenDataChange()
        {
            // Leaving Train puts back the default graph toggle label that the Train branch swapped
            // out.
            if (prevDataType == OpenDataType.Train && graphToggle.GetComponentInChildren<Client.Language.UILocalize>() != null)
            {
                graphToggle.GetComponentInChildren<UILocalize>().key = "RightUI.GraphToggle_text";
                graphToggle.GetComponentInChildren<UILocalize>().Localize();
            }
            var openType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            var pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            Debug.LogError("OnOpenDataChange " + openType);
            if (openType == OpenDataType.Swing)
            {
                // The Blank branch can disable the extend button and hide the graph toggle, so
                // every non-Blank branch turns both back on.
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                if (!graphToggle.gameObject.activeSelf)
                    graphToggle.gameObject.SetActive(true);
                // Returning from Blank on a page other than Swing rebroadcasts the show mode saved
                // in rightshowmode by the Blank branch. If that mode was EXTEND, the panel slides
                // back out, and Review pages first reset the layout to LAYOUT_1.
                if (prevDataType == OpenDataType.Blank && pageType != PageType.Swing)
                {
                    MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(rightshowmode, RIGHTUIMOVESTATE.START);
                    if (rightshowmode == RIGHTSHOWMODE.EXTEND)
                    {
                        if (pageType == PageType.Review)
                            MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                        Extend(true);
                    }
                }
                // The graph selection shows the graph and hides the screen and sensor views.
                // Otherwise the graph is cleared and deactivated, and the sensor view is refreshed
                // without an explicit Show.
                if (MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType == TopSwitchMenuEnum.Graph)
                {
                    graphUI.gameObject.SetActive(true);
                    graphUI.RefreshUI();
                    if (screenUI != null && screenUI.isShow)
                    {
                        screenUI.Hide();
                    }
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                }
                else
                {
                    if (_graphUI != null && _graphUI.enabled)
                    {
                        graphUI.Clear();
                        graphUI.gameObject.SetActive(false);
                    }
                    if (screenUI != null && screenUI.isShow)
                    {
                        screenUI.Hide();
                    }
                    senserUI.RefreshUI();
                }
                // After either selection, swing data always hides the screen view and drops any
                // leftover screen data.
                screenUI.Hide();
                screenUI.ClearRemainScreenData();
                if (trainUI != null && trainUI.isShow)
                {
                    trainUI.Hide();
                }
            }
            else if (openType == OpenDataType.Screens)
            {
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                if (!graphToggle.gameObject.activeSelf)
                    graphToggle.gameObject.SetActive(true);
                if (prevDataType == OpenDataType.Blank && pageType != PageType.Swing)
                {
                    MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(rightshowmode, RIGHTUIMOVESTATE.START);
                    if (rightshowmode == RIGHTSHOWMODE.EXTEND)
                    {
                        if (pageType == PageType.Review)
                            MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                        Extend(true);
                    }
                }
                // On Swing or Review, preset 1 gives an extended 360-wide panel. Preset 4 places
                // the same width just past the right edge, and MINI is rebroadcast so listeners
                // see the collapsed state.
                if ((pageType == PageType.Swing || pageType == PageType.Review) && MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
                {
                    SetAnchor(1);
                    MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                }
                else if ((pageType == PageType.Swing || pageType == PageType.Review) && MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
                {
                    SetAnchor(4);
                    MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                    MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(RIGHTSHOWMODE.MINI, RIGHTUIMOVESTATE.START);
                }
                if (_graphUI != null && _graphUI.enabled)
                {
                    graphUI.Clear();
                    graphUI.gameObject.SetActive(false);
                }
                if (trainUI != null && trainUI.isShow)
                {
                    trainUI.Hide();
                }
                // In Screens mode the data-side toggle shows the screen view in place of the
                // graph. The sensor toggle hides the screen view instead.
                if (MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType == TopSwitchMenuEnum.Sensors)
                {
                    senserUI.Show();
                    senserUI.RefreshUI();
                    screenUI.Hide();
                }
                else
                {
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    screenUI.Show();
                    screenUI.RefreshUI();
                }
            }
            else if (openType == OpenDataType.Blank)
            {
                // On the Swing page Blank hides the graph toggle and forces the sensor selection
                // through the same path a user click takes.
                if (pageType == PageType.Swing)
                {
                    graphToggle.gameObject.SetActive(false);
                    graphToggle.isOn = false;
                    sensorsToggle.isOn = true;
                    OnClickSensorToggle(true);
                }
                else if (pageType == PageType.Review || pageType == PageType.Compare)
                {
                    rightshowmode = MonoSingleton<RightUIContext>.Instance.currentShowMode;
                    MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(RIGHTSHOWMODE.MINI, RIGHTUIMOVESTATE.START);
                    Extend(false);
                    if (ExtendButton.interactable)
                        ExtendButton.interactable = false;
                }
            }
            else if (openType == OpenDataType.Train)
            {
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                if (!graphToggle.gameObject.activeSelf)
                    graphToggle.gameObject.SetActive(true);
                // Train relabels the graph toggle with the training key. The label is switched
                // back in OnOpenDataChange or RefreshSwingMenuUI once the type is no longer Train.
                if (graphToggle.GetComponentInChildren<Text>() != null)
                {
                    graphToggle.GetComponentInChildren<UILocalize>().key = "RightUI.GraphToggle_train_text";
                    graphToggle.GetComponentInChildren<UILocalize>().Localize();
                }
                if (prevDataType == OpenDataType.Blank && pageType != PageType.Swing)
                {
                    MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(rightshowmode, RIGHTUIMOVESTATE.START);
                    if (rightshowmode == RIGHTSHOWMODE.EXTEND)
                    {
                        if (pageType == PageType.Review)
                            MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                        Extend(true);
                    }
                }
                // Only the extended state reshapes the panel here. A mini panel keeps its current
                // anchors.
                if (pageType == PageType.Swing || pageType == PageType.Review)
                {
                    if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
                    {
                        SetAnchor(1);
                        MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                    }
                }
                if (_graphUI != null && _graphUI.enabled)
                {
                    graphUI.Clear();
                    graphUI.gameObject.SetActive(false);
                }
                if (screenUI != null && screenUI.isShow)
                {
                    screenUI.Hide();
                }
                // In Train mode the data-side toggle shows the training view. The sensor toggle
                // hides it.
                if (MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType == TopSwitchMenuEnum.Sensors)
                {
                    senserUI.Show();
                    senserUI.RefreshUI();
                    trainUI.Hide();
                }
                else
                {
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    trainUI.Show();
                    trainUI.RefreshUI();
                }
            }
            // Stored last so every branch above compares against the type from the previous call.
            prevDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
        }

        private void OnSimpleGraphViewChange()
        {
            var simpleShowType = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
            // Maps the simple graph layout to a panel shape: Verticel uses preset 1 and LAYOUT_1,
            // BigAndHorizontal uses preset 2 and LAYOUT_2, FullScreen uses preset 3 and LAYOUT_3.
            // In Verticel the sensor toggle stays visible only on the Swing page.
            if (simpleShowType == SimpleShowType.Verticel)
            {
                SetAnchor(1);
                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                {
                    sensorsToggle.gameObject.SetActive(true);
                    graphToggle.gameObject.SetActive(true);
                }
                else
                {
                    sensorsToggle.gameObject.SetActive(false);
                    graphToggle.gameObject.SetActive(true);
                }
                SetToggleVis(graphToggle);
                SetToggleVis(sensorsToggle);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
            }
            else if (simpleShowType == SimpleShowType.BigAndHorizontal)
            {
                sensorsToggle.gameObject.SetActive(false);
                graphToggle.gameObject.SetActive(true);
                SetToggleVis(graphToggle);
                SetAnchor(2);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_2;
            }
            else if (simpleShowType == SimpleShowType.FullScreen)
            {
                sensorsToggle.gameObject.SetActive(false);
                graphToggle.gameObject.SetActive(true);
                SetToggleVis(sensorsToggle);
                SetAnchor(3);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_3;
            }

            // Re-syncs the extend arrow after the reshape, using the same angles as
            // OnLayoutChange.
            if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
            {
                extendJiantouImage.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (MonoSingleton<RightUIContext>.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
            {
                extendJiantouImage.eulerAngles = new Vector3(0, 0, 180);
            }
        }

        private void OnCompareGraphViewChange()
        {
            var menuType = MonoSingleton<GraphContext>.Instance.CurrentCompareShowType;
            // Compare layouts: Verticel gives the 540-wide preset 2 with LAYOUT_2, and Big gives
            // full-screen preset 3 with LAYOUT_3. Other types leave the panel unchanged.
            if (menuType == CompareShowType.Verticel)
            {
                SetAnchor(2);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_2;
            }
            else if (menuType == CompareShowType.Big)
            {
                SetAnchor(3);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_3;
            }
        }

        public void OnClickSensorToggle(bool state)
        {
            Debug.LogError("OnClickSensorChange :" + state);
            // Only a true state changes views. A false call, such as one raised when the other
            // toggle takes over, just recolours the label below.
            if (state)
            {
                MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType = TopSwitchMenuEnum.Sensors;
                if (_graphUI != null && _graphUI.enabled)
                {
                    graphUI.gameObject.SetActive(false);
                }
                if (screenUI != null && screenUI.isShow)
                {
                    screenUI.Hide();
                }
                if (trainUI != null && trainUI.isShow)
                {
                    trainUI.Hide();
                }
                senserUI.Show();
                senserUI.RefreshUI();
                // The selected toggle is made non-interactable so it cannot be clicked off,
                // leaving exactly one selection. Setting isOn raises the toggle's onValueChanged
                // when the value actually changes.
                graphToggle.interactable = true;
                graphToggle.isOn = false;
                sensorsToggle.interactable = false;
                sensorsToggle.isOn = true;
            }
            SetToggleVis(sensorsToggle);
        }

        public void OnClickGraphToggle(bool state)
        {
            Debug.LogError("OnClickGraphToggle :" + state);
            // Which data view appears depends on the current open data type. For Blank or any
            // other type, only the stored selection and toggle states change.
            if (state)
            {
                MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType = TopSwitchMenuEnum.Graph;
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    graphUI.gameObject.SetActive(true);
                    graphUI.RefreshUI();
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    screenUI.Show();
                    screenUI.RefreshUI();
                }
                else if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                {
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    trainUI.Show();
                    trainUI.RefreshUI();
                }
                // Mirror of the sensor handler: the graph toggle is locked on and the sensor
                // toggle is unlocked and cleared.
                graphToggle.interactable = false;
                graphToggle.isOn = true;
                sensorsToggle.interactable = true;
                sensorsToggle.isOn = false;
            }
            SetToggleVis(graphToggle);
        }


        public void OnClickScreenDataButton()
        {
            // Only records the requested graph menu type in GraphContext, without touching any
            // view here.
            MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Screens3DBox;

        }

        public void OnClickExtendButton()
        {
            // Flips between MINI and EXTEND. The new mode is broadcast with START before the slide
            // begins, so listeners see the target mode during the animation.
            var mode = MonoSingleton<RightUIContext>.Instance.currentShowMode;
            if (mode == RIGHTSHOWMODE.MINI)
            {
                MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(RIGHTSHOWMODE.EXTEND, RIGHTUIMOVESTATE.START);
                Extend(true);
            }
            else if (mode == RIGHTSHOWMODE.EXTEND)
            {
                MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(RIGHTSHOWMODE.MINI, RIGHTUIMOVESTATE.START);
                Extend(false);
            }
        }

        public void RefreshUI()
        {
            // RefreshSwingMenuUI has no yield before its yield break, so StartCoroutine runs all
            // of its work right away, inside this call.
            StartCoroutine(RefreshSwingMenuUI());
        }

        IEnumerator RefreshSwingMenuUI()
        {
            // Outside Train, the graph toggle gets its default label back.
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train && graphToggle.GetComponentInChildren<Client.Language.UILocalize>() != null)
            {
                graphToggle.GetComponentInChildren<UILocalize>().key = "RightUI.GraphToggle_text";
                graphToggle.GetComponentInChildren<UILocalize>().Localize();
            }
            PageType page = MonoSingleton<MainUIContext>.Instance.currentPage;
            if (page == PageType.Swing)
            {
                if (graphToggle.GetComponentInChildren<Text>() != null)
                {
                    if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                    {
                        graphToggle.GetComponentInChildren<UILocalize>().key = "RightUI.GraphToggle_train_text";
                        graphToggle.GetComponentInChildren<UILocalize>().Localize();
                    }
                }
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                // SetCurrentShowMode is used here instead of BroadCastCurrentShowMode, so the
                // panel is forced to EXTEND without the START broadcast that the other paths send.
                MonoSingleton<RightUIContext>.Instance.SetCurrentShowMode(RIGHTSHOWMODE.EXTEND);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                sensorsToggle.gameObject.SetActive(true);
                graphToggle.gameObject.SetActive(true);
                graphToggle.interactable = true;
                sensorsToggle.interactable = false;
                // If the sensor toggle is already on, the sensor view is applied directly,
                // destroying the graph rather than clearing it. Otherwise only isOn is set, and
                // this method applies no view.
                if (sensorsToggle.isOn)
                {
                    MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType = TopSwitchMenuEnum.Sensors;
                    if (_graphUI != null && _graphUI.enabled)
                    {
                        graphUI.Destroy();
                        graphUI.gameObject.SetActive(false);
                    }
                    senserUI.Show();
                    senserUI.RefreshUI();
                    if (screenUI != null && screenUI.isShow)
                    {
                        screenUI.Hide();
                    }
                    if (trainUI != null && trainUI.isShow)
                    {
                        trainUI.Hide();
                    }
                    graphToggle.isOn = false;
                    SetToggleVis(graphToggle);
                    SetToggleVis(sensorsToggle);
                }
                else
                {
                    sensorsToggle.isOn = true;
                }

                SetAnchor(1);
            }
            else if (page == PageType.Review)
            {
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                MonoSingleton<RightUIContext>.Instance.SetCurrentShowMode(RIGHTSHOWMODE.EXTEND);
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_1;
                // Review shows only the graph toggle, and both toggles are non-interactable, so
                // the selection cannot change on this page.
                sensorsToggle.gameObject.SetActive(false);
                graphToggle.gameObject.SetActive(true);
                graphToggle.interactable = false;
                sensorsToggle.interactable = false;
                if (graphToggle.isOn)
                {
                    MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType = TopSwitchMenuEnum.Graph;
                    graphUI.gameObject.SetActive(true);
                    graphUI.RefreshUI();
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    if (screenUI != null && screenUI.isShow)
                    {
                        screenUI.Hide();
                    }
                    if (trainUI != null && trainUI.isShow)
                    {
                        trainUI.Hide();
                    }
                    SetToggleVis(graphToggle);
                    SetToggleVis(sensorsToggle);
                }
                else
                {
                    graphToggle.isOn = true;
                }
                SetAnchor(1);
            }
            else if (page == PageType.Compare)
            {
                if (!ExtendButton.interactable)
                    ExtendButton.interactable = true;
                MonoSingleton<RightUIContext>.Instance.SetCurrentShowMode(RIGHTSHOWMODE.EXTEND);
                // Compare uses the wider LAYOUT_2 and preset 2, matching the 540 collapse distance
                // in Extend.
                MonoSingleton<RightUIContext>.Instance.currentLayout = RIGHTLAYOUTENUM.LAYOUT_2;
                sensorsToggle.gameObject.SetActive(false);
                graphToggle.gameObject.SetActive(true);
                graphToggle.interactable = false;
                sensorsToggle.interactable = true;
                if (graphToggle.isOn)
                {
                    MonoSingleton<SenserContext>.Instance.CurrenTopSwitchMenuType = TopSwitchMenuEnum.Graph;
                    graphUI.gameObject.SetActive(true);
                    graphUI.RefreshUI();
                    if (senserUI != null && senserUI.isShow)
                    {
                        senserUI.Hide();
                    }
                    if (screenUI != null && screenUI.isShow)
                    {
                        screenUI.Hide();
                    }
                    if (trainUI != null && trainUI.isShow)
                    {
                        trainUI.Hide();
                    }
                }
                else
                {
                    graphToggle.isOn = true;
                }
                SetAnchor(2);
            }

            yield break;
        }

        public void Clear()
        {
            var page = MonoSingleton<MainUIContext>.Instance.currentPage;
            // Acts only on the Users and Tutorial pages, and only on a graph window that already
            // exists.
            if (page == PageType.Users || page == PageType.Tutorial)
            {
                if (_graphUI != null && _graphUI.enabled)
                {
                    _graphUI.Clear();
                }
            }
        }

        public void Destroy()
        {
            var page = MonoSingleton<MainUIContext>.Instance.currentPage;
            if (page == PageType.Users || page == PageType.Tutorial)
            {
                if (_graphUI != null && _graphUI.enabled)
                {
                    _graphUI.Destroy();
                }
                // Goes through the senserUI getter, so this can fetch the sensor asset if it was
                // never loaded.
                senserUI.Hide();
            }
        }

        void SetToggleVis(Toggle toggle)
        {
            // Looks for the label under the toggle's graphic, not under the toggle root. With no
            // graphic or no Text there, nothing changes.
            Graphic g = toggle.graphic;
            if (g != null)
            {
                Text t = g.GetComponentInChildren<Text>();
                if (t != null)
                {
                    if (toggle.isOn)
                    {
                        t.color = SkinCommon.GetColor("TopSwitchMenuUI.Text_Menu_hightlight");
                    }
                    else
                    {
                        t.color = SkinCommon.GetColor("TopSwitchMenuUI.Text_Menu_unchecklight");
                    }
                }
            }
        }


        /// <summary>
        /// True while a slide tween is running. Extend ignores calls until OnShowPositionFinished
        /// clears it.
        /// </summary>
        bool isMove = false;
        public RectTransform extendJiantouImage;
        /// <summary>
        /// The show mode saved when Blank collapsed the panel on Review or Compare, read back when
        /// a non-Blank type arrives. It is first set when the component object is constructed.
        /// </summary>
        RIGHTSHOWMODE rightshowmode = MonoSingleton<RightUIContext>.Instance.currentShowMode;
        public void Extend(bool state)
        {
            if (isMove) return;
            if (state)
            {
                float x = 0;
                isMove = true;
                // Listeners get MOVING with the current mode before the 0.2 second linear tween.
                // Local X of 0 is the extended position.
                MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(MonoSingleton<RightUIContext>.Instance.currentShowMode, RIGHTUIMOVESTATE.MOVING);
                offset.DOLocalMoveX(x, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    StartCoroutine(OnShowPositionFinished());
                    extendJiantouImage.eulerAngles = new Vector3(0, 0, 0);
                });

            }
            else
            {
                float x = 0;
                // The collapse distance matches the preset width. LAYOUT_1 moves to 360, the width
                // of preset 1, and LAYOUT_2 moves to 540, the width of preset 2. Any other layout,
                // such as LAYOUT_3, targets 0, so the panel does not move.
                if (MonoSingleton<RightUIContext>.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_1)
                    x += 360;
                else if (MonoSingleton<RightUIContext>.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_2)
                    x += 540;
                isMove = true;
                MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(MonoSingleton<RightUIContext>.Instance.currentShowMode, RIGHTUIMOVESTATE.MOVING);
                offset.DOLocalMoveX(x, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // OnComplete ends the move: it clears isMove, broadcasts END and turns the
                    // arrow to 180 for the collapsed state.
                    StartCoroutine(OnShowPositionFinished());

                    extendJiantouImage.eulerAngles = new Vector3(0, 0, 180);
                });
            }
        }

        IEnumerator OnShowPositionFinished()
        {
            // It has no yield before its end, so it runs at once when started: it releases the
            // Extend guard and reports END with the current mode.
            isMove = false;
            MonoSingleton<RightUIContext>.Instance.BroadCastCurrentShowMode(MonoSingleton<RightUIContext>.Instance.currentShowMode, RIGHTUIMOVESTATE.END);
            yield break;
        }


        void SetAnchor(int index)
        {
            // Preset 1 stretches the panel over the parent's height, pinned to the right edge with
            // a right pivot. The insets are 50 from the top and 76 from the bottom, and
            // offsetMin.x of -360 makes it 360 wide.
            if (index == 1)
            {
                offset.anchorMin = new Vector2(1, 0);
                offset.anchorMax = new Vector2(1, 1);
                offset.pivot = new Vector2(1, 0.5f);
                offset.offsetMax = new Vector2(0, -50);
                offset.offsetMin = new Vector2(-360, 76);
            }
            else if (index == 2)
            {
                offset.anchorMin = new Vector2(1, 0);
                offset.anchorMax = new Vector2(1, 1);
                offset.pivot = new Vector2(1, 0.5f);
                offset.offsetMax = new Vector2(0, -50);
                offset.offsetMin = new Vector2(-540, 76);
            }
            else if (index == 3)
            {
                offset.anchorMin = new Vector2(0f, 0f);
                offset.anchorMax = new Vector2(1f, 1f);
                offset.pivot = new Vector2(0.5f, 0.5f);
                offset.offsetMax = new Vector2(0f, 0f);
                offset.offsetMin = new Vector2(0f, 76f);
            }
            else if (index == 4)
            {
                offset.anchorMin = new Vector2(1, 0);
                offset.anchorMax = new Vector2(1, 1);
                offset.pivot = new Vector2(1, 0.5f);
                offset.offsetMax = new Vector2(360, -50);
                offset.offsetMin = new Vector2(0, 76);
            }
        }

        /// <summary>
        /// Ends a move through Common.StartCoroutine instead of this component, then points the
        /// arrow to the extended angle.
        /// </summary>
        void OnShowPositionFinishedTi()
        {
            Common.StartCoroutine(OnShowPositionFinished());
            extendJiantouImage.eulerAngles = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Same ending through Common.StartCoroutine, pointing the arrow to the collapsed
        /// 180-degree angle.
        /// </summary>
        void OnHidePositionFinishedTi()
        {
            Common.StartCoroutine(OnShowPositionFinished());
            extendJiantouImage.eulerAngles = new Vector3(0, 0, 180);
        }

    }

}
