using System.Collections.Generic;
using UnityEngine;
using zalroVex.Data;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// A swing as the replay hands it to the graphs: 100 frames a second, address until frame 40, top at 120,
    /// impact at 150. Seen by the key data of a right-handed player, the pelvis turns 45 degrees back to the
    /// top and 45 through to impact, the ribcage 90 and 30 (about y, the player facing +z); the spine leans
    /// 30 degrees forward; the club turns about z (backswing 270 degrees, impact 0); the pelvis sways 10 mm
    /// back to the top and 114 mm (4.5 inches) toward the target to impact.
    /// </summary>
    static class GraphSwing
    {
        public const int Address = 30, Top = 120, Impact = 150, Count = 200;

        // The value at frame i of a curve through (0, 0), (Top, top), (Impact, impact) and (Count, end).
        static float Curve(int i, float top, float impact, float end)
        {
            if (i < 40) return 0;
            if (i <= Top) return top * (1 - Mathf.Cos(Mathf.PI * (i - 40) / (Top - 40))) / 2;
            if (i <= Impact) return top + (impact - top) * (i - Top) / (float)(Impact - Top);
            return impact + (end - impact) * (i - Impact) / (float)(Count - Impact);
        }

        public static SwingClubData Make(bool rightHanded = true)
        {
            var swing = new SwingClubData { hitData = new List<HitData>(), userInfo = new UserInfo() };
            swing.userInfo.userBaseInfo.grasp_ClubeStyle = rightHanded;
            swing.syncVersion.id = "graphswing";
            float lastClub = 0, lastPelvis = 0, lastRibcage = 0;
            for (int i = 0; i < Count; i++)
            {
                var frame = new HitData { time = i / 100f, frameIndex = i, totalIndex = i };
                float pelvis = Curve(i, 45, -45, -60), ribcage = Curve(i, 90, -30, -90), club = Curve(i, 270, 0, -200);
                frame.skeletonsData[(int)SkeletonType.Hips].rotation = new Vector3(0, pelvis, 0);
                frame.skeletonsData[(int)SkeletonType.Hips].position = new Vector3(Curve(i, 0.01f, -0.114f, -0.12f), 1f, 0);
                frame.skeletonsData[(int)SkeletonType.Spine3].rotation = new Vector3(30, ribcage, 0);
                frame.skeletonsData[(int)SkeletonType.Spine3].position = new Vector3(0, 1.3f, 0);
                frame.skeletonsData[(int)SkeletonType.LeftArm].position = new Vector3(0.2f, 1.4f, 0);
                frame.skeletonsData[(int)SkeletonType.RightArm].position = new Vector3(-0.2f, 1.4f, 0);
                frame.skeletonsData[(int)SkeletonType.LeftArm].rotation = new Vector3(0, 0, 0.7f * club);
                frame.skeletonsData[(int)SkeletonType.RightArm].rotation = new Vector3(0, 0, 0.7f * club);
                frame.skeletonsData[(int)SkeletonType.Club].rotation = new Vector3(0, 0, club);
                frame.skeletonsData[(int)SkeletonType.Club].angleSpeed = new Vector3(0, 0, (club - lastClub) * 100 * Mathf.Deg2Rad);
                frame.skeletonsData[(int)SkeletonType.Head].position = new Vector3(0, 1.6f, 0);
                frame.skeletonsData[(int)SkeletonType.Hips].angleSpeed = new Vector3(0, (pelvis - lastPelvis) * 100 * Mathf.Deg2Rad, 0);
                frame.skeletonsData[(int)SkeletonType.Spine3].angleSpeed = new Vector3(0, (ribcage - lastRibcage) * 100 * Mathf.Deg2Rad, 0);
                frame.skeletonsData[(int)SkeletonType.LeftArm].angleSpeed = new Vector3(0, 0, 0.7f * (club - lastClub) * 100 * Mathf.Deg2Rad);
                lastClub = club;
                lastPelvis = pelvis;
                lastRibcage = ribcage;
                swing.hitData.Add(frame);
            }
            int[] peaks = { Address, 60, 90, Top, 130, 140, Impact, 160, 170, 185, Count - 1 };
            for (int i = 0; i < peaks.Length; i++) swing.peakData[i] = peaks[i];
            swing.dataStore.Clear();
            return swing;
        }
    }
}
