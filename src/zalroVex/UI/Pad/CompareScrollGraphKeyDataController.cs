/*
 * Fills two side-by-side columns of swing key-metric items so that two swings can be compared.
 * UpdatePeople1UI drives the first column and UpdatePeople2UI the second (the fields ending in
 * _1). Each one first calls its clear method (Clear or Clear2). That method picks a threshold
 * dictionary from the swing's club name and writes a threshold to every item in the column. The
 * update method then stores the swing and writes each current value, read at the frames recorded
 * for HitState.Idle, ClubHeightMax and ClubVertical. Pelvis movement values are written only when
 * the swing's modelType is 0; otherwise their item groups are dimmed through
 * voidSetItemInvalidColor.
 */
using UnityEngine;
using System.Collections.Generic;
using zalroVex.Data;
using Client;
using Client.Skin;
using UnityEngine.UI;
namespace zalroVex.UI.Pad
{
    public class CompareScrollGraphKeyDataController : MonoBehaviour
    {
        #region VALUE        

        /// <summary>
        /// Hold the swing last passed to each column, including null. UpdatePeople1UI and
        /// UpdatePeople2UI read modelType from these fields after assigning them, so the assignment
        /// must stay ahead of that check.
        /// </summary>
        public SwingClubData swingClubData1, swingClubData2;
        /// <summary>
        /// One scrollbar is shared by both columns. Clear and Clear2 each set it back to 1 whenever
        /// they receive null data.
        /// </summary>
        [SerializeField]
        private Scrollbar scrollbar;
        /// <summary>
        /// First-column items. Those ending in _A are filled from the Idle frame, _T from the
        /// ClubHeightMax frame and _I from the ClubVertical frame. Each also gets a threshold from
        /// the key of the same stem in the chosen dictionary.
        /// </summary>
        public ScrollGraphKeyItem PelvisRotationItem_A;
        public ScrollGraphKeyItem PelvisRotationItem_T;
        public ScrollGraphKeyItem PelvisRotationItem_I;

        public ScrollGraphKeyItem RibcageRotationItem_A;
        public ScrollGraphKeyItem RibcageRotationItem_T;
        public ScrollGraphKeyItem RibcageRotationItem_I;

        public ScrollGraphKeyItem ForwardTiltItem_A;
        public ScrollGraphKeyItem ForwardTiltItem_T;
        public ScrollGraphKeyItem ForwardTiltItem_I;

        public ScrollGraphKeyItem SideTiltItem_A;
        public ScrollGraphKeyItem SideTiltItem_T;
        public ScrollGraphKeyItem SideTiltItem_I;

        /// <summary>
        /// _T takes the lead wrist set angle at the ClubHeightMax frame. _M takes the smallest
        /// value from that frame through the ClubVertical frame.
        /// </summary>
        public ScrollGraphKeyItem LeadWristAngle_T;
        public ScrollGraphKeyItem LeadWristAngle_M;

        /// <summary>
        /// _T and _M follow the same pattern as the wrist items, using the LeadArmAdduction store.
        /// _TS shows the difference between those two numbers after each is rounded to an integer.
        /// </summary>
        public ScrollGraphKeyItem LeadArmAdduction_T;
        public ScrollGraphKeyItem LeadArmAdduction_M;
        public ScrollGraphKeyItem LeadArmAdduction_TS;

        /// <summary>
        /// Pelvis movement items get values only when the first swing's modelType is 0. Each pair
        /// is read at the ClubHeightMax and ClubVertical frames.
        /// </summary>
        public ScrollGraphKeyItem PelvisSway_T;
        public ScrollGraphKeyItem PelvisSway_I;
        public ScrollGraphKeyItem PelvisThrust_T;
        public ScrollGraphKeyItem PelvisThrust_I;
        public ScrollGraphKeyItem PelvisLift_T;
        public ScrollGraphKeyItem PelvisLift_I;


