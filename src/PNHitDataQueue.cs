/*
 * Holds one capture as a queue of frames whose running index advances by one, and fills gaps in
 * incoming indices with interpolated frames. While club collection is on, club bone samples and a
 * single trigger sample are gathered beside the frames. CleanBufferedClubDataQueue then places the
 * trigger among those samples, fills their gaps the same way, and writes them backward onto the
 * frames' Club slot before setting HasFullBufferedData. Enqueue, Dequeue, Clear and the club
 * methods lock the instance. The user, club and bone-offset fields are static and shared by every
 * queue.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Utils;
using Com.Torvafen.PNLibrary;
using Com.Torvafen.Utils;
using zalroVex.Data;
using UnityEngine;
public class PNBufferedBoneData : PNBoneData
{
    public int frameIndex;
    public int offsetIndex;

    public PNBufferedBoneData(int findex, int oindex, PNBoneData bdata) : base(bdata.boneType, bdata.boneId)
    {
        frameIndex = findex;
        offsetIndex = oindex;

        boneLength = bdata.boneLength;
        bonePosition = bdata.bonePosition;
        boneRotation = bdata.boneRotation;
        sensorAccSpeed = bdata.sensorAccSpeed;
        sensorAngSpeed = bdata.sensorAngSpeed;
        sensorPosition = bdata.sensorPosition;
        sensorQuaternion = bdata.sensorQuaternion;
        sensorSpeed = bdata.sensorSpeed;
    }

    public PNBufferedBoneData(int tindex, SkeletonType btype, int boneid) : base(btype, boneid)
    {
        totalIndex = tindex;
    }

    public PNBufferedBoneData(int findex, int oindex, SkeletonType btype, int boneid) : base(btype, boneid)
    {
        frameIndex = findex;
        offsetIndex = oindex;
    }

    public int totalIndex
    {
        // Uses a fixed five slots per frame. Frame 3 offset 2 reads as 17, and writing 14 stores
        // frame 2 offset 4, which is how the decrement in CleanBufferedClubDataQueue crosses a
        // frame boundary.
        get { return frameIndex*5 + offsetIndex;}
        set
        {
            frameIndex = value/5;
            offsetIndex = value%5; 
        }
    }
}

/// <summary>
/// The one sample that marks the trigger. isDirty asks CleanBufferedClubDataQueue to close a
/// one-index gap around it, and isImpact is copied onto the matching frame.
/// </summary>
public class PNTriggeredBoneData : PNBufferedBoneData
{
    public bool isDirty;
    public bool isImpact;

    public PNTriggeredBoneData(int findex, int oindex, PNBoneData bdata, bool isdirty, bool isimpact)
        : base(findex, oindex, bdata)
    {
        isDirty = isdirty;
        isImpact = isimpact;
    }

    public PNTriggeredBoneData(int findex, int oindex, SkeletonType btype, int boneid,
        bool isdirty, bool isimpact)
        : base(findex, oindex, btype, boneid)
    {
        isDirty = isdirty;
        isImpact = isimpact;
    }
}


public class PNHitDataQueue
{
    /// <summary>
    /// With the default constructor the queue runs at 96 × 5 = 480 frames per second, so
    /// frameIntervalSeconds is about 0.00208 s.
    /// </summary>
    public static readonly int FRAME_COUNT_PER_SECOND = 96;

    /// <summary>
    /// 每帧插帧数量, 需与模型的实际帧率相匹配(如果是滤波则也需要匹配）
    /// </summary>
    public static readonly int FRAME_COUNT_RATIO = 5;

    /// <summary>
    /// 需保存最大时间
    /// </summary>
    public static readonly int FRAME_SECOND_MAX_SECONDS = 10;

    /// <summary>
    /// Serves only as the initial capacity of bufferedBoneDataQueue, and the list can grow past it.
    /// </summary>
    public static readonly int BUFFERED_BONE_DATA_QUEUE_LENGTH = 300;

    private const int SWING_BONE_COUNT = 22;

    private int frameCountPerSecond;
    private float frameIntervalSeconds;

    private LinkedQueue<PNHitData> allDataList;
    /// <summary>
    /// Holds a field-by-field copy of the last accepted frame, which is the start point for
    /// interpolating the next one. Null makes the next Enqueue restart the queue.
    /// </summary>
    private PNHitData lastPNHitData;
    /// <summary>
    /// A single slot, so a later accepted trigger replaces the earlier one.
    /// </summary>
    private PNTriggeredBoneData triggeredBoneData;
    /// <summary>
    /// Club samples in arrival order, into which CleanBufferedClubDataQueue inserts the trigger and
    /// fills index gaps.
    /// </summary>
    private List<PNBufferedBoneData> bufferedBoneDataQueue;
    private bool hasFullBufferedData;

    /// <summary>
    /// Static, so init or SetApplyUser on any queue replaces the user, club and offsets seen by
    /// every queue.
    /// </summary>
    private static Dictionary<SkeletonType, Vector3> localBoneOffset = new Dictionary<SkeletonType, Vector3>();
    private static UserInfo currentApplyUser = null;
    private static ClubInfo currentApplyClub = null;

    private bool isClubCollecting;

    public bool HasFullBufferedData
    {
        get
        {
            return hasFullBufferedData;
        }
    }

    public bool IsClubCollecting
    {
        get
        {
            return isClubCollecting;
        }

        set
        {
            // Turning collection off discards the buffered samples and the trigger, so a later
            // CleanBufferedClubDataQueue finds no trigger and empties the whole queue.
            lock (this)
            {
                isClubCollecting = value;
                if (!isClubCollecting)
                {
                    bufferedBoneDataQueue.Clear();
                    triggeredBoneData = null;
                }
            }
        }
    }

    public PNHitDataQueue()
    {
        init(FRAME_COUNT_PER_SECOND * FRAME_COUNT_RATIO);
    }

    public PNHitDataQueue(int frameCount)
    {
        init(frameCount);
    }

    void init(int frameCount)
    {
        allDataList = new LinkedQueue<PNHitData>();
        bufferedBoneDataQueue = new List<PNBufferedBoneData>(BUFFERED_BONE_DATA_QUEUE_LENGTH);
        frameCountPerSecond = frameCount;
        frameIntervalSeconds = 1.0f/frameCountPerSecond;
        lastPNHitData = null;
        triggeredBoneData = null;
        hasFullBufferedData = false;
        // Requires DataManager's CurrentApplyUser to be set when a queue is built, because its
        // bagInfo is read at once.
        currentApplyUser = Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
        currentApplyClub = currentApplyUser.bagInfo.GetCurrentClub();
        localBoneOffset = BVHUtils.GetSkeletonLocalOffset(currentApplyUser);
    }

    public void SetApplyUser(UserInfo user)
    {
        currentApplyUser = user;
        currentApplyClub = user.bagInfo.GetCurrentClub();
        localBoneOffset = BVHUtils.GetSkeletonLocalOffset(user);
    }

    public int Count
    {
        get
        {
            // Locking on this is re-entrant, so TotalTime and TimeList can read Count while
            // already holding the lock.
            lock(this)
                return allDataList.Count;
        }
    }

    public float TotalTime()
    {
        // Frame count times the fixed interval, so 960 frames at 480 per second is 2 seconds.
        lock(this)
            return Count*frameIntervalSeconds;
    }

    public List<float> TimeList()
    {
        lock (this)
        {
            var count = Count;
            var ret = new List<float>(count);
            if (count <= 0)
            {
                return ret;
            }

            // Besides building the list, this rewrites each frame's time. List entry i is i
            // intervals, but frame i's stored time is written after the step, so it becomes i+1
            // intervals.
            var totalTime = 0.0f;
            
            var node = allDataList.First();
            for (var i = 0; i < count; ++i)
            {
                ret.Add(totalTime);
                totalTime += frameIntervalSeconds;
                node.Value.hitData.time = totalTime;
                node = node.Next;
            }
            return ret;
        }
    }


    public void Clear()
    {
        // Takes the lock as the other public members do: the hub's reader thread enqueues while the
        // program clears at a capture's start, and an Enqueue that lost lastPNHitData midway threw there.
        lock (this)
        {
            allDataList.Clear();
            bufferedBoneDataQueue.Clear();
            lastPNHitData = null;
            triggeredBoneData = null;
            hasFullBufferedData = false;
        }
    }
    /// <summary>
    /// 获取最早进入的一帧数据（注意不是索引0）
    /// </summary>
    /// <returns></returns>
    public PNHitData Dequeue()
    {
        lock (this)
        {
            if (allDataList.Count > 0)
            {
                // Removes the oldest frame, and on an empty queue returns null instead of
                // throwing.
                var ret = allDataList.Dequeue();
                return ret;
            }
            return null;
        }
    }

    /// <summary>
    /// 只插入每帧的最后一个数据及其帧差过程的数据副本
    /// 假设每帧的数据(最开始的数据)总数目不变
    /// </summary>
    /// <returns></returns>
    public void Enqueue(PNHitData data)
    {
        lock (this)
        {
            // The first frame after a clear is taken as is, without interpolation, and any frames
            // left in the list are dropped so the queue starts from it.
            if (lastPNHitData == null)
            {
                CachePNHitData(data);
                allDataList.Clear();
                allDataList.Enqueue(data);
                return;
            }

            // While club collection has buffered samples, incoming frames that already carry club
            // data are skipped.
            if (bufferedBoneDataQueue.Count > 0 && data.hasClubData && isClubCollecting)
            {
                return;
            }
            
            // 根据总数目的差来进行帧插入
            var totalIndexDiff = data.totalIndex - lastPNHitData.totalIndex;
            // A repeated or older index is dropped, so after the first frame the indices in the
            // list run consecutively.
            if (totalIndexDiff <= 0)
            {
                return;
            }
            var iCurrSkeletonsData = data.hitData.skeletonsData;
            var iPrevSkeletonsData = lastPNHitData.hitData.skeletonsData;
            // Fills the gap with totalIndexDiff - 1 frames. For example, last index 10 and new
            // index 13 give frames 11 and 12 at one and two thirds of the way, then frame 13
            // itself is appended.
            for (var k = 1; k < totalIndexDiff; ++k)
            {
                var lerpData = new PNHitData();
                // intepolate flattenIndex to align with ranged(1, totalIndexDiff)
                lerpData.totalIndex = lastPNHitData.totalIndex + k;
                // Time advances by the fixed interval per step from the cached frame's time, not
                // by a share of the two frames' time difference.
                lerpData.hitData.time = lastPNHitData.hitData.time + k*frameIntervalSeconds;
                lerpData.hitData.massCenter = lastPNHitData.hitData.massCenter +
                                              k*(data.hitData.massCenter - lastPNHitData.hitData.massCenter)/
                                              totalIndexDiff;

                // The new frame's array length bounds the indexing into the previous frame, the
                // fresh PNHitData and its flag array.
                for (var i = 0; i < data.hitData.skeletonsData.Length; i++)
                {
                    lerpData.hitData.skeletonsData[i] = new SkeletonData();
                    // An interpolated bone counts as present only if both end frames had it.
                    lerpData.flagDataNotMissed[i] = lastPNHitData.flagDataNotMissed[i] && data.flagDataNotMissed[i];
                    lerpData.hitData.skeletonsData[i].type = iPrevSkeletonsData[i].type;

                    lerpData.hitData.skeletonsData[i].accSpeed = iPrevSkeletonsData[i].accSpeed +
                                                                 k*
                                                                 (iCurrSkeletonsData[i].accSpeed -
                                                                  iPrevSkeletonsData[i].accSpeed)/totalIndexDiff;
                    lerpData.hitData.skeletonsData[i].angleSpeed = iPrevSkeletonsData[i].angleSpeed +
                                                                   k*
                                                                   (iCurrSkeletonsData[i].angleSpeed -
                                                                    iPrevSkeletonsData[i].angleSpeed)/totalIndexDiff;
                    lerpData.hitData.skeletonsData[i].position = iPrevSkeletonsData[i].position +
                                                                 k*
                                                                 (iCurrSkeletonsData[i].position -
                                                                  iPrevSkeletonsData[i].position)/totalIndexDiff;

                    lerpData.hitData.skeletonsData[i].speed = iPrevSkeletonsData[i].speed +
                                                              k*(iCurrSkeletonsData[i].speed - iPrevSkeletonsData[i].speed)/
                                                              totalIndexDiff;

                    // Rotations are stored as Euler angles, so they are turned into quaternions,
                    // slerped and turned back rather than blended per component.
                    lerpData.hitData.skeletonsData[i].rotation = QuaternionHelper.Quaternion2Euler(
                        Quaternion.Slerp(Quaternion.Euler(iPrevSkeletonsData[i].rotation),
                            Quaternion.Euler(iCurrSkeletonsData[i].rotation),
                            (k*1.0f)/totalIndexDiff));
                }
                allDataList.Enqueue(lerpData);
            }
            // Caching before appending makes this frame the start of the next gap fill.
            CachePNHitData(data);
            allDataList.Enqueue(data);
        }
    }
    
    private LinkedListNode<PNHitData> FindPNHitDataNode(int totalIndex)
    {
        lock (this)
        {
            if (Count == 0)
            {
                return null;
            }
            LinkedListNode<PNHitData> totalIndexNode = null;

            // Searches from the newest frame backward and returns the newest node with that index,
            // or null if none matches.
            for (var node = allDataList.Last(); node != null; node = node.Previous)
            {
                if (node.Value.totalIndex == totalIndex)
                {
                    totalIndexNode = node;
                    break;
                }

            }
            return totalIndexNode;
        }
    }
    /// <summary>
    /// 采集球杆数据时缓存一帧球杆骨骼数据，若缓存首帧晚于触发数据则丢弃触发数据
    /// </summary>
    /// <param name="data"></param>
    public void EnqueueBufferedClubData(PNBufferedBoneData data)
    {
        lock (this)
        {
            if (isClubCollecting)
            {
                // Samples are appended in arrival order, and nothing here sorts them or checks
                // their indices.
                bufferedBoneDataQueue.Add(data);
                
                // The trigger is dropped when the first buffered sample comes after it. For
                // example, first sample 120 and trigger 118 clear the trigger, which matches the
                // acceptance rule in EnqueueTiggeredClubData.
                if (triggeredBoneData != null && bufferedBoneDataQueue.First().totalIndex > triggeredBoneData.totalIndex)
                {
                    triggeredBoneData = null;
                }
            }
        }
    }

    public void CleanBufferedClubDataQueue()
    {
        lock (this)
        {
            // With no trigger the whole queue is emptied, frames included. With an empty buffer
            // only HasFullBufferedData is reset.
            if (triggeredBoneData == null)
            {
                Clear();
                hasFullBufferedData = false;
                return;
            }
            if (bufferedBoneDataQueue.Count <= 0)
            {
                hasFullBufferedData = false;
                return;
            }

            #region CombineTriggedBoneData

            PNBufferedBoneData dataA, dataB;
            var insertIdx = -1;

            // Finds the first buffered sample whose index is not below the trigger's, or the end
            // of the list if all are lower. For example, samples 10, 12, 15 and trigger 13 give
            // insertIdx 2, so the list becomes 10, 12, 13, 15.
            for (var i = 0; i < bufferedBoneDataQueue.Count; i++)
            {
                dataB = bufferedBoneDataQueue[i];
                if (triggeredBoneData.totalIndex > dataB.totalIndex)
                {
                    insertIdx = i + 1;
                }
                else
                {
                    insertIdx = i;
                    break;
                }
            }

            if (insertIdx != -1)
            {
                bufferedBoneDataQueue.Insert(insertIdx, triggeredBoneData);
            } 
            else
            {
                Clear();
                hasFullBufferedData = false;
                return;
            }


            // A dirty trigger closes a one-index gap. Continuing the example, the 12 just before
            // 13 is removed and insertIdx becomes 1. Every index from there on then drops by one,
            // giving 10, 12, 14. The trigger object is in the list, so
            // triggeredBoneData.totalIndex itself becomes 12.
            if (triggeredBoneData.isDirty)
            {
                // insertIdx is 0 when no buffered sample precedes the trigger: a trigger kept while
                // nothing was buffered yet.
                dataB = insertIdx > 0 ? bufferedBoneDataQueue[insertIdx - 1] : null;
                if (dataB != null && dataB.totalIndex == triggeredBoneData.totalIndex - 1)
                {
                    bufferedBoneDataQueue.RemoveAt(insertIdx - 1);
                    insertIdx--;
                }

                for (var i = insertIdx; i < bufferedBoneDataQueue.Count; i++)
                {
                    bufferedBoneDataQueue[i].totalIndex--;
                }
                // Cleared so that a second call does not shift the indices again.
                triggeredBoneData.isDirty = false;
            }

            #endregion


            // 由于数据是间隔采样得到的，有必要让骨骼数据插帧使之与骨骼数据对齐
            #region FrameDiffCalcWork

            LinkedListNode<PNHitData> triggerNode = null;
            // Looks up the frame using the trigger's index after any shift above.
            triggerNode = FindPNHitDataNode(triggeredBoneData.totalIndex);
            if (triggerNode != null)
            {
                triggerNode.Value.isImpactData = triggeredBoneData.isImpact;
                triggerNode.Value.isTriggeredData = true;
                triggerNode.Value.isBufferedData = true;
            }

            // Walks the pairs from the end, so inserting inside one pair leaves the positions of
            // the earlier pairs unchanged.
            for (var i = bufferedBoneDataQueue.Count - 1; i >= 1; i--)
            {
                dataA = bufferedBoneDataQueue[i - 1];
                dataB = bufferedBoneDataQueue[i];
                var frameDiff = dataB.totalIndex - dataA.totalIndex;
                if (frameDiff <= 1)
                {
                    continue;
                }

                // Inserting at i from t = frameDiff - 1 down to 1 pushes each earlier insert
                // right, so the result is ascending. For example, A = 10 and B = 13 insert 12 then
                // 11 at i, giving 10, 11, 12, 13.
                for (var t = frameDiff - 1; t >= 1; t--)
                {
                    var lerpData = new PNBufferedBoneData(dataA.totalIndex + t, dataA.boneType, dataA.boneId);
                    // Bone length comes from the earlier sample. Positions, speeds and
                    // accelerations are blended linearly, and orientations are slerped.
                    lerpData.boneLength = dataA.boneLength;
                    lerpData.bonePosition = dataA.bonePosition + t*(dataB.bonePosition - dataA.bonePosition)/frameDiff;
                    lerpData.boneRotation = QuaternionHelper.Quaternion2Euler(Quaternion.Slerp(Quaternion.Euler(dataA.boneRotation),
                        Quaternion.Euler(dataB.boneRotation), (t * 1.0f) / frameDiff));
                    lerpData.sensorAccSpeed = dataA.sensorAccSpeed + t*(dataB.sensorAccSpeed - dataA.sensorAccSpeed)/frameDiff;
                    lerpData.sensorAngSpeed = dataA.sensorAngSpeed + t*(dataB.sensorAngSpeed - dataA.sensorAngSpeed)/frameDiff;
                    lerpData.sensorPosition = dataA.sensorPosition + t*(dataB.sensorPosition - dataA.sensorPosition)/frameDiff;
                    lerpData.sensorQuaternion = Quaternion.Slerp(dataA.sensorQuaternion, dataB.sensorQuaternion, (t * 1.0f) / frameDiff);
                    lerpData.sensorSpeed = dataA.sensorSpeed + t*(dataB.sensorSpeed - dataA.sensorSpeed)/frameDiff;
                    bufferedBoneDataQueue.Insert(i, lerpData);
                }
            }

            // After gap filling the samples advance one index at a time, so the last sample's
            // index locates the frame where club data ends.
            var index = bufferedBoneDataQueue.Count - 1;
            dataB = bufferedBoneDataQueue[index];
            LinkedListNode<PNHitData> node;
            node = FindPNHitDataNode(dataB.totalIndex);
            if (node != null)
            {
                node.Value.isLastBufferedData = true;
                allDataList.RemoveNodeAfter(node);
            }
            // Pairs frames and samples by position, stepping both backward without comparing
            // indices. This lines up because the frame indices are consecutive too, and the walk
            // stops when either side runs out.
            for (; (node != null) && (index >= 0); node = node.Previous)
            {
                var hitdata = node.Value;
                dataB = bufferedBoneDataQueue[index];
                hitdata.isBufferedData = true;
                // Re-sets the trigger flags on every visited frame, so only the trigger node keeps
                // them. A trigger node outside the walked range keeps the flags set earlier.
                hitdata.isTriggeredData = (node == triggerNode);
                hitdata.isImpactData = (hitdata.isTriggeredData ? triggeredBoneData.isImpact : false);
                var skeletonData = hitdata.hitData.skeletonsData[(int)SkeletonType.Club];
                skeletonData.position = dataB.bonePosition;
                skeletonData.rotation = dataB.boneRotation;
                skeletonData.accSpeed = dataB.sensorAccSpeed;
                skeletonData.angleSpeed = dataB.sensorAngSpeed;
                skeletonData.speed = dataB.boneEndSpeed;
                // Marks the club slot as present, even on frames that arrived without club data.
                hitdata.flagDataNotMissed[(int)SkeletonType.Club] = true;
                index--;
            }
            if (allDataList.Last() != null)
            {
                allDataList.Last().Value.isLastBufferedData = true;
            }

            #endregion
            // Set true even when no frame matched the last buffered index and nothing was written.
            hasFullBufferedData = true;
        }
    }


    public void EnqueueTiggeredClubData(PNTriggeredBoneData data)
    {
        lock (this)
        {                
            if (isClubCollecting)
            {
                // A trigger is accepted before any sample arrives, or when it comes strictly after
                // the first buffered sample. Otherwise the current trigger stays.
                if(bufferedBoneDataQueue.Count == 0 || (bufferedBoneDataQueue.Count > 0 && bufferedBoneDataQueue.First().totalIndex < data.totalIndex))
                    triggeredBoneData = data;
            }
        }
    }

    private void CachePNHitData(PNHitData src)
    {
        // Built once and then overwritten in place, so lastPNHitData is never the same object as a
        // queued frame.
        if (lastPNHitData == null)
        {
            lastPNHitData = new PNHitData();
        }

        // Setting totalIndex splits it by insertFrameCount into frameIndex and offsetIndex on the
        // cached HitData.
        lastPNHitData.totalIndex = src.totalIndex;
        lastPNHitData.hitData.massCenter = src.hitData.massCenter;
        lastPNHitData.hitData.time = src.hitData.time;

        for (var i = 0; i < lastPNHitData.hitData.skeletonsData.Length; i++)
        {
            lastPNHitData.flagDataNotMissed[i] = src.flagDataNotMissed[i];
            lastPNHitData.hitData.skeletonsData[i].accSpeed = src.hitData.skeletonsData[i].accSpeed;
            lastPNHitData.hitData.skeletonsData[i].angleSpeed = src.hitData.skeletonsData[i].angleSpeed;
            lastPNHitData.hitData.skeletonsData[i].position = src.hitData.skeletonsData[i].position;
            lastPNHitData.hitData.skeletonsData[i].rotation = src.hitData.skeletonsData[i].rotation;
            lastPNHitData.hitData.skeletonsData[i].speed = src.hitData.skeletonsData[i].speed;
            lastPNHitData.hitData.skeletonsData[i].type = src.hitData.skeletonsData[i].type;
        }
    }


    /// <summary>
    /// 判断是否有效触发球杆的数据
    /// </summary>
    /// <returns></returns>
    public bool hasValidTriggeredData()
    {
        // Reads the trigger slot without taking the lock.
        return !(triggeredBoneData == null);
    }
}
