/// <summary>
/// The avatar model's own segment lengths in centimetres, which SkelectonScale divides the
/// player's lengths by: the default body of BoneDimension.
/// </summary>
public static class SkeletonLenghtConfig
{
    /// <summary>
    /// Built once, when the class is first used, and read by every getter below, so all of them
    /// report the same default body.
    /// </summary>
    private static readonly BoneDimension model = new BoneDimension();

    /// <summary>
    /// The cast makes each getter return a float whatever numeric type BoneDimension gives the
    /// field; SkelectonScale divides the player's length for the same segment by it.
    /// </summary>
    public static float HeadLength { get { return (float)model.Head; } }
    public static float NeckLength { get { return (float)model.Neck; } }
    public static float BodyLength { get { return (float)model.Body; } }
    public static float ShoulderWidth { get { return (float)model.ShoulderWidth; } }
    public static float UpperAramLength { get { return (float)model.UpperArm; } }
    public static float ForAarmLength { get { return (float)model.Forearm; } }
    public static float PlamLength { get { return (float)model.Palm; } }
    /// <summary>
    /// Widths come from the same default body as the lengths, so they scale the player's hips and
    /// shoulders the same way.
    /// </summary>
    public static float HipWidth { get { return (float)model.HipWidth; } }
    public static float UpperlegLength { get { return (float)model.UpperLeg; } }
    public static float LowerLegLength { get { return (float)model.LowerLeg; } }
    public static float HellHeight { get { return (float)model.HeelHeight; } }
    public static float FootLength { get { return (float)model.FootLength; } }
}
