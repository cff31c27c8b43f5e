/*
 * Maps resource enum values to asset path strings through a static dictionary keyed by the enum's
 * int value, which is filled on the first lookup. Which paths go in depends on
 * ClientConfig.clientType at that moment. Pad, PC and Windows pad clients share one full table.
 * The web client gets a smaller table in which four UI entries point under Web/. Any other client
 * type gets an empty table. GetResourceName(RESOURCE_ENUM) casts to int and passes on to
 * GetResourceName(int), which triggers the one-time fill and returns String.Empty for any id
 * without an entry. Because the table is built once and never rebuilt, a later change to
 * clientType does not reach it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Utils {
    /// <summary>
    /// Has no instance members; everything goes through the static GetResourceName overloads, and
    /// callers never need to construct it.
    /// </summary>
    public class ResourceDefine {

        /// <summary>
        /// Keyed by the int value of a RESOURCE_ENUM member, so the int overload of GetResourceName
        /// can take raw ids. Each value is used by ResourceManager in two ways: as a path relative
        /// to a Resources folder, with no extension, for Resources.Load, and as the file stem that
        /// gets PersistentResourcePath prefixed and ".unity3d" appended when bundles are loaded.
        /// </summary>
        private static Dictionary<int, String> _ResourceNames = new Dictionary<int, String>();
        /// <summary>
        /// Set true only at the end of initialize, after the chosen branch has run. Nothing resets
        /// it, so the table built on the first lookup is the one used for the rest of the process.
        /// </summary>
        private static bool bInitialize = false;

        /// <summary>
        /// 初始化字典
        /// </summary>
        private static void initialize() {
            // Every lookup calls initialize, and only calls made while the flag is still false get
            // past this check and fill the table.
            if (!bInitialize) {
                // The branch is picked from clientType as read on the first lookup, and
                // ANDROID_PAD, PC and WINPAD all get the same table. Dictionary.Add throws
                // ArgumentException on a repeated key, so each enum member may appear only once
                // per branch. Two enum members that share one int value would also collide here.
                if (ClientConfig.clientType == EnumClientType.ANDROID_PAD || ClientConfig.clientType == EnumClientType.PC || ClientConfig.clientType == EnumClientType.WINPAD) {
                    // Shared dialogs and progress UI under Pad/UI/CommonUI.
                    // PROGRESSWINDOW_LOADASSET is the one entry in this group that the web branch
                    // does not add.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSWINDOW                              , "Pad/UI/CommonUI/ProgressbarUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSWINDOW_START                        , "Pad/UI/CommonUI/ProgressbarUI_WindowStart");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COUNTDOWN                                         , "Pad/UI/CommonUI/Countdown");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOX1BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox1Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOX2BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox2Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXCHECKBOX                          , "Pad/UI/CommonUI/MessageBox/IP_MessageBoxCheckBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSWINDOW_LOADASSET                           , "Pad/UI/CommonUI/ProgressbarUI_LoadAsset");
                    // Main layout panels. On this branch all of them come from Pad/UI. The web
                    // branch swaps IP_MAINUI, IP_LEFT, IP_MAINCENTERUI and IP_TOPSWITCHMMENUUI for
                    // versions under Web/UI and keeps the others. IP_CENTERSNAPSHOT is added only
                    // here.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINROOTUI                                        , "Pad/UI/MainRootUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINUI                                        , "Pad/UI/Pad_MainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TOPMENU                                         , "Pad/UI/TopMenu/TopMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_LEFT                                      , "Pad/UI/LeftAction/LeftActionUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_PLAYERUI                                          , "Pad/UI/Player/PlayerUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINCENTERUI                                      , "Pad/UI/CenterUI/CameraAreaUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TOPSWITCHMMENUUI                                       , "Pad/UI/RightUI/TopSwitchMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_USERUI                                        , "Pad/UI/Users/UserPageUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HELPUI                                          , "Pad/UI/Tutorail/pageHelp");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CENTERSNAPSHOT                                          , "Pad/UI/CenterUI/Anchor_SnapShot");

                    // These three window entries exist only on this branch, so a web client
                    // looking them up gets String.Empty.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ZALROVEXPROMODETYPEBOX, "Pad/UI/Window/IP_zalroVexProModeTypeBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_STUDENTMODETYPEBOX, "Pad/UI/Window/IP_StudentModeTypeBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTHANDEDNESS, "Pad/UI/Window/IP_SELECTHANDEDNESS");


                    // Sensor status and graph panels, added with identical paths on both branches.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SETTINGSENSERITEM, "Pad/UI/RightUI/SettingsSenserStatusItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SENSORSTATUSUI, "Pad/UI/RightUI/SenserStatusUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_GRAPH, "Pad/UI/RightUI/GraphUI");



                    // Prefabs under Pad/3D/SwingGraph, despite the PC_ prefix on the keys; this
                    // branch adds them for all three of its client types. PC_CURVEGIMAGERAPH3D
                    // appears only here, and the web branch's list starts at PC_CURVEGRAPH3D.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_CURVEGIMAGERAPH3D, "Pad/3D/SwingGraph/CurveImageGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_CURVEGRAPH3D, "Pad/3D/SwingGraph/CurveGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_THREEAXIS2D, "Pad/3D/SwingGraph/3Axis2DGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_HISOGRAMGRAPH3D, "Pad/3D/SwingGraph/HisogramGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_HISOGRAMCUBE, "Pad/3D/SwingGraph/HisogramCube");
                    // 2D graph item and axis label prefabs under Pad/UI/SwingGraph; the same three
                    // lines appear in the web branch.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_CURVEGRAPH2DITEMUI, "Pad/UI/SwingGraph/CurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GRAPHXAXISLABEL, "Pad/UI/SwingGraph/Axis_x");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GRAPHYAXISLABEL, "Pad/UI/SwingGraph/Axis_y");

                    // Vertical scroll graph items, shared unchanged by both branches.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ScrollVerticelGraphItem, "Pad/UI/RightUI/ScrollVerticelGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem, "Pad/UI/RightUI/ScrollVerticelImageGraphItem");

                    // Four screen variants (full, simple, review, compare) followed by the item
                    // prefabs they use.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI, "Pad/UI/ScreenDataUI/ScreenUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_SIMPLE, "Pad/UI/ScreenDataUI/ScreenSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_REVIEW, "Pad/UI/ScreenDataUI/ScreenReview");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_COMPARE, "Pad/UI/ScreenDataUI/ScreenCompare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTGAUGEITEM, "Pad/UI/ScreenDataUI/TestGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTDATAHISTORYITEM, "Pad/UI/ScreenDataUI/TestDataHistoryItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTHISTORYACTIONITEM, "Pad/UI/ScreenDataUI/TestHistoryActionItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTHISTORYGAUGEITEM, "Pad/UI/ScreenDataUI/TestHistoryGaugeItem");
                    // The same three gauge kinds appear twice. Review keys load from review/ with
                    // the plain name, and compare keys load from compare/ with a _Compare suffix.
                    // Looking up a _review key therefore never yields a compare prefab, and the
                    // reverse holds too.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_review, "Pad/UI/ScreenDataUI/review/ThreeRangeGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_review, "Pad/UI/ScreenDataUI/review/ThreeRangePositiveGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_review, "Pad/UI/ScreenDataUI/review/TwoDirectionsGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/ThreeRangeGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/ThreeRangePositiveGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/TwoDirectionsGauge_Slider_Compare");

                    // SelectTestItem is shared with the web branch. The train data entries after
                    // it are added only on this branch.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTTESTITEM, "Pad/UI/ScreenDataUI/selecttype/SelectTestItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TRAINDATAUI, "Pad/UI/TrainDataUI/TrainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TRAINDATAUI_SIMPLE, "Pad/UI/TrainDataUI/TrainSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TRAINSECTIONINPUTITEMSIMPLE, "Pad/UI/TrainDataUI/SectionInput_Simple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TRAINSECTIONINPUTITEM, "Pad/UI/TrainDataUI/SectionInputItem");

                    // Graph title and scroll curve graph items, identical on both branches.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GraphColorTitle, "Pad/UI/SwingGraph/ColorTitle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_SCROLLHORIZONTALCURVEGRAPHITEM, "Pad/UI/SwingGraph/ScrollHorizontalCurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_COMPARESCROLLVERTICELCURVEGRAPHITEM, "Pad/UI/SwingGraph/CompareScrollVerticelCurveGraphItem");


                    // Most body line and shape assets load from a PC/ folder even on pad clients;
                    // only IP_BODYLINEUI and IP_NUMBER use Pad/. The folder prefix follows the
                    // asset, not the client type.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINE, "PC/Body/body_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HAND_ARRAY, "PC/Body/HandArray_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINE2, "PC/Body/body_line_yellow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ARROWLINE, "PC/Body/ArrowLine");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINEUI, "Pad/Body/BodylineLabelUGUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYVERTICALLINE, "PC/Body/body_vertical_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYSHADOWTRANGLE, "PC/Line/Triangle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SURFACE, "PC/Line/Surface");
                    // Only this branch has IP_NUMBER, so on a web client its lookup returns
                    // String.Empty.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_NUMBER, "Pad/Line/numbers");

                    // Popup windows under Pad/UI/Window. The web branch repeats this list with the
                    // same paths up to IP_SETTINGSWINDOW.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_UPDATESOFTWARE, "Pad/UI/Window/SoftwareUpdate");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ACTIVEWND, "Pad/UI/Window/ActiveWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SWINGMISSED, "Pad/UI/Window/SwingMissedWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SHADOW, "Pad/UI/Window/Shadow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_KEYBOARD, "Pad/UI/Window/KeyBoard");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTRADARTYPE, "Pad/UI/Window/GlofRadarWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTDADACOMMENT, "Pad/UI/Window/SaveTestDataWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SIMPLECOMMENT, "Pad/UI/Window/SimpleCommentUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SETTINGSWINDOW, "Pad/UI/Window/SettingsWindow");
                    // HISTORYLIST_SWING is added only here. HISTORYLIST and HITLISTITEM are shared
                    // with the web branch.
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLIST, "Pad/UI/HistoryList/HistoryListWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLIST_SWING, "Pad/UI/HistoryList/HistoryListWindowSwing");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HITLISTITEM, "Pad/UI/HistoryList/HisDataItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CALIBRATATION, "Pad/UI/Window/CalibrateWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HELPTIPS, "Pad/UI/Player/IP_HelpTips");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_PEOPLEMASK, "Pad/UI/Window/PeopleMask");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTUSER, "Pad/UI/Window/PlayerSelect");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTCLUB, "Pad/UI/Window/ClubWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTTESTTYPE, "Pad/UI/Window/ScreenTypeSelectUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CONFIGSENSOR, "Pad/UI/Window/ConfigSensor");
                    // Backup sensor, firmware update and sensor calibration screens are added only
                    // on this branch, each from its own folder.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BACKUP_SENSOR_PASSWD, "Pad/UI/BackupSensor/BackupSensorPasswd");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BACKUP_SENSOR_STEPS, "Pad/UI/BackupSensor/BackupSensorSteps");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_FIRMWARE_UPDATE, "Pad/UI/UpdateFirmware/UpdateFirmware");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SENSOR_STTEADY_CALI, "Pad/UI/CalibrateSensor/SteadyCalibrateSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SENSOR_ROTATION_CALI, "Pad/UI/CalibrateSensor/RotationCalibrateSensor");
                    // IP_FOLDER_TESTIMAGE is the one entry in this stretch that the web branch
                    // also adds, as its last entry.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_FOLDER_TESTIMAGE, "Pad/UI/ScreenDataUI/TestImage");

                    // Only on this branch, like every entry after it.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CHECKSENSER, "Pad/UI/Window/CheckSenserStateWindow");

                    // Two entries whose prefabs sit under cache-named paths (Pad_CacheMainUI and
                    // the UICache folder); neither is added for web.
                    _ResourceNames.Add((int)RESOURCE_ENUM.struc_MainUI, "Pad/UI/Pad_CacheMainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.SimpleGraph_VerticelGraph, "Pad/UI/UICache/SimpleGraphUI_VerticelGraph");

                }else if(ClientConfig.clientType == EnumClientType.WEB){
                    // Web branch. Apart from the exceptions marked below, every key it adds maps
                    // to the same path as in the first branch, and it adds fewer keys. Keys
                    // missing here resolve to String.Empty on a web client.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSWINDOW                              , "Pad/UI/CommonUI/ProgressbarUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PROGRESSWINDOW_START                        , "Pad/UI/CommonUI/ProgressbarUI_WindowStart");
                    _ResourceNames.Add((int)RESOURCE_ENUM.COUNTDOWN                                         , "Pad/UI/CommonUI/Countdown");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOX1BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox1Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOX2BUTTON                              , "Pad/UI/CommonUI/MessageBox/IP_MessageBox2Button");
                    _ResourceNames.Add((int)RESOURCE_ENUM.MESSAGEBOXCHECKBOX                          , "Pad/UI/CommonUI/MessageBox/IP_MessageBoxCheckBox");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINROOTUI                                        , "Pad/UI/MainRootUI");
                    // Both the folder and the asset name differ here: Web_MainUI instead of
                    // Pad_MainUI.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINUI                                        , "Web/UI/Web_MainUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TOPMENU                                         , "Pad/UI/TopMenu/TopMenuUI");
                    // IP_LEFT, IP_MAINCENTERUI and IP_TOPSWITCHMMENUUI keep their asset names but
                    // load from Web/UI instead of Pad/UI.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_LEFT                                      , "Web/UI/LeftAction/LeftActionUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_PLAYERUI                                          , "Pad/UI/Player/PlayerUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_MAINCENTERUI                                      , "Web/UI/CenterUI/CameraAreaUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TOPSWITCHMMENUUI                                       , "Web/UI/RightUI/TopSwitchMenuUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_USERUI                                        , "Pad/UI/Users/UserPageUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HELPUI                                          , "Pad/UI/Tutorail/pageHelp");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SETTINGSENSERITEM, "Pad/UI/RightUI/SettingsSenserStatusItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SENSORSTATUSUI, "Pad/UI/RightUI/SenserStatusUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_GRAPH, "Pad/UI/RightUI/GraphUI");

                    // No PC_CURVEGIMAGERAPH3D on this branch; the rest of the swing graph entries
                    // match the first branch.
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_CURVEGRAPH3D, "Pad/3D/SwingGraph/CurveGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_THREEAXIS2D, "Pad/3D/SwingGraph/3Axis2DGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_HISOGRAMGRAPH3D, "Pad/3D/SwingGraph/HisogramGraph");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_HISOGRAMCUBE, "Pad/3D/SwingGraph/HisogramCube");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_CURVEGRAPH2DITEMUI, "Pad/UI/SwingGraph/CurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GRAPHXAXISLABEL, "Pad/UI/SwingGraph/Axis_x");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GRAPHYAXISLABEL, "Pad/UI/SwingGraph/Axis_y");

                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ScrollVerticelGraphItem, "Pad/UI/RightUI/ScrollVerticelGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem, "Pad/UI/RightUI/ScrollVerticelImageGraphItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI, "Pad/UI/ScreenDataUI/ScreenUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_SIMPLE, "Pad/UI/ScreenDataUI/ScreenSimple");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_REVIEW, "Pad/UI/ScreenDataUI/ScreenReview");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SCREENDATAUI_COMPARE, "Pad/UI/ScreenDataUI/ScreenCompare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTGAUGEITEM, "Pad/UI/ScreenDataUI/TestGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTDATAHISTORYITEM, "Pad/UI/ScreenDataUI/TestDataHistoryItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTHISTORYACTIONITEM, "Pad/UI/ScreenDataUI/TestHistoryActionItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTHISTORYGAUGEITEM, "Pad/UI/ScreenDataUI/TestHistoryGaugeItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_review, "Pad/UI/ScreenDataUI/review/ThreeRangeGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_review, "Pad/UI/ScreenDataUI/review/ThreeRangePositiveGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_review, "Pad/UI/ScreenDataUI/review/TwoDirectionsGauge_Slider");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangeGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/ThreeRangeGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ThreeRangePositiveGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/ThreeRangePositiveGauge_Slider_Compare");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TwoDirectionsGauge_Slider_compare, "Pad/UI/ScreenDataUI/compare/TwoDirectionsGauge_Slider_Compare");
                    // SelectTestItem is added, but none of the train data entries that follow it
                    // on the first branch are.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTTESTITEM, "Pad/UI/ScreenDataUI/selecttype/SelectTestItem");

                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_GraphColorTitle, "Pad/UI/SwingGraph/ColorTitle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_SCROLLHORIZONTALCURVEGRAPHITEM, "Pad/UI/SwingGraph/ScrollHorizontalCurveGraphItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.PC_COMPARESCROLLVERTICELCURVEGRAPHITEM, "Pad/UI/SwingGraph/CompareScrollVerticelCurveGraphItem");
                    
                    // Same body line paths as the first branch, without IP_NUMBER.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINE, "PC/Body/body_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HAND_ARRAY, "PC/Body/HandArray_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINE2, "PC/Body/body_line_yellow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ARROWLINE, "PC/Body/ArrowLine");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYLINEUI, "Pad/Body/BodylineLabelUGUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYVERTICALLINE, "PC/Body/body_vertical_line");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_BODYSHADOWTRANGLE, "PC/Line/Triangle");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SURFACE, "PC/Line/Surface");


                    // The window list matches the first branch up to the history entries. From
                    // there it skips HISTORYLIST_SWING, the backup, firmware and calibration
                    // screens, CHECKSENSER and the cache-named entries.
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_UPDATESOFTWARE, "Pad/UI/Window/SoftwareUpdate");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_ACTIVEWND, "Pad/UI/Window/ActiveWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SWINGMISSED, "Pad/UI/Window/SwingMissedWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SHADOW, "Pad/UI/Window/Shadow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_KEYBOARD, "Pad/UI/Window/KeyBoard");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTRADARTYPE, "Pad/UI/Window/GlofRadarWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_TESTDADACOMMENT, "Pad/UI/Window/SaveTestDataWindowUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SIMPLECOMMENT, "Pad/UI/Window/SimpleCommentUI");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SETTINGSWINDOW, "Pad/UI/Window/SettingsWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HISTORYLIST, "Pad/UI/HistoryList/HistoryListWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.HITLISTITEM, "Pad/UI/HistoryList/HisDataItem");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CALIBRATATION, "Pad/UI/Window/CalibrateWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_HELPTIPS, "Pad/UI/Player/IP_HelpTips");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_PEOPLEMASK, "Pad/UI/Window/PeopleMask");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTUSER, "Pad/UI/Window/PlayerSelect");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTCLUB, "Pad/UI/Window/ClubWindow");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_SELECTTESTTYPE, "Pad/UI/Window/ScreenTypeSelectUI_Window");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_CONFIGSENSOR, "Pad/UI/Window/ConfigSensor");
                    _ResourceNames.Add((int)RESOURCE_ENUM.IP_FOLDER_TESTIMAGE, "Pad/UI/ScreenDataUI/TestImage");

                }
                // Reached for every client type, including ones that match neither branch. For
                // those, the table stays empty for good and every lookup returns String.Empty. If
                // an Add above throws, this line is not reached and the flag stays false.
                bInitialize = true;
            }
        }

        /// <summary>
        /// 根据资源Enum获取资源地址
        /// </summary>
        public static string GetResourceName(RESOURCE_ENUM resourceId) {
            // Casting lets enum and raw-int callers share one lookup. ResourceManager calls this
            // overload with enum ids before building its file paths.
            return GetResourceName((int)resourceId);
        }

        /// <summary>
        /// 根据资源ID获取资源地址
        /// </summary>
        public static string GetResourceName(int resourceId) {
            // Has to run before the lookup. Whichever overload is called first builds the table
            // for the current client type.
            initialize();
            // Checked first because the indexer throws KeyNotFoundException on a missing key. For
            // example, IP_NUMBER on a web client has no entry and falls through to String.Empty.
            if (_ResourceNames.ContainsKey(resourceId)) {
                return _ResourceNames[resourceId];
            }

            // An unknown or unmapped id gives an empty string rather than null or an exception. A
            // caller that needs to detect the miss has to compare the result with String.Empty.
            return String.Empty;
        }
    }
}
