/*
 * Draws a line between the left and right leg joints and a floating number that shows the knee
 * line angle for one person in the 3D view. Refresh renders the line first and then updates the
 * label; both take their visibility from body-line flags. While the pose is live, the angle is
 * worked out from the current skeleton. Otherwise the value stored for the swing is shown. The
 * label's anchor point and direction are saved on each update, so FreezeLabel can place the label
 * again without reading the skeleton.
 */
using Client.Effect;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// 膝盖线
    /// </summary>
    public class KneesLine : BaseBodyLine
    {
        /// <summary>
        /// Init creates a line object only when none is assigned, so an object assigned in the
        /// inspector is kept as it is.
        /// </summary>
        public GameObject lineObj;//膝盖线
        public GameObject lineLabel;
        /// <summary>
        /// Set only when Init clones the label, so a label assigned in the inspector must come with
        /// its own numberItem.
        /// </summary>
        public ThreeDNumberItem numberItem;

        /// <summary>
        /// Last live angle in degrees, sign-adjusted for handedness; the label shows negative
        /// values with " C" and positive values with " O".
        /// </summary>
        private float currentAngle;
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people,_showBodyLine);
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
        /// Each object is toggled only when its active state differs from the requested one.
        /// </summary>
        public override void SetVis(bool state)
        {
            if (lineObj!=null&&lineObj.gameObject.activeSelf!=state)
                lineObj.gameObject.SetActive(state);
            if (lineLabel != null && lineLabel.gameObject.activeSelf != state)
                lineLabel.gameObject.SetActive(state);
        }
        /// <summary>
        /// Renders the line before updating the label.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            RenderKneesLine();
            RefreashKneesLabel();
        }
        /// <summary>
        /// 刷新文本
        /// </summary>
        private void RefreashKneesLabel()
        {
            RefreshLabel(people.bodyLine.isShowKneesLine, SkeletonType.LeftLeg, SkeletonType.RightLeg,
                lineLabel, BodyLineType.Knee);
        }

        /// <summary>
        /// Shows, hides and positions the label and fills in its text; only the Knee branch writes
        /// anything.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.Spine)
        {
            if (isShow)
            {
                // No hit data, or recording on the swing page with swing data open, hides the
                // label and stops here.
                if (people.CurrentHitData == null || (
                                                         people.playerState == PlayerState.Recording
                                                         && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                                                         && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing
                                                     ))
                {
                    if (lineLabel!=null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }

                var isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // True when ready to record, or recording on the swing page with Screens or Blank
                // data open; then the angle is measured live rather than read from stored data.
                var isOpen = (people.playerState == PlayerState.ReadyToRecord
                             || (people.playerState == PlayerState.Recording
                                 && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                                 && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens
                                     || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)));
                if (lineLabel == null)
                {
                    var go = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                }
                else
                {
                    // Non-right-hand grip flips the label direction, so the label is offset to the
                    // mirrored side.
                    int direction = 1;
                    if (!isRightHand)//左挥
                    {
                        direction = -1;
                    }
                    if (bodyLine == BodyLineType.Knee)
                    {
                        if (isOpen)
                        {
                            if(!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);


                            var pos1 = people.GetSkeleton(type1).position;
                            var pos2 = people.GetSkeleton(type2).position;
                            // Midpoint of the two leg joints, e.g. pos1 (0,0.5,0) and pos2
                            // (0.4,0.5,0.2) give (0.2,0.5,0.1), with joint vector (0.4,0,0.2).
                            Vector3 worldPosition = pos1 + (pos2 - pos1) / 2;
                            Vector3 localPosition = pos2 - pos1;
                            currentLabelWorldPositon = worldPosition;
                            currentLabelDirection = direction * localPosition;
                            
                            // The 0.65 and 0.2 values must stay the same as in FreezeLabel, or the
                            // label jumps when it is frozen.
                            var labelPosition = BodyLineUtils.CalculateLabelPosition(worldPosition, currentLabelDirection, 0.65f,0.2f);

                            BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                            //计算出角度
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(localPosition.x, 0, localPosition.z));
                            currentAngle = isRightHand ? -currentAngle : currentAngle;
                            
                            // A value that rounds to 0 shows "0"; otherwise the whole-degree
                            // magnitude plus a sign tag, e.g. -12.6 gives "13 C" and 7.2 gives "7
                            // O".
                            string desc = Mathf.RoundToInt(currentAngle) == 0
                                ? "0"
                                : string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0f ? " C" : " O");
                            
                            numberItem.RefreshText(desc);
                            // Out-of-range alerts and the train model's current value are updated
                            // only in Train data during Play with the default train object state;
                            // any other case resets the normal colour.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train&&MonoSingleton<MainUIContext>.Instance.PlayerTrainState==PlayerTrainState.Play
                                &&TrainActionView.CurrentTrainObjectState==TrainObjectState.Default)
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle,lineLabel,TrainObjectState.Knees);
                                MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Knees);
                            }
                            else
                            {
                                numberItem.SetNumberNormalColor();
                            }
                        }
                        else
                        {
                            if(!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);

                            var pos1 = people.GetSkeleton(type1).position;
                            var pos2 = people.GetSkeleton(type2).position;
                            Vector3 worldPosition = pos1 + (pos2 - pos1) / 2;
                            Vector3 localPosition = pos2 - pos1;
                            currentLabelWorldPositon = worldPosition;
                            currentLabelDirection  = direction * localPosition;
                            
                            var labelPosition = BodyLineUtils.CalculateLabelPosition(worldPosition, currentLabelDirection, 0.65f,0.2f);

                            BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                            // Not live, so the stored per-swing knee angle is shown with the same
                            // formatting and the normal colour.
                            float angle = people.GetStoreValue(HitDataCounterType.KneeLineAngle);
                            string desc = Mathf.RoundToInt(angle) == 0
                                ? "0"
                                : string.Format("{0:F0}", Mathf.Abs(angle)) + (angle < 0f ? " C" : " O");
                            numberItem.RefreshText(desc);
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
        /// 膝盖线
        /// </summary>
        public void RenderKneesLine()
        {
            // Line visibility comes from showBodyLine, the object passed to Init.
            if (showBodyLine.isShowKneesLine)
            {
                this.RenderLine(SkeletonType.LeftLeg, SkeletonType.RightLeg, lineObj,people.CurrentHitData);
                if (lineObj != null)
                {
                    BodyLineUtils.SetBodyLineColor(lineObj,TrainObjectState.Knees);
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

        #region 冻结
        /// <summary>
        /// Places the label again from the last saved anchor and direction, with the same offsets
        /// as RefreshLabel.
        /// </summary>
        public override void FreezeLabel()
        {
            if (lineLabel!=null && lineLabel.gameObject.activeSelf)
            {
                var labelPosition =BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);

                BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
            }
        }
        #endregion
        

    }

}
