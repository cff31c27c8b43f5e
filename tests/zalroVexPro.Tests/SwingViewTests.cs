using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Utils;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zalroVex.Data;
using zalroVex;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The swing figure, player and history windows, from the program's start (the Review page).
    /// </summary>
    public class SwingViewTests : IDisposable
    {
        const string LeftOpen = "CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen";
        const string Player = "PlayerUI/playerUI/";
        readonly Session session = StartTests.StartProgram();

        bool streaming;

        public void Dispose()
        {
            if (streaming)
            {
                SenserManager.Instance.StopDataCollecting();
                Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", null);
            }
            session.Close();
            StartTests.EndProgram();
        }

        void RunUntil(Func<bool> done, string what, int tries = 200)
        {
            for (int i = 0; i < tries && !done(); i++)
            {
                session.Execute("wait 0.05");
            }
            Assert.True(done(), what);
        }

        void Click(GameObject target)
        {
            Click(session, target);
        }

        // A click on one of the rows of a list, which share one name: the player's click on its place among them.
        internal static void Click(Session session, GameObject row)
        {
            StartTests.Run(session, "click \"" + RowPath(row) + "\"");
        }

        // The path of a row: each name with its place among the active objects of that name where several share it.
        internal static string RowPath(GameObject row)
        {
            string path = null;
            for (Transform t = row.transform; t != null; t = t.parent)
            {
                IEnumerable<Transform> siblings = t.parent == null ? EngineHost.SceneRoots().Select(r => r.transform) : t.parent.Cast<Transform>();
                List<Transform> named = siblings.Where(s => s.name == t.name && s.gameObject.activeInHierarchy).ToList();
                path = t.name + (named.Count > 1 ? "[" + named.IndexOf(t) + "]" : "") + (path == null ? "" : "/" + path);
            }
            return path;
        }

        static People Figure(int index)
        {
            return PeopleMag.Instance.G_PeopleList[index];
        }

        /// <summary>
        /// A swing of 240 frames saved by the data manager as a capture would be: the club turning
        /// through the swing, the key positions spread over it.
        /// </summary>
        HitConfigData SaveSwing(string title, bool blank = false, UserInfo player = null)
        {
            List<HitData> frames = new List<HitData>();
            for (int i = 0; i < 240; i++)
            {
                HitData frame = new HitData { time = i / 480f, frameIndex = i };
                foreach (SkeletonData bone in frame.skeletonsData)
                {
                    bone.position = new Vector3(0.05f * (int)bone.type, 1f, 0f);
                    bone.rotation = new Vector3(0f, i * 0.75f, 0f);
                }
                frames.Add(frame);
            }
            Dictionary<HitState, int> keys = new Dictionary<HitState, int>();
            for (int k = 0; k <= (int)HitState.End; k++)
            {
                keys[(HitState)k] = k * 23;
            }
            // A capture is made with a club chosen (the record button asks for one first).
            player = player ?? DataManager.Instance.CurrentApplyUser;
            player.bagInfo.setCurrentClubByClubNum(7);
            HitConfigData config = blank ? DataManager.Instance.AsyncSaveBlankData(frames, keys, player, title, "", "", "", "", null)
                : DataManager.Instance.AsyncSaveSwingClubData(frames, keys, player, title, "", "", "", "", null);
            // Written on the file thread: the capture reads back once the write is whole.
            RunUntil(() => (blank ? DataManager.Instance.ReadBlankClubData(config) : DataManager.Instance.ReadSwingClubData(config)) != null, "the capture is saved");
            return config;
        }

        // Opens the history window from the left (or right) view and picks the swing's row.
        void OpenFromHistory(HitConfigData config, string open = LeftOpen, int figure = 0)
        {
            // Windows zoom in over a fifth of a second; a pick or a close before that is undone by it.
            StartTests.Run(session, "click " + open, "wait 0.5");
            Click(Row(config).gameObject);
            RunUntil(() => Figure(figure).CurrentSwingClubData != null && Figure(figure).CurrentSwingClubData.syncVersion.id == config.swingVersion.id
                && Figure(figure).IsCanPlay(), "the swing is loaded into the figure");
        }

        // A student of the coach, with the coach's clubs.
        static UserInfo Student(string name)
        {
            UserInfo student = new UserInfo(DataManager.Instance.CurrentApplyUser.Serialize(ClientConfig.DataVersionCode), ClientConfig.DataVersionCode);
            student.userBaseInfo.firstName = name;
            student.userBaseInfo.lastName = "";
            student.userBaseInfo.email = name.ToLower() + "@users.example";
            student.userBaseInfo.userType = UserType.Student;
            return student;
        }

        [Fact]
        public void TwoSwingsAreComparedSideBySide()
        {
            HitConfigData left = SaveSwing("Left " + Guid.NewGuid().ToString("N"));
            HitConfigData right = SaveSwing("Right " + Guid.NewGuid().ToString("N"));
            StartTests.Run(session, "click TopMenuUI/rect_Anchor1/compareToggle", "frames 2");
            OpenFromHistory(left, LeftOpen, 0);
            OpenFromHistory(right, "CameraAreaUI/CameraAreaParent/CameraArea_02/RightOpen", 1);
            Assert.Equal(left.swingVersion.id, Figure(0).CurrentSwingClubData.syncVersion.id);

            StartTests.Run(session, "set " + Player + "Speed 3", "click " + Player + "Play", "frames 2");
            Assert.Equal(PlayerState.Play, Figure(0).playerState);
            Assert.Equal(PlayerState.Play, Figure(1).playerState);
            RunUntil(() => Figure(1).PlayCurrentIndex > 0, "the right figure moves on");
            StartTests.Run(session, "set " + Player + "Speed 0");
        }

        [Fact]
        public void ASavedSwingReplaysFromHistoryWithSpeedPauseFrameStepsAndLoop()
        {
            // Swings of another player, whose name comes first: the window opens on that player's
            // swings, and the user picks the player of the new swing in the player list.
            UserInfo other = Student("Aaron");
            for (int i = 0; i < 3; i++)
            {
                SaveSwing("Other " + i, false, other);
            }
            HitConfigData config = SaveSwing("Replay " + Guid.NewGuid().ToString("N"));
            OpenFromHistory(config);
            People figure = Figure(0);
            Assert.Equal(240, figure.HitDatas.Count);

            // An eighth of the speed: the 240 frames (half a second) take four.
            StartTests.Run(session, "set " + Player + "Speed 3", "set " + Player + "Loop on");
            Assert.Equal(0.125f, Base.It.PlaySpeed);
            StartTests.Run(session, "click " + Player + "Play", "frames 2");
            Assert.Equal(PlayerState.Play, figure.playerState);
            RunUntil(() => figure.PlayCurrentIndex > 0, "the figure moves on");
            StartTests.Run(session, "click " + Player + "Pause", "frames 1");
            Assert.Equal(PlayerState.Pause, figure.playerState);

            // Dragging the bar while paused steps to the frame under it: halfway is frame 120 of 240.
            StartTests.Run(session, "set " + Player + "anchor_progress/progress 0.5", "frames 1");
            Assert.Equal(120, figure.PlayCurrentIndex);
            StartTests.Run(session, "set " + Player + "anchor_progress/progress 0.25", "frames 1");
            Assert.Equal(60, figure.PlayCurrentIndex);
            StartTests.Run(session, "set " + Player + "Speed 0");
            Assert.True(figure.IsLoop);
        }

        const string Left = "LeftActionUI/";
        const string Settings = "SettingsWindow/Scroll/content/";

        [Fact]
        public void DisplayOptionsShowLinesAndLabelsAndMoveTheCameras()
        {
            OpenFromHistory(SaveSwing("Display " + Guid.NewGuid().ToString("N")));
            People figure = Figure(0);

            // The settings window: the shoulder line (toggle 28) on, then closed to apply it.
            StartTests.Run(session, "click " + Left + "swingButtonUI/Setting", "wait 0.5", "set " + Settings + "Lines/gridContent/28 on",
                "click SettingsWindow/Close", "wait 0.5");
            Assert.True(figure.bodyLine.isShowShoulderLine);
            Assert.False(figure.bodyLine.isShowKneesLine);
            TextMesh label = figure.bodyLine.GetComponentInChildren<zalroVex.ThreeD.ShoulderLine>().lineLabel.GetComponentInChildren<TextMesh>();
            Assert.NotEqual("", label.text);

            // Camera views and the hand view, offered on the Review page for swing data.
            StartTests.Run(session, "set " + Left + "cameraUI/DownLine on", "frames 1");
            Assert.Equal(CameraMode.DownLine, CameraMag.Instance.cameraMode);
            StartTests.Run(session, "set " + Left + "cameraUI/OverHead on", "frames 1");
            Assert.Equal(CameraMode.OverHead, CameraMag.Instance.cameraMode);
            StartTests.Run(session, "set " + Left + "cameraUI/HandModel on", "frames 2");
            Assert.Equal(ShowBodyEnum.Hand, CameraMag.Instance.ShowBodyType);
            StartTests.Run(session, "set " + Left + "cameraUI/FaceOn on", "wait 1.5");
            Assert.Equal(ShowBodyEnum.AllBody, CameraMag.Instance.ShowBodyType);

            // Orbit and zoom: a drag across the view, and the wheel turned over it.
            const string View = "CameraAreaUI/CameraAreaParent/CameraArea_01/DragArea";
            Transform camera = CameraMag.Instance.Camera1.transform;
            Quaternion turned = camera.rotation;
            StartTests.Run(session, "drag " + View + " 0.3 0.7");
            Assert.NotEqual(turned, camera.rotation);
            float distance = CameraMag.Instance.Camera1Ctrl.CurrentDistance;
            StartTests.Run(session, "scroll " + View + " 10", "wait 1");
            Assert.True(CameraMag.Instance.Camera1Ctrl.CurrentDistance < distance);

            // The frozen ghost: a copy of the figure that stays where it was.
            StartTests.Run(session, "set " + Player + "FreezeAvatar on", "frames 1");
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<People>().Length);
            StartTests.Run(session, "set " + Player + "FreezeAvatar off", "frames 1");
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<People>().Length);
        }

        // A swing captured with the given model type.
        HitConfigData SaveSwing(string title, EnumModelType model)
        {
            EnumModelType shown = ClientConfig.modelType;
            ClientConfig.modelType = model;
            try
            {
                return SaveSwing(title);
            }
            finally
            {
                ClientConfig.modelType = shown;
            }
        }

        [Fact]
        public void TheModelTypeFiltersGreyOutAndHideWhatTheSwingDidNotMeasure()
        {
            // The knees line chosen on a full-body swing.
            OpenFromHistory(SaveSwing("Full " + Guid.NewGuid().ToString("N"), EnumModelType.FullBody));
            StartTests.Run(session, "click " + Left + "swingButtonUI/Setting", "wait 0.5", "set " + Settings + "Lines/gridContent/25 on",
                "click SettingsWindow/Close", "wait 0.5");
            Assert.True(Figure(0).bodyLine.isShowKneesLine);

            // An upper-body swing measured no legs: their parts, lines and angles are greyed out and
            // the knees line goes, though the choice is kept for the next full-body swing.
            OpenFromHistory(SaveSwing("Upper " + Guid.NewGuid().ToString("N"), EnumModelType.UpperBody));
            StartTests.Run(session, "click " + Left + "swingButtonUI/Setting", "wait 0.5");
            Toggle[] toggles = SceneText.Find("SettingsWindow/Scroll/content").GetComponentsInChildren<Toggle>(true)
                .Where(t => t.name.All(char.IsDigit)).OrderBy(t => int.Parse(t.name)).ToArray();
            Assert.Equal(51, toggles.Length);
            int[] legs = { 11, 12, 13, 14, 15, 16, 20, 21, 25, 26, 42, 43, 45 };
            Assert.All(legs, i => Assert.False(toggles[i].interactable));
            Assert.True(toggles[28].interactable);
            StartTests.Run(session, "click SettingsWindow/Close", "wait 0.5");
            Assert.False(Figure(0).bodyLine.isShowKneesLine);
            Assert.True(SettingControlProcess.Instance.valuesToggles[25]);

            // A kinematic-sequence swing measured the lead arm and the club: the shoulders line goes too.
            OpenFromHistory(SaveSwing("Arm " + Guid.NewGuid().ToString("N"), EnumModelType.KinematicSequence));
            StartTests.Run(session, "click " + Left + "swingButtonUI/Setting", "wait 0.5");
            Assert.False(SceneText.Find(Settings + "Lines/gridContent/28").GetComponent<Toggle>().interactable);
            Assert.True(SceneText.Find(Settings + "Body/gridContent/5").GetComponent<Toggle>().interactable);
        }

        const string History = "HistoryListWindowSwing/";

        // The history window's row of the swing: the window lists one player's swings, so when the
        // row isn't shown the user picks its player in the player list first.
        HLSSwingData Row(HitConfigData config)
        {
            Func<HLSSwingData> shown = () => SceneText.Find(History + "Swings/Content").GetComponentsInChildren<HLSSwingData>().FirstOrDefault(r => r.HitDateConfig == config);
            HLSPlayerItem player = SceneText.Find(History + "Players/Content").GetComponentsInChildren<HLSPlayerItem>()
                .FirstOrDefault(p => p.NameKey() == config.userInfo.userBaseInfo.getCurrentLanguageShowName());
            if (shown() == null && player != null)
            {
                Click(player.gameObject);
            }
            return shown();
        }

        // An edit mode of the history window on the swing's row, then its confirmation.
        void EditAndConfirm(string mode, HitConfigData config)
        {
            StartTests.Run(session, "click " + History + "Edit/" + mode, "wait 0.5");
            Click(Row(config).deletePattern.gameObject);
            StartTests.Run(session, "click " + History + "Edit/DetailPanel/Confirm", "wait 0.5");
        }

        [Fact]
        public void HistoryRowsAreRetitledExportedDeletedAfterTheQuestionAndImportedBack()
        {
            HitConfigData config = SaveSwing("Before " + Guid.NewGuid().ToString("N"));
            string title = "Range " + Guid.NewGuid().ToString("N");
            StartTests.Run(session, "click " + LeftOpen, "wait 0.5");
            Click(Row(config).transform.Find("EditTitle").gameObject);
            StartTests.Run(session, "wait 0.5", "type SimpleCommentUI/title " + title, "click SimpleCommentUI/OKEdit", "wait 0.5");
            Assert.Equal(title, config.swingDescTitle);
            Assert.Equal(title, Row(config).GetComponentsInChildren<Text>().First(t => t.name == "Title").text);

            string zip = TestData.In("swings-" + Guid.NewGuid().ToString("N") + ".zip");
            Environment.SetEnvironmentVariable(FileSave.FILE_DIALOG_SETTING, zip);
            try
            {
                EditAndConfirm("Export", config);
                RunUntil(() => File.Exists(zip) && SceneText.Find("IP_MessageBox1Button") != null, "the export is written and told");
                using (ICSharpCode.SharpZipLib.Zip.ZipFile archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
                {
                    string folder = new DirectoryInfo(config.GetHitConfigDataDir()).Name + "/";
                    Assert.Contains(archive.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>(), e => e.Name.StartsWith(folder + "SwingData/"));
                }
                StartTests.Run(session, "click IP_MessageBox1Button/panel/OK", "wait 0.5");

                // Delete asks first (prompt 5000); only its OK removes the swing's folder.
                EditAndConfirm("Delete", config);
                Assert.True(Directory.Exists(config.GetHitConfigDataDir()));
                StartTests.Run(session, "click IP_MessageBox2Button/panel/OK", "wait 0.5");
                RunUntil(() => !Directory.Exists(config.GetHitConfigDataDir()), "the swing's folder is deleted");
                Assert.Null(Row(config));

                StartTests.Run(session, "click " + History + "Edit/Import", "wait 0.5");
                RunUntil(() => Directory.Exists(config.GetHitConfigDataDir()) && SceneText.Find("IP_MessageBox1Button") != null, "the swing is imported back");
                Assert.Contains(DataManager.Instance.HitConfigDataList, c => c.swingVersion.id == config.swingVersion.id);
            }
            finally
            {
                Environment.SetEnvironmentVariable(FileSave.FILE_DIALOG_SETTING, null);
            }
        }

        const string Quick = "PlayerUI/quickUI/";

        // The Swing page, whose tab the first commit hides (TopMenuController.Start): its own handler.
        void SwingPage()
        {
            StartTests.Run(session, "send \"TopMenuUI(Clone)\" OnClickSwingButton true", "frames 1");
        }

        // The hub streaming the recording and the sensors collecting, as the end of the calibration
        // leaves them, with the 7 iron chosen (the record button asks for a club first).
        void Streaming(string recording)
        {
            streaming = true;
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SwingViewTests).Assembly.Location), "..", "..", "..", "..", "data", recording)));
            DataManager.Instance.CurrentApplyUser.bagInfo.setCurrentClubByClubNum(7);
            SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
            RunUntil(() => SenserManager.Instance.currentConnectionStatus == EnumConnectionStatus.Connect, "the hub and its sensors connect");
            SenserManager.Instance.StartDataCollecting();
            SenserManager.Instance.StartHitDataBroadcasting();
        }

        [Fact]
        public void TheLiveFigureFollowsTheSensors()
        {
            SwingPage();
            Streaming("hub_swing.txt");
            Transform forearm = Figure(0).GetSkeleton(SkeletonType.LeftForeArm);
            Quaternion before = forearm.rotation;
            RunUntil(() => Quaternion.Angle(before, forearm.rotation) > 5f, "the lead forearm turns with the recorded swing");
            Assert.NotNull(Figure(0).CurrentHitData);
        }

        [Fact]
        public void ACaptureWithoutASwingShowsTheMissedSwingNotice()
        {
            SwingPage();
            Streaming("hub_static.txt");
            StartTests.Run(session, "click " + Quick + "Record", "wait 3.5");
            Assert.Equal(PlayerState.Recording, Figure(0).playerState);
            RunUntil(() => SceneText.Find("SwingMissedWindow") != null, "the missed-swing window opens after 20 s without a swing", 500);
            Assert.Equal(PlayerState.ReadyToRecord, Figure(0).playerState);
            Assert.Equal(0, Figure(0).HitDatas.Count);
        }

        [Fact]
        public void ABlankCaptureRecordsWhatTheSensorsSendAndIsSavedAsBlank()
        {
            SwingPage();
            Streaming("hub_static.txt");
            UserInfo bob = Student("Bob");
            DataManager.Instance.usersData.AddUser(bob);
            // A coach records a blank capture for a student: the record button asks for one first.
            StartTests.Run(session, "set " + Left + "swingButtonUI/Blank on", "frames 2", "click " + Quick + "Record", "frames 2");
            Assert.NotEqual(PlayerState.Recording, Figure(0).playerState);
            GameObject pick = SceneText.Find("PlayerSelect/panel/Grid").GetComponentsInChildren<Text>(true).First(t => t.text == bob.userBaseInfo.email).transform.parent.gameObject;
            StartTests.Run(session, "click \"" + SceneText.PathOf(pick) + "\"", "frames 2", "click " + Quick + "Record", "wait 3.5");
            Assert.Equal(PlayerState.Recording, Figure(0).playerState);
            RunUntil(() => Figure(0).blankBufferDatas.Count > 100, "the frames are kept");
            StartTests.Run(session, "click " + Quick + "StopRecord", "wait 0.5");
            Assert.Equal(PlayerState.ReadyToPlay, Figure(0).playerState);
            Assert.True(Figure(0).HitDatas.Count > 100);
            string title = "Blank " + Guid.NewGuid().ToString("N");
            StartTests.Run(session, "type SimpleCommentUI/title " + title, "click SimpleCommentUI/OK");
            HitConfigData saved = null;
            RunUntil(() => (saved = DataManager.Instance.BlankConfigDataList.FirstOrDefault(c => c.swingDescTitle == title)) != null
                && File.Exists(saved.GetEncryptBlankDataFileName()), "the capture is saved among the blank ones");
            Assert.DoesNotContain(DataManager.Instance.HitConfigDataList, c => c.swingDescTitle == title);
        }

        [Fact]
        public void ACaptureIsSavedWithItsTitleAndCommentAndListedInHistory()
        {
            SwingPage();
            // Where a capture ends (People.StopRecording): the frames and key positions in the figure,
            // its swing data set, then the save, which asks for the title and the comment.
            HitConfigData sample = SaveSwing("Sample " + Guid.NewGuid().ToString("N"));
            List<HitData> frames = new List<HitData>();
            Dictionary<HitState, int> keys = new Dictionary<HitState, int>();
            for (int i = 0; i < 240; i++)
            {
                HitData frame = new HitData { time = i / 480f };
                frames.Add(frame);
            }
            for (int k = 0; k <= (int)HitState.End; k++)
            {
                keys[(HitState)k] = k * 23;
            }
            Figure(0).importHitDatas(frames, keys);
            Figure(0).CurrentSwingClubData = new SwingClubData { hitData = frames, userInfo = DataManager.Instance.CurrentApplyUser };
            PeopleMag.Instance.SaveHitData();
            string title = "Driver " + Guid.NewGuid().ToString("N");
            StartTests.Run(session, "wait 0.5", "type SimpleCommentUI/title " + title, "type SimpleCommentUI/content Slight fade", "click SimpleCommentUI/OK");

            HitConfigData saved = null;
            RunUntil(() => (saved = DataManager.Instance.HitConfigDataList.FirstOrDefault(c => c.swingDescTitle == title)) != null
                && File.Exists(saved.GetEncryptSwingDataFileName()), "the swing, its mapping and its comment are written");
            Assert.Equal("Slight fade", saved.swingDesc);
            Assert.True(Directory.GetFiles(saved.GetHitConfigDataDir(), "*", SearchOption.AllDirectories).Length >= 2);

            StartTests.Run(session, "click TopMenuUI/rect_Anchor1/reviewToggle", "frames 2", "click " + LeftOpen, "wait 0.5");
            Assert.NotNull(Row(saved));
        }

        [Fact]
        public void ABlankCaptureReplaysFromItsHistoryList()
        {
            HitConfigData blank = SaveSwing("Blank " + Guid.NewGuid().ToString("N"), true);
            StartTests.Run(session, "set " + Left + "swingButtonUI/Blank on", "frames 2", "click " + LeftOpen, "wait 0.5");
            // The rows after the first six come one a frame.
            HitDataUIItem row = null;
            RunUntil(() => (row = SceneText.Find("HistoryListWindow/Scroll/grid").GetComponentsInChildren<HitDataUIItem>().FirstOrDefault(r => r.data.swingVersion.id == blank.swingVersion.id)) != null,
                "the blank capture is listed");
            // Ticked, then unticked, the row is left out of the list's Delete.
            string path = SceneText.PathOf(row.gameObject);
            StartTests.Run(session, "set \"" + path + "/select\" on", "set \"" + path + "/select\" off", "click HistoryListWindow/Delete");
            Assert.NotEqual(SyncDataProcesState.DELETE, row.data.swingVersion.state);
            Click(row.gameObject);
            RunUntil(() => Figure(0).CurrentHitConfigData != null && Figure(0).CurrentHitConfigData.swingVersion.id == blank.swingVersion.id
                && Figure(0).IsCanPlay(), "the blank capture is loaded into the left figure");
        }

        [Fact]
        public void AScreeningSessionOpensFromItsHistoryList()
        {
            TestConfigData test = new TestConfigData { testID = 1, userInfo = DataManager.Instance.CurrentApplyUser };
            DataManager.Instance.WriteTestGaugeData(new TestGaugeData(), test);
            DataManager.Instance.WriteTestMapping(test);
            StartTests.Run(session, "set " + Left + "swingButtonUI/Screen on", "frames 2", "click " + LeftOpen, "wait 0.5");
            // One row a player and day, newest day first.
            TestDataUIItem row = null;
            RunUntil(() => (row = SceneText.Find("HistoryListWindow/Scroll/grid").GetComponentsInChildren<TestDataUIItem>().FirstOrDefault(r => r.data.email == test.userInfo.userBaseInfo.email
                && r.data.date == test.time.ToString("yyyy-MM-dd"))) != null, "the session is listed");
            Click(row.gameObject);
            Assert.Equal(test.userInfo.userBaseInfo.email, Figure(0).testSortTempObject.email);
            RunUntil(() => SceneText.Find("HistoryListWindow") == null, "the history window closes");
        }
    }
}
