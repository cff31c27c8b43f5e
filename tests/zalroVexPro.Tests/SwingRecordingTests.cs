using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Utils;
using UnityEngine;
using Xunit;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// A swing captured from the player: the hub stand-in plays tests/data/hub_swing.txt
    /// (a 3 s loop: address, swing, finish), the solver stand-in and the program's own chain turn it into
    /// the figure's frames; the Record button's capture finds the key positions on them and the Save
    /// button keeps the swing.
    /// </summary>
    public class SwingRecordingTests : IDisposable
    {
        readonly ProgramRun run;

        public SwingRecordingTests()
        {
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data/hub_swing.txt")));
            run = new ProgramRun();
            run.RunUntil(() => PeopleMag.CurrentPeolpe != null && MonoSingleton<Com.Torvafen.PNSerialPort.PNSerialPortSocket>.Instance.myDevice != null, "the start has made the figures and chosen the hub device");
        }

        public void Dispose()
        {
            // The hub stand-in outlives the session: it is put back out of data mode.
            SenserManager.Instance.StopDataCollecting();
            run.Dispose();
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", null);
        }

        static Vector3 Direction(HitData frame, SkeletonType bone, Vector3 rest)
        {
            return Quaternion.Euler(frame.skeletonsData[(int)bone].rotation) * rest;
        }

        // Seen face-on (the player faces +z): within 30 degrees of level toward side.
        static void Level(HitData frame, SkeletonType bone, Vector3 rest, Vector3 side)
        {
            Vector3 along = Direction(frame, bone, rest);
            Assert.InRange(Vector3.Angle(new Vector3(along.x, along.y, 0), side), 0f, 30f);
        }

        [Fact]
        public void ASwingRecordedFromThePlayerHasItsKeyPositionsAndIsSaved()
        {
            // The Swing page (its tab is hidden at start), the 7 iron, the sensors collecting as the
            // calibration leaves them.
            run.Session.RunFrames(5);
            run.Session.Execute("send \"TopMenuUI(Clone)\" OnClickSwingButton true");
            run.Session.RunFrames(2);
            DataManager.Instance.CurrentApplyUser.bagInfo.setCurrentClubByClubNum(7);
            SenserManager.Instance.StartSensors(EnmSenserAxisMode.Nine);
            run.RunUntil(() => SenserManager.Instance.currentConnectionStatus == EnumConnectionStatus.Connect, "the hub connects");
            SenserManager.Instance.StartDataCollecting();
            SenserManager.Instance.StartHitDataBroadcasting();
            People people = PeopleMag.CurrentPeolpe;
            float clubSpeed = 0;
            people.OnTestHitdataReceived += frame => clubSpeed = frame.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude * Mathf.Rad2Deg;
            // Record once the live club has hit: after the 3 s countdown the loop is back before address.
            run.RunUntil(() => clubSpeed > 1000, "the live club passes impact");
            run.Session.Execute("click PlayerUI/quickUI/Record");
            run.RunUntil(() => people.playerState == PlayerState.Recording, "the capture starts after the countdown");
            // The program waits 7 s after the top for the club's impact data, the hub sends it once.
            for (int i = 0; i < 800 && people.playerState != PlayerState.ReadyToPlay; i++)
            {
                run.Session.Execute("wait 0.05");
            }
            Assert.Equal(PlayerState.ReadyToPlay, people.playerState);

            // P1..P10 in the swing's order: the club at address near vertical, level to the right (P2,
            // P6), to the left at the top (toward the target) and at P8, down at impact; the lead forearm level to the right
            // (P3, P5), the trail one to the left (P9).
            Dictionary<HitState, int> peaks = people.HitStates;
            List<HitData> frames = people.HitDatas;
            Assert.Equal(Enum.GetValues(typeof(HitState)).Length - 1, peaks.Count);
            HitState[] order = { HitState.Idle, HitState.ClubPlan, HitState.LForeArmPlan, HitState.ClubHeightMax, HitState.LForeArmPlanBack, HitState.ClubPlanBack, HitState.ClubVertical, HitState.ClubHeightEndMax, HitState.End };
            for (int i = 1; i < order.Length; i++)
            {
                Assert.True(peaks[order[i - 1]] < peaks[order[i]], order[i - 1] + " before " + order[i]);
            }
            Assert.InRange(peaks[HitState.ClubPlanOver], peaks[HitState.ClubVertical] + 1, peaks[HitState.End]);
            Assert.InRange(peaks[HitState.RForeArmPlan], peaks[HitState.ClubVertical] + 1, peaks[HitState.End]);
            Assert.InRange(Vector3.Angle(Direction(frames[peaks[HitState.Idle]], SkeletonType.Club, Vector3.down), Vector3.down), 0f, Base.It.ConfigData.startAreaAngleThreshold);
            Level(frames[peaks[HitState.ClubPlan]], SkeletonType.Club, Vector3.down, Vector3.right);
            Level(frames[peaks[HitState.ClubPlanBack]], SkeletonType.Club, Vector3.down, Vector3.right);
            Level(frames[peaks[HitState.ClubPlanOver]], SkeletonType.Club, Vector3.down, Vector3.left);
            Level(frames[peaks[HitState.LForeArmPlan]], SkeletonType.LeftForeArm, Vector3.left, Vector3.right);
            Level(frames[peaks[HitState.LForeArmPlanBack]], SkeletonType.LeftForeArm, Vector3.left, Vector3.right);
            Level(frames[peaks[HitState.RForeArmPlan]], SkeletonType.RightForeArm, Vector3.right, Vector3.left);
            Level(frames[peaks[HitState.ClubHeightMax]], SkeletonType.Club, Vector3.down, Vector3.left);
            Assert.True(Direction(frames[peaks[HitState.ClubVertical]], SkeletonType.Club, Vector3.down).y < -0.7f, "the club points down at impact");

            // Saved with its title (the figure lets the capture go): the swing read back has its frames
            // and key positions.
            int count = frames.Count;
            Dictionary<HitState, int> captured = new Dictionary<HitState, int>(peaks);
            run.Session.Execute("click PlayerUI/playerUI/Save");
            run.Session.Execute("wait 0.5");
            run.Session.Execute("type SimpleCommentUI/title Hub swing");
            run.Session.Execute("click SimpleCommentUI/OK");
            // The file is written on the file thread: it reads back once the write is whole.
            HitConfigData saved = null;
            SwingClubData read = null;
            run.RunUntil(() => (saved = DataManager.Instance.HitConfigDataList.FirstOrDefault(c => c.swingDescTitle == "Hub swing")) != null
                && (read = DataManager.Instance.ReadSwingClubData(saved)) != null, "the swing is saved");
            Assert.Equal(count, read.hitData.Count);
            foreach (var peak in captured)
            {
                Assert.Equal(peak.Value, read.peakData[(int)peak.Key]);
            }
        }
    }
}
