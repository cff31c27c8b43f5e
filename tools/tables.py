#!/usr/bin/env python3
"""The binary tables under src/StreamingAssets/table and their copy list, written from the rows below.

Layout (MT_Table / each MT_Data_X.ReadMemory): int32 record count, int32 column count, the table's
FILE_MD5_CODE NUL-terminated, a pair of int32 per column, then the records: int32, float32, strings UTF-8
NUL-terminated, lists an int32 count then the items. Run: python3 tools/tables.py
"""
import os
import struct

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "StreamingAssets")

# name: (fingerprint, column types), in the order ReadMemory reads them.
TABLES = {
    "Language": ("79E10B7BCE9E5DE09E54D602FD5CB4E4", "int str str str str"),
    "StringMessage": ("B18A870E745F87213894752CB1C35A07", "int str str"),
    "Prompt": ("E0FD0BF26C36093F13CB0F827BC43089", "int int float int int int"),
    "SkinColor": ("8950214E7B78E54B99A22659422AE557", "int str int int"),
    "ColorCard": ("BD4F8A9E66ACCAE48E940144BF4BE310", "int float[]"),
    "Club": ("6CF7F97E0DE7F5B7FF7C5FD445842E7B", "int str int str float float float float float float"),
    "UrlConfig": ("0B76D9BFFDF889856EE58FA1F1B235EC", "int str int"),
    "Settings": ("41D92C26CD4343C466EABEAA47328177", "int str str[] str[] str[]"),
    "TestConfig": ("A9C64A759D99F8F4AB6AE7E06719299C", "int int str int[] str str str int[]"),
    "TestAction": ("5F85220F68373DFC68AC8A3B71D39E49", "int int int int[] str str str str str"),
    "TestGaugeIndex": ("107B125A9293CE269AABAF9310F2F4C9", "int str str int int str int int int str str str str str str int[] int[] int[]"),
    "TrainConfig": ("5AEB4D0BEACC5126E6E15B9E68DAB6AE", "int int str str int int int"),
    "Turorial": ("2DC140A913DF6923641225FB5F662FC8", "int str str int[]"),
    "TurorialCatalog": ("09CA2A508277B31679594409DFA17BF7", "int str int[]"),
    "TurorialID": ("A33CC996F44A6EEC2B8087528E01B284", "int str"),
    "Graph": ("8FA303FA5DF3ADEDB54D7DB7DD670F61", "int int int int int int[] int int float float str str"),
    "GraphCurve": ("B0C4BBA6F986BA510CD298BB6DC4ACA1", "int int int int str str"),
}

# Language: Name, English, Japanese, Chinese (the ID is the row's place).
LANGUAGE = [
    ("Language.English", "English", "英語", "英语"),
    ("Language.Japanese", "Japanese", "日本語", "日语"),
    ("Language.Chinese", "Chinese", "中国語", "中文"),
    ("TopMenuUI.Users", "Users", "ユーザー", "用户"),
    ("TopMenuUI.Swing", "Swing", "スイング", "挥杆"),
    ("TopMenuUI.Review", "Review", "レビュー", "回放"),
    ("TopMenuUI.Compare", "Compare", "比較", "对比"),
    ("TopMenuUI.Help", "Help", "ヘルプ", "帮助"),
    ("RightUI.SensorsToggle_text", "Sensors", "センサー", "传感器"),
    ("RightUI.GraphToggle_text", "Graph", "グラフ", "图表"),
    ("RightUI.GraphToggle_train_text", "Training", "トレーニング", "训练"),
    ("SwingPage.Center.NoPlayer", "No player", "プレーヤーなし", "无球员"),
    ("UserPage.Students", "Students", "生徒", "学员"),
    ("UserPage.AddStudent", "Add student", "生徒を追加", "添加学员"),
    ("UserPage.Search", "Search", "検索", "搜索"),
    ("UserInfo.FirstName", "First name", "名", "名"),
    ("UserInfo.LastName", "Last name", "姓", "姓"),
    ("UserInfo.Email", "Email", "メール", "邮箱"),
    ("UserInfo.Male", "Male", "男性", "男"),
    ("UserInfo.Female", "Female", "女性", "女"),
    ("UserInfo.RightHand", "Right-handed", "右打ち", "右手"),
    ("UserInfo.LeftHand", "Left-handed", "左打ち", "左手"),
    ("UserInfo.BodyHeight", "Height (cm)", "身長 (cm)", "身高 (cm)"),
    ("UserInfo.BodyWingspan", "Wingspan (cm)", "両腕の幅 (cm)", "臂展 (cm)"),
    ("UserInfo.Save", "Save", "保存", "保存"),
    ("UserInfo.AgeTitle", "Age", "年齢", "年龄"),
    ("UserInfo.AgeUnit", "years", "歳", "岁"),
    ("UserInfo.HeightTitle", "Height", "身長", "身高"),
    ("UserInfo.WeightTitle", "Weight", "体重", "体重"),
    ("UserInfo.HDCPTitle", "Handicap", "ハンディキャップ", "差点"),
    ("UserInfo.AgeGroups", "<20,20-29,30-39,40-49,50-59,60-69,70+", "<20,20-29,30-39,40-49,50-59,60-69,70+", "<20,20-29,30-39,40-49,50-59,60-69,70+"),
    ("UserInfo.HeightGroups", "<150 cm,150-159 cm,160-169 cm,170-179 cm,180-189 cm,190-199 cm,200+ cm", "<150 cm,150-159 cm,160-169 cm,170-179 cm,180-189 cm,190-199 cm,200+ cm", "<150 cm,150-159 cm,160-169 cm,170-179 cm,180-189 cm,190-199 cm,200+ cm"),
    ("UserInfo.WeightGroups", "<50 kg,50-59 kg,60-69 kg,70-79 kg,80-89 kg,90-99 kg,100+ kg", "<50 kg,50-59 kg,60-69 kg,70-79 kg,80-89 kg,90-99 kg,100+ kg", "<50 kg,50-59 kg,60-69 kg,70-79 kg,80-89 kg,90-99 kg,100+ kg"),
    ("UserInfo.HDCPGroups", "+,0-5,6-10,11-15,16-20,21-28,29+", "+,0-5,6-10,11-15,16-20,21-28,29+", "+,0-5,6-10,11-15,16-20,21-28,29+"),
    ("PopWnd.SelectClub.Title", "Club", "クラブ", "球杆"),
    ("PopWnd.SelectClub.1Wood", "Driver", "ドライバー", "一号木"),
    ("PopWnd.SelectClub.3Wood", "3 Wood", "3番ウッド", "三号木"),
    ("PopWnd.SelectClub.1HyBrid", "Hybrid", "ユーティリティ", "铁木杆"),
    ("PopWnd.SelectClub.3Iron", "3 Iron", "3番アイアン", "三号铁"),
    ("PopWnd.SelectClub.4Iron", "4 Iron", "4番アイアン", "四号铁"),
    ("PopWnd.SelectClub.5Iron", "5 Iron", "5番アイアン", "五号铁"),
    ("PopWnd.SelectClub.6Iron", "6 Iron", "6番アイアン", "六号铁"),
    ("PopWnd.SelectClub.7Iron", "7 Iron", "7番アイアン", "七号铁"),
    ("PopWnd.SelectClub.8Iron", "8 Iron", "8番アイアン", "八号铁"),
    ("PopWnd.SelectClub.9Iron", "9 Iron", "9番アイアン", "九号铁"),
    ("PopWnd.SelectClub.1Wedge", "PW", "PW", "劈起杆"),
    ("PopWnd.SelectClub.2Wedge", "SW", "SW", "沙坑杆"),
    ("PopWnd.SelectClub.3Wedge", "LW", "LW", "高抛杆"),
    ("PopWnd.SelectPlayer.Title", "Player", "プレーヤー", "球员"),
    ("PopWnd.Handedness.Title", "Handedness", "利き手", "惯用手"),
    ("PopWnd.StudentMode.Title", "Sensors worn", "センサーの装着", "传感器佩戴"),
    ("PopWnd.ModelType.Title", "Body model", "ボディモデル", "身体模型"),
    ("PopWnd.ModelType.FullBody", "Full body", "全身", "全身"),
    ("PopWnd.ModelType.UpperBody", "Upper body", "上半身", "上半身"),
    ("PopWnd.ModelType.KinematicSequence", "Kinematic sequence", "キネマティックシーケンス", "动力链"),
    ("PopWnd.ModelType.Spine", "Core", "体幹", "核心"),
    ("PopWnd.StudentMode.LeftArm", "Left arm", "左腕", "左臂"),
    ("PopWnd.StudentMode.RightArm", "Right arm", "右腕", "右臂"),
    ("PopWnd.StudentMode.Core", "Core", "体幹", "核心"),
    ("PopWnd.StudentMode.Grip", "With grip sensor", "グリップセンサーあり", "带握把传感器"),
    ("Common.OK", "OK", "OK", "确定"),
    ("Common.Cancel", "Cancel", "キャンセル", "取消"),
    ("Common.Loading", "Loading...", "読み込み中...", "加载中..."),
]

