/*
 * Drives up to six scene cameras from one singleton. It picks which cameras render for whole-body
 * or hand display, sets their viewport rects to match the current page and right-panel layout,
 * colours their backgrounds from the skin setting, and passes drag and pinch input to the
 * WowCamera controllers of cameras 1 and 2. The cameraMode and ShowBodyType setters broadcast
 * Messenger events only when the value really changes. Start subscribes OnPlayModelChange to the
 * body-type event, so setting ShowBodyType re-lays out the cameras. Start must run before any
 * method that uses camera1Ctrl or camera2Ctrl, because both are null until then. Hand-view rects
 * come from handSchemaCameraRect, which CalculateHandSchemaCameraRect supplies.
 */
using UnityEngine;
using Client.Utils;
using ICSharpCode.SharpZipLib.Tar;
using Client;
using System;
using Client.Skin;
using zalroVex;
using zalroVex.UI.Pad;
using zalroVex.UI;

/// <summary>
/// Other classes reach this object through CameraMag.Instance, and its own event handlers call back
/// through Instance as well.
/// </summary>
public class CameraMag : MonoSingleton<CameraMag>
{
    /// <summary>
    /// Broadcast by the cameraMode setter after a real change, with DONT_REQUIRE_LISTENER so the
    /// broadcast still goes out when nobody has subscribed.
    /// </summary>
    public const string M_EVT_CAMERA_CURRENT_MODE_CHANGED = "m_evt_camera_current_mode_change";
    /// <summary>
    /// Broadcast by the ShowBodyType setter. Start subscribes OnPlayModelChange to this name, so a
    /// body-type change triggers that handler.
    /// </summary>
    public const string M_EVT_SHOWBODY_CURRENT_MODE_CHANGED = "m_evt_showbody_current_mode_change";

    #region GameObject
    [SerializeField]
    private Camera camera1;     //μ•žλ―Έλ¦¬λ³΄κΈ°μ— μ“°μ΄λŠ” μΉ΄λ©”λΌ 

    /// <summary>
    /// Assigned in Start from camera1's WowCamera component, so it stays null until Start has run.
    /// </summary>
    WowCamera camera1Ctrl;

    [SerializeField]
    private Camera camera2;    //λ¦¬λ·°ν˜Ήμ€ λ‘κ°œν™”λ©΄ λΉ„κµν• λ• μ“°λŠ” 2λ²μΉ΄λ©”λΌ

    /// <summary>
    /// Filled in Start the same way from camera2. UpdateDrag, UpdatePinch and the distance methods
    /// drive it together with camera1Ctrl.
    /// </summary>
    WowCamera camera2Ctrl;

    /// <summary>
    /// In hand mode this camera's RenderLine is handed to PeopleShowMag, and Start places it 1.9
    /// units up, pitched 90 degrees.
    /// </summary>
    [SerializeField]
    private Camera camera3;    //μ†λ Ήκµκµλ• μ°νΉμΈ΅λ©΄ν™”λ©΄ λ³΄μ—¬μ£Όλ” μΉ΄λ©”λΌ

    /// <summary>
    /// Start places it 1.5 units up, and it takes rect index 1. ShowLeadHand never enables or
    /// disables it; only Simple_TestHand_Temp turns it off.
    /// </summary>
    [SerializeField]
    private Camera camera4;    //μ†λ Ήκµκµλ• μ λ©΄ν™”λ©΄μ„ λ³΄μ—¬μ£Όλ” μΉ΄λ©”λΌ

    /// <summary>
    /// Turned on and off together with camera3 and camera6 by ShowLeadHand, and it takes rect index
    /// 2.
    /// </summary>
    [SerializeField]
    private Camera camera5;    //μ†λ Ήκµκµλ• μ”μ•½ν™”λ©΄μ„ λ³΄μ—¬μ£Όλ” μΉ΄λ©”λΌ