        /// <summary>
        /// Second-column items, laid out exactly like the first column. UpdatePeople2UI and Clear2
        /// fill them with the same keys, stores and formatting delegates.
        /// </summary>
        public ScrollGraphKeyItem PelvisRotationItem_A_1;
        public ScrollGraphKeyItem PelvisRotationItem_T_1;
        public ScrollGraphKeyItem PelvisRotationItem_I_1;

        public ScrollGraphKeyItem RibcageRotationItem_A_1;
        public ScrollGraphKeyItem RibcageRotationItem_T_1;
        public ScrollGraphKeyItem RibcageRotationItem_I_1;

        public ScrollGraphKeyItem ForwardTiltItem_A_1;
        public ScrollGraphKeyItem ForwardTiltItem_T_1;
        public ScrollGraphKeyItem ForwardTiltItem_I_1;

        public ScrollGraphKeyItem SideTiltItem_A_1;
        public ScrollGraphKeyItem SideTiltItem_T_1;
        public ScrollGraphKeyItem SideTiltItem_I_1;

        public ScrollGraphKeyItem LeadWristAngle_T_1;
        public ScrollGraphKeyItem LeadWristAngle_M_1;

        public ScrollGraphKeyItem LeadArmAdduction_T_1;
        public ScrollGraphKeyItem LeadArmAdduction_M_1;
        public ScrollGraphKeyItem LeadArmAdduction_TS_1;

        public ScrollGraphKeyItem PelvisSway_T_1;
        public ScrollGraphKeyItem PelvisSway_I_1;
        public ScrollGraphKeyItem PelvisThrust_T_1;
        public ScrollGraphKeyItem PelvisThrust_I_1;
        public ScrollGraphKeyItem PelvisLift_T_1;
        public ScrollGraphKeyItem PelvisLift_I_1;

        #endregion
        #region BASIC

        /// <summary>
        /// Intentionally empty. All setup happens when a caller invokes UpdatePeople1UI or
        /// UpdatePeople2UI.
        /// </summary>
        void Awake()
        {
        }




        /// <summary>
        /// Refreshes the first column for one swing. With null it only applies the default
        /// thresholds, resets the scrollbar and un-dims the pelvis movement groups (all through
        /// Clear). No current value is written in that case.
        /// </summary>
        public void UpdatePeople1UI(SwingClubData _swingClubData)
        {
            // Thresholds are chosen from this swing's club and written before any current value.
            // Every item therefore already holds the threshold matching this swing when its value
            // arrives.
            Clear(_swingClubData);
            swingClubData1 = _swingClubData;
            if (_swingClubData != null)
            {
                // Pelvis turn is computed by GraphKeyCalculate for each of the three states. All
                // three items format their text with the same turn formatter.
                PelvisRotationItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.Idle, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);

                PelvisRotationItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);

                PelvisRotationItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);