# The sensor windows (English in every column): Name, text.
SENSOR_LANGUAGE = [
    ("SenserStatusUI.SensorItem_Head", "Head"), ("SenserStatusUI.SensorItem_Club", "Club"),
    ("SenserStatusUI.SensorItem_Ribcage", "Ribcage"), ("SenserStatusUI.SensorItem_Pelvis", "Pelvis"),
    ("SenserStatusUI.SensorItem_LShoulder", "L shoulder"), ("SenserStatusUI.SensorItem_RShoulder", "R shoulder"),
    ("SenserStatusUI.SensorItem_LArm", "L upper arm"), ("SenserStatusUI.SensorItem_RArm", "R upper arm"),
    ("SenserStatusUI.SensorItem_LForearm", "L forearm"), ("SenserStatusUI.SensorItem_RForearm", "R forearm"),
    ("SenserStatusUI.SensorItem_LHand", "L hand"), ("SenserStatusUI.SensorItem_RHand", "R hand"),
    ("SenserStatusUI.SensorItem_LThigh", "L thigh"), ("SenserStatusUI.SensorItem_RThigh", "R thigh"),
    ("SenserStatusUI.SensorItem_LShin", "L shin"), ("SenserStatusUI.SensorItem_RShin", "R shin"),
    ("SenserStatusUI.SensorItem_LFoot", "L foot"), ("SenserStatusUI.SensorItem_RFoot", "R foot"),
    ("SenserStatusUI.Channel1", "Channel 1"), ("SenserStatusUI.Channel2", "Channel 2"),
    ("SenserStatusUI.Channel3", "Channel 3"), ("SenserStatusUI.Channel4", "Channel 4"),
    ("SenserStatusUI.Channel5", "Channel 5"),
    ("HelpTips.Connect", "Switch the hub and the sensors on, then connect."),
    ("HelpTips.Calibration", "Stand in each pose until its capture ends."),
    ("CalibrateWindow.Posdesc1", "T-pose: stand straight, arms out."), ("CalibrateWindow.Posdesc2", "A-pose: arms down."),
    ("CalibrateWindow.Posdesc3", "S-pose: address the ball."), ("CalibrateWindow.Posdesc4", "N-pose: stand at ease."),
    ("CalibrateWindow.newPosdesc1", "Walk a few steps and stand still."), ("CalibrateWindow.newPosdesc2", "T-pose: stand straight, arms out."),
    ("CalibrateWindow.newPosdesc3", "Lean forward, arms down."), ("CalibrateWindow.newPosdesc4", "Squat, arms forward."),
    ("SensorCali.Calibrate", "Calibrate"), ("SensorCali.SteadyCaliFailed", "Gyroscope calibration failed: keep the sensors still."),
    ("SensorCali.CaliFinish", "Compass calibration finished."), ("SensorCali.RotationCaliTitle", "Compass calibration"),
    ("SensorCali.RotationCaliFailed", "Compass calibration failed."),
    ("SensorCali.RotationCali.Complete", "Samples complete: writing the calibration."),
    ("SensorCali.RotationCali.MessageBegin", "Press OK, then turn each sensor every way."),
    ("SensorCali.RotationCali.MessageBeginConnect", "Connecting the sensors..."),
    ("SensorCali.RotationCali.MessageSensorConnecting", "Waiting for the sensors..."),
    ("SensorCali.RotationCali.MessageSensorWeak", "No sensor sends enough data; press Refresh."),
    ("SensorCali.RotationCali.MessageTryAgain", "Try again."),
    ("SensorCali.RotationCali.MessageRunning", "Turn each sensor every way."),
    ("SensorCali.RotationCali.MessageFailStart", "The sensors did not enter calibration."),
    ("SensorCali.RotationCali.MessageWriteConfData", "Writing sensor {0}..."),
    ("SensorCali.RotationCali.MessageWriteConfDataTry", "Writing sensor {0}, try {1}..."),
    ("SensorCali.RotationCali.MessageWriteConfDataFailed", "Writing sensor {0} failed."),
    ("SensorCali.RotationCali.MessageDone", "Done."),
    ("SensorCali.RotationCali.Note.Done", "Done"), ("SensorCali.RotationCali.Note.Fail", "Failed"),
    ("BackupSensor.Next", "Next"), ("BackupSensor.Finish", "Finish"), ("BackupSensor.Restart", "Restart"),
    ("BackupSensor.PromptChangeMessage", "Make this sensor the <color={1}>{0}</color> sensor?"),
    ("BackupSensor.BuckupSuccess", "The sensor is now the <color={1}>{0}</color> sensor."),
    ("UpdFirware.success", "Done."), ("UpdFirware.DownloadError", "The firmware download failed."),
    ("UpdFirware.hubUpdFailed", "The hub update failed."), ("UpdFirware.sensorUpdFailed", "A sensor update failed."),
    ("UpdFirware.downloadlatest", "Downloading the latest firmware..."),
    ("UpdFirware.genupdatelist", "Comparing versions..."), ("UpdFirware.checkElectricQuantity", "Checking the batteries..."),
    ("FirmwareUpdate.MessageBegin", "Press Start to update."), ("FirmwareUpdate.MessageBeginConnect", "Press Connect."),
    ("FirmwareUpdate.MessageDownloading", "Downloading the firmware..."),
    ("FirmwareUpdate.MessageDownloadErrorFormat", "Download failed: {0}"),
    ("FirmwareUpdate.MessageDownloadMD5Error", "Checksum {0} differs from {1}."),
    ("FirmwareUpdate.MessageDownloadUncompressError", "The firmware archive cannot be opened."),
    ("FirmwareUpdate.MessageTurnOnSensors", "Switch on the sensors to update, then press Connect."),
    ("FirmwareUpdate.MessageRetrieveList", "Reading the versions..."),
    ("FirmwareUpdate.MessageRetrieveTryAgain", "No versions read; press Connect again."),
    ("FirmwareUpdate.MessageSensorWeak", "Some sensors send too little data."),
    ("FirmwareUpdate.MessageRunning", "Updating..."), ("FirmwareUpdate.MessageSuccessful", "The update succeeded."),
    ("FirmwareUpdate.MessageFailed", "The update failed."),
    ("FirmwareUpdate.Message.HubFirmwareUpgrade", "Updating the hub..."),
    ("FirmwareUpdate.Message.HubFirmware1UploadFailure", "Hub boot upload failed."),
    ("FirmwareUpdate.Message.HubFirmware1UpgradeFailure", "Hub boot update failed."),
    ("FirmwareUpdate.Message.HubFirmware1UpgradeDone", "Hub boot updated."),
    ("FirmwareUpdate.Message.HubFirmware2UploadFailure", "Hub application upload failed."),
    ("FirmwareUpdate.Message.HubFirmware2UpgradeFailure", "Hub application update failed."),
    ("FirmwareUpdate.Message.HubFirmware2UpgradeDone", "Hub application updated."),
    ("FirmwareUpdate.Message.SensorFirmware1Upload", "Uploading the sensor boot..."),
    ("FirmwareUpdate.Message.SensorFirmware1UploadFailure", "Sensor boot upload failed."),
    ("FirmwareUpdate.Message.SensorFirmware1UpgradeRunning", "Updating the sensor boot..."),
    ("FirmwareUpdate.Message.SensorFirmware2Upload", "Uploading the sensor M0..."),
    ("FirmwareUpdate.Message.SensorFirmware2UploadFailure", "Sensor M0 upload failed."),
    ("FirmwareUpdate.Message.SensorFirmware2UpgradeRunning", "Updating the sensor M0..."),
    ("FirmwareUpdate.Message.SensorFirmware3Upload", "Uploading the sensor M4..."),
    ("FirmwareUpdate.Message.SensorFirmware3UploadFailure", "Sensor M4 upload failed."),
    ("FirmwareUpdate.Message.SensorFirmware3UpgradeRunning", "Updating the sensor M4..."),
    ("FirmwareUpdate.Message.JumpAllSensors", "Restarting the sensors..."),
    ("FirmwareUpdate.Message.Jumping", "Restarting..."), ("FirmwareUpdate.Message.JumpDone", "Restarted"),
    ("FirmwareUpdate.Message.JumpFailed", "Restart failed"),
]
LANGUAGE += [(name, text, text, text) for name, text in SENSOR_LANGUAGE]
# Screening tests, training and help (TESTHELP).
LANGUAGE += [
    ("Capture.Screen.Label.OneStep", "One step", "1 ステップ", "单步"),
    ("Capture.Screen.Label.StepIndex", "Step {0} of {1}", "ステップ {0}/{1}", "第 {0} 步，共 {1} 步"),
    ("KeyGraphUI.GraphTitle_Address", "Address", "アドレス", "准备"),
    ("KeyGraphUI.GraphTitle_TopofBackswing", "Top of backswing", "トップ", "上杆顶点"),
    ("KeyGraphUI.GraphTitle_Impact", "Impact", "インパクト", "击球"),
    ("HelpPage.Navigation.SecondPage", "Getting started", "はじめに", "入门"),
    ("HelpPage.Navigation.ThirdPage", "Sensor tools", "センサーツール", "传感器工具"),
    ("HelpPage.Navigation.ForthPage", "Swing and screens", "スイングとスクリーン", "挥杆与筛查"),
    ("TestConfig.1", "Rotation screen", "回旋スクリーン", "旋转筛查"),
    ("TestConfig.2", "Tilt screen", "傾きスクリーン", "倾斜筛查"),
    ("TestConfig.3", "Leg screen", "脚スクリーン", "腿部筛查"),
    ("TestConfig.4", "Shoulder 90/90 screen", "肩 90/90 スクリーン", "肩部 90/90 筛查"),
    ("TestConfig.5", "Hip speed screen", "ヒップスピードスクリーン", "髋部速度筛查"),
    ("TestConfig.6", "Lower body screen", "下半身スクリーン", "下半身筛查"),
    ("TestAction.1.Desc", "Turn the head, the chest and the pelvis as far as you can to both sides.", "頭、胸、骨盤をできるだけ左右に回してください。", "尽量向两侧转动头部、胸部和骨盆。"),
    ("TestAction.2.Desc", "Tilt the pelvis forward and back.", "骨盤を前後に傾けてください。", "前后倾斜骨盆。"),
    ("TestAction.3.Desc", "Bend to the left and to the right.", "左右に体を曲げてください。", "向左右侧弯。"),
    ("TestAction.4.Desc", "Lift each leg in turn, then bend the spine forward.", "片脚ずつ上げ、背骨を前に曲げてください。", "依次抬起双腿，然后向前弯曲脊柱。"),
    ("TestAction.5.Desc", "Hold the arms at 90/90 and rotate the shoulders.", "腕を 90/90 に構え、肩を回してください。", "双臂保持 90/90 并旋转肩部。"),
    ("TestAction.6.Desc", "Turn the hips as fast as you can when the countdown starts.", "カウントダウンが始まったら腰をできるだけ速く回してください。", "倒计时开始后尽快转动髋部。"),
    ("TestAction.7.Desc", "Turn each leg, swing the forearm back and shift the pelvis.", "脚を回し、前腕を後ろに振り、骨盤を横に動かしてください。", "转动双腿，向后摆动前臂并平移骨盆。"),
    ("TestGauge.1", "Head turn", "頭の回旋", "头部转动"),
    ("TestGauge.2", "Chest turn", "胸の回旋", "胸部转动"),
    ("TestGauge.3", "Pelvis turn", "骨盤の回旋", "骨盆转动"),
    ("TestGauge.4", "Knees turn", "膝の回旋", "膝部转动"),
    ("TestGauge.21", "Pelvic tilt", "骨盤の傾き", "骨盆倾斜"),
    ("TestGauge.31", "Shoulder side bend", "肩の側屈", "肩部侧弯"),
    ("TestGauge.32", "Spine side bend", "背骨の側屈", "脊柱侧弯"),
    ("TestGauge.33", "Pelvis side bend", "骨盤の側屈", "骨盆侧弯"),
    ("TestGauge.51", "Right leg raise", "右脚の挙上", "右腿抬起"),
    ("TestGauge.52", "Left leg raise", "左脚の挙上", "左腿抬起"),
    ("TestGauge.53", "Spine tilt", "背骨の傾き", "脊柱倾斜"),
    ("TestGauge.71", "Right shoulder 90/90", "右肩 90/90", "右肩 90/90"),
    ("TestGauge.72", "Left shoulder 90/90", "左肩 90/90", "左肩 90/90"),
    ("TestGauge.91", "Right leg turn", "右脚の回旋", "右腿转动"),
    ("TestGauge.92", "Left leg turn", "左脚の回旋", "左腿转动"),
    ("TestGauge.93", "Hip rotation", "股関節の回旋", "髋关节旋转"),
    ("TestGauge.100", "Forearm back swing", "前腕のバックスイング", "前臂后摆"),
    ("TestGauge.110", "Hip speed", "ヒップスピード", "髋部速度"),
    ("TestGauge.120", "Pelvis sway", "骨盤のスウェー", "骨盆平移"),
]

