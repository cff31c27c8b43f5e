using System.Collections.Generic;
using Com.Torvafen.Utils;
using UnityEngine;
using zalroVex.Data;

/// <summary>
/// Thins a swing to one frame per sensor frame for storage and fills the inserted frames back in
/// when it is read. A frame's place is frameIndex * insertFrameCount + offsetIndex (ConfigData);
/// peakData keeps pointing at the same frames.
/// </summary>
public static class SwingCalculate
{
    /// <summary>
    /// The first frame of each run of equal frameIndex, as the blank data is saved.
    /// </summary>
    public static SwingClubData Sampling(SwingClubData data)
    {
        List<HitData> frames = new List<HitData>();
        int[] newIndex = new int[data.hitData.Count];
        for (int i = 0; i < data.hitData.Count; i++)
        {
            if (frames.Count == 0 || data.hitData[i].frameIndex != frames[frames.Count - 1].frameIndex)
            {
                frames.Add(data.hitData[i]);
            }
            newIndex[i] = frames.Count - 1;
        }
        return CopyWith(data, frames, newIndex);
    }

    /// <summary>
    /// Between two frames that are more than one place apart, the frames of the places between,
    /// blended linearly (rotations by slerp). A swing without gaps comes back as it was.
    /// </summary>
    public static SwingClubData Interpolation(SwingClubData data)
    {
        int ratio = Base.It.ConfigData.insertFrameCount;
        List<HitData> frames = new List<HitData>();
        int[] newIndex = new int[data.hitData.Count];
        for (int i = 0; i < data.hitData.Count; i++)
        {
            HitData current = data.hitData[i];
            if (i > 0)
            {
                HitData last = data.hitData[i - 1];
                int lastPlace = last.frameIndex * ratio + last.offsetIndex;
                int gap = current.frameIndex * ratio + current.offsetIndex - lastPlace;
                for (int k = 1; k < gap; k++)
                {
                    HitData between = Blend(last, current, (float)k / gap);
                    between.frameIndex = (lastPlace + k) / ratio;
                    between.offsetIndex = (lastPlace + k) % ratio;
                    frames.Add(between);
                }
            }
            newIndex[i] = frames.Count;
            frames.Add(current);
        }
        return CopyWith(data, frames, newIndex);
    }

    private static HitData Blend(HitData a, HitData b, float t)
    {
        HitData blend = new HitData();
        blend.time = Mathf.Lerp(a.time, b.time, t);
        blend.massCenter = Vector3.LerpUnclamped(a.massCenter, b.massCenter, t);
        for (int i = 0; i < blend.skeletonsData.Length; i++)
        {
            SkeletonData from = a.skeletonsData[i], to = b.skeletonsData[i], bone = blend.skeletonsData[i];
            bone.type = from.type;
            bone.position = Vector3.LerpUnclamped(from.position, to.position, t);
            bone.speed = Vector3.LerpUnclamped(from.speed, to.speed, t);
            bone.accSpeed = Vector3.LerpUnclamped(from.accSpeed, to.accSpeed, t);
            bone.angleSpeed = Vector3.LerpUnclamped(from.angleSpeed, to.angleSpeed, t);
            bone.rotation = QuaternionHelper.Quaternion2Euler(Quaternion.Slerp(Quaternion.Euler(from.rotation), Quaternion.Euler(to.rotation), t));
        }
        return blend;
    }

    /// <summary>
    /// The swing with other frames: frame i of the old list is frame newIndex[i] of the new one.
    /// </summary>
    private static SwingClubData CopyWith(SwingClubData data, List<HitData> frames, int[] newIndex)
    {
        SwingClubData copy = new SwingClubData();
        copy.version = data.version;
        copy.syncVersion = data.syncVersion;
        copy.userInfo = data.userInfo;
        copy.modelType = data.modelType;
        copy.hitData = frames;
        copy.peakData = new List<int>(data.peakData);
        for (int i = 0; i < copy.peakData.Count; i++)
        {
            if (copy.peakData[i] >= 0 && copy.peakData[i] < newIndex.Length)
            {
                copy.peakData[i] = newIndex[copy.peakData[i]];
            }
        }
        return copy;
    }
}
