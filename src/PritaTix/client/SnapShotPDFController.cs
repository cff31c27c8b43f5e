/*
 * Drives the report editor that opens after swing snapshots are taken, and passes the finished
 * page set to PDFGenerate. SnapShotEnd must run first: it stores the hit data, indexes the
 * snapshot PNGs into the static picPath table, builds the left page list through Initialize and
 * opens the Swing page. The page list, the page being viewed and each page's comment live in
 * LeftpageList, while the checked pages persist between sessions as a ten-character binary string
 * saved in PlayerPrefs. StartGeneratePDF saves comments and check states, asks before writing over
 * an existing file and starts generation, whose callback flags the hit and closes the window. The
 * static helpers turn measured values and reference ranges into rich-text strings for the PDF
 * pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Client.Language;
using Client.Utils;
using ALROVO;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
    /// <summary>
    /// PDF左侧每页激活状态
    /// </summary>
    public class SnapShotPDFController : MonoBehaviour
    {
        /// <summary>
        /// Shown while snapshots or the PDF are being produced. SnapShotStart, SnapShotEnd and the
        /// generation paths always switch it opposite to editPdfContent.
        /// </summary>
        public GameObject ProgressUI;
        /// <summary>
        /// Taken from this object in Start when not assigned; StartGeneratePDF and the overwrite
        /// callback hand the actual PDF build to it.
        /// </summary>
        public PDFGenerate pdfGenerate;
        /// <summary>
        /// Set by SnapShotEnd; Initialize, StartGeneratePDF and the callbacks all read it, so none
        /// of them may run before a snapshot has ended.
        /// </summary>
        HitConfigData configData;
        /// <summary>
        /// Read in Initialize for the two supported radar types; a null result keeps the RadarData
        /// page out of the list, and setPageContent hands it to pageItems[1].
        /// </summary>
        RadarRealData radarData;
        //编辑pdf显示区域的父容器
        [SerializeField]
        Image editPdfContent;
        [SerializeField]
        Image editPdfContent_Top;
        /// <summary>
        /// Left column; ReLayoutEditPdfContent sets its width from the layout parameters.
        /// </summary>
        [SerializeField]
        Image editPdfContent_Left;
        /// <summary>
        /// Centre column, also resized by ReLayoutEditPdfContent.
        /// </summary>
        [SerializeField]
        Image editPdfContent_Center;

        //内容布局参数
        [SerializeField]
        Vector3 editPdfContent_Layout_parameters = new Vector3(0.10f, 0.2f, 0.8f);
        /// <summary>
        /// 每页的内容
        /// </summary>
        [SerializeField]
        PDFPageContent[] pageItems = new PDFPageContent[6];
        /// <summary>
        /// Template cloned by applayForLeftItemResource when the pool of left list items is empty.
        /// </summary>
        [SerializeField]
        GameObject ItemPrefab;
        /// <summary>
        /// Parent of the left page list; Initialize pools its active children and refills it in
        /// LeftpageList order.
        /// </summary>
        [SerializeField]
        RectTransform ScrollViewContent;
        /// <summary>
        /// Holds only the comment of the page being viewed; its text is moved into LeftpageList on
        /// page switches and before generation.
        /// </summary>
        [SerializeField]
        InputField commentInputField;
        /// <summary>
        /// Its sprite is replaced in Initialize to match the configured radar type.
        /// </summary>
        [SerializeField]
        Image radarPageRadarIcon;
        [SerializeField]
        Text pageTitle;



        [SerializeField]
        Text playerName;
        [SerializeField]
        Text clubName;
        /// <summary>
        /// Computed in ReLayoutEditPdfContent; the left list content is sized three units narrower
        /// than this.
        /// </summary>
        public float LeftWidth;
        public float CenterWidth;
        /// <summary>
        /// Forced active in Start even though this window then hides itself.
        /// </summary>
        public PDFGraph pdfGraph;
        [SerializeField]
        Text existFileFolder;


        /// <summary>
        /// Kept in step with the per-page checkboxes through SetValueNotCallBack, so changing it
        /// here never fires its own handlers.
        /// </summary>
        public EToggleB selectAllPageToggle;



        /// <summary>
        /// key为缩略图的路径，value为截图的路径
        /// </summary>
        Dictionary<string, string> pictureThresholdValueDic = new Dictionary<string, string>();
        //左边滚动列表的2个按钮
        [SerializeField]
        Text LeftSelectAllButtonText;
        [SerializeField]
        Text CreatReportBtnTxt;


        /// <summary>
        /// Built in Initialize as a PDF path on the user's desktop; StartGeneratePDF checks it for
        /// an existing or open file.
        /// </summary>
        string pDFSavePath = string.Empty;
        /// <summary>
        /// Rebuilt in Initialize; its insertion order sets the order of the left list, and each
        /// entry carries the page's toggles and comment between page switches.
        /// </summary>
        public Dictionary<CreatePDFPageEnum, LeftPageItem> LeftpageList = new Dictionary<CreatePDFPageEnum, LeftPageItem>();
        /// <summary>
        /// 左侧点击切换页码
        /// </summary>
        public CreatePDFPageEnum CurrentPageNum;
        /// <summary>
        /// 最终生成pdf时的左侧列表checkbox状态
        /// </summary>
        public StringBuilder PDFLeftPageCheckStateSequence = new StringBuilder();

        /// <summary>
        /// Activates pdfGraph, hides this window until it is opened, wires the comment field and
        /// restores the saved page check states.
        /// </summary>
        private void Start() {
            if (!pdfGraph.gameObject.activeInHierarchy) {
                pdfGraph.gameObject.SetActive(true);
            }
            if (pdfGenerate == null) {
                pdfGenerate = this.gameObject.GetComponent<PDFGenerate>();
            }
            // Deactivating does not end this method, so the listeners and saved states below are
            // still set up.
            this.gameObject.SetActive(false);

            // Selecting the field opens the on-screen keyboard; every edit passes through the line
            // limit check.
            EventTriggerListener.Get(commentInputField.gameObject).onSelect = SelectInput;
            commentInputField.onValueChanged.AddListener(commentInputFieldonValueChanged);

            // -1 means nothing was saved yet, which checks all ten pages.
            int pdfPageCheckState = PlayerPrefs.GetInt("PdfPageCheckState", -1);
            if (pdfPageCheckState == -1) {
                PDFLeftPageCheckStateSequence.Append('1', 10);
            }
            else {
                // The saved int is written back as binary digits. A value whose first page was
                // unchecked loses that leading zero, for example 511 becomes nine digits, and the
                // length check below then resets every page to checked; 1023 gives ten '1's and is
                // kept.
                PDFLeftPageCheckStateSequence.Append(Convert.ToString(pdfPageCheckState, 2));
            }
            // Initialize indexes this string by each CreatePDFPageEnum's numeric value, so it must
            // hold exactly ten characters.
            if (PDFLeftPageCheckStateSequence.Length != 10) {
                PDFLeftPageCheckStateSequence.Remove(0, PDFLeftPageCheckStateSequence.Length);
                PDFLeftPageCheckStateSequence.Append('1', 10);
            }
        }

        private void Update() {
        }

		/// <summary>
		/// Static; every slot is cleared each time a snapshot folder is read, so only the current
		/// report's paths remain.
		/// </summary>
		public static string[] picPath = new string[32];

        /// <summary>
        /// 获取每页左侧标题（语言包中）
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string getTitle(CreatePDFPageEnum type) {
            string title = "";
            // The key is built from the enum name, so Swing looks up
            // zalroVex.ReportPdf.PageTitle_Swing; the fallback text comes back when the key is
            // missing.
            title = LocalLanguage.instance.GetValue("zalroVex.ReportPdf.PageTitle_" + type.ToString(), "Error Language!");
            return title;
        }
        /// <summary>
        /// 内容区域布局
        /// </summary>
        [ContextMenu("ReLayoutEditPdfContent")]
        void ReLayoutEditPdfContent() {
            // Only the y and z layout parameters are read: the left column gets y times the
            // content width and the centre z times it, so a 1000-unit area with the defaults gives
            // 200 and 800. The result depends on the content rect already being laid out; the
            // method can also be run from the inspector context menu.
            Vector2 contentSize = editPdfContent.rectTransform.rect.size;
            LeftWidth = contentSize.x * editPdfContent_Layout_parameters.y;
            CenterWidth = contentSize.x * editPdfContent_Layout_parameters.z;

            editPdfContent_Left.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LeftWidth);

            editPdfContent_Center.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CenterWidth);
        }
        /// <summary>
        /// Needs configData from SnapShotEnd. Builds the page list, loads saved comments, refills
        /// the left list from the pool, restores checkbox states and builds the default PDF path.
        /// </summary>
        void Initialize(EnumModelType modelType) {
            LeftpageList.Clear();
            LeftpageList.Add(CreatePDFPageEnum.Swing, new LeftPageItem(CreatePDFPageEnum.Swing));
            LeftpageList.Add(CreatePDFPageEnum.Position_at_Address, new LeftPageItem(CreatePDFPageEnum.Position_at_Address));
            LeftpageList.Add(CreatePDFPageEnum.Position_at_Top, new LeftPageItem(CreatePDFPageEnum.Position_at_Top));
            LeftpageList.Add(CreatePDFPageEnum.Position_at_Impact, new LeftPageItem(CreatePDFPageEnum.Position_at_Impact));
            LeftpageList.Add(CreatePDFPageEnum.Lead_Wrist_Set_Angle, new LeftPageItem(CreatePDFPageEnum.Lead_Wrist_Set_Angle));
            LeftpageList.Add(CreatePDFPageEnum.Lead_Arm_Adduction_Angle, new LeftPageItem(CreatePDFPageEnum.Lead_Arm_Adduction_Angle));
            LeftpageList.Add(CreatePDFPageEnum.Kinematic_Sequence, new LeftPageItem(CreatePDFPageEnum.Kinematic_Sequence));
            // The pelvis balance page is added only for the full body model, so its key may be
            // absent from LeftpageList.
            if (modelType == EnumModelType.FullBody) {
                //添加balance页面
                LeftpageList.Add(CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift, new LeftPageItem(CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift));
            }
            // Added after the optional balance page, so the list follows this Add order rather
            // than the enum values.
            LeftpageList.Add(CreatePDFPageEnum.Downswing_Phase, new LeftPageItem(CreatePDFPageEnum.Downswing_Phase));


            // Static, so every sway, thrust and lift formatter below scales by it: 2.54 when
            // metric units are configured, 1 otherwise.
            CurrentTurnOverRate = Base.It.ConfigData.isMetricUnit ? 2.54f : 1f;
            //到挥杆数据
            if ((configData.radarType == RadarType.FilghtScope || configData.radarType == RadarType.TrackMan)) {
                // The radar page appears only for FilghtScope or TrackMan, and only when reading
                // their data returns something.
                radarData = DataManager.Instance.ReadFlightScopeData(configData);
                if (radarData != null) {
                    LeftpageList.Add(CreatePDFPageEnum.RadarData, new LeftPageItem(CreatePDFPageEnum.RadarData));
                }
                //设置左侧图标
                if (configData.radarType == RadarType.FilghtScope) {
                    // Icons come from Resources; the sprite covers the whole texture with its
                    // pivot at the lower left corner.
                    Texture2D tex = (Texture2D)UnityEngine.Resources.Load("Pad/UI/PDFImage/FlightScope_03");
                    radarPageRadarIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                }
                else {
                    Texture2D tex = (Texture2D)UnityEngine.Resources.Load("Pad/UI/PDFImage/trackman_03");
                    radarPageRadarIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                }


            }

            // Runs before the list is filled because the LeftWidth it computes sizes the list
            // content further down.
            ReLayoutEditPdfContent();

            //读取之前pdf填的comment
            foreach (var item in LeftpageList) {
                // Comments saved with an earlier report are keyed by page title; pages with no
                // stored entry keep their current comment.
                if (configData != null && configData.PDFCommentList != null && configData.PDFCommentList.ContainsKey(item.Value.title)) {
                    item.Value.comment = configData.PDFCommentList[item.Value.title];
                }
            }

            //清空左侧列表原有元素
            int index = 0;
            // Active children go back to the pool, inactive ones are already in it, so items are
            // reused across calls instead of destroyed.
            foreach (Transform t in ScrollViewContent.transform) {
                if (t.gameObject.activeInHierarchy) {
                    giveBackLeftItemResouces(t.gameObject);
                }
            }

            bool isAllChecked = true;
            //更新左侧列表信息
            foreach (var item in LeftpageList) {
                // Each entry takes a pooled or new item, and SetSiblingIndex with the running
                // index makes the visual order match LeftpageList.
                GameObject go = applayForLeftItemResource();
                go.transform.SetParent(ScrollViewContent.transform);
                go.SetActive(true);

                go.transform.localScale = Vector3.one;
                go.transform.SetSiblingIndex(index);
                item.Value.tog = go.GetComponent<EToggleB>();
                item.Value.tog.TogName = item.Value.title;
                // pageNum and the check state index both use the enum's numeric value, which must
                // stay below ten to fit the saved sequence.
                item.Value.pageNum = (int)item.Key;
                item.Value.imgBg = go.GetComponent<Image>();
                item.Value.togCheck = go.GetComponent<EToggleB>().childEToggle;
                // Set without callbacks so OnClickCheckSiglePage does not run during setup;
                // isAllChecked stays true only if every listed page is '1'.
                item.Value.togCheck.SetValueNotCallBack(this.PDFLeftPageCheckStateSequence[(int)item.Key] == '1');
                if (this.PDFLeftPageCheckStateSequence[(int)item.Key] == '0') {
                    isAllChecked = false;
                }

                // Pooled items still carry listeners from earlier rounds, so these are cleared
                // before the handler is added to avoid duplicate calls.
                item.Value.togCheck.onValueChanged.RemoveAllListeners();
                item.Value.togCheck.onValueChanged.AddListener(OnClickCheckSiglePage);

                // tog marks the page being viewed; all are switched off here and only Swing is
                // switched back on below.
                item.Value.tog.SetValueNotCallBack(false);
                // OnClickSelectPage reads the page back from this name, so "3_page" gives enum
                // value 3.
                go.name = (int)item.Key + "_page";
                index++;
            }

            // On only when every shown page starts checked.
            selectAllPageToggle.SetValueNotCallBack(isAllChecked);

            //重置激活状态
            LeftpageList[CreatePDFPageEnum.Swing].tog.SetValueNotCallBack(true);

            //填写第一页swing页面
            playerName.text = configData.userInfo.userBaseInfo.getCurrentLanguageShowName();
            clubName.text = configData.userInfo.bagInfo.GetCurrentClubName();
            // The list content is three units narrower than the left column.
            ScrollViewContent.gameObject.GetComponent<EScrollViewContent>().ResetContentLayout(LeftWidth - 3, 0);
            //生成默认pdf的名称，语言为英语名字为姓，其他语言日文名字
            string firstNameFirstTwo = string.IsNullOrEmpty(configData.userInfo.userBaseInfo.firstName) ? string.Empty : configData.userInfo.userBaseInfo.firstName.Substring(0, 1).ToUpper() + "_";
            // For English the name is the upper-cased first initial, an underscore and the last
            // name; an empty or null first name adds nothing. Other languages use the display name
            // for the current language.
            string playerInfoName = string.Empty;
            if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.English) {
                playerInfoName = firstNameFirstTwo + configData.userInfo.userBaseInfo.lastName;
            }
            else {
                playerInfoName = configData.userInfo.userBaseInfo.getCurrentLanguageShowName();
            }
            // The file name is name_club_ followed by the hit time as yyyyMMdd_HHmmss, placed on
            // the desktop with a .pdf extension.
            string pdfFileName = playerInfoName + "_" + configData.userInfo.bagInfo.GetCurrentClubName() + "_" + configData.time.ToString("yyyyMMdd_HHmmss");
            pDFSavePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar + pdfFileName + ".pdf";
            if (File.Exists(pDFSavePath)) {
                existFileFolder.transform.parent.gameObject.SetActive(false);
                existFileFolder.text = pDFSavePath;
            }
            else {
                (existFileFolder.transform.parent.gameObject).SetActive(false);
            }
            // Reset so the next press of the left select-all button unchecks every page.
            isAllSelct = true;
            LeftSelectAllButtonText.text = "Deselect All";
        }

        /// <summary>
        /// 点击列表item，激活对应page页
        /// </summary>
        /// <param name="go"></param>
        public void OnClickSelectPage(GameObject go) {
            // Relies on the "<number>_page" name given in Initialize.
            string[] strs = go.name.Split('_');
            CreatePDFPageEnum num = (CreatePDFPageEnum)(int.Parse(strs[0]));

            LeftPageItem itemPage = LeftpageList[num];
            OpenPageNum(itemPage, true);
        }
        /// <summary>
        /// A null page falls back to Swing. With isPageSwitch true the comment field text is first
        /// stored on the page being left; SnapShotEnd passes false so the comments just loaded are
        /// not replaced by whatever the field still holds.
        /// </summary>
        void OpenPageNum(LeftPageItem itemPage, bool isPageSwitch = true) {
            if (itemPage == null) {
                itemPage = LeftpageList[CreatePDFPageEnum.Swing];
            }
            if (itemPage.pageType == CreatePDFPageEnum.Downswing_Phase) {
                string pageTitleInfo = LocalLanguage.instance.GetValue("zalroVex.ReportPdf.PageDownSwingTitle_Info", "Error Language!");
                // The Downswing title gets a grey, size-16 rich text suffix from the language
                // pack.
                pageTitle.text = itemPage.title + "<color=#999999><size=16>" + pageTitleInfo + "</size></color> ";
            }
            else {
                pageTitle.text = itemPage.title;
            }
            //保存comment
            if (isPageSwitch) {
                LeftpageList[CurrentPageNum].comment = commentInputField.text;
            }
            // setPageContent loads the new page's comment into the field, and CurrentPageNum is
            // updated after it so the next switch saves into this page.
            setPageContent(itemPage.pageType);
            CurrentPageNum = itemPage.pageType;


        }

        /// <summary>
        /// 点击全选按钮
        /// </summary>
        /// <param name="isTrue"></param>
        public void OnClickSelectAllpage(bool isTrue) {
            // Only the page checkboxes change, without callbacks; selectAllPageToggle is left as
            // it is.
            foreach (var item in LeftpageList) {
                item.Value.togCheck.SetValueNotCallBack(isTrue);
            }
        }

        /// <summary>
        /// Any uncheck clears select-all at once; a check turns it on only when every listed page
        /// is checked, so 9 of 9 turns it on and 8 of 9 does not.
        /// </summary>
        public void OnClickCheckSiglePage(bool isCheck) {
            if (!isCheck) {
                selectAllPageToggle.SetValueNotCallBack(false);
                return;
            }

            int checkCount = 0;
            foreach (var item in LeftpageList) {
                if(item.Value.togCheck.IsCheck) {
                    checkCount += 1;
                }
            }
            selectAllPageToggle.SetValueNotCallBack(checkCount == LeftpageList.Count);
        }

        /// <summary>
        /// 点击回到截图运动分析窗口
        /// </summary>
        public void OnClickColsePDFWin() {
            // Same teardown as after generation, without the Compare camera step in
            // ClearSenceAfterPdf.
            MonoSingleton<PeopleMag>.Instance.Clear(false);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Holds which action the left button performs next; true means the next press unchecks
        /// every page.
        /// </summary>
        bool isAllSelct = true;
        /// <summary>
        /// 左侧全选按钮
        /// </summary>
        public void OnClickLeftPageSelectAllPage() {
            // This button flips on its own stored flag, not on the current checkbox states, and
            // its labels are fixed English text.
            if (isAllSelct) {
                foreach (var item in LeftpageList) {
                    item.Value.togCheck.SetValueNotCallBack(false);
                }
                isAllSelct = false;
                LeftSelectAllButtonText.text = "Select All";
            }
            else {
                foreach (var item in LeftpageList) {
                    item.Value.togCheck.SetValueNotCallBack(true);
                }
                isAllSelct = true;
                LeftSelectAllButtonText.text = "Deselect All";
            }
        }
        public void SelectInput(GameObject go) {
            Debug.Log("调用键盘：");
            // Opens the on-screen keyboard for the selected field.
            KeyBoardManager.instance.callKeyBoardBtn(true, go);
        }

        /// <summary>
        /// 从生成截图的路径里面获取所有的图片对应的路径
        /// </summary>
        /// <param name="path"></param>
        void getPicSavePath(string path) {
            // Clears the shared static table first so paths from an earlier report never remain
            // when a numbered file is absent.
            Array.Clear(picPath, 0, picPath.Length);
            // A missing folder leaves every slot null.
            if (!Directory.Exists(path)) {
                return;
            }
            DirectoryInfo root = new DirectoryInfo(path);
            FileInfo[] rootInFos = root.GetFiles();
            foreach (var item in rootInFos) {
                if (item.Name.EndsWith(".png")) {
                    // Files are numbered before the first underscore and counted from 1, so
                    // "3_top.png" lands in picPath[2].
                    string[] strs = item.Name.Split('_');
                    int picNum = -1;
                    try {
                        // A non-numeric prefix is logged and leaves picNum at -1, so the file is
                        // skipped; a prefix of 0 is skipped too.
                        picNum = int.Parse(strs[0]);
                    }
                    catch (Exception e) {
                        Debug.Log("从图片名字获取图片编号时，出现异常" + e.ToString());
                    }

                    if (picNum >= 1) {
                        picPath[picNum - 1] = item.FullName;
                    }
                }
            }
        }
        /// <summary>
        /// 填写SnapShotPdfPage页面内容
        /// </summary>
        /// <param name="pageType"></param>
        void setPageContent(CreatePDFPageEnum pageType) {
            // pageItems slots by page kind: 0 Swing and Downswing_Phase, 1 radar data, 2 the three
            // Position pages, 3 the two angle pages, 4 Kinematic_Sequence, 5
            // Pelvis_Sway_Thrust_Lift. horiLayoutSpace is the gap used in the cell width formulas
            // below.
            float itemWidth = 20;
            float horiLayoutSpace = 5;
            int type = (int)pageType;

            // Every slot is hidden first so only the one matching pageType stays visible.
            for (int i = 0; i < pageItems.Length; i++) {
                if (pageItems[i] != null && pageItems[i].gameObject.activeInHierarchy) {
                    pageItems[i].gameObject.SetActive(false);
                }
            }
            // Each page keeps its own comment; switching pages swaps the field's text.
            commentInputField.text = LeftpageList[pageType].comment;
            if (pageType == CreatePDFPageEnum.Swing || pageType == CreatePDFPageEnum.Downswing_Phase) {
                pageItems[0].gameObject.SetActive(true);
                pageItems[0].SetPageSwing(picPath, type, pictureThresholdValueDic);
                //重置svc
                Vector2 SVCSize = pageItems[0].gameObject.GetComponent<RectTransform>().rect.size;
                // Four cells and three gaps share the width: an 815-unit container gives (815 -
                // 15) / 4 = 200 per cell, with cell height 268.
                float svcCellWidth = (SVCSize.x - 3 * horiLayoutSpace) / 4;
                pageItems[0].gameObject.GetComponent<EHorizontalLayout>().ResetLayoutParams(1, 4, svcCellWidth, 268, 6, horiLayoutSpace);
            }
            else if (pageType == CreatePDFPageEnum.Position_at_Address || pageType == CreatePDFPageEnum.Position_at_Top || pageType == CreatePDFPageEnum.Position_at_Impact) {
                pageItems[2].gameObject.SetActive(true);
                pageItems[2].SetPageSwing(picPath, type, pictureThresholdValueDic);
                //重置svc
                Vector2 SVCSize = pageItems[2].gameObject.GetComponent<RectTransform>().rect.size;
                // Three cells and two gaps: a 610-unit container gives (610 - 10) / 3 = 200 per
                // cell.
                float svcCellWidth = (SVCSize.x - 2 * horiLayoutSpace) / 3;
                pageItems[2].gameObject.GetComponent<EHorizontalLayout>().ResetLayoutParams(1, 3, svcCellWidth, 268, 6, horiLayoutSpace);
            }
            else if (pageType == CreatePDFPageEnum.Lead_Wrist_Set_Angle || pageType == CreatePDFPageEnum.Lead_Arm_Adduction_Angle) {
                pageItems[3].gameObject.SetActive(true);
                pageItems[3].SetPageSwing(picPath, type, pictureThresholdValueDic);
                //重置svc
                Vector2 SVCSize = pageItems[3].gameObject.GetComponent<RectTransform>().rect.size;
                float svcCellWidth = (SVCSize.x - 3 * horiLayoutSpace) / 4;
                pageItems[3].gameObject.GetComponent<EHorizontalLayout>().ResetLayoutParams(1, 4, svcCellWidth, 268, 6, horiLayoutSpace);
            }
            else if (pageType == CreatePDFPageEnum.Kinematic_Sequence) {
                // The kinematic sequence and pelvis pages keep their prefab layout; only their
                // content is filled.
                pageItems[4].gameObject.SetActive(true);
                pageItems[4].SetPageSwing(picPath, type, pictureThresholdValueDic);
            }
            else if (pageType == CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift) {
                pageItems[5].gameObject.SetActive(true);
                pageItems[5].SetPageSwing(picPath, type, pictureThresholdValueDic);
            }
            else if (pageType == CreatePDFPageEnum.RadarData) {
                pageItems[1].gameObject.SetActive(true);
                // The radar page gets the data read in Initialize instead of the snapshot paths.
                pageItems[1].SetRadarPageData(radarData);
            }
        }

        #region 左侧滚动列表的item复用方法
        /// <summary>
        /// Pool of hidden left list items; they go in through giveBackLeftItemResouces and come out
        /// through applayForLeftItemResource.
        /// </summary>
        List<GameObject> leftListItemResources = new List<GameObject>();

        /// <summary>
        /// Takes the oldest pooled item, activates it and removes it from the pool; with an empty
        /// pool it makes a new copy of ItemPrefab at the prefab's position, which the caller then
        /// parents.
        /// </summary>
        GameObject applayForLeftItemResource() {
            if (leftListItemResources.Count > 0) {
                leftListItemResources[0].gameObject.SetActive(true);
                var go = leftListItemResources[0];
                leftListItemResources.RemoveAt(0);
                return go;
            }
            else {
                return UnityEngine.MonoBehaviour.Instantiate(ItemPrefab, ItemPrefab.transform.position, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
            }
        }

        /// <summary>
        /// Items stay as children of the list, only inactive, until reused.
        /// </summary>
        void giveBackLeftItemResouces(UnityEngine.GameObject go) {
            go.SetActive(false);
            leftListItemResources.Add(go);
        }
        #endregion

        /// <summary>
        /// 截图生成图片动作完成，进入到PDF生成流程
        /// </summary>
        /// <param name="configData"></param>
        /// <param name="modelType"></param>
        /// <param name="picDir"></param>
        /// <param name="dicValue"></param>
        public void SnapShotEnd(HitConfigData configData, EnumModelType modelType, string picDir, Dictionary<string, string> dicValue) {
            // Entry point once screenshots are written. Swaps the progress view for the editor and
            // stores the hit data and picture index before Initialize, which reads both, then
            // opens Swing without saving the comment field.
            ProgressUI.gameObject.SetActive(false);
            editPdfContent.gameObject.SetActive(true);
            this.configData = configData;

            picRootDirPath = picDir;
            if (string.IsNullOrEmpty(picDir)) {
                // An empty or null picDir falls back to the SnapShot subfolder of the hit data
                // folder.
                picRootDirPath = configData.GetHitConfigDataDir() + "/SnapShot/";
            }
            getPicSavePath(picRootDirPath);
            // Replaces the previous dictionary; pages and the generator read it as thumbnail path
            // to screenshot path.
            pictureThresholdValueDic = dicValue;
            Initialize(modelType);
            OpenPageNum(null, false);
		}

        /// <summary>
        /// 截图开始
        /// </summary>
        public void SnapShotStart() {
            // Shows progress in place of the editor while screenshots are taken; SnapShotEnd
            // reverses it.
            ProgressUI.gameObject.SetActive(true);
            editPdfContent.gameObject.SetActive(false);
        }
        public void TestPopUp() {
            this.gameObject.SetActive(true);
        }

        #region 生成PDF方法
        string picRootDirPath;
        /// <summary>
        /// 获取dg的状态字符串，生成pdf，弹框反馈
        /// </summary>
        public void StartGeneratePDF() {
            //处理打开正在打开的文件
            if (File.Exists(pDFSavePath)) {
                bool isFildOpen = false;
                // Generation stops with a prompt only when FileIsOpen returns 1; any other result
                // counts as not open.
                int isOpen = FileStatus.FileIsOpen(pDFSavePath);
                isFildOpen = isOpen == 1 ? true : false;
                if (isFildOpen) {
                    PromptManager.Instance.ShowPrompt(5058);
                    return;
                }
            }


            // The field holds only the current page's comment, so it is written back before all
            // comments are collected.
            LeftpageList[CurrentPageNum].comment = commentInputField.text;
            Dictionary<string, string> commentDic = new Dictionary<string, string>();
            foreach (var item in LeftpageList) {
                // Each listed page's checkbox goes into its enum slot; pages not in the list keep
                // their previous digit.
                if (!item.Value.togCheck.IsCheck) {
                    PDFLeftPageCheckStateSequence[(int)item.Key] = '0';
                }
                else {
                    PDFLeftPageCheckStateSequence[(int)item.Key] = '1';
                }
                // Keyed by page title, the same key Initialize reads them back with.
                commentDic.Add(item.Value.title, item.Value.comment);
            }

            // Read as binary, so "1111111011" saves 1019.
            int pageNums = Convert.ToInt32(PDFLeftPageCheckStateSequence.ToString(), 2);
            PlayerPrefs.SetInt("PdfPageCheckState", pageNums);

            // Comments are stored with the hit data before the PDF is built, so they stay saved
            // after a cancel or a failed build.
            configData.PDFCommentList = commentDic;
            DataManager.Instance.WriteSwingMapping(configData);

            // An existing file brings up an overwrite prompt with the path and the two callbacks
            // below; otherwise generation starts at once.
            if (File.Exists(pDFSavePath)) {
                editPdfContent.gameObject.SetActive(false);
                ProgressUI.gameObject.SetActive(true);
                PromptManager.Instance.ShowPrompt(5053, OnClickOverlayFDF, OnClickOverlayFDFCancle, pDFSavePath, false);
            }
            else {
                editPdfContent.gameObject.SetActive(false);
                ProgressUI.gameObject.SetActive(true);
                // DGGeneratePDCallback receives the outcome of this build.
                pdfGenerate.StartGeneratePDF(DGGeneratePDCallback, configData, picRootDirPath, pictureThresholdValueDic, LeftpageList, pDFSavePath);
            }
        }
        /// <summary>
        /// PDF覆盖回调
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public IEnumerator OnClickOverlayFDF(System.Object o) {
            // Receives the path given to the prompt and builds the PDF there; the coroutine ends
            // at once.
            string _fileName = o as string;
            editPdfContent.gameObject.SetActive(false);
            ProgressUI.gameObject.SetActive(true);
            pdfGenerate.StartGeneratePDF(DGGeneratePDCallback, configData, picRootDirPath, pictureThresholdValueDic, LeftpageList, _fileName);
            yield break;
        }
        /// <summary>
        /// PDF覆盖重命名回调
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public IEnumerator OnClickOverlayFDFCancle(System.Object o) {
            // Closes the window without generating; comments and check states were already saved
            // by StartGeneratePDF.
            editPdfContent.gameObject.SetActive(false);
            this.ProgressUI.gameObject.SetActive(false);
            ClearSenceAfterPdf();
            yield break;
        }
        /// <summary>
        /// PDF生成之后回调
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <param name="path"></param>
        public bool DGGeneratePDCallback(bool isSuccess, string path) {
            // Success flags the hit as having a report, saves it, closes the window and shows a
            // prompt; failure only shows a prompt. Always returns false.
            if (isSuccess) {
                configData.isGenerateReport = true;
                DataManager.Instance.WriteSwingMapping(configData);
                ClearSenceAfterPdf();
                PromptManager.Instance.ShowPrompt(5037);
            }
            else {
                PromptManager.Instance.ShowPrompt(5019);
            }
            return false;
        }
        void ClearSenceAfterPdf()
        {
            MonoSingleton<PeopleMag>.Instance.Clear(false);
            this.gameObject.SetActive(false);

            // On the Compare page the camera's Double call runs after the window closes.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare) {
                MonoSingleton<CameraMag>.Instance.Double();
            }
        }
        #endregion

        #region pdf每页内容获取方法
        /// <summary>
        /// 增加一个字符串的匹配判断,判断是否在目标字符串的范围
        /// </summary>
        /// <param name="str1">翻译得到的值</param>
        /// <param name="strMin">语言包中的标准值</param>
        /// <param name="strMax"></param>
        /// <returns></returns>
        public static bool isInRange(string str1, string strMin, string strMax) {
            // Rounds to one decimal before an inclusive comparison, so "12.34" becomes 12.3 and
            // "12.36" becomes 12.4; the bounds are parsed as given, and a non-number throws
            // FormatException.
            float myStr1 = Mathf.RoundToInt(float.Parse(str1) * 10) / 10f;
            if (myStr1 >= float.Parse(strMin) && myStr1 <= float.Parse(strMax))
                return true;
            else
                return false;
        }

        #region 标准值转语言包
        /// <summary>
        /// Each getter looks the key up again on every read and returns "Error Language!" when it
        /// is missing; nothing is cached.
        /// </summary>
        public static string CurrentLanguage_MaxSet {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_MaxSet", "Error Language!");
            }
        }
        public static string CurrentLanguage_Min {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_Min", "Error Language!");
            }
        }
        public static string CurrentLanguage_Address {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Address", "Error Language!");
            }
        }
        public static string CurrentLanguage_Top {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_TopofBackswing", "Error Language!");
            }
        }
        public static string CurrentLanguage_TopofBackswing {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Top", "Error Language!");
            }
        }
        public static string CurrentLanguage_Impact {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Impact", "Error Language!");
            }
        }

        public static string CurrentLanguage_Finish {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Finish", "Error Language!");
            }
        }
        public static string CurrentLanguage_PositionAtaddress {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.positionataddress", "Error Language!");
            }
        }
        public static string CurrentLanguage_Result {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.Result", "Error Language!");
            }
        }
        public static string CurrentLanguage_Range {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.Range", "Error Language!");
            }
        }
        public static string CurrentLanguage_ForwardTilt {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_ForwardTilt", "Error Language!");
            }
        }
        public static string CurrentLanguage_SideTilt {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_SideTilt", "Error Language!");
            }
        }
        public static string CurrentLanguage_PelvisRotation {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_PelvisRotation", "Error Language!");
            }
        }
        public static string CurrentLanguage_RibcageRotation {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_RibcageRotation", "Error Language!");
            }
        }
        public static string CurrentLanguage_Sway {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_Sway", "Error Language!");
            }
        }
        public static string CurrentLanguage_Thrust {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_Thrust", "Error Language!");
            }
        }
        public static string CurrentLanguage_Lift {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("KeyGraphUI.ItemTitle_Lift", "Error Language!");
            }
        }
        public static string CurrentLanguage_PelvisPeak {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.ImageTitle_PelvisPeak", "Error Language!");
            }
        }
        public static string CurrentLanguage_RibcagePeak {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.ImageTitle_RibcagePeak", "Error Language!");
            }
        }
        public static string CurrentLanguage_LeadArmPeak {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.ImageTitle_LeadArmPeak", "Error Language!");
            }
        }
        public static string CurrentLanguage_ClubPeak {
            get {
                return Client.Language.LocalLanguage.instance.GetValue("zalroVex.ReportPdf.ImageTitle_ClubPeak", "Error Language!");
            }
        }
        #endregion 

        /// <summary>
        /// 翻译Transition Phase标题的过渡字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string CurrentLanguage_TransitionPhase(string str) {
            // '-' becomes an arrow and '=' stays '='. "Pelvis-Ribcage=Arm" records '-' then '='
            // and yields the Common.Body.Pelvis, Common.Body.Ribcage and Common.Body.Arm texts
            // joined by → and =.
            try {
                char[] cAry = new char[] { '-', '=' };
                char[] transition_ch = new char[3];
                int i = 0;
                int index = str.IndexOfAny(cAry, 0);
                // index > 0 skips a separator at position 0; the buffer holds three, so a fourth
                // separator throws, and the catch logs it and returns null.
                while (index > 0) {
                    transition_ch[i++] = str[index];
                    index = str.IndexOfAny(cAry, index + 1);
                }

                // Spaces are removed from each part before the lookup, so "Lead Arm" looks up
                // Common.Body.LeadArm.
                string[] strArr = str.Split(cAry);
                System.Text.StringBuilder rstr = new System.Text.StringBuilder();
                for (int j = 0; j < strArr.Length; j++) {
                    if (j < strArr.Length - 1) {
                        string transition = "→";
                        if (j < transition_ch.Length && transition_ch[j] == '=') {
                            transition = "=";
                        }
                        rstr.Append(LocalLanguage.instance.GetValue("Common.Body." + strArr[j].Replace(" ", ""), "Error Language!") + transition);
                    }
                    else if (j == strArr.Length - 1) {
                        rstr.Append(LocalLanguage.instance.GetValue("Common.Body." + strArr[j].Replace(" ", ""), "Error Language!"));
                    }
                }
                return rstr.ToString();
            }
            catch (Exception e) {
                Debug.Log("获取过度字符串失败----" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取向前屈曲类项目值的PDF结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetForwardResultStr(string str, string strMin, string strMax) {
            // str must be integer text. "15" gives "15°Forward", "-8" gives "8°Back", and zero
            // stays "0"; a value outside the range by isInRange is wrapped in a red color tag.
            int val = int.Parse(str);
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + str + "°Forward" + color2;
            }
            else if (val < 0) {
                return color1 + Mathf.Abs(val) + "°Back" + color2;
            }
            else if (val == 0) {
                return color1 + str + color2;
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取向前屈曲类项目的范围值
        /// </summary>
        /// <param name="strMin"></param>
        /// <param name="strMax"></param>
        /// <returns></returns>
        public static string GetForwardRangeStr(string strMin, string strMax) {
            // When both bounds are negative and max is nearer zero they swap so the value nearer
            // zero prints first: min -20, max -5 prints -5 then -20 through GraphCommon.
            int stdMinVal = int.Parse(strMin);
            int stdMaxVal = int.Parse(strMax);
            int _temp = 0;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyForwardTiltString(stdMinVal) + "-" + GraphCommon.getKeyForwardTiltString(stdMaxVal);
        }
        /// <summary>
        /// 获取侧面倾注类项目值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetSideTiltResultStr(string str, string strMin, string strMax) {
            // Same pattern as GetForwardResultStr, with Torwards for positive values and Away for
            // negative ones.
            int val = int.Parse(str);
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + str + "°Torwards" + color2;
            }
            else if (val < 0) {
                return color1 + Mathf.Abs(val) + "°Away" + color2;
            }
            else if (val == 0) {
                return color1 + str + color2;
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取侧面倾注类项目的范围值
        /// </summary>
        /// <param name="strMin"></param>
        /// <param name="strMax"></param>
        /// <returns></returns>
        public static string GetSideTiltRangeStr(string strMin, string strMax) {
            // Same swap rule as GetForwardRangeStr, formatted by getKeySideTiltdString.
            int stdMinVal = int.Parse(strMin);
            int stdMaxVal = int.Parse(strMax);
            int _temp = 0;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeySideTiltdString(stdMinVal) + "-" + GraphCommon.getKeySideTiltdString(stdMaxVal);
        }
        /// <summary>
        /// 获取旋转类项目值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetRotationResultStr(string str, string strMin, string strMax) {
            // Positive values read Open and negative ones Closed with the sign dropped, so "-12"
            // gives "12°Closed".
            int val = int.Parse(str);
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + str + "°Open" + color2;
            }
            else if (val < 0) {
                return color1 + Mathf.Abs(val) + "°Closed" + color2;
            }
            else if (val == 0) {
                return color1 + str + color2;
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取旋转类项目的范围值
        /// </summary>
        /// <param name="strMin"></param>
        /// <param name="strMax"></param>
        /// <returns></returns>
        public static string GetRotationRangeStr(string strMin, string strMax) {
            // Same swap rule as GetForwardRangeStr, formatted by getKeyTurnString.
            int stdMinVal = int.Parse(strMin);
            int stdMaxVal = int.Parse(strMax);
            int _temp = 0;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyTurnString(stdMinVal) + "-" + GraphCommon.getKeyTurnString(stdMaxVal);
        }
        /// <summary>
        /// 获取一般角度值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strMin"></param>
        /// <param name="strMax"></param>
        /// <returns></returns>
        public static string getDegreeResultString(string str, string strMin, string strMax) {
            // The sign is dropped, so "-7" and "7" both give "7°"; zero gets no degree sign.
            int val = int.Parse(str);
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + str + "°" + color2;
            }
            else if (val < 0) {
                return color1 + Mathf.Abs(val) + "°" + color2;
            }
            else if (val == 0) {
                return color1 + str + color2;
            }
            return string.Empty;
        }
        public static string GetDegreeRangeString(string strMin, string strMax) {
            // Same swap rule as GetForwardRangeStr, formatted by getKeyDegreeString.
            int stdMinVal = int.Parse(strMin);
            int stdMaxVal = int.Parse(strMax);
            int _temp = 0;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyDegreeString(stdMinVal) + "-" + GraphCommon.getKeyDegreeString(stdMaxVal);
        }
        /// <summary>
        /// 获取横向移动类项目值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        //Get the result string of the transverse movement items
        public static string GetSwayResultString(string str, string strMin, string strMax) {
            // The shown value is scaled by CurrentTurnOverRate and rounded to one decimal: "2" at
            // 2.54 gives 5.08, then "5.1T"; negatives print their magnitude with A. The range
            // check uses the unscaled str, so bounds must be in the same unscaled units.
            float val = float.Parse((float.Parse(str) * CurrentTurnOverRate).ToString("0.0"));  //保留1位小数
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + val + "T" + color2;
            }
            else if (val < 0) {
                return color1 + -val + "A" + color2;
            }
            else {
                return color1 + val + color2;
            }
        }
        /// <summary>
        /// Set in Initialize and shared by every static movement formatter.
        /// </summary>
        public static float CurrentTurnOverRate = 1f;
        public static string GetSwayRangeString(string strMin, string strMax) {
            // Both bounds are scaled before the swap and formatting; at rate 1, min -3 and max -1
            // swap and print -1 first.
            var stdMinVal = float.Parse(strMin) * CurrentTurnOverRate;
            var stdMaxVal = float.Parse(strMax) * CurrentTurnOverRate;
            var _temp = 0f;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyMoveStringSway(stdMinVal) + "-" + GraphCommon.getKeyMoveStringSway(stdMaxVal);
        }
        /// <summary>
        /// 获取横向移动类项目值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        //Get the result string of the transverse movement items
        public static string GetThrustResultString(string str, string strMin, string strMax) {
            // Same scaling and rounding as GetSwayResultString, with F for positive values and B
            // for negative ones.
            float val = float.Parse((float.Parse(str) * CurrentTurnOverRate).ToString("0.0"));  //保留1位小数
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + val + "F" + color2;
            }
            else if (val < 0) {
                return color1 + -val + "B" + color2;
            }
            else {
                return color1 + val + color2;
            }
        }
        public static string GetThrustRangeString(string strMin, string strMax) {
            // Same scaling and swap as GetSwayRangeString, formatted by getKeyMoveStringThrust.
            var stdMinVal = float.Parse(strMin) * CurrentTurnOverRate;
            var stdMaxVal = float.Parse(strMax) * CurrentTurnOverRate;
            var _temp = 0f;
            if (Mathf.Abs(stdMaxVal) < Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyMoveStringThrust(stdMinVal) + "-" + GraphCommon.getKeyMoveStringThrust(stdMaxVal);
        }
        /// <summary>
        /// 获取垂直移动类项目值的结果字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetLiftResultString(string str, string strMin, string strMax) {
            // U for positive and D for negative: "-0.5" at 2.54 gives -1.27, rounded to -1.3 and
            // printed "1.3D".
            float val = float.Parse((float.Parse(str) * CurrentTurnOverRate).ToString("0.0"));  //保留1位小数
            bool isOutRange = !isInRange(str, strMin, strMax);  //为true的时候说明不在范围内
            string color1 = isOutRange ? "<color=#ff0000>" : string.Empty;
            string color2 = isOutRange ? "</color>" : string.Empty;
            if (val > 0) {
                return color1 + val + "U" + color2;
            }
            else if (val < 0) {
                return color1 + -val + "D" + color2;
            }
            else {
                return color1 + val + color2;
            }
        }

        public static string GetLiftRangeString(string strMin, string strMax) {
            // Bounds scale like the other movement ranges; two negative bounds swap when max is
            // farther from zero than min, so min -1, max -3 prints -3 first.
            var stdMinVal = float.Parse(strMin) * CurrentTurnOverRate;
            var stdMaxVal = float.Parse(strMax) * CurrentTurnOverRate;
            var _temp = 0f;
            if (Mathf.Abs(stdMaxVal) > Mathf.Abs(stdMinVal) && stdMaxVal < 0 && stdMinVal < 0) {
                _temp = stdMaxVal;
                stdMaxVal = stdMinVal;
                stdMinVal = _temp;
            }
            return GraphCommon.getKeyMoveStringLift(stdMinVal) + "-" + GraphCommon.getKeyMoveStringLift(stdMaxVal);
        }
        #endregion

        #region 文件名修改输入框回调
        /// <summary>
        /// 显示每一行的comment
        /// </summary>
        /// <param name="text"></param>
        public void commentInputFieldonValueChanged(string text) {
            // Counts visual lines by splitting on newlines and wrapping each at lineCharacterLimit
            // characters; an edit needing more than nine lines is undone by restoring the last
            // accepted text.
            string[] strs = text.Split('\n');
            if (strs != null && strs.Length > 0) {
                IList<string> strValue = new List<string>();
                for (int i = 0; i < strs.Length; i++) {
                    int countLine = 1;
                    if (strs[i].Length >= lineCharacterLimit) {
                        var s = strs[i];
                        // A 250-character line gives two full 100-character pieces plus a
                        // 50-character remainder, so three lines; exactly 100 characters counts as
                        // one.
                        countLine = strs[i].Length / lineCharacterLimit; //文本长度占几行
                        for (int j = 0; j < countLine; j++) {
                            strValue.Add(strs[i].Substring(lineCharacterLimit * j, lineCharacterLimit));
                        }
                        var yuShu = strs[i].Length % lineCharacterLimit;
                        if (yuShu > 0) {
                            countLine++;
                            strValue.Add(strs[i].Substring(lineCharacterLimit * (countLine - 1), strs[i].Length - lineCharacterLimit * (countLine - 1)));
                        }
                    }
                    else {
                        strValue.Add(strs[i]);
                    }
                }
                // Ten or more lines restore lastcommentInputFieldonValue; nine or fewer make the
                // text the new fallback.
                if (strs != null && strValue.Count > 9) {
                    string strVal = string.Empty;
                    for (int i = 0; i < strValue.Count; i++) {
                        if (i == 8) {
                            strVal = strVal + strValue[i];
                        }
                        else if (i < 8) {
                            strVal = strVal + strValue[i] + '\n';
                        }
                    }

                    commentInputField.text = lastcommentInputFieldonValue;
                }
                else {
                    lastcommentInputFieldonValue = text;
                }
            }
        }
        /// <summary>
        /// Characters per visual line in the wrap count above.
        /// </summary>
        public int lineCharacterLimit = 100;
        /// <summary>
        /// Last comment text that fit in nine lines; starts empty.
        /// </summary>
        public string lastcommentInputFieldonValue = string.Empty;
        #endregion
    }
}