# TestConfig: ID (= Index), Type, image (a sprite in Pad/UI/ScreenDataUI/TestImage), Action (TestAction IDs, one
# step each), Desc, Title, TitleLocalKey, Page [page, place on the page]. Test 5 has the countdown and pass/fail.
TEST_CONFIG = [
    (1, 1, "Turn", [1], "", "Rotation screen", "TestConfig.1", [1, 1]),
    (2, 1, "Tilt", [2, 3], "", "Tilt screen", "TestConfig.2", [1, 2]),
    (3, 1, "Legs", [4], "", "Leg screen", "TestConfig.3", [1, 3]),
    (4, 1, "Shoulders", [5], "", "Shoulder 90/90 screen", "TestConfig.4", [1, 4]),
    (5, 1, "HipSpeed", [6], "", "Hip speed screen", "TestConfig.5", [2, 1]),
    (6, 1, "LowerBody", [7], "", "Lower body screen", "TestConfig.6", [2, 2]),
]

# TestAction: ID, Graph, Type, Gauges (TestGaugeIndex IDs), Title, TitleLocalKey, Image (the step picture), Desc, DescLocalKey.
TEST_ACTION = [
    (1, 0, 0, [1, 2, 3, 4], "Turn", "", "Turn", "", "TestAction.1.Desc"),
    (2, 0, 0, [21], "Pelvic tilt", "", "Tilt", "", "TestAction.2.Desc"),
    (3, 0, 0, [31, 32, 33], "Side bend", "", "SideBend", "", "TestAction.3.Desc"),
    (4, 0, 0, [51, 52, 53], "Leg raise", "", "Legs", "", "TestAction.4.Desc"),
    (5, 0, 0, [71, 72], "90/90", "", "Shoulders", "", "TestAction.5.Desc"),
    (6, 0, 0, [93, 110], "Hip speed", "", "HipSpeed", "", "TestAction.6.Desc"),
    (7, 0, 0, [91, 92, 100, 120], "Lower body", "", "LowerBody", "", "TestAction.7.Desc"),
]

