using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Utils;
using UnityEngine;
using Xunit;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// A swing captured from the program's start: the hub stand-in plays tests/data/hub_swing.txt (a 3 s
    /// loop: address, swing, finish), the solver stand-in and the program's own chain turn it into the
    /// figure's frames, and the capture finds the key positions on them.
    /// </summary>
    public class SwingRecordingTests : IDisposable
    {
        readonly ProgramRun run;

        public SwingRecordingTests()
        {
            // The solver is process-wide: a session before this one released it (SenserManager.OnDestroy),
            // and PNLibManager only makes its avatar while it has none.
            Com.Torvafen.PNLibrary.PNLibManager.currentAvatarId = -1;
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data/hub_swing.txt")));
            run = new ProgramRun();
            run.RunUntil(() => PeopleMag.CurrentPeolpe != null && MonoSingleton<Com.Torvafen.PNSerialPort.PNSerialPortSocket>.Instance.myDevice != null, "the start has made the figures and chosen the hub device");
        }

        public void Dispose()
        {
            run.Dispose();
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", null);
        }

        static Vector3 Shaft(HitData frame)
        {
            return Quaternion.Euler(frame.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
        }

        [Fact]
        public void ASwingCapturedFromTheHubHasItsKeyPositionsInOrder()
        {
            MonoSingleton<SenserManager>.Instance.StartSensors();
            run.RunUntil(() => MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect, "the hub connects");
            People people = PeopleMag.CurrentPeolpe;
            float clubSpeed = 0;
            people.OnTestHitdataReceived += frame => clubSpeed = frame.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude * Mathf.Rad2Deg;
            // The live figure swings; once it has hit, the loop comes back to address, where the
            // capture starts as the countdown's end starts it (the countdown is the screens' part).
            run.RunUntil(() => clubSpeed > 1000, "the live club passes impact");
            run.Session.Execute("wait 0.8");
            MonoSingleton<PeopleMag>.Instance.RecordingCountdownOver();
            run.RunUntil(() => people.swingBufferDatas.getLastHitState() == HitState.ClubHeightMax, "the top of the backswing (P4) is found live");
            // The hub sends the club's impact data half a second after impact; the program waits 7 s
            // of its own time for it before it goes on with the frames it held back.
            run.Session.Execute("wait 1");
            run.Session.Execute("frames 240");
            run.RunUntil(() => people.playerState != PlayerState.Recording, "the capture ends at P10");

            Dictionary<HitState, int> peaks = people.HitStates;
            List<HitData> frames = people.HitDatas;
            HitState[] found = { HitState.Idle, HitState.ClubPlan, HitState.ClubHeightMax, HitState.ClubPlanBack, HitState.ClubVertical, HitState.ClubPlanOver, HitState.ClubHeightEndMax, HitState.End };
            Assert.All(found, state => Assert.True(peaks.ContainsKey(state), state + " found"));
            for (int i = 1; i < found.Length; i++)
            {
                Assert.True(peaks[found[i - 1]] < peaks[found[i]], found[i - 1] + " before " + found[i]);
            }
            Assert.Equal(frames.Count - 1, peaks[HitState.End]);
            // At address the club is still and near vertical; level (seen face-on) toward the
            // player's right at P2 and P6, toward the left at P8; up at the top; down at impact (the
            // frame the hub marked).
            Vector3 address = Shaft(frames[peaks[HitState.Idle]]);
            Assert.InRange(Vector3.Angle(address, Vector3.down), 0f, Base.It.ConfigData.startAreaAngleThreshold);
            foreach (HitState level in new[] { HitState.ClubPlan, HitState.ClubPlanBack })
            {
                Vector3 shaft = Shaft(frames[peaks[level]]);
                Assert.InRange(Vector3.Angle(new Vector3(shaft.x, shaft.y, 0), Vector3.right), 0f, 30f);
            }
            Vector3 over = Shaft(frames[peaks[HitState.ClubPlanOver]]);
            Assert.InRange(Vector3.Angle(new Vector3(over.x, over.y, 0), Vector3.left), 0f, 30f);
            Assert.True(Shaft(frames[peaks[HitState.ClubHeightMax]]).y > 0.5f, "the club points up at the top");
            Assert.True(Shaft(frames[peaks[HitState.ClubVertical]]).y < -0.7f, "the club points down at impact");
        }
    }
}
