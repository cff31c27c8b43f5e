/*
 * Builds a multi-page PDF swing report from captured pictures, measured values and configuration
 * data, saves it to a file and reports the outcome through a callback. StartGeneratePDF checks
 * that every captured picture path exists, creates the fonts and a new document, draws a title
 * page, then adds one page for each enabled section. Each section page first gets its header,
 * comment box and page number from CreateNormalPage, then content from a section builder. Most
 * builders lay out pictures in a row with GenerateContentNormalPage and draw value tables built by
 * createTable. configData and picRootDirPath are set at the start of each run and are read by the
 * page builders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Client.Language;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI;
using zalroVex.UI.Pad;
using PritaTix.client;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using UnityEngine;
using UnityEngine.UI;

namespace PritaTix.client
{
    /// <summary>
    /// Unity component that owns the PDF layout; page sizes are set per page and all positions are
    /// fractions of the current page width or height.
    /// </summary>
    public class PDFGenerate : MonoBehaviour
    {
        /// <summary>
        /// Replaced with a new document on each run that gets past the picture check; createTable
        /// and the XForm builders pass it when they create forms.
        /// </summary>
        public PdfDocument pdfDocument;
        /// <summary>
        /// Set from the config argument at the start of each run; DrawTitlePage reads it to choose
        /// between real user data and placeholder text.
        /// </summary>
        private HitConfigData configData;
        /// <summary>
        /// Root folder for the bundled background and icon images; builders append
        /// "/PDFImage/&lt;name&gt;.png" to it, while captured pictures come from
        /// SnapShotPDFController.picPath instead.
        /// </summary>
        private string picRootDirPath;

        /// <summary>
        /// Created anew in StartGeneratePDF from the font names and sizes below, so every drawing
        /// method depends on that call running first.
        /// </summary>
        XFont font_Title;
        XFont font_Content;
        XFont font_Content_14;
        XFont font_HeadPage_Name;
        XFont font_HeadPage_Date;

        /// <summary>
        /// Header placement set through serialized data: x and y are fractions of page width and
        /// height, and z and w are either scale factors on an image's own size or fractions of the
        /// page, depending on which item uses them.
        /// </summary>
        [SerializeField]
        private Vector4 normalPage_top_RightTilte = Vector4.zero;
        [SerializeField]
        private Vector4 normalPage_top_RightPageNum = Vector4.zero;
        [SerializeField]
        private Vector4 normalPage_top_LeftIcon = Vector4.zero;
        [SerializeField]
        private Vector4 normalPage_top_leftTitle = Vector4.zero;

        /// <summary>
        /// Point sizes are read only when the fonts are created, so changing them affects the next
        /// run, not a document already being built.
        /// </summary>
        public int FontSize_HeadPage_Name = 26;
        public int FontSize_HeadPage_Date = 20;
        public int FontSize_Title = 26;
        public int FontSize_Content = 10;
        public int FontSize_14 = 14;

        /// <summary>
        /// Left margin as a fraction of page width; GenerateContentNormalPage keeps the same margin
        /// on the right, so the picture row spans 1 - 2 * 0.04 = 0.92 of the width.
        /// </summary>
        private float _startX = 0.04f; // XUnit
        /// <summary>
        /// Gap between neighbouring pictures in a row, as a fraction of page width.
        /// </summary>
        private float _picOffset = 0.005f; // XUnit
        /// <summary>
        /// Top of the picture area as a fraction of page height, below the header drawn by
        /// CreateNormalPage.
        /// </summary>
        private float _AllPicYPos = 0.185f;

        /// <summary>
        /// Public so they can be set from outside, but StartGeneratePDF overwrites both when the
        /// current language is Chinese.
        /// </summary>
        public string fontNameTitle = "Arial";
        public string fontNameContent = "Arial";

        /// <summary>
        /// Colour used for the page title and the page number in CreateNormalPage.
        /// </summary>
        private PdfSharp.Drawing.XColor pageTitleColor = PdfSharp.Drawing.XColor.FromArgb(52, 125, 56);

        /// <summary>
        /// Drives a whole run: validates inputs, builds the pages in a fixed order and calls ac
        /// with (success, _fileName). Each section is added only when listpages has its key, the
        /// item is not null and its toggle is checked. dicValue must contain every key the enabled
        /// sections read, with integer text where int.Parse is used. A missing key or bad number
        /// throws before the save step, and the callback is then not reached. The callback is also
        /// called with false when a picture path is missing.
        /// </summary>
        public void StartGeneratePDF(Func<bool, string, bool> ac, HitConfigData config, string path, Dictionary<string, string> dicValue, Dictionary<CreatePDFPageEnum, LeftPageItem> listpages, string _fileName)
        {
            Debug.Log("接收到生成PDF命令" + Time.time);

            // A null config is only logged. The title page falls back to placeholder text, and the
            // radar page is skipped.
            if (config == null)
            {
                Debug.Log("HitDataConfig为空:" + Time.time);
            }

            // Stored in fields because DrawTitlePage and the image-loading builders read them
            // instead of taking parameters.
            configData = config;
            picRootDirPath = path;
            // Every picture index up to 31 is read later (the downswing page draws 28 to 31), so
            // a missing captured path ends generation before any page is built and the
            // callback receives false.
            if (Array.IndexOf(SnapShotPDFController.picPath, null) >= 0)
            {
                Debug.Log("图集不存在，或者不完整，无法生成PDF，请重新生成PDF");
                if (ac != null)
                {
                    ac.Invoke(false, _fileName);
                }
                return;
            }

            // Font names are chosen before the XFont objects below are created, so the language
            // switch has to stay ahead of font creation.
            if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese)
            {
                fontNameTitle = "等线";
                fontNameContent = "等线";
            }
            // The resolver is a process-wide PdfSharp setting, so it is installed only when none
            // exists yet and later runs reuse it.
            if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
                PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PDFFontResolver();
            // All fonts use Unicode encoding so that non-Latin titles and comments can be
            // embedded.
            font_Title = new XFont(fontNameTitle, FontSize_Title, XFontStyleEx.Bold, new XPdfFontOptions(PdfFontEncoding.Unicode));
            font_Content = new XFont(fontNameContent, FontSize_Content, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            font_Content_14 = new XFont(fontNameContent, FontSize_14, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            font_HeadPage_Name = new XFont(fontNameTitle, FontSize_HeadPage_Name, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            font_HeadPage_Date = new XFont(fontNameTitle, FontSize_HeadPage_Date, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));

            // A new document on every run; pages from an earlier run are not carried over.
            pdfDocument = new PdfDocument();

            // Create an empty page 标题页面生成
            PdfPage page = pdfDocument.AddPage();

            // The title page is page 1 and sets its own A5 landscape size before drawing.
            DrawTitlePage(page);
            XUnit pageWidth = page.Width;
            XUnit pageHeight = page.Height;
            // Page numbers for the section pages start at 2 because the title page is 1; each
            // added page takes num and then increments it, so the first section prints "02".
            int num = 2;
            LeftPageItem item = null;
            // =1 
            if (listpages.ContainsKey(CreatePDFPageEnum.Swing))
            {
                // item is reused for every section, so each block reads its own entry before
                // checking the toggle.
                item = listpages[CreatePDFPageEnum.Swing];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_swing = pdfDocument.AddPage();
                    // CreateNormalPage must run first because it sets the page size that the
                    // content builder reads for its layout.
                    CreateNormalPage(page_swing, item.title, item.comment, (num++).ToString("00"));
                    // Pictures 0 to 3 go in one row with a single-cell caption under each, taken
                    // from the four strings in order.
                    CreateSwingPage(page_swing, 0, 3, new string[] {
                        SnapShotPDFController.CurrentLanguage_Address,
                        SnapShotPDFController.CurrentLanguage_Top,
                        SnapShotPDFController.CurrentLanguage_Impact,
                        SnapShotPDFController.CurrentLanguage_Finish });
                }
            }

            // =2 Position at Address
            if (listpages.ContainsKey(CreatePDFPageEnum.Position_at_Address))
            {
                item = listpages[CreatePDFPageEnum.Position_at_Address];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Position_at_Address = pdfDocument.AddPage();
                    CreateNormalPage(page_Position_at_Address, item.title, item.comment, (num++).ToString("00"));
                    Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();
                    // Fills dic with three tables (forward tilt, side tilt, rotations) from the
                    // keys chosen for page 3, which are "5-1", "6-1", "7-1" and "7-2".
                    getThresholdValue_ForwardTilt(dic, dicValue, 3);

                    // Pictures 4 to 6, one per table in dic (keys 0 to 2), with 3x3 tables; the
                    // indices and the dictionary keys must match in count.
                    GenerateContentNormalPage(page_Position_at_Address, 4, 6, dic, 3, 3);
                }
            }

            //// =3 Position at Top
            if (listpages.ContainsKey(CreatePDFPageEnum.Position_at_Top))
            {
                item = listpages[CreatePDFPageEnum.Position_at_Top];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Position_at_Top = pdfDocument.AddPage();
                    CreateNormalPage(page_Position_at_Top, item.title, item.comment, (num++).ToString("00"));
                    Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();
                    // Page 4 reads keys "8-1", "9-1", "10-1" and "10-2", plus their _Min and _Max
                    // entries.
                    getThresholdValue_ForwardTilt(dic, dicValue, 4);

                    // Pictures 7 to 9 use the same three-table layout as the address page.
                    GenerateContentNormalPage(page_Position_at_Top, 7, 9, dic, 3, 3);
                }
            }

            //// =4 Position at Impact
            if (listpages.ContainsKey(CreatePDFPageEnum.Position_at_Impact))
            {
                item = listpages[CreatePDFPageEnum.Position_at_Impact];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Position_at_Impact = pdfDocument.AddPage();
                    CreateNormalPage(page_Position_at_Impact, item.title, item.comment, (num++).ToString("00"));
                    Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();
                    // Page 5 reads keys "11-1", "12-1", "13-1" and "13-2".
                    getThresholdValue_ForwardTilt(dic, dicValue, 5);

                    // Pictures 10 to 12 use the same three-table layout.
                    GenerateContentNormalPage(page_Position_at_Impact, 10, 12, dic, 3, 3);
                }
            }

            //// =5 Lead Wrist Set Angle
            if (listpages.ContainsKey(CreatePDFPageEnum.Lead_Wrist_Set_Angle))
            {
                item = listpages[CreatePDFPageEnum.Lead_Wrist_Set_Angle];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Lead_Wrist_Set_Angle = pdfDocument.AddPage();
                    CreateNormalPage(page_Lead_Wrist_Set_Angle, item.title, item.comment, (num++).ToString("00"));

                    Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();

                    // The first and last tables hold only a label at cell 0 and a value at cell 2,
                    // so in a 2x3 table they fill the top row's first and last columns.
                    List<PDFThresholdItem> lst_14_1 = new List<PDFThresholdItem>();
                    lst_14_1.Add(new PDFThresholdItem(0, SnapShotPDFController.CurrentLanguage_Address));
                    lst_14_1.Add(new PDFThresholdItem(2, dicValue["14-1"] + "°"));
                    dic.Add(0, lst_14_1);

                    List<PDFThresholdItem> lst_15_1 = new List<PDFThresholdItem>();
                    // True when the value lies between min and max inclusive; createTable draws
                    // true values in gray and false ones in red. For example, 85 with a range of
                    // 80 to 90 gives true and a gray value.
                    bool isOverRange_15_1 = (int.Parse(dicValue["15-1"]) >= int.Parse(dicValue["15-1_Min"]) && int.Parse(dicValue["15-1"]) <= int.Parse(dicValue["15-1_Max"]));
                    // Cells 1 to 5 of a 3-column table: Result and Range on the top row, then
                    // label, value and range on the second row.
                    lst_15_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
                    lst_15_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
                    lst_15_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_Top));
                    lst_15_1.Add(new PDFThresholdItem(4, dicValue["15-1"] + "°", isOverRange_15_1));
                    // Range text such as "80° - 90°" is built from the raw min and max strings
                    // with no reordering.
                    var range_15_1 = dicValue["15-1_Min"] + "° - " + dicValue["15-1_Max"] + "°";
                    lst_15_1.Add(new PDFThresholdItem(5, range_15_1));
                    dic.Add(1, lst_15_1);

                    List<PDFThresholdItem> lst_16_1 = new List<PDFThresholdItem>();
                    bool isOverRange_16_1 = (int.Parse(dicValue["16-1"]) >= int.Parse(dicValue["16-1_Min"]) && int.Parse(dicValue["16-1"]) <= int.Parse(dicValue["16-1_Max"]));
                    lst_16_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
                    lst_16_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
                    lst_16_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_MaxSet));
                    lst_16_1.Add(new PDFThresholdItem(4, dicValue["16-1"] + "°", isOverRange_16_1));
                    var range_16_1 = dicValue["16-1_Min"] + "° - " + dicValue["16-1_Max"] + "°";
                    lst_16_1.Add(new PDFThresholdItem(5, range_16_1));
                    dic.Add(2, lst_16_1);

                    List<PDFThresholdItem> lst_17_1 = new List<PDFThresholdItem>();
                    lst_17_1.Add(new PDFThresholdItem(0, SnapShotPDFController.CurrentLanguage_Impact));
                    lst_17_1.Add(new PDFThresholdItem(2, dicValue["17-1"] + "°"));
                    dic.Add(3, lst_17_1);

                    // Four pictures (13 to 16) match the four tables at keys 0 to 3; each table is
                    // 2 rows by 3 columns, 40 points tall.
                    GenerateContentNormalPage(page_Lead_Wrist_Set_Angle, 13, 16, dic, 2, 3);
                }
            }


            //// =6 Lead Arm Adduction Angle
            if (listpages.ContainsKey(CreatePDFPageEnum.Lead_Arm_Adduction_Angle))
            {
                item = listpages[CreatePDFPageEnum.Lead_Arm_Adduction_Angle];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Lead_Arm_Adduction_Angle = pdfDocument.AddPage();
                    CreateNormalPage(page_Lead_Arm_Adduction_Angle, item.title, item.comment, (num++).ToString("00"));
                    Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();

                    List<PDFThresholdItem> lst_18_1 = new List<PDFThresholdItem>();
                    lst_18_1.Add(new PDFThresholdItem(0, SnapShotPDFController.CurrentLanguage_Address));
                    lst_18_1.Add(new PDFThresholdItem(2, dicValue["18-1"] + "°"));
                    // Same layout as the wrist page, with key groups 18 to 21 instead of 14 to 17.
                    dic.Add(0, lst_18_1);

                    List<PDFThresholdItem> lst_19_1 = new List<PDFThresholdItem>();
                    bool isOverRange_19_1 = (int.Parse(dicValue["19-1"]) >= int.Parse(dicValue["19-1_Min"]) && int.Parse(dicValue["19-1"]) <= int.Parse(dicValue["19-1_Max"]));
                    lst_19_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
                    lst_19_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
                    lst_19_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_Top));
                    lst_19_1.Add(new PDFThresholdItem(4, dicValue["19-1"] + "°", isOverRange_19_1));
                    var range_19_1 = dicValue["19-1_Min"] + "° - " + dicValue["19-1_Max"] + "°";
                    lst_19_1.Add(new PDFThresholdItem(5, range_19_1));
                    dic.Add(1, lst_19_1);

                    List<PDFThresholdItem> lst_20_1 = new List<PDFThresholdItem>();
                    bool isOverRange_20_1 = (int.Parse(dicValue["20-1"]) >= int.Parse(dicValue["20-1_Min"]) && int.Parse(dicValue["20-1"]) <= int.Parse(dicValue["20-1_Max"]));
                    lst_20_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
                    lst_20_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
                    lst_20_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_Min));
                    lst_20_1.Add(new PDFThresholdItem(4, dicValue["20-1"] + "°", isOverRange_20_1));
                    var range_20_1 = dicValue["20-1_Min"] + "° - " + dicValue["20-1_Max"] + "°";
                    lst_20_1.Add(new PDFThresholdItem(5, range_20_1));
                    dic.Add(2, lst_20_1);

                    List<PDFThresholdItem> lst_21_1 = new List<PDFThresholdItem>();
                    lst_21_1.Add(new PDFThresholdItem(0, SnapShotPDFController.CurrentLanguage_Impact));
                    lst_21_1.Add(new PDFThresholdItem(2, dicValue["21-1"] + "°"));
                    dic.Add(3, lst_21_1);

                    // Pictures 17 to 20 with the four tables built above.
                    GenerateContentNormalPage(page_Lead_Arm_Adduction_Angle, 17, 20, dic, 2, 3);
                }
            }

            //// =7 Kinematic Sequence
            if (listpages.ContainsKey(CreatePDFPageEnum.Kinematic_Sequence))
            {
                item = listpages[CreatePDFPageEnum.Kinematic_Sequence];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Kinematic_Sequence = pdfDocument.AddPage();
                    CreateNormalPage(page_Kinematic_Sequence, item.title, item.comment, (num++).ToString("00"));
                    // The transition phase value is turned into display text by
                    // SnapShotPDFController before its dashes are drawn as arrows.
                    DrawKinematicSequencePage(page_Kinematic_Sequence, SnapShotPDFController.CurrentLanguage_TransitionPhase(dicValue["transitionPhase"]));
                }
            }

            //// =8 pelvis Sway Thrust Lift 骨盆
            if (listpages.ContainsKey(CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift))
            {
                item = listpages[CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_Pelvis_Sway_Thrust_Lift = pdfDocument.AddPage();
                    CreateNormalPage(page_Pelvis_Sway_Thrust_Lift, item.title, item.comment, (num++).ToString("00"));

                    // Reads keys 22-x for the top table and 23-x for the impact table, each with
                    // _Min and _Max entries.
                    CreatePelvisThrustLiftPage(page_Pelvis_Sway_Thrust_Lift, dicValue);
                }
            }

            //// = 9,10 instant impact position
            if (listpages.ContainsKey(CreatePDFPageEnum.Downswing_Phase))
            {
                item = listpages[CreatePDFPageEnum.Downswing_Phase];
                if (item != null && item.togCheck.IsCheck)
                {
                    PdfPage page_compar = pdfDocument.AddPage();
                    CreateNormalPage(page_compar, item.title, item.comment, (num++).ToString("00"));

                    // Pictures 28 to 31 with their captions, laid out like the swing page.
                    CreateSwingPage(page_compar, 28, 31, new string[] {
                        SnapShotPDFController.CurrentLanguage_PelvisPeak,
                        SnapShotPDFController.CurrentLanguage_RibcagePeak,
                        SnapShotPDFController.CurrentLanguage_LeadArmPeak,
                        SnapShotPDFController.CurrentLanguage_ClubPeak });

                    XGraphics graphics = XGraphics.FromPdfPage(page_compar);
                    graphics.Dispose();
                }
            }


            //=11 radar chart
            if (listpages.ContainsKey(CreatePDFPageEnum.RadarData))
            {
                item = listpages[CreatePDFPageEnum.RadarData];
                if (item != null && item.togCheck.IsCheck)
                {
                    // The radar page is added, and takes a page number, only when config exists
                    // and its radar type is one of the two handled by CreateRadarPage.
                    if (config != null && (config.radarType == RadarType.FilghtScope || config.radarType == RadarType.TrackMan))
                    {
                        PdfPage page_radarChart = pdfDocument.AddPage();
                        CreateNormalPage(page_radarChart, item.title, item.comment, (num++).ToString("00"));
                        CreateRadarPage(page_radarChart, config, config.radarType);
                    }
                }
            }

            // Only the save step is inside try/catch; errors while building pages propagate to the
            // caller instead.
            bool isSuccess = false;
            try
            {
                // An existing file at the target path is deleted before saving, so a failed save
                // after this point leaves no file there.
                if (System.IO.File.Exists(_fileName))
                {
                    System.IO.File.Delete(_fileName);
                }
				pdfDocument.Save(_fileName);
                isSuccess = true;
            }
            catch (Exception e)
            {
                Debug.Log("保存PDF出现异常：" + e.ToString());
                isSuccess = false;
            }
            Debug.Log("wanc：" + _fileName);
            // Reached after both a successful and a failed save, so the callback receives the
            // matching flag in either case.
            if (ac != null)
            {
                ac.Invoke(isSuccess, _fileName);
            }
        }

        #region 3rd page create

        /// <summary>
        /// Draws a background, a radar-type logo and one tile per radar value in a grid of four
        /// columns. Values come from DataManager.ReadFlightScopeData(config). Tile i sits at row i
        /// / 4 and column i % 4, with x = (0.26 + column * 0.14) * width and y = (0.235 + row *
        /// 0.15) * height. For example, i = 5 is row 1, column 1, giving x = 0.40 of the width and
        /// y = 0.385 of the height.
        /// </summary>
        private void CreateRadarPage(PdfPage page, HitConfigData config, RadarType type)
        {
            XGraphics gfx = XGraphics.FromPdfPage(page);
            XUnit pageWidth = page.Width;
            XUnit pageHeight = page.Height;

            // pelvis pic
            XImage imgP = XImage.FromFile(picRootDirPath + "/PDFImage/PelvisBg.png");
            gfx.DrawImage(imgP, _startX * pageWidth, pageHeight * _AllPicYPos,
                pageWidth * 0.9f, pageHeight * 0.5f);
            // for radar
            XImage imgFR = null;
            // Any type other than the first checked one gets the second logo; StartGeneratePDF
            // only calls this method for those two types.
            if (type == RadarType.FilghtScope)
            {
                imgFR = XImage.FromFile(picRootDirPath + "/PDFImage/FlightScope_03.png");
            }
            else
            {
                imgFR = XImage.FromFile(picRootDirPath + "/PDFImage/trackman_03.png");
            }

            // The logo is scaled by its own size (30%) rather than by the page, so its drawn size
            // follows the image file.
            gfx.DrawImage(imgFR, (_startX + 0.1f) * pageWidth, pageHeight * (_AllPicYPos + 0.05f), imgFR.Width * 0.3f, imgFR.Height * 0.3f);
            XImage imgBallR = XImage.FromFile(picRootDirPath + "/PDFImage/radarBg.png");

            RadarRealData radarRealData = Client.Utils.Singleton<DataManager>.Instance.ReadFlightScopeData(config);
            FlightScopeDataItem[] radarDatas = radarRealData.getChildList();
            RadarDetailItem[] radarDetailItemArray = new RadarDetailItem[12];

            // Tile size and gap are fractions of the page: each step is 0.12 + 0.02 of the width
            // across and 0.13 + 0.02 of the height down.
            float picWidth = 0.12f, picHeight = 0.13f;
            float picOffset = 0.02f;
            for (int i = 0; i < radarDatas.Length; i++)
            {
                int rowsNum = i / 4;
                int colsNum = i % 4;
                XUnit x = (XUnit)((_startX + 0.22f + colsNum * (picWidth + picOffset)) * pageWidth);
                XUnit y = (XUnit)(pageHeight * (_AllPicYPos + 0.05f + rowsNum * (picHeight + picOffset)));
                gfx.DrawImage(imgBallR, x, y, picWidth * pageWidth, picHeight * pageHeight);
                XSolidBrush brush = new XSolidBrush();
                brush.Color = XColor.FromArgb(31, 181, 171);

                // One RadarDetailItem on this GameObject is reused to format every value; it is
                // added only the first time none is found.
                RadarDetailItem detailItem = this.gameObject.GetComponent<RadarDetailItem>();
                if (detailItem == null)
                    detailItem = this.gameObject.AddComponent<RadarDetailItem>();

                string name = string.Empty;
                string content = string.Empty;
                string unitName = string.Empty;
                // setContent fills name, unit and value text through its ref parameters, and the
                // three are drawn at 0.02, 0.06 and 0.10 of the page height below the tile top.
                detailItem.setContent(radarDatas[i], ref name, ref unitName, ref content);
                gfx.DrawString(name, font_Content, brush, new XRect(x, y + 0.02f * pageHeight, picWidth * pageWidth, 0.05f), XStringFormat.Center);
                gfx.DrawString(unitName + string.Empty, font_Content_14, XBrushes.White, new XRect(x, y + 0.06f * pageHeight, picWidth * pageWidth, 0.05f), XStringFormat.Center);
                gfx.DrawString(content + string.Empty, font_Content, brush, new XRect(x, y + 0.10f * pageHeight, picWidth * pageWidth, 0.05f), XStringFormat.Center);
            }

            // Images and graphics are disposed only after the loop, because every tile reuses
            // imgBallR.
            imgFR.Dispose();
            imgBallR.Dispose();
            imgP.Dispose();
            gfx.Dispose();

        }
        #endregion

        #region 4-6page create
        /// <summary>
        /// Draws two picture pairs and two 4x4 tables for the pelvis measurements at top (22-x) and
        /// impact (23-x). Each pair is a black panel with a captured picture fitted to the panel
        /// width and centred vertically (pictures 1 and 2), plus a background panel with a second
        /// picture in its lower half (22 and 23). The tables show sway, thrust and lift values with
        /// their ranges.
        /// </summary>
        private void CreatePelvisThrustLiftPage(PdfPage page, Dictionary<string, string> dic)
        {
            XGraphics gfx = XGraphics.FromPdfPage(page);
            XUnit pageWidth = page.Width;
            XUnit pageHeight = page.Height;
            XImage imgP_up = XImage.FromFile(SnapShotPDFController.picPath[1]);
            XImage imgP_up2 = XImage.FromFile(SnapShotPDFController.picPath[22]);
            XImage imgRib_F = XImage.FromFile(SnapShotPDFController.picPath[2]);
            XImage imgRib_F_up = XImage.FromFile(SnapShotPDFController.picPath[23]);

            // Layout fractions: 0.50 is the panel height as a share of page height, and 0.19 and
            // 0.25 are panel widths as shares of page width.
            float TabelTopGap1 = 0.50f; //骨盆界面
            float TabelTopGap2 = 0.19f; //骨盆界面
            float picOffset1 = 0.01f //骨盆界面
           ;
            float fgap = 0.15f; //骨盆界面
            float picWidth = 0.25f;

            XImage imgPelvisBg = XImage.FromFile(picRootDirPath + "/PDFImage/PelvisBg.png");
            XImage imgblackBg = XImage.FromFile(picRootDirPath + "/PDFImage/blackBg.png");

            //P1_1
            gfx.DrawImage(imgblackBg, _startX * pageWidth, pageHeight * _AllPicYPos, pageWidth * TabelTopGap2, pageHeight * TabelTopGap1);
            // Height that keeps picture 1's aspect ratio at the panel width; for example, a 0.19 *
            // 600 = 114-point panel with a 400x300 picture gives 85.5 points.
            XUnit P1_y_offset = (XUnit)(pageWidth * TabelTopGap2  //imgblackBg Width
                * imgP_up.PixelHeight / imgP_up.PixelWidth);      //下方图片缩放比例
            // Centring: half of the spare panel height, (0.50 * height - P1_y_offset) / 2, is
            // added to the top edge.
            gfx.DrawImage(imgP_up, _startX * pageWidth, pageHeight * _AllPicYPos
                + (pageHeight * TabelTopGap1 - P1_y_offset) / 2,
                pageWidth * TabelTopGap2, P1_y_offset);
            imgP_up.Dispose();
            //P1
            gfx.DrawImage(imgPelvisBg, (_startX + TabelTopGap2) * pageWidth, pageHeight * _AllPicYPos, pageWidth * picWidth, pageHeight * TabelTopGap1);
            // The second picture starts 0.15 of the page height below the top and is 0.25 high,
            // inside the 0.50-high background.
            gfx.DrawImage(imgP_up2, (_startX + TabelTopGap2) * pageWidth, pageHeight * (_AllPicYPos + fgap), pageWidth * picWidth, pageHeight * TabelTopGap1 / 2f);
            imgP_up2.Dispose();


            //P2_1
            gfx.DrawImage(imgblackBg, ((_startX + 0.025f + picWidth + TabelTopGap2) + picOffset1) * pageWidth, pageHeight * _AllPicYPos
                , pageWidth * TabelTopGap2, pageHeight * TabelTopGap1);
            // Reuses P1_y_offset, the height taken from picture 1's aspect ratio, for picture 2.
            gfx.DrawImage(imgRib_F, ((_startX + 0.025f + picWidth + TabelTopGap2) + picOffset1) * pageWidth, pageHeight * _AllPicYPos
                + (pageHeight * TabelTopGap1 - P1_y_offset) / 2
                , pageWidth * TabelTopGap2, P1_y_offset);
            imgRib_F.Dispose();
            //P2
            XUnit P3_offX = (XUnit)((_startX + 0.025f + TabelTopGap2 * 2 + picOffset1 + picWidth) * pageWidth);
            gfx.DrawImage(imgPelvisBg, P3_offX, pageHeight * _AllPicYPos, pageWidth * picWidth, pageHeight * TabelTopGap1);
            gfx.DrawImage(imgRib_F_up, P3_offX, pageHeight * (_AllPicYPos + fgap), pageWidth * picWidth, pageHeight * TabelTopGap1 / 2f);
            imgRib_F_up.Dispose();

            imgPelvisBg.Dispose();
            imgblackBg.Dispose();


            // Cell indices in a 4-column table: 2 and 3 are the top-row headers, 4 is the phase
            // label, and each measurement row puts its name, value and range in columns 1 to 3 (5
            // to 7, 9 to 11, 13 to 15).
            List<PDFThresholdItem> lst1 = new List<PDFThresholdItem>();
            lst1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Result));
            lst1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_Range));
            lst1.Add(new PDFThresholdItem(4, SnapShotPDFController.CurrentLanguage_Top));
            lst1.Add(new PDFThresholdItem(5, SnapShotPDFController.CurrentLanguage_Sway));
            // isOverRange parses the raw stored values, so the range check uses numbers from
            // before the unit-rate conversion applied in the text.
            lst1.Add(new PDFThresholdItem(6, this.getSwayStr(dic["22-1"]), this.isOverRange(dic["22-1"], dic["22-1_Min"], dic["22-1_Max"])));
            var sway_str = getSwayStr(dic["22-1_Min"]) + "-" + getSwayStr(dic["22-1_Max"]);
            lst1.Add(new PDFThresholdItem(7, sway_str));

            lst1.Add(new PDFThresholdItem(9, SnapShotPDFController.CurrentLanguage_Thrust));
            lst1.Add(new PDFThresholdItem(10, getThrustStr(dic["22-2"]), this.isOverRange(dic["22-2"], dic["22-2_Min"], dic["22-2_Max"])));
            var thrust_str = getThrustStr(dic["22-2_Min"]) + "-" + getThrustStr(dic["22-2_Max"]);
            lst1.Add(new PDFThresholdItem(11, thrust_str));

            lst1.Add(new PDFThresholdItem(13, SnapShotPDFController.CurrentLanguage_Lift));
            lst1.Add(new PDFThresholdItem(14, getLiftStr(dic["22-3"]), this.isOverRange(dic["22-3"], dic["22-3_Min"], dic["22-3_Max"])));
            var lift_str = getLiftStr(dic["22-3_Min"]) + "-" + getLiftStr(dic["22-3_Max"]);
            lst1.Add(new PDFThresholdItem(15, lift_str));
            // Each table is 64 points tall (4 rows of 16) and 20 points narrower than the combined
            // panel width of 0.44 of the page.
            var tableForm1 = createTable(gfx, (XUnit)(pageWidth * (TabelTopGap2 + picWidth) - 20), 4 * 16, 4, 4, lst1);
            gfx.DrawImage(tableForm1, _startX, pageHeight * (_AllPicYPos + TabelTopGap1));

            List<PDFThresholdItem> lst2 = new List<PDFThresholdItem>();
            lst2.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Result));
            lst2.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_Range));
            lst2.Add(new PDFThresholdItem(4, SnapShotPDFController.CurrentLanguage_Impact));
            lst2.Add(new PDFThresholdItem(5, SnapShotPDFController.CurrentLanguage_Sway));
            lst2.Add(new PDFThresholdItem(6, this.getSwayStr(dic["23-1"]), this.isOverRange(dic["23-1"], dic["23-1_Min"], dic["23-1_Max"])));
            var sway_str1 = getSwayStr(dic["23-1_Min"]) + "-" + getSwayStr(dic["23-1_Max"]);
            lst2.Add(new PDFThresholdItem(7, sway_str1));

            lst2.Add(new PDFThresholdItem(9, SnapShotPDFController.CurrentLanguage_Thrust));
            lst2.Add(new PDFThresholdItem(10, getThrustStr(dic["23-2"]), this.isOverRange(dic["23-2"], dic["23-2_Min"], dic["23-2_Max"])));
            var thrust_str1 = getThrustStr(dic["23-2_Min"]) + "-" + getThrustStr(dic["23-2_Max"]);
            lst2.Add(new PDFThresholdItem(11, thrust_str1));

            lst2.Add(new PDFThresholdItem(13, SnapShotPDFController.CurrentLanguage_Lift));
            lst2.Add(new PDFThresholdItem(14, getLiftStr(dic["23-3"]), this.isOverRange(dic["23-3"], dic["23-3_Min"], dic["23-3_Max"])));
            var lift_str1 = getLiftStr(dic["23-3_Min"]) + "-" + getLiftStr(dic["23-3_Max"]);
            lst2.Add(new PDFThresholdItem(15, lift_str1));
            var tableForm2 = createTable(gfx, (XUnit)(pageWidth * (TabelTopGap2 + picWidth) - 20), 4 * 16, 4, 4, lst2);
            // The second table starts at the left edge of the middle panel, plus 10 points.
            gfx.DrawImage(tableForm2, pageWidth * (_startX + picWidth + TabelTopGap2) + 10, pageHeight * (_AllPicYPos + TabelTopGap1));

            tableForm1.Dispose();
            tableForm2.Dispose();
            gfx.Dispose();
        }

        /// <summary>
        /// Turns four captions into single-cell tables (keys 0 to 3) and draws pictures start to
        /// end above them; the range must cover exactly four pictures for the key lookups to
        /// succeed.
        /// </summary>
        private void CreateSwingPage(PdfPage page, int start, int end, string[] array)
        {
            Dictionary<int, List<PDFThresholdItem>> dic = new Dictionary<int, List<PDFThresholdItem>>();
            List<PDFThresholdItem> lst1 = new List<PDFThresholdItem>();
            lst1.Add(new PDFThresholdItem(0, array[0]));
            dic.Add(0, lst1);
            List<PDFThresholdItem> lst2 = new List<PDFThresholdItem>();
            lst2.Add(new PDFThresholdItem(0, array[1]));
            dic.Add(1, lst2);
            List<PDFThresholdItem> lst3 = new List<PDFThresholdItem>();
            lst3.Add(new PDFThresholdItem(0, array[2]));
            dic.Add(2, lst3);
            List<PDFThresholdItem> lst4 = new List<PDFThresholdItem>();
            lst4.Add(new PDFThresholdItem(0, array[3]));
            dic.Add(3, lst4);

            // A 1x1 table is 20 points tall, so each caption sits centred in a 20-point strip
            // under its picture.
            GenerateContentNormalPage(page, start, end, dic, 1, 1);
        }

        /// <summary>
        /// Converts a raw sway value with the current unit rate, rounds it to one decimal through a
        /// "0.0" string round trip, and adds a direction letter. Positive values get "T" and
        /// negative ones get "A" with the sign removed. For example, with a rate of 1, "-12.36"
        /// becomes -12.4 and then "12.4A".
        /// </summary>
        private string getSwayStr(string str)
        {
            var ford = float.Parse((float.Parse(str) * SnapShotPDFController.CurrentTurnOverRate).ToString("0.0"));
            if (ford > 0)
            {
                return ford + "T";
            }
            else if (ford < 0)
            {
                return -ford + "A";
            }
            return ford + string.Empty;
        }

        /// <summary>
        /// Same conversion as getSwayStr, using "F" for positive and "B" for negative values.
        /// </summary>
        private string getThrustStr(string str)
        {
            var ford = float.Parse((float.Parse(str) * SnapShotPDFController.CurrentTurnOverRate).ToString("0.0"));
            if (ford > 0)
            {
                return ford + "F";
            }
            else if (ford < 0)
            {
                return -ford + "B";
            }
            return ford + string.Empty;
        }
        /// <summary>
        /// Same conversion as getSwayStr, using "U" for positive and "D" for negative values.
        /// </summary>
        private string getLiftStr(string str)
        {
            var ford = float.Parse((float.Parse(str) * SnapShotPDFController.CurrentTurnOverRate).ToString("0.0"));
            if (ford > 0)
            {
                return ford + "U";
            }
            else if (ford < 0)
            {
                return -ford + "D";
            }
            return ford + string.Empty;
        }
        /// <summary>
        /// Returns true when the value lies within min and max inclusive, comparing as floats; any
        /// of the three strings that is not a number makes float.Parse throw.
        /// </summary>
        public bool isOverRange(string str1, string strMin, string strMax)
        {
            return (float.Parse(str1) >= float.Parse(strMin) && float.Parse(str1) <= float.Parse(strMax));
        }
        #endregion

        /// <summary>
        /// Formats an integer angle with its direction: k = 1 gives the long words and k = 2 the
        /// one-letter forms used in ranges. Negative values use their absolute value, so "-7" with
        /// k = 2 gives "7°B". Positive values keep the original text, and zero or any other k
        /// returns the text unchanged.
        /// </summary>
        private string getForwardStr(string str, int k)
        {
            if (k == 1)
            {
                var ford = int.Parse(str);
                if (ford > 0)
                {
                    return str + "°Forward";
                }
                else if (ford < 0)
                {
                    return Math.Abs(ford) + "°Back";
                }
                else if (ford == 0)
                {
                    return str;
                }
            }
            else if (k == 2)
            {
                var ford = int.Parse(str);
                if (ford > 0)
                {
                    return str + "°F";
                }
                else if (ford < 0)
                {
                    return Math.Abs(ford) + "°B";
                }
                else if (ford == 0)
                {
                    return str;
                }

            }
            return str;
        }

        /// <summary>
        /// Formats both bounds with the given formatter in short form and puts the one with the
        /// smaller absolute value first. For example, min "-10" and max "5" with getForwardStr give
        /// "5°F - 10°B", because |-10| &gt; |5|.
        /// </summary>
        private string getForwardTiltRange(string strMin, string strMax, Func<string, int, string> func)
        {
            var min = int.Parse(strMin);
            var max = int.Parse(strMax);

            var ford = func(strMin, 2);
            var ford1 = func(strMax, 2);

            if (Mathf.Abs(min) > Mathf.Abs(max))
            {
                return ford1 + " - " + ford;
            }
            return ford + " - " + ford1;
        }

        /// <summary>
        /// Negative angles read as "Away" and positive ones as "Toward" (spelled "Torward" in the
        /// output); k follows the same long or short rule as getForwardStr.
        /// </summary>
        private string getSideTiltdStr(string str, int k)
        {
            if (k == 1)
            {
                var ford = int.Parse(str);
                if (ford < 0)
                {
                    return Math.Abs(ford) + "°Away";
                }
                else if (ford > 0)
                {
                    return Math.Abs(ford) + "°Torward";
                }
                else if (ford == 0)
                {
                    return str;
                }
            }
            else if (k == 2)
            {
                var ford = int.Parse(str);
                if (ford < 0)
                {
                    return Math.Abs(ford) + "°A";
                }
                else if (ford > 0)
                {
                    return Math.Abs(ford) + "°T";
                }
                else if (ford == 0)
                {
                    return str;
                }
            }
            return str;
        }

        /// <summary>
        /// Positive angles read as "Open" and negative ones as "Closed", in long or short form by
        /// k.
        /// </summary>
        private string getRotationStr(string str, int k)
        {
            if (k == 1)
            {
                var ford = int.Parse(str);
                if (ford > 0)
                {
                    return str + "°Open";
                }
                else if (ford < 0)
                {
                    return Math.Abs(ford) + "°Closed";
                }
                else if (ford == 0)
                {
                    return str;
                }
            }
            else if (k == 2)
            {
                var ford = int.Parse(str);
                if (ford > 0)
                {
                    return str + "°O";
                }
                else if (ford < 0)
                {
                    return Math.Abs(ford) + "°C";
                }
                else if (ford == 0)
                {
                    return str;
                }
            }
            return str;
        }

        /// <summary>
        /// Rebuilds dic with three tables for a position page: forward tilt, side tilt, and ribcage
        /// plus pelvis rotation. Values, ranges and range flags come from setForwardTiltValue. Any
        /// existing entries are cleared first, so keys 0 to 2 are always added fresh.
        /// </summary>
        private void getThresholdValue_ForwardTilt(Dictionary<int, List<PDFThresholdItem>> dic, Dictionary<string, string> dicValue, int pageNum)
        {
            string str5_1_value = string.Empty;
            string str5_1_range = string.Empty;

            string str6_1_value = string.Empty;
            string str6_1_range = string.Empty;

            string str7_1_value = string.Empty;
            string str7_1_range = string.Empty;

            string str7_2_value = string.Empty;
            string str7_2_range = string.Empty;

            bool isOverRange_5_1 = false;
            bool isOverRange_6_1 = false;
            bool isOverRange_7_1 = false;
            bool isOverRange_7_2 = false;
            setForwardTiltValue(pageNum, ref str5_1_value, ref str5_1_range, ref isOverRange_5_1,
                ref str6_1_value, ref str6_1_range, ref isOverRange_6_1,
                ref str7_1_value, ref str7_1_range, ref isOverRange_7_1,
                ref str7_2_value, ref str7_2_range, ref isOverRange_7_2, dicValue);

            dic.Clear();
            List<PDFThresholdItem> lst_5_1 = new List<PDFThresholdItem>();
            lst_5_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
            lst_5_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
            lst_5_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_ForwardTilt));
            lst_5_1.Add(new PDFThresholdItem(4, str5_1_value, isOverRange_5_1));
            lst_5_1.Add(new PDFThresholdItem(5, str5_1_range));
            dic.Add(0, lst_5_1);

            List<PDFThresholdItem> lst_6_1 = new List<PDFThresholdItem>();
            lst_6_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
            lst_6_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
            lst_6_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_SideTilt));
            lst_6_1.Add(new PDFThresholdItem(4, str6_1_value, isOverRange_6_1));
            lst_6_1.Add(new PDFThresholdItem(5, str6_1_range));
            dic.Add(1, lst_6_1);

            List<PDFThresholdItem> lst_7_1 = new List<PDFThresholdItem>();
            lst_7_1.Add(new PDFThresholdItem(1, SnapShotPDFController.CurrentLanguage_Result));
            lst_7_1.Add(new PDFThresholdItem(2, SnapShotPDFController.CurrentLanguage_Range));
            lst_7_1.Add(new PDFThresholdItem(3, SnapShotPDFController.CurrentLanguage_RibcageRotation));
            // The third table also fills cells 6 to 8, a third row in a 3-column table, which is
            // why these pages pass three rows to GenerateContentNormalPage.
            lst_7_1.Add(new PDFThresholdItem(4, str7_1_value, isOverRange_7_1));
            lst_7_1.Add(new PDFThresholdItem(5, str7_1_range));
            lst_7_1.Add(new PDFThresholdItem(6, SnapShotPDFController.CurrentLanguage_PelvisRotation));
            lst_7_1.Add(new PDFThresholdItem(7, str7_2_value, isOverRange_7_2));
            lst_7_1.Add(new PDFThresholdItem(8, str7_2_range));
            dic.Add(2, lst_7_1);
        }

        #region  store function
        /// <summary>
        /// Draws captured picture 21 across 90% of the page width, the sequence text under it and a
        /// unit label placed relative to the header icon; it uses its own margins of 0.05 and 0.18
        /// instead of the class fields.
        /// </summary>
        private void DrawKinematicSequencePage(PdfPage page, string sortStr)
        {
            XGraphics gfx = XGraphics.FromPdfPage(page);
            float startX = 0.05f;
            float AllPicYPos = 0.18f;
            XUnit pageWidth = page.Width;
            XUnit pageHeight = page.Height;

            XImage imgKinematic = XImage.FromFile(SnapShotPDFController.picPath[21]);
            gfx.DrawImage(imgKinematic,
                pageWidth * startX,
                pageHeight * AllPicYPos,
                pageWidth * 0.9f, pageHeight * 0.5f);

            // Dashes become arrows, so a sequence string such as "Pelvis-Ribcage-Arm" is drawn as
            // "Pelvis->Ribcage->Arm".
            sortStr = sortStr.Replace("-", "->");
            gfx.DrawString(sortStr, font_Content_14, XBrushes.Gray, new XRect(pageWidth * startX, pageHeight * AllPicYPos + pageHeight * 0.5f, pageWidth * 0.9f, pageHeight * 0.05f), XStringFormat.Center);

            // Positioned from normalPage_top_LeftIcon, 5 points right and 30 points below the
            // icon's top-left corner.
            gfx.DrawString("Unit:deg/sec", font_Content_14, XBrushes.Gray, new XRect(pageWidth * normalPage_top_LeftIcon.x + 5, pageHeight * normalPage_top_LeftIcon.y + 30, pageWidth * 0.5f, pageHeight * 0.05f), XStringFormat.TopLeft);

            imgKinematic.Dispose();
            gfx.Dispose();
        }

        #endregion
        /// <summary>
        /// Maps a page code to its three key groups and fills the display strings, ranges and
        /// in-range flags through ref parameters. Codes 3, 4 and 5 use 5-7, 8-10 and 11-13; any
        /// other code uses num + 2 to num + 4. Every value is read with int.Parse, so the entries
        /// must hold integer text.
        /// </summary>
        private void setForwardTiltValue(int num, ref string str5_1_value, ref string str5_1_range, ref bool isOverRange_5_1,
            ref string str6_1_value, ref string str6_1_range, ref bool isOverRange_6_1, ref string str7_1_value, ref string str7_1_range,
            ref bool isOverRange_7_1, ref string str7_2_value, ref string str7_2_range, ref bool isOverRange_7_2, Dictionary<string, string> dicValue)
        {
            int param1 = num + 2;
            int param2 = num + 3;
            int param3 = num + 4;

            if (num == 3)
            {//Position at Address
                param1 = 5;
                param2 = 6;
                param3 = 7;
            }
            else if (num == 4)
            {//Position at Top
                param1 = 8;
                param2 = 9;
                param3 = 10;
            }
            else if (num == 5)
            {//Position at Impact
                param1 = 11;
                param2 = 12;
                param3 = 13;
            }

            // The value uses the long wording (k = 1); the ranges use the short forms through
            // getForwardTiltRange.
            str5_1_value = getForwardStr(dicValue[param1 + "-1"], 1);
            str5_1_range = getForwardTiltRange(dicValue[param1 + "-1_Min"], dicValue[param1 + "-1_Max"], this.getForwardStr);
            var val_5_1 = int.Parse(dicValue[param1 + "-1"]);
            var min_5_1 = int.Parse(dicValue[param1 + "-1_Min"]);
            var max_5_1 = int.Parse(dicValue[param1 + "-1_Max"]);
            isOverRange_5_1 = (val_5_1 >= min_5_1 && val_5_1 <= max_5_1);

            str6_1_value = getSideTiltdStr(dicValue[param2 + "-1"], 1);
            str6_1_range = getForwardTiltRange(dicValue[param2 + "-1_Min"], dicValue[param2 + "-1_Max"], this.getSideTiltdStr);
            var val_6_1 = int.Parse(dicValue[param2 + "-1"]);
            var min_6_1 = int.Parse(dicValue[param2 + "-1_Min"]);
            var max_6_1 = int.Parse(dicValue[param2 + "-1_Max"]);
            isOverRange_6_1 = (val_6_1 >= min_6_1 && val_6_1 <= max_6_1);

            str7_1_value = getRotationStr(dicValue[param3 + "-1"], 1);
            str7_1_range = getForwardTiltRange(dicValue[param3 + "-1_Min"], dicValue[param3 + "-1_Max"], this.getRotationStr);
            var val_7_1 = int.Parse(dicValue[param3 + "-1"]);
            var min_7_1 = int.Parse(dicValue[param3 + "-1_Min"]);
            var max_7_1 = int.Parse(dicValue[param3 + "-1_Max"]);
            isOverRange_7_1 = (val_7_1 >= min_7_1 && val_7_1 <= max_7_1);

            // Group param3 holds two measurements, suffix "-1" and "-2", shown as ribcage and
            // pelvis rotation.
            str7_2_value = getRotationStr(dicValue[param3 + "-2"], 1);
            str7_2_range = getForwardTiltRange(dicValue[param3 + "-2_Min"], dicValue[param3 + "-2_Max"], this.getRotationStr);
            var val_7_2 = int.Parse(dicValue[param3 + "-2"]);
            var min_7_2 = int.Parse(dicValue[param3 + "-2_Min"]);
            var max_7_2 = int.Parse(dicValue[param3 + "-2_Max"]);
            isOverRange_7_2 = (val_7_2 >= min_7_2 && val_7_2 <= max_7_2);
        }

        /// <summary>
        /// Lays out pictures startIndex to endIndex in one row over a shared black panel, with a
        /// table from dic[i - startIndex] under each. Picture width is (1 - 2 * 0.04 - 0.005 *
        /// (Count - 1)) / Count of the page width. For example, three pictures give (0.92 - 0.01) /
        /// 3, about 0.303 each, and four give about 0.226. dic must hold keys 0 to Count - 1.
        /// </summary>
        private void GenerateContentNormalPage(PdfPage page, int startIndex, int endIndex, Dictionary<int, List<PDFThresholdItem>> dic, int childRows, int childCols)
        {
            int Count = endIndex - startIndex + 1;
            XGraphics gfx = XGraphics.FromPdfPage(page);
            XUnit pageWidth = page.Width;
            XUnit pageHeight = page.Height;

            // Count comes from the index range, so passing end before start gives zero or a
            // negative count and breaks the width calculation.
            float picWidth = (1 - _startX * 2 - _picOffset * (Count - 1)) / Count;
            //初始化界面：
            XImage imgP = XImage.FromFile(picRootDirPath + "/PDFImage/blackBg.png");

            for (int i = startIndex; i <= endIndex; i++)
            {
                double picOffsetX = pageWidth * (_startX + (picWidth + _picOffset) * (i - startIndex));
                double picOffsetY = pageHeight * _AllPicYPos;

                double picWidthXUnit = pageWidth * picWidth;
                // Each panel is 0.47 of the page height, and the table is drawn directly below
                // that bottom edge.
                double picHeightXUnit = pageHeight * 0.47f;

                gfx.DrawImage(imgP, picOffsetX, picOffsetY, picWidthXUnit, picHeightXUnit);
                #region newPic
                XImage imgCenter = XImage.FromFile(SnapShotPDFController.picPath[i]);
                // The table is childRows * 20 points tall, at the same width as the picture.
                XForm table = createTable(gfx, (XUnit)picWidthXUnit, childRows * 20, childRows, childCols, dic[i - startIndex]);
                gfx.DrawImage(table, picOffsetX, picOffsetY + picHeightXUnit);


                // Scales the picture to the panel width and keeps its aspect ratio, then centres
                // it vertically inside the panel.
                XUnit picHeight = (XUnit)(imgCenter.PixelHeight * picWidthXUnit / imgCenter.PixelWidth);
                picOffsetY += (picHeightXUnit - picHeight) / 2;
                gfx.DrawImage(imgCenter, picOffsetX, picOffsetY, picWidthXUnit, picHeight);

                imgCenter.Dispose();
                table.Dispose();

                #endregion
            }
            imgP.Dispose();
            gfx.Dispose();
        }

        /// <summary>
        /// Renders a list of items into a reusable form of rows x columns equal cells. Each item is
        /// placed by its index: row index / columns and column index % columns, with centred text.
        /// For example, index 5 in a 3-column table lands in row 1, column 2. Items marked true are
        /// drawn in gray and others in red. The caller disposes the returned form after drawing it.
        /// </summary>
        private XForm createTable(XGraphics gfx, XUnit formWidth, XUnit formHeight, int rows, int columns, List<PDFThresholdItem> dicStr, float[] closRatio = null)
        {
            XForm _img_sortArrow = new XForm(pdfDocument, formWidth, formHeight);
            XGraphics _grf = XGraphics.FromForm(_img_sortArrow);

            var isChangeCloWidths = false;
            // Custom widths apply only when one ratio per column is given; each item then takes
            // formWidth times the ratio at its position in the list, not at its column.
            if (closRatio != null && closRatio.Length == columns)
            {
                isChangeCloWidths = true;
            }
            //当中一段内容：
            XUnit colsWdith = (XUnit)(formWidth / columns);
            XUnit rowsHeight = (XUnit)(formHeight / rows);
            int indexNum = 0;
            foreach (PDFThresholdItem dic in dicStr)
            {
                var index = dic.index;
                int rowsNum = index / columns;
                int colsNum = index % columns;
                colsWdith = isChangeCloWidths ? (XUnit)(formWidth * closRatio[indexNum]) : colsWdith;
                var brush = dic.isOverPeak ? (XBrush)XBrushes.Gray : (XBrush)XBrushes.Red;
                _grf.DrawString(dic.name, this.font_Content, brush,
                    new XRect(colsNum * colsWdith, rowsNum * rowsHeight, colsWdith, rowsHeight), XStringFormat.Center);
                indexNum++;
                _grf.Save();
            }

            _grf.Dispose();
            return _img_sortArrow;
        }
        /// <summary>
        /// Draws the cover: a full-page background image, then user name, date and club name in a
        /// form at the lower right. The page is A5 landscape with its width reset to 1.447 times
        /// the height. Text comes from configData when present and from fixed placeholder text
        /// otherwise.
        /// </summary>
        private void DrawTitlePage(PdfPage page)
        {
            page.Size = PageSize.A5;
            page.Orientation = PageOrientation.Landscape;
            XUnit pageHeight = page.Height;
            page.Width = (XUnit)(page.Height * 1.447f);
            XUnit pageWidth = page.Width;
            XGraphics gfx = XGraphics.FromPdfPage(page);


            // 画顶部图片:
            XImage img = XImage.FromFile(picRootDirPath + "/PDFImage/title.png");
            gfx.DrawImage(img, 0, 0, page.Width, page.Height);
            img.Dispose();

            // 下方图片内容:
            string userName;
            string currentDate;
            string currentBagDefaultClub;
            if (configData != null)
            {
                userName = configData.userInfo.userBaseInfo.getCurrentLanguageShowName();

                // The date pattern follows the UI language, for example a day in March formats as
                // "Mar 05,2024" outside Chinese.
                if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese)
                {
                    currentDate = configData.time.ToString("yyyy,MM,dd");
                }
                else
                {
                    currentDate = configData.time.ToString("MMM dd,yyyy");
                }
                currentBagDefaultClub = configData.userInfo.bagInfo.GetCurrentClubName();
            }
            else
            {
                userName = "firstName  LastName";
                currentDate = "2017/02/03 18:99:22";
                currentBagDefaultClub = "Driver";
            }

            // A fixed pixel size whose height-to-width ratio, 694 / 1148 ≈ 0.605, splits the page:
            // the left 60.5% is left to the background and the text block uses the remaining
            // 39.5%.
            double pic1_width = 1148;
            double pic1_height = 694;

            double rate1 = pic1_height / pic1_width;
            double rate2 = 1.0d - rate1;

            double leftPartWidth = rate1 * pageWidth;
            double rightPartWidth = rate2 * pageWidth;
            // pic 2 :

            XForm img_right = new XForm(pdfDocument,
              (XUnit)rightPartWidth
              , (XUnit)(pageHeight * 0.3f));
            XGraphics _grf = XGraphics.FromForm(img_right);

            // Three 30-point rows, 35 points apart, for name, date and club.
            XRect rect1 = new XRect(0, 0, rightPartWidth, 30);
            XRect rect2 = new XRect(0, 35, rightPartWidth, 30);
            XRect rect3 = new XRect(0, 70, rightPartWidth, 30);

            XSolidBrush brush1 = new XSolidBrush();
            brush1.Color = XColor.FromArgb(141, 211, 145);
            _grf.DrawString(userName, font_HeadPage_Name, brush1, rect1, XStringFormats.Center);
            _grf.DrawString(currentDate, font_HeadPage_Date, XBrushes.White, rect2, XStringFormats.Center);
            _grf.DrawString(currentBagDefaultClub, font_HeadPage_Date, XBrushes.White, rect3, XStringFormats.Center);

            XGraphicsState state = _grf.Save();

            _grf.Restore(state);
            _grf.Dispose();


            // The text form starts 5 points right of the split and at 70% of the page height.
            gfx.DrawImage(img_right, leftPartWidth + 5, pageHeight * 0.7f);
            img_right.Dispose();
        }

        /// <summary>
        /// Sets the page to A5 landscape with width 1.447 times the height, then draws the shared
        /// header and a grey comment box at the bottom. The header holds an icon, the title, an
        /// extra note on the downswing page, a right-side image and the page number. Position
        /// fractions come from the serialized Vector4 fields. It must run before the section
        /// builders, which read page.Width and page.Height for their own layout.
        /// </summary>
        private void CreateNormalPage(PdfPage page, string name, string comment, string pageNum)
        {
            page.Size = PageSize.A5;
            page.Orientation = PageOrientation.Landscape;
            XUnit pageHeight = page.Height;
            page.Width = (XUnit)(page.Height * 1.447f);
            XUnit pageWidth = page.Width;
            XGraphics gfx = XGraphics.FromPdfPage(page);

            XImage imgIconTab = XImage.FromFile(picRootDirPath + "/PDFImage/dot.png");

            gfx.DrawImage(imgIconTab, pageWidth * normalPage_top_LeftIcon.x, pageHeight * normalPage_top_LeftIcon.y, imgIconTab.Width * normalPage_top_LeftIcon.z, imgIconTab.Height * normalPage_top_LeftIcon.w);
            imgIconTab.Dispose();

            //title
            XSolidBrush brush = new XSolidBrush();
            brush.Color = pageTitleColor;

            XRect rectTitle = new XRect(normalPage_top_leftTitle.x * pageWidth, normalPage_top_leftTitle.y * pageHeight, normalPage_top_leftTitle.z * pageWidth, normalPage_top_leftTitle.w * pageHeight);

            gfx.DrawString(name, font_Title, brush, rectTitle, XStringFormats.TopLeft);

            //用于描述
            string DownSwingTitle = SnapShotPDFController.getTitle(CreatePDFPageEnum.Downswing_Phase);
            // The downswing page is recognised by comparing the title text with its configured
            // title, so a change to either string drops the extra note.
            if (name == DownSwingTitle)
            {//层数+2以后，  下面界面（DownSwing）需要单独加标注：
                double xOffset = 0;
                if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese)
                {
                    // The note starts further right in Chinese (230 points after the title's left
                    // edge, against 110) and 10 points lower than the title.
                    xOffset = rectTitle.X + 230;
                }
                else
                {
                    xOffset = rectTitle.X + 110;
                }
                XRect rectTitle1 = new XRect(xOffset, rectTitle.Y + 10, rectTitle.Width, rectTitle.Height);
                string str = LocalLanguage.instance.GetValue("zalroVex.ReportPdf.PageDownSwingTitle_Info", "Error Language!");
                gfx.DrawString(str, font_Content_14, XBrushes.Gray, rectTitle1, XStringFormats.TopLeft);

            }

            // pic 版本:1.0.1
            XImage imgVersion = XImage.FromFile(picRootDirPath + "/PDFImage/ym.png");
            gfx.DrawImage(imgVersion, pageWidth * normalPage_top_RightTilte.x, pageHeight * normalPage_top_RightTilte.y, imgVersion.Width * normalPage_top_RightTilte.z, imgVersion.Height * normalPage_top_RightTilte.w);
            XRect rectPageNum = new XRect(pageWidth * normalPage_top_RightPageNum.x, pageHeight * normalPage_top_RightPageNum.y, pageWidth * normalPage_top_RightPageNum.z, pageHeight * normalPage_top_RightPageNum.w);
            gfx.DrawString(pageNum, font_Title, brush, rectPageNum, XStringFormats.TopLeft);
            imgVersion.Dispose();
            // Draw a line to separate header and bottom part:
            XPen axis = new XPen(XColors.LightGray, 0.1); //axis Style
            // Separator just above the comment box, which starts at 80% of the page height.
            gfx.DrawLine(axis, 0, pageHeight * (1 - 0.2f) - 1, pageWidth, pageHeight * (1 - 0.2f) - 1);

            //xform start 

            XForm _img_sortArrow = new XForm(pdfDocument, pageWidth, (XUnit)(pageHeight * 0.3f));
            XGraphics _grf = XGraphics.FromForm(_img_sortArrow);

            XColor cl = PdfSharp.Drawing.XColor.FromArgb(240, 240, 240);
            XSolidBrush brush_GREY_BG = new XSolidBrush(cl);

            _grf.DrawRectangle(brush_GREY_BG, 0, 0, _img_sortArrow.Width, _img_sortArrow.Height);

            List<string> list = new List<string>();
            int num = 100;
            // Empty lines are dropped, and lines longer than 100 characters are cut into
            // 100-character pieces; for example, 250 characters give pieces of 100, 100 and 50.
            string[] lst = comment.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lst.Length; i++)
            {
                var len = lst[i].Length;
                if (len <= num)
                {
                    list.Add(lst[i]);
                }
                else
                {
                    string item = lst[i];
                    int length = item.Length;
                    int j = 0;
                    // Number of pieces is the length divided by 100, rounded up.
                    int pagenum = length % num == 0 ? length / num : length / num + 1;
                    while (j < pagenum)
                    {
                        int itemNum = num;
                        if ((j + 1) * num > length)
                        {
                            // The last piece takes only the characters left, length - j * 100.
                            itemNum = num - ((j + 1) * num - length);
                        }
                        list.Add(item.Substring(j * num, itemNum));
                        j++;
                    }

                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Lines start at 10% of the form width and 5% of its height, one font height
                // apart, with no check against the form's height.
                _grf.DrawString(list[i], font_Content, XBrushes.Black, new XRect(_img_sortArrow.Width * 0.1f, _img_sortArrow.Height * 0.05f + font_Content.GetHeight() * i, _img_sortArrow.Width, _img_sortArrow.Height), XStringFormats.TopLeft);
            }

            var state = _grf.Save();




            _grf.Restore(state);
            _grf.Dispose();

            gfx.DrawImage(_img_sortArrow, 0, pageHeight * 0.8f);
            _img_sortArrow.Dispose();
            gfx.Dispose();
        }
    }
}