# TestGaugeIndex: ID (= its TestGaugeType), Title, TitleLocalKey, Max, Min, Unitsymbol, Type (TestGaugeType),
# HitDataCounterType (the turn gauges read the swing's counter), ChangeType (1 two directions, 4 three ranges
# from 0), left name and key, centre name and key, right name and key, LeftRange, CenterRange, RightRange.
def gauge(id, title, lo, hi, unit, counter, change, names, ranges):
    left, centre, right = names
    return (id, title, "TestGauge.%d" % id, hi, lo, unit, id, counter, change, left, "", centre, "", right, "") + ranges

TURN = ("Left", "Centre", "Right")
SIDE = ("Lead", "Level", "Trail")
SIGNED = ([-90, -10], [-10, 10], [10, 90])
TEST_GAUGE_INDEX = [
    gauge(1, "Head turn", -90, 90, "°", 23, 1, TURN, SIGNED),
    gauge(2, "Chest turn", -90, 90, "°", 21, 1, TURN, SIGNED),
    gauge(3, "Pelvis turn", -90, 90, "°", 22, 1, TURN, SIGNED),
    gauge(4, "Knees turn", -90, 90, "°", 43, 1, TURN, SIGNED),
    gauge(21, "Pelvic tilt", -45, 45, "°", 0, 1, ("Back", "Neutral", "Forward"), ([-45, -5], [-5, 5], [5, 45])),
    gauge(31, "Shoulder side bend", -60, 60, "°", 0, 1, SIDE, ([-60, -5], [-5, 5], [5, 60])),
    gauge(32, "Spine side bend", -60, 60, "°", 0, 1, SIDE, ([-60, -5], [-5, 5], [5, 60])),
    gauge(33, "Pelvis side bend", -60, 60, "°", 0, 1, SIDE, ([-60, -5], [-5, 5], [5, 60])),
    gauge(51, "Right leg raise", -90, 90, "°", 0, 1, ("Down", "Level", "Up"), SIGNED),
    gauge(52, "Left leg raise", -90, 90, "°", 0, 1, ("Down", "Level", "Up"), SIGNED),
    gauge(53, "Spine tilt", -90, 90, "°", 0, 1, ("Back", "Upright", "Forward"), SIGNED),
    gauge(71, "Right shoulder 90/90", -180, 180, "°", 0, 1, ("Down", "Level", "Up"), ([-180, -10], [-10, 10], [10, 180])),
    gauge(72, "Left shoulder 90/90", -180, 180, "°", 0, 1, ("Down", "Level", "Up"), ([-180, -10], [-10, 10], [10, 180])),
    gauge(91, "Right leg turn", -90, 90, "°", 0, 1, ("In", "Neutral", "Out"), SIGNED),
    gauge(92, "Left leg turn", -90, 90, "°", 0, 1, ("In", "Neutral", "Out"), SIGNED),
    gauge(93, "Hip rotation", 0, 180, "°", 0, 4, ("Small", "Normal", "Large"), ([0, 30], [30, 60], [60, 180])),
    gauge(100, "Forearm back swing", -90, 90, "°", 0, 1, ("Down", "Level", "Up"), SIGNED),
    gauge(110, "Hip speed", 0, 180, "°", 0, 4, ("Slow", "Normal", "Fast"), ([0, 60], [60, 120], [120, 180])),
    gauge(120, "Pelvis sway", -200, 200, "mm", 0, 1, ("Trail", "Centre", "Lead"), ([-200, -20], [-20, 20], [20, 200])),
]

