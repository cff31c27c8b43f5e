/*
 * Feeds hand-built frames to TestCalculate.GetTestGauge and checks each gauge's value and sign.
 * Frame zeroes every bone, and each test then sets only the bones a gauge reads. Player sets only
 * the grip flag, which the second test shows flips the sign of the side bend and the sway.
 * GetBoneRotationY is stepped through a run of yaw readings, with last and limit carried between
 * calls by ref.
 */
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Calculate;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    // The screening gauges: TestCalculate's measures of one frame and the unwrap of a turn across ±180.
    public class GaugeTests
    {
        private static HitData Frame()
        {
            HitData frame = new HitData();
            // Every bone is zeroed so that only the bones a test sets can move a gauge.
            foreach (SkeletonData bone in frame.skeletonsData)
            {
                bone.rotation = Vector3.zero;
                bone.position = Vector3.zero;
            }
            return frame;
        }

        private static UserInfo Player(bool grip)
        {
            UserInfo user = new UserInfo();
            user.userBaseInfo.grasp_ClubeStyle = grip;
            return user;
        }

        [Fact]
        public void TurnsAreSignedByTheBoneAndUnwrapAcrossTheSeam()
        {
            HitData frame = Frame();
            frame.skeletonsData[(int)SkeletonType.Head].rotation = new Vector3(0f, 30f, 0f);
            frame.skeletonsData[(int)SkeletonType.Hips].rotation = new Vector3(0f, -45f, 0f);
            UserInfo user = Player(true);

            // Head and pelvis turns return the bone's yaw with its sign (30, -45); hip rotation
            // returns the hips' -45 as +45, and None gives 0.
            Assert.Equal(30f, TestCalculate.GetTestGauge(TestGaugeType.HeadTurn, frame, user), 3);
            Assert.Equal(-45f, TestCalculate.GetTestGauge(TestGaugeType.PelvisTurn, frame, user), 3);
            Assert.Equal(45f, TestCalculate.GetTestGauge(TestGaugeType.HipRotation, frame, user), 3);
            Assert.Equal(0f, TestCalculate.GetTestGauge(TestGaugeType.None, frame, user));

            // Starting from 170, -175 comes back as 185 (-175 + 360) because the jump crossed
            // ±180, then -170 as 190; a return to 170 is left as is, and limit stays 0 throughout.
            float last = 170f, limit = 0f;
            Assert.Equal(185f, TestCalculate.GetBoneRotationY(-175f, ref last, ref limit));
            Assert.Equal(190f, TestCalculate.GetBoneRotationY(-170f, ref last, ref limit));
            Assert.Equal(170f, TestCalculate.GetBoneRotationY(170f, ref last, ref limit));
            Assert.Equal(0f, limit);
        }

        [Fact]
        public void SideBendAndSwayTurnWithTheGrip()
        {
            HitData frame = Frame();
            frame.skeletonsData[(int)SkeletonType.LeftArm].position = new Vector3(0.2f, 1.6f, 0f);
            frame.skeletonsData[(int)SkeletonType.RightArm].position = new Vector3(-0.2f, 1.4f, 0f);
            frame.skeletonsData[(int)SkeletonType.Hips].position = new Vector3(0.5f, 1f, 0f);
            frame.skeletonsData[(int)SkeletonType.LeftFoot].position = new Vector3(0.64f, 0f, 0f);
            frame.skeletonsData[(int)SkeletonType.RightFoot].position = new Vector3(0.4f, 0f, 0f);

            // The shoulders differ by 0.2 in height (1.6 and 1.4) across 0.4 (0.2 to -0.2), so
            // atan2 gives about 26.57 degrees.
            float bend = Mathf.Atan2(0.2f, 0.4f) * Mathf.Rad2Deg;
            Assert.Equal(bend, TestCalculate.GetTestGauge(TestGaugeType.ShoulderSideBend, frame, Player(true)), 3);
            Assert.Equal(-bend, TestCalculate.GetTestGauge(TestGaugeType.ShoulderSideBend, frame, Player(false)), 3);
            // The hips at x 0.5 sit 0.02 off the feet's midpoint of 0.52, and the gauge reads this
            // as 20; the grip decides the sign.
            Assert.Equal(20f, TestCalculate.GetTestGauge(TestGaugeType.PelvisSway, frame, Player(true)), 2);
            Assert.Equal(-20f, TestCalculate.GetTestGauge(TestGaugeType.PelvisSway, frame, Player(false)), 2);
        }
    }
}
