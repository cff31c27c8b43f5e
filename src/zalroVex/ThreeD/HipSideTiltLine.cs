/*
 * Draws the pelvis side-tilt indicator: a line between the two upper-leg bones and a label with
 * the hip axis's tilt from horizontal. Init clones both objects once and gives the line an X scale
 * of 0.6 at creation. Refresh draws the line through the inherited RenderLine with the SidePelvis
 * colour, then updates the label. The label shows a live tilt while the player is ready to record,
 * or is recording on the swing page with Screens or Blank open, and the person's stored side-tilt
 * value otherwise. The label's anchor and direction are saved, so FreezeLabel can place it again.
 */
using System;
using Client;
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using UnityEngine;
using zalroVex.Data;
using zalroVex.UI.Pad;


namespace zalroVex.ThreeD
{
    public class HipSideTiltLine : BaseBodyLine
    {
        public GameObject hipSideTiltLabel;
        public GameObject hipLineObj;
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Last live tilt in degrees after the grasp-style flip; it feeds the alert and the
        /// training model.
        /// </summary>
        float currentAngle;

        public HipSideTiltLine()
        {
            
        }
        
                
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (hipSideTiltLabel == null)
            {
                hipSideTiltLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = hipSideTiltLabel.GetComponent<ThreeDNumberItem>();
            }
            if (hipLineObj == null)
            {
                hipLineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
                // Scale is set once here, unlike the hip line, which sets it on every refresh.
                hipLineObj.transform.localScale = new Vector3(0.6f,1f,1f);
            }
        }

        /// <summary>
        /// Shows or hides the label and the line together.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(hipSideTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(hipLineObj, state);
        }

        /// <summary>
        /// Line first, then label; the label reads its flag from people.bodyLine, while the line
        /// uses showBodyLine.
        /// </summary>
        public override void Refresh()
        {
            RenderHipLine(people.CurrentHitData);
            RefreshHipSideTiltLine();
        }
        /// <summary>
        /// When the side-tilt flag is off, the line is hidden, and only if it is active.
        /// </summary>
        public void RenderHipLine(HitData hitData)
        {
           
            if (showBodyLine.isShowHipSideTiltLine)
            {
                RenderLine(SkeletonType.LeftUpLeg, SkeletonType.RightUpLeg, hipLineObj, hitData);
                BodyLineUtils.SetBodyLineColor(hipLineObj, TrainObjectState.SidePelvis);
            }
            else
            {
                if (hipLineObj != null && hipLineObj.activeSelf)
                {
                    hipLineObj.SetActive(false);
                }
            }
        }

        public void RefreshHipSideTiltLine()
        {
            RefreshLabel(people.bodyLine.isShowHipSideTiltLine, SkeletonType.LeftUpLeg,
                   SkeletonType.RightUpLeg, hipSideTiltLabel, BodyLineType.HipSideTilt);
        }


        /// <summary>
        /// Only the HipSideTilt type is handled; any other type leaves the label unchanged.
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
                    GameObject panel =
                        MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(
                            RESOURCE_ENUM.IP_BODYLINEUI);
                    if (panel != null)
                    {
                    }
                }
                else
                {
                    // The multiple is +1 when the grasp-style flag is set and -1 otherwise.
                    int multiple = 1;
                    if (!graspClubStyle)
                    {
                        multiple = -1;
                    }

                  

                    if ( bodyLine == BodyLineType.HipSideTilt)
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
                                Vector3 dir = end - start;
                                currentLabelWorldPositon = pos;
                                // The direction passed for placement is the negated multiple times
                                // the leg-to-leg vector, the opposite of what the hip line passes
                                // for the same grasp style. Offsets 0.6 and 0.2 match FreezeLabel.
                                currentLabelDirection = -multiple*dir;
                                BodyLineUtils.SetLabelPoistion(
                                    BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.6f,0.2f), lineLabel);
                                // Tilt is the angle between the hip vector and its horizontal
                                // projection, from 0 to 90 degrees. It is positive when the right
                                // leg end is lower, then negated when the grasp-style flag is off.
                                // Example: dir (0.3, -0.03, 0) gives about 5.7 degrees, positive
                                // since y is below zero; with the flag set the label reads 6, and
                                // without it -6.
                                Vector3 temDir = new Vector3(dir.x,0f,dir.z);
                                var angle = Vector3.Angle(temDir, dir);
                                angle = dir.y<0f?angle:-angle;
                                angle = graspClubStyle?angle:-angle;
                                currentAngle  = angle;
                                string number = String.Format("{0:F0}", angle);
                                numberItem.RefreshText(number);
                                // During training play with a pelvis state in the model, the alert
                                // is checked and the value reported under SidePelvis; otherwise
                                // the number returns to normal colour.
                                TrainObjectState state = TrainObjectState.SidePelvis;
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
                            currentLabelDirection = -multiple*dir;
                            BodyLineUtils.SetLabelPoistion(
                                BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.6f,0.2f), lineLabel);

                            // Stored branch: the saved side-tilt value, rounded, with no flip,
                            // alert or training report.
                            float angle = people.GetStoreValue(HitDataCounterType.HipSideTiltAngle);
                            string number = String.Format("{0:F0}", angle);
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
        /// Re-places a visible label from the saved anchor and direction with the 0.6 and 0.2
        /// offsets, leaving its text unchanged.
        /// </summary>
        public override void FreezeLabel()
        {
            if (hipSideTiltLabel != null && hipSideTiltLabel.gameObject.activeSelf)
            {
               
                Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.6f,0.2f);
               
                BodyLineUtils.SetLabelPoistion(pos, hipSideTiltLabel);
            }
           
        }
       
    }
}