# TrainConfig: ID = part * 3 + position + 1 (TrainObjectState, TrainPositionState), Title (the part's class: 0
# rotation, 1 tilt, 2 angle), Name, NameLocalKey, Position, the default min and max at address, top and impact.
TRAIN_PARTS = [
    (0, "Knees", [(-5, 5), (-25, -10), (10, 25)]),
    (0, "Thighs", [(-5, 5), (-35, -20), (20, 35)]),
    (0, "Pelvis", [(-5, 5), (-50, -35), (30, 45)]),
    (0, "Shoulders", [(-5, 5), (-100, -80), (0, 15)]),
    (0, "Ribcage", [(-5, 5), (-90, -70), (10, 25)]),
    (0, "Head", [(-5, 5), (-15, 5), (-10, 5)]),
    (1, "Forward tilt", [(30, 40), (30, 40), (25, 35)]),
    (1, "Forward pelvis", [(10, 20), (10, 20), (5, 15)]),
    (1, "Forward ribcage", [(25, 35), (25, 35), (20, 30)]),
    (1, "Side tilt", [(-5, 5), (-40, -30), (20, 30)]),
    (1, "Side pelvis", [(-5, 5), (-15, -5), (5, 15)]),
    (1, "Side ribcage", [(-5, 5), (-35, -25), (15, 25)]),
    (1, "Shoulder tilt", [(5, 15), (30, 45), (25, 40)]),
    (2, "Lead wrist", [(0, 20), (0, 20), (0, 20)]),
    (2, "Lead arm adduction", [(70, 100), (70, 100), (70, 100)]),
    (2, "Lead elbow", [(160, 180), (160, 180), (160, 180)]),
    (2, "Trail elbow", [(150, 180), (80, 100), (140, 170)]),
    (2, "Lead knee", [(150, 170), (150, 170), (160, 180)]),
    (2, "Trail knee", [(150, 170), (150, 170), (140, 165)]),
]
TRAIN_CONFIG = [(part * 3 + position + 1, title, name, "", position, low, high)
                for part, (title, name, ranges) in enumerate(TRAIN_PARTS)
                for position, (low, high) in enumerate(ranges)]

# TurorialCatalog: ID (1 opens the FAQ page), image, IDS (its Turorial entries). Turorial: ID, Title, image,
# IDS (its detail pages; 11-14 have none and open the sensor tools). TurorialID: ID, imgNum (the page picture).
# The pictures are placeholders in Resources Pad/UI/Tutorial2 (English) and Pad/UI/Tutorial_Chs (Chinese).
TUTORIAL_CATALOG = [
    (1, "Catalog_FAQ", []),
    (2, "Catalog_Start", [1, 2]),
    (3, "Catalog_Sensor", [11, 12, 13, 14]),
    (4, "Catalog_Swing", [3, 4]),
]
TUTORIAL = [
    (1, "Wearing the sensors", "Tutorial_Wear", [1, 2, 3]),
    (2, "Calibration", "Tutorial_Calibrate", [4, 5]),
    (3, "Recording a swing", "Tutorial_Record", [6, 7]),
    (4, "Screens and training", "Tutorial_Screens", [8, 9]),
    (11, "Steady calibration", "Tutorial_Steady", []),
    (12, "Rotation calibration", "Tutorial_Rotation", []),
    (13, "Firmware update", "Tutorial_Firmware", []),
    (14, "Replace a spare sensor", "Tutorial_Backup", []),
]
TUTORIAL_ID = [(i, "Detail_%d" % i) for i in range(1, 10)]

# StringMessage: ID, English, Chinese. 1-99 are button texts; a prompt's message has its prompt's ID.
STRING_MESSAGE = [
    (1, "OK", "确定"),
    (2, "Cancel", "取消"),
    (5000, "Delete it?", "确定删除吗？"),
    (5007, "Quit zalroVex Pro?", "确定退出 zalroVex Pro 吗？"),
    # Two callers: UserItem (delete while adding a student) and SnapShotPDFController (the report is written).
    (5037, "Reports are saved on the Desktop; a new student must be saved before deleting.", "报告保存在桌面；新学员需先保存才能删除。"),
    (5010, "The sensors are not connected.", "传感器未连接。"),
    (5014, "The sensors are not connected: nothing to power off.", "传感器未连接，无法关闭。"),
    (5021, "The hub is not connected.", "集线器未连接。"),
    (5028, "The sensors lost their connection: calibrate again.", "传感器断开，请重新校准。"),
    (5030, "Calibration failed: calibrate again.", "校准失败，请重新校准。"),
    (5050, "Switch on the hub and the sensors to update.", "请打开集线器和传感器以更新。"),
    # 5051: the web player's failed download (Review) and HelpTipsController (three-axis mode on an old hub).
    (5051, "The swing could not be downloaded, or the hub firmware is too old for this mode.", "挥杆下载失败，或集线器固件版本过低。"),
    # 5052: the web player's failed download of the first swing (Compare) and RotationCaliController (the compass
    # calibration asks before it starts); two buttons, which the calibration needs.
    (5052, "The first swing could not be downloaded, or the compass calibration is ready: OK starts it.",
     "第一个挥杆下载失败，或罗盘校准已就绪：确定开始校准。"),
    # 5053: the web player's failed download of the second swing (Compare) and SnapShotPDFController (a report of
    # that name exists); two buttons, the only kind the report's call shows.
    (5053, "The second swing could not be downloaded, or a report of this name is already on the Desktop: OK writes over it.",
     "第二个挥杆下载失败，或桌面上已有同名报告：确定将覆盖它。"),
    (5054, "Changing the channel moves the sensors to it.", "更换通道会使传感器切换到该通道。"),
    (5055, "Not all sensors are connected.", "部分传感器未连接。"),
    (5048, "Enter a whole number within the allowed range.", "请输入允许范围内的整数。"),
    (5049, "Choose a body part or a group first.", "请先选择身体部位或组合。"),
]
# The swing capture, replay and history prompts.
SWING_PROMPTS = [
    (5013, 1, "The demo player can't record screening tests: choose a player first."),
    (5015, 1, "No swing was found in the capture."),
    (5016, 1, "Nothing was captured."),
    (5017, 1, "The record holds no frames."),
    (5019, 1, "The swing or its report could not be read or written."),
    (5020, 1, "There is no capture to save."),
    (5043, 2, "Not all sensors are active. Calibrate anyway?"),
    (5047, 2, "Make the report of this swing?"),
    (5059, 1, "The swings were exported."),
    (5060, 1, "The swings were imported."),
]
# The back end's prompt (BgNetManagerSimple, PromptType): its OK quits.
SWING_PROMPTS.append((5061, 2, "The account is closed or has expired: zalroVex Pro will quit."))
STRING_MESSAGE += [(id, text, text) for id, _, text in SWING_PROMPTS]

