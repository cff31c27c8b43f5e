/*
 * Fills a panel of ScrollGraphKeyItem rows with reference ranges and measured swing values. Awake
 * loads two shared static tables of Vector2 ranges keyed by strings. One table serves the Driver,
 * 3 Wood and HyBrid clubs and the other serves every other club. UpdateUI stores the swing data
 * and calls Clear to push the chosen ranges into each row. It then samples per-frame counter
 * arrays or GraphKeyCalculate results at the frames that peakData records for HitState.Idle,
 * ClubHeightMax and ClubVertical. Rows for pelvis sway, thrust and lift receive values only for
 * full-body models and are dimmed for any other model.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class ScrollGraphKeyDataController : MonoBehaviour
    {
        /// <summary>
        /// UpdateUI assigns this before Clear runs, and Clear reads it to decide whether to restore
        /// full opacity on the pelvis movement groups.
        /// </summary>
        public Data.SwingClubData swingClubData;
        public Scrollbar scrollBar;
        /// <summary>
        /// These tables are static, so every instance shares them. Each entry's x and y are the
        /// lower and upper bounds that ScrollGraphKeyItem.SetCurrentValue checks inclusively.
        /// </summary>
        public static Dictionary<string, Vector2> ThresholdKey_Driver = new Dictionary<string, Vector2>();
        public static Dictionary<string, Vector2> ThresholdKey_6Iron = new Dictionary<string, Vector2>();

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
        public ScrollGraphKeyItem LeadWristAngle_T;
        public ScrollGraphKeyItem LeadWristAngle_M;
        public ScrollGraphKeyItem LeadArmAdduction_T;
        public ScrollGraphKeyItem LeadArmAdduction_M;
        public ScrollGraphKeyItem LeadArmAdduction_TS;

        public ScrollGraphKeyItem PelvisSway_T;
        public ScrollGraphKeyItem PelvisSway_I;
        public ScrollGraphKeyItem PelvisThrust_T;
        public ScrollGraphKeyItem PelvisThrust_I;
        public ScrollGraphKeyItem PelvisLift_T;
        public ScrollGraphKeyItem PelvisLift_I;


        /// <summary>
        /// The tables are emptied before refilling because Dictionary.Add throws on an existing key
        /// and the static tables outlive any one instance. Every key that Clear looks up must be
        /// added to both tables, or the indexer there throws KeyNotFoundException.
        /// </summary>
        private void Awake()
        {//Key键值参考范围(根据实际情况更改)

            ThresholdKey_6Iron.Clear();
            ThresholdKey_6Iron.Add("Pelvis_A", new Vector2(-3f, 5f));
            ThresholdKey_6Iron.Add("Pelvis_T", new Vector2(-46f, -34f));
            ThresholdKey_6Iron.Add("Pelvis_I", new Vector2(20f, 40f));

            ThresholdKey_6Iron.Add("Ribcage_A", new Vector2(4f, 8f));
            ThresholdKey_6Iron.Add("Ribcage_T", new Vector2(-95f, -80f));
            ThresholdKey_6Iron.Add("Ribcage_I", new Vector2(18f, 34f));

            ThresholdKey_6Iron.Add("ForwardTilt_A", new Vector2(23f, 34f));
            ThresholdKey_6Iron.Add("ForwardTilt_T", new Vector2(19f, 30f));
            ThresholdKey_6Iron.Add("ForwardTilt_I", new Vector2(17f, 27f));

            ThresholdKey_6Iron.Add("SideTilt_A", new Vector2(-4f, 1f));
            ThresholdKey_6Iron.Add("SideTilt_T", new Vector2(-4f, 0f));
            ThresholdKey_6Iron.Add("SideTilt_I", new Vector2(-20f, -10f));

            ThresholdKey_6Iron.Add("LeadWristAngle_T", new Vector2(80f, 92f));
            ThresholdKey_6Iron.Add("LeadWristAngle_M", new Vector2(70f, 85f));

            ThresholdKey_6Iron.Add("LeadArmAdduction_T", new Vector2(23f, 38f));
            ThresholdKey_6Iron.Add("LeadArmAdduction_M", new Vector2(19f, 34f));
            ThresholdKey_6Iron.Add("LeadArmAdduction_TS", new Vector2(0f, 4f));

            ThresholdKey_6Iron.Add("Pelvis_Sway_T", new Vector2(0f, 2f));
            ThresholdKey_6Iron.Add("Pelvis_Sway_I", new Vector2(3f, 5f));
            ThresholdKey_6Iron.Add("Pelvis_Thrust_T", new Vector2(0f, 2f));
            ThresholdKey_6Iron.Add("Pelvis_Thrust_I", new Vector2(0f, 2f));
            // This range lies at or below zero, so Clear passes Rangetype 1 for this row to keep
            // the -1.5 bound printed first.
            ThresholdKey_6Iron.Add("Pelvis_Lift_T", new Vector2(-1.5f, 0f));
            ThresholdKey_6Iron.Add("Pelvis_Lift_I", new Vector2(0f, 1.5f));

            ThresholdKey_Driver.Clear();
            ThresholdKey_Driver.Add("Pelvis_A", new Vector2(-5f, 7f));
            ThresholdKey_Driver.Add("Pelvis_T", new Vector2(-50f, -37f));
            ThresholdKey_Driver.Add("Pelvis_I", new Vector2(28f, 48f));

            ThresholdKey_Driver.Add("Ribcage_A", new Vector2(2f, 10f));
            ThresholdKey_Driver.Add("Ribcage_T", new Vector2(-98f, -80f));
            ThresholdKey_Driver.Add("Ribcage_I", new Vector2(16f, 33f));

            ThresholdKey_Driver.Add("ForwardTilt_A", new Vector2(22f, 31f));
            ThresholdKey_Driver.Add("ForwardTilt_T", new Vector2(18f, 28f));
            ThresholdKey_Driver.Add("ForwardTilt_I", new Vector2(16f, 26f));

            ThresholdKey_Driver.Add("SideTilt_A", new Vector2(-7f, -2f));
            ThresholdKey_Driver.Add("SideTilt_T", new Vector2(-6f, -2f));
            ThresholdKey_Driver.Add("SideTilt_I", new Vector2(-28f, -14f));

            ThresholdKey_Driver.Add("LeadWristAngle_T", new Vector2(79f, 90f));
            ThresholdKey_Driver.Add("LeadWristAngle_M", new Vector2(65f, 85f));

            ThresholdKey_Driver.Add("LeadArmAdduction_T", new Vector2(25f, 40f));
            ThresholdKey_Driver.Add("LeadArmAdduction_M", new Vector2(18f, 33f));
            ThresholdKey_Driver.Add("LeadArmAdduction_TS", new Vector2(0f, 7f));

            ThresholdKey_Driver.Add("Pelvis_Sway_T", new Vector2(-0.5f, 1.5f));
            ThresholdKey_Driver.Add("Pelvis_Sway_I", new Vector2(3.5f, 5.5f));
            ThresholdKey_Driver.Add("Pelvis_Thrust_T", new Vector2(0f, 2f));
            ThresholdKey_Driver.Add("Pelvis_Thrust_I", new Vector2(0f, 2f));
            ThresholdKey_Driver.Add("Pelvis_Lift_T", new Vector2(-1.5f, 0f));
            ThresholdKey_Driver.Add("Pelvis_Lift_I", new Vector2(0f, 2f));

        }

        /// <summary>
        /// Picks a threshold table and resets every row to its range, a zero reading and the
        /// in-range look. With null data the Driver table is kept and the scroll bar is set back to
        /// 1.
        /// </summary>
        public void Clear(Data.SwingClubData _swingClubData)
        {
            Dictionary<string, Vector2> vt = ThresholdKey_Driver;
            if(_swingClubData!=null)
            {
                string NowClubName = _swingClubData.userInfo.bagInfo.GetCurrentClubNameEn();
                // Club names are compared exactly, so any other spelling or casing falls through
                // to the 6-iron table.
                if ( NowClubName== "Driver" || NowClubName == "3 Wood" || NowClubName == "HyBrid")
                {
                    vt = ThresholdKey_Driver;
                    Debug.Log("1----"+NowClubName);
                }
                else
                {
                    vt = ThresholdKey_6Iron;
                    Debug.Log("2----"+NowClubName);
                }
            }
            else
            {
                scrollBar.value = 1;
            }
            // Each row also uses the formatter passed here to print its zero placeholder, so each
            // row gets the same formatter UpdateUI later passes with its value.
            PelvisRotationItem_A.SetThresholdVec(vt["Pelvis_A"], GraphCommon.getKeyTurnString);
            PelvisRotationItem_T.SetThresholdVec(vt["Pelvis_T"], GraphCommon.getKeyTurnString);
            PelvisRotationItem_I.SetThresholdVec(vt["Pelvis_I"], GraphCommon.getKeyTurnString);

            RibcageRotationItem_A.SetThresholdVec(vt["Ribcage_A"], GraphCommon.getKeyTurnString);
            RibcageRotationItem_T.SetThresholdVec(vt["Ribcage_T"], GraphCommon.getKeyTurnString);
            RibcageRotationItem_I.SetThresholdVec(vt["Ribcage_I"], GraphCommon.getKeyTurnString);

            ForwardTiltItem_A.SetThresholdVec(vt["ForwardTilt_A"], GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_T.SetThresholdVec(vt["ForwardTilt_T"], GraphCommon.getKeyForwardTiltString);
            ForwardTiltItem_I.SetThresholdVec(vt["ForwardTilt_I"], GraphCommon.getKeyForwardTiltString);

            SideTiltItem_A.SetThresholdVec(vt["SideTilt_A"], GraphCommon.getKeySideTiltdString);
            SideTiltItem_T.SetThresholdVec(vt["SideTilt_T"], GraphCommon.getKeySideTiltdString);
            SideTiltItem_I.SetThresholdVec(vt["SideTilt_I"], GraphCommon.getKeySideTiltdString);

            LeadWristAngle_T.SetThresholdVec(vt["LeadWristAngle_T"], GraphCommon.getKeyDegreeString);
            LeadWristAngle_M.SetThresholdVec(vt["LeadWristAngle_M"], GraphCommon.getKeyDegreeString);

            LeadArmAdduction_T.SetThresholdVec(vt["LeadArmAdduction_T"], GraphCommon.getKeyDegreeString);
            LeadArmAdduction_M.SetThresholdVec(vt["LeadArmAdduction_M"], GraphCommon.getKeyDegreeString);
            LeadArmAdduction_TS.SetThresholdVec(vt["LeadArmAdduction_TS"], GraphCommon.getKeyDegreeString);

            PelvisSway_T.SetThresholdVec(vt["Pelvis_Sway_T"], GraphCommon.getKeyMoveStringSwayThreshold);
            PelvisSway_I.SetThresholdVec(vt["Pelvis_Sway_I"], GraphCommon.getKeyMoveStringSwayThreshold);
            PelvisThrust_T.SetThresholdVec(vt["Pelvis_Thrust_T"], GraphCommon.getKeyMoveStringThrustThreshold);
            PelvisThrust_I.SetThresholdVec(vt["Pelvis_Thrust_I"], GraphCommon.getKeyMoveStringThrustThreshold);
            // Rangetype 1 skips the magnitude ordering. With (-1.5, 0), the default would print
            // the 0 bound first because |-1.5| > |0|, while this prints -1.5 first.
            PelvisLift_T.SetThresholdVec(vt["Pelvis_Lift_T"], GraphCommon.getKeyMoveStringLiftThreshold, 1);
            PelvisLift_I.SetThresholdVec(vt["Pelvis_Lift_I"], GraphCommon.getKeyMoveStringLiftThreshold);

            // This reads the field, which UpdateUI has already set to the same data before calling
            // here. When it is null, the three pelvis movement groups get full opacity back.
            if(swingClubData==null)
            {
                voidSetItemInvalidColor(PelvisSway_T.transform.parent, false);
                voidSetItemInvalidColor(PelvisThrust_I.transform.parent, false);
                voidSetItemInvalidColor(PelvisLift_T.transform.parent, false);
            }
        }
        /// <summary>
        /// Entry point for new swing data. It always resets the rows through Clear, then fills in
        /// measured values only when the data is non-null. With null data the rows keep the zero
        /// placeholders set by Clear.
        /// </summary>
        public void UpdateUI( Data.SwingClubData _swingClubData)
        {
            swingClubData = _swingClubData;
            Clear(_swingClubData);
            // peakData maps each HitState, cast to int, to a frame index into the per-frame arrays
            // returned by dataStore.GetCounterStore. The rotation and tilt rows below sample the
            // Idle, ClubHeightMax and ClubVertical frames.
            if (swingClubData != null)
            {
                //=====================PelvisRotation===========================
                //A
                PelvisRotationItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.Idle, _swingClubData, KeyCalcuTurn.Pelvis), GraphCommon.getKeyTurnString);
                //T
                PelvisRotationItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis), GraphCommon.getKeyTurnString);
                //I
                PelvisRotationItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTurn(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis), GraphCommon.getKeyTurnString);
                //=====================RibcageRotationItem_A===========================
                float[] RibcageRotation = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.Spine3TurnAngle);
                //A
                RibcageRotationItem_A.SetCurrentValue(RibcageRotation[_swingClubData.peakData[(int)HitState.Idle]], GraphCommon.getKeyTurnString);
                //T
                RibcageRotationItem_T.SetCurrentValue(RibcageRotation[_swingClubData.peakData[(int)HitState.ClubHeightMax]], GraphCommon.getKeyTurnString);
                //I
                RibcageRotationItem_I.SetCurrentValue(RibcageRotation[_swingClubData.peakData[(int)HitState.ClubVertical]], GraphCommon.getKeyTurnString);
                //=====================ForwardTilt===========================
                //A
                ForwardTiltItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineForward), GraphCommon.getKeyForwardTiltString);
                //T
                ForwardTiltItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineForward), GraphCommon.getKeyForwardTiltString);
                //I
                ForwardTiltItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineForward), GraphCommon.getKeyForwardTiltString);

                //=====================SideTilt===========================
                //A
                SideTiltItem_A.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.Idle, _swingClubData, KeyCalcuTilt.SpineSide), GraphCommon.getKeySideTiltdString);
                //T
                SideTiltItem_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubHeightMax, _swingClubData, KeyCalcuTilt.SpineSide), GraphCommon.getKeySideTiltdString);
                //I
                SideTiltItem_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsTilt(HitState.ClubVertical, _swingClubData, KeyCalcuTilt.SpineSide), GraphCommon.getKeySideTiltdString);

                //=====================LeadWristAngle===========================
                int index;
                //T
                float LeadWristAngle_Top = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle)[_swingClubData.peakData[(int)HitState.ClubHeightMax]];
                // The T wrist reading is the LeadWristSetAngle sample at the ClubHeightMax frame,
                // rounded to an integer by SetCurrentValue's default.
                LeadWristAngle_T.SetCurrentValue(LeadWristAngle_Top, GraphCommon.getKeyDegreeString);
                //M
                float LeadWristAngleMin = float.MaxValue;
                // Holds the LeadWristSetAngle series, the same one the T reading was sampled from.
                float[] RibcageRotations = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadWristSetAngle);
                // Scans frames inclusively from the ClubHeightMax frame to the ClubVertical frame.
                // If the latter index is smaller, the loop never runs and the minimum stays at
                // float.MaxValue. Example: samples 88, 81, 76, 79 give M = 76.
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (RibcageRotations[i] < LeadWristAngleMin)
                    {
                        LeadWristAngleMin = RibcageRotations[i];
                    }
                }
                // The M row shows the smallest wrist angle found in that span.
                LeadWristAngle_M.SetCurrentValue(LeadWristAngleMin, GraphCommon.getKeyDegreeString);
                //=====================LeadArmAdduction===========================
                index = _swingClubData.peakData[(int)HitState.ClubHeightMax];
                // index is the ClubHeightMax frame and is used only for the T arm reading.
                float LeadArm_Top = _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction)[index];
                LeadArmAdduction_T.SetCurrentValue(LeadArm_Top, GraphCommon.getKeyDegreeString);
                // The same LeadArmAdduction series is fetched again for the minimum scan below.
                float[] LeadArm= _swingClubData.dataStore.GetCounterStore(HitDataCounterType.LeadArmAdduction);
                float LeadArmMin = float.MaxValue;
                // Same inclusive scan as the wrist minimum. Because it starts at the T frame, the
                // minimum can never exceed the T value whenever the loop runs.
                for (int i = _swingClubData.peakData[(int)HitState.ClubHeightMax]; i <= _swingClubData.peakData[(int)HitState.ClubVertical]; i++)
                {
                    if (LeadArmMin > LeadArm[i])
                    {
                        LeadArmMin = LeadArm[i];
                    }
                }
                LeadArmAdduction_M.SetCurrentValue(LeadArmMin, GraphCommon.getKeyDegreeString);
                // TS is the drop from the top value to the minimum, with both rounded before
                // subtracting. A top of 30.6 and a minimum of 24.4 give 31 - 24 = 7, which is
                // checked against (0, 4) for irons or (0, 7) for drivers.
                LeadArmAdduction_TS.SetCurrentValue(Mathf.RoundToInt(LeadArm_Top) - Mathf.RoundToInt(LeadArmMin), GraphCommon.getKeyDegreeString);

                //=====================Sway Thrust Lift===========================
                if (_swingClubData.modelType == Client.Utils.EnumModelType.FullBody)
                {
                    // These rows pass isSwitchInt false to keep fractional readings and
                    // isLengthType true so their thresholds are rescaled when metric units are
                    // configured.
                    PelvisSway_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway), GraphCommon.getKeyMoveStringSway, false, true);
                    PelvisSway_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Sway), GraphCommon.getKeyMoveStringSway, false, true);
                    PelvisThrust_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust), GraphCommon.getKeyMoveStringThrust, false, true);
                    PelvisThrust_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Thrust), GraphCommon.getKeyMoveStringThrust, false, true);
                    PelvisLift_T.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubHeightMax, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift), GraphCommon.getKeyMoveStringLift, false, true);
                    PelvisLift_I.SetCurrentValue(GraphKeyCalculate.GetSkeletonsMoveValue(HitState.ClubVertical, _swingClubData, KeyCalcuTurn.Pelvis, SkeleMoveType.Lift), GraphCommon.getKeyMoveStringLift, false, true);

                    // Full opacity marks the sway, thrust and lift groups as valid. Only the
                    // parents of these three rows are touched.
                    voidSetItemInvalidColor(PelvisSway_T.transform.parent, false);
                    voidSetItemInvalidColor(PelvisThrust_I.transform.parent, false);
                    voidSetItemInvalidColor(PelvisLift_T.transform.parent, false);
                }
                else
                {
                    // For other model types the groups are drawn at half opacity, and their rows
                    // keep the zero text set by Clear.
                    voidSetItemInvalidColor(PelvisSway_T.transform.parent, true);
                    voidSetItemInvalidColor(PelvisThrust_I.transform.parent, true);
                    voidSetItemInvalidColor(PelvisLift_T.transform.parent, true);
                }
            }
        }

        /// <summary>
        /// Sets the alpha of every UISkinColor under trans, including inactive children and trans
        /// itself. The alpha is 0.5 when state is true and 1 otherwise.
        /// </summary>
        public void voidSetItemInvalidColor(Transform trans,bool state)
        {
            Client.Skin.UISkinColor[] skinColor = trans.GetComponentsInChildren<Client.Skin.UISkinColor>(true);
            for (int i = 0; i < skinColor.Length; i++)
            {
                skinColor[i].SetAlpha(state ? 0.5f : 1f);
            }
        }
    }
}
