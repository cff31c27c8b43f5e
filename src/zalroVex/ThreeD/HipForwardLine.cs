/*
 * Draws a pelvis forward-tilt indicator for one person: a line object set on the hips bone and a
 * number label set midway between the two upper-leg bones. Init clones both objects under this
 * transform, and each Refresh places the line and then the label from the person's current hit
 * data and skeleton. The label shows a live angle taken from the hips rotation while the player is
 * ready to record, or is recording on the swing page with Screens or Blank open. In any other
 * shown state it shows the person's stored value. The label's anchor and direction are saved in
 * inherited fields, so FreezeLabel can place it again without reading the skeleton.
 */
using System;
using UnityEngine;
using Client;
using Client.Utils;
using Client.Effect;
using zalroVex;
using zalroVex.Data;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.UI.Pad;


namespace zalroVex.ThreeD
{
    public class HipForwardLine : BaseBodyLine
    {
        public GameObject hipForwardTiltLabel; //髋向前倾
        /// <summary>
        /// Found on the label only when Init clones it. If the label was assigned beforehand, this
        /// must be assigned with it, because RefreshLabel writes text through it.
        /// </summary>
        public ThreeDNumberItem numberItem;
        public GameObject hipForwardLineObj;
        /// <summary>
        /// Last live tilt in degrees, negative when the hips' forward axis points down; it feeds
        /// the out-of-range alert and the training model.
        /// </summary>
        float currentAngle;

        public HipForwardLine()
        {
            
        }
        /// <summary>
        /// Each object is cloned only while its field is null, so calling Init again keeps the
        /// existing line and label instead of making new ones.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (hipForwardTiltLabel == null)
            {
                hipForwardTiltLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = hipForwardTiltLabel.GetComponent<ThreeDNumberItem>();
            }
            if (hipForwardLineObj == null)
            {
                hipForwardLineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
               
            }
        }

        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(hipForwardTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(hipForwardLineObj, state);
        }

        /// <summary>
        /// Places the line first, then the label; both hide themselves when there is no current hit
        /// data.
        /// </summary>
        public override void Refresh()
        {
            RenderHipForwardLine(people.CurrentHitData);
            RefreshHipForwardTiltLabel();
        }
        /// <summary>
        /// The line shows only when the forward-tilt flag is on and the condition holds. The
        /// condition is false while recording on the swing page with Swing data open, whatever the
        /// hit data; otherwise it is true only when hitData is not null.
        /// </summary>
        public void RenderHipForwardLine(HitData hitData)
        {
            bool condition = false;
           
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                condition = false;
            }
            else if (hitData != null)
            {
                condition = true;
            }
            if (showBodyLine.isShowHipForwardTiltLine)
            {
                if (condition)
                {

                    // The line's anchor is the hips bone position. Its rotation is the hips
                    // rotation turned -90 degrees about the bone's own Y axis, because the Euler
                    // turn is multiplied on the right.
                    Vector3 headPos = people.GetSkeleton(SkeletonType.Hips).position;
                    if (hipForwardLineObj != null)
                    {
                        if (!hipForwardLineObj.activeSelf)
                        {
                            hipForwardLineObj.SetActive(true);
                        }
                      
                        hipForwardLineObj.transform.rotation = people.GetSkeleton(SkeletonType.Hips).rotation*Quaternion.Euler(new Vector3(0f,-90f,0f));
                        hipForwardLineObj.transform.position = headPos;
                        BodyLineUtils.SetBodyLineColor(hipForwardLineObj, TrainObjectState.ForwardPelvis);
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(hipForwardLineObj);
                }
            }
            else
            {
                if (hipForwardLineObj != null && hipForwardLineObj.activeSelf)
                {
                    hipForwardLineObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The flag here is read from people.bodyLine, while the line uses the showBodyLine given
        /// to Init.
        /// </summary>
        public void RefreshHipForwardTiltLabel()
        {
            RefreshLabel(people.bodyLine.isShowHipForwardTiltLine, SkeletonType.LeftUpLeg,
                   SkeletonType.RightUpLeg, hipForwardTiltLabel, BodyLineType.HipForwardTilt);
        }


        /// <summary>
        /// Only the HipForwardTilt type is handled; any other type leaves a non-null label as it
        /// was.
        /// </summary>
        void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.FrontHead)
        {
            if (isShow)
            {
                // Same gate as the line: no hit data, or recording on the swing page with Swing
                // open, hides the label and stops here.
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
                // True when ready to record, or when recording on the swing page with Screens or
                // Blank data open; it picks the live angle over the stored one.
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
                    if (bodyLine == BodyLineType.HipForwardTilt)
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
                                TrainObjectState state = TrainObjectState.Pelvis;
                                Vector3 forward = people.GetSkeleton(SkeletonType.Hips).rotation*Vector3.forward;
                                // Anchor and direction are saved before the label is placed with
                                // offsets 0.65 and 0.2. FreezeLabel uses the same values, so a
                                // frozen label lands where the last live one was.
                                currentLabelWorldPositon = pos;
                                currentLabelDirection = forward;
                                BodyLineUtils.SetLabelPoistion(
                                    BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.65f,0.2f), lineLabel);
                                // The tilt is the angle between forward and its horizontal
                                // projection, from 0 to 90 degrees, made negative when forward
                                // points down. Example: forward (0, -0.5, 0.866) flattens to (0,
                                // 0, 0.866); the angle is 30 and y is below zero, so the label
                                // reads -30.
                                Vector3 newForward = new Vector3(forward.x, 0f, forward.z);
                                var angle = Vector3.Angle(newForward, forward);
                                angle = forward.y<0f?-angle:angle;
                                currentAngle = angle;
                                string number = String.Format("{0:F0}", angle);
                                numberItem.RefreshText(number);
                                state = TrainObjectState.ForwardPelvis;
                                // Only during training play, and only if the training model holds
                                // any of the three pelvis states, is the angle checked for the
                                // alert and passed on as the ForwardPelvis value. In every other
                                // case the number is reset to its normal colour.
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
                                Vector3 forward = people.GetSkeleton(SkeletonType.Hips).rotation*Vector3.forward;
                                currentLabelWorldPositon = pos;
                                currentLabelDirection = forward;
                                BodyLineUtils.SetLabelPoistion(
                                    BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.65f,0.2f), lineLabel);


                                // Stored branch: the person's saved forward-tilt value, rounded,
                                // with no alert and no report to training.
                                float angle = people.GetStoreValue(HitDataCounterType.HipForwardTiltAngle);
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
        /// Places a visible label again from the saved anchor and direction, with the same offsets
        /// as RefreshLabel, without reading bones or changing the text.
        /// </summary>
        public override void FreezeLabel()
        {
            if (hipForwardTiltLabel != null && hipForwardTiltLabel.gameObject.activeSelf)
            {
              
                Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection,0.65f,0.2f);
               
                BodyLineUtils.SetLabelPoistion(pos, hipForwardTiltLabel);
            }
           
        }
    }
}
