/*
 * Draws the twist line and twist label for the Spine3 bone of a People model. Refresh places the
 * line first and the label second, and both are hidden when there is no current hit data or while
 * recording on the Swing page with Swing data open. The line shows when either the twist flag or
 * the side-tilt flag of showBodyLine is on; the label follows only the twist flag. In live states
 * the label computes the twist from the bone's current right axis and can feed the training model.
 * Otherwise it shows a stored twist value.
 */
using zalroVex.Data;
using zalroVex.UI.Pad;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using Client.Effect;
using Com.Torvafen.ZalroVexPro.Model;
namespace zalroVex.ThreeD
{
    public class RibcageLine : BaseBodyLine
    {
        /// <summary>
        /// 胸腔扭腰线
        /// </summary>
        public GameObject lineObj;

        /// <summary>
        /// 胸腔扭腰标签
        /// </summary>
        public GameObject lineLabel;

        /// <summary>
        /// Fetched only when Init clones the label. A label assigned beforehand needs this assigned
        /// too, because RefreshLabel calls it without a null check.
        /// </summary>
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Signed twist in degrees from the last live refresh, after the isRight sign flip. The
        /// range alert and the training model read it.
        /// </summary>
        float currentAngle;

        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            // Cloning happens only while the fields are null, so a repeated Init reuses the
            // existing objects.
            if (lineObj == null)
            {
                lineObj = BodyLineUtils.CloneBodyLine(this.transform, _people.IsMain);
                // Shrinks the cloned line to 0.8 along its local x-axis, which is the axis
                // RenderRibcageLine turns onto the bone's right axis.
                lineObj.transform.localScale = new Vector3(0.8f, 1f, 1f);
            }
            if (lineLabel == null)
            {
                lineLabel = BodyLineUtils.CloneNumber(this.transform, _people.IsMain);
                numberItem = lineLabel.GetComponent<ThreeDNumberItem>();
            }
        }

        /// <summary>
        /// Changes only the objects whose active state differs from the requested one, and skips
        /// null objects.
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

        /// <summary>
        /// Both steps read the pose and people.CurrentHitData at call time, so this has to run
        /// again for the display to follow the model.
        /// </summary>
        public override void Refresh()
        {
            RenderRibcageLine(people.CurrentHitData);
            RefreashRibcageLabel();
        }

        #region 胸部扭腰
        /// <summary>
        /// 标签
        /// </summary>
        public void RefreashRibcageLabel()
        {
            RefreshLabel(people.bodyLine.isShowRibcageLine, SkeletonType.Spine3, SkeletonType.Spine3, lineLabel, BodyLineType.Ribcage);
        }

