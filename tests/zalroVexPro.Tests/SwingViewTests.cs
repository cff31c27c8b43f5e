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
        static readonly StringWriter log = new StringWriter();
        readonly Session session = StartTests.StartProgram();
        public SwingViewTests() { UnityEngine.EngineHost.LogWriter = log; }

        public void Dispose()
        {
            session.Close();
        }

        void RunUntil(Func<bool> done, string what)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                session.Execute("wait 0.05");
            }
            Assert.True(done(), what + "\n" + session.Output.ToString() + log.ToString());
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
            StartTests.Run(session, "click " + LeftOpen, "frames 2");
            GameObject row = SceneText.Find("HistoryListWindowSwing/Swings/Content").GetComponentsInChildren<HLSSwingData>()
                .First(r => r.HitDateConfig == config).gameObject;
            StartTests.Run(session, "click \"" + SceneText.PathOf(row) + "\"");
            RunUntil(() => Figure(0).IsCanPlay(), "the swing is loaded into the left figure");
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
    }
}