                // Ribcage turn is read directly from the Spine3TurnAngle counter store. peakData,
                // indexed by the HitState cast to int, gives the frame index into the store. For
                // example, if peakData[(int)HitState.Idle] is 12, the value shown is store[12].
                RibcageRotationItem_A.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.Idle]],
                    GraphCommon.getKeyTurnString);
                RibcageRotationItem_T.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.ClubHeightMax]],
                    GraphCommon.getKeyTurnString);
                RibcageRotationItem_I.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.ClubVertical]],
                    GraphCommon.getKeyTurnString);


                // Forward and side tilt both go through GetSkeletonsTilt at the same three states.
                // They differ only in the KeyCalcuTilt selector and the formatter.
                ForwardTiltItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);
                ForwardTiltItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);
                ForwardTiltItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);

                SideTiltItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);
                SideTiltItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);
                SideTiltItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);


                // Wrist value at the ClubHeightMax frame, indexed into the store the same way as
                // the ribcage values.
                LeadWristAngle_T.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle)[_swingClubData.peakData[(int)HitState.ClubHeightMax]],
                    GraphCommon.getKeyDegreeString);

                // Minimum search over the inclusive frame range from ClubHeightMax to
                // ClubVertical. It starts at float.MaxValue so the first sample always replaces
                // it. For example, values 30, 24, 27 on frames 40 to 42 give 24. If the
                // ClubVertical index is below the ClubHeightMax index the loop never runs and
                // float.MaxValue is passed on. Both indices must lie inside the store.
                float wristTMinValue = float.MaxValue;
                float[] wristStore = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle);
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (wristStore[i] < wristTMinValue)
                        wristTMinValue = wristStore[i];
                }

                LeadWristAngle_M.SetCurrentValue(
                    wristTMinValue,
                    GraphCommon.getKeyDegreeString
                  );

                // Kept in a local because the _TS difference below reuses it.
                float adDownCurrent = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction)[_swingClubData.peakData[(int)HitState.ClubHeightMax]];
                LeadArmAdduction_T.SetCurrentValue(adDownCurrent,
                    GraphCommon.getKeyDegreeString);

                // Same inclusive minimum search as the wrist, applied to the LeadArmAdduction
                // store over the same frame range.
                float[] storeLeadAdd = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction);
                float adTMin = float.MaxValue;
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (adTMin > storeLeadAdd[i])
                        adTMin = storeLeadAdd[i];
                }
                LeadArmAdduction_M.SetCurrentValue(adTMin,
                    GraphCommon.getKeyDegreeString);
                
                // Each operand is rounded before subtracting, so the shown difference matches the
                // two rounded numbers on screen. For example, 35.6 and 20.4 give 36 − 20 = 16
                // rather than 15.2. Mathf.RoundToInt sends exact .5 values to the even integer.
                LeadArmAdduction_TS.SetCurrentValue(Mathf.RoundToInt(adDownCurrent)-Mathf.RoundToInt(adTMin),
                    GraphCommon.getKeyDegreeString);

                #region IF MODEL TYPE 0
                // Reads the field assigned at the top of the method, which here is the same object
                // as _swingClubData.
                if (swingClubData1.modelType == 0)
                {
                    // The trailing arguments are false, true here. The second column passes false,
                    // false, and that is the only difference between the two update methods.
                    PelvisSway_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway),
                        GraphCommon.getKeyMoveStringSway,false, true);
                    PelvisSway_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway),
                        GraphCommon.getKeyMoveStringSway, false, true);


                    PelvisThrust_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust),
                        GraphCommon.getKeyMoveStringThrust,false,true);
                    PelvisThrust_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust),
                        GraphCommon.getKeyMoveStringThrust,false,true);

                    PelvisLift_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift),
                        GraphCommon.getKeyMoveStringLift,false,true);
                    PelvisLift_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift),
                        GraphCommon.getKeyMoveStringLift, false, true);

                    // One item from each of sway, thrust and lift supplies its parent transform.
                    // Every UISkinColor under those three parents is set to full opacity, so any
                    // sibling sharing a parent is affected too.
                    voidSetItemInvalidColor(PelvisSway_T.transform.parent, false);
                    voidSetItemInvalidColor(PelvisThrust_I.transform.parent, false);
                    voidSetItemInvalidColor(PelvisLift_T.transform.parent, false);
                }
                else
                {
                    // For a non-zero modelType no pelvis movement value is written, and the three
                    // groups drop to half opacity instead.
                    voidSetItemInvalidColor(PelvisSway_T.transform.parent, true);
                    voidSetItemInvalidColor(PelvisThrust_I.transform.parent, true);
                    voidSetItemInvalidColor(PelvisLift_T.transform.parent, true);
                }
                #endregion
            }
        }

        /// <summary>
        /// Picks the threshold dictionary for the first column and writes all 23 item thresholds.
        /// With null data it falls back to the driver table, resets the shared scrollbar and
        /// restores full opacity on the pelvis movement groups.
        /// </summary>
        public void Clear(SwingClubData _swingClubData)
        {
            Dictionary<string, Vector2> current;
            if (_swingClubData != null)
            {
                #region DIFF CHANGE
                // Exact, case-sensitive match. "Driver", "3 Wood" and "HyBrid" select the driver
                // table. Any other name, including null, selects the 6-iron table.
                string currentClub = _swingClubData.userInfo.bagInfo.GetCurrentClubNameEn();
                if (currentClub == "Driver" || currentClub == "3 Wood" || currentClub =="HyBrid")
                {
                    current = ScrollGraphKeyDataController.ThresholdKey_Driver;
                    // Logs which branch was taken together with the club name.
                    Debug.Log("1----" + currentClub);
                }
                else
                {
                    current = ScrollGraphKeyDataController.ThresholdKey_6Iron;
                    Debug.Log("2----" + currentClub);
                }

                #endregion
            }
            else
            {
                // Null data means no club is known. The scrollbar returns to 1 and the driver
                // table is used as the default.
                scrollbar.value = 1;
                current = ScrollGraphKeyDataController.ThresholdKey_Driver;
            }
            
            // Every key read here must exist in the chosen dictionary. The Dictionary indexer
            // throws KeyNotFoundException for a missing key and stops the remaining thresholds
            // from being set.
            PelvisRotationItem_A.SetThresholdVec(current["Pelvis_A"],
                GraphCommon.getKeyTurnString);
            PelvisRotationItem_T.SetThresholdVec(current["Pelvis_T"],
                GraphCommon.getKeyTurnString);
            PelvisRotationItem_I.SetThresholdVec(current["Pelvis_I"],
                GraphCommon.getKeyTurnString);

            RibcageRotationItem_A.SetThresholdVec(current["Ribcage_A"],
                GraphCommon.getKeyTurnString);
            RibcageRotationItem_T.SetThresholdVec(current["Ribcage_T"],
                GraphCommon.getKeyTurnString);
            RibcageRotationItem_I.SetThresholdVec(current["Ribcage_I"],
                GraphCommon.getKeyTurnString);

            ForwardTiltItem_A.SetThresholdVec(current["ForwardTilt_A"],
                GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_T.SetThresholdVec(current["ForwardTilt_T"],
                GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_I.SetThresholdVec(current["ForwardTilt_I"],
                GraphCommon.getKeyForwardTiltString);

            SideTiltItem_A.SetThresholdVec(current["SideTilt_A"],
                GraphCommon.getKeySideTiltdString);
            SideTiltItem_T.SetThresholdVec(current["SideTilt_T"],
                GraphCommon.getKeySideTiltdString);
            SideTiltItem_I.SetThresholdVec(current["SideTilt_I"],
                GraphCommon.getKeySideTiltdString);

            LeadWristAngle_T.SetThresholdVec(current["LeadWristAngle_T"],
                GraphCommon.getKeyDegreeString);
            LeadWristAngle_M.SetThresholdVec(current["LeadWristAngle_M"],
                GraphCommon.getKeyDegreeString);

            LeadArmAdduction_T.SetThresholdVec(current["LeadArmAdduction_T"],
                GraphCommon.getKeyDegreeString);
            LeadArmAdduction_M.SetThresholdVec(current["LeadArmAdduction_M"],
                GraphCommon.getKeyDegreeString);
            
            LeadArmAdduction_TS.SetThresholdVec(current["LeadArmAdduction_TS"],
                GraphCommon.getKeyDegreeString);

            // Only Pelvis_Sway_T (with 0) and Pelvis_Lift_T (with 1) pass a third argument to
            // SetThresholdVec. The other movement items use the two-argument call.
            PelvisSway_T.SetThresholdVec(current["Pelvis_Sway_T"],
                GraphCommon.getKeyMoveStringSwayThreshold,0);
            PelvisSway_I.SetThresholdVec(current["Pelvis_Sway_I"],
                GraphCommon.getKeyMoveStringSwayThreshold);

            PelvisThrust_T.SetThresholdVec(current["Pelvis_Thrust_T"],
                GraphCommon.getKeyMoveStringThrustThreshold);
            PelvisThrust_I.SetThresholdVec(current["Pelvis_Thrust_I"],
                GraphCommon.getKeyMoveStringThrustThreshold);

            PelvisLift_T.SetThresholdVec(current["Pelvis_Lift_T"],
                GraphCommon.getKeyMoveStringLiftThreshold,1);
            PelvisLift_I.SetThresholdVec(current["Pelvis_Lift_I"],
                GraphCommon.getKeyMoveStringLiftThreshold);

            // Without data no modelType check runs in UpdatePeople1UI, so the groups are restored
            // to full opacity here. With data, the dimming decision is left to UpdatePeople1UI.
            if (_swingClubData == null)
            {
                voidSetItemInvalidColor(PelvisSway_T.transform.parent, false);
                voidSetItemInvalidColor(PelvisThrust_I.transform.parent, false);
                voidSetItemInvalidColor(PelvisLift_T.transform.parent, false);
            }
        }



        /// <summary>
        /// Same sequence as UpdatePeople1UI, targeting the _1 items and swingClubData2. A null
        /// swing likewise leaves only thresholds and the scrollbar reset.
        /// </summary>
        public void UpdatePeople2UI(SwingClubData _swingClubData)
        {
            // Thresholds for this swing's club are set before values, mirroring the first column.
            Clear2(_swingClubData);
            // Must precede the modelType check below, which reads this field.
            swingClubData2 = _swingClubData;
            if (_swingClubData != null)
            {
                PelvisRotationItem_A_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.Idle, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);

                PelvisRotationItem_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);

                PelvisRotationItem_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis),
                    GraphCommon.getKeyTurnString);


                // Same store lookup as the first column: peakData maps each HitState to a frame
                // index into the Spine3TurnAngle store.
                RibcageRotationItem_A_1.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.Idle]],
                    GraphCommon.getKeyTurnString);
                RibcageRotationItem_T_1.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.ClubHeightMax]],
                    GraphCommon.getKeyTurnString);
                RibcageRotationItem_I_1.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle)[_swingClubData.peakData[(int)HitState.ClubVertical]],
                    GraphCommon.getKeyTurnString);


                ForwardTiltItem_A_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);
                ForwardTiltItem_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);
                ForwardTiltItem_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineForward),
                    GraphCommon.getKeyForwardTiltString);

                SideTiltItem_A_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);
                SideTiltItem_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);
                SideTiltItem_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineSide),
                    GraphCommon.getKeySideTiltdString);


                LeadWristAngle_T_1.SetCurrentValue(_swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle)[_swingClubData.peakData[(int)HitState.ClubHeightMax]],
                    GraphCommon.getKeyDegreeString);

                // Inclusive minimum over the ClubHeightMax to ClubVertical frames, starting from
                // float.MaxValue. An empty range leaves float.MaxValue.
                float wristTMinValue = float.MaxValue;
                float[] wristStore = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle);
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (wristStore[i] < wristTMinValue)
                        wristTMinValue = wristStore[i];
                }

                LeadWristAngle_M_1.SetCurrentValue(
                    wristTMinValue,
                    GraphCommon.getKeyDegreeString
                  );

                float adDownCurrent = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction)[_swingClubData.peakData[(int)HitState.ClubHeightMax]];
                LeadArmAdduction_T_1.SetCurrentValue(adDownCurrent,
                    GraphCommon.getKeyDegreeString);

                float[] storeLeadAdd = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction);
                float adTMin = float.MaxValue;
                // Same minimum search on the LeadArmAdduction store. Its result also feeds the
                // rounded difference below.
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (adTMin > storeLeadAdd[i])
                        adTMin = storeLeadAdd[i];
                }
                LeadArmAdduction_M_1.SetCurrentValue(adTMin,
                    GraphCommon.getKeyDegreeString);
                
                // Rounded integers are subtracted, as in the first column. For example, 40.2 and
                // 31.7 give 40 − 32 = 8.
                LeadArmAdduction_TS_1.SetCurrentValue(Mathf.RoundToInt(adDownCurrent)-Mathf.RoundToInt(adTMin),
                    GraphCommon.getKeyDegreeString);


                #region IF MODEL TYPE 0
                // Uses the second swing's modelType, so each column decides its own pelvis
                // movement state independently.
                if (swingClubData2.modelType == 0)
                {
                    // Same movement calculations as the first column, but with false, false as the
                    // trailing arguments.
                    PelvisSway_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway),
                        GraphCommon.getKeyMoveStringSway, false, false);
                    PelvisSway_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway),
                        GraphCommon.getKeyMoveStringSway, false, false);


                    PelvisThrust_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust),
                        GraphCommon.getKeyMoveStringThrust, false, false);
                    PelvisThrust_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust),
                        GraphCommon.getKeyMoveStringThrust, false, false);

                    PelvisLift_T_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift),
                        GraphCommon.getKeyMoveStringLift, false, false);
                    PelvisLift_I_1.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift),
                        GraphCommon.getKeyMoveStringLift, false, false);

                    voidSetItemInvalidColor(PelvisSway_T_1.transform.parent, false);
                    voidSetItemInvalidColor(PelvisThrust_I_1.transform.parent, false);
                    voidSetItemInvalidColor(PelvisLift_T_1.transform.parent, false);
                }
                else
                {
                    // Half opacity on the three second-column movement groups when modelType is
                    // not 0.
                    voidSetItemInvalidColor(PelvisSway_T_1.transform.parent, true);
                    voidSetItemInvalidColor(PelvisThrust_I_1.transform.parent, true);
                    voidSetItemInvalidColor(PelvisLift_T_1.transform.parent, true);
                }
                #endregion
            }
        }

        /// <summary>
        /// Mirror of Clear for the second column. It also resets the shared scrollbar on null data,
        /// so clearing either column moves the scrollbar.
        /// </summary>
        public void Clear2(SwingClubData _swingClubData)
        {
            Dictionary<string, Vector2> current;
            if (_swingClubData != null)
            {
                #region DIFF CHANGE
                // Same exact name match as Clear. Only the three listed names map to the driver
                // table.
                string currentClub = _swingClubData.userInfo.bagInfo.GetCurrentClubNameEn();
                if (currentClub == "Driver" || currentClub == "3 Wood" || currentClub == "HyBrid")
                {
                    current = ScrollGraphKeyDataController.ThresholdKey_Driver;
                    Debug.Log("1----" + currentClub);
                }
                else
                {
                    current = ScrollGraphKeyDataController.ThresholdKey_6Iron;
                    Debug.Log("2----" + currentClub);
                }

                #endregion
            }
            else
            {
                // Null second swing: default driver table and scrollbar set back to 1.
                scrollbar.value = 1;
                current = ScrollGraphKeyDataController.ThresholdKey_Driver;
            }
            
            // Same keys as Clear, so both columns of one club type share one threshold dictionary.
            PelvisRotationItem_A_1.SetThresholdVec(current["Pelvis_A"],
                GraphCommon.getKeyTurnString);
            PelvisRotationItem_T_1.SetThresholdVec(current["Pelvis_T"],
                GraphCommon.getKeyTurnString);
            PelvisRotationItem_I_1.SetThresholdVec(current["Pelvis_I"],
                GraphCommon.getKeyTurnString);

            RibcageRotationItem_A_1.SetThresholdVec(current["Ribcage_A"],
                GraphCommon.getKeyTurnString);
            RibcageRotationItem_T_1.SetThresholdVec(current["Ribcage_T"],
                GraphCommon.getKeyTurnString);
            RibcageRotationItem_I_1.SetThresholdVec(current["Ribcage_I"],
                GraphCommon.getKeyTurnString);

            ForwardTiltItem_A_1.SetThresholdVec(current["ForwardTilt_A"],
                GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_T_1.SetThresholdVec(current["ForwardTilt_T"],
                GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_I_1.SetThresholdVec(current["ForwardTilt_I"],
                GraphCommon.getKeyForwardTiltString);

            SideTiltItem_A_1.SetThresholdVec(current["SideTilt_A"],
                GraphCommon.getKeySideTiltdString);
            SideTiltItem_T_1.SetThresholdVec(current["SideTilt_T"],
                GraphCommon.getKeySideTiltdString);
            SideTiltItem_I_1.SetThresholdVec(current["SideTilt_I"],
                GraphCommon.getKeySideTiltdString);

            LeadWristAngle_T_1.SetThresholdVec(current["LeadWristAngle_T"],
                GraphCommon.getKeyDegreeString);
            LeadWristAngle_M_1.SetThresholdVec(current["LeadWristAngle_M"],
                GraphCommon.getKeyDegreeString);

            LeadArmAdduction_T_1.SetThresholdVec(current["LeadArmAdduction_T"],
                GraphCommon.getKeyDegreeString);
            LeadArmAdduction_M_1.SetThresholdVec(current["LeadArmAdduction_M"],
                GraphCommon.getKeyDegreeString);

            LeadArmAdduction_TS_1.SetThresholdVec(current["LeadArmAdduction_TS"],
                GraphCommon.getKeyDegreeString);

            // The extra 0 and 1 arguments repeat the first column's calls.
            PelvisSway_T_1.SetThresholdVec(current["Pelvis_Sway_T"],
                GraphCommon.getKeyMoveStringSwayThreshold,0);
            PelvisSway_I_1.SetThresholdVec(current["Pelvis_Sway_I"],
                GraphCommon.getKeyMoveStringSwayThreshold);

            PelvisThrust_T_1.SetThresholdVec(current["Pelvis_Thrust_T"],
                GraphCommon.getKeyMoveStringThrustThreshold);
            PelvisThrust_I_1.SetThresholdVec(current["Pelvis_Thrust_I"],
                GraphCommon.getKeyMoveStringThrustThreshold);

            PelvisLift_T_1.SetThresholdVec(current["Pelvis_Lift_T"],
                GraphCommon.getKeyMoveStringLiftThreshold,1);
            PelvisLift_I_1.SetThresholdVec(current["Pelvis_Lift_I"],
                GraphCommon.getKeyMoveStringLiftThreshold);

            // Restores full opacity when there is no data, because UpdatePeople2UI skips its
            // modelType branch in that case.
            if (_swingClubData == null)
            {
                voidSetItemInvalidColor(PelvisSway_T_1.transform.parent, false);
                voidSetItemInvalidColor(PelvisThrust_I_1.transform.parent, false);
                voidSetItemInvalidColor(PelvisLift_T_1.transform.parent, false);
            }
        }


        #endregion

        #region COMMON
        /// <summary>
        /// Sets alpha to 0.5 when state is true and to 1.0 when false. It applies to every
        /// UISkinColor found on trans and its active descendants, since GetComponentsInChildren
        /// without includeInactive skips inactive objects. trans must not be null.
        /// </summary>
        public void voidSetItemInvalidColor(Transform trans,bool state)
        {
            UISkinColor[] texts = trans.GetComponentsInChildren<UISkinColor>();
            for(int i = 0 ; i < texts.Length;i++)
            {
                texts[i].SetAlpha(state ?  0.5f : 1.0f);
            }
        }
        #endregion
    }
}