    /// <summary>
    /// Takes rect index 3 and, like camera5, sits 1.6 units up.
    /// </summary>
    [SerializeField]
    private Camera camera6;    //μ†λ Ήκµκµλ• μ”μ•½ν™”λ©΄μ„ λ³΄μ—¬μ£Όλ” μΉ΄λ©”λΌ


    #endregion

    #region Camera2D Pos

    /// <summary>
    /// All Rect fields are normalized viewport rects (x, y, width, height as fractions of the
    /// screen, measured from the bottom-left corner).
    /// </summary>
    private Rect simpleRect = new Rect(0, 0.3f, 1, 0.78f);          //μ•λ―Έλ¦¬λ³΄κΈ°
    private Rect simpleZoomRect = new Rect(0, 0f, 1, 0.78f);          //μ•λ―Έλ¦¬λ³΄κΈ°

    /// <summary>
    /// Used for camera1 outside MINI mode. A negative x shifts the view left: on a 1920 px wide
    /// screen it starts at about -38 px and is 1632 px wide.
    /// </summary>
    private Rect reviewRect = new Rect(-0.02f, 0, 0.85f, 1); //λ¦¬λ·°
    /// <summary>
    /// The MINI-mode rect: it starts at x 0.098 and is a full width wide, so its right edge is at
    /// 1.098.
    /// </summary>
    private Rect reviewZoomRect = new Rect(0.098f, 0, 1f, 1);       //λ¦¬λ·°
    private Rect reviewSamllRect = new Rect(0f, 0f, 0.7f, 1);       //λ¦¬λ·°

    /// <summary>
    /// The two compare rects stack vertically. Camera2 spans y 0.094 to 0.524, camera1 spans 0.5145
    /// to 0.9445, so they overlap by 0.0095.
    /// </summary>
    private Rect doubleCamera1Rect = new Rect(0, 0.5145f, 0.7f, 0.43f);    //λ‘κ°μ λΉ„κµν™”λ©΄ 1λ²μΉ΄λ©”λΌ
    private Rect doubleCamera2Rect = new Rect(0, 0.094f, 0.7f, 0.43f);    //λ‘κ°μ λΉ„κµν™”λ©΄ 2λ²μΉ΄λ©”λΌ

    /// <summary>
    /// MINI-mode compare rects: the same heights, shifted right by 0.098 and widened to 0.92.
    /// </summary>
    private Rect doubleMaxCamera1Rect = new Rect(0.098f, 0.5145f, 0.92f, 0.43f);    //λ‘κ°μ λΉ„κµν™”λ©΄ 1λ²μΉ΄λ©”λΌ
    private Rect doubleMaxCamera2Rect = new Rect(0.098f, 0.094f, 0.92f, 0.43f);    //λ‘κ°μ λΉ„κµν™”λ©΄ 2λ²μΉ΄λ©”λΌ

    /// <summary>
    /// Used by Test outside MINI mode, and assigned by Settings. Its top edge is at 0.09 + 1 =
    /// 1.09.
    /// </summary>
    private Rect testRect = new Rect(0, 0.09f, 0.85f, 1f);         //μ”μ•½ν™”λ©΄
    private Rect testZoomRect = new Rect(0, 0f, 1, 1);             //μ”μ•½ν™”λ©΄

    /// <summary>
    /// Each Vector4 packs a rect as (x, y, z = width, w = height). Until
    /// CalculateHandSchemaCameraRect replaces it, all four entries are zero, which gives zero-size
    /// rects. Any array with fewer than four entries makes the indexers below throw.
    /// </summary>
    private Vector4[] handSchemaCameraRect = new Vector4[4];//μ†λ Ήκµκµλ• 4λ·° camera vector4κ°’

    private ShowBodyEnum _showBodyType = ShowBodyEnum.AllBody;

    #endregion

