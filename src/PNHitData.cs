/*
 * Wraps one frame of HitData with flags that PNHitDataQueue sets while merging club samples, plus
 * a running index built from the frame and offset. Equals compares only that running index.
 */
using System.Linq;
using Com.Torvafen.PNLibrary;
using zalroVex.Data;

public class PNHitData
{
    public bool isBufferedData;
    public bool isTriggeredData;
    public bool isImpactData;
    public bool isLastBufferedData;
    public bool hasClubData;
    public bool[] flagDataNotMissed;

    public HitData hitData;
    public PNHitData()
    {
        isBufferedData = false;
        isTriggeredData = false;
        isImpactData = false;
        hasClubData = false;
        isLastBufferedData = false;
        // Holds one flag per SkeletonType value, indexed by casting the enum (for example
        // (int)SkeletonType.Club), and every flag starts false.
        flagDataNotMissed = new bool[System.Enum.GetValues(typeof(SkeletonType)).Length];
        for (int i = 0; i < flagDataNotMissed.Count(); i++)
        {
            flagDataNotMissed[i] = false;
        }
        hitData = new HitData();
    }

    public int totalIndex
    {
        get
        {
            // The index has insertFrameCount slots per frame. With 5 slots, frame 3 offset 2 reads
            // as 17, and writing 17 splits back into 3 and 2. A null hitData reads as 0 and
            // ignores writes.
            return hitData == null ? 0 : hitData.frameIndex * Base.It.ConfigData.insertFrameCount + hitData.offsetIndex;
        }
        set
        {
            if (hitData != null)
            {
                hitData.frameIndex = value / Base.It.ConfigData.insertFrameCount;
                hitData.offsetIndex = value % Base.It.ConfigData.insertFrameCount;
            }
        }
    }

    public override bool Equals(object obj)
    {
        if (obj != null && obj.GetType() == typeof(PNHitData))
        {
            PNHitData targetObj = (PNHitData) obj;
            return totalIndex == targetObj.totalIndex;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