# Prompt: ID, MessageInfo (StringMessage ID), ShowTime (-1: no countdown), MessageBox (1 or 2 buttons), Button1Text, Button2Text.
PROMPT = [
    (5000, 5000, -1.0, 2, 1, 2),
    (5007, 5007, -1.0, 2, 1, 2),
    (5037, 5037, -1.0, 1, 1, 2),
    (5010, 5010, -1.0, 1, 1, 2),
    (5014, 5014, -1.0, 1, 1, 2),
    (5021, 5021, -1.0, 1, 1, 2),
    (5028, 5028, -1.0, 1, 1, 2),
    (5030, 5030, -1.0, 1, 1, 2),
    (5050, 5050, -1.0, 1, 1, 2),
    (5051, 5051, -1.0, 1, 1, 2),
    (5052, 5052, -1.0, 2, 1, 2),
    (5053, 5053, -1.0, 2, 1, 2),
    (5054, 5054, -1.0, 1, 1, 2),
    (5055, 5055, -1.0, 1, 1, 2),
    (5048, 5048, -1.0, 1, 1, 2),
    (5049, 5049, -1.0, 1, 1, 2),
]
PROMPT += [(id, id, -1.0, buttons, 1, 2) for id, buttons, _ in SWING_PROMPTS]

# ColorCard: ID, RGBA 0-255.
COLOR_CARD = [
    (1, [255, 255, 255, 255]),
    (2, [31, 34, 43, 255]),
    (3, [31, 181, 172, 255]),
    (4, [150, 150, 150, 255]),
    (5, [40, 40, 40, 255]),
    (6, [235, 235, 235, 255]),
]

# SkinColor: ID, Name, ColorCard of the Normal skin, ColorCard of the Sunshine skin.
SKIN_COLOR = [
    (1, "MainUI.Background", 2, 6),
    (2, "TopMenuUI.Background", 2, 6),
    (3, "TopMenuUI.Text", 1, 5),
    (4, "TopSwitchMenuUI.Text_Menu_hightlight", 3, 3),
    (5, "TopSwitchMenuUI.Text_Menu_unchecklight", 4, 4),
    (6, "Common.PopWndUI.PlainTxt", 1, 5),
    (7, "Graph.ColorTitle.Text", 1, 5),
    (8, "Common.PopWndUI.ScrollBarHandle", 4, 4),
    (9, "Common.PopWndUI.InnerColor", 2, 1),
    (10, "PopWnd.HistoryListWindow.ItemNormal", 5, 6),
    (11, "PopWnd.HistoryListWindow.Title", 1, 5),
    (12, "PopWnd.HistoryListWindow.TitleHighLight", 3, 3),
    (13, "HistoryListSort.SwingdataItem.CheckImage", 3, 3),
]

# Club: ID (the club's number in ClubWindow; BagInfo.GetCurrentClub falls back to the 13th club), Name, Type (EnumClub), Number, ClubLength (inch),
# SwingLength, GripLength, GraspLength (cm), LieAngle, LoftAngle (degrees).
CLUB = [
    (1, "Driver", 0, "1", 45.0, 114.3, 27.0, 10.0, 59.0, 10.5),
    (2, "3 Wood", 0, "3", 43.0, 109.2, 27.0, 10.0, 58.0, 15.0),
    (3, "3 Iron", 1, "3", 39.0, 99.1, 27.0, 10.0, 60.0, 20.0),
    (4, "4 Iron", 1, "4", 38.5, 97.8, 27.0, 10.0, 60.5, 23.0),
    (5, "5 Iron", 1, "5", 38.0, 96.5, 27.0, 10.0, 61.0, 26.0),
    (6, "6 Iron", 1, "6", 37.5, 95.3, 27.0, 10.0, 61.5, 29.0),
    (7, "7 Iron", 1, "7", 37.0, 94.0, 27.0, 10.0, 62.0, 33.0),
    (8, "8 Iron", 1, "8", 36.5, 92.7, 27.0, 10.0, 62.5, 37.0),
    (9, "9 Iron", 1, "9", 36.0, 91.4, 27.0, 10.0, 63.0, 41.0),
    (10, "HyBrid", 6, "1", 40.5, 102.9, 27.0, 10.0, 59.0, 21.0),
    (11, "PW", 2, "", 35.75, 90.8, 27.0, 10.0, 63.5, 45.0),
    (12, "SW", 4, "", 35.25, 89.5, 27.0, 10.0, 64.0, 56.0),
    (13, "LW", 5, "", 35.0, 88.9, 27.0, 10.0, 64.0, 60.0),
]

# UrlConfig: ID, Url, Type. Row 1 is the base every other row's Url is appended to (DataManager.SetUrlConfig).
URL_CONFIG = [
    (1, "http://127.0.0.1:8090/myswservice/client/", 0),
    (2, "login", 10),
    (3, "logout", 11),
    (4, "userDataCheck", 12),
    (5, "uploadFileCheck", 15),
    (6, "uploadSwingData", 16),
    (7, "uploadComment", 20),
    (8, "uploadSnapShot", 25),
]

# Settings: ID, title, Conent, Conent_CH, Conent_JP. The display options window's groups; its toggles are
# numbered across the groups in this order (0..50), the numbers SettingControlProcess acts on.
SETTINGS_GROUPS = [
    ("Body", ["Pelvis", "Spine", "Ribcage", "Neck", "Head", "Lead upper arm", "Trail upper arm", "Lead forearm",
              "Trail forearm", "Lead hand", "Trail hand", "Lead thigh", "Lead shin", "Lead foot", "Trail thigh",
              "Trail shin", "Trail foot", "Club"]),
    ("Traces", ["Trail elbow", "Hand", "Trail knee", "Lead knee", "Pelvis", "Trail arm", "Club path"]),
    ("Lines", ["Knees", "Thighs", "Pelvis", "Shoulders", "Ribcage", "Head"]),
    ("Tilts", ["Spine forward tilt", "Pelvis forward tilt", "Ribcage forward tilt", "Spine side tilt",
               "Pelvis side tilt", "Ribcage side tilt", "Shoulder tilt"]),
    ("Angles", ["Lead wrist", "Lead arm adduction", "Lead elbow", "Trail elbow", "Lead knee", "Trail knee"]),
    ("Extras", ["Head box", "Tush plane", "Shaft plane", "Elbow plane", "Squared shoulder plane",
                "Turned shoulder plane", "Reserved"]),
]
SETTINGS = [(i + 1, title, items, items, items) for i, (title, items) in enumerate(SETTINGS_GROUPS)]
LANGUAGE += [("Settings.Title." + title, title, title, title) for title, _ in SETTINGS_GROUPS]

