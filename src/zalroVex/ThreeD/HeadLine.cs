/*
 * Draws one person's head line and its label. The line runs through the Head bone along the bone's
 * local right axis, and the label shows how far that axis is turned about the vertical, with a C
 * or O suffix. Init clones the line and label when they are absent. Refresh updates the label and
 * then the line, each reading people.CurrentHitData and the Head bone at call time. In live
 * capture the angle comes from the skeleton; otherwise the hit's stored HeadTurnAngle is shown.
 */
using UnityEngine;
using Client.Utils;
using zalroVex.UI.Pad;
using Client.Effect;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.Data;

namespace zalroVex.ThreeD
{
    public class HeadLine : BaseBodyLine
    {
        /// <summary>
        /// 头部开合角
        /// </summary>
        public GameObject lineObj;
        public GameObject lineLabel;
        /// <summary>
        /// Text component of lineLabel. Init fills it only when it clones the label, so a
        /// pre-assigned label needs this field set as well.
        /// </summary>
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Signed head angle from the live case. Only RefreshLabel writes it.
        /// </summary>
        float currentAngle = 0;


        /// <summary>
        /// Base Init runs first so people.IsMain is available. Each object is cloned only when its
        /// field is null, which avoids duplicates on repeated calls.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (lineObj == null)
            {
                lineObj = BodyLineUtils.CloneBodyLine(this.transform, _people.IsMain);
            }
            if (lineLabel == null)
            {
                lineLabel = BodyLineUtils.CloneNumber(this.transform, _people.IsMain);
                numberItem = lineLabel.GetComponent<ThreeDNumberItem>();
            }

        }
        /// <summary>
        /// Skips null fields and changes the active state only where it differs from the requested
        /// one.
        /// </summary>
        public override void SetVis(bool state)
        {

            if (lineObj != null && lineObj.gameObject.activeSelf != state)
                lineObj.gameObject.SetActive(state);
            if (lineLabel != null && lineLabel.gameObject.activeSelf != state)
                lineLabel.gameObject.SetActive(state);
        }
        public override void Refresh()
        {
            // Label and line each check hit data and recording state independently, so neither
            // depends on the other running first.
            RefreashHeadLabel();
            RenderHeadLine(people.CurrentHitData);
        }
        public void RefreashHeadLabel()
        {
            // Head is passed for both bones; only the first is read below.
            RefreshLabel(people.bodyLine.isShowHeadLine, SkeletonType.Head, SkeletonType.Head, lineLabel, BodyLineType.Head);
        }
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.Null)
        {
            if (isShow)
            {

                //双击球并正在录制不显示
                if (people.CurrentHitData == null || people.playerState == PlayerState.Recording && MainUIContext.Instance.currentPage == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    if (lineLabel != null)
                        lineLabel.gameObject.SetActive(false);
                    return;
                }
                //虚拟
                bool isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // True for live capture: ready to record, or recording on the Swing page with
                // Screens or Blank data open.
                bool swingOrTrain = people.playerState == PlayerState.ReadyToRecord || (people.playerState == PlayerState.Recording
                     && MainUIContext.Instance.currentPage == PageType.Swing
                    && (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                      MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Blank)) ? true : false;

                if (lineLabel == null)
                {
                    GameObject tempLabel = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(Client.Utils.RESOURCE_ENUM.IP_BODYLINEUI);
                    if (tempLabel != null)
                    {
                    }
                }
                else
                {
                    // flagRank is -1 for a left-handed grip, which reverses the stored label
                    // direction in both branches below.
                    int flagRank = 1;  //1代表目标点X正方向：右手；flagRank为-1时，其点坐标x.y相反
                    if (!isRightHand)
                        flagRank = -1;
                    if (bodyLine == BodyLineType.Head)
                    {
                        if (swingOrTrain)
                        {

                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 headPosition = people.GetSkeleton(type1).position;
                            Vector3 labelPos = headPosition;
                            // The head's local right axis, expressed in world space, is the
                            // direction both the label and the line follow.
                            Vector3 disPos = people.GetSkeleton(type1).rotation * Vector3.right; ;
                            currentLabelWorldPositon = labelPos;
                            currentLabelDirection = flagRank * disPos;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f), lineLabel);

                            // Only the horizontal part of that axis is compared with world right,
                            // through GetAngleYTwist. The result is negated when isRightHand is
                            // true.
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(disPos.x, 0.0f, disPos.z));
                            currentAngle = isRightHand ? -currentAngle : currentAngle;
                            // Values that round to 0 print "0". Any other value prints its
                            // whole-degree magnitude plus " C" when negative or " O" when
                            // positive. Example: -7.4 prints "7 C" and 18.2 prints "18 O".
                            string showAngle = Mathf.RoundToInt(currentAngle) == 0 ? "0" :
                                           string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0.0f ? " C" : " O");
                            numberItem.RefreshText(showAngle);
                            // The range alert and the update to the train model happen only during
                            // Train playback with Head among the trained items. Otherwise the
                            // number gets its normal colour.
                            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train && MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play && MainUIContext.Instance.TrainActionModel.Contains(TrainObjectState.Head))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.Head);
                                MainUIContext.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Head);
                            }
                            else
                                numberItem.SetNumberNormalColor();

                        }
                        else
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 headPosition = people.GetSkeleton(type1).position;
                            Vector3 labelPos = headPosition;
                            Vector3 disPos = people.GetSkeleton(type1).rotation * Vector3.right;
                            currentLabelWorldPositon = labelPos;
                            currentLabelDirection = flagRank * disPos;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f), lineLabel);

                            // Stored head-turn value for the hit. It is shown without a range
                            // alert.
                            float storeAngle = people.GetStoreValue(HitDataCounterType.HeadTurnAngle);
                            string showAngle = Mathf.RoundToInt(storeAngle) == 0 ? "0" :
                                            string.Format("{0:F0}", Mathf.Abs(storeAngle)) + (storeAngle < 0.0f ? " C" : " O");
                            numberItem.RefreshText(showAngle);
                            numberItem.SetNumberNormalColor();

                        }

                    }

                }
            }
            else
            {
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                    lineLabel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hidden while recording on the Swing page with Swing data open. Otherwise the line shows
        /// only when hitData is non-null and the head line is enabled.
        /// </summary>
        public void RenderHeadLine(HitData hitData)
        {

            bool isHaveHitData = false;//是否有击球点数据：包括单击球，训练场
                                       //双击球并正在录制不显示
            if (people.playerState == PlayerState.Recording && MainUIContext.Instance.currentPage == PageType.Swing &&
                MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {

                isHaveHitData = false;
            }
            //其他情况下参考hitData
            else
            {


                if (hitData != null)
                {
                    isHaveHitData = true;
                }

            }

            if (showBodyLine.isShowHeadLine)
            {
                if (isHaveHitData)
                {
                    var headTransform = people.GetSkeleton(SkeletonType.Head);

                    if (lineObj != null)
                    {

                        if (!lineObj.activeSelf)
                        {
                            lineObj.SetActive(true);
                        }
                        // FromToRotation turns the prefab's right axis onto the head's right axis,
                        // with the line's pivot at the head position.
                        lineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, headTransform.rotation * Vector3.right);
                        lineObj.transform.position = headTransform.position;
                        BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.Head);
                    }

                }
                else
                {
                    // The head line is enabled but there is no usable hit data.
                    BodyLineUtils.SetActiveDown(lineObj);

                }
            }
            else
            {
                if (lineObj != null && lineObj.activeSelf)
                    lineObj.SetActive(false);
            }

        }
        /// <summary>
        /// 冻结显示labelNum
        /// </summary>
        public override void FreezeLabel()
        {

            // Re-places the label from the anchor and direction the last live or stored refresh
            // kept. The text is left unchanged.
            if (lineLabel != null && lineLabel.gameObject.activeSelf)
            {
                Vector3 screenPos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                BodyLineUtils.SetLabelPoistion(screenPos, lineLabel);
            }

        }

    }
}