        #endregion
        #region Refresh
        /// <summary>
        /// 绑定标签
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="type1"></param>
        /// <param name="type2"></param>
        /// <param name="lineLabel"></param>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.Multi)
        {
            if (isShow)
            {
                // No hit data, or recording on the Swing page with Swing data open, hides the
                // label and returns. RenderRibcageLine hides the line under the same rule.
                if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // Live states are ReadyToRecord, or recording on the Swing page with Screens or
                // Blank open. Only these compute the twist from the current bone and may reach the
                // training model.
                bool isRR = people.playerState == PlayerState.ReadyToRecord || (people.playerState == PlayerState.Recording &&
                          MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                          (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                           MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank));
                if (lineLabel == null)
                {
                    //如果朝向标签为空，则在室内位置生成Label
                    GameObject bodyline = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (bodyline != null)
                    {
                    }
                }
                else
                {
                    int dir = 1;
                    if (!isRight)
                    {
                        dir = -1;
                    }
                    // Only the Ribcage type is handled; any other type leaves the label unchanged.
                    if (bodyLine == BodyLineType.Ribcage)
                    {
                        if (isRR)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = people.GetSkeleton(type1).rotation * Vector3.right;
                            TrainObjectState trainObject = TrainObjectState.Ribcage;
                            if (bodyLine == BodyLineType.Ribcage)
                            {
                                this.currentLabelWorldPositon = startPos;
                                // The label direction is the bone's right axis times dir, and dir
                                // is -1 when grasp_ClubeStyle is false, so the label switches
                                // sides with that flag. The anchor and direction are saved for
                                // FreezeLabel.
                                this.currentLabelDirection = dir * direct;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startPos, this.currentLabelDirection, 0.4f,0.2f), lineLabel);                             
                                // GetAngleYTwist compares world right with the horizontal
                                // projection of the bone's right axis. The result is negated when
                                // isRight is true.
                                currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(direct.x, 0, direct.z));
                                currentAngle = isRight ? -currentAngle : currentAngle;
                                // Text is the whole-degree magnitude followed by " C" for a
                                // negative angle or " O" for a positive one, or "0" when the angle
                                // rounds to zero. Example: -12.6 rounds to -13, giving "13 C"; 0.4
                                // rounds to 0 and shows "0".
                                string angleStr = (Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0 ? " C" : " O") : "0");
                                numberItem.RefreshText(angleStr);
                                trainObject = TrainObjectState.Ribcage;
                            }
                            // Training feedback requires Train data open, PlayerTrainState Play,
                            // and any of the three ribcage states in the training model. Otherwise
                            // the number gets its normal color.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage)
                                || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardRibcage)
                                || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SideRibcage))
                                {
                                    // The alert and the model both receive the signed twist with
                                    // the Ribcage state, whichever ribcage state the model
                                    // actually contains.
                                    BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, trainObject);
                                    
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, trainObject);
                                   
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
                            // Non-live branch. The label is anchored on the live bone with the
                            // same side rule, while the number is the stored Spine3TurnAngle in
                            // the same C/O format and the normal color.
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.right;
                            Vector3 raycastDirect = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.back;
                            if (bodyLine == BodyLineType.Ribcage)
                            {
                                this.currentLabelWorldPositon = startPos;
                                this.currentLabelDirection = dir * direct;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startPos, this.currentLabelDirection, 0.4f,0.2f), lineLabel);
                            
                                float angle = people.GetStoreValue(HitDataCounterType.Spine3TurnAngle);
                                string angleStr = (Mathf.RoundToInt(angle) != 0 ? string.Format("{0:F0}", Mathf.Abs(angle)) + (angle < 0 ? " C" : " O") : "0");
                                numberItem.RefreshText(angleStr);
                                numberItem.SetNumberNormalColor();
                            }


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
        #endregion
        #region 胸部扭腰线
        /// <summary>
        /// 胸部扭腰线
        /// </summary>
        public void RenderRibcageLine(HitData hitData)
        {
            bool isCanShow = false;
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isCanShow = false;
            }
            else if (hitData != null)
            {
                isCanShow = true;
            }
            // The line stays visible for the side-tilt flag as well as for the twist flag.
            if (showBodyLine.isShowRibcageLine || showBodyLine.isShowRibcageSideTiltLine)
            {
                if (isCanShow)
                {
                    Transform trans = people.GetSkeleton(SkeletonType.Spine3);
                    if (lineObj != null)
                    {
                        if (!lineObj.activeSelf)
                            lineObj.SetActive(true);
                        // FromToRotation turns world right onto the bone's right axis by the
                        // shortest arc, so the line follows that axis without taking on the bone's
                        // roll around it.
                        lineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, trans.rotation * Vector3.right);
                        lineObj.transform.position = trans.position;
                        // When both flags are on, both colors are applied and the SideRibcage one
                        // comes last.
                        if (showBodyLine.isShowRibcageLine)
                        {
                            BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.Ribcage);
                        }
                        if (showBodyLine.isShowRibcageSideTiltLine)
                        {
                            BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.SideRibcage);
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
            else
            {
                if (lineObj != null && lineObj.activeSelf)
                {
                    lineObj.SetActive(false);
                }
            }
        }
        #endregion
        #region 冻结标签
        /// <summary>
        /// Re-places an active label from the anchor and direction saved by the last RefreshLabel,
        /// without reading the current pose.
        /// </summary>
        public override void FreezeLabel()
        {

            if (lineLabel != null)
            {
                if (lineLabel.gameObject.activeSelf)
                {
                    Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f,0.2f);
                    BodyLineUtils.SetLabelPoistion(pos, lineLabel);
                }
            }

        }
        #endregion
    }
}