# GraphCurve: ID, Type (HandleType), HitDataCounterType, Color (GraphUtils.GetCurveColor index), Title,
# TitleLocalKey. The ID is the HandleType where the histogram matches a curve to its bar by it; the graph
# items print IDs 19, 21-25 and 54-56 with a decimal and 61-63 as signed wrist angles.
GRAPH_CURVE = [
    (7, 7, 54, 0, "Pelvis", "TableGraph.GraphCurve.Title.7"),
    (10, 10, 51, 1, "Ribcage", "TableGraph.GraphCurve.Title.10"),
    (9, 9, 53, 2, "Lead arm", "TableGraph.GraphCurve.Title.9"),
    (8, 8, 55, 3, "Club", "TableGraph.GraphCurve.Title.8"),
    (46, 46, 78, 4, "Lead wrist set", "TableGraph.GraphCurve.Title.46"),
    (11, 11, 56, 5, "Handle twist", "TableGraph.GraphCurve.Title.11"),
    (5, 5, 22, 0, "Pelvis turn", "TableGraph.GraphCurve.Title.5"),
    (6, 6, 21, 1, "Ribcage turn", "TableGraph.GraphCurve.Title.6"),
    (45, 45, 77, 2, "Lead arm adduction", "TableGraph.GraphCurve.Title.45"),
    (1, 1, 41, 3, "Shoulders turn", "TableGraph.GraphCurve.Title.1"),
    (12, 12, 76, 4, "X-factor", "TableGraph.GraphCurve.Title.12"),
    (15, 15, 67, 5, "Pelvis side tilt", "TableGraph.GraphCurve.Title.15"),
    (16, 16, 69, 6, "Pelvis forward tilt", "TableGraph.GraphCurve.Title.16"),
    (3, 3, 68, 7, "Ribcage side tilt", "TableGraph.GraphCurve.Title.3"),
    (4, 4, 70, 8, "Ribcage forward tilt", "TableGraph.GraphCurve.Title.4"),
    (19, 13, 4, 0, "Pelvis sway", "TableGraph.GraphCurve.Title.19"),
    (21, 21, 5, 1, "Pelvis thrust", "TableGraph.GraphCurve.Title.21"),
    (22, 22, 6, 2, "Pelvis lift", "TableGraph.GraphCurve.Title.22"),
    (23, 23, 7, 0, "Ribcage sway", "TableGraph.GraphCurve.Title.23"),
    (24, 24, 8, 1, "Ribcage thrust", "TableGraph.GraphCurve.Title.24"),
    (25, 25, 9, 2, "Ribcage lift", "TableGraph.GraphCurve.Title.25"),
    (54, 54, 10, 0, "Centre of mass sway", "TableGraph.GraphCurve.Title.54"),
    (55, 55, 12, 2, "Centre of mass lift", "TableGraph.GraphCurve.Title.55"),
    (56, 56, 11, 1, "Centre of mass thrust", "TableGraph.GraphCurve.Title.56"),
    (61, 42, 31, 9, "Supination", "TableGraph.GraphCurve.Title.61"),
    (62, 43, 32, 10, "Ulnar deviation", "TableGraph.GraphCurve.Title.62"),
    (63, 44, 33, 11, "Flexion", "TableGraph.GraphCurve.Title.63"),
]

# Graph: ID (= Type, the TableType the chart is selected by), Type, UnitType (GraphUnitEnum: 1 deg/s, 2 deg,
# 3 mm), Sort, ShowMode (ChartShowMode: 1 body), GraphCurve IDs, XtitleCount, YtitleCount, MinyValueThreshold,
# MaxyValueThresHold, TableName, TableNameKey. Types 10, 12 and 13 are the sway/thrust/lift bars (type 10
# shows two of them), 14 the wrist bars (its curves in the bars' order: flexion, ulnar deviation, supination);
# the Lite grade shows only type 1. The lists show the kinematic sequence first, then the bars.
GRAPH = [
    (1, 1, 1, 1, 1, [7, 10, 9, 8], 4, 4, -3000.0, 3000.0, "Kinematic sequence", "TableGraph.Graph.1"),
    (2, 2, 1, 6, 1, [7, 10], 4, 4, -3000.0, 3000.0, "Pelvis and ribcage sequence", "TableGraph.Graph.2"),
    (3, 3, 1, 7, 1, [10, 9], 4, 4, -3000.0, 3000.0, "Ribcage and lead arm sequence", "TableGraph.Graph.3"),
    (4, 4, 1, 8, 1, [9, 8], 4, 4, -3000.0, 3000.0, "Lead arm and shaft sequence", "TableGraph.Graph.4"),
    (5, 5, 2, 9, 1, [46], 4, 4, -180.0, 180.0, "Lead wrist set angle", "TableGraph.Graph.5"),
    (6, 6, 1, 10, 1, [11], 4, 4, -3000.0, 3000.0, "Handle twist velocity", "TableGraph.Graph.6"),
    (7, 7, 2, 11, 1, [5, 6], 4, 4, -180.0, 180.0, "Spine turn", "TableGraph.Graph.7"),
    (8, 8, 2, 12, 1, [45], 4, 4, -180.0, 180.0, "Lead arm adduction", "TableGraph.Graph.8"),
    (9, 9, 2, 13, 1, [1, 6], 4, 4, -180.0, 180.0, "Shoulders and ribcage", "TableGraph.Graph.9"),
    (10, 10, 3, 4, 1, [19, 22, 21], 4, 4, -500.0, 500.0, "Pelvis sway, thrust and lift", "TableGraph.Graph.10"),
    (11, 11, 2, 14, 1, [12], 4, 4, -180.0, 180.0, "Shoulders against ribcage turn", "TableGraph.Graph.11"),
    (12, 12, 3, 2, 1, [54, 55, 56], 4, 4, -500.0, 500.0, "Centre of mass sway, thrust and lift", "TableGraph.Graph.12"),
    (13, 13, 3, 5, 1, [23, 25, 24], 4, 4, -500.0, 500.0, "Ribcage sway, thrust and lift", "TableGraph.Graph.13"),
    (14, 14, 2, 3, 1, [63, 62, 61], 4, 4, -180.0, 180.0, "Lead wrist", "TableGraph.Graph.14"),
    (15, 15, 2, 15, 1, [5, 15, 16], 4, 4, -180.0, 180.0, "Pelvis rotation and tilts", "TableGraph.Graph.15"),
    (16, 16, 2, 16, 1, [6, 3, 4], 4, 4, -180.0, 180.0, "Ribcage rotation and tilts", "TableGraph.Graph.16"),
]

