/*
 * Builds one club-swing recording from a stream of per-frame PNHitData samples held in a linked
 * queue, spotting key swing phases as frames arrive and then trimming, repairing and indexing the
 * finished swing. EnqueueHitData appends each frame and, based on the furthest phase found so far
 * (getLastHitState), runs one detector (getP1Data, getP2Data, getP4Data or getP7Data); a hit is
 * stored as a queue node in peakDatas through addHitState. CleanData needs the Idle, ClubPlan,
 * ClubHeightMax and ClubVertical nodes; it cuts the queue around the swing, interpolates frames
 * where a bone had no data, finds the remaining phase frames with GetNodeCloseToDirection, and
 * fills hitDataList and peakPositions. The static methods pose shoulder-to-hand bone chains toward
 * a shared club grip point by iterative joint rotation and use no instance state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Torvafen.Utils;
using zalroVex.Data;
using Client.Utils;

/// <summary>
/// Keeps the sample queue plus detector state shared across calls: duplicateP1FrameCount and
/// maybeP1Node for the start, maybeP4Data for the ClubHeightMax candidate, and afterP7FrameCount
/// for frames after ClubVertical.
/// </summary>
[Serializable]
public class SwingHitDataQueue {
    /// <summary>
    /// Frames per second assumed for all timing here: one frame is 1/480 s, about 2.08 ms, so 20
    /// frames last about 41.7 ms and 250 frames about 0.52 s.
    /// </summary>
    public static readonly int FRAME_COUNT_PER_SECOND = 480;
    /// <summary>
    /// Cap in seconds used by hasTimeoutSwingData: 200 × 480 = 96000 frames.
    /// </summary>
    public static readonly int FRAME_SECOND_MAX_SECONDS = 200;

    /// <summary>
    /// P4的点击门限，判断挥杆平面过程是否有转杆，用于+平面判定
    /// </summary>
    public static readonly float HORIZONTAL_ANGLE_THRESHOLD = 30f;

    /// <summary>
    /// P1判断落地的门限角度
    /// </summary>
	public static readonly float LAND_ON_Y_THRESHOLD = 0.1f;

    /// <summary>
    /// 判定P1的静帧连续数
    /// 判定P1的非静帧连续数
    /// </summary>
    public static readonly int START_FRAME_COUNT_THRESHOLD = 20;

    /// <summary>
    /// P1的球杆杆面静止状态角度范围阈值
    /// </summary>
    public static readonly float START_ANGLE_THRESHOLD = 40f;

    /// <summary>
    /// 从弧度与角度转换的比值
    /// </summary>
    static readonly float ratioOfPie = 57.2957f;

    /// <summary>
    /// 单位: 弧度/s；判断是否静止的 球杆角速度 阈值
    /// </summary>
    public static readonly float END_SWING_ANGLE_SPEED_THRESHOLD = (50.0f / ratioOfPie);

    /// <summary>
    /// 判断 挥杆结束的 球杆角度 阈值，敲球之后反弹一定角度认为结束
    /// </summary>
    public static readonly float END_SWING_ANGLE_THRESHOLD = 10.0f;

    /// <summary>
    /// 球杆原始长度
    /// </summary>
    public static readonly float DEFAULT_CLUB_LENGTH = 0.95f;


    public const int MAX_FRAME_COUNT_AFTER_IMPACT = 250;

    /// <summary>
    /// Number of frames after the ClubVertical node that CleanData and getP10Data allow before
    /// forcing the end of the swing; at 480 frames per second this is about 0.52 s.
    /// </summary>
    public const int AFTER_IMPACT_FRAME_COUNT_THRESHOLD = 250;
    //挥杆数据全集内的挥杆
    Com.Torvafen.Utils.LinkedQueue<PNHitData> swingDataQueue;

    /// <summary>
    /// Length of the current run of consecutive static-vertical frames seen by getP1Data; reset on
    /// the first non-static frame.
    /// </summary>
    private int duplicateP1FrameCount;
    /// <summary>
    /// Frame counter after ClubVertical; CleanData sets it to zero before its forward walk and
    /// getP10Data adds one per call.
    /// </summary>
    private int afterP7FrameCount;
    /// <summary>
    /// Set once to FRAME_COUNT_PER_SECOND; drives hasTimeoutSwingData, getTotalTime and the
    /// per-frame time stamps written by CleanData.
    /// </summary>
    private int frameCountPerSecond;

    /// <summary>
    /// 十个标记性动作的单级数据结合,key是动作阶段枚举,value是双链表的node
    /// </summary>
    Dictionary<HitState, LinkedListNode<PNHitData>> peakDatas;
    /// <summary>
    /// Index of each key phase inside hitDataList, rebuilt by CleanData on every run; a phase whose
    /// node was not found, or whose node equals that of a phase tested earlier in the mapping
    /// chain, gets no entry.
    /// </summary>
    Dictionary<HitState, int> peakPositions;

    /// <summary>
    /// P1判断
    /// </summary>
    LinkedListNode<PNHitData> maybeP1Node;

    /// <summary>
    /// P4判断
    /// </summary>
    LinkedListNode<PNHitData> maybeP4Data;

    /// <summary>
    /// 实际客户端使用挥杆数据集合
    /// </summary>
    List<HitData> hitDataList = new List<HitData>();

    public int Count
    {
        get
        {
            return swingDataQueue.Count;
        }
    }

    /// <summary>
    /// 是否为右手球员的数据
    /// </summary>
    private bool isRightHand = true;

    /// <summary>
    /// 是否为右手球员的数据
    /// </summary>
    public bool IsRightHand
    {
        get
        {
            return isRightHand;
        }
        set
        {
            isRightHand = value;
        }
    }

    /// <summary>
    /// Starts with an empty queue and no phases, so the first EnqueueHitData call takes its
    /// empty-queue branch.
    /// </summary>
    public SwingHitDataQueue() {
        frameCountPerSecond = FRAME_COUNT_PER_SECOND;
        duplicateP1FrameCount = 0;
        afterP7FrameCount = 0;
        swingDataQueue = new LinkedQueue<PNHitData>();
        peakDatas = new Dictionary<HitState, LinkedListNode<PNHitData>>();
        peakPositions = new Dictionary<HitState, int>();
    }

    /// <summary>
    /// Returns the furthest phase recorded in peakDatas by probing in fixed order from End back to
    /// Idle, or HitState.Null when nothing is recorded; the first hit wins, so earlier phases are
    /// not looked at once a later one exists. EnqueueHitData uses this result to choose which
    /// detector runs next.
    /// </summary>
    public HitState getLastHitState() {
        HitState lastHitState;
        lastHitState = HitState.End;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubHeightEndMax;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.RForeArmPlan;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubPlanOver;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubVertical;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubPlanBack;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.LForeArmPlanBack;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubHeightMax;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.LForeArmPlan;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.ClubPlan;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        lastHitState = HitState.Idle;
        if (GetHitStateData(lastHitState) != null) {
            return lastHitState;
        }

        return HitState.Null;
    }

    /// <summary>
    /// Recording Idle wipes every other phase first, so a new start discards the progress of an
    /// older swing attempt; for other phases an existing entry is replaced only when the node
    /// differs, and a missing one is added.
    /// </summary>
    public void addHitState(HitState state, LinkedListNode<PNHitData> node)
    {
        if (state == HitState.Idle)
        {
            peakDatas.Clear();
            peakDatas.Add(state, node);
        }
        else if (!peakDatas.ContainsKey(state))
        {
            peakDatas.Add(state, node);
        }
        else if (peakDatas[state] != node)
        {
            peakDatas.Remove(state);
            peakDatas.Add(state, node);
        }
    }

    /// <summary>
    /// 兼容从安卓版移植过来的代码的接口，判断是否拥有完整的挥杆数据
    /// </summary>
    /// <returns>The full swing data.</returns>
    public bool hasFullSwingData() {
        // True only when End is recorded, since getLastHitState reports End whenever it exists at
        // all.
        HitState state = getLastHitState();
        if (state == HitState.End) {
            return true;
        }else
            return false;
    }

	/// <summary>
	/// 数据采集超时，认为一次挥杆，优化数据运算量
	/// </summary>
	/// <returns><c>true</c>, if full swing data was hased, <c>false</c> otherwise.</returns>
	public bool hasTimeoutSwingData() {
		// More than 96000 frames (200 s at 480 fps) counts as timed out; exactly 96000 does not.
		return Count > FRAME_SECOND_MAX_SECONDS * frameCountPerSecond;
	}

    /// <summary>
    /// 兼容从安卓版移植过来的代码的接口，获取前面重定时过后的挥杆数据
    /// </summary>
    /// <returns>The last swing data.</returns>
    public List<HitData> getAllDatas() {
        // Returns the live list field, not a copy: Clear and CleanData empty and refill this same
        // instance, so a caller holding it sees those changes.
        return hitDataList;
    }

    /// <summary>
    /// 重置 数据集合
    /// </summary>
    public void Clear() {
        // Empties the queue, all phase results and the P4 candidate; duplicateP1FrameCount,
        // maybeP1Node and afterP7FrameCount are not reset here and keep their values.
        swingDataQueue.Clear();
        peakDatas.Clear();
        peakPositions.Clear();
        hitDataList.Clear();
        maybeP4Data = null;
    }

    /// <summary>
    /// 切除无用的挥杆数据
    /// </summary>
    public void CleanData() {

        #region 初步分割数据

        //分割出大挥杆与前置数据

        LinkedListNode<PNHitData> idleData = GetHitStateData(HitState.Idle);
        LinkedListNode<PNHitData> clubPlanData = GetHitStateData(HitState.ClubPlan);
        LinkedListNode<PNHitData> clubHeightMaxData = GetHitStateData(HitState.ClubHeightMax);
        LinkedListNode<PNHitData> clubVerticalData = GetHitStateData(HitState.ClubVertical);
        // All four phases detected online are required; without any one of them the whole
        // recording is cleared, leaving hitDataList and peakPositions empty.
        if (clubVerticalData == null || clubHeightMaxData == null || idleData == null || clubPlanData == null) {
            Clear();
            return;
        }

        // The search for the real start frame walks backward from the frame before ClubPlan toward
        // the head of the queue; the strategy depends on the configured CleanData type, and the
        // chosen node replaces the Idle found online.
        LinkedListNode<PNHitData> prepositiveData = clubPlanData;
        LinkedListNode<PNHitData> searchData = prepositiveData.Previous;
        LinkedListNode<PNHitData> clubStaticNode = null;

        float minAngle = 0.0f;
        float maxAngle = 0.0f;
        while (searchData != null) {
            //SwingHitDataQueue_CleanData_Type = 1 的时候，寻找第一个满足静止条件的帧
            //SwingHitDataQueue_CleanData_Type = 2 的时候，寻找球杆角速度最小的帧
            //其他情况下，寻找与P2球杆方向夹角最大的帧，夹角回落超过门限时停止
            if (Base.It.ConfigData.SwingHitDataQueue_CleanData_Type == 1) {
                // Type 1 takes the first frame going backward that is static-vertical and whose
                // club angular speed magnitude is below the configured start speed; dividing the
                // configured value by ratioOfPie turns degrees into radians. If none qualifies,
                // clubStaticNode stays null and the online Idle is kept.
                if (HitDataCalculate.isClubStaticVertical(searchData.Value.hitData, Base.It.ConfigData.startAreaAngleThreshold, Base.It.ConfigData.startAngleSpeedThreshold / ratioOfPie) &&
                    searchData.Value.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < Base.It.ConfigData.startAngleSpeedThreshold / ratioOfPie) {
                    clubStaticNode = searchData;
                    break;
                }
            } else if (Base.It.ConfigData.SwingHitDataQueue_CleanData_Type == 2) {
                // Type 2 keeps the frame with the smallest club angular speed magnitude anywhere
                // before ClubPlan; it never breaks early, so it scans back to the head, and on
                // equal values the frame nearer ClubPlan, found first, is kept.
                if (clubStaticNode == null)
                    clubStaticNode = searchData;
                else {
                    if (searchData.Value.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude <
                        clubStaticNode.Value.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude) {
                        clubStaticNode = searchData;
                    }
                }
            } else {
                // Other types compare each earlier frame's club-down axis with the ClubPlan
                // frame's, keep the frame with the largest angle, and stop once the current angle
                // has dropped at least SwingHitDataQueue_CleanData_AngleGate below that maximum.
                // Example with gate 5: angles 5, 12, 20, 18, 14 going back select the 20° frame
                // and stop at 14, since 20 − 14 = 6.
                if (clubStaticNode == null)
                    clubStaticNode = searchData;

                minAngle = Vector3.Angle(Quaternion.Euler(searchData.Value.hitData.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down,
                                         Quaternion.Euler(clubPlanData.Value.hitData.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down);

                maxAngle = Vector3.Angle(Quaternion.Euler(clubStaticNode.Value.hitData.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down,
                                         Quaternion.Euler(clubPlanData.Value.hitData.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down);

                if (minAngle > maxAngle)
                    clubStaticNode = searchData; 
                else if (maxAngle - minAngle >= Base.It.ConfigData.SwingHitDataQueue_CleanData_AngleGate)
                    break;
            }

            searchData = searchData.Previous;
        }

        if (clubStaticNode != null)
            idleData = clubStaticNode;

        LinkedListNode<PNHitData> clubHeightEndMax = GetHitStateData(HitState.ClubHeightEndMax);
        LinkedListNode<PNHitData> lastData = GetHitStateData(HitState.End);
        //没有结束点时，以最后两帧作为ClubHeightEndMax与End
        if (clubHeightEndMax == null || lastData == null) {
            // Without a recorded End or ClubHeightEndMax, the queue's last frame becomes End and
            // the frame before it ClubHeightEndMax.
            lastData = swingDataQueue.Last();
            clubHeightEndMax = lastData.Previous;
            addHitState(HitState.ClubHeightEndMax, clubHeightEndMax);
            addHitState(HitState.End, lastData);
        }

        // Caps the follow-through: counting from ClubVertical, the frame 251 steps later becomes
        // End and the one 250 steps later ClubHeightEndMax, overriding any later End; if the queue
        // ends sooner, the End chosen above stays.
        searchData = clubVerticalData;
        afterP7FrameCount = 0;
        while (searchData != null) {
            //如果从7位置开始计算帧数，没有找到10位置，则前一帧设置为ClubHeightEndMax，当前帧设置为End
            if (afterP7FrameCount > AFTER_IMPACT_FRAME_COUNT_THRESHOLD) {
                clubHeightEndMax = searchData.Previous;
                lastData = searchData;
                addHitState(HitState.ClubHeightEndMax, clubHeightEndMax);
                addHitState(HitState.End, lastData);
                break;
            }

            afterP7FrameCount++;
            searchData = searchData.Next;
        }

        // End is passed to RemoveNodeAfter as the tail-side cut point of the kept swing.
        swingDataQueue.RemoveNodeAfter(lastData);

        // Walks back from the start frame to keep a lead-in: with
        // SwingHitDataQueue_PrepositiveLength 3 the head becomes the frame two before the start,
        // because the first pass only sets the head to the start itself; a length of 0 or less
        // leaves the head at the start, and the walk stops early at the queue's first node.
        LinkedListNode<PNHitData> prepositiveHeadNode = idleData;
        clubStaticNode = idleData;
        for (int i = 0; i < Base.It.ConfigData.SwingHitDataQueue_PrepositiveLength; i++) {
            if (clubStaticNode != null) {
                prepositiveHeadNode = clubStaticNode;
                clubStaticNode = clubStaticNode.Previous;
            } else {
                break;
            }
        }

        // The head of the lead-in is passed to RemoveNodeBefore as the front cut point.
        swingDataQueue.RemoveNodeBefore(prepositiveHeadNode);
        #endregion

        // A cut swing of fewer than 10 frames is discarded and everything cleared.
        if (swingDataQueue.Count < 10) {
            Clear();
            return;
        }
        #region 端数据计算

        // The bone count comes from the SkeletonType enum, so each frame's skeletonsData and
        // flagDataNotMissed are indexed by that enum's integer values.
        int boneCount = System.Enum.GetValues(typeof(SkeletonType)).Length;//骨骼数量
        int calcCount = 0;//需要端中内插的数据深度


        //缓存上一帧存在的数据
        LinkedListNode<PNHitData>[] calcNodes = new LinkedListNode<PNHitData>[boneCount];
        SkeletonData[] currentDatas;
        SkeletonData[] lastDatas;

        // For each bone, calcNodes holds the latest frame where that bone had data
        // (flagDataNotMissed true); frames before a bone's first valid frame are left untouched.
        bool[] miss = new bool[boneCount];
        LinkedListNode<PNHitData> traveller = swingDataQueue.First();
        while (traveller != null) {
            currentDatas = traveller.Value.hitData.skeletonsData;
            miss = traveller.Value.flagDataNotMissed;

            for (int i=0;i< boneCount;i++) {
                if (miss[i]) {
                    if (calcNodes[i] != null) {//上次存在数据点，开始端插入
                        //计算需要插入的数据深度
                        lastDatas = calcNodes[i].Value.hitData.skeletonsData;
                        searchData = calcNodes[i];
                        // The gap is measured in totalIndex, and the nodes following the last
                        // valid one are filled at fractions k/calcCount. Example: last valid
                        // totalIndex 10 and current 13 give calcCount 3, so the next two nodes get
                        // values one third and two thirds of the way; a gap of 1 means adjacent
                        // frames and nothing is filled.
                        calcCount = traveller.Value.totalIndex - searchData.Value.totalIndex;
                        if (calcCount > 1) {
                            for (int k = 1; k < calcCount; k++) {
                                searchData = searchData.Next;
                                if (searchData != null) {
                                    // Acceleration, angular speed, position and speed are blended
                                    // linearly; rotation is blended as quaternions with Slerp and
                                    // converted back to Euler angles, which avoids the jumps a
                                    // linear Euler blend would give across the ±180° wrap.
                                    searchData.Value.hitData.skeletonsData[i].accSpeed = lastDatas[i].accSpeed + k * (currentDatas[i].accSpeed - lastDatas[i].accSpeed) / calcCount;
                                    searchData.Value.hitData.skeletonsData[i].angleSpeed = lastDatas[i].angleSpeed + k * (currentDatas[i].angleSpeed - lastDatas[i].angleSpeed) / calcCount;
                                    searchData.Value.hitData.skeletonsData[i].position = lastDatas[i].position + k * (currentDatas[i].position - lastDatas[i].position) / calcCount;
                                    searchData.Value.hitData.skeletonsData[i].speed = lastDatas[i].speed + k * (currentDatas[i].speed - lastDatas[i].speed) / calcCount;
                                    searchData.Value.hitData.skeletonsData[i].rotation = QuaternionHelper.Quaternion2Euler(Quaternion.Slerp(Quaternion.Euler(lastDatas[i].rotation), Quaternion.Euler(currentDatas[i].rotation), (k * 1.0f) / calcCount));
                                }
                            }
                        }
                    }
                    // Only a frame where the bone is present becomes the new anchor, so
                    // interpolated frames never serve as endpoints.
                    calcNodes[i] = traveller;//更新节点索引
                }
            }
            traveller = traveller.Next;
        }
        #endregion

        #region 标记关键点

        //找到球杆平面转动的点作为球杆平面点
        bool calcReverse = !isRightHand;
        // Handedness flips both the rotation sense (calcReverse) and the target axis for each
        // search below; left-handed data mirrors right into left.
        Vector3 calcDirection = isRightHand ? Vector3.right : Vector3.left;

        //球杆平面相关的初始值设置代码，注意初始化值在与判定条件不符合的情况会被修正
        clubPlanData = GetNodeCloseToDirection(clubPlanData, clubHeightMaxData, AxisType.Z, calcReverse, SkeletonType.Club, Vector3.down, calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (clubPlanData != null)
            addHitState(HitState.ClubPlan, clubPlanData);

        LinkedListNode<PNHitData> tempData = null;

        // The LForeArmPlan search starts at the refined ClubPlan, so when that search found
        // nothing this one returns null as well.
        calcReverse = !isRightHand;
        calcDirection = isRightHand ? Vector3.right : Vector3.left;
        // The lead forearm (the left one of a right-hand player) along its rest axis, -x for the left
        // arm as in adjustIKSwingData, must lie level toward the trail side.
        tempData = GetNodeCloseToDirection(clubPlanData, clubHeightMaxData, AxisType.Z, calcReverse, isRightHand ? SkeletonType.LeftForeArm : SkeletonType.RightForeArm, (isRightHand ? Vector3.left : Vector3.right), calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (tempData != null)
            addHitState(HitState.LForeArmPlan, tempData);

        // The next two searches run between ClubHeightMax and ClubVertical with calcReverse
        // inverted relative to the backswing searches, first for the lead forearm, then for the
        // club.
        LinkedListNode<PNHitData> leadArmBackwardNode = null;
        calcReverse = isRightHand;
        calcDirection = isRightHand ? Vector3.right : Vector3.left;
        leadArmBackwardNode = GetNodeCloseToDirection(clubHeightMaxData, clubVerticalData, AxisType.Z, calcReverse, isRightHand ? SkeletonType.LeftForeArm : SkeletonType.RightForeArm, (isRightHand ? Vector3.left : Vector3.right), calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (leadArmBackwardNode != null)
            addHitState(HitState.LForeArmPlanBack, leadArmBackwardNode);

        LinkedListNode<PNHitData> clubPlaneBackwardNode = null;
        calcReverse = isRightHand;
        calcDirection = isRightHand ? Vector3.right : Vector3.left;
        clubPlaneBackwardNode = GetNodeCloseToDirection(clubHeightMaxData, clubVerticalData, AxisType.Z, calcReverse, SkeletonType.Club, Vector3.down, calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (clubPlaneBackwardNode != null)
            addHitState(HitState.ClubPlanBack, clubPlaneBackwardNode);

        // The last two searches run between ClubVertical and ClubHeightEndMax with the target axis
        // mirrored too: the club first, then the trail forearm (right for a right-hand player)
        // along its own rest axis.
        LinkedListNode<PNHitData> clubPlaneOverNode = null;
        calcReverse = isRightHand;
        calcDirection = isRightHand ? Vector3.left : Vector3.right;
        clubPlaneOverNode = GetNodeCloseToDirection(clubVerticalData, clubHeightEndMax, AxisType.Z, calcReverse, SkeletonType.Club, Vector3.down, calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (clubPlaneOverNode != null)
            addHitState(HitState.ClubPlanOver, clubPlaneOverNode);

        LinkedListNode<PNHitData> trailArmOverNode = null;
        calcReverse = isRightHand;
        calcDirection = isRightHand ? Vector3.left : Vector3.right;
        trailArmOverNode = GetNodeCloseToDirection(clubVerticalData, clubHeightEndMax, AxisType.Z, calcReverse, isRightHand ? SkeletonType.RightForeArm : SkeletonType.LeftForeArm, (isRightHand ? Vector3.right : Vector3.left), calcDirection, HORIZONTAL_ANGLE_THRESHOLD);
        if (trailArmOverNode != null)
            addHitState(HitState.RForeArmPlan, trailArmOverNode);

        // Rebuilds the output in queue order: each frame gets a time stamp and a position within
        // groups of insertFrameCount, and key phase nodes are mapped to their index. Example with
        // insertFrameCount 4: index 10 gets time 10/480 ≈ 0.0208 s, frameIndex 2 and offsetIndex
        // 2.
        peakPositions.Clear();
        hitDataList.Clear();
        float tms = 1.0f / frameCountPerSecond;
        searchData = swingDataQueue.First();
        int indexValue = 0;
        while (searchData != null) {
            HitData temp = searchData.Value.hitData;
            temp.time = tms * indexValue;
            temp.frameIndex = indexValue / Base.It.ConfigData.insertFrameCount;
            temp.offsetIndex = indexValue % Base.It.ConfigData.insertFrameCount;
            
            hitDataList.Add(temp);
            // The else-if chain gives each frame at most one phase, in this order; if two phases
            // resolved to the same node, only the first listed is indexed. Idle here is the
            // refined start node.
            if (searchData == idleData) {
                peakPositions.Add(HitState.Idle, indexValue);
            } else if (searchData == clubPlanData) {
                peakPositions.Add(HitState.ClubPlan, indexValue);
            } else if (searchData == tempData) {
                peakPositions.Add(HitState.LForeArmPlan, indexValue);
            } else if (searchData == clubHeightMaxData) {
                peakPositions.Add(HitState.ClubHeightMax, indexValue);
            } else if (searchData == leadArmBackwardNode) {
                peakPositions.Add(HitState.LForeArmPlanBack, indexValue);
            } else if (searchData == clubPlaneBackwardNode) {
                peakPositions.Add(HitState.ClubPlanBack, indexValue);
            } else if (searchData == clubVerticalData) {
                peakPositions.Add(HitState.ClubVertical, indexValue);
            } else if (searchData == clubPlaneOverNode) {
                peakPositions.Add(HitState.ClubPlanOver, indexValue);
            } else if (searchData == trailArmOverNode) {
                peakPositions.Add(HitState.RForeArmPlan, indexValue);
            } else if (searchData == clubHeightEndMax) {
                peakPositions.Add(HitState.ClubHeightEndMax, indexValue);
            } else if (searchData == lastData) {
                peakPositions.Add(HitState.End, indexValue);
            }
            searchData = searchData.Next;
            indexValue++;
        }
        #endregion
    }

    /// <summary>
    /// 挥杆平面相关的计算寻找符合约束的帧，起始于startNode，结束于endNode
    ///   1 检测当前值与方向相符
    ///   2 检测后续值与方向相符
    ///   满足1和2的情况下，使用离方向的偏离角度最小属性进行节点固定
    /// </summary>
    /// <returns>The node close to direction.</returns>
    /// <param name="startNode">Start node.</param>
    /// <param name="endNode">End node.</param>
    /// <param name="axis">Axis.</param>
    /// <param name="calcReverse">If set to <c>true</c> calc reverse.</param>
    /// <param name="calcSkeleton">Calc skeleton.</param>
    /// <param name="initDirection">Init direction.</param>
    /// <param name="threshold">Threshold.</param>
    /// <param name="calcDirection">Calculate direction. 与方向的相符的结果向量</param>
    private LinkedListNode<PNHitData> GetNodeCloseToDirection(LinkedListNode<PNHitData> startNode, LinkedListNode<PNHitData> endNode, AxisType axis, bool calcReverse, SkeletonType calcSkeleton, Vector3 initDirection, Vector3 calcDirection, float threshold) {
        // Returns null when either bound is missing. endNode itself is never tested or returned;
        // if it does not follow startNode, the scan runs to the last node.
        if (startNode == null || endNode == null) {
            return null;
        }

        LinkedListNode<PNHitData> trackNode = null;
        LinkedListNode<PNHitData> traveler1 = startNode;
        LinkedListNode<PNHitData> traveler2 = traveler1.Next;

        #region 对挥杆节点进行角度检测，符合方向位置后后看一帧
        // Phase one finds the first consecutive pair (traveler1, traveler2) accepted by
        // HitDataCalculate.IsSkeletonMatchDirection and takes the earlier frame of that pair.
        // Example with nodes A, B, C, D and endNode D: pairs (A,B) and (B,C) are tested, and a
        // match at (B,C) makes B the first candidate.
        while (traveler2 != endNode && traveler2 != null) {
            if (HitDataCalculate.IsSkeletonMatchDirection(traveler1.Value.hitData, traveler2.Value.hitData, calcSkeleton, initDirection, axis, calcDirection, calcReverse, threshold)) {
                trackNode = traveler1;
                break;
            }
            traveler1 = traveler1.Next;
            traveler2 = traveler2.Next;
        }
        #endregion

        #region 对挥杆节点进行第二轮离目标方向的最小角度寻找
        // Phase two moves forward while consecutive pairs keep matching, switching to the later
        // frame whenever IsSkeletonCloserDirection prefers it over the current best; the first
        // non-matching pair or reaching endNode ends the run, so only the first matching stretch
        // is considered.
        if (trackNode != null) {
            traveler1 = trackNode;
            traveler2 = traveler1.Next;
            while (traveler2 != null && traveler2 != endNode) {
                if (!HitDataCalculate.IsSkeletonMatchDirection(traveler1.Value.hitData, traveler2.Value.hitData, calcSkeleton, initDirection, axis, calcDirection, calcReverse, threshold)) {
                    break;
                }
                if (HitDataCalculate.IsSkeletonCloserDirection(traveler2.Value.hitData, trackNode.Value.hitData, calcSkeleton, initDirection, axis, calcDirection)) {
                    trackNode = traveler2;
                }

                traveler1 = traveler1.Next;
                traveler2 = traveler2.Next;
            }
        }

        #endregion

        // Null when no matching pair occurs before endNode.
        return trackNode;
    }

    /// <summary> 寻找数据点，示例： var node = GetHitStateData(HitState.Idle); </summary>
    /// <param name="state">HitState.****</param>
    public LinkedListNode<PNHitData> GetHitStateData(HitState state) {
        // Null for any phase not recorded, which callers use as the not-yet-found test.
        if (peakDatas.ContainsKey(state)) {
            return peakDatas[state];
        } else {
            return null;
        }
    }

    public float getTotalTime() {
        // Queue length in seconds at 480 fps; 960 frames give 2.0 s.
        return Count * 1.0f / frameCountPerSecond;
    }

    public Dictionary<HitState, int> getPeakPositions()
    {
        // Returns the live dictionary rebuilt by CleanData; its values are positions in
        // hitDataList.
        return peakPositions;
    }
    #region 挥杆数据采集入口

    /// <summary>
    /// 接受一帧数据和局部队列当前状态，判断是否能组合成一个可分析的数据。如果返回true表示可以开始分析数据了
    /// </summary>
    /// <returns><c>true</c>, if full swing data was enqueued, <c>false</c> otherwise.</returns>
    /// <param name="data">Data.</param>
    public PNHitDataEnqueueResult EnqueueHitData(PNHitData data) {
        // An empty queue starts a new recording: old phases are cleared and the first frame is
        // stored without detection, because the detectors need a previous frame or accumulated
        // state.
        if (swingDataQueue.Count == 0) {
            Clear();
            swingDataQueue.Enqueue(data);
            return PNHitDataEnqueueResult.Normal;
        }

        LinkedListNode<PNHitData> lastNode;
        LinkedListNode<PNHitData> lastNode2;

        // The phase is read before the new frame is added; lastNode is the previous tail and
        // lastNode2 the node holding the new frame.
        HitState state = getLastHitState();
        
        lastNode = swingDataQueue.Last();
        swingDataQueue.Enqueue(data);
        lastNode2 = swingDataQueue.Last();

        PNHitDataEnqueueResult result = PNHitDataEnqueueResult.Normal;

        switch (state) {
            // With no phase yet, looks for a start: the new frame is recorded as Idle when it is
            // the first non-static frame after at least 20 static ones.
            case HitState.Null:
                peakDatas.Clear();
                if (getP1Data(lastNode2)) {
                    this.addHitState(HitState.Idle, lastNode2);
                    result = PNHitDataEnqueueResult.P1;
                }
                break;
            case HitState.Idle:
                // After Idle, a renewed start takes priority and replaces Idle; otherwise a
                // direction match between the previous and new frame records the previous frame as
                // ClubPlan and drops any old P4 candidate, so getP4Data starts fresh.
                if (getP1Data(lastNode2)) {
                    this.addHitState(HitState.Idle, lastNode2);
                    result = PNHitDataEnqueueResult.P1;
                } else if (getP2Data(lastNode, lastNode2)) {
                    this.addHitState(HitState.ClubPlan, lastNode);
                    maybeP4Data = null;
                    result = PNHitDataEnqueueResult.P2;
                }
                break;
            case HitState.ClubPlan:
                // ClubHeightMax is stored as the candidate held by getP4Data, which can be an
                // earlier frame than the one that confirmed it.
                if (getP4Data(lastNode2)) {
                    this.addHitState(HitState.ClubHeightMax, maybeP4Data);
                    result = PNHitDataEnqueueResult.P4;
                }
                break;
            case HitState.ClubHeightMax:
                if (getP7Data(lastNode2)) {
                    //由于采集机性能问题导致的非稳定的采点中，有可能采集的数据会延后触发，可能导致database内的数据包含了mis继续继续采集的数据，
                    //因此，在7触发后检查是否是触发了mis，如果触发了mis，需要调整7的触发点至mis
                    LinkedListNode<PNHitData> p7data = adjustP7Node(lastNode2);
                    this.addHitState(HitState.ClubVertical, p7data);
                    result = PNHitDataEnqueueResult.P7;
                }
                break;
            case HitState.ClubVertical:
                // After ClubVertical, the frame flagged isLastBufferedData ends the swing: it
                // becomes End and the previous frame ClubHeightEndMax. Other later phases are
                // assigned only by CleanData, so those states fall to default and record nothing.
                if (data.isLastBufferedData) {
                    this.addHitState(HitState.ClubHeightEndMax, lastNode);
                    this.addHitState(HitState.End, lastNode2);
                    result = PNHitDataEnqueueResult.P10;
                }
                break;

            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// 连续静帧数达到门限后，遇到第一个非静帧时判定为P1
    /// </summary>
    /// <returns><c>true</c>, if p1 data was gotten, <c>false</c> otherwise.</returns>
    /// <param name="data">Data. 挥杆数据</param>
    private bool getP1Data(LinkedListNode<PNHitData> data) {
        // Each static-vertical frame extends the run and is remembered; the configured start speed
        // is converted from degrees to radians for the angular speed test.
        if (HitDataCalculate.isClubStaticVertical(data.Value.hitData, Base.It.ConfigData.startAreaAngleThreshold, Base.It.ConfigData.startAngleSpeedThreshold / ratioOfPie)) {            
            duplicateP1FrameCount++;
            maybeP1Node = data;
            return false;
        } else {
            // Any non-static frame resets the run; the result is true only when at least
            // START_FRAME_COUNT_THRESHOLD (20) static frames came right before it, so 19 static
            // frames followed by a moving one give false.
            if (duplicateP1FrameCount >= START_FRAME_COUNT_THRESHOLD && maybeP1Node != null) {
                duplicateP1FrameCount = 0;
                maybeP1Node = null;
                return true;
            } else {
                duplicateP1FrameCount = 0;
                maybeP1Node = null;
                return false;
            }
        }
    }


    /// <summary>
    /// 检查连个帧是否符合挥杆轨迹
    /// </summary>
    /// <returns><c>true</c>, if p2 data was gotten, <c>false</c> otherwise.</returns>
    /// <param name="data1">Data1.</param>
    /// <param name="data2">Data2.</param>
    private bool getP2Data(LinkedListNode<PNHitData> data1, LinkedListNode<PNHitData> data2) {
        // Compares the club-down axis of two consecutive frames against Vector3.right on the Z
        // axis (Vector3.left with reversed sense for left-handed data), with
        // HORIZONTAL_ANGLE_THRESHOLD (30) as tolerance.
        bool calcRevert = !isRightHand;
        if (HitDataCalculate.IsSkeletonMatchDirection(data1.Value.hitData, data2.Value.hitData, SkeletonType.Club, Vector3.down, AxisType.Z,
            (isRightHand ? Vector3.right : Vector3.left), calcRevert, HORIZONTAL_ANGLE_THRESHOLD)) {

            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 球杆继续上升时更新候选点，回落角度超过END_SWING_ANGLE_THRESHOLD时确认候选点为P4
    /// </summary>
    /// <returns><c>true</c>, if p4 data was gotten, <c>false</c> otherwise.</returns>
    /// <param name="data">Data.</param>
    private bool getP4Data(LinkedListNode<PNHitData> data) {
        // The first frame after ClubPlan seeds the candidate. Afterwards any positive rotation
        // from the candidate moves the candidate to the new frame, and a drop of more than
        // END_SWING_ANGLE_THRESHOLD (10) below it confirms it. Example: +3, +2, −4, −11 relative
        // to the current candidate move it twice, wait once, then confirm the frame of the second
        // move.
        if (maybeP4Data == null) {
            maybeP4Data = data;
            return false;
        } else {
            bool calcRevert = !isRightHand;
            float dAngle = HitDataCalculate.getRotationAngle(maybeP4Data.Value.hitData, data.Value.hitData, SkeletonType.Club, Vector3.down, AxisType.Z, calcRevert);
            if (dAngle > 0){
                maybeP4Data = data;
                return false;
            } else if (dAngle < -END_SWING_ANGLE_THRESHOLD) {
                return true;
            }
            else {
                return false;
            }
        }
    }

    /// <summary>
    /// 判断当前帧是否为触发帧
    /// </summary>
    /// <returns><c>true</c>, if p7 data was gotten, <c>false</c> otherwise.</returns>
    /// <param name="data">Data.</param>
    private bool getP7Data(LinkedListNode<PNHitData> data) {
        if (data.Value.isTriggeredData) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 调整节点为最接近冲击的节点
    /// </summary>
    /// <returns>The p7 node.</returns>
    /// <param name="p7node">P7node.</param>
    private LinkedListNode<PNHitData> adjustP7Node(LinkedListNode<PNHitData> p7node) {
        // A trigger frame already flagged as impact is kept. Otherwise the frame with the highest
        // club angular speed magnitude in the whole queue, searched from the first node, is taken,
        // and its flags are rewritten to triggered and buffered but not impact.
        if (p7node.Value.isImpactData) {
            return p7node;
        } else {
            float maxVelocity = 0;
            float curVelocity = 0;
            LinkedListNode<PNHitData> traveler = swingDataQueue.First();
            LinkedListNode<PNHitData> ImpactNode = null;
            while (traveler != null) {
                curVelocity = traveler.Value.hitData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude;
                if (curVelocity > maxVelocity) {
                    maxVelocity = curVelocity;
                    ImpactNode = traveler;
                }
                traveler = traveler.Next;
            }
            ImpactNode.Value.isImpactData = false;
            ImpactNode.Value.isTriggeredData = true;
            ImpactNode.Value.isBufferedData = true;
            return ImpactNode;
        }
    }

    /// <summary>
    /// P7之后的缓冲帧数超过门限或球杆静止时，认为挥杆结束
    /// </summary>
    /// <returns><c>true</c>, if p10 data was gotten, <c>false</c> otherwise.</returns>
    /// <param name="data">Data.</param>
    private bool getP10Data(LinkedListNode<PNHitData> data) {

        // Counts one frame per call; true after more than 250 calls, or earlier once the club's
        // angular speed falls under END_SWING_ANGLE_SPEED_THRESHOLD, 50/57.2957 ≈ 0.873 rad/s.
        afterP7FrameCount++;
        if (afterP7FrameCount > AFTER_IMPACT_FRAME_COUNT_THRESHOLD) {
            return true;
        }

        if (HitDataCalculate.isClubStatic(data.Value.hitData, END_SWING_ANGLE_SPEED_THRESHOLD)) {
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Poses both arm chains of one frame toward a common grip point and writes the result into the
    /// frame's SkeletonData and into the given transforms. Side 1 is the hand whose offset places
    /// the club (left when grasp_ClubeStyle is set) and side 2 is the other; transformList and
    /// skeletonsData are both indexed by SkeletonType.
    /// </summary>
    public static void adjustIKSwingData(HitData hitdata, UserInfo userInfo, Transform[] transformList)
    {
        #region 顺序逆序变量 operationData# 逆序从左手到右手，顺序从右手到左手
        SkeletonData operationData1;
        SkeletonData operationData2;
        SkeletonData operationData3;
        SkeletonData operationData4;
        SkeletonData operationData5;
        SkeletonData operationData6;
        SkeletonData operationData7;
        SkeletonData operationData8;
        SkeletonData operationData9;

        Quaternion operationRotation1;
        Quaternion operationRotation2;
        Quaternion operationRotation3;
        Quaternion operationRotation4;
        Quaternion operationRotation5;
        Quaternion operationRotation6;
        Quaternion operationRotation7;
        Quaternion operationRotation8;
        Quaternion operationRotation9;

        SkeletonType boneShoulderDirection1;
        SkeletonType boneShoulderDirection2;
        SkeletonType boneHandDirection1;
        SkeletonType boneHandDirection2;
        SkeletonType boneForeArmDirection1;
        SkeletonType boneForeArmDirection2;
        SkeletonType boneArmDirection1;
        SkeletonType boneArmDirection2;

        Transform boneShoulderdirection1;
        Transform boneShoulderdirection2;
        Transform boneHanddirection1;
        Transform boneHanddirection2;
        Transform boneForeArmdirection1;
        Transform boneForeArmdirection2;
        Transform boneArmdirection1;
        Transform boneArmdirection2;

        Vector3 axisDirection, oppAxisDirection;
        Vector3 offsetInHand1, offsetInHand2;//手相对于球杆的偏移
        #endregion
        // grasp_ClubeStyle swaps the two sides, the bone rest axis and the sign of the sideways
        // grip offset; both hand offsets also sit OFFSET_HAND_THICKNESS along the hand's local −Y.
        if (userInfo.userBaseInfo.grasp_ClubeStyle)
        {
            boneShoulderDirection1 = SkeletonType.LeftShoulder;
            boneShoulderDirection2 = SkeletonType.RightShoulder;

            boneHandDirection1 = SkeletonType.LeftHand;
            boneHandDirection2 = SkeletonType.RightHand;

            boneForeArmDirection1 = SkeletonType.LeftForeArm;
            boneForeArmDirection2 = SkeletonType.RightForeArm;

            boneArmDirection1 = SkeletonType.LeftArm;
            boneArmDirection2 = SkeletonType.RightArm;

            axisDirection = Vector3.left;
            oppAxisDirection = Vector3.right;

            offsetInHand1 = new Vector3(-MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);//杆平面算出来的是拉杆那只手
            offsetInHand2 = new Vector3(MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);
        }
        else
        {
            boneShoulderDirection1 = SkeletonType.RightShoulder;
            boneShoulderDirection2 = SkeletonType.LeftShoulder;

            boneHandDirection1 = SkeletonType.RightHand;
            boneHandDirection2 = SkeletonType.LeftHand;

            boneForeArmDirection1 = SkeletonType.RightForeArm;
            boneForeArmDirection2 = SkeletonType.LeftForeArm;

            boneArmDirection1 = SkeletonType.RightArm;
            boneArmDirection2 = SkeletonType.LeftArm;

            axisDirection = Vector3.right;
            oppAxisDirection = Vector3.left;

            offsetInHand1 = new Vector3(MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);//杆平面算出来的是拉杆那只手
            offsetInHand2 = new Vector3(-MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);
        }

        // These are references into hitdata.skeletonsData: SkeletonData has to be a reference
        // type, since C# rejects assigning to a member of a struct returned by the List indexer as
        // adjustBoneQuatAndPosition does, so the chain solving below changes hitdata itself.
        operationData1 = hitdata.skeletonsData[(int)boneShoulderDirection1];
        operationData2 = hitdata.skeletonsData[(int)boneShoulderDirection2];
        operationData3 = hitdata.skeletonsData[(int)boneHandDirection1];
        operationData4 = hitdata.skeletonsData[(int)boneHandDirection2];
        operationData5 = hitdata.skeletonsData[(int)boneForeArmDirection1];
        operationData6 = hitdata.skeletonsData[(int)boneForeArmDirection2];
        operationData7 = hitdata.skeletonsData[(int)boneArmDirection1];
        operationData8 = hitdata.skeletonsData[(int)boneArmDirection2];
        operationData9 = hitdata.skeletonsData[(int)SkeletonType.Club];


        #region 变换计算
        operationRotation1 = Quaternion.Euler(operationData1.rotation);
        operationRotation2 = Quaternion.Euler(operationData2.rotation);
        operationRotation3 = Quaternion.Euler(operationData3.rotation);
        operationRotation4 = Quaternion.Euler(operationData4.rotation);
        operationRotation5 = Quaternion.Euler(operationData5.rotation);
        operationRotation6 = Quaternion.Euler(operationData6.rotation);
        operationRotation7 = Quaternion.Euler(operationData7.rotation);
        operationRotation8 = Quaternion.Euler(operationData8.rotation);
        operationRotation9 = Quaternion.Euler(operationData9.rotation);

        boneShoulderdirection1 = transformList[(int)boneShoulderDirection1];
        boneShoulderdirection2 = transformList[(int)boneShoulderDirection2];
        boneHanddirection1 = transformList[(int)boneHandDirection1];
        boneHanddirection2 = transformList[(int)boneHandDirection2];
        boneForeArmdirection1 = transformList[(int)boneForeArmDirection1];
        boneForeArmdirection2 = transformList[(int)boneForeArmDirection2];
        boneArmdirection1 = transformList[(int)boneArmDirection1];
        boneArmdirection2 = transformList[(int)boneArmDirection2];
        #endregion

        #region 彈道寫法一，带17旧手感点互动
        // Angles between neighbouring bone axes on each side (arm to forearm, shoulder to arm, arm
        // to world up), each paired with the matching angle on the other side.
        float angleArmx = Vector3.Angle(operationRotation7 * axisDirection * -1, operationRotation5 * axisDirection);//获取者锚点夹角度
        float angleArmz = Vector3.Angle(operationRotation8 * oppAxisDirection * -1, operationRotation6 * oppAxisDirection);//获取者锚点夹角度
        float angleShoulderx = Vector3.Angle(operationRotation1 * axisDirection * -1, operationRotation7 * axisDirection);
        float angleShoulderz = Vector3.Angle(operationRotation2 * oppAxisDirection * -1, operationRotation8 * oppAxisDirection);
        float angleShoulderHeightx = Vector3.Angle(Vector3.up, operationRotation7 * axisDirection);
        float angleShoulderHeightz = Vector3.Angle(Vector3.up, operationRotation8 * oppAxisDirection);

        // Sum of the three side-1 to side-2 angle ratios, each weighted by a PeopleMag ratio;
        // equal sides with unit weights give 3.
        float fItemp = //最终空圈计算公式在此初始化
            (angleShoulderx * MonoSingleton<PeopleMag>.Instance.RATIO_IK_SHOUDLER_ARM_ANGLE / angleShoulderz) +
            (angleShoulderHeightx * MonoSingleton<PeopleMag>.Instance.RATIO_IK_SHOULDER_UP_ANGLE / angleShoulderHeightz) +
            (angleArmx * MonoSingleton<PeopleMag>.Instance.RATIO_IK_ARMS_ANGLE / angleArmz);

        // Blend weight 1/(fItemp^RATION_POWER + 1). Example: fItemp 1 gives 0.5 for any power;
        // with power 2, fItemp 3 gives 1/10 = 0.1. A larger fItemp pulls the shared grip toward
        // side 1's estimate.
        float fValue = 1 / (Mathf.Pow(fItemp, MonoSingleton<PeopleMag>.Instance.RATION_POWER) + 1);

        // Each hand's own estimate of the grip point: side 1 adds its rotated offset; side 2 adds
        // its offset and also moves opposite the club's down axis by OFFSET_CLUB_TO_TRAILHAND.
        Vector3 newpositionhand1 = (operationData3.position + operationRotation3 * offsetInHand1);//当前手的数值
        Vector3 newpositionhand2 = (operationData4.position + operationRotation4 * (offsetInHand2) - operationRotation9 * Vector3.down * MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_TRAILHAND);
        Vector3 newHandpositionall = newpositionhand1 + (newpositionhand2 - newpositionhand1) * fValue;
        // The shared grip is turned back into a target for each hand by undoing that hand's own
        // offsets, so each hand keeps its placement relative to the club.
        Vector3 newpositionarm1 = newHandpositionall - operationRotation3 * offsetInHand1;
        Vector3 newpositionarm2 = newHandpositionall - operationRotation4 * (offsetInHand2) + operationRotation9 * Vector3.down * MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_TRAILHAND;
        #endregion

        //shoulder校正段
        List<SkeletonData> boneList = new List<SkeletonData>();
        // Chain order is shoulder, arm, forearm, hand: index 0 is the fixed root and the last
        // entry is the end that adjustSkeletonData drives toward newpositionarm1.
        boneList.Add(operationData1);
        boneList.Add(operationData7);
        boneList.Add(operationData5);
        boneList.Add(operationData3);
        bool adjustNewRotation = adjustSkeletonData(boneList, newpositionarm1, MonoSingleton<PeopleMag>.Instance.maxTries, MonoSingleton<PeopleMag>.Instance.maxDistance);

        // Solved positions and Euler rotations are copied to the scene transforms in world space.
        boneShoulderdirection1.position = operationData1.position;
        boneShoulderdirection1.eulerAngles = operationData1.rotation;

        boneArmdirection1.position = operationData7.position;
        boneArmdirection1.eulerAngles = operationData7.rotation;
        boneForeArmdirection1.position = operationData5.position;
        boneForeArmdirection1.eulerAngles = operationData5.rotation;
        boneHanddirection1.position = operationData3.position;
        boneHanddirection1.eulerAngles = operationData3.rotation;

        //arm校正段
        boneList.Clear();
        boneList.Add(operationData2);
        boneList.Add(operationData8);
        boneList.Add(operationData6);
        boneList.Add(operationData4);

        adjustNewRotation = adjustSkeletonData(boneList, newpositionarm2, MonoSingleton<PeopleMag>.Instance.maxTries, MonoSingleton<PeopleMag>.Instance.maxDistance);

        boneShoulderdirection2.position = operationData2.position;
        boneShoulderdirection2.eulerAngles = operationData2.rotation;

        boneArmdirection2.position = operationData8.position;
        boneArmdirection2.eulerAngles = operationData8.rotation;
        boneForeArmdirection2.position = operationData6.position;
        boneForeArmdirection2.eulerAngles = operationData6.rotation;
        boneHanddirection2.position = operationData4.position;
        boneHanddirection2.eulerAngles = operationData4.rotation;


        //套杆部分
        transformList[(int)SkeletonType.Club].eulerAngles = operationData9.rotation;
        // The club is placed at side 1's solved hand plus its grip offset, and the same point is
        // stored back into the club's SkeletonData.
        transformList[(int)SkeletonType.Club].position = operationData3.position + operationRotation3 * offsetInHand1;
        operationData9.position = operationData3.position + operationRotation3 * offsetInHand1;
    }

    /// <summary>
    /// Same chain solving as adjustIKSwingData, but the grip point is the given clubPosition rather
    /// than a blend of two hand estimates, and only hitdata's arm bones change; no transforms and
    /// no club data are written.
    /// </summary>
    public static void adjustIKSwingDataByClubPosition(HitData hitdata, UserInfo userInfo, Vector3 clubPosition)
    {
        #region 顺序逆序变量 operationData# 逆序从左手到右手，顺序从右手到左手
        SkeletonData operationData1;
        SkeletonData operationData2;
        SkeletonData operationData3;
        SkeletonData operationData4;
        SkeletonData operationData5;
        SkeletonData operationData6;
        SkeletonData operationData7;
        SkeletonData operationData8;
        SkeletonData operationData9;

        Quaternion operationRotation3;
        Quaternion operationRotation4;
        Quaternion operationRotation9;

        SkeletonType boneShoulderDirection1;
        SkeletonType boneShoulderDirection2;
        SkeletonType boneHandDirection1;
        SkeletonType boneHandDirection2;
        SkeletonType boneForeArmDirection1;
        SkeletonType boneForeArmDirection2;
        SkeletonType boneArmDirection1;
        SkeletonType boneArmDirection2;

        Vector3 axisDirection, oppAxisDirection;
        Vector3 offsetInHand1, offsetInHand2;//手相对于球杆的偏移
        #endregion

        if (userInfo.userBaseInfo.grasp_ClubeStyle)
        {
            boneShoulderDirection1 = SkeletonType.LeftShoulder;
            boneShoulderDirection2 = SkeletonType.RightShoulder;

            boneHandDirection1 = SkeletonType.LeftHand;
            boneHandDirection2 = SkeletonType.RightHand;

            boneForeArmDirection1 = SkeletonType.LeftForeArm;
            boneForeArmDirection2 = SkeletonType.RightForeArm;

            boneArmDirection1 = SkeletonType.LeftArm;
            boneArmDirection2 = SkeletonType.RightArm;

            axisDirection = Vector3.left;
            oppAxisDirection = Vector3.right;

            offsetInHand1 = new Vector3(-MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);//杆平面算出来的是拉杆那只手
            offsetInHand2 = new Vector3(MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);
        }
        else
        {
            boneShoulderDirection1 = SkeletonType.RightShoulder;
            boneShoulderDirection2 = SkeletonType.LeftShoulder;

            boneHandDirection1 = SkeletonType.RightHand;
            boneHandDirection2 = SkeletonType.LeftHand;

            boneForeArmDirection1 = SkeletonType.RightForeArm;
            boneForeArmDirection2 = SkeletonType.LeftForeArm;

            boneArmDirection1 = SkeletonType.RightArm;
            boneArmDirection2 = SkeletonType.LeftArm;

            axisDirection = Vector3.right;
            oppAxisDirection = Vector3.left;

            offsetInHand1 = new Vector3(MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);//杆平面算出来的是拉杆那只手
            offsetInHand2 = new Vector3(-MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_LEADHAND, -MonoSingleton<PeopleMag>.Instance.OFFSET_HAND_THICKNESS, 0);
        }

        operationData1 = hitdata.skeletonsData[(int)boneShoulderDirection1];
        operationData2 = hitdata.skeletonsData[(int)boneShoulderDirection2];
        operationData3 = hitdata.skeletonsData[(int)boneHandDirection1];
        operationData4 = hitdata.skeletonsData[(int)boneHandDirection2];
        operationData5 = hitdata.skeletonsData[(int)boneForeArmDirection1];
        operationData6 = hitdata.skeletonsData[(int)boneForeArmDirection2];
        operationData7 = hitdata.skeletonsData[(int)boneArmDirection1];
        operationData8 = hitdata.skeletonsData[(int)boneArmDirection2];
        operationData9 = hitdata.skeletonsData[(int)SkeletonType.Club];

        #region 变换计算
        operationRotation3 = Quaternion.Euler(operationData3.rotation);
        operationRotation4 = Quaternion.Euler(operationData4.rotation);
        operationRotation9 = Quaternion.Euler(operationData9.rotation);

        #endregion
        
        //当前手的数值
        Vector3 newpositionarm1 = clubPosition - operationRotation3 * offsetInHand1;
        // Hand targets come from clubPosition exactly as in adjustIKSwingData: each hand's rotated
        // offset is subtracted, and side 2 also shifts opposite the club-down axis.
        Vector3 newpositionarm2 = clubPosition - operationRotation4 * offsetInHand2 + operationRotation9 * Vector3.down * MonoSingleton<PeopleMag>.Instance.OFFSET_CLUB_TO_TRAILHAND;

        #region shoulder校正段
        List<SkeletonData> boneList = new List<SkeletonData>();
        boneList.Add(operationData1);
        boneList.Add(operationData7);
        boneList.Add(operationData5);
        boneList.Add(operationData3);

        // Same shoulder, arm, forearm, hand order as above, with the shoulder as the fixed root.
        bool adjustNewRotation = adjustSkeletonData(boneList, newpositionarm1, MonoSingleton<PeopleMag>.Instance.maxTries, MonoSingleton<PeopleMag>.Instance.maxDistance);

        #endregion

        #region arm校正段
        boneList.Clear();
        boneList.Add(operationData2);
        boneList.Add(operationData8);
        boneList.Add(operationData6);
        boneList.Add(operationData4);
        adjustNewRotation = adjustSkeletonData(boneList, newpositionarm2, MonoSingleton<PeopleMag>.Instance.maxTries, MonoSingleton<PeopleMag>.Instance.maxDistance);
        #endregion
    }

    /// <summary>
    /// Iteratively rotates a root-to-end bone chain so its last bone's position reaches endPosition
    /// within maxDistance. Each pass picks one pivot, cycling through indices 0 to Count−2, and
    /// rotates the pivot and every bone after it so the pivot-to-end direction matches the
    /// pivot-to-target direction; the root position never moves. Returns false for a null or
    /// one-bone list and when all maxTries passes were used.
    /// </summary>
    public static bool adjustSkeletonData(List<SkeletonData> boneList, Vector3 endPosition, int maxTries, float maxDistance)
    {
        if (boneList == null || boneList.Count < 2)
        {
            return false;
        }

        Vector3 startPosition, targetPosition, adjustDirection, targetDirection, toTargetDirection;
        Quaternion adjustValue;

        int tries = 0;//注意计算次数
        // adjustBoneIndex is one past the pivot; for a four-bone chain the pivots go 0, 1, 2, 0,
        // 1, and so on.
        int adjustBoneIndex = 1;

        targetPosition = endPosition;//tarPos用于目标位置计算
        targetDirection = boneList[boneList.Count - 1].position;//tarDir用于末端超过目标位置计算

        // Judge if distance is more than maxDistance 计算结束条件
        do
        {
            // Positions are re-read on every pass because each rotation moves the end of the
            // chain.
            startPosition = boneList[adjustBoneIndex - 1].position;//当前骨骼起始点
            targetDirection = boneList[boneList.Count - 1].position;//末端挥杆点
            targetPosition = endPosition;                               //每一次循环都刷新目标点

            // A pass where the end is already within maxDistance changes nothing; the loop
            // condition reuses this pass's pre-rotation distance, so the loop ends on the pass
            // after the end came into range.
            if (Vector3.Distance(targetDirection, targetPosition) > maxDistance)
            {
                //计算实际启动到目标开始方向和方向，及其旋转值
                adjustDirection = (targetDirection - startPosition).normalized;
                toTargetDirection = (targetPosition - startPosition).normalized;
                // FromToRotation gives the smallest rotation turning the pivot-to-end direction
                // onto the pivot-to-target direction; it aligns directions only, so the end can
                // reach the target only when the bone lengths allow it.
                adjustValue = Quaternion.FromToRotation(adjustDirection, toTargetDirection);

                adjustBoneQuatAndPosition(boneList, adjustBoneIndex - 1, Vector3.zero, adjustValue);

                adjustBoneIndex++;
                if (adjustBoneIndex > (boneList.Count - 1))
                {
                    adjustBoneIndex = 1;
                }
            }
            tries++;
        } while (tries < maxTries && Vector3.Distance(targetDirection, targetPosition) > maxDistance);

        // False exactly when the pass count reached maxTries, even if the last pass brought the
        // end into range; with maxTries 0 or less the loop still runs once and the result is true.
        if (tries == maxTries)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 根据 根节点的位置四元数偏差 更新该骨骼节点及子节点的 四元数
    /// </summary>
    /// <param name="boneList"></param>
    /// <param name="adjustBoneIndex"></param>
    /// <param name="adjustPosition"></param>
    /// <param name="adjustQuat"></param>
    public static void adjustBoneQuatAndPosition(List<SkeletonData> boneList, int adjustBoneIndex, Vector3 adjustPosition, Quaternion adjustQuat)
    {
        // Rotates the chain about the pivot's original position: the pivot shifts by
        // adjustPosition and its orientation is pre-multiplied by adjustQuat, a world-space
        // rotation, and each later bone keeps its offset from the pivot rotated by adjustQuat.
        // Example: pivot at the origin, child at (1,0,0), adjustQuat 90° about Y: the child moves
        // to (0,0,−1) and its rotation turns by the same 90°.
        Vector3 initPosition = boneList[adjustBoneIndex].position;
        boneList[adjustBoneIndex].position += adjustPosition;
        boneList[adjustBoneIndex].rotation = QuaternionHelper.Quaternion2Euler(adjustQuat * Quaternion.Euler(boneList[adjustBoneIndex].rotation));

        for (int tempInt = adjustBoneIndex + 1; tempInt < boneList.Count; tempInt++)
        {
            boneList[tempInt].position = boneList[adjustBoneIndex].position + (adjustQuat * (boneList[tempInt].position - initPosition));
            boneList[tempInt].rotation = QuaternionHelper.Quaternion2Euler(adjustQuat * Quaternion.Euler(boneList[tempInt].rotation));
        }
    }

    /// <summary>
    /// 获取指定数据骨骼与指定骨骼之间的相对差值轴 差值四元数
    /// </summary>
    /// <param name="dataList"></param>
    /// <param name="bone1"></param>
    /// <param name="bone1InitDirection"></param>
    /// <param name="bone2"></param>
    /// <param name="bone2InitDirection"></param>
    /// <returns></returns>
    public static Quaternion boneAxisRelativeQuaternion(List<HitData> dataList, SkeletonType bone1, Vector3 bone1InitDirection, SkeletonType bone2, Vector3 bone2InitDirection)
    {
        // Fewer than two frames, or no frame inside the angle window below, yields identity.
        if (dataList == null || dataList.Count < 2)
        {
            return Quaternion.identity;
        }

        Quaternion relativeQuat = new Quaternion();
        Quaternion mediumQuat = new Quaternion();
        List<Vector3> bone1BoneList = new List<Vector3>();

        Vector3 relativeAxis = new Vector3();
        List<float> relativeAngle = new List<float>();
        float relativeRotateAngle = 0;
        Vector3 nowBoneAxisDirection, ProfileBoneAxisDirection;
        Vector3 nonliniarAxis;
        Quaternion nowBoneArmQuat, ProfileBoneArmQuat;
        float nowBoneShoulderArmAngle = 0;//记录变化過程中改軸向於指定軸向的夾角

        int tempInt = 0;
        int count = dataList.Count;
        // For each frame the two bones' axes are their rotations applied to the given rest
        // directions; only frames whose axes are between 20° and 160° apart contribute.
        for (tempInt = 0; tempInt < count; tempInt++)
        {
            ProfileBoneArmQuat = Quaternion.Euler(dataList[tempInt].skeletonsData[(int)bone1].rotation);//当前帧bone1骨骼四元数
            nowBoneArmQuat = Quaternion.Euler(dataList[tempInt].skeletonsData[(int)bone2].rotation);//当前帧该骨骼四元数
            nowBoneAxisDirection = (nowBoneArmQuat * bone2InitDirection).normalized;//当前帧该骨骼轴线

            ProfileBoneAxisDirection = (ProfileBoneArmQuat * bone1InitDirection).normalized;//当前帧该骨骼轴线
            nowBoneShoulderArmAngle = Vector3.Angle(ProfileBoneAxisDirection, nowBoneAxisDirection);

            //clip new interval for calc the arm quaternion
            if (nowBoneShoulderArmAngle >= 20 && nowBoneShoulderArmAngle <= 160)
            {
                nonliniarAxis = Vector3.Cross(nowBoneAxisDirection, ProfileBoneAxisDirection);//计算与初始帧的叉积法线基准
                ProfileBoneArmQuat = Quaternion.Inverse(ProfileBoneArmQuat);
                // Relative rotation of bone2 in bone1's local frame, inverse(q1) × q2, split into
                // angle and axis: angle = 2·acos(w) in radians and axis = (x, y, z)/sin(angle/2).
                // Example: 90° about Y, q = (0, 0.7071, 0, 0.7071), gives angle π/2 and axis (0,
                // 1, 0).
                mediumQuat = ProfileBoneArmQuat * nowBoneArmQuat;//做逆矩阵相乘，得到bone2与bone1的矩阵关系

                /***-------------------根据角度与轴向转四元数的关系编译此段公式-------------------
                 * 公式 mediumQuat.W = Cos(RotationAngleInfoByTheAxis/2)  --逆运算* 2 = 轴向角度
                 * 轴旋转角度值一半的正弦 * 轴值 = 四元数x,y,z的值
                **/
                relativeRotateAngle = Mathf.Acos(mediumQuat.w) * 2.0f;
                relativeAxis = new Vector3(mediumQuat.x / Mathf.Sin(relativeRotateAngle / 2f),
                                           mediumQuat.y / Mathf.Sin(relativeRotateAngle / 2f),
                                           mediumQuat.z / Mathf.Sin(relativeRotateAngle / 2f)).normalized;    //计算轴向                   

                relativeAngle.Add(relativeRotateAngle);
                bone1BoneList.Add(relativeAxis);
            }
        }

        relativeRotateAngle = 0;
        relativeAxis = Vector3.zero;
        // Angles and axes are averaged separately over the contributing frames; the averaged axis
        // is normalized and the radian angle converted to degrees for Quaternion.AngleAxis.
        for (int tempInt1 = 0; tempInt1 < relativeAngle.Count; tempInt1++)
        {
            relativeRotateAngle += relativeAngle[tempInt1];
            relativeAxis += bone1BoneList[tempInt1];
        }
        if (relativeAngle.Count == 0)
        {
            return Quaternion.identity;
        }
        relativeRotateAngle = relativeRotateAngle / relativeAngle.Count;
        relativeAxis = relativeAxis / relativeAngle.Count;

        relativeQuat = Quaternion.AngleAxis(relativeRotateAngle * Mathf.Rad2Deg, relativeAxis.normalized);

        return relativeQuat;
    }
}
