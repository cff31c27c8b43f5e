/*
 * Holds one recorded swing as a time-ordered list of per-frame skeleton samples, together with
 * user and club info, a sync version and a list of key-frame indices (peakData) indexed by
 * HitState, and converts all of it to and from nested dictionaries. The adjustment methods read
 * the ClubVertical index from peakData and rewrite the club rotation of the frames after it by
 * mirroring or extrapolating the motion before it; some variants also move positions through
 * SwingHitDataQueue. AdjustImpactHandData picks one scheme by a config flag and then calls
 * CalculatePeakData. CalculatePeakData recomputes the other key frames, and it can trim leading
 * frames and shift the stored indices. ClubVertical, ClubPlan and ClubHeightMax must already be in
 * peakData before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Com.Torvafen.Lib;
using Com.Torvafen.Utils;
using Client.MiniJson.Extension;
using Client.Utils;

namespace zalroVex.Data
{
    /// <summary>
    /// Every value in peakData is a plain index into hitData, so any step that removes frames must
    /// keep the indices in line. CalculatePeakData does this for the frames it trims, and it
    /// rewrites End and ClubHeightEndMax from hitData.Count on every call.
    /// </summary>
    public class SwingClubData : Json_BasicInfo
    {
        /// <summary>
        /// Degrees per radian: multiplying a radian value by it gives degrees, e.g. π/2 × 57.2958 ≈
        /// 90.
        /// </summary>
        public const float rationOfAngle = 180.0f / (float)System.Math.PI;

        //10.1.5加入 用于数据交换的时候做预检查用。
        public string version = ClientConfig.DataVersion;

        /// <summary>
        /// Serialized as a nested dictionary under "syncVersion". The default constructor creates
        /// an empty one, and Deserialize rebuilds it from the stored dictionary.
        /// </summary>
        public SyncVersion syncVersion;

        /// <summary>
        /// Supplies the grip flag, the current club's lengths and the body size used when trimming
        /// frames. The default constructor leaves it null, so it must be assigned before Serialize
        /// or any adjustment runs.
        /// </summary>
        public UserInfo userInfo;

        /// <summary>
        /// One entry per sampled frame in time order. The adjustment methods read and write the
        /// Club skeleton entry of each frame in place. The default constructor leaves it null.
        /// </summary>
        public List<HitData> hitData;

        //10.1.1加入 用于存储峰值
        public List<int> peakData;

        //10.1.5添加。 决定使用的IMU类型
        public EnumModelType modelType = ClientConfig.modelType;

        /// <summary>
        /// Both constructors build it with a back reference to this object. It is cleared only once
        /// peakData (default constructor) or the loaded fields (dictionary constructor) are in
        /// place.
        /// </summary>
        public HitDataCounterStore dataStore;

        /// <summary>
        /// Creates an empty record: a fresh sync version and one peakData slot per HitState value,
        /// each set to -1. The adjustment methods and CalculatePeakData treat -1 as "no
        /// ClubVertical frame" and return at once. hitData and userInfo stay null here.
        /// </summary>
        public SwingClubData()
        {
            syncVersion = new SyncVersion();
            dataStore = new HitDataCounterStore(this);

            // 每个HitState对应一个峰值位置， 初始为-1。
            peakData = new List<int>();
            // Relies on the HitState values running 0..n-1, so that (int)HitState indexes this
            // list directly.
            for (int i = 0; i < Enum.GetValues(typeof(HitState)).Length; i++)
            {
                peakData.Add(-1);
            }

            dataStore.Clear();
        }

        /// <summary>
        /// Restores a record from a dictionary built by Serialize. If json is null, Deserialize
        /// returns at once; hitData, peakData, userInfo and syncVersion then stay null, while
        /// version and modelType keep their field defaults.
        /// </summary>
        public SwingClubData(Dictionary<string, object> json, int vercode)
        {
            dataStore = new HitDataCounterStore(this);


            // Runs before dataStore.Clear, so the store is cleared only after the fields it can
            // reach through its back reference are loaded.
            Deserialize(json, vercode);

            dataStore.Clear();
        }

        /// <summary>
        /// Writes every persisted field. vercode is stored under "DataVersionCode" and passed
        /// unchanged to each nested Serialize, so the whole tree is written for one version.
        /// userInfo, syncVersion and hitData must be non-null here.
        /// </summary>
        public override Dictionary<string, object> Serialize(int vercode)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();

            json.SetInteger("DataVersionCode", vercode);
            json.Set("version", version);

            json.Set("syncVersion", syncVersion.Serialize(vercode));

            json.Set("userInfo", userInfo.Serialize(vercode));


            // Each frame becomes its own dictionary in list order, so after a round trip the frame
            // indices still match peakData.
            json.Set("hitData", hitData.Select(f => f.Serialize(vercode)).ToList());

            // Stored as the enum's integer value. Deserialize casts it back with no range check.
            json.SetInteger("modelType", (int)modelType);

            // Written as plain integers, -1 entries included, so key frames that were not found
            // keep their marker across a round trip.
            json.SetIntegerList("peakData", peakData);

            return json;
        }

        /// <summary>
        /// Reads the fields back under the same keys Serialize uses. The vercode argument, not the
        /// stored "DataVersionCode", is what reaches the nested constructors.
        /// </summary>
        public override void Deserialize(Dictionary<string, object> json, int vercode)
        {
            if (json == null)
            {
                return;
            }

            version = json.GetString("version");

            // syncVersion and userInfo are rebuilt as new objects from their nested dictionaries,
            // replacing anything set before.
            syncVersion = new SyncVersion(json.Get<Dictionary<string, object>>("syncVersion"), vercode);

            userInfo = new UserInfo(json.Get<Dictionary<string, object>>("userInfo"), vercode);


            // Each list element is cast with as, so an element that is not a string-keyed
            // dictionary reaches the HitData constructor as null.
            hitData = json.Get<List<object>>("hitData").Select(f => new HitData(f as Dictionary<string, object>, vercode)).ToList();

            modelType = (EnumModelType)json.GetInteger("modelType");

            // Replaces the whole list, so its length is whatever was saved, not necessarily one
            // entry per current HitState member.
            peakData = json.GetIntegerList("peakData");


        }

        // 调整击球后的手部数据， 然后重新计算峰值数据。
        public void AdjustImpactHandData()
        {
            // The config flag picks the scheme. AdjustClubByUnifiedDoubleSidedFlip rotates the
            // club and can also drop trailing frames; AdjustClubByClubHeadCurve only rotates the
            // club.
            if (Base.It.ConfigData.useNewAdjustScheme)
            {
                AdjustClubByUnifiedDoubleSidedFlip();
            }
            else
            {
                AdjustClubByClubHeadCurve();
            }

            // Must come after the adjustment: the key-frame searches read the rewritten club
            // rotations, and End and ClubHeightEndMax are reset from the possibly shorter hitData.
            CalculatePeakData();
        }

        // 用陀螺仪角速度重新积分手部旋转， 再由手部旋转得到杆身旋转。
        public void AdjustImpactHandDataByGyro()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];

            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                // Without a ClubVertical frame there is no window to rebuild, so nothing is
                // changed.
                return;
            }

            // 往前取的点位置。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            // The window spans adjustImpactHandDataCount frames on each side of the peak, clamped
            // to [0, Count-1]. Example: peak 8, count 10 and 30 frames give startPos 0 and endPos
            // 18.
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + Base.It.ConfigData.adjustImpactHandDataCount;
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            SkeletonType handType;
            // A true grip flag integrates the left hand, otherwise the right hand. That same
            // hand's rotation later sets the club rotation for every frame.
            if (userInfo.userBaseInfo.grasp_ClubeStyle)
            {
                handType = SkeletonType.LeftHand;
            }
            else
            {
                handType = SkeletonType.RightHand;
            }

            // 起点和终点之间的角速度做线性插值。
            Vector3 startAngleSpeed = hitData[startPos].skeletonsData[(int)handType].angleSpeed;
            Vector3 endAngleSpeed = hitData[endPos].skeletonsData[(int)handType].angleSpeed;
            // This is the per-frame increment of a straight line between the two end rates.
            // Example: startPos 10, endPos 20 and rates (0,0,0) and (10,0,0) give a step of
            // (1,0,0), so frame 15 gets (5,0,0).
            Vector3 angleSpeedStep = (endAngleSpeed - startAngleSpeed) / (endPos - startPos);
            // endPos is left out because the line already equals its value there. Frames inside
            // the window lose their measured rates.
            for (int i = startPos; i < endPos; i++)
            {
                hitData[i].skeletonsData[(int)handType].angleSpeed = startAngleSpeed + angleSpeedStep * (i - startPos);
            }

            // 按960Hz积分角速度， 得到新的手部旋转。
            for (int i = startPos + 1; i < hitData.Count; i++)
            {
                // Integration starts at startPos+1 and runs to the last frame. Each step reads
                // frame i-1, whose rotation the previous iteration already replaced, so every
                // frame after startPos comes from a chain that begins at startPos. Dividing by 960
                // turns a rate into a per-sample increment, and the axes are remapped as (x, -z,
                // y).
                Vector3 gyro = hitData[i - 1].skeletonsData[(int)handType].angleSpeed;
                float gx = gyro.x / 960f;
                float gy = -gyro.z / 960f;
                float gz = gyro.y / 960f;

                Quaternion lastRotation = Quaternion.Euler(hitData[i - 1].skeletonsData[(int)handType].rotation);
                // The previous rotation is moved into the same remapped frame with the sign
                // pattern (-x, z, -y, -w). The Quaternion built from (-nx, -nz, ny, -nw) below
                // maps the result back.
                float qx = -lastRotation.x;
                float qy = lastRotation.z;
                float qz = -lastRotation.y;
                float qw = -lastRotation.w;

                // These four lines compute q + q ⊗ (0, gx, gy, gz), a first-order step of the
                // quaternion along the per-sample rotation. The result is converted to Euler
                // angles without renormalizing.
                float nw = qw - qx * gx - qy * gy - qz * gz;
                float nx = qw * gx + qx + qy * gz - qz * gy;
                float ny = qw * gy - qx * gz + qy + qz * gx;
                float nz = qw * gz + qx * gy - qy * gx + qz;

                hitData[i].skeletonsData[(int)handType].rotation = QuaternionHelper.Quaternion2Euler(new Quaternion(-nx, -nz, ny, -nw));
            }

            // 杆身相对手部的固定旋转。
            Quaternion handToClub = Quaternion.FromToRotation(Vector3.down, Vector3.left);
            // Every frame, including those before startPos, gets a club rotation equal to the hand
            // rotation times a fixed 90° turn that maps down onto left. The club's down axis
            // therefore becomes the hand's left axis.
            for (int i = 0; i < hitData.Count; i++)
            {
                hitData[i].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(Quaternion.Euler(hitData[i].skeletonsData[(int)handType].rotation) * handToClub);
            }
        }

        // 根据杆身方向的二次曲线插值， 调整击球后的杆身方向。
        public void AdjustClubByShaftCurve()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];

            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                return;
            }

            // The fitted curves are sampled every half frame between peakIndex and endPos.
            float InterpolationInterval = 0.5f;

            // 往前取的点位置。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 3 * Base.It.ConfigData.adjustImpactHandDataCount;
            // This scheme reaches three times adjustImpactHandDataCount past the peak but only
            // once that count before it. endPos is clamped to the last frame index.
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // 获得起点和终点的杆身方向， 根据这个去算出一条直线。
            int minXPos = startPos;
            // All three indices start at startPos. If fewer than two frames lie between startPos
            // and the peak, they stay there.
            int minYPos = startPos;
            int minZPos = startPos;
            // The shaft direction is the club rotation applied to Vector3.down. The chord from
            // startPos to the peak is fitted per axis as a line in (frame index, component).
            Vector3 startDirection = Quaternion.Euler(hitData[startPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
            Vector3 endDirection = Quaternion.Euler(hitData[peakIndex].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
            LinearEquation LinearEquationX = new LinearEquation(startPos, startDirection.x, peakIndex, endDirection.x);
            LinearEquation LinearEquationY = new LinearEquation(startPos, startDirection.y, peakIndex, endDirection.y);
            LinearEquation LinearEquationZ = new LinearEquation(startPos, startDirection.z, peakIndex, endDirection.z);

            for (int i = startPos + 1; i < peakIndex; i++)
            {
                // For each axis, the search keeps the frame strictly between startPos and the peak
                // whose sqrDistance from the chord is largest. A candidate replaces the current
                // one only when strictly larger, so ties keep the earlier frame.
                if (LinearEquationX.sqrDistance(minXPos, (Quaternion.Euler(hitData[minXPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x) < LinearEquationX.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x))
                {
                    minXPos = i;
                }
                if (LinearEquationY.sqrDistance(minYPos, (Quaternion.Euler(hitData[minYPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y) < LinearEquationY.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y))
                {
                    minYPos = i;
                }
                if (LinearEquationZ.sqrDistance(minZPos, (Quaternion.Euler(hitData[minZPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z) < LinearEquationZ.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z))
                {
                    minZPos = i;
                }
            }

            // 获取经过3个点的二次方程
            QuadraticEquation QuadraticEquationX = new QuadraticEquation(startPos, startDirection.x, peakIndex, endDirection.x, minXPos, (Quaternion.Euler(hitData[minXPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x);
            // Each axis gets a quadratic through the start frame, the peak and the frame that lies
            // furthest from the chord.
            QuadraticEquation QuadraticEquationY = new QuadraticEquation(startPos, startDirection.y, peakIndex, endDirection.y, minYPos, (Quaternion.Euler(hitData[minYPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y);
            QuadraticEquation QuadraticEquationZ = new QuadraticEquation(startPos, startDirection.z, peakIndex, endDirection.z, minZPos, (Quaternion.Euler(hitData[minZPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z);

            // 大于peakIndex的点用二次曲线进行插值。 并且将这些点全部存起来。
            List<Vector3> hand2MainBoardDirctionList = new List<Vector3>();
            // Sampling every half frame puts two entries in the list per frame. The frame loop
            // below reads the entry at each whole frame, skipping the half-frame entries between
            // them.
            float count = peakIndex + InterpolationInterval;
            while (count < endPos)
            {
                Vector3 tmp;
                tmp = new Vector3();
                // x is point-reflected through the peak, so past the peak it mirrors the fitted
                // curve before the peak. Example: peak 100 and count 101 give 2·f(100) − f(99). y
                // and z simply extend their quadratics past the peak.
                tmp.x = 2 * QuadraticEquationX.GetYValue(peakIndex) - QuadraticEquationX.GetYValue(2 * peakIndex - count);
                tmp.y = QuadraticEquationY.GetYValue(count);
                tmp.z = QuadraticEquationZ.GetYValue(count);
                // Normalized because the three components come from separate fits and need not
                // form a unit direction.
                hand2MainBoardDirctionList.Add(tmp.normalized);
                count += InterpolationInterval;
            }

            Vector3 mainBoardTmpDirection, hand2MainBoardTmpDirection;
            Quaternion quaternion = Quaternion.identity;
            int posEnd = 1;

            // This loop turns frames peakIndex+1 to endPos-1; frame endPos goes to the tail loop.
            // Example: peak 100 and endPos 106 give list entries for 100.5 through 105.5 (11
            // entries), and frames 101 through 105 read entries 1, 3, 5, 7 and 9.
            for (int j = peakIndex + 1; j < endPos; j++)
            {
                mainBoardTmpDirection = Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                hand2MainBoardTmpDirection = hand2MainBoardDirctionList[posEnd];

                // This is the shortest-arc turn from the current shaft direction to the target. It
                // is applied on the left, in world space, so the whole club orientation follows
                // the same turn.
                quaternion = Quaternion.FromToRotation(mainBoardTmpDirection.normalized, hand2MainBoardTmpDirection.normalized);
                hitData[j].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation));

                posEnd += 2;
            }

            // Frames from endPos onward get the last correction, so the tail continues from the
            // last adjusted frame. If no frame was adjusted, the correction is the identity.
            for (int k = endPos; k < hitData.Count; k++)
            {
                hitData[k].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[k].skeletonsData[(int)SkeletonType.Club].rotation));
            }
        }

        // 根据杆头世界坐标的二次曲线插值， 调整击球后的杆身方向。
        public void AdjustClubByClubHeadCurve()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];

            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                return;
            }

            float InterpolationInterval = 0.5f;

            // 往前取的点位置。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            // This scheme reaches twice adjustImpactHandDataCount past the peak, clamped to the
            // last index.
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // The current club's swingLength sets how far along the shaft ClubHeadPosition places
            // the head.
            ClubInfo clubInfo = userInfo.bagInfo.GetCurrentClub();

            // 获得起点和终点的杆头世界坐标， 根据这个去算出一条直线。
            int minXPos = startPos;
            int minYPos = startPos;
            int minZPos = startPos;
            Vector3 startClubHeadPosition = ClubHeadPosition(startPos, clubInfo);
            Vector3 endClubHeadPosition = ClubHeadPosition(peakIndex, clubInfo);
            // This is the same chord and furthest-frame fit as in the shaft scheme, but on club
            // head world positions. The curve therefore follows the head's path rather than the
            // shaft's direction.
            LinearEquation LinearEquationX = new LinearEquation(startPos, startClubHeadPosition.x, peakIndex, endClubHeadPosition.x);
            LinearEquation LinearEquationY = new LinearEquation(startPos, startClubHeadPosition.y, peakIndex, endClubHeadPosition.y);
            LinearEquation LinearEquationZ = new LinearEquation(startPos, startClubHeadPosition.z, peakIndex, endClubHeadPosition.z);

            for (int i = startPos + 1; i < peakIndex; i++)
            {
                if (LinearEquationX.sqrDistance(minXPos, ClubHeadPosition(minXPos, clubInfo).x) < LinearEquationX.sqrDistance(i, ClubHeadPosition(i, clubInfo).x))
                {
                    minXPos = i;
                }
                if (LinearEquationY.sqrDistance(minYPos, ClubHeadPosition(minYPos, clubInfo).y) < LinearEquationY.sqrDistance(i, ClubHeadPosition(i, clubInfo).y))
                {
                    minYPos = i;
                }
                if (LinearEquationZ.sqrDistance(minZPos, ClubHeadPosition(minZPos, clubInfo).z) < LinearEquationZ.sqrDistance(i, ClubHeadPosition(i, clubInfo).z))
                {
                    minZPos = i;
                }
            }

            // 获取经过3个世界坐标的二次方程
            QuadraticEquation QuadraticEquationX = new QuadraticEquation(startPos, startClubHeadPosition.x, peakIndex, endClubHeadPosition.x, minXPos, ClubHeadPosition(minXPos, clubInfo).x);
            QuadraticEquation QuadraticEquationY = new QuadraticEquation(startPos, startClubHeadPosition.y, peakIndex, endClubHeadPosition.y, minYPos, ClubHeadPosition(minYPos, clubInfo).y);
            QuadraticEquation QuadraticEquationZ = new QuadraticEquation(startPos, startClubHeadPosition.z, peakIndex, endClubHeadPosition.z, minZPos, ClubHeadPosition(minZPos, clubInfo).z);

            // 大于peakIndex的点用二次曲线进行插值。 并且将这些点全部存起来。
            List<Vector3> ClubHeadPositionList = new List<Vector3>();
            // 插值
            float count = peakIndex + InterpolationInterval;
            while (count < endPos)
            {
                Vector3 tmp;
                tmp = new Vector3();
                // Head x mirrors the path before the peak through the peak's value, while y and z
                // extend their quadratics. The positions are stored without normalizing.
                tmp.x = 2 * QuadraticEquationX.GetYValue(peakIndex) - QuadraticEquationX.GetYValue(2 * peakIndex - count);
                tmp.y = QuadraticEquationY.GetYValue(count);
                tmp.z = QuadraticEquationZ.GetYValue(count);
                ClubHeadPositionList.Add(tmp);
                count += InterpolationInterval;
            }

            Vector3 mainBoardTmpDirection, hand2MainBoardTmpDirection;
            Quaternion quaternion = Quaternion.identity;
            int posEnd = 1;

            for (int j = peakIndex + 1; j < endPos; j++)
            {
                mainBoardTmpDirection = Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                // The target shaft direction runs from this frame's club sensor position to the
                // interpolated head. The sensor position itself is not moved; only the rotation
                // changes to point the shaft there.
                hand2MainBoardTmpDirection = (ClubHeadPositionList[posEnd] - hitData[j].skeletonsData[(int)SkeletonType.Club].position).normalized;

                quaternion = Quaternion.FromToRotation(mainBoardTmpDirection, hand2MainBoardTmpDirection);
                hitData[j].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation));
                posEnd += 2;
            }

            for (int k = endPos; k < hitData.Count; k++)
            {
                // The tail after endPos gets the last frame's correction, or the identity if the
                // window after the peak was empty.
                hitData[k].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[k].skeletonsData[(int)SkeletonType.Club].rotation));
            }

        }

        // 杆身方向与杆头位置做双面翻转插值， 并按杆头位置调整IK。
        public void AdjustClubAndIKByDoubleSidedFlip()
        {
            // 第0步归0.  统一的ik规划不受位置影响。
            BackToZero();

            // 获得使用的杆头长度。
            ClubInfo clubInfo = userInfo.bagInfo.GetCurrentClub();

            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];
            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                // BackToZero has already rotated every frame before this check. The data therefore
                // stays turned even when there is no ClubVertical frame.
                return;
            }

            // 获得startPos的值。 在左侧插值的范围内。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            // The window spans adjustImpactHandDataCount frames before the peak and twice that
            // after it, clamped to [0, Count-1].
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // 判定X轴翻转的值。
            Vector3 tmpForward;
            // 判定Y轴翻转的值。
            int minYPos = startPos;
            // Over startPos to the peak inclusive, minYPos is the frame whose shaft direction has
            // the lowest y, and minZPos the one with the highest z. Strict comparisons keep the
            // earliest frame on ties. These frames become the mirror centres for y and z.
            float minYValue = float.MaxValue;
            // 判定Z轴翻转的值。
            int minZPos = startPos;
            float minZValue = float.MinValue;
            for (int i = startPos; i <= peakIndex; i++)
            {
                tmpForward = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                if (tmpForward.y < minYValue)
                {
                    minYValue = tmpForward.y;
                    minYPos = i;
                }
                if (tmpForward.z > minZValue)
                {
                    minZValue = tmpForward.z;
                    minZPos = i;
                }
            }

            // 记录当前的帧的朝向值 与杆头的位置
            Vector3[] TransTmpHitDirction = new Vector3[endPos];
            // Both arrays hold frames 0 to endPos-1, so frame endPos itself is handled by the tail
            // loop.
            Vector3[] tmpClubHeadPosition = new Vector3[endPos];

            for (int i = 0; i < endPos; i++)
            {
                TransTmpHitDirction[i] = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                tmpClubHeadPosition[i] = ClubHeadPosition(i, clubInfo);

                // X轴方向翻转赋值。
                if (i > peakIndex)
                {
                    // Past the peak, x is point-reflected through the peak: 2·x[peak] − x[2·peak −
                    // i]. Example: peak 50 and i 53 give 2·x[50] − x[47]. The mirrored index is
                    // below i, so its entry is already filled and normalized.
                    TransTmpHitDirction[i].x = 2 * TransTmpHitDirction[peakIndex].x - TransTmpHitDirction[2 * peakIndex - i].x;
                    // Head x uses the raw ClubHeadPosition of the mirrored frame rather than the
                    // array, so head values mirror the unedited data.
                    tmpClubHeadPosition[i].x = 2 * ClubHeadPosition(peakIndex, clubInfo).x - ClubHeadPosition(2 * peakIndex - i, clubInfo).x;
                }

                //Y轴方向翻转赋值。
                if (i > minYPos)
                {
                    // y is an even reflection about minYPos: y[i] = y[2·minYPos − i]. Example:
                    // minYPos 45 and i 48 take y[42]. Because minYPos ≤ peakIndex, this also
                    // rewrites frames up to the peak, which reach the result only through the
                    // midpoint built from frame peakIndex.
                    TransTmpHitDirction[i].y = TransTmpHitDirction[2 * minYPos - i].y;
                    tmpClubHeadPosition[i].y = ClubHeadPosition(2 * minYPos - i, clubInfo).y;
                }

                //Z轴方向翻转赋值。
                if (i > minZPos)
                {
                    // z mirrors about minZPos in the same way as y.
                    TransTmpHitDirction[i].z = TransTmpHitDirction[2 * minZPos - i].z;
                    tmpClubHeadPosition[i].z = ClubHeadPosition(2 * minZPos - i, clubInfo).z;
                }

                // Only the directions are renormalized after the per-axis edits; head positions
                // keep their mixed coordinates.
                TransTmpHitDirction[i].Normalize();

            }

            List<Vector3> TransBzList = new List<Vector3>();
            List<Vector3> tmpClubBzList = new List<Vector3>();
            for (int i = peakIndex + 1; i < endPos; i++)
            {
                // Two targets per frame: the midpoint with the previous frame, then the frame
                // itself. indexTmp advances by two per frame, so frame peakIndex+1 uses its own
                // entry.
                var tmp = (TransTmpHitDirction[i] + TransTmpHitDirction[i - 1]) / 2f;
                // The midpoint is normalized so that both entries for a frame are unit directions.
                TransBzList.Add(tmp.normalized);
                TransBzList.Add(TransTmpHitDirction[i].normalized);


                // Head targets are paired the same way, so one index reads matching direction and
                // head entries.
                var tmp1 = (tmpClubHeadPosition[i] + tmpClubHeadPosition[i - 1]) / 2f;
                tmpClubBzList.Add(tmp1);
                tmpClubBzList.Add(tmpClubHeadPosition[i]);

            }

            Vector3 mainBoardTmpDirection, hand2MainBoardTmpDirection;
            Quaternion quaternion = Quaternion.identity;
            int indexTmp = 1;

            Vector3 offset = Vector3.zero;
            Vector3 clubPosition;

            for (int i = peakIndex + 1; i < endPos; i++)
            {
                mainBoardTmpDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                hand2MainBoardTmpDirection = TransBzList[indexTmp];

                quaternion = Quaternion.FromToRotation(mainBoardTmpDirection.normalized, hand2MainBoardTmpDirection.normalized);
                hitData[i].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation));

                // The new club sensor position is the target head moved back along the target
                // direction by clubLength inches at 0.0254 m each. Example: clubLength 40 moves it
                // 1.016 m. ClubHeadPosition measures the head with swingLength, while this step
                // uses clubLength.
                clubPosition = (tmpClubBzList[indexTmp] - (hand2MainBoardTmpDirection * clubInfo.clubLength * .0254f));

                // Recomputed for every frame, so after the loop it holds the last adjusted frame's
                // shift, which the tail loop reuses. It is taken before the IK call below.
                offset = clubPosition - hitData[i].skeletonsData[(int)SkeletonType.Club].position;

                // The call receives the frame, the user info and the target club position; the
                // frame's rotation was already replaced above.
                SwingHitDataQueue.adjustIKSwingDataByClubPosition(hitData[i], userInfo, clubPosition);

                indexTmp += 2;
            }

            for (int k = endPos; k < hitData.Count; k++)
            {
                hitData[k].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[k].skeletonsData[(int)SkeletonType.Club].rotation));

                // Each tail frame gets the last rotation correction and is moved by the last
                // offset, so the tail continues from the final adjusted frame.
                SwingHitDataQueue.adjustIKSwingDataByClubPosition(hitData[k], userInfo, hitData[k].skeletonsData[(int)SkeletonType.Club].position + offset);

            }

        }


        // 杆身方向做双面翻转插值。
        public void AdjustClubByDoubleSidedFlip()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];
            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                // Uses the same direction flip as AdjustClubAndIKByDoubleSidedFlip, but without
                // BackToZero, head positions or IK, so only club rotations change.
                return;
            }

            // 获得startPos的值。 在左侧插值的范围内。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // 判定X轴翻转的值。
            Vector3 tmpForward;
            // 判定Y轴翻转的值。
            int minYPos = startPos;
            float minYValue = float.MaxValue;
            // 判定Z轴翻转的值。
            int minZPos = startPos;
            float minZValue = float.MinValue;
            // minYPos is the frame with the lowest shaft y and minZPos the one with the highest
            // shaft z, over startPos to the peak inclusive, with the earliest frame kept on ties.
            for (int i = startPos; i <= peakIndex; i++)
            {
                tmpForward = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                if (tmpForward.y < minYValue)
                {
                    minYValue = tmpForward.y;
                    minYPos = i;
                }
                if (tmpForward.z > minZValue)
                {
                    minZValue = tmpForward.z;
                    minZPos = i;
                }
            }

            // 记录当前的帧的朝向值
            Vector3[] TransTmpHitDirction = new Vector3[endPos];

            for (int i = 0; i < endPos; i++)
            {
                TransTmpHitDirction[i] = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;

                // X轴方向翻转赋值。
                if (i > peakIndex)
                {
                    // x point-reflects through the peak, while y and z even-reflect about minYPos
                    // and minZPos. Each mirrored index is below i, so it has already been
                    // computed.
                    TransTmpHitDirction[i].x = 2 * TransTmpHitDirction[peakIndex].x - TransTmpHitDirction[2 * peakIndex - i].x;
                }

                //Y轴方向翻转赋值。
                if (i > minYPos)
                {
                    TransTmpHitDirction[i].y = TransTmpHitDirction[2 * minYPos - i].y;
                }

                //Z轴方向翻转赋值。
                if (i > minZPos)
                {
                    TransTmpHitDirction[i].z = TransTmpHitDirction[2 * minZPos - i].z;
                }

                TransTmpHitDirction[i].Normalize();

            }

            List<Vector3> TransBzList = new List<Vector3>();

            // Two entries are added per frame: the midpoint with the previous frame, then the
            // frame itself. posEnd starts at 1 and steps by 2, so each frame reads its own entry.
            for (int i = peakIndex + 1; i < endPos; i++)
            {
                var tmp = (TransTmpHitDirction[i] + TransTmpHitDirction[i - 1]) / 2f;
                TransBzList.Add(tmp.normalized);
                TransBzList.Add(TransTmpHitDirction[i].normalized);

            }

            Vector3 mainBoardTmpDirection, hand2MainBoardTmpDirection;
            Quaternion quaternion = Quaternion.identity;
            int posEnd = 1;

            for (int i = peakIndex + 1; i < endPos; i++)
            {
                mainBoardTmpDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                hand2MainBoardTmpDirection = TransBzList[posEnd];

                quaternion = Quaternion.FromToRotation(mainBoardTmpDirection.normalized, hand2MainBoardTmpDirection.normalized);
                hitData[i].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation));

                posEnd += 2;
            }

            // Tail frames from endPos take the last correction, which is the identity if the
            // window after the peak is empty.
            for (int k = endPos; k < hitData.Count; k++)
            {
                hitData[k].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[k].skeletonsData[(int)SkeletonType.Club].rotation));
            }

        }

        // 杆身方向与杆头位置都用二次曲线插值， 由此推算手部位置调整IK， 再调整杆身方向。
        public void AdjustClubAndIKByCurves()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];

            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                return;
            }

            // Shaft directions and head positions are sampled on the same half-frame grid, so the
            // two lists have equal length and matching indices.
            float InterpolationInterval = 0.5f;

            // 往前取的点位置。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            // The window spans adjustImpactHandDataCount frames before the peak and twice that
            // after it.
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // 获得起点和终点的杆身方向， 根据这个去算出一条直线。
            int minXPos = startPos;
            int minYPos = startPos;
            int minZPos = startPos;
            Vector3 startDirection = Quaternion.Euler(hitData[startPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
            Vector3 endDirection = Quaternion.Euler(hitData[peakIndex].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
            LinearEquation LinearEquationX = new LinearEquation(startPos, startDirection.x, peakIndex, endDirection.x);
            LinearEquation LinearEquationY = new LinearEquation(startPos, startDirection.y, peakIndex, endDirection.y);
            LinearEquation LinearEquationZ = new LinearEquation(startPos, startDirection.z, peakIndex, endDirection.z);

            // As in the other curve schemes, each axis keeps the frame furthest from its chord,
            // earliest on ties.
            for (int i = startPos + 1; i < peakIndex; i++)
            {
                if (LinearEquationX.sqrDistance(minXPos, (Quaternion.Euler(hitData[minXPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x) < LinearEquationX.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x))
                {
                    minXPos = i;
                }
                if (LinearEquationY.sqrDistance(minYPos, (Quaternion.Euler(hitData[minYPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y) < LinearEquationY.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y))
                {
                    minYPos = i;
                }
                if (LinearEquationZ.sqrDistance(minZPos, (Quaternion.Euler(hitData[minZPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z) < LinearEquationZ.sqrDistance(i, (Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z))
                {
                    minZPos = i;
                }
            }

            // 获取经过3个点的二次方程
            QuadraticEquation QuadraticEquationX = new QuadraticEquation(startPos, startDirection.x, peakIndex, endDirection.x, minXPos, (Quaternion.Euler(hitData[minXPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).x);
            QuadraticEquation QuadraticEquationY = new QuadraticEquation(startPos, startDirection.y, peakIndex, endDirection.y, minYPos, (Quaternion.Euler(hitData[minYPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).y);
            QuadraticEquation QuadraticEquationZ = new QuadraticEquation(startPos, startDirection.z, peakIndex, endDirection.z, minZPos, (Quaternion.Euler(hitData[minZPos].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down).z);

            // 大于peakIndex的点用二次曲线进行插值。 并且将这些点全部存起来。
            List<Vector3> hand2MainBoardDirctionList = new List<Vector3>();
            float count = peakIndex + InterpolationInterval;
            while (count < endPos)
            {
                Vector3 tmp;
                tmp = new Vector3();
                // x is mirrored through the peak, and y and z are extended. The result is
                // normalized because the components come from separate fits.
                tmp.x = 2 * QuadraticEquationX.GetYValue(peakIndex) - QuadraticEquationX.GetYValue(2 * peakIndex - count);
                tmp.y = QuadraticEquationY.GetYValue(count);
                tmp.z = QuadraticEquationZ.GetYValue(count);
                hand2MainBoardDirctionList.Add(tmp.normalized);
                count += InterpolationInterval;
            }

            // The current club's swingLength is used both to place the measured heads and to step
            // back from the target heads.
            ClubInfo clubInfo = userInfo.bagInfo.GetCurrentClub();

            // 获得起点和终点的杆头世界坐标， 根据这个去算出一条直线。
            int minClubXPos = startPos;
            int minClubYPos = startPos;
            int minClubZPos = startPos;
            Vector3 startClubHeadPosition = ClubHeadPosition(startPos, clubInfo);
            Vector3 endClubHeadPosition = ClubHeadPosition(peakIndex, clubInfo);
            LinearEquation ClubLinearEquationX = new LinearEquation(startPos, startClubHeadPosition.x, peakIndex, endClubHeadPosition.x);
            LinearEquation ClubLinearEquationY = new LinearEquation(startPos, startClubHeadPosition.y, peakIndex, endClubHeadPosition.y);
            LinearEquation ClubLinearEquationZ = new LinearEquation(startPos, startClubHeadPosition.z, peakIndex, endClubHeadPosition.z);

            // A second chord fit, this time on head positions.
            for (int i = startPos + 1; i < peakIndex; i++)
            {
                if (ClubLinearEquationX.sqrDistance(minClubXPos, ClubHeadPosition(minClubXPos, clubInfo).x) < ClubLinearEquationX.sqrDistance(i, ClubHeadPosition(i, clubInfo).x))
                {
                    minClubXPos = i;
                }
                if (ClubLinearEquationY.sqrDistance(minClubYPos, ClubHeadPosition(minClubYPos, clubInfo).y) < ClubLinearEquationY.sqrDistance(i, ClubHeadPosition(i, clubInfo).y))
                {
                    minClubYPos = i;
                }
                if (ClubLinearEquationZ.sqrDistance(minClubZPos, ClubHeadPosition(minClubZPos, clubInfo).z) < ClubLinearEquationZ.sqrDistance(i, ClubHeadPosition(i, clubInfo).z))
                {
                    minClubZPos = i;
                }
            }

            // 获取经过3个世界坐标的二次方程
            QuadraticEquation ClubQuadraticEquationX = new QuadraticEquation(startPos, startClubHeadPosition.x, peakIndex, endClubHeadPosition.x, minClubXPos, ClubHeadPosition(minClubXPos, clubInfo).x);
            QuadraticEquation ClubQuadraticEquationY = new QuadraticEquation(startPos, startClubHeadPosition.y, peakIndex, endClubHeadPosition.y, minClubYPos, ClubHeadPosition(minClubYPos, clubInfo).y);
            QuadraticEquation ClubQuadraticEquationZ = new QuadraticEquation(startPos, startClubHeadPosition.z, peakIndex, endClubHeadPosition.z, minClubZPos, ClubHeadPosition(minClubZPos, clubInfo).z);

            // 杆头位置插值。
            List<Vector3> ClubHeadPositionList = new List<Vector3>();
            float clubCount = peakIndex + InterpolationInterval;
            while (clubCount < endPos)
            {
                Vector3 tmp;
                tmp = new Vector3();
                // Head x is mirrored through the peak's value, while y and z extend their
                // quadratics.
                tmp.x = 2 * ClubQuadraticEquationX.GetYValue(peakIndex) - ClubQuadraticEquationX.GetYValue(2 * peakIndex - clubCount);
                tmp.y = ClubQuadraticEquationY.GetYValue(clubCount);
                tmp.z = ClubQuadraticEquationZ.GetYValue(clubCount);
                ClubHeadPositionList.Add(tmp);
                clubCount += InterpolationInterval;
            }

            // 由杆头位置和杆身方向推算出手部位置。
            List<Vector3> handPositionList = new List<Vector3>();
            for (int i = 0; i < ClubHeadPositionList.Count; i++)
            {
                // The hand target is the head target minus swingLength inches at 0.0254 m each,
                // along the target shaft direction. Example: swingLength 40 puts the hand 1.016 m
                // back up the shaft.
                handPositionList.Add(ClubHeadPositionList[i] - clubInfo.swingLength * .0254f * hand2MainBoardDirctionList[i].normalized);
            }

            Vector3 offset = new Vector3();
            Vector3 mainBoardTmpDirection, hand2MainBoardTmpDirection;
            Quaternion quaternion = Quaternion.identity;
            int posEnd = 1;

            for (int j = peakIndex + 1; j < endPos; j++)
            {
                // The IK is adjusted toward the hand target before the rotation changes. The
                // offset is read after that call, from whatever club position the frame then
                // holds.
                SwingHitDataQueue.adjustIKSwingDataByClubPosition(hitData[j], userInfo, handPositionList[posEnd]);
                offset = handPositionList[posEnd] - hitData[j].skeletonsData[(int)SkeletonType.Club].position;

                mainBoardTmpDirection = Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                hand2MainBoardTmpDirection = hand2MainBoardDirctionList[posEnd];

                // This is the shortest-arc turn from the current shaft direction to the curve's
                // direction, applied on the left.
                quaternion = Quaternion.FromToRotation(mainBoardTmpDirection.normalized, hand2MainBoardTmpDirection.normalized);
                hitData[j].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[j].skeletonsData[(int)SkeletonType.Club].rotation));

                posEnd += 2;
            }

            for (int k = endPos; k < hitData.Count; k++)
            {
                // Tail frames reuse the last offset and rotation correction. If no frame was
                // adjusted, the offset is zero and the correction is the identity.
                SwingHitDataQueue.adjustIKSwingDataByClubPosition(hitData[k], userInfo, hitData[k].skeletonsData[(int)SkeletonType.Club].position + offset);
                hitData[k].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(quaternion * Quaternion.Euler(hitData[k].skeletonsData[(int)SkeletonType.Club].rotation));
            }

        }

        //第五次开始算位置， 针对双面球杆插值  统一了95数据的挥杆路径做插值，采用了双面翻转插值。
        public void AdjustClubByUnifiedDoubleSidedFlip()
        {
            // 获取当前峰值点。
            int peakIndex = peakData[(int)HitState.ClubVertical];
            // 如果没有峰值点， 那么直接退出。
            if (peakIndex == -1)
            {
                return;
            }


            // 获得startPos的值。 在左侧插值的范围内。
            int startPos = peakIndex - Base.It.ConfigData.adjustImpactHandDataCount;
            if (startPos < 0)
            {
                startPos = 0;
            }

            // 往后去的点位置。
            int endPos = peakIndex + 2 * Base.It.ConfigData.adjustImpactHandDataCount;
            // The window spans adjustImpactHandDataCount frames before the peak and twice that
            // after it. Frames after endPos are also rotated here and may then be deleted.
            if (endPos >= hitData.Count - 1)
            {
                endPos = hitData.Count - 1;
            }

            // The average normal of the shaft's swept path between startPos and the peak; each
            // later frame is compared against it below.
            Vector3 XudingdirectionWood = GetAverageNormalDirection(startPos, peakIndex);
            Vector3 currentdirectionHand;
            Vector3 currentdirectionWoodB2 = Vector3.forward;
            Vector3 currentdirectionWoodT2 = Vector3.right;
            Vector3 currentdirectionCrossHand = Vector3.down;

            Quaternion quaternion = Quaternion.identity;

            Vector3 currentdirectionWoodT = Vector3.down;
            // Filled with the shaft direction of every frame before any rotation changes, so all
            // angles below are measured on the original data.
            Vector3SmoothArray vectorArray = new Vector3SmoothArray();

            for (int i = 0; i < hitData.Count; i++)
            {
                currentdirectionHand = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                vectorArray.append(currentdirectionHand);

            }

            float angle2 = 0;
            System.Collections.Generic.List<Quaternion> quaternionList = new System.Collections.Generic.List<Quaternion>();
            Vector3 XudingdirectionWoodT = Vector3.down;
            for (int i = peakIndex + 1; i <= endPos; i++)
            {
                // The loop covers peakIndex+1 to endPos inclusive. B2 is the normal of the two
                // directions reached by walking back and forward until they differ by more than
                // 5°. T2 = shaft × B2, and CrossHand = reference normal × T2.
                currentdirectionHand = vectorArray.Medium(i);
                currentdirectionWoodT = GetAimAngleDirection(5f, false, i, vectorArray);
                XudingdirectionWoodT = GetAimAngleDirection(5f, true, i, vectorArray);

                currentdirectionWoodB2 = Vector3.Cross(XudingdirectionWoodT, currentdirectionWoodT).normalized;
                currentdirectionWoodT2 = Vector3.Cross(currentdirectionHand, currentdirectionWoodB2).normalized;
                currentdirectionCrossHand = Vector3.Cross(XudingdirectionWood, currentdirectionWoodT2).normalized;

                // angle2 is the angle from the shaft to CrossHand, made negative when the shaft is
                // more than 90° from the reference normal. The frame's correction is a rotation of
                // angle2 about T2.
                angle2 = Vector3.Angle(currentdirectionHand, currentdirectionCrossHand);
                angle2 = 
                    Vector3.Angle(currentdirectionHand, XudingdirectionWood) > 90 ? -angle2 : angle2;

                quaternion = Quaternion.AngleAxis(angle2, currentdirectionWoodT2.normalized);
                quaternionList.Add(quaternion);


            }

            var tt = new DampingEquation(hitData.Count - 1, Base.It.ConfigData.adjustAngleCurvature);
            // Scales the damping curve so it meets the last in-window angle: tt1 = angle2 /
            // value(endPos). Example: a last angle2 of 6° and value(endPos) of 2 give tt1 = 3, so
            // a frame where the curve reads 1 is turned 3°. If the window loop never ran, angle2
            // is 0 and every tail angle is 0.
            var tt1 = angle2 / tt.GetValue(endPos);
            for (int i = endPos + 1; i < hitData.Count; i++)
            {
                angle2 = tt.GetValue(i) * tt1;

                currentdirectionHand = vectorArray.Medium(i);
                currentdirectionWoodT = GetAimAngleDirection(5f, false, i, vectorArray);
                XudingdirectionWoodT = GetAimAngleDirection(5f, true, i, vectorArray);
                currentdirectionWoodB2 = Vector3.Cross(XudingdirectionWoodT, currentdirectionWoodT).normalized;

                // The axis is shaft × B2, the same construction as T2 inside the window.
                var tt2 = Vector3.Cross(currentdirectionHand.normalized, currentdirectionWoodB2.normalized);
                quaternion = Quaternion.AngleAxis(angle2, tt2.normalized);
                quaternionList.Add(quaternion);
            }

            // quaternionList holds one entry per frame from peakIndex+1 to the last frame, (endPos
            // − peakIndex) + (Count − 1 − endPos) entries in all. That is exactly the number of
            // frames this loop walks.
            int index = 0;
            for (int i = peakIndex + 1; i < hitData.Count; i++)
            {
                // The inverse is applied on the left, so each frame is turned by −angle2 about its
                // axis in world space.
                hitData[i].skeletonsData[(int)SkeletonType.Club].rotation = QuaternionHelper.Quaternion2Euler(Quaternion.Inverse(quaternionList[index]) * Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation));
                index++;
            }

            // Trims trailing frames after endPos. peakData's End and ClubHeightEndMax are out of
            // date until CalculatePeakData runs.
            DeleteHitData(endPos);
        }

        // 获得startIndex 到 endIndex的 挥杆数据的法向量平均值
        public Vector3 GetAverageNormalDirection(int startIndex, int endIndex)
        {

            Vector3 normalDirection = Vector3.forward;

            // 记录挥杆数据的杆头方向

            Vector3 clubDirection = Vector3.zero;
            Vector3 lastClubDirection = Vector3.zero;
            List<Vector3> clubNormalDirectionList = new List<Vector3>();

            // Takes the pairs (i-1, i) for i from startIndex+1 to endIndex-1, so frame endIndex is
            // never read. Example: startIndex 10 and endIndex 13 give the pairs (10,11) and
            // (11,12).
            for (int i = startIndex + 1; i < endIndex; i++)
            {
                clubDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                lastClubDirection = Quaternion.Euler(hitData[i - 1].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                // The operand order fixes the normal's sign. Each pair adds a unit vector, or a
                // zero vector when the two directions are parallel, so every pair counts equally
                // in the mean.
                normalDirection = Vector3.Cross(clubDirection, lastClubDirection).normalized;
                clubNormalDirectionList.Add(normalDirection);
            }
            // 求出平均值

            Vector3 NA = AverageDirection(clubNormalDirectionList);
            // Renormalized because a mean of unit vectors is shorter than 1. If no pairs were
            // taken, the mean's components are 0/0, which is NaN.
            NA = NA.normalized;
            return NA;
        }

        // 从末尾到endPos 删除和肩膀平面相交的数据
        private void DeleteHitData(int endPos)
        {
            // Walks back from the last frame to endPos+1 and stops at the first frame that passes
            // its clearance test, so only a run of frames at the tail is examined. Removing frame
            // i while moving down leaves the lower indices valid.
            for (int i = hitData.Count - 1; i > endPos; i--)
            {
                // 肩部位置
                var shoulderPos = hitData[i].skeletonsData[15].position;
                // 肩部平面
                var shoulderDirection = Quaternion.Euler(hitData[i].skeletonsData[15].rotation) * Vector3.up;

                // A plane through the shoulder joint, skeleton entry 15, with that joint's up axis
                // as its normal. It is used only to project points below.
                var shoulderPlane = new PlaneEquation(shoulderPos.x, shoulderPos.y, shoulderPos.z, shoulderDirection);

                // 手部传感器位置
                var handPos = hitData[i].skeletonsData[(int)SkeletonType.Club].position;
                // 杆头位置
                var clubHeadPos = ClubHeadPosition(i, userInfo.bagInfo.GetCurrentClub());
                // 杆身长的朝向。
                var clubBodyDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;


                // 肩部到手部长度
                var l1 = Vector3.Distance(shoulderPos, handPos);
                // 肩部到杆头长度
                var l2 = Vector3.Distance(shoulderPos, clubHeadPos);

                Vector3 v1 = handPos - shoulderPos;
                Vector3 v2 = clubHeadPos - shoulderPos;

                // v1v2Angle is the angle at the shoulder between hand and head. It is computed
                // once and reused after projection.
                float v1v2Angle = Vector3.Angle(v1.normalized, v2.normalized);
                // With shaft direction d, both angles ≤ 90° means (shoulder − hand)·d ≥ 0 and
                // (head − shoulder)·d ≥ 0. In other words, the shoulder's foot on the shaft line
                // lies between hand and head.
                float v1shoulderAngle = Vector3.Angle(v1.normalized, -clubBodyDirection.normalized);
                float v2shoulderAngle = Vector3.Angle(v2.normalized, clubBodyDirection.normalized);

                // 肩部长度
                var shoulderWidth = userInfo.bodyInfo.head * 0.01f;
                // 间隔距离
                var spaceRatio = 0.8f;
                // In that case l1·l2·sin(v1v2Angle) is twice the area of the shoulder–hand–head
                // triangle, and dividing by clubLength in metres gives the shoulder's distance to
                // the shaft. Example: l1 0.5, l2 1.2 and 30° give 0.3, and clubLength 40 (1.016 m)
                // gives about 0.295. That distance is compared with bodyInfo.head × 0.01.
                float ClubLength = userInfo.bagInfo.GetCurrentClub().clubLength * .0254f;

                // 点没有碰到肩平面
                if (v1shoulderAngle <= 90 && v2shoulderAngle <= 90)
                {
                    // 如果在平面上方，肩部到杆身的距离
                    if (l1 * l2 * Mathf.Sin(Mathf.Deg2Rad * v1v2Angle) / ClubLength < shoulderWidth)
                    {
                        // 投影到平面上
                        handPos = shoulderPlane.Projection(handPos);
                        // A frame closer than the width is projected onto the shoulder plane and
                        // retested against 80% of the width. It is removed only if it also fails
                        // this tighter test; otherwise it stays and the scan continues.
                        clubHeadPos = shoulderPlane.Projection(clubHeadPos);

                        l1 = Vector3.Distance(shoulderPos, handPos);
                        l2 = Vector3.Distance(shoulderPos, clubHeadPos);


                        if (l1 * l2 * Mathf.Sin(Mathf.Deg2Rad * v1v2Angle) / ClubLength < shoulderWidth * spaceRatio)
                        {
                            hitData.Remove(hitData[i]);
                        }
                    }
                    // 部分提还在后面，手部已经到了前面。
                    else
                    {
                        // The first frame whose shaft clears the shoulder ends the scan, and the
                        // earlier frames are kept unexamined.
                        break;
                    }

                }
                // 点碰到肩平面
                else if (v1shoulderAngle > 90 || v2shoulderAngle > 90)
                {
                    // Here the shoulder projects outside the shaft segment, so the hand and head
                    // distances themselves are checked. They are tested first against the width,
                    // then, after projection, against 80% of it.
                    if (l1 < shoulderWidth || l2 < shoulderWidth)
                    {
                        //投影到平面上
                        handPos = shoulderPlane.Projection(handPos);
                        clubHeadPos = shoulderPlane.Projection(clubHeadPos);

                        l1 = Vector3.Distance(shoulderPos, handPos);
                        l2 = Vector3.Distance(shoulderPos, clubHeadPos);

                        if (l1 < shoulderWidth * spaceRatio || l2 < shoulderWidth * spaceRatio)
                        {
                            hitData.Remove(hitData[i]);
                        }
                    }
                    else
                    {
                        // A frame with both points beyond the width stops the scan, as in the
                        // branch above.
                        break;
                    }

                }
            }
        }

        // 求矢量平均值
        private Vector3 AverageDirection(List<Vector3> DirectionList)
        {
            float x = 0.0f, y = 0.0f, z = 0.0f;
            for (int i = 0; i < DirectionList.Count; i++)
            {
                x += DirectionList[i].x;
                y += DirectionList[i].y;
                z += DirectionList[i].z;
            }
            // Takes the component-wise mean, e.g. (1,0,0) and (0,1,0) give (0.5,0.5,0). An empty
            // list divides by zero and yields NaN components.
            return new Vector3(x / DirectionList.Count, y / DirectionList.Count, z / DirectionList.Count);
        }

        // 获得启动地方向左右aimAngle的杆身方向
        public Vector3 GetAimAngleDirection(float aimAngle, bool isForward, int startIndex)
        {
            // The reference is the shaft direction at startIndex. The walk starts there too, where
            // the angle is 0.
            var hitClubHeadDirection = Quaternion.Euler(hitData[startIndex].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
            Vector3 GetDirection = Vector3.zero;
            float CalAngle = 0.0f;
            // Forward walks to later frames and backward to earlier ones, returning the first
            // frame whose shaft is more than aimAngle from the reference. If none qualifies, it
            // returns the direction of the last frame visited, either the last frame or frame 0.
            // Example: angles of 0°, 2°, 4° and 6° at frames 10–13 with aimAngle 5 return frame
            // 13's direction.
            if (isForward)
            {
                for (int i = startIndex; i < hitData.Count; i++)
                {
                    GetDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                    CalAngle = Vector3.Angle(hitClubHeadDirection, GetDirection);
                    if (CalAngle > aimAngle)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = startIndex; i >= 0 && i < hitData.Count; i--)
                {
                    GetDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                    CalAngle = Vector3.Angle(hitClubHeadDirection, GetDirection);
                    if (CalAngle > aimAngle)
                    {
                        break;
                    }
                }
            }
            return GetDirection.normalized;
        }

        // 获得启动地方向左右aimAngle的杆身方向
        public Vector3 GetAimAngleDirection(float aimAngle, bool isForward, int startIndex, Vector3SmoothArray smoothArray)
        {
            // Runs the same search as the overload above, but every direction, the reference
            // included, comes from smoothArray.Medium. The loop bound still uses hitData.Count, so
            // smoothArray needs one entry per frame.
            var hitClubHeadDirection = smoothArray.Medium(startIndex);

            Vector3 GetDirection = Vector3.zero;
            float tmpAngle = 0.0f;
            if (isForward)
            {
                for (int i = startIndex; i < hitData.Count; i++)
                {
                    GetDirection = smoothArray.Medium(i);
                    tmpAngle = Vector3.Angle(hitClubHeadDirection, GetDirection);
                    if (tmpAngle > aimAngle)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = startIndex; i >= 0 && i < hitData.Count; i--)
                {
                    GetDirection = smoothArray.Medium(i);
                    tmpAngle = Vector3.Angle(hitClubHeadDirection, GetDirection);
                    if (tmpAngle > aimAngle)
                    {
                        break;
                    }
                }
            }
            return GetDirection.normalized;
        }

        /// <summary>
        /// Turns every frame about the vertical so that, in frame 0, the horizontal direction from
        /// skeleton entry 6 to entry 3 points along +x. Positions, rotations, velocities,
        /// accelerations, angular rates and the mass centre all get the same rotation about the
        /// world origin, so relative geometry is kept.
        /// </summary>
        public void BackToZero()
        {
            Vector3 hitDirection = hitData[0].skeletonsData[3].position - hitData[0].skeletonsData[6].position;
            // y is dropped before normalizing so the turn is purely about the vertical axis.
            // Example: (0, 0.3, 1) becomes (0,0,1), and rot is then a 90° turn about y taking +z
            // to +x.
            hitDirection = new Vector3(hitDirection.x, 0, hitDirection.z).normalized;
            Quaternion rot = Quaternion.FromToRotation(hitDirection, Vector3.right);
            for (int i = 0; i < hitData.Count; i++)
            {
                for (int j = 0; j < hitData[i].skeletonsData.Length; j++)
                {

                    hitData[i].skeletonsData[j].position = rot * hitData[i].skeletonsData[j].position;
                    // Rotations are multiplied on the left, so each joint's orientation turns with
                    // the world.
                    hitData[i].skeletonsData[j].rotation = QuaternionHelper.Quaternion2Euler(rot * Quaternion.Euler(hitData[i].skeletonsData[j].rotation));
                    hitData[i].skeletonsData[j].speed = rot * hitData[i].skeletonsData[j].speed;
                    hitData[i].skeletonsData[j].accSpeed = rot * hitData[i].skeletonsData[j].accSpeed;
                    hitData[i].skeletonsData[j].angleSpeed = rot * hitData[i].skeletonsData[j].angleSpeed;
                }
                hitData[i].massCenter = rot * hitData[i].massCenter;
            }

        }

        // 获得杆头的世界坐标
        private Vector3 ClubHeadPosition(int index, ClubInfo clubInfo)
        {
            // Returns the club sensor position plus swingLength inches, at 0.0254 m each, along
            // the shaft's down axis. Example: swingLength 40 puts the head 1.016 m from the
            // sensor.
            return hitData[index].skeletonsData[(int)SkeletonType.Club].position + Quaternion.Euler(hitData[index].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down * (clubInfo.swingLength * .0254f);
        }

        // 计算峰值数据
        public void CalculatePeakData()
        {
            //判定是不是鸳鸯手
            bool isYangYangShou = userInfo.userBaseInfo.grasp_ClubeStyle;

            // ClubPlan and ClubHeightMax must already be set, because only ClubVertical is checked
            // for -1.
            int hitPeakIndex = peakData[(int)HitState.ClubPlan];

            int BackPeakIndex = peakData[(int)HitState.ClubHeightMax];

            int impactHandsDataPeakData = peakData[(int)HitState.ClubVertical];

            if (impactHandsDataPeakData == -1)
            {
                return;
            }

            HitData data = new HitData();
            Vector3 horizontalZDirction = Vector3.zero;
            SkeletonType clubDistinction = SkeletonType.Club;
            Vector3 initialDirection = Vector3.zero;
            // The search angle restarts at 180°, the largest value Vector3.Angle returns, so the
            // first frame in range wins unless its angle is exactly 180°.
            float stepAngle = 180.0f;
            float angle = 0.0f;
            Vector3 cacleDirection = Vector3.zero;

            int Peakindex = 0;

            // End and ClubHeightEndMax are reset to the last two frame indices on every call, so
            // they follow any frames deleted earlier.
            peakData[(int)HitState.ClubHeightEndMax] = hitData.Count - 2;
            peakData[(int)HitState.End] = hitData.Count - 1;

            // 开始准备
            if (Base.It.ConfigData.SwingHitDataQueue_CleanData_Type == 1)
            {
                // 查找角速度低于阈值的点
                for (int i = hitPeakIndex; i >= 0; i--)
                {
                    // Mode 1 walks back from ClubPlan, and Idle becomes the first frame whose club
                    // angular speed falls below startAngleSpeedThreshold converted from degrees to
                    // radians. If no frame does, Idle keeps its previous value.
                    data = hitData[i];
                    if (isYangYangShou)
                    {
                        if (data.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < Base.It.ConfigData.startAngleSpeedThreshold * Mathf.Deg2Rad)
                        {
                            peakData[(int)HitState.Idle] = i;
                            break;
                        }
                    }
                    else
                    {
                        if (data.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < Base.It.ConfigData.startAngleSpeedThreshold * Mathf.Deg2Rad)
                        {
                            peakData[(int)HitState.Idle] = i;
                            break;
                        }
                    }
                }
            }
            else if (Base.It.ConfigData.SwingHitDataQueue_CleanData_Type == 2)
            {
                // 查找角速度最小的点
                HitData minAngleSpeedData = hitData[hitPeakIndex];
                // Mode 2 sets Idle to the frame at or before ClubPlan with the lowest club angular
                // speed. Only a strictly slower frame replaces the current minimum, so on ties the
                // later frame wins. If no frame is slower than ClubPlan's, Idle is left unchanged.
                for (int i = hitPeakIndex; i >= 0; i--)
                {
                    data = hitData[i];
                    if (data.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < minAngleSpeedData.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude)
                    {
                        peakData[(int)HitState.Idle] = i;
                        minAngleSpeedData = data;
                    }
                }
            }
            else
            {
                // 查找最大角度最近拐点
                HitData maxData = hitData[hitPeakIndex];
                data = hitData[hitPeakIndex];
                // The default mode walks back from ClubPlan-1 with Idle tracking the frame whose
                // shaft is at the largest angle from ClubPlan's shaft. The walk stops once the
                // angle has dropped CleanData_AngleGate below that maximum.
                Vector3 direction = Quaternion.Euler(hitData[hitPeakIndex].skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down;
                float dis = 0f;
                float maxDis = 0f;
                for (int i = hitPeakIndex - 1; i >= 0; i--)
                {
                    data = hitData[i];
                    dis = Vector3.Angle(direction, Quaternion.Euler(data.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down);
                    if (dis > maxDis)
                    {
                        peakData[(int)HitState.Idle] = i;
                        maxDis = dis;
                    }
                    else if (maxDis - dis >= Base.It.ConfigData.SwingHitDataQueue_CleanData_AngleGate)
                    {
                        break;
                    }
                }
                int startIndex = peakData[(int)HitState.Idle];
                // From that frame forward, Idle moves to the first frame whose angle has fallen
                // CleanData_ReturnAngle below the maximum, or whose club angular speed reaches the
                // threshold; if none qualifies before ClubPlan, Idle becomes ClubPlan. Example:
                // ClubPlan 200, angles of 10°, 20°, 30° and 25° at frames 199–196, and a gate of 5
                // stop the back walk at 196 with the maximum at 197. With ReturnAngle 8 and slow
                // frames, the forward walk then picks 198.
                for (; startIndex < hitPeakIndex; startIndex++)
                {
                    data = hitData[startIndex];
                    dis = Vector3.Angle(direction, Quaternion.Euler(data.skeletonsData[(int)SkeletonType.Club].rotation) * Vector3.down);
                    if (maxDis - dis >= Base.It.ConfigData.SwingHitDataQueue_CleanData_ReturnAngle || data.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude >= Base.It.ConfigData.startAngleSpeedThreshold * Mathf.Deg2Rad)
                    {
                        peakData[(int)HitState.Idle] = startIndex;
                        break;
                    }
                }
                if (startIndex == hitPeakIndex)
                {
                    peakData[(int)HitState.Idle] = startIndex;
                }
            }

            // 在发力点前查找手腕旋转量最大的点
            for (int i = BackPeakIndex; i > hitPeakIndex; i--)
            {
                // Walks back from ClubHeightMax to just after ClubPlan, looking at the grip-side
                // forearm's axis with its z dropped. It keeps the frame where that axis is at the
                // smallest angle to the horizontal reference, the latest frame on ties. 0 is
                // stored if the range is empty.
                horizontalZDirction = isYangYangShou ? Vector3.right : Vector3.left;
                clubDistinction = isYangYangShou ? SkeletonType.LeftForeArm : SkeletonType.RightForeArm;
                initialDirection = isYangYangShou ? Vector3.left : Vector3.right;
                cacleDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)clubDistinction].rotation) * initialDirection;
                angle = Vector3.Angle(horizontalZDirction, new Vector3(cacleDirection.x, cacleDirection.y, 0));
                if (angle < stepAngle)
                {
                    stepAngle = angle;
                    Peakindex = i;
                }
            }
            peakData[(int)HitState.LForeArmPlan] = Peakindex;

            stepAngle = 180.0f;
            angle = 0.0f;
            Peakindex = 0;

            // 在发力点后查找大小臂夹角最小的点
            for (int i = BackPeakIndex; i < impactHandsDataPeakData; i++)
            {
                // Searches from ClubHeightMax up to ClubVertical-1 with the same forearm and axes,
                // keeping the smallest angle and the earliest frame on ties.
                horizontalZDirction = isYangYangShou ? Vector3.right : Vector3.left;
                clubDistinction = isYangYangShou ? SkeletonType.LeftForeArm : SkeletonType.RightForeArm;
                initialDirection = isYangYangShou ? Vector3.left : Vector3.right;
                cacleDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)clubDistinction].rotation) * initialDirection;
                angle = Vector3.Angle(horizontalZDirction, new Vector3(cacleDirection.x, cacleDirection.y, 0));
                if (angle < stepAngle)
                {
                    stepAngle = angle;
                    Peakindex = i;
                }
            }
            peakData[(int)HitState.LForeArmPlanBack] = Peakindex;

            stepAngle = 180.0f;
            angle = 0.0f;
            Peakindex = 0;

            // 在发力点后查找杆身旋转量最小的点
            for (int i = impactHandsDataPeakData; i < peakData[(int)HitState.End]; i++)
            {
                // Searches from ClubVertical to End-1, projecting the shaft's down axis onto x–y
                // and measuring it against left or right depending on the grip flag. It keeps the
                // smallest angle, earliest on ties.
                horizontalZDirction = isYangYangShou ? Vector3.left : Vector3.right;
                clubDistinction = SkeletonType.Club;
                initialDirection = Vector3.down;
                cacleDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)clubDistinction].rotation) * initialDirection;
                angle = Vector3.Angle(horizontalZDirction, new Vector3(cacleDirection.x, cacleDirection.y, 0));
                if (angle < stepAngle)
                {
                    stepAngle = angle;
                    Peakindex = i;
                }
            }
            peakData[(int)HitState.ClubPlanOver] = Peakindex;

            stepAngle = 180.0f;
            angle = 0.0f;
            Peakindex = 0;

            // 在发力点后查找手底臂夹角最大的点
            for (int i = impactHandsDataPeakData; i < peakData[(int)HitState.End]; i++)
            {
                // Runs the same search on the other forearm, with the reference and the local axis
                // swapped.
                horizontalZDirction = isYangYangShou ? Vector3.left : Vector3.right;
                clubDistinction = isYangYangShou ? SkeletonType.RightForeArm : SkeletonType.LeftForeArm;
                initialDirection = isYangYangShou ? Vector3.right : Vector3.left;
                cacleDirection = Quaternion.Euler(hitData[i].skeletonsData[(int)clubDistinction].rotation) * initialDirection;
                angle = Vector3.Angle(horizontalZDirction, new Vector3(cacleDirection.x, cacleDirection.y, 0));
                if (angle < stepAngle)
                {
                    stepAngle = angle;
                    Peakindex = i;
                }
            }
            peakData[(int)HitState.RForeArmPlan] = Peakindex;

            // 剔除开始点之前的数据
            if (Base.It.ConfigData.SwingClubData_EnableCleanPreposition && peakData[(int)HitState.Idle] > 0)
            {
                // With the option on and Idle past frame 0, the frames before Idle are removed and
                // peakData entries 0–10 are shifted down by Idle, so Idle becomes 0. Example: Idle
                // 30 turns a ClubVertical of 250 into 220 and a -1 entry into -31.
                int index = peakData[(int)HitState.Idle];
                // 从开始处剔除数据
                hitData.RemoveRange(0, index);
                // 从各时间点减去偏移值
                for (int i = 0; i <= 10; i++)
                {
                    // Only the first eleven entries are shifted, so peakData needs at least eleven
                    // entries here.
                    peakData[i] = peakData[i] - index;
                }
            }

        }
    }
}
