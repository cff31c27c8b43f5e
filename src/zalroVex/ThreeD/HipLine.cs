/*
 * Draws the hip line between the two upper-leg bones and labels it with the pelvis turn angle. The
 * line shows when either the hip-line or the hip side-tilt flag is on, while the label follows
 * only the hip-line flag. Refresh draws the line through the inherited RenderLine and then updates
 * the label. The label shows a live turn angle when the player is ready to record, or is recording
 * on the swing page with Screens or Blank open, and the person's stored turn value otherwise. Turn
 * values are shown as a magnitude with a C or O suffix, and the last label anchor is saved for
 * FreezeLabel.
 */
using System;
using UnityEngine;
using Client;
using Client.Utils;
using Client.Effect;
using zalroVex;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.UI.Pad;

namespace zalroVex.ThreeD
{
    public class HipLine : BaseBodyLine
    {
        public GameObject lineObj;
        public GameObject lineLabel;
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Last live turn in degrees after the grasp-style flip; it feeds the alert and the
        /// training model.
        /// </summary>
        private float currentAngle;

        public HipLine()
        {
            
        }
        /// <summary>
        /// Objects are cloned only when missing; numberItem is read only from a label cloned here.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (lineObj == null)
            {
                lineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
            }
            if (lineLabel == null)
            {
                lineLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = lineLabel.GetComponent<ThreeDNumberItem>();
            }
        }

        /// <summary>
        /// Each object's state is changed only when it differs from the requested one.
        /// </summary>
        public override void SetVis(bool state)
        {
            if (lineObj != null && lineObj.gameObject.activeSelf != state)
            {
                lineObj.gameObject.SetActive(state);
            }
            if (lineLabel != null && lineLabel.gameObject.activeSelf != state)
            {
                lineLabel.gameObject.SetActive(state);
            }
            
        }

        public override void Refresh()
        {
            RenderHipLine();
            RefreashHipLabel();
        }
        

        private void RefreashHipLabel()
        {
            RefreshLabel(people.bodyLine.isShowHipLine, SkeletonType.LeftUpLeg,
                    SkeletonType.RightUpLeg, lineLabel, BodyLineType.Pelvis);
        }
        
        /// <summary>
        /// Handles the Pelvis, HipSideTilt and HipForwardTilt types, though this class calls it
        /// only with Pelvis. The lineLabel parameter hides the field of the same name.
        /// </summary>
        void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.FrontHead)
        {
            if (isShow)
            {
                // No hit data, or recording on the swing page with Swing open, hides the label and
                // returns.
                if (people.CurrentHitData == null ||
                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                     MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }

                    return;
                }

                bool graspClubStyle = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                bool showText = (people.playerState == PlayerState.ReadyToRecord ||
                                 (people.playerState == PlayerState.Recording &&
                                  MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                                  (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                                   MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)))
                    ? true
                    : false;

                if (lineLabel == null)
                {
                }
                else
                {
                    // The multiple is +1 when the grasp-style flag is set and -1 otherwise; it
                    // flips the direction passed for label placement.
                    int multiple = 1;
                    if (!graspClubStyle)
                    {
                        multiple = -1;
                    }

                  

                    if (bodyLine == BodyLineType.Pelvis || bodyLine == BodyLineType.HipSideTilt|| bodyLine == BodyLineType.HipForwardTilt)
                    {
                        if (showText)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);

                            }
                            Vector3 start = people.GetSkeleton(type1).position;
                            Vector3 end = people.GetSkeleton(type2).position;
                            Vector3 pos = start + (end - start) / 2;
                            // Direction from the left to the right upper leg; its length is the
                            // hip width.
                            Vector3 dir = end - start;

                            TrainObjectState state = TrainObjectState.Pelvis;
                            currentLabelWorldPositon = pos;
                            currentLabelDirection = multiple*dir;
                            // Offsets 0.3 and 0.2 match FreezeLabel, so a frozen label stays where
                            // it was.
                            BodyLineUtils.SetLabelPoistion(
                                BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.3f,0.2f), lineLabel);
                            // The turn is measured from world right to the hip direction flattened
                            // onto the horizontal plane. It is then negated when the grasp-style
                            // flag is set, so the same pose gives opposite signs for the two
                            // styles.
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(dir.x, 0f,dir.z));
                            currentAngle = graspClubStyle? -currentAngle : currentAngle;
                            string number;
                            // Text is the rounded magnitude with C for negative and O for
                            // positive, or 0 when the value rounds to zero. Example: -12.4 gives
                            // 12 C, 7.6 gives 8 O, and -0.4 gives 0.
                            number = Mathf.RoundToInt(currentAngle) != 0?String.Format("{0:F0}", Mathf.Abs(currentAngle))+(currentAngle<0?" C":" O"):"0";
                            numberItem.RefreshText(number);
                            state = TrainObjectState.Pelvis;
                            // Training play with a pelvis state in the model checks the alert and
                            // reports the value under Pelvis; otherwise the number returns to
                            // normal colour.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                                MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Pelvis) ||
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SidePelvis)||
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardPelvis))
                                {
                                    BodyLineUtils.SetOutRangeAlert(
                                        currentAngle, lineLabel, state);
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(
                                        currentAngle, state);
                                }
                                else
                                {
                                    numberItem.SetNumberNormalColor();
                                }

                            }
                            else
                            {
                                numberItem.SetNumberNormalColor();
                            }
                        }
                        else
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);

                            }
                            Vector3 start = people.GetSkeleton(type1).position;
                            Vector3 end = people.GetSkeleton(type2).position;
                            Vector3 pos = start + (end - start) / 2;
                            Vector3 dir = end - start;
                            currentLabelWorldPositon = pos;
                            currentLabelDirection = multiple*dir;
                            BodyLineUtils.SetLabelPoistion(
                                BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.3f,0.2f), lineLabel);


                            // Stored branch: the saved turn value is shown in the same C/O format,
                            // without the grasp-style flip, the alert or the training report.
                            float angle = people.GetStoreValue(HitDataCounterType.HipTurnAngle);
                            string number;
                            number = Mathf.RoundToInt(angle) != 0 ? String.Format("{0:F0}", Mathf.Abs(angle))+(angle<0?" C":" O") : "0";
                            numberItem.RefreshText(number);
                            numberItem.SetNumberNormalColor();
                        }

                    }
                }
            }
            else
            {
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                {
                    lineLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 髋线
        /// </summary>
        public void RenderHipLine()
        {
            // Both flags draw the same line, and its X scale is set to 0.6 on every refresh. When
            // both flags are on, both colour calls run and the SidePelvis one comes last.
            if (showBodyLine.isShowHipLine || showBodyLine.isShowHipSideTiltLine)
            {
                RenderLine(SkeletonType.LeftUpLeg, SkeletonType.RightUpLeg, lineObj, people.CurrentHitData);
                if (lineObj!=null)
                {
                    lineObj.transform.localScale = new Vector3(0.6f,1f,1f);
                    if (showBodyLine.isShowHipLine)
                    {
                        BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.Pelvis);
                    }

                    if (showBodyLine.isShowHipSideTiltLine)
                    {
                        BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.SidePelvis);
                    }
                }
            }
            else
            {
                if (lineObj != null && lineObj.activeSelf)
                {
                    lineObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Re-places a visible label from the saved anchor and direction with the offsets
        /// RefreshLabel uses.
        /// </summary>
        public override void FreezeLabel()
        {
            if (lineLabel != null && lineLabel.gameObject.activeSelf)
            {
               
                Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.3f,0.2f);
               
                BodyLineUtils.SetLabelPoistion(pos, lineLabel);
            }
           
        }
    }
}
