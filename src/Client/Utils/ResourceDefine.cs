using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Utils {
    /// <summary>
    /// Maps each RESOURCE_ENUM value to a path for Resources.Load, or, under dynamic load, to the
    /// name part of a bundle file under the persistent resource path. The table is filled once per
    /// process, from ClientConfig.clientType as it stands on the first lookup.
    /// </summary>
    public class ResourceDefine {

        /// <summary>
        /// Keyed by the int value of RESOURCE_ENUM, so the int overload of GetResourceName shares
        /// the table with the enum overload.
        /// </summary>
        private static Dictionary<int, String> _ResourceNames = new Dictionary<int, String>();
        /// <summary>
        /// Set only after every entry for the client type has been added. If an Add throws, the
        /// flag stays false, and the next call re-enters and throws on the keys already added.
        /// </summary>
        private static bool bInitialize = false;

        /// <summary>
        /// 初始化字典
        /// </summary>
        private static void initialize() {
            // Not guarded by a lock. The table is only safe to read while the first call comes
            // from a single thread, such as Unity's main thread.
            if (!bInitialize) {
                // The three tablet and PC client types share one table. A client type not listed
                // here or under WEB leaves the table empty, and every lookup then returns
                // String.Empty.
                if (ClientConfig.clientType == EnumClientType.ANDROID_PAD || ClientConfig.clientType == EnumClientType.PC || ClientConfig.clientType == EnumClientType.WINPAD) {
                    // Dictionary.Add throws on a duplicate key, so each enum value may appear at
                    // most once within a branch.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSBARUI_WINDOW                              , "Pad/UI/CommonUI/ProgressbarUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSBARUI_WINDOW_START                        , "Pad/UI/CommonUI/ProgressbarUI_WindowStart");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COUNTDOWN                                         , "Pad/UI/CommonUI/Countdown");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_1BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox1Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_2BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox2Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_CHECKBUTTON                          , "Pad/UI/CommonUI/MessageBox/IP_MessageBoxCheckBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSBARUI_LOADASSET                           , "Pad/UI/CommonUI/ProgressbarUI_LoadAsset");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MAINROOTUI                                        , "Pad/UI/MainRootUI");
                    // The same enum value points to a different prefab in the web branch, so
                    // callers keep one id and get a layout fitting the build.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PAD_MAINUI                                        , "Pad/UI/Pad_MainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TOPMENUUI                                         , "Pad/UI/TopMenu/TopMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.LEFTACTIONUI                                      , "Pad/UI/LeftAction/LeftActionUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PLAYERUI                                          , "Pad/UI/Player/PlayerUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CAMERAAREAUI                                      , "Pad/UI/CenterUI/CameraAreaUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.RIGHTANCHOR                                       , "Pad/UI/RightUI/TopSwitchMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.USERPAGEUI                                        , "Pad/UI/Users/UserPageUI");
                    // Folder and file names here must match the project assets exactly, spelling
                    // included, or Resources.Load returns null.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PAGEHELP                                          , "Pad/UI/Tutorail/pageHelp");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SNAPSHOT                                          , "Pad/UI/CenterUI/Anchor_SnapShot");

                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ZALROVEXPROTYPEBOX, "Pad/UI/Window/IP_zalroVexProModeTypeBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_STUDENTMODETYPEBOX, "Pad/UI/Window/IP_StudentModeTypeBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTHANDEDNESS, "Pad/UI/Window/IP_SELECTHANDEDNESS");


                    _ResourceNames.Add((int)RESOURCE_ENUM.SENSERSETTINGSITEM, "Pad/UI/RightUI/SettingsSenserStatusItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SENSERUI, "Pad/UI/RightUI/SenserStatusUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.GRAPHCONTAINER, "Pad/UI/RightUI/GraphUI");



                    _ResourceNames.Add((int)RESOURCE_ENUM.CURVEIMAGEGRPH, "Pad/3D/SwingGraph/CurveImageGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CURVEGRAPH, "Pad/3D/SwingGraph/CurveGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.THREEAXISGRAPH, "Pad/3D/SwingGraph/3Axis2DGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISOGRAMGRAPH, "Pad/3D/SwingGraph/HisogramGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISOGRAMCUBE, "Pad/3D/SwingGraph/HisogramCube");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CURVEGRAPHITEM, "Pad/UI/SwingGraph/CurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.Axis_x, "Pad/UI/SwingGraph/Axis_x");
                    _ResourceNames.Add((int)RESOURCE_ENUM.Axis_y, "Pad/UI/SwingGraph/Axis_y");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLVERTICELGRAPHITEM, "Pad/UI/RightUI/ScrollVerticelGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLVERTICELIMAGEGRAPHITEM, "Pad/UI/RightUI/ScrollVerticelImageGraphItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENUI, "Pad/UI/ScreenDataUI/ScreenUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENSIMPLE, "Pad/UI/ScreenDataUI/ScreenSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENREVIEW, "Pad/UI/ScreenDataUI/ScreenReview");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENCOMPARE, "Pad/UI/ScreenDataUI/ScreenCompare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTGAUGEITEM, "Pad/UI/ScreenDataUI/TestGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTDATAHISTORYITEM, "Pad/UI/ScreenDataUI/TestDataHistoryItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTHISTORYACTIONITEM, "Pad/UI/ScreenDataUI/TestHistoryActionItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTHISTORYGAUGEITEM, "Pad/UI/ScreenDataUI/TestHistoryGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_THREERANGEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/ThreeRangeGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_THREERANGEPOSITIVEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/ThreeRangePositiveGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_TWODIRECTIONSGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/TwoDirectionsGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_THREERANGEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/ThreeRangeGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_THREERANGEPOSITIVEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/ThreeRangePositiveGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_TWODIRECTIONSGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/TwoDirectionsGauge_Slider_Compare");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SELECT_TEST_ITEM, "Pad/UI/ScreenDataUI/selecttype/SelectTestItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TRAINUI, "Pad/UI/TrainDataUI/TrainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TRAINSIMPLE, "Pad/UI/TrainDataUI/TrainSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SECTIONINPUTSIMPLE, "Pad/UI/TrainDataUI/SectionInput_Simple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SECTIONINPUTITEM, "Pad/UI/TrainDataUI/SectionInputItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.COLORTITLE, "Pad/UI/SwingGraph/ColorTitle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLHORICURVEGRAPHITEM, "Pad/UI/SwingGraph/ScrollHorizontalCurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARESCROLLVERTICELCURVEGRAPHITEM, "Pad/UI/SwingGraph/CompareScrollVerticelCurveGraphItem");


                    // These entries live under PC/ even in the Pad branch, so the PC folder has to
                    // ship with tablet builds as well.
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYLINE, "PC/Body/body_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HANDARRAYLINE, "PC/Body/HandArray_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYLINEYELLOW, "PC/Body/body_line_yellow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.ARROWLINE, "PC/Body/ArrowLine");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYNEWLINE, "Pad/Body/BodylineLabelUGUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.VERTICALLN, "PC/Body/body_vertical_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TRIANGLE, "PC/Line/Triangle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.FLATEFFIGYTRIANGLE, "PC/Line/Surface");
                    // Only the tablet and PC branch maps NUMBERS. The web build gets String.Empty
                    // for it.
                    _ResourceNames.Add((int)RESOURCE_ENUM.NUMBERS, "Pad/Line/numbers");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SOFTWAREUPDATE, "Pad/UI/Window/SoftwareUpdate");
                    _ResourceNames.Add((int)RESOURCE_ENUM.ACTIVEWINDOW, "Pad/UI/Window/ActiveWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SWINGMISSTEDWINDOW, "Pad/UI/Window/SwingMissedWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SHADOW, "Pad/UI/Window/Shadow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.KEYBOARDUI, "Pad/UI/Window/KeyBoard");
                    _ResourceNames.Add((int)RESOURCE_ENUM.GLOFERRADARWINDOWUI, "Pad/UI/Window/GlofRadarWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SAVETESTDATAWINDOWUI, "Pad/UI/Window/SaveTestDataWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SIMPLECOMMENTUI, "Pad/UI/Window/SimpleCommentUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SETTINGSWINDOW, "Pad/UI/Window/SettingsWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLISTWINDOW, "Pad/UI/HistoryList/HistoryListWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLISTWINDOWSWING, "Pad/UI/HistoryList/HistoryListWindowSwing");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYDATAITEM, "Pad/UI/HistoryList/HisDataItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CALIBRATEWINDOW, "Pad/UI/Window/CalibrateWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HELPTIPS, "Pad/UI/Player/IP_HelpTips");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PEOPLEMASK, "Pad/UI/Window/PeopleMask");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PLAYERSELECT, "Pad/UI/Window/PlayerSelect");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CLUBWINDOW, "Pad/UI/Window/ClubWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENTYPESELECTWINDOW, "Pad/UI/Window/ScreenTypeSelectUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CONFIGSENSOR, "Pad/UI/Window/ConfigSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BACKUPSENSORPASSWD, "Pad/UI/BackupSensor/BackupSensorPasswd");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BACKUPSENSORSTEPS, "Pad/UI/BackupSensor/BackupSensorSteps");
                    _ResourceNames.Add((int)RESOURCE_ENUM.UPDATEFIRMWARE, "Pad/UI/UpdateFirmware/UpdateFirmware");
                    _ResourceNames.Add((int)RESOURCE_ENUM.STEADYCALIBRATESENSOR, "Pad/UI/CalibrateSensor/SteadyCalibrateSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.ROTATIONCALIBRATESENSOR, "Pad/UI/CalibrateSensor/RotationCalibrateSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTIMAGE, "Pad/UI/ScreenDataUI/TestImage");

                    // Only the tablet and PC branch maps this id. The web build gets String.Empty
                    // for it.
                    _ResourceNames.Add((int)RESOURCE_ENUM.CHECK_SENSER_STAE_WINDOW, "Pad/UI/Window/CheckSenserStateWindow");

                    // Only the tablet and PC branch maps the cache entries on this line and the
                    // next. The web build gets String.Empty for them.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PADCACHEMAINUI, "Pad/UI/Pad_CacheMainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SIMPLEGRAPHVER, "Pad/UI/UICache/SimpleGraphUI_VerticelGraph");

                }else if(ClientConfig.clientType == EnumClientType.WEB){
                    // The web table is a subset of the tablet table. Any id missing here resolves
                    // to String.Empty on web, so a screen added for tablets needs its own entry
                    // here to work in the web build.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSBARUI_WINDOW                              , "Pad/UI/CommonUI/ProgressbarUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSBARUI_WINDOW_START                        , "Pad/UI/CommonUI/ProgressbarUI_WindowStart");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COUNTDOWN                                         , "Pad/UI/CommonUI/Countdown");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_1BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox1Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_2BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox2Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXUI_CHECKBUTTON                          , "Pad/UI/CommonUI/MessageBox/IP_MessageBoxCheckBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MAINROOTUI                                        , "Pad/UI/MainRootUI");
                    // Web-specific prefab under the same id as the tablet's Pad_MainUI.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PAD_MAINUI                                        , "Web/UI/Web_MainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TOPMENUUI                                         , "Pad/UI/TopMenu/TopMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.LEFTACTIONUI                                      , "Web/UI/LeftAction/LeftActionUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PLAYERUI                                          , "Pad/UI/Player/PlayerUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CAMERAAREAUI                                      , "Web/UI/CenterUI/CameraAreaUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.RIGHTANCHOR                                       , "Web/UI/RightUI/TopSwitchMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.USERPAGEUI                                        , "Pad/UI/Users/UserPageUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PAGEHELP                                          , "Pad/UI/Tutorail/pageHelp");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SENSERSETTINGSITEM, "Pad/UI/RightUI/SettingsSenserStatusItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SENSERUI, "Pad/UI/RightUI/SenserStatusUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.GRAPHCONTAINER, "Pad/UI/RightUI/GraphUI");

                    _ResourceNames.Add((int)RESOURCE_ENUM.CURVEGRAPH, "Pad/3D/SwingGraph/CurveGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.THREEAXISGRAPH, "Pad/3D/SwingGraph/3Axis2DGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISOGRAMGRAPH, "Pad/3D/SwingGraph/HisogramGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISOGRAMCUBE, "Pad/3D/SwingGraph/HisogramCube");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CURVEGRAPHITEM, "Pad/UI/SwingGraph/CurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.Axis_x, "Pad/UI/SwingGraph/Axis_x");
                    _ResourceNames.Add((int)RESOURCE_ENUM.Axis_y, "Pad/UI/SwingGraph/Axis_y");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLVERTICELGRAPHITEM, "Pad/UI/RightUI/ScrollVerticelGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLVERTICELIMAGEGRAPHITEM, "Pad/UI/RightUI/ScrollVerticelImageGraphItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENUI, "Pad/UI/ScreenDataUI/ScreenUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENSIMPLE, "Pad/UI/ScreenDataUI/ScreenSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENREVIEW, "Pad/UI/ScreenDataUI/ScreenReview");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENCOMPARE, "Pad/UI/ScreenDataUI/ScreenCompare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTGAUGEITEM, "Pad/UI/ScreenDataUI/TestGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTDATAHISTORYITEM, "Pad/UI/ScreenDataUI/TestDataHistoryItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTHISTORYACTIONITEM, "Pad/UI/ScreenDataUI/TestHistoryActionItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTHISTORYGAUGEITEM, "Pad/UI/ScreenDataUI/TestHistoryGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_THREERANGEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/ThreeRangeGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_THREERANGEPOSITIVEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/ThreeRangePositiveGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.REVIEW_TWODIRECTIONSGAUGE_SLIDER, "Pad/UI/ScreenDataUI/review/TwoDirectionsGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_THREERANGEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/ThreeRangeGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_THREERANGEPOSITIVEGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/ThreeRangePositiveGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARE_TWODIRECTIONSGAUGE_SLIDER, "Pad/UI/ScreenDataUI/compare/TwoDirectionsGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SELECT_TEST_ITEM, "Pad/UI/ScreenDataUI/selecttype/SelectTestItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.COLORTITLE, "Pad/UI/SwingGraph/ColorTitle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCROLLHORICURVEGRAPHITEM, "Pad/UI/SwingGraph/ScrollHorizontalCurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COMPARESCROLLVERTICELCURVEGRAPHITEM, "Pad/UI/SwingGraph/CompareScrollVerticelCurveGraphItem");
                    
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYLINE, "PC/Body/body_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HANDARRAYLINE, "PC/Body/HandArray_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYLINEYELLOW, "PC/Body/body_line_yellow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.ARROWLINE, "PC/Body/ArrowLine");
                    _ResourceNames.Add((int)RESOURCE_ENUM.BODYNEWLINE, "Pad/Body/BodylineLabelUGUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.VERTICALLN, "PC/Body/body_vertical_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TRIANGLE, "PC/Line/Triangle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.FLATEFFIGYTRIANGLE, "PC/Line/Surface");


                    _ResourceNames.Add((int)RESOURCE_ENUM.SOFTWAREUPDATE, "Pad/UI/Window/SoftwareUpdate");
                    _ResourceNames.Add((int)RESOURCE_ENUM.ACTIVEWINDOW, "Pad/UI/Window/ActiveWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SWINGMISSTEDWINDOW, "Pad/UI/Window/SwingMissedWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SHADOW, "Pad/UI/Window/Shadow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.KEYBOARDUI, "Pad/UI/Window/KeyBoard");
                    _ResourceNames.Add((int)RESOURCE_ENUM.GLOFERRADARWINDOWUI, "Pad/UI/Window/GlofRadarWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SAVETESTDATAWINDOWUI, "Pad/UI/Window/SaveTestDataWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SIMPLECOMMENTUI, "Pad/UI/Window/SimpleCommentUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SETTINGSWINDOW, "Pad/UI/Window/SettingsWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLISTWINDOW, "Pad/UI/HistoryList/HistoryListWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYDATAITEM, "Pad/UI/HistoryList/HisDataItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CALIBRATEWINDOW, "Pad/UI/Window/CalibrateWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HELPTIPS, "Pad/UI/Player/IP_HelpTips");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PEOPLEMASK, "Pad/UI/Window/PeopleMask");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PLAYERSELECT, "Pad/UI/Window/PlayerSelect");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CLUBWINDOW, "Pad/UI/Window/ClubWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SCREENTYPESELECTWINDOW, "Pad/UI/Window/ScreenTypeSelectUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.CONFIGSENSOR, "Pad/UI/Window/ConfigSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.TESTIMAGE, "Pad/UI/ScreenDataUI/TestImage");

                }
                // Set even when neither branch matched, so an unknown client type stays with an
                // empty table for the rest of the process.
                bInitialize = true;
            }
        }

        /// <summary>
        /// 根据资源Enum获取资源地址
        /// </summary>
        public static string GetResourceName(RESOURCE_ENUM resourceId) {
            return GetResourceName((int)resourceId);
        }

        /// <summary>
        /// 根据资源ID获取资源地址
        /// </summary>
        public static string GetResourceName(int resourceId) {
            // Lazy fill on first use. ClientConfig.clientType must already be set by then, because
            // a later change to it is ignored.
            initialize();
            if (_ResourceNames.ContainsKey(resourceId)) {
                return _ResourceNames[resourceId];
            }

            // An unknown id gives an empty string rather than an exception. With it,
            // Resources.Load fails and logs, and dynamic load looks for a file with no name part.
            return String.Empty;
        }
    }
}