# The graph panel's language rows (Name, English, Japanese, Chinese): chart and curve titles, units and the
# wrist angle names; appended to LANGUAGE.
GRAPH_LANGUAGE = [("TableGraph.Graph.%d" % row[0], row[10], row[10], row[10]) for row in GRAPH] + [
    (row[5], row[4], row[4], row[4]) for row in GRAPH_CURVE] + [
    ("Common.Unit.Title", "Unit: ", "単位: ", "单位: "),
    ("Common.Unit.AngularVelocity", "deg/s", "度/秒", "度/秒"),
    ("Common.Unit.Angle", "deg", "度", "度"),
    ("Common.Unit.Length.Inch", "in", "インチ", "英寸"),
    ("Common.Unit.Length.Metric", "cm", "cm", "厘米"),
    ("TableGraph.GraphCurve.Title.Supination", "Supination", "回外", "旋后"),
    ("TableGraph.GraphCurve.Title.Pronation", "Pronation", "回内", "旋前"),
    ("TableGraph.GraphCurve.Title.UlnarDev", "Ulnar deviation", "尺屈", "尺偏"),
    ("TableGraph.GraphCurve.Title.RadialDev", "Radial deviation", "橈屈", "桡偏"),
    ("TableGraph.GraphCurve.Title.Flexion", "Flexion", "掌屈", "屈曲"),
    ("TableGraph.GraphCurve.Title.Extension", "Extension", "背屈", "伸展"),
]
LANGUAGE += GRAPH_LANGUAGE

# The swing report (SnapShotPDFController, PDFPageContent, PDFGenerate): page titles, picture captions, value
# labels and the segment names of the transition phase ("Common.Body." + name without blanks).
REPORT_LANGUAGE = [("zalroVex.ReportPdf.PageTitle_" + name, title) for name, title in [
    ("Swing", "Swing"), ("Position_at_Address", "Position at address"), ("Position_at_Top", "Position at top"),
    ("Position_at_Impact", "Position at impact"), ("Lead_Wrist_Set_Angle", "Lead wrist set angle"),
    ("Lead_Arm_Adduction_Angle", "Lead arm adduction angle"), ("Kinematic_Sequence", "Kinematic sequence"),
    ("Pelvis_Sway_Thrust_Lift", "Pelvis sway, thrust and lift"), ("Downswing_Phase", "Downswing phase"), ("RadarData", "Radar data")]] + [
    ("zalroVex.ReportPdf.PageDownSwingTitle_Info", " (peak speed of each segment)"),
    ("zalroVex.ReportPdf.Result", "Result"), ("zalroVex.ReportPdf.Range", "Range"),
    ("zalroVex.ReportPdf.ImageTitle_PelvisPeak", "Pelvis peak"), ("zalroVex.ReportPdf.ImageTitle_RibcagePeak", "Ribcage peak"),
    ("zalroVex.ReportPdf.ImageTitle_LeadArmPeak", "Lead arm peak"), ("zalroVex.ReportPdf.ImageTitle_ClubPeak", "Club peak"),
    ("KeyGraphUI.GraphTitle_Top", "Top"), ("KeyGraphUI.GraphTitle_Finish", "Finish"), ("KeyGraphUI.positionataddress", "Position at address"),
    ("KeyGraphUI.ItemTitle_MaxSet", "Max set"), ("KeyGraphUI.ItemTitle_Min", "Min"), ("KeyGraphUI.ItemTitle_ForwardTilt", "Forward tilt"),
    ("KeyGraphUI.ItemTitle_SideTilt", "Side tilt"), ("KeyGraphUI.ItemTitle_PelvisRotation", "Pelvis rotation"),
    ("KeyGraphUI.ItemTitle_RibcageRotation", "Ribcage rotation"), ("KeyGraphUI.ItemTitle_Sway", "Sway"),
    ("KeyGraphUI.ItemTitle_Thrust", "Thrust"), ("KeyGraphUI.ItemTitle_Lift", "Lift"),
    ("Common.Body.Pelvis", "Pelvis"), ("Common.Body.Ribcage", "Ribcage"), ("Common.Body.LeadArm", "Lead arm"), ("Common.Body.Club", "Club")]
LANGUAGE += [(name, text, text, text) for name, text in REPORT_LANGUAGE]

ROWS = {
    "Language": [(i + 1,) + row for i, row in enumerate(LANGUAGE)],
    "StringMessage": STRING_MESSAGE,
    "Prompt": PROMPT,
    "SkinColor": SKIN_COLOR,
    "ColorCard": COLOR_CARD,
    "Club": CLUB,
    "UrlConfig": URL_CONFIG,
    "Settings": SETTINGS,
    "TestConfig": TEST_CONFIG,
    "TestAction": TEST_ACTION,
    "TestGaugeIndex": TEST_GAUGE_INDEX,
    "TrainConfig": TRAIN_CONFIG,
    "Turorial": TUTORIAL,
    "TurorialCatalog": TUTORIAL_CATALOG,
    "TurorialID": TUTORIAL_ID,
    "Graph": GRAPH,
    "GraphCurve": GRAPH_CURVE,
}

# Other files of StreamingAssets that config.txt copies to the config data folder.
CONFIG_FILES = ["/config/BaseConfig.xml", "/config/NetBaseConfig.xml", "/config/faqhtml/index.html"]


def pack(kind, value):
    if kind == "int":
        return struct.pack("<i", value)
    if kind == "float":
        return struct.pack("<f", value)
    if kind == "str":
        return value.encode("utf-8") + b"\0"
    items = b"".join(pack(kind[:-2], item) for item in value)
    return struct.pack("<i", len(value)) + items


def write_table(name):
    fingerprint, columns = TABLES[name]
    kinds = columns.split()
    data = struct.pack("<ii", len(ROWS[name]), len(kinds)) + pack("str", fingerprint)
    data += b"".join(struct.pack("<ii", i, 0) for i in range(len(kinds)))
    for row in ROWS[name]:
        data += b"".join(pack(kind, value) for kind, value in zip(kinds, row))
    with open(os.path.join(ROOT, "table", name + ".txt"), "wb") as out:
        out.write(data)


def main():
    os.makedirs(os.path.join(ROOT, "table"), exist_ok=True)
    for name in sorted(TABLES):
        write_table(name)
    with open(os.path.join(ROOT, "config.txt"), "w", newline="\n") as out:
        out.write("".join("/table/%s.txt\n" % name for name in sorted(TABLES)))
        out.write("".join(path + "\n" for path in CONFIG_FILES))


if __name__ == "__main__":
    main()
