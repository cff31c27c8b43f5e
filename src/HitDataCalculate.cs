using UnityEngine;
using zalroVex.Data;

/// <summary>
/// Geometry of single swing frames, for the key-position search (SwingHitDataQueue), the test
/// gauges and the angle labels. A bone's direction is its rest-pose direction turned by the bone's
/// rotation. Turns about an axis are seen with that axis' component dropped and are positive in
/// the sense of Quaternion.AngleAxis about the axis (the backswing of a right-handed player about
/// Z), negative when reverse is set.
/// </summary>
public static class HitDataCalculate
{
    public static Vector3 getSkeletonDirection(HitData hitData, SkeletonType type, Vector3 initDirection)
    {
        return (Quaternion.Euler(hitData.skeletonsData[(int)type].rotation) * initDirection).normalized;
    }

    /// <summary>
    /// The turn about the vertical that brings from onto to, in degrees from -180 to 180.
    /// </summary>
    public static float GetAngleYTwist(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Dot(Vector3.up, Vector3.Cross(from, to)) < 0 ? -angle : angle;
    }

    /// <summary>
    /// The club turns slower than angleSpeedThreshold (radians per second).
    /// </summary>
    public static bool isClubStatic(HitData hitData, float angleSpeedThreshold)
    {
        return hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < angleSpeedThreshold;
    }

    /// <summary>
    /// The club is at rest pointing down, as at address: static, and its shaft within
    /// areaAngleThreshold degrees of the vertical.
    /// </summary>
    public static bool isClubStaticVertical(HitData hitData, float areaAngleThreshold, float angleSpeedThreshold)
    {
        return isClubStatic(hitData, angleSpeedThreshold)
            && Vector3.Angle(getSkeletonDirection(hitData, SkeletonType.Club, Vector3.down), Vector3.down) < areaAngleThreshold;
    }

    /// <summary>
    /// How far the bone turned about the axis from one frame to the next, in degrees.
    /// </summary>
    public static float getRotationAngle(HitData fromData, HitData toData, SkeletonType type, Vector3 initDirection, AxisType axis, bool reverse)
    {
        int flag;
        return HitDataCounterStore.getRealtimeBoneRotationAngleAccumulatedValues(0, 1, out flag, type, axis, initDirection, initDirection, fromData, toData, reverse);
    }

    /// <summary>
    /// Both frames have the bone within threshold degrees of calcDirection, seen along the axis,
    /// and it turns the expected way between them.
    /// </summary>
    public static bool IsSkeletonMatchDirection(HitData data1, HitData data2, SkeletonType type, Vector3 initDirection, AxisType axis, Vector3 calcDirection, bool calcReverse, float threshold)
    {
        return AngleToDirection(data1, type, initDirection, axis, calcDirection) < threshold
            && AngleToDirection(data2, type, initDirection, axis, calcDirection) < threshold
            && getRotationAngle(data1, data2, type, initDirection, axis, calcReverse) > 0;
    }

    /// <summary>
    /// The bone is closer to calcDirection in data1 than in data2, seen along the axis.
    /// </summary>
    public static bool IsSkeletonCloserDirection(HitData data1, HitData data2, SkeletonType type, Vector3 initDirection, AxisType axis, Vector3 calcDirection)
    {
        return AngleToDirection(data1, type, initDirection, axis, calcDirection) < AngleToDirection(data2, type, initDirection, axis, calcDirection);
    }

    private static float AngleToDirection(HitData hitData, SkeletonType type, Vector3 initDirection, AxisType axis, Vector3 direction)
    {
        Vector3 boneDirection = getSkeletonDirection(hitData, type, initDirection);
        boneDirection[(int)axis] = 0;
        direction[(int)axis] = 0;
        return Vector3.Angle(boneDirection, direction);
    }
}
