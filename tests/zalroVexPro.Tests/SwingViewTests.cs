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
    /// Issue 6's figure, player and history windows, from the program's start (the Review page).
    /// </summary>
    public class SwingViewTests : IDisposable
    {
        const string LeftOpen = "CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen";
        const string Player = "PlayerUI/playerUI/";
        readonly Session session = StartTests.StartProgram();

        public void Dispose()
        {
            session.Close();
            StartTests.EndProgram();
        }

        void RunUntil(Func<bool> done, string what)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                session.Execute("wait 0.05");
            }
            Assert.True(done(), what);
        }

        static People Figure(int index)
        {
            return PeopleMag.Instance.G_PeopleList[index];
        }

        /// <summary>
        /// A swing of 240 frames saved by the data manager as a capture would be: the club turning
        /// through the swing, the key positions spread over it.
        /// </summary>
        HitConfigData SaveSwing(string title)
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
            DataManager.Instance.CurrentApplyUser.bagInfo.setCurrentClubByClubNum(7);
            HitConfigData config = DataManager.Instance.AsyncSaveSwingClubData(frames, keys, DataManager.Instance.CurrentApplyUser, title, "", "", "", "", null);
            RunUntil(() => File.Exists(config.GetEncryptSwingDataFileName()), "the swing is saved");
            return config;
        }

        // Opens the history window from the left view and picks the swing's row.
        void OpenFromHistory(HitConfigData config)
        {
            // Windows zoom in over a fifth of a second; a pick or a close before that is undone by it.
            StartTests.Run(session, "click " + LeftOpen, "wait 0.5");
            GameObject row = SceneText.Find("HistoryListWindowSwing/Swings/Content").GetComponentsInChildren<HLSSwingData>()
                .First(r => r.HitDateConfig == config).gameObject;
            StartTests.Run(session, "click \"" + SceneText.PathOf(row) + "\"");
            RunUntil(() => Figure(0).CurrentHitConfigData == config && Figure(0).IsCanPlay(), "the swing is loaded into the left figure");
        }

        [Fact]
        public void ASavedSwingReplaysFromHistoryWithSpeedPauseFrameStepsAndLoop()
        {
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

            // Orbit and zoom, as a drag and a pinch over the view hand them to the cameras.
            Transform camera = CameraMag.Instance.Camera1.transform;
            Quaternion turned = camera.rotation;
            CameraMag.Instance.UpdateDrag(new Vector2(40f, 0f));
            session.RunFrames(2);
            Assert.NotEqual(turned, camera.rotation);
            float distance = CameraMag.Instance.Camera1Ctrl.CurrentDistance;
            CameraMag.Instance.UpdatePinch(1f);
            StartTests.Run(session, "wait 1");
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

        // The history window's row of the swing.
        static HLSSwingData Row(HitConfigData config)
        {
            return SceneText.Find(History + "Swings/Content").GetComponentsInChildren<HLSSwingData>().FirstOrDefault(r => r.HitDateConfig == config);
        }

        // An edit mode of the history window on the swing's row, then its confirmation.
        void EditAndConfirm(string mode, HitConfigData config)
        {
            StartTests.Run(session, "click " + History + "Edit/" + mode, "wait 0.5");
            StartTests.Run(session, "click \"" + SceneText.PathOf(Row(config).deletePattern.gameObject) + "\"",
                "click " + History + "Edit/DetailPanel/Confirm", "wait 0.5");
        }

        [Fact]
        public void HistoryRowsAreRetitledExportedDeletedAfterTheQuestionAndImportedBack()
        {
            HitConfigData config = SaveSwing("Before " + Guid.NewGuid().ToString("N"));
            string title = "Range " + Guid.NewGuid().ToString("N");
            StartTests.Run(session, "click " + LeftOpen, "wait 0.5");
            StartTests.Run(session, "click \"" + SceneText.PathOf(Row(config).gameObject) + "/EditTitle\"", "wait 0.5",
                "type SimpleCommentUI/title " + title, "click SimpleCommentUI/OKEdit", "wait 0.5");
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
    }
}