    /// <summary>
    /// λ‘μ™•μ„Έμ°λ” μ θ°μ΄ν• μƒ‰μƒ 
    /// </summary>
    private Color darkColor = new Color(31 / 255f, 34 / 255f, 43 / 255f, 5 / 255f);

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1. SetCameraSkin uses this colour for
    /// every skin except Normal.
    /// </summary>
    private Color lightColor = new Color(147 / 255f, 147 / 255f, 147 / 255f);

    /// <summary>
    /// SetCameraOutRangeAlert is the only place that applies this colour, and only to camera1.
    /// </summary>
    private Color alertColor = new Color(255f / 255f, 255f / 255f, 73 / 255f);
    public Camera Camera1
    {
        get { return camera1; }
    }
    public Camera Camera2
    {
        get { return camera2; }
    }

    /// <summary>
    /// Returns null before Start has assigned the controller.
    /// </summary>
    public WowCamera Camera1Ctrl { 
        get { return camera1Ctrl; }
    }

    public WowCamera Camera2Ctrl
    {
        get { return camera2Ctrl; }
    }

    private CameraMode _cameraMode;

    public CameraMode cameraMode
    {
        get
        {
            return _cameraMode;
        }
        // The equality check keeps repeated assignments of the same mode from re-broadcasting the
        // change event.
        set {
            if (_cameraMode == value)
            {
                return;
            }

            _cameraMode = value;
            Messenger.Broadcast(M_EVT_CAMERA_CURRENT_MODE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    public ShowBodyEnum ShowBodyType
    {
        get { return _showBodyType; }
        // Setting a new value leads to OnPlayModelChange through the subscription made in Start.
        // Assigning the current value again does nothing.
        set
        {   
            if(_showBodyType == value)
            {
                return;
            }
             _showBodyType = value;
            Messenger.Broadcast(M_EVT_SHOWBODY_CURRENT_MODE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    // Use this for initialization
    void Start()
    {
        //μΉ΄λ©”λΌ λ°°κ²½μƒ‰μ„ λ³€κ²½ν•©λ‹λ‹¤
        SetCameraSkin(camera1);
        // Each camera goes through the same null-checked skin routine, so an unassigned serialized
        // camera is skipped rather than faulting here.
        SetCameraSkin(camera2);
        SetCameraSkin(camera3);
        SetCameraSkin(camera4);
        SetCameraSkin(camera5);
        SetCameraSkin(camera6);
       //εΊθ‚‰ζ¨¡εΌζ‘η…§ζ³•
        camera3.transform.localPosition = new Vector3(0f, 1.9f, 0);
        // Positions and angles are local to the parent. A 90-degree pitch with no yaw or roll aims
        // the camera straight down along the parent's vertical axis.
        camera3.transform.localEulerAngles = new Vector3(90f, 0f, 0f);

       //ζι’ζ¨‘εΌζ‘η…§ζ³•
        camera4.transform.localPosition = new Vector3(0f, 1.5f, 0);
        camera4.transform.localEulerAngles = new Vector3(90f, 0f, 0f);

    //概要概ι’ζ¨‘εΌθ§ζ΅Ήζ³
    camera5.transform.localPosition = new Vector3(0f, 1.6f, 0);
        camera5.transform.localEulerAngles = new Vector3(90f, 0f, 0f);


    //空ι—΄ζ¨‘εΌθ§ζ΅Ήζ³
    camera6.transform.localPosition = new Vector3(0f, 1.6f, 0);
        camera6.transform.localEulerAngles = new Vector3(90f, 0f, 0f);

        // Both controllers are cached only here, after the skins are applied. Drag, pinch, view
        // and distance calls depend on this having run.
        camera1Ctrl = camera1.GetComponent<WowCamera>();
        camera2Ctrl = camera2.GetComponent<WowCamera>();

        // Every subscription here has a matching RemoveListener in OnDestroy with the same event
        // name and handler. A change to one list needs the same change in the other.
        Client.Utils.Messenger<People>.AddListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
        Client.Utils.Messenger.AddListener("m_ui_evt_senserui_state_changed", OnSenserUIChange);
        Client.Utils.Messenger.AddListener("m_evt_skincolor_changed", OnSkinSettingChange);
        //添ε δΈ»η•Œι’ζ©ει’ιε
        Client.Utils.Messenger.AddListener(CameraMag.M_EVT_SHOWBODY_CURRENT_MODE_CHANGED, OnPlayModelChange);
        Client.Utils.Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
    }

    /// <summary>
    /// Undoes each Start subscription so Messenger does not call handlers on a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Client.Utils.Messenger<People>.RemoveListener("m_evt_people_current_playerstate_change", OnPlayerStateChange);
        Client.Utils.Messenger.RemoveListener("m_ui_evt_senserui_state_changed", OnSenserUIChange);
        Client.Utils.Messenger.RemoveListener("m_evt_skincolor_changed", OnSkinSettingChange);
        //移除δΈ»η•Œι’ζ©ει’ιε
        Client.Utils.Messenger.RemoveListener(CameraMag.M_EVT_SHOWBODY_CURRENT_MODE_CHANGED, OnPlayModelChange);
        Client.Utils.Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
    }

    /// <summary>
    /// Reapplies the skin to all six cameras, so a skin change also clears the alert colour from
    /// camera1.
    /// </summary>
    public void OnSkinSettingChange()
    {
        SetCameraSkin(camera1);
        SetCameraSkin(camera2);
        SetCameraSkin(camera3);
        SetCameraSkin(camera4);
        SetCameraSkin(camera5);
        SetCameraSkin(camera6);
    }

    /// <summary>
    /// Only camera1 can carry the alert colour, so only camera1 is reset when the training state
    /// changes.
    /// </summary>
    public void OnTrainStateChange()
    {
        SetCameraSkin(camera1);
    }

    public void SetCameraOutRangeAlert()
    {
        // The alert colour is kept only while the train state is Play and TrainActionView reports
        // out of range. Every other combination falls back to the skin colour.
        if (MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play)
        {
            if(TrainActionView.isOutRange)
            {
                if (camera1.backgroundColor != alertColor)
                {
                    camera1.backgroundColor = alertColor;
                }
            }
            else
            {
                SetCameraSkin(camera1);
            }

        }
        else
        {
            SetCameraSkin(camera1);
        }
    }

    /// <summary>
    /// Acts only on the Swing page for the main person. Open data type Swing leads to Simple and
    /// Screens leads to Test; any other type leaves the rects unchanged.
    /// </summary>
    void OnPlayerStateChange(People _people)
    {
        PageType pageType = MainUIContext.Instance.currentPage;
        PlayerState playerState = _people.playerState;
        if (pageType == PageType.Swing && _people.IsMain)
        {
            if (playerState == PlayerState.Recording)
            {
                CameraMag.Instance.PlayerRecordingView(true);
            }
            else
            {
                CameraMag.Instance.PlayerRecordingView(true);
            }

            if (pageType == PageType.Swing &&
                MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                CameraMag.Instance.Simple();
            }
            else if (pageType == PageType.Swing &&
                MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens)
            {
                CameraMag.Instance.Test();
            }
        }
    }

    /// <summary>
    /// The sensor UI state is read but not branched on. On the Swing page any sensor UI change
    /// simply re-runs Simple.
    /// </summary>
    void OnSenserUIChange()
    {
        SenserShowState showState = SenserContext.Instance.SenserUIState;
        if (MainUIContext.Instance.currentPage == PageType.Swing)
        {
            CameraMag.Instance.Simple();
        }
    }

    /// <summary>
    /// εˆ‡ζη«‹δ½“ζ θ―†ι’ε’
    /// </summary>
    public void OnPlayModelChange()
    {
        // For AllBody, BodyView first restores camera1 (and camera2 on Compare), then the rect
        // follows the page, and line slot 0 is drawn by camera1. For Hand, slot 0 moves to
        // camera3. Any other enum value changes nothing.
        if (_showBodyType == ShowBodyEnum.AllBody)
        {
            BodyView();
            if ( MainUIContext.Instance.currentPage == PageType.Review || MainUIContext.Instance.currentPage == PageType.Swing)
            {
                if (MainUIContext.Instance.CurrentOpenDataType ==  OpenDataType.Swing || MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens)
                {
                    SimpleLayout();
                }
            }
            else if(MainUIContext.Instance.currentPage == PageType.Compare)
            {
                Double();
            }

            PeopleShowMag.Instance.SetRenderLine(0, camera1.gameObject.GetComponent<RenderLine>());
        }
        else if(_showBodyType == ShowBodyEnum.Hand)
        {
            HandView();
            PeopleShowMag.Instance.SetRenderLine(0, camera3.gameObject.GetComponent<RenderLine>());
        }
    }

    /// <summary>
    /// η›ΈζεŸΊζ“θ™•ηε Ήζ“ζ»‘ειι«¡ε’
    /// </summary>
    public void UpdateDrag(Vector2 dragDelVector)
    {
        // Both controllers get the same delta, so the two compare views rotate in step even while
        // camera2 is disabled.
        camera1Ctrl.UpdateDrag(dragDelVector);
        camera2Ctrl.UpdateDrag(dragDelVector);
    }


    /// <summary>
    /// η›ΈζεŸΊζ“θ™•ηε Ήζ“η¸―θ¨ι«¡ε’
    /// </summary>
    /// <param name="pinch"></param>
    public void UpdatePinch(float pinch) {
        camera1Ctrl.UpdatePinch(pinch);
        camera2Ctrl.UpdatePinch(pinch);

        // camera3's WowCamera is looked up on every pinch rather than cached.
        camera3.gameObject.GetComponent<WowCamera>().UpdatePinch(pinch);
    }

    /// <summary>
    /// η°΅δ»ζ΅η·ζ¨ΆεΌιιζ“ζ»‘ιι«¡ι’ε’
    /// </summary>
    public void Simple()
    {
        // In Hand mode only the ShowLeadHand toggle happens. In AllBody mode camera2's object
        // stays active with rendering off, and camera1 gets reviewZoomRect in MINI mode and
        // reviewRect in any other show mode.
        ShowLeadHand(ShowBodyType == ShowBodyEnum.Hand);
        if (ShowBodyType == ShowBodyEnum.AllBody)
        {
            camera2.gameObject.SetActive(true);
            camera2.enabled = false;
            camera1.gameObject.SetActive(true);
            camera1.enabled = true;

            if (RightUIContext.Instance.currentShowMode != RIGHTSHOWMODE.MINI)
            {
                camera1.rect = reviewRect;
            }
            else
            {
                camera1.rect = reviewZoomRect;
            }
        }
    }

    //12-10 add
    public void Simple_TestHand_Temp()
    {
        // Here rect index 0 goes to camera1, while SetHandModelViewType gives index 0 to camera3.
        camera1.enabled = true;
        camera2.enabled = false;
        camera3.enabled = false;
        camera4.enabled = false;
        camera5.enabled = true;
        camera6.enabled = true;
        camera1.rect = new Rect(handSchemaCameraRect[0].x, handSchemaCameraRect[0].y, handSchemaCameraRect[0].z, handSchemaCameraRect[0].w);
        camera4.rect = new Rect(handSchemaCameraRect[1].x, handSchemaCameraRect[1].y, handSchemaCameraRect[1].z, handSchemaCameraRect[1].w);
        camera5.rect = new Rect(handSchemaCameraRect[2].x, handSchemaCameraRect[2].y, handSchemaCameraRect[2].z, handSchemaCameraRect[2].w);
        camera6.rect = new Rect(handSchemaCameraRect[3].x, handSchemaCameraRect[3].y, handSchemaCameraRect[3].z, handSchemaCameraRect[3].w);

        //12-11 add
        try
        {
        // If G_PeopleList holds fewer than two people, the second index throws and the empty catch
        // absorbs it, so the first person may be refreshed and the second skipped.
        PeopleMag.Instance.G_PeopleList[0].RefeashLeadHand();
        PeopleMag.Instance.G_PeopleList[1].RefeashLeadHand();
    }
    catch (Exception)
        {
        }
    }
    
    //camera1ζ”Ύε€§η¼©ε°
    public void setCamera1ZoomOut()
    {
        // Width 0.7 matches reviewSamllRect, and x 0 means no left offset.
        camera1.rect = new Rect(0, 0, 0.7f, 1);
        //στapι­ζ­Ήθ―‰η½δΉι․Ύζ··ιε―ζκε³ιηΉ
        camera1Ctrl.setCameraZoomIn();
    }

    public void setCamera1ZoomIn()
    {
        // Width 0.85 matches reviewRect, but x is 0 rather than -0.02.
        camera1.rect = new Rect(0, 0, 0.85f, 1);
        //στapι­ζ­Ήθ―‰θηιON
        camera1Ctrl.setCameraZoomIn();
    }

    /// <summary>
    /// Unlike Simple, only EXTEND and MINI are handled. Any other show mode leaves camera1's rect
    /// unchanged, in either layout.
    /// </summary>
    public void SimpleLayout()
    {
        ShowLeadHand(ShowBodyType == ShowBodyEnum.Hand);
        if (ShowBodyType == ShowBodyEnum.AllBody)
        {
            camera2.gameObject.SetActive(true);
            camera2.enabled = false;
            camera1.gameObject.SetActive(true);
            camera1.enabled = true;

            if (RightUIContext.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_1)
            {
                if(RightUIContext.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
                {
                    camera1.rect = reviewRect;
                }
                else if (RightUIContext.Instance.currentShowMode== RIGHTSHOWMODE.MINI)
                {
                    camera1.rect = reviewZoomRect;
                }
                
            }
            else if (RightUIContext.Instance.currentLayout == RIGHTLAYOUTENUM.LAYOUT_2)
            {

                //160906ζ·»ε¢η¼©ζ”Ύζ¨ΆεΌδΈ‹okζ°΄ε―ζ§εΊ
                if (RightUIContext.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
                {
                    camera1.rect = reviewSamllRect;
                }
                else if (RightUIContext.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
                {
                    camera1.rect = reviewZoomRect;
                }
            }
        }
    }

    /// <summary>
    /// Applies the LAYOUT_2 branch of SimpleLayout no matter which layout is current.
    /// </summary>
    public void SimpleSmall()
    {
        ShowLeadHand(ShowBodyType == ShowBodyEnum.Hand);
        if (ShowBodyType == ShowBodyEnum.AllBody)
        {
            camera2.gameObject.SetActive(true);
            camera2.enabled = false;
            camera1.gameObject.SetActive(true);
            camera1.enabled = true;

            if (RightUIContext.Instance.currentShowMode == RIGHTSHOWMODE.EXTEND)
            {
                camera1.rect = reviewSamllRect;
            }
            else if (RightUIContext.Instance.currentShowMode == RIGHTSHOWMODE.MINI)
            {
                camera1.rect = reviewZoomRect;
            }
        }
    }

    /// <summary>
    /// εŒη”»ι’ε’η«‹θθ§εΊ¦
    /// </summary>
    public void Double()
    {
        // Enables both cameras without checking ShowBodyType, stacks them top and bottom, and then
        // resets their zoom distance through CameraSynchronization.
        camera2.gameObject.SetActive(true);
        camera2.enabled = true;
        camera1.gameObject.SetActive(true);
        camera1.enabled = true;
        if (RightUIContext.Instance.currentShowMode != RIGHTSHOWMODE.MINI)
        {
            camera1.rect = doubleCamera1Rect;
            camera2.rect = doubleCamera2Rect;
        }
        else
        {
            camera1.rect = doubleMaxCamera1Rect;
            camera2.rect = doubleMaxCamera2Rect;
        }

        CameraSynchronization();
    }

    /// <summary>
    /// η¤Ίη¹Ήζ¨΅εΌθ§ζ΅ΉεΊ¦
    /// </summary>
    public void Test()
    {
        // Turns camera2's rendering off without touching its GameObject's active state.
        camera2.enabled = false;
        camera1.gameObject.SetActive(true);
        camera1.enabled = true;


        if (RightUIContext.Instance.currentShowMode != RIGHTSHOWMODE.MINI)
        {
            camera1.rect = testRect;
        }
        else
        {
        
            camera1.rect = testZoomRect;
        }

        CameraSynchronization();
    }

    /// <summary>
    /// The given array becomes the stored array and is applied to cameras 3 to 6 at once, even if
    /// hand mode is not showing.
    /// </summary>
    public void CalculateHandSchemaCameraRect(Vector4[] four)
    {
        handSchemaCameraRect = four;
        SetHandModelViewType();
    }


    /// <summary>
    /// θ¨­ε£Ήι’ε’ζ΅ΉεΊ¦
    /// </summary>
    public void Settings()
    {
        // Both cameras stop rendering, and camera1's rect is set to testRect for whenever it is
        // enabled again.
        camera2.enabled = false;
        camera1.enabled = false;
        camera1.rect = testRect;
    }

    /// <summary>
    /// ε­¦ηι’ε’θ§ζ΅ΉεΊ¦
    /// </summary>
    public void Students()
    {
        camera2.enabled = false;
        camera1.enabled = false;
    }

    /// <summary>
    /// θζθ§ζ΅ΉεΊ¦
    /// </summary>
    public void TopView()
    {
        // Assigning ShowBodyType first may trigger the body-type relayout. The controller call
        // runs only if that WowCamera component is enabled, and the final sync snaps both cameras
        // to 3.5 because the type is now AllBody.
        ShowBodyType = ShowBodyEnum.AllBody;
        cameraMode = CameraMode.OverHead;
        if (camera1Ctrl.enabled)
        {
            camera1Ctrl.TopView();
        }
        CameraSynchronization();
    }

    /// <summary>
    /// ζ­£ι’ θ§ζ΅ΉεΊ¦
    /// </summary>
    public void FronView()
    {
        // Same order as TopView, with the FaceOn mode and the controller's FontView.
        ShowBodyType = ShowBodyEnum.AllBody;
        cameraMode = CameraMode.FaceOn;
        if (camera1Ctrl.enabled)
        {
            camera1Ctrl.FontView();
        }

        CameraSynchronization();
    }


    /// <summary>
    /// ι’ηΊΏθ§ζ΅ΉεΊ¦
    /// </summary>
    public void DTLView() {
        // Same order as TopView, with the DownLine mode and the controller's DTLView.
        ShowBodyType = ShowBodyEnum.AllBody;
        cameraMode = CameraMode.DownLine;
        if (camera1Ctrl.enabled)
        {
            camera1Ctrl.DTLView();
        }

        CameraSynchronization();
    }

    /// <summary>
    /// θ‚‰ηœ‹ζ¨‘ε’η«‹ι’θ§ζ΅ΉεΊ¦
    /// </summary>
    public void HandView()
    {
        ShowLeadHand(true);
    }

    /// <summary>
    /// θ‚‰ηœ‹ζ¨‘ε’η«‹ι’θ§ζ΅ΉεΊ¦
    /// </summary>
    public void BodyView()
    {
        ShowLeadHand(false);
    }

    /// <summary>
    /// εœ¨ιΆε½•δΉ‹εε’εˆ‡ζη«‹δ½“ζ θ―†ζΆεη«‹ι’ζ΅ΉεΊ¦ε’ε·¦ε³θ§ζ΅ΉεΊ¦
    /// </summary>
    /// <param name="isfalg"></param>
    public void PlayerRecordingView(bool isfalg) {
        // Toggles only camera1's rendering and leaves its rect and every other camera alone.
        camera1.enabled = isfalg;
    }

    /// <summary>
    ///άHϋf
    /// </summary>
    public void CameraSynchronization()
    {
        // In Hand mode only camera1's desired distance changes, to 1.0, and its current distance
        // is left alone. In AllBody mode both controllers get 3.5 for both desired and current
        // distance.
        if (ShowBodyType == ShowBodyEnum.Hand)
        {
            Camera1Ctrl.DesiredDistance = 1.0f;
        }
        else
        {
            Camera1Ctrl.DesiredDistance = 3.5f;
            Camera1Ctrl.CurrentDistance = 3.5f;
            Camera2Ctrl.DesiredDistance = 3.5f;
            Camera2Ctrl.CurrentDistance = 3.5f;
        }
    }

    public void SetCameraDistance(float distance)
    {
        // Unlike CameraSynchronization, this ignores ShowBodyType and always drives both
        // controllers. There is no range check on distance.
        Camera1Ctrl.DesiredDistance = distance;
        Camera1Ctrl.CurrentDistance = distance;

        Camera2Ctrl.DesiredDistance = distance;
        Camera2Ctrl.CurrentDistance = distance;
    }

    #region HandModel

    /// <summary>
    /// ε†³ε¼­θ‚‰ωεœ‹ζ¨‘εΌιηζ¨΅εΌι’ε’
    /// </summary>
    /// <param name="falg"></param>
    public void ShowLeadHand(bool falg)
    {
        // Camera1 always takes the opposite of the flag. Camera2 follows only on the Compare page
        // and otherwise keeps its state, and camera4 is never toggled here.
        camera1.enabled = !falg;
        if (MainUIContext.Instance.currentPage == PageType.Compare)
        {
            camera2.enabled = !falg;
        }
        camera3.enabled = falg;
        camera5.enabled = falg;
        camera6.enabled = falg;
        if (falg)//12-10 add
        {
            SetHandModelViewType();
            //12-11 add
            try
            {
                PeopleMag.Instance.G_PeopleList[0].RefeashLeadHand();
                PeopleMag.Instance.G_PeopleList[1].RefeashLeadHand();
            }
            catch (Exception)
            {
            }
        }
    }

    private void SetHandModelViewType()
    {
        // Index 0 maps to camera3, 1 to camera4, 2 to camera5 and 3 to camera6. For example, (0,
        // 0.5, 0.5, 0.5) gives the top-left quarter of the screen.
        camera3.rect = new Rect(handSchemaCameraRect[0].x, handSchemaCameraRect[0].y, handSchemaCameraRect[0].z, handSchemaCameraRect[0].w);
        camera4.rect = new Rect(handSchemaCameraRect[1].x, handSchemaCameraRect[1].y, handSchemaCameraRect[1].z, handSchemaCameraRect[1].w);
        camera5.rect = new Rect(handSchemaCameraRect[2].x, handSchemaCameraRect[2].y, handSchemaCameraRect[2].z, handSchemaCameraRect[2].w);
        camera6.rect = new Rect(handSchemaCameraRect[3].x, handSchemaCameraRect[3].y, handSchemaCameraRect[3].z, handSchemaCameraRect[3].w);
    }
    #endregion

    #region Skin Color

    /// <summary>
    /// ηΌιι’θ²
    /// </summary>
    /// <param name="_camera"></param>
    private void SetCameraSkin(Camera _camera)
    {
        // The null check skips unassigned cameras. Normal skin gets darkColor and every other skin
        // gets lightColor, with an assignment only when the colour differs. An exception raised
        // while reading SkinManager is caught and leaves the colour unchanged.
        if (_camera != null)
        {
            try
            {
                //θ·εεδΈP
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    if (_camera.backgroundColor != darkColor)
                    {
                        _camera.backgroundColor = darkColor;
                    }
                }
                else
                {
                    if (_camera.backgroundColor != lightColor)
                    {
                        _camera.backgroundColor = lightColor;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
}
