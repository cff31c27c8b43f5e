/*
 * Runs the camera area of the pad screen. It listens for Messenger events registered in Awake and
 * answers them by rewriting the left and right caption labels, graying or restoring the left clear
 * button, resizing CameraAreaParent through sizeDelta presets, and switching CameraMag view modes.
 * Pointer drag events set isMove and pass drag deltas to CameraMag. LateUpdate polls touches and
 * the scroll wheel for pinch zoom, and the isMove and isHover flags decide whether either reaches
 * the camera. Hand-view layouts recompute the camera rects from four screen images, often after a
 * 0.1 second Invoke delay. Right-panel show-mode changes start coroutines that poll the latest
 * move state stored by OnShowModeChange.
 */
using System.Collections;
using Client.TableConversion;
using Client.Utils;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace zalroVex.UI.Pad {
    /// <summary>
    /// Most references are public or SerializeField fields, so they must be assigned on the
    /// component; many handlers use them without null checks.
    /// </summary>
    public class CameraAreaUI : MonoBehaviour {
        /// <summary>
        /// Left caption for the main person. ThreeHandUIIsShow moves it between leftImage and
        /// CameraArea_01.
        /// </summary>
        public Text leftLabel;
        public Text CurrentSelectClubName;
        public Text rightLabel;
        public GameObject LeftOpenButton;
        public GameObject RightOpenButton;
        /// <summary>
        /// Only its sizeDelta is changed, set to one of the three Vector2 presets below.
        /// </summary>
        public RectTransform CameraAreaParent;
        public RectTransform CameraArea_01;
        public RectTransform CameraArea_02;
        public GameObject leftDragArea;
        public GameObject rightDragArea;
        public GameObject leftClearButton;
        public GameObject rightClearButton;
        /// <summary>
        /// These four images are measured in CalculateCameraRectByImage and passed to CameraMag in
        /// the order left, right-top, right-center, right-bottom.
        /// </summary>
        [SerializeField] private Image leftImage;
        [SerializeField] private Image rightTopImage;
        [SerializeField] private Image rightCenterImage;
        [SerializeField] private Image rightBottomImage;
        /// <summary>
        /// Found lazily by name on the first rect calculation, then reused.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// Its y position is -90 once a hit record label is written, and OnLayoutChange resets it
        /// to -5 on the Review page when the main person has no hit record.
        /// </summary>
        [SerializeField] private RectTransform LefthandTipTitle;
        public ScreenStepDescUI stepUI;
        public GameObject ReviewList;
        public GameObject CompareList;
        /// <summary>
        /// Shown while a swing is being recorded on the Swing page and hidden on success, failure,
        /// None or a change of open data type.
        /// </summary>
        public Image PeopleMaskerImage;
        [SerializeField] GameObject selectModel;
        /// <summary>
        /// sizeDelta presets for CameraAreaParent. sizeDelta is added to the span between the
        /// anchors, so with horizontally stretched anchors -180 makes the area 180 units narrower
        /// and 360 makes it 360 units wider.
        /// </summary>
        private Vector2 centerRect = new Vector2(0, 0);
        private Vector2 centerWideRect = new Vector2(-180, 0);
        private Vector2 centerMinRect = new Vector2(360, 0);

        /// <summary>
        /// isMove is true during an accepted drag, and isHover is true while the pointer is over
        /// the area. UpdateDrag needs both, UpdatePinch only isHover and UpdatePinchMove only
        /// isMove.
        /// </summary>
        public bool isMove = false;
        public bool isHover = false;
        private float PinchDis = 0f;
        /// <summary>
        /// Last drag delta from OnDragTest, reset to zero when the pointer is not dragging.
        /// </summary>
        private Vector2 DragDelVector = Vector2.zero;
        private int key = -1;
        /// <summary>
        /// Latest state from OnShowModeChange. Running changeShowMode coroutines read it on each
        /// tick to know when to stop waiting.
        /// </summary>
        private RIGHTUIMOVESTATE currentMoveState;

        /// <summary>
        /// Registers every event handler, then builds the radar object. AddRadarGameObject needs
        /// ReviewList and its RadarDataShow component to be assigned by this point.
        /// </summary>
        private void Awake() {
            Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenTypeChange);
            Messenger.AddListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
            Messenger<RIGHTUIMOVESTATE>.AddListener("m_ui_evt_current_rightshowmode_changed", OnShowModeChange);
            Messenger.AddListener("m_evt_current_apply_user_id_changed", OnCurrentApplyUserChange);

            Messenger.AddListener("m_ui_evt_currentApplyClub_changed", OnSelectClubChange);

            Messenger<People>.AddListener("m_ui_evt_current_open_test_sortobject_changed", OnTestTempObjectChange);
            Messenger<People>.AddListener("m_evt_people_current_testconfigdata_change", OnUserTestDataChange);
            Messenger<People>.AddListener("m_evt_people_current_hitconfigdata_change", OnHitConfigDataChange);


            Messenger<People, PlayTimePoint>.AddListener("m_evt_current_ActionResultType_change", OnClickPlayBtn);

            Messenger.AddListener("m_evt_showbody_current_mode_change", OnPlayModelChange);
            Messenger.AddListener("m_evt_senser_axismode_changed", OnSenserAxisModeChange);

            Messenger<People>.AddListener("m_evt_people_current_playerstate_change", OnPeopleStateChange);
            Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
            AddRadarGameObject();
        }

        /// <summary>
        /// Removes listeners registered in Awake so later broadcasts of those events do not call
        /// into this destroyed component.
        /// </summary>
        private void OnDestroy() {
            Messenger.RemoveListener("m_ui_evt_current_rightlayout_changed", OnLayoutChange);
            Messenger<People>.RemoveListener("m_evt_people_current_hitconfigdata_change", OnHitConfigDataChange);
            Messenger.RemoveListener("m_evt_current_apply_user_id_changed", OnCurrentApplyUserChange);
            Messenger.RemoveListener("m_ui_evt_currentApplyClub_changed", OnSelectClubChange);

            Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenTypeChange);
            Messenger<RIGHTUIMOVESTATE>.RemoveListener("m_ui_evt_current_rightshowmode_changed", OnShowModeChange);

            Messenger.RemoveListener("m_evt_showbody_current_mode_change", OnPlayModelChange);
            Messenger.RemoveListener("m_evt_senser_axismode_changed", OnSenserAxisModeChange);

            Messenger<People, PlayTimePoint>.RemoveListener("m_evt_current_ActionResultType_change", OnClickPlayBtn);
            Messenger<People>.RemoveListener("m_evt_people_current_playerstate_change", OnPeopleStateChange);
            Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);

        }

        /// <summary>
        /// Runs each frame after all Update calls and handles pinch and scroll zoom. Single-finger
        /// drags come through the pointer event methods instead.
        /// </summary>
        private void LateUpdate() {

            gestuerMove();
        }

        /// <summary>
        /// SetPeople1 runs before the window opens. The swing history window is chosen only when
        /// the open data type is Swing, and every other type gets the general history window.
        /// </summary>
        public void OnClickOpenHistoryLeftButton() {

            PeopleMag.Instance.SetPeople1();
            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing) {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.ZOOM, true, true);
            } else {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
            }
        }

        /// <summary>
        /// Same as the left button, but calls SetPeople2 before the window opens.
        /// </summary>
        public void OnClickOpenHistoryRightButton() {
            PeopleMag.Instance.SetPeople2();
            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing) {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, SHOW_EFFECT.ZOOM, true, true);
            } else {
                ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
            }
        }

        /// <summary>
        /// Hover enter and exit only set isHover, which UpdateDrag and UpdatePinch check before
        /// they forward anything.
        /// </summary>
        public void OnHoverOverCameraArea() {
            isHover = true;
        }

        public void OnHoverOutCameraArea() {
            isHover = false;
        }

        public void OnDragOverCameraArea() {
            print("OnDragOverCameraArea");
        }
        /// <summary>
        /// Leaving the area while dragging clears isMove, so no further deltas reach CameraMag
        /// until a new drag starts.
        /// </summary>
        public void OnDragOutCameraArea() {
            isMove = false;
            print("OnDragOutCameraArea");
        }

        public void OnPressCameraArea() {
        }

        public void OnReleaseCameraArea() {
        }

        /// <summary>
        /// Accepts a drag only when the dragged object is a direct child of one of the two camera
        /// areas, and only with exactly one touch or the left mouse button held. A two-finger start
        /// leaves isMove unchanged.
        /// </summary>
        public void OnDragStart(GameObject go) {
            if (go.transform.parent.gameObject == CameraArea_01.gameObject ||
                go.transform.parent.gameObject == CameraArea_02.gameObject) {
                if (Input.touchCount == 1 || Input.GetMouseButton(0)) {
                    isMove = true;
                }
            }
        }

        /// <summary>
        /// The zero delta is sent before isMove is cleared, so it still passes UpdateDrag's gate
        /// whenever hover and the mouse button are also active.
        /// </summary>
        public void OnDragEnd(GameObject go) {
            UpdateDrag(Vector2.zero);
            if (go.transform.parent.gameObject == CameraArea_01.gameObject ||
                go.transform.parent.gameObject == CameraArea_02.gameObject) {
                isMove = false;
            }

        }

        /// <summary>
        /// The parameter hides the field of the same name. The mouse-button test also covers a
        /// single touch when Unity's touch-to-mouse simulation is on, and a second finger blocks
        /// the drag so pinch and drag do not both move the camera.
        /// </summary>
        void UpdateDrag(Vector2 DragDelVector) {
            if (!isMove || !isHover) {
                return;
            }
            if (Input.GetMouseButton(0) && Input.touchCount != 2) {
                CameraMag.Instance.UpdateDrag(DragDelVector);
            }
        }

        /// <summary>
        /// Scroll and two-finger pinch both pass here, but gestuerMove only calls this when there
        /// are no touches, so in practice it serves the mouse wheel.
        /// </summary>
        void UpdatePinch(float pinch) {
            if (!isHover) {
                return;
            }
            if (Input.touchCount == 2 || Input.mouseScrollDelta != Vector2.zero) {
                CameraMag.Instance.UpdatePinch(pinch);
            }
        }

        /// <summary>
        /// Touch pinch path. It is gated by isMove rather than isHover, so a pinch only zooms while
        /// a drag on the area is active.
        /// </summary>
        void UpdatePinchMove(float pinch) {
            if (!isMove) {
                return;
            }
            if (Input.touchCount == 2 || Input.mouseScrollDelta != Vector2.zero) {
                CameraMag.Instance.UpdatePinch(pinch);
            }
        }

        /// <summary>
        /// The drag flag of the pointer event sets isMove on every call. When the pointer is not
        /// dragging, the delta is zeroed and UpdateDrag returns early because isMove is false.
        /// </summary>
        public void OnDragTest(BaseEventData eventData) {
            var ped = eventData as PointerEventData;
            if (ped.dragging) {
                isMove = true;
            } else {
                isMove = false;
            }

            if (isMove) {
                DragDelVector = ((PointerEventData)eventData).delta;
            } else {
                DragDelVector = Vector2.zero;
            }
            UpdateDrag(DragDelVector);

        }

        /// <summary>
        /// Touch positions from the last frame in which either finger moved. gestuerMove compares
        /// the next pair against them.
        /// </summary>
        Vector2 oldPosition1 = Vector2.zero;
        Vector2 oldPosition2 = Vector2.zero;
        /// <summary>
        /// With two or more touches, only the first two are read, and only on frames where one of
        /// them moved. Spreading sends 0.8 and closing sends -0.08, so zooming in steps ten times
        /// faster than zooming out. With no touches the scroll wheel is read. A single touch does
        /// nothing here.
        /// </summary>
        public void gestuerMove() {

            if (Input.touchCount >= 1) {
                if (Input.touchCount >= 2) {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
                        Vector2 tempPosition1 = Input.GetTouch(0).position;
                        Vector2 tempPosition2 = Input.GetTouch(1).position;
                        if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2)) {
                            UpdatePinchMove(0.8f);

                        }
                        else {
                            UpdatePinchMove(-0.08f);

                        }
                        oldPosition1 = tempPosition1;
                        oldPosition2 = tempPosition2;
                    }
                }
            }
            else {
                // Value of the Input Manager axis; it is zero on frames without scrolling.
                // UpdatePinch also checks mouseScrollDelta before forwarding.
                float pinch = Input.GetAxis("Mouse ScrollWheel");
                UpdatePinch(pinch);
            }
        }

        /// <summary>
        /// Compares the Euclidean distance between the two touches before and after. For example,
        /// old points (0,0),(3,4) give 5 and new points (0,0),(6,8) give 10, so it returns true.
        /// The test is strictly less-than, so an unchanged distance counts as closing.
        /// </summary>
        bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2) {
            //函数传入上一次触摸两点的位置，与本次触摸两点的位置计算出用户的手势  
            float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
            float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
            if (leng1 < leng2) {
                //放大手势  
                return true;
            }
            else {
                //缩小手势  
                return false;
            }
        }

        /// <summary>
        /// Only acts when the first entry of G_PeopleList is still Recording. It then clears people
        /// with false and informs the user either through the swing-missed window or through a
        /// prompt, depending on isShowSwingMissedWnd. It finishes in a single step.
        /// </summary>
        IEnumerator OnSwingWaitEnd(object o) {
            if (PeopleMag.Instance.G_PeopleList[0].playerState == PlayerState.Recording) {
                PeopleMag.Instance.Clear(false);
                if (MainUIContext.Instance.isShowSwingMissedWnd) {
                    ApplicationUI.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, SHOW_EFFECT.ZOOM, true, true);
                }
                else {
                    PromptManager.Instance.ShowPrompt(5015);
                }

            }

            yield break;
        }

        /// <summary>
        /// Passing false fades the image's renderer alpha to zero at once (zero duration, ignoring
        /// time scale). Passing true sets an opaque dark color of 31, 35, 44 out of 255. A null
        /// image is ignored.
        /// </summary>
        public void SetPeopleCameraBg(Image _sprite, bool isfalg) {
            if (_sprite != null) {
                if (!isfalg) {
                    _sprite.CrossFadeAlpha(0f, 0f, true);
                }
                else {
                    _sprite.color = new Color(31f / 255f, 35f / 255f, 44f / 255f);
                }
            }
        }
        /// <summary>
        /// Acts only on the Swing page with Swing data open. StartRecord shows the mask and the
        /// three listed end states hide it, while any other PlayTimePoint leaves it as it is.
        /// </summary>
        public void OnClickPlayBtn(People p, PlayTimePoint type) {
            if (MainUIContext.Instance.currentPage == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing) {
                if (type == PlayTimePoint.StartRecord) {
                    PeopleMaskerImage.gameObject.SetActive(true);
                } else if (type == PlayTimePoint.RecordSuccess) {
                    PeopleMaskerImage.gameObject.SetActive(false);
                } else if (type == PlayTimePoint.RecordFail) {
                    PeopleMaskerImage.gameObject.SetActive(false);
                } else if (type == PlayTimePoint.None) {
                    PeopleMaskerImage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The event's person must be the main one, but the state that is checked is read from
        /// G_PeopleList[0], not from the argument. The clear button is disabled while that state is
        /// Recording.
        /// </summary>
        void OnPeopleStateChange(People _pople) {
            if (_pople != null && _pople.IsMain && MainUIContext.Instance.currentPage == PageType.Swing) {
                PlayerState hitvalue = PeopleMag.Instance.G_PeopleList[0].playerState;
                PlayerState lastHitvalue = PeopleMag.Instance.G_PeopleList[0].playerLastState;
                setClearBtnStateGray(hitvalue == PlayerState.Recording);
            }
        }
        /// <summary>
        /// Looks up children by fixed names under common and 6Axis. Both the Image and Text
        /// components must exist at those paths, or the lookups throw. Restoring puts the common
        /// parts back to their skin colors and the 6Axis parts to plain white, then makes the
        /// button clickable again.
        /// </summary>
        private void setClearBtnStateGray(bool isTrue) {
            if (isTrue) {
                leftClearButton.transform.FindChild("common").FindChild("Text").FindChild("Image").gameObject.GetComponent<Image>().color = Color.gray;
                leftClearButton.transform.FindChild("common").FindChild("Text").gameObject.GetComponent<Text>().color = Color.gray;
                leftClearButton.transform.FindChild("6Axis").FindChild("Image").gameObject.GetComponent<Image>().color = Color.gray;
                leftClearButton.transform.FindChild("6Axis").FindChild("Text").gameObject.GetComponent<Text>().color = Color.gray;
                leftClearButton.gameObject.GetComponent<Button>().interactable = false;
            }
            else {
                leftClearButton.transform.FindChild("common").FindChild("Text").FindChild("Image").gameObject.GetComponent<Client.Skin.UISkinColor>().SetColor();
                leftClearButton.transform.FindChild("common").FindChild("Text").gameObject.GetComponent<Client.Skin.UISkinColor>().SetColor();
                leftClearButton.transform.FindChild("6Axis").FindChild("Text").gameObject.GetComponent<Text>().color = Color.white;
                leftClearButton.transform.FindChild("6Axis").FindChild("Image").gameObject.GetComponent<Image>().color = Color.white;
                leftClearButton.gameObject.GetComponent<Button>().interactable = true;
            }
        }
        /// <summary>
        /// Used for training data only: the clear button is disabled while PlayerTrainState is Play
        /// and enabled otherwise.
        /// </summary>
        private void OnTrainStateChange() {
            if (MainUIContext.Instance.currentPage == PageType.Swing) {
                if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train) {
                    setClearBtnStateGray(MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play);
                }
            }
        }

        /// <summary>
        /// Resizes the area first, then sets the camera zoom for Swing and Review. Invoke finds
        /// CalculateCameraRectByImage by its string name and runs it 0.1 seconds later, reading the
        /// image positions at that time. Renaming that method would silently stop the call.
        /// </summary>
        void OnLayoutChange() {

            changeLayout();
            if (MainUIContext.Instance.currentPage == PageType.Swing ||
                MainUIContext.Instance.currentPage == PageType.Review) {
                if (RightUIContext.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_2) {
                    CameraMag.Instance.setCamera1ZoomOut();
                    Invoke("CalculateCameraRectByImage", 0.1f);
                }
                else if (RightUIContext.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_1) {
                    CameraMag.Instance.setCamera1ZoomIn();
                    Invoke("CalculateCameraRectByImage", 0.1f);
                }
            } else {
                // Pages other than Swing and Review, Compare among them, use the two-view camera
                // mode.
                CameraMag.Instance.Double();
            }

            // On Review and Compare, clears the label of any side whose person has no hit record.
            // For the main person on Review it also moves the tip title back up.
            if (MainUIContext.Instance.currentPage == PageType.Review ||
                MainUIContext.Instance.currentPage == PageType.Compare) {
                foreach (People _people in PeopleMag.Instance.G_PeopleList) {
                    if (_people.IsMain && _people.CurrentHitConfigData == null) {
                        SetLabelText(leftLabel, string.Empty);
                        if (MainUIContext.Instance.currentPage == PageType.Review) {
                            LefthandTipTitle.anchoredPosition = new Vector2(0, -5);
                        }
                    }
                    if (!_people.IsMain && _people.CurrentHitConfigData == null) {
                        SetLabelText(rightLabel, string.Empty);
                    }
                }
            }
            // The hand-view images are shown only when the body display type is Hand.
            if ((MainUIContext.Instance.currentPage == PageType.Compare ||
                MainUIContext.Instance.currentPage == PageType.Swing ||
                MainUIContext.Instance.currentPage == PageType.Review)) {
                ThreeHandUIIsShow(CameraMag.Instance.ShowBodyType == ShowBodyEnum.Hand);
            }
        }

        /// <summary>
        /// The field is set before the coroutine starts, so the new coroutine sees this state on
        /// its first check. Older coroutines still waiting also see it and can finish. Each event
        /// starts a new coroutine.
        /// </summary>
        void OnShowModeChange(RIGHTUIMOVESTATE state) {
            currentMoveState = state;
            StartCoroutine(changeShowMode(state));
        }

        void OnUserDataChange(People _people) {

        }
        /// <summary>
        /// Builds a two- or three-line label from the person's hit record: name and time for Blank
        /// data, otherwise name, club and time, joined with CRLF. If there is no record, an empty
        /// label is written to that person's side. On the Swing page, RefreshUerLabel then
        /// overwrites the left label.
        /// </summary>
        void OnHitConfigDataChange(People _people) {
            PageType currentPageType = MainUIContext.Instance.currentPage;
            if (_people != null) {
                if (currentPageType == PageType.Compare ||
                     currentPageType == PageType.Review ||
                     currentPageType == PageType.Swing) {
                    string _lable = string.Empty;

                    if (_people.CurrentHitConfigData != null) {
                        // The time is formatted as year/month/day and 24-hour time with seconds.
                        string strTime = _people.CurrentHitConfigData.time.ToString("yyyy/MM/dd HH:mm:ss");
                        var info = _people.CurrentHitConfigData.userInfo;
                        string name = info.userBaseInfo.getCurrentLanguageShowName();
                        string clubName = _people.CurrentHitConfigData.userInfo.bagInfo.GetCurrentClubName();
                        if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Blank) {
                            _lable = string.Format("{0}\r\n{1}", name, strTime); ;
                        } else {
                            _lable = string.Format("{0}\r\n{1}\r\n{2}", name, clubName, strTime);
                        }
                        LefthandTipTitle.anchoredPosition = new Vector2(0, -90);
                    }

                    if (_people.IsMain) {
                        SetLabelText(leftLabel, _lable);
                    } else {
                        SetLabelText(rightLabel, _lable);
                    }
                }
            }
            if (currentPageType == PageType.Swing) {
                RefreshUerLabel();
            }
        }

        /// <summary>
        /// Compare and Review only. A test config record takes priority and is handed to
        /// OnUserTestDataChange. Otherwise the temporary sort object's date string is parsed with
        /// Convert.ToDateTime, which throws on unparsable text, and shown to the day. With neither
        /// object present, the label is unchanged.
        /// </summary>
        void OnTestTempObjectChange(People _people) {
            PageType currentPageType = MainUIContext.Instance.currentPage;
            if (_people != null) {
                if (currentPageType == PageType.Compare || currentPageType == PageType.Review) {
                    string _lable = string.Empty;
                    if (_people.CurrentTestConfigData != null) {
                        OnUserTestDataChange(_people);
                    } else if (_people.testSortTempObject != null) {
                        var temp = _people.testSortTempObject;
                        System.DateTime time = System.Convert.ToDateTime(temp.date);
                        _lable = string.Format("{0}\r\n{1}", temp.username, time.ToString("yyyy/MM/dd"));
                        if (_people.IsMain) {
                            SetLabelText(leftLabel, _lable);
                        } else {
                            SetLabelText(rightLabel, _lable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the label from the test config record. The name becomes the NoPlayer text when
        /// the record's user has the same sync version id as the current user. On Swing with
        /// Screens data the left label is always used. On Compare or Review with Screens data, the
        /// side follows IsMain.
        /// </summary>
        void OnUserTestDataChange(People _people) {
            PageType currentPageType = MainUIContext.Instance.currentPage;
            if (_people != null) {
                if (currentPageType == PageType.Compare ||
                    currentPageType == PageType.Review ||
                    currentPageType == PageType.Swing) {
                    string _lable = string.Empty;
                    string titleName = string.Empty;
                    string name = string.Empty;
                    string strTime = string.Empty;
                    if (_people.CurrentTestConfigData != null) {
                        strTime = _people.CurrentTestConfigData.time.ToString("yyyy/MM/dd HH:mm:ss");
                        var info = _people.CurrentTestConfigData.userInfo;
                        name = info.userBaseInfo.getCurrentLanguageShowName();
                        if (info.syncVersion.id == DataManager.Instance.CurrentUser.syncVersion.id) {
                            name = Client.Language.LocalLanguage.instance.GetValue("SwingPage.Center.NoPlayer", "Error Language!");
                        }
                        int id = _people.CurrentTestConfigData.testID;
                        MT_Data_TestConfig _testConfig = TableManager.Instance.TableTestConfig.GetElement(id);
                        titleName = _testConfig.GetLocalizedTestConfigTitle();

                        if (currentPageType == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                            _lable = string.Format("{0}\r\n{1}", name, titleName);
                            SetLabelText(leftLabel, _lable);
                        }
                        else if (currentPageType == PageType.Compare || currentPageType == PageType.Review) {
                            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                                _lable = string.Format("{0}\r\n{1}\r\n{2}", name, titleName, strTime);
                                if (_people.IsMain) {
                                    SetLabelText(leftLabel, _lable);
                                } else {
                                    SetLabelText(rightLabel, _lable);
                                }
                            }
                        }
                    } else {
                        // Without a test record, the raw date string of the temporary sort object
                        // is used as it is, without parsing. The label stays empty if that object
                        // is also null.
                        if (_people.testSortTempObject != null) {
                            var temp = _people.testSortTempObject;
                            _lable = string.Format("{0}\r\n{1}", temp.username, temp.date);
                        }
                        if (currentPageType == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                            RefreshUerLabel();
                        } else if (currentPageType == PageType.Review || currentPageType == PageType.Compare) {
                            if (_people.IsMain) {
                                SetLabelText(leftLabel, _lable);
                            } else {
                                SetLabelText(rightLabel, _lable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always hides the recording mask. On Review and Compare, a missing person counts the same
        /// as a person without a hit record, and both clear that side's label.
        /// </summary>
        void OnOpenTypeChange() {
            PeopleMaskerImage.gameObject.SetActive(false);
            if (MainUIContext.Instance.currentPage == PageType.Swing) {
                RefreshUerLabel();
            }
            else if (MainUIContext.Instance.currentPage == PageType.Review ||
                     MainUIContext.Instance.currentPage == PageType.Compare) {
                if (PeopleMag.Instance.FirstPeople == null ||
                    PeopleMag.Instance.FirstPeople.CurrentHitConfigData == null) {
                    SetLabelText(leftLabel, string.Empty);
                }
                if (PeopleMag.Instance.SecondPeople == null ||
                    PeopleMag.Instance.SecondPeople.CurrentHitConfigData == null) {
                    SetLabelText(rightLabel, string.Empty);
                }
            }
        }
        void OnSenserAxisModeChange() {
            RefreshLeftClearButton(SenserManager.Instance.currentSenserAxisMode);
        }

        /// <summary>
        /// Does nothing while the button is inactive. Nine-axis mode shows the common child and
        /// six-axis mode shows the 6Axis child. Any other mode leaves both as they are. Missing
        /// children are skipped.
        /// </summary>
        private void RefreshLeftClearButton(EnmSenserAxisMode mode) {
            if (leftClearButton.gameObject.activeSelf) {
                if (mode == EnmSenserAxisMode.Nine) {
                    Transform tranCommon = leftClearButton.transform.FindChild("common");
                    Transform tran6Axis = leftClearButton.transform.FindChild("6Axis");
                    if (tranCommon != null) {
                        tranCommon.gameObject.SetActive(true);
                    }
                    if (tran6Axis != null) {
                        tran6Axis.gameObject.SetActive(false);
                    }
                } else if (mode == EnmSenserAxisMode.Six) {
                    Transform tranCommon = leftClearButton.transform.FindChild("common");
                    if (tranCommon != null) {
                        tranCommon.gameObject.SetActive(false);
                    }
                    Transform tran6Axis = leftClearButton.transform.FindChild("6Axis");
                    if (tran6Axis != null) {
                        tran6Axis.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// The coroutine body has no yield before its final yield break, so all of it runs inside
        /// this StartCoroutine call.
        /// </summary>
        public void RefreshUI() {
            StartCoroutine(RefreshUI_impl());
        }

        IEnumerator RefreshUI_impl() {
            PageType _pageType = MainUIContext.Instance.currentPage;

            // Pages not listed here leave the UI unchanged. Each listed page ends with
            // changeLayout, so layouts 2 and 3 replace the size set earlier in that case with the
            // wide preset.
            switch (_pageType) {
                case PageType.Swing:

                    CameraArea_02.gameObject.SetActive(false);
                    CameraArea_01.gameObject.SetActive(true);

                    SetAnchor(CameraAreaParent, centerRect);

                    leftLabel.gameObject.SetActive(true);
                    stepUI.SetOffsetVis(false);
                    LeftOpenButton.gameObject.SetActive(false);
                    // This runs before the button is activated on the next line. Because
                    // RefreshLeftClearButton skips inactive buttons, its child toggles apply only
                    // if the button was already active.
                    RefreshLeftClearButton(SenserManager.Instance.currentSenserAxisMode);
                    leftClearButton.gameObject.SetActive(true);
                    RefreshUerLabel();//起手的时候查询用户名字是否要显示
                    changeLayout();
                    break;
                case PageType.Review:
                    CameraArea_02.gameObject.SetActive(false);
                    CameraArea_01.gameObject.SetActive(true);

                    SetAnchor(CameraAreaParent, centerRect);

                    leftLabel.gameObject.SetActive(true);
                    stepUI.SetOffsetVis(false);
                    LeftOpenButton.gameObject.SetActive(true);
                    leftClearButton.gameObject.SetActive(false);
                    changeLayout();
                    break;
                // Only Compare shows both camera areas and the right-side label and buttons.
                case PageType.Compare:
                    CameraArea_02.gameObject.SetActive(true);
                    CameraArea_01.gameObject.SetActive(true);

                    SetAnchor(CameraAreaParent, centerWideRect);

                    leftLabel.gameObject.SetActive(true);
                    rightLabel.gameObject.SetActive(true);
                    stepUI.SetOffsetVis(false);
                    LeftOpenButton.gameObject.SetActive(true);
                    leftClearButton.gameObject.SetActive(false);
                    RightOpenButton.gameObject.SetActive(true);
                    rightClearButton.gameObject.SetActive(false);
                    changeLayout();
                    break;
            }
            yield break;
        }

        /// <summary>
        /// Null or inactive labels are skipped. Text sent while a label is hidden is dropped, not
        /// stored for later.
        /// </summary>
        void SetLabelText(Text lable, string name) {
            if (lable != null) {
                if (lable.gameObject.activeSelf) {
                    lable.text = name;
                }
            }
        }

        void SetSwingLeftLabel(People _people) {
            PageType currentPageType = MainUIContext.Instance.currentPage;
            if (_people != null && _people.CurrentSwingUserInfo != null && currentPageType == PageType.Swing) {
                string name = string.Empty;
                string firstName = _people.CurrentSwingUserInfo.userBaseInfo.email;
                string clubName = _people.CurrentSwingUserInfo.bagInfo.GetCurrentClubName();

                if (_people.IsMain) {
                }
            } else {
                SetLabelText(leftLabel, string.Empty);
            }
        }

        /// <summary>
        /// Writes the vector to sizeDelta. A null transform is ignored.
        /// </summary>
        void SetAnchor(RectTransform rectTrans, Vector2 rect) {
            if (rectTrans != null) {
                rectTrans.sizeDelta = rect;
            }
        }

        IEnumerator SetAnchor_Width(RectTransform rectTrans, float widthDelta, float duringTime) {
            float rectTransWidth = rectTrans.rect.width;
            float width = widthDelta / duringTime;
            while (rectTransWidth - rectTrans.rect.width < widthDelta) {
                rectTransWidth -= width;
                yield return null;
            }
        }

        public void Dragover() {
        }
        public void DragOut() {
        }
        /// <summary>
        /// The club change handler routes here as well, because in Swing mode the label includes
        /// the current club name.
        /// </summary>
        public void OnCurrentApplyUserChange() {
            RefreshUerLabel();
        }

        /// <summary>
        /// With no matching user, or a Coach or Demo user, the label shows the localized NoPlayer
        /// text. Swing data adds the club name on a second line. Blank and Train show only the
        /// name. Screens adds the title of PeopleMag.CurrentPeolpe's test when one exists. Any
        /// other data type leaves the label unchanged.
        /// </summary>
        void RefreshUerLabel() {
            string currentUserID = UserContext.Instance.CurrentApplyUserID;
            var currentUser = DataManager.Instance.usersData.GetUserInfoByID(currentUserID);
            if (currentUser == null) {
                SetLabelText(leftLabel, Client.Language.LocalLanguage.instance.GetValue("SwingPage.Center.NoPlayer", "Error Language!"));
                return;
            }
            if (currentUser.userBaseInfo.userType == UserType.Coach || currentUser.userBaseInfo.userType == UserType.Demo) {
                SetLabelText(leftLabel, Client.Language.LocalLanguage.instance.GetValue("SwingPage.Center.NoPlayer", "Error Language!"));
                return;
            }
            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing) {
                SetLabelText(leftLabel, currentUser.userBaseInfo.getCurrentLanguageShowName() + "\r\n" + currentUser.bagInfo.GetCurrentClubName());
            } else if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Blank ||
                       MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train) {
                SetLabelText(leftLabel, currentUser.userBaseInfo.getCurrentLanguageShowName());
            } else if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens) {
                if (PeopleMag.CurrentPeolpe.CurrentTestConfigData == null) {
                    SetLabelText(leftLabel, currentUser.userBaseInfo.getCurrentLanguageShowName());
                } else {
                    int id = PeopleMag.CurrentPeolpe.CurrentTestConfigData.testID;
                    MT_Data_TestConfig _testConfig = TableManager.Instance.TableTestConfig.GetElement(id);
                    string titleName = _testConfig.GetLocalizedTestConfigTitle();
                    SetLabelText(leftLabel, currentUser.userBaseInfo.getCurrentLanguageShowName() + "\r\n" + titleName);
                }
            }
        }

        /// <summary>
        /// In six-axis mode on the Swing page, the clear and sensor restart are delayed by a 1.5
        /// second timer while a countdown window starting at 3 is shown. The timer and the
        /// countdown are independent, and the countdown only closes its own window. In every other
        /// case, person 1 is cleared at once.
        /// </summary>
        public void OnClickClearPeople1() {
            if (SenserManager.Instance.currentSenserAxisMode == EnmSenserAxisMode.Six && MainUIContext.Instance.currentPage == PageType.Swing) {
                TimeCallManager.GetInstance().addTimeCall(1.5f,  OnRestAxisWaitEnd, null);
                var countDown= ApplicationUI.Instance.openWindowObject<CountdownUI>(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true, false);
                countDown.StartCountDown(3, CountdownOver);
            } else {
                PeopleMag.Instance.ClearPeople1(false);
            }
        }

        void CountdownOver()
        {
            ApplicationUI.Instance.closeWindowObject(WINDOWOBJECT_TYPE.COUNTDOWN, SHOW_EFFECT.NONE, true);
        }

        /// <summary>
        /// Runs once, when the timer fires. It clears person 1 first, then restarts the sensors in
        /// whatever axis mode is current at that moment.
        /// </summary>
        IEnumerator OnRestAxisWaitEnd(object o) {
            Debug.LogError("启动采集 OnRestAxisWaitEnd");
            PeopleMag.Instance.ClearPeople1(false);
            SenserManager.Instance.StartSensors(SenserManager.Instance.currentSenserAxisMode);
            yield break;
        }

        public void OnClickClearPeople2() {
            PeopleMag.Instance.ClearPeople2();
        }
        public void OnSelectClubChange() {
            OnCurrentApplyUserChange();
        }

        /// <summary>
        /// Each call creates a new object named with a Time.time suffix, so repeated calls get
        /// different names. It copies the list references and the RadarDataShow signal and button
        /// into the RadarMonitor. It is placed under this component's parent, making it a sibling
        /// rather than a child.
        /// </summary>
        public void AddRadarGameObject() {
            string name = "RadarMonoitor" + Time.time;

            var go = new GameObject(name);
            var r = go.AddComponent<RadarMonitor>();
            r.ReviewList = ReviewList;
            r.CompareList = CompareList;
            r.TestIndexSignal = ReviewList.gameObject.GetComponent<RadarDataShow>().TestIndexSignal;
            r.testRadar = ReviewList.gameObject.GetComponent<RadarDataShow>().TestRadarButon;

            r.gameObject.transform.SetParent(transform.parent);
        }

        /// <summary>
        /// The canvas is looked up by the name Unity gives an instantiated prefab, only on the
        /// first call. If no object has that name, GetComponent is called on null and throws. The
        /// four results are always passed in the same image order.
        /// </summary>
        private void CalculateCameraRectByImage() {
            if (canvas == null) {
                canvas = GameObject.Find("MainRootUI(Clone)").GetComponent<Canvas>();
            }

            CameraMag.Instance.CalculateHandSchemaCameraRect(new Vector4[] { 
                leftImage.CalculateImageWorldPosRation(canvas), 
                rightTopImage.CalculateImageWorldPosRation(canvas), 
                rightCenterImage.CalculateImageWorldPosRation(canvas), 
                rightBottomImage.CalculateImageWorldPosRation(canvas) });
        }

        /// <summary>
        /// Layout 1 and NONE use the full preset, and layouts 2 and 3 use the narrower one. Any
        /// other value leaves the size as it is.
        /// </summary>
        public void changeLayout() {
            RIGHTLAYOUTENUM rightUILayout = RightUIContext.Instance.currentLayout;

            switch (rightUILayout) {
                case RIGHTLAYOUTENUM.NONE:
                    SetAnchor(CameraAreaParent, centerRect);
                    break;
                case RIGHTLAYOUTENUM.LAYOUT_1:
                    SetAnchor(CameraAreaParent, centerRect);
                    break;
                case RIGHTLAYOUTENUM.LAYOUT_2:
                    SetAnchor(CameraAreaParent, centerWideRect);
                    break;
                case RIGHTLAYOUTENUM.LAYOUT_3:
                    SetAnchor(CameraAreaParent, centerWideRect);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resizes the camera area after the right panel changes show mode. Each wait loop tests
        /// the latest move state received by OnShowModeChange on every 0.1 second tick. While it
        /// waits, the EXTEND/LAYOUT_1 and MINI branches
        /// recompute the hand camera rects on each tick.
        /// </summary>
        public IEnumerator changeShowMode(RIGHTUIMOVESTATE state) {
            // Show mode and layout are read once, at the start. Later changes do not redirect a
            // coroutine that is already waiting.
            RIGHTSHOWMODE _rightShowMode = RightUIContext.Instance.currentShowMode;
            RIGHTLAYOUTENUM _rightLayoutEnum = RightUIContext.Instance.currentLayout;

            switch (_rightShowMode) {
                case RIGHTSHOWMODE.NONE:
                    break;
                case RIGHTSHOWMODE.EXTEND:
                    if (_rightLayoutEnum == RIGHTLAYOUTENUM.LAYOUT_1) {
                        // This waits until the latest move state equals END. Only after that are
                        // the anchor and camera mode applied.
                        while (currentMoveState != RIGHTUIMOVESTATE.END) {
                            yield return new WaitForSeconds(0.1f);
                            CalculateCameraRectByImage();
                        }

                        SetAnchor(CameraAreaParent, centerRect);
                        if (MainUIContext.Instance._currentPage == PageType.Review ||
                             MainUIContext.Instance._currentPage == PageType.Swing) {
                            CameraMag.Instance.Simple();
                        } else if (MainUIContext.Instance._currentPage == PageType.Compare) {
                            CameraMag.Instance.Double();
                        }
                    } else if (_rightLayoutEnum == RIGHTLAYOUTENUM.LAYOUT_2) {
                        // Layout 2 waits for END the same way as layout 1, but does not recompute
                        // hand rects while waiting. Layouts other than 1 and 2 do nothing in
                        // EXTEND mode.
                        while (currentMoveState != RIGHTUIMOVESTATE.END) {
                            yield return new WaitForSeconds(0.1f);
                        }

                        SetAnchor(CameraAreaParent, centerWideRect);
                        if (MainUIContext.Instance._currentPage == PageType.Review ||
                            MainUIContext.Instance._currentPage == PageType.Swing) {
                            CameraMag.Instance.SimpleSmall();
                        } else if (MainUIContext.Instance._currentPage == PageType.Compare) {
                            CameraMag.Instance.Double();
                        }
                    }
                    break;
                case RIGHTSHOWMODE.MINI:
                    // Only a START event starts MINI handling. Since OnShowModeChange has just
                    // stored START, the loop below usually exits at once, so the small size and
                    // camera mode apply without a rect recalculation.
                    if (state != RIGHTUIMOVESTATE.START) {
                        yield break;
                    }
                    while (currentMoveState != RIGHTUIMOVESTATE.START) {
                        yield return new WaitForSeconds(0.1f);
                        CalculateCameraRectByImage();
                    }
                    SetAnchor(CameraAreaParent, centerMinRect);
                    if (MainUIContext.Instance._currentPage == PageType.Review ||
                        MainUIContext.Instance._currentPage == PageType.Swing) {
                        CameraMag.Instance.Simple();
                    } else if (MainUIContext.Instance._currentPage == PageType.Compare) {
                        CameraMag.Instance.Double();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// AllBody hides the hand images. Hand shows them and recomputes the camera rects 0.1
        /// seconds later. Other body types leave the UI as it is.
        /// </summary>
        public void OnPlayModelChange() {
            if (CameraMag.Instance.ShowBodyType == ShowBodyEnum.AllBody) {
                ThreeHandUIIsShow(false);
            } else if (CameraMag.Instance.ShowBodyType == ShowBodyEnum.Hand) {
                Invoke("CalculateCameraRectByImage", 0.1f);
                ThreeHandUIIsShow(true);
            }
        }

        /// <summary>
        /// Toggles the left, right-bottom and right-center images. The left label is reparented
        /// either way and then given the same anchored position, so that position is relative to
        /// whichever parent it now has.
        /// </summary>
        private void ThreeHandUIIsShow(bool isShow) {
            leftImage.gameObject.SetActive(isShow);
            rightBottomImage.gameObject.SetActive(isShow);
            rightCenterImage.gameObject.SetActive(isShow);
            if (isShow) {
                leftLabel.transform.SetParent(leftImage.transform);
                leftLabel.rectTransform.anchoredPosition = new Vector2(10, -46);
            } else {
                leftLabel.transform.SetParent(CameraArea_01.gameObject.transform);
                leftLabel.rectTransform.anchoredPosition = new Vector2(10, -46);
            }
        }
    }

}
