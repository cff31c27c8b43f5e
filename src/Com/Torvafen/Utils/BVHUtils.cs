using System.Collections.Generic;
using UnityEngine;
using zalroVex.Data;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// The BVH skeleton of a user: where each joint sits relative to its parent's joint, from the
    /// user's body lengths (centimetres in BodyInfo, metres here).
    /// </summary>
    public static class BVHUtils
    {
        /// <summary>
        /// Local offsets in the rest pose, in the game's axes (x to the body's right, y up, z
        /// forward): standing, arms hanging, the club held in the lead palm. The root (Hips) gets
        /// its height above the floor, as SkelectonScale places it. Parents: the legs hang from the
        /// Hips, Spine to Spine3 and the Neck stack up from the Hips (a fifth of the body length
        /// each), the Head sits on the Neck, the shoulders on Spine3, arm on shoulder, forearm on
        /// arm, hand on forearm.
        /// </summary>
        public static Dictionary<SkeletonType, Vector3> GetSkeletonLocalOffset(UserInfo user)
        {
            BodyInfo b = user.bodyInfo;
            float spineStep = b.body / 5f;
            var offsets = new Dictionary<SkeletonType, Vector3>();
            offsets[SkeletonType.Hips] = new Vector3(0, b.upperLeg + b.lowerLeg + b.heelHeight, 0);
            offsets[SkeletonType.Spine] = new Vector3(0, spineStep, 0);
            offsets[SkeletonType.Spine1] = new Vector3(0, spineStep, 0);
            offsets[SkeletonType.Spine2] = new Vector3(0, spineStep, 0);
            offsets[SkeletonType.Spine3] = new Vector3(0, spineStep, 0);
            offsets[SkeletonType.Neck] = new Vector3(0, spineStep, 0);
            offsets[SkeletonType.Head] = new Vector3(0, b.neck, 0);
            AddSide(offsets, b, 1f, SkeletonType.RightUpLeg, SkeletonType.RightLeg, SkeletonType.RightFoot,
                SkeletonType.RightShoulder, SkeletonType.RightArm, SkeletonType.RightForeArm, SkeletonType.RightHand);
            AddSide(offsets, b, -1f, SkeletonType.LeftUpLeg, SkeletonType.LeftLeg, SkeletonType.LeftFoot,
                SkeletonType.LeftShoulder, SkeletonType.LeftArm, SkeletonType.LeftForeArm, SkeletonType.LeftHand);
            offsets[SkeletonType.Club] = new Vector3(0, -b.palm, 0);

            var metres = new Dictionary<SkeletonType, Vector3>();
            foreach (var pair in offsets)
            {
                metres[pair.Key] = pair.Value / 100f;
            }
            return metres;
        }

        /// <summary>
        /// One side's leg and arm; side is +1 for the right, -1 for the left. The shoulder joint
        /// sits a tenth of the shoulder width out and 0.15 of the body length above Spine3, the
        /// arm joint the other four tenths out.
        /// </summary>
        private static void AddSide(Dictionary<SkeletonType, Vector3> offsets, BodyInfo b, float side,
            SkeletonType upLeg, SkeletonType leg, SkeletonType foot, SkeletonType shoulder, SkeletonType arm, SkeletonType foreArm, SkeletonType hand)
        {
            offsets[upLeg] = new Vector3(side * b.hipWidth / 2f, 0, 0);
            offsets[leg] = new Vector3(0, -b.upperLeg, 0);
            offsets[foot] = new Vector3(0, -b.lowerLeg, 0);
            offsets[shoulder] = new Vector3(side * b.shoulderWidth * 0.1f, b.body * 0.15f, 0);
            offsets[arm] = new Vector3(side * b.shoulderWidth * 0.4f, 0, 0);
            offsets[foreArm] = new Vector3(0, -b.upperArm, 0);
            offsets[hand] = new Vector3(0, -b.foreArm, 0);
        }
    }
}
