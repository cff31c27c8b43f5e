/*
 * Lays out the pad's main screen by loading each panel on demand under its own anchor, then
 * showing or hiding the panels as the current page changes. Every panel property except the top
 * menu loads its controller through ApplicationUI the first time it is read, then caches it in a
 * backing field. Awake subscribes OnPageChange to a page-changed message and OnDestroy removes it,
 * so the handler only runs while this object exists. OnPageChange reads the page from
 * MainUIContext, sets the people mode and open-data type, then toggles and refreshes the panels.
 */
using Client.Utils;
using zalroVex.UI;
using zalroVex.UI.Pad;
using PritaTix.client;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{

    public class MainUI : MonoBehaviour
    {
        /// <summary>
        /// Parent transforms for the lazily loaded panels; each property below passes one of these
        /// to LoadUI.
        /// </summary>
        public RectTransform anchor_Center;
        public RectTransform anchor_Right;
        public RectTransform anchor_Left;
        public RectTransform anchor_Bottom;
        public RectTransform anchor_Top;
        public RectTransform anchor_Center2;
        /// <summary>
        /// The userUI getter overwrites this with the RectTransform of the loaded snapshot
        /// controller, so any value set in the inspector is replaced.
        /// </summary>
        public RectTransform anchor_SnanShotMainUI;
        /// <summary>
        /// The userUI getter sets this to the snapshot controller's PDF graph after moving that
        /// graph under this object; until userUI is first read it keeps its inspector value.
        /// </summary>
        public PDFGraph pf;

        /// <summary>
        /// Unlike the other panels, this one is not loaded on read. Start fills it, and on web
        /// clients it stays null.
        /// </summary>
        TopMenuController _topMenuUI;
        /// <summary>
        /// 菜单界面
        /// </summary>
        public TopMenuController topMenuUI
        {
            get
            {
                return _topMenuUI;
            }
            set
            {
                _topMenuUI = value;
            }
        }

        /// <summary>
        /// 玩家选择界面
        /// </summary>
        TopSwitchMenuController _rightUI;
        public TopSwitchMenuController rightUI
        {
            get
            {
                // Loads the player-switch panel under anchor_Right on first read, and later reads
                // return the cached controller. Assigning null through the setter makes the next
                // read load it again.
                if (_rightUI == null)
                {
                    _rightUI = ApplicationUI.Instance.LoadUI<TopSwitchMenuController>(WINDOWOBJECT_TYPE.IP_TOPSWITCHMMENUUI, anchor_Right);
                }
                return _rightUI;
            }
            set
            {
                _rightUI = value;
            }
        }

        /// <summary>
        /// 左边界面
        /// </summary>
        LeftActionUI _leftUI;
        public LeftActionUI leftUI
        {
            get
            {
                if (_leftUI == null)
                {
                    _leftUI = ApplicationUI.Instance.LoadUI<LeftActionUI>(WINDOWOBJECT_TYPE.IP_LEFT, anchor_Left);
                }
                return _leftUI;
            }
            set
            {
                _leftUI = value;
            }
        }

        /// <summary>
        /// 播放器界面
        /// </summary>
        PlayerUI _playerUI;
        public PlayerUI playerUI
        {
            get
            {
                if (_playerUI == null)
                {
                    _playerUI = ApplicationUI.Instance.LoadUI<PlayerUI>(WINDOWOBJECT_TYPE.IP_PLAYERUI, anchor_Bottom);
                }
                return _playerUI;
            }
            set
            {
                _playerUI = value;
            }
        }

        /// <summary>
        /// 视频界面
        /// </summary>
        CameraAreaUI _centerUI;
        public CameraAreaUI centerUI
        {
            get
            {
                if (_centerUI == null)
                {
                    _centerUI = ApplicationUI.Instance.LoadUI<CameraAreaUI>(WINDOWOBJECT_TYPE.IP_MAINCENTERUI, anchor_Center);
                }
                return _centerUI;
            }
            set
            {
                _centerUI = value;
            }
        }

        /// <summary>
        /// 用户界面
        /// </summary>
        UserController _userUI;
        public UserController userUI
        {
            get
            {
                if (_userUI == null)
                {
                    // The first read also loads the snapshot PDF controller under this object's
                    // own RectTransform. It then reparents that controller's PDF graph to this
                    // object, stores the graph in pf and resets its local scale to one. The reset
                    // is needed because SetParent keeps world scale by default, which can change
                    // the local scale.
                    _userUI = ApplicationUI.Instance.LoadUI<UserController>(WINDOWOBJECT_TYPE.IP_USERUI, anchor_Center2);
                    anchor_SnanShotMainUI = ApplicationUI.Instance.LoadUI<SnapShotPDFController>(WINDOWOBJECT_TYPE.IP_CENTERSNAPSHOT, this.gameObject.GetComponent<RectTransform>()).gameObject.GetComponent<RectTransform>();
                    anchor_SnanShotMainUI.gameObject.GetComponent<SnapShotPDFController>().pdfGraph.gameObject.transform.SetParent(this.gameObject.transform);
                    pf = anchor_SnanShotMainUI.gameObject.GetComponent<SnapShotPDFController>().pdfGraph;
                    pf.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
                }
                return _userUI;
            }
            set
            {
                _userUI = value;
            }
        }

        /// <summary>
        /// 帮助界面
        /// </summary>
        HelpPageController _helpUI;
        public HelpPageController helpUI
        {
            get
            {
                if (_helpUI == null)
                {
                    _helpUI = ApplicationUI.Instance.LoadUI<HelpPageController>(WINDOWOBJECT_TYPE.IP_HELPUI, anchor_Center2);
                }
                return _helpUI;
            }
            set
            {
                _helpUI = value;
            }
        }


        private void Awake()
        {
            // Awake runs before Start, so the listener is in place before the top menu is loaded.
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
        }

        // Use this for initialization
        void Start()
        {
            // Web clients get no top menu.
            if (zalroVexClient.Instance.clientType != EnumClientType.WEB)
            {
                topMenuUI = ApplicationUI.Instance.LoadUI<TopMenuController>(WINDOWOBJECT_TYPE.IP_TOPMENU, anchor_Top);
            }
        }

        private void OnDestroy()
        {
            // Uses the same message name and handler as the AddListener in Awake. Without it, the
            // subscription would outlive this object.
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
        }

        public void OnPageChange()
        {
            // Each branch hides the panels its page does not use. Reading any panel property that
            // was never loaded creates that panel first, so the first call builds most panels even
            // when they end up hidden.
            PageType _type = MainUIContext.Instance.currentPage;
            if (_type == PageType.Users)
            {
                PeopleMag.It.StudentsMode();
                userUI.gameObject.SetActive(true);
                leftUI.gameObject.SetActive(false);
                playerUI.gameObject.SetActive(false);
                // Tests the field, not the property, so the switch panel is not loaded just to be
                // hidden. It is torn down only when it already exists and its enabled flag is set.
                if (_rightUI != null)
                {
                    if (rightUI.enabled)
                    {
                        rightUI.Destroy();
                        rightUI.gameObject.SetActive(false);
                    }
                }
                centerUI.gameObject.SetActive(false);
                helpUI.gameObject.SetActive(false);
            }
            else if (_type == PageType.Swing)
            {
                // For the Spine model, the swing page opens training data and notifies Circle of
                // the change; other models open swing data.
                if (ClientConfig.modelType == EnumModelType.Spine)
                {
                    MainUIContext.Instance.SetInitOpenDataType(OpenDataType.Train);
                    Circle.Instance.OnOpenDataChange();
                }
                else {
                    MainUIContext.Instance.SetInitOpenDataType(OpenDataType.Swing);

                }
                PeopleMag.It.RecordingMode();
                userUI.gameObject.SetActive(false);
                leftUI.gameObject.SetActive(true);
                leftUI.RefreshUI();
                playerUI.gameObject.SetActive(true);
                rightUI.gameObject.SetActive(true);
                rightUI.RefreshUI();
                centerUI.gameObject.SetActive(true);
                centerUI.RefreshUI();
                helpUI.gameObject.SetActive(false);
            }
            else if (_type == PageType.Review)
            {
                MainUIContext.Instance.SetInitOpenDataType(OpenDataType.Swing);
                PeopleMag.It.HistoryMode();
                userUI.gameObject.SetActive(false);
                leftUI.gameObject.SetActive(true);
                leftUI.RefreshUI();
                playerUI.gameObject.SetActive(true);
                // Review is the only page that also refreshes the player panel.
                playerUI.RefreshUI();
                rightUI.gameObject.SetActive(true);
                rightUI.RefreshUI();
                helpUI.gameObject.SetActive(false);
                centerUI.gameObject.SetActive(true);
                centerUI.RefreshUI();
            }
            else if (_type == PageType.Compare)
            {
                MainUIContext.Instance.SetInitOpenDataType(OpenDataType.Swing);
                PeopleMag.It.CompareMode();
                userUI.gameObject.SetActive(false);
                leftUI.gameObject.SetActive(true);
                leftUI.RefreshUI();
                playerUI.gameObject.SetActive(true);
                rightUI.gameObject.SetActive(true);
                rightUI.RefreshUI();
                helpUI.gameObject.SetActive(false);
                centerUI.gameObject.SetActive(true);
                centerUI.RefreshUI();
            }
            else if (_type == PageType.Tutorial)
            {
                // Tutorial shows only the help panel. The switch panel is torn down the same way
                // as on the Users page.
                PeopleMag.It.SettingMode();
                userUI.gameObject.SetActive(false);
                leftUI.gameObject.SetActive(false);
                playerUI.gameObject.SetActive(false);
                if (_rightUI != null)
                {
                    if (rightUI.enabled == true)
                    {
                        rightUI.Destroy();
                        rightUI.gameObject.SetActive(false);
                    }
                }
                centerUI.gameObject.SetActive(false);
                helpUI.gameObject.SetActive(true);
            }
        }
    }
}
