/*
 * Defines the training enums: class kind, group, body measure object and swing position. FreeTrain
 * aliases None (0) in TrainGroupState and Default aliases Knees (0) in TrainObjectState, so each
 * pair compares equal and ToString may print either name.
 */
namespace Com.Torvafen.ZalroVexPro.Model
{
    public enum TrainClassState
    {
        Rotation = 0,
        Tilt = 1,
        Angle = 2,
        Group = 3,
    }

    public enum TrainGroupState
    {
        None = 0,
        AdvancedRotations = 1,
        AdvancedSideTilts = 2,
        AdvancedForwardTilts = 3,
        ElbowAngleAndRibcageRotation = 4,
        // Free training: single measures, no group.
        FreeTrain = None,
    }

    public enum TrainObjectState
    {
        /// <summary>
        /// None is -1, so a zero-initialised field reads as Knees, not None.
        /// </summary>
        None = -1,
        Knees = 0,
        Thighs = 1,
        Pelvis = 2,
        Shoulders = 3,
        Ribcage = 4,
        Head = 5,
        ForwardTilt = 6,
        ForwardPelvis = 7,
        ForwardRibcage = 8,
        SideTilt = 9,
        SidePelvis = 10,
        SideRibcage = 11,
        ShoulderTilt = 12,
        LeadWrist = 13,
        LeadArmAdduction = 14,
        LeadElbow = 15,
        TrailElbow = 16,
        LeadKnee = 17,
        TrailKnee = 18,
        // The default-initialised part.
        Default = Knees,
    }

    public enum TrainPositionState
    {
        Address = 0,
        Backswing = 1,
        Impact = 2,
    }
}
