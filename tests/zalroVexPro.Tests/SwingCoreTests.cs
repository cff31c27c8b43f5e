using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;
using Xunit;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The swing analysis: the frame gap filling and club re-alignment of PNHitDataQueue, the
    /// key positions SwingHitDataQueue finds, the impact correction of SwingClubData and the counters
    /// the graphs and key data read. Config from the shipped BaseConfig.xml, the user is DataManager's.
    /// </summary>
    public class SwingCoreTests
    {
        const float Rate = 480f;

        public SwingCoreTests()
        {
            // A fresh engine and fresh program singletons, in the test folder.
            new Player.Session(Path.Combine(TestData.Folder, "Data"), TextWriter.Null);
            Assert.StartsWith(TestData.Folder, Path.GetFullPath(CommonVariable.PersistentTableDataPath));
            new GameObject("Base").AddComponent<Base>();
            string clubTable = Path.Combine(CommonVariable.PersistentTableDataPath, "Club.txt");
            if (!File.Exists(clubTable))
            {
                Directory.CreateDirectory(CommonVariable.PersistentTableDataPath);
                File.Copy(Path.Combine(Application.streamingAssetsPath, "table", "Club.txt"), clubTable);
            }
            // The club chosen in the club window (the 7 iron); without one the bag falls back to a
            // thirteenth club.
            BagInfo bag = User.bagInfo;
            if (string.IsNullOrEmpty(bag.currentClubId))
            {
                bag.currentClubId = bag.clubs.First(c => c.Name == "7 Iron").uid;
            }
        }

        static UserInfo User
        {
            get { return Singleton<DataManager>.Instance.CurrentApplyUser; }
        }

        // A swing in the face-on plane as the live frames bring it (480 a second, the player facing +z,
        // his right at +x): 0.4 s at address, backswing to 270 degrees, downswing to impact, follow
        // through to -200. The club turns about +z (the backswing of a right-handed player is
        // positive), both forearms hang along it at 0.7 of its angle; a left-handed swing is the mirror.
        // The frames after impact tilt the club out of the plane by up to tiltAfterImpact degrees.
        static List<PNHitData> Swing(bool rightHanded, float tiltAfterImpact, out int impact, out float[] angles)
        {
            float[] phase = { 0.4f, 0.8f, 0.25f, 0.35f, 0.2f };
            int count = (int)(phase.Sum() * Rate);
            impact = (int)((phase[0] + phase[1] + phase[2]) * Rate);
            angles = new float[count];
            var frames = new List<PNHitData>();
            for (int i = 0; i < count; i++)
            {
                float t = i / Rate, angle;
                if (t < phase[0]) angle = 0;
                else if ((t -= phase[0]) < phase[1]) angle = 135f * (1 - Mathf.Cos(Mathf.PI * t / phase[1]));
                else if ((t -= phase[1]) < phase[2]) angle = 270f * (1 - (t / phase[2]) * (t / phase[2]));
                else if ((t -= phase[2]) < phase[3]) angle = -200f * (1 - (1 - t / phase[3]) * (1 - t / phase[3]));
                else angle = -200f;
                angles[i] = angle = rightHanded ? angle : -angle;
                var data = new PNHitData();
                data.totalIndex = i;
                data.hitData.time = i / Rate;
                for (int b = 0; b < data.flagDataNotMissed.Length; b++) data.flagDataNotMissed[b] = true;
                Quaternion plane = Quaternion.AngleAxis(angle, Vector3.forward), arm = Quaternion.AngleAxis(0.7f * angle, Vector3.forward);
                float tilt = i > impact ? Mathf.Min(tiltAfterImpact, (i - impact) * 2f) : 0f;
                SkeletonData club = data.hitData.skeletonsData[(int)SkeletonType.Club];
                club.rotation = (Quaternion.AngleAxis(tilt, plane * Vector3.right) * plane).eulerAngles;
                club.position = new Vector3(0, 1f, 0.3f) + arm * new Vector3(0, -0.6f, 0);
                club.angleSpeed = new Vector3(0, 0, i == 0 ? 0 : (angle - angles[i - 1]) * Rate * Mathf.Deg2Rad);
                // The forearms from elbow to wrist: rest axis -x for the left arm, +x for the right.
                data.hitData.skeletonsData[(int)SkeletonType.LeftForeArm].rotation = (arm * Quaternion.AngleAxis(90, Vector3.forward)).eulerAngles;
                data.hitData.skeletonsData[(int)SkeletonType.RightForeArm].rotation = (arm * Quaternion.AngleAxis(-90, Vector3.forward)).eulerAngles;
                data.hitData.skeletonsData[(int)SkeletonType.Head].position = new Vector3(0, 1.6f, 0);
                frames.Add(data);
            }
            frames[impact].isTriggeredData = frames[impact].isImpactData = frames[impact].isBufferedData = true;
            frames[count - 1].isLastBufferedData = true;
            return frames;
        }

        // The first frame from start on whose club angle has passed target (in the swing's sense).
        static int Passes(float[] angles, int start, float target)
        {
            float sign = Mathf.Sign(target - angles[start]);
            int i = start;
            while (sign * (angles[i] - target) < 0) i++;
            return i;
        }

        // Where the swing starts, whatever rule the config picks (the last still frame, the slowest, or
        // where the club has begun to move): from the end of the address to the club 3 degrees away.
        static void AssertSwingStart(float[] angles, int frame)
        {
            int moved = Passes(angles, 0, Mathf.Sign(angles[angles.Length / 2]) * 3);
            Assert.InRange(frame, (int)(0.4f * Rate) - 1, moved);
        }

        static SwingHitDataQueue Record(List<PNHitData> frames, bool rightHanded, List<PNHitDataEnqueueResult> results)
        {
            var queue = new SwingHitDataQueue { IsRightHand = rightHanded };
            foreach (PNHitData frame in frames)
            {
                PNHitDataEnqueueResult result = queue.EnqueueHitData(frame);
                if (result != PNHitDataEnqueueResult.Normal) results.Add(result);
            }
            queue.CleanData();
            return queue;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void KeyPositionsAreFoundOnTheRecordedSwing(bool rightHanded)
        {
            int impact;
            float[] angles;
            List<PNHitData> frames = Swing(rightHanded, 0, out impact, out angles);
            var results = new List<PNHitDataEnqueueResult>();
            SwingHitDataQueue queue = Record(frames, rightHanded, results);

            Assert.Equal(new[] { PNHitDataEnqueueResult.P1, PNHitDataEnqueueResult.P2, PNHitDataEnqueueResult.P4, PNHitDataEnqueueResult.P7, PNHitDataEnqueueResult.P10 }, results.ToArray());
            // Peak positions index the kept frames; map them back to the recording.
            List<HitData> kept = queue.getAllDatas();
            Dictionary<HitState, int> peaks = queue.getPeakPositions().ToDictionary(p => p.Key, p => frames.FindIndex(f => f.hitData == kept[p.Value]));
            float s = rightHanded ? 1 : -1;
            int top = Passes(angles, 0, s * 270), finish = impact + 251;
            var expected = new Dictionary<HitState, int>
            {
                { HitState.ClubPlan, Passes(angles, 0, s * 90) },        // club level on the way back
                { HitState.LForeArmPlan, Passes(angles, 0, s * 90 / 0.7f) },
                { HitState.ClubHeightMax, top },
                { HitState.LForeArmPlanBack, Passes(angles, top, s * 90 / 0.7f) },
                { HitState.ClubPlanBack, Passes(angles, top, s * 90) },
                { HitState.ClubVertical, impact },
                { HitState.ClubPlanOver, Passes(angles, impact, -s * 90) },
                { HitState.RForeArmPlan, Passes(angles, impact, -s * 90 / 0.7f) },
                { HitState.ClubHeightEndMax, finish - 1 },                // no end found: 250 frames after impact
                { HitState.End, finish },
            };
            foreach (var pair in expected)
            {
                Assert.InRange(peaks[pair.Key], pair.Value - 2, pair.Value + 2);
            }
            AssertSwingStart(angles, peaks[HitState.Idle]);
            // A lead-in of at most PrepositiveLength frames is kept before the start, nothing after the end.
            Assert.Same(frames[System.Math.Max(0, peaks[HitState.Idle] - Base.It.ConfigData.SwingHitDataQueue_PrepositiveLength + 1)].hitData, kept[0]);
            Assert.Same(frames[finish].hitData, kept.Last());
        }

        [Fact]
        public void ASwingThatNeverReachesTheTopLeavesNothingToPlay()
        {
            int impact;
            float[] angles;
            // Only the address and the start of the backswing: P1 and P2, no top, no impact.
            List<PNHitData> frames = Swing(true, 0, out impact, out angles).Take((int)(0.8f * Rate)).ToList();
            var results = new List<PNHitDataEnqueueResult>();
            SwingHitDataQueue queue = Record(frames, true, results);

            Assert.Equal(new[] { PNHitDataEnqueueResult.P1, PNHitDataEnqueueResult.P2 }, results.ToArray());
            Assert.Empty(queue.getAllDatas());
            Assert.Empty(queue.getPeakPositions());
        }

        static SwingClubData Recorded(float tiltAfterImpact, out List<PNHitData> frames, out int impact, out float[] angles)
        {
            frames = Swing(true, tiltAfterImpact, out impact, out angles);
            SwingHitDataQueue queue = Record(frames, true, new List<PNHitDataEnqueueResult>());
            // As People.SetCurrentSwingData fills it.
            var swing = new SwingClubData { hitData = queue.getAllDatas(), userInfo = User };
            foreach (var peak in queue.getPeakPositions()) swing.peakData[(int)peak.Key] = peak.Value;
            return swing;
        }

        [Fact]
        public void ImpactCorrectionTurnsTheClubBackIntoTheSwingPlane()
        {
            List<PNHitData> frames;
            int impact;
            float[] angles;
            SwingClubData swing = Recorded(20, out frames, out impact, out angles);
            Assert.True(Base.It.ConfigData.useNewAdjustScheme);
            Dictionary<HitData, int> recorded = frames.Select((f, i) => new { f.hitData, i }).ToDictionary(p => p.hitData, p => p.i);
            Vector3[] clubBefore = frames.Select(f => f.hitData.skeletonsData[21].rotation).ToArray();
            int window = 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            bool cleanPreposition = Base.It.ConfigData.SwingClubData_EnableCleanPreposition;
            try
            {
                Base.It.ConfigData.SwingClubData_EnableCleanPreposition = true;
                swing.AdjustImpactHandData();
            }
            finally
            {
                Base.It.ConfigData.SwingClubData_EnableCleanPreposition = cleanPreposition;
            }

            for (int i = 0; i < swing.hitData.Count; i++)
            {
                int j = recorded[swing.hitData[i]];
                Vector3 shaft = Quaternion.Euler(swing.hitData[i].skeletonsData[21].rotation) * Vector3.down;
                if (j <= impact)
                {
                    Assert.Equal(clubBefore[j], swing.hitData[i].skeletonsData[21].rotation);
                }
                else if (j <= impact + window)
                {
                    // Tilted up to 20 degrees out of the face-on plane before; back in it now.
                    Assert.InRange(Mathf.Abs(shaft.z), 0f, 0.02f);
                }
            }
            Assert.InRange(Mathf.Abs((Quaternion.Euler(clubBefore[impact + window]) * Vector3.down).z), 0.3f, 0.35f);
            // The key positions are found again on the corrected swing; the frames before the start
            // are cut off and every key position moves with them.
            Assert.Equal(0, swing.peakData[(int)HitState.Idle]);
            AssertSwingStart(angles, recorded[swing.hitData[0]]);
            Assert.Equal(impact, recorded[swing.hitData[swing.peakData[(int)HitState.ClubVertical]]]);
            Assert.InRange(recorded[swing.hitData[swing.peakData[(int)HitState.ClubPlanOver]]], impact, Passes(angles, impact, -90) + 2);
        }

        [Fact]
        public void CountersGiveTheTurnsAndMovesTheKeyDataShows()
        {
            List<PNHitData> frames;
            int impact;
            float[] angles;
            SwingClubData swing = Recorded(0, out frames, out impact, out angles);
            int top = swing.peakData[(int)HitState.ClubHeightMax];
            int address = swing.peakData[(int)HitState.Idle];
            for (int i = 0; i < swing.hitData.Count; i++)
            {
                float progress = Mathf.Clamp01((i - address) / (float)(top - address));
                // Hips turn to 45 and ribcage to 100 degrees at the top, the ribcage on through 200
                // (no wrap at 180); the hips slide 50 mm toward the target.
                swing.hitData[i].skeletonsData[(int)SkeletonType.Hips].rotation = new Vector3(0, 45 * progress, 0);
                float after = (i - top) / (float)(swing.hitData.Count - 1 - top);
                swing.hitData[i].skeletonsData[(int)SkeletonType.Spine3].rotation = new Vector3(0, i > top ? 100 + 100 * after : 100 * progress, 0);
                swing.hitData[i].skeletonsData[(int)SkeletonType.Hips].position = new Vector3(-0.05f * progress, 1, 0);
            }
            // A one-frame glitch of the hip sensor is smoothed away.
            swing.hitData[top].skeletonsData[(int)SkeletonType.Hips].rotation = new Vector3(0, 80, 0);
            swing.dataStore.Clear();

            float[] hips = swing.dataStore.GetCounterStore(HitDataCounterType.HipTurnAngle);
            Assert.Equal(swing.hitData.Count, hips.Length);
            Assert.InRange(Mathf.Abs(hips[top]), 44.5f, 45.5f);
            Assert.InRange(Mathf.Abs(swing.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[swing.hitData.Count - 1]), 199f, 201f);
            float xFactor = swing.dataStore.GetCounterStore(HitDataCounterType.XFactor)[top];
            Assert.InRange(Mathf.Abs(xFactor), 54.5f, 55.5f);
            Assert.Equal(hips[top], GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubHeightMax, swing, KeyCalcuTurn.Pelvis));

            // Sway in millimetres toward the target, shown in cm or in inches to one decimal.
            bool metric = Base.It.ConfigData.isMetricUnit;
            try
            {
                Base.It.ConfigData.isMetricUnit = true;
                Assert.Equal(5f, GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, swing, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway), 2);
                Base.It.ConfigData.isMetricUnit = false;
                Assert.Equal(2f, GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, swing, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway), 2);
            }
            finally
            {
                Base.It.ConfigData.isMetricUnit = metric;
            }
        }

        static PNHitData Frame(int totalIndex, Vector3 position, float yaw, bool handPresent = true)
        {
            var data = new PNHitData { totalIndex = totalIndex };
            data.hitData.time = totalIndex / Rate;
            for (int b = 0; b < data.flagDataNotMissed.Length; b++) data.flagDataNotMissed[b] = true;
            data.flagDataNotMissed[(int)SkeletonType.LeftHand] = handPresent;
            foreach (SkeletonData bone in data.hitData.skeletonsData)
            {
                bone.position = position;
                bone.rotation = new Vector3(0, yaw, 0);
            }
            return data;
        }

        [Fact]
        public void LostFramesAreFilledInAndLateOnesDropped()
        {
            var queue = new PNHitDataQueue();
            queue.Enqueue(Frame(50, Vector3.zero, 170));
            queue.Enqueue(Frame(54, new Vector3(4, 0, 0), -170, false));
            queue.Enqueue(Frame(52, new Vector3(9, 9, 9), 0));   // late: behind the last one kept
            queue.Enqueue(Frame(54, new Vector3(9, 9, 9), 0));   // again
            queue.Enqueue(Frame(55, new Vector3(5, 0, 0), -170));

            var frames = new List<PNHitData>();
            while (queue.Count > 0) frames.Add(queue.Dequeue());
            Assert.Equal(new[] { 50, 51, 52, 53, 54, 55 }, frames.Select(f => f.totalIndex));
            PNHitData middle = frames[2];
            Assert.Equal(new Vector3(2, 0, 0), middle.hitData.skeletonsData[5].position);
            Assert.Equal(52 / Rate, middle.hitData.time, 5);
            // Turned the short way through 180, not back through 0.
            Assert.InRange(Mathf.Abs(middle.hitData.skeletonsData[5].rotation.y), 179.9f, 180.1f);
            // A bone is only present in a filled frame if both ends had it.
            Assert.True(middle.flagDataNotMissed[(int)SkeletonType.Hips]);
            Assert.False(middle.flagDataNotMissed[(int)SkeletonType.LeftHand]);
            Assert.Equal(new Vector3(4, 0, 0), frames[4].hitData.skeletonsData[5].position);
        }

        static PNBufferedBoneData ClubSample(int frame, int offset, float x)
        {
            return new PNBufferedBoneData(frame, offset, SkeletonType.Club, 0)
            {
                bonePosition = new Vector3(x, 0, 0),
                boneRotation = new Vector3(0, 0, x),
                sensorPosition = new Vector3(x, 1, 0),
                sensorAngSpeed = new Vector3(0, 0, x),
            };
        }

        // Body frames at places 100..140, the club from the hub once a sensor frame (every fifth place)
        // from 100 to 130, and the trigger at place 5 * frame + offset; a trigger before frame 20
        // comes before any club sample.
        static List<PNHitData> Realign(int triggerFrame, int triggerOffset, bool dirty, out PNHitDataQueue queue)
        {
            queue = new PNHitDataQueue();
            for (int i = 100; i <= 140; i++)
            {
                queue.Enqueue(Frame(i, Vector3.zero, 0));
            }
            queue.IsClubCollecting = true;
            PNTriggeredBoneData trigger = new PNTriggeredBoneData(triggerFrame, triggerOffset, ClubSample(triggerFrame, triggerOffset, triggerFrame * 5 + triggerOffset), dirty, true);
            if (triggerFrame < 20)
            {
                queue.EnqueueTiggeredClubData(trigger);
            }
            for (int frame = 20; frame <= 26; frame++)
            {
                queue.EnqueueBufferedClubData(ClubSample(frame, 0, frame * 5));
                if (frame == triggerFrame)
                {
                    queue.EnqueueTiggeredClubData(trigger);
                }
            }
            queue.CleanBufferedClubDataQueue();
            var frames = new List<PNHitData>();
            while (queue.Count > 0) frames.Add(queue.Dequeue());
            return frames;
        }

        [Fact]
        public void TheClubBufferIsLaidOverTheBodyFramesAroundTheTrigger()
        {
            PNHitDataQueue queue;
            List<PNHitData> frames = Realign(23, 3, false, out queue);

            Assert.True(queue.HasFullBufferedData);
            // Body frames past the last club sample are gone; the club fills every place up to it.
            Assert.Equal(130, frames.Last().totalIndex);
            Assert.True(frames.Last().isLastBufferedData);
            Assert.True(frames.All(f => f.isBufferedData && f.flagDataNotMissed[(int)SkeletonType.Club]));
            PNHitData trigger = frames.Single(f => f.isTriggeredData);
            Assert.Equal(118, trigger.totalIndex);
            Assert.True(trigger.isImpactData);
            foreach (int place in new[] { 112, 118, 127 })
            {
                SkeletonData club = frames.Single(f => f.totalIndex == place).hitData.skeletonsData[(int)SkeletonType.Club];
                Assert.Equal(place, club.position.x, 3);
                Assert.Equal(place, club.angleSpeed.z, 3);
            }

            // A dirty trigger came one place late: it takes the place of the sample before it, and
            // the samples after it move back one place too.
            frames = Realign(23, 1, true, out queue);
            Assert.Equal(115, frames.Single(f => f.isTriggeredData).totalIndex);
            Assert.Equal(129, frames.Last().totalIndex);
            // One that came before any sample, on the first sample's place, has no sample before it.
            frames = Realign(19, 5, true, out queue);
            Assert.True(queue.HasFullBufferedData);
            Assert.Equal(129, frames.Last().totalIndex);

            // Without a trigger there is no swing: everything is dropped (the missed-swing window).
            frames = Realign(0, 0, false, out queue);
            Assert.False(queue.HasFullBufferedData);
            Assert.Empty(frames);
        }
    }
}
