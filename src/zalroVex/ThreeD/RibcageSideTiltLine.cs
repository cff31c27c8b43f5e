/*
 * Draws the side-tilt line and side-tilt label for the Spine3 bone of a People model. Refresh
 * places the line first and the label second, and both are hidden when there is no current hit
 * data or while recording on the Swing page with Swing data open. In live states the label
 * measures how far the bone's right axis leaves the horizontal plane, signed by grasp_ClubeStyle,
 * and can report to the training model. In other states it shows a stored side-tilt value. The
 * label's anchor and direction are saved for FreezeLabel.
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
    public class RibcageSideTiltLine : BaseBodyLine
    {
        /// <summary>
        /// 胸腔侧倾标签
        /// </summary>
        public GameObject ribcageSideTiltLabel;

        /// <summary>
        /// 胸腔侧倾线
        /// </summary>
        public GameObject ribcageLineObj;
        /// <summary>
        /// Fetched only when Init clones the label. A label assigned beforehand needs this assigned
        /// too, because RefreshLabel calls it without a null check.
        /// </summary>
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Signed side tilt in degrees from the last live refresh. The range alert and the training
        /// model read it.
        /// </summary>
        float currentAngle;

        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            // Objects are created only while the fields are null, so calling Init again reuses
            // them.
            if (ribcageSideTiltLabel == null)
            {
                ribcageSideTiltLabel = BodyLineUtils.CloneNumber(this.transform, _people.IsMain);
                numberItem = ribcageSideTiltLabel.GetComponent<ThreeDNumberItem>();
            }
          
            if (ribcageLineObj == null)
            {
                ribcageLineObj = BodyLineUtils.CloneBodyLine(this.transform, _people.IsMain);
                // Shortens the line to 0.8 along local x, the axis that RenderRibcageLine aligns
                // with the bone's right axis.
                ribcageLineObj.transform.localScale = new Vector3(0.8f, 1f, 1f);
            }
        }

        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(ribcageSideTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(ribcageLineObj, state);
        }

        public override void Refresh()
        {
            RenderRibcageLine(people.CurrentHitData);
            RefreshRibcageSideTiltLabel();
        }

        #region 胸部侧倾

        /// <summary>
        /// 胸腔侧倾线
        /// </summary>
        public void RenderRibcageLine(HitData hitData)
        {
            bool isCanShow = false;
            // No hit data, or recording on the Swing page with Swing data open, keeps the line
            // hidden. RefreshLabel applies the same rule to the label.
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isCanShow = false;
            }
            else if (hitData != null)
            {
                isCanShow = true;
            }
            if (showBodyLine.isShowRibcageSideTiltLine)
            {
                if (isCanShow)
                {
                    Transform trans = people.GetSkeleton(SkeletonType.Spine3);
                    if (ribcageLineObj != null)
                    {
                        if (!ribcageLineObj.activeSelf)
                            ribcageLineObj.SetActive(true);
                        // Shortest-arc rotation from world right onto the bone's right axis, so
                        // the line tilts with that axis.
                        ribcageLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, trans.rotation * Vector3.right);
                        ribcageLineObj.transform.position = trans.position;
                        BodyLineUtils.SetBodyLineColor(ribcageLineObj, TrainObjectState.SideRibcage);
                    }
                }
                else
                {
                    // The state-based hide goes through SetActiveDown, while the flag-based hide
                    // below switches the line off directly.
                    BodyLineUtils.SetActiveDown(ribcageLineObj);
                }
            }
            else
            {
                if (ribcageLineObj != null && ribcageLineObj.activeSelf)
                {
                    ribcageLineObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 胸腔侧倾标签
        /// </summary>
        public void RefreshRibcageSideTiltLabel()
        {
            RefreshLabel(people.bodyLine.isShowRibcageSideTiltLine, SkeletonType.Spine3, SkeletonType.Spine3, ribcageSideTiltLabel, BodyLineType.RibcageSideTilt);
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
                // Hides the label and returns under the same rule as the line, before
                // CurrentSwingUserInfo is read.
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
                // Blank open. They compute the tilt from the current bone; the other states show a
                // stored value.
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
                    // Only the RibcageSideTilt type is handled; other types leave the label
                    // unchanged.
                    if (bodyLine == BodyLineType.RibcageSideTilt)
                    {
                        if (isRR)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = people.GetSkeleton(type1).rotation * Vector3.right;
                            this.currentLabelWorldPositon = startPos;
                            // The label direction is the bone's right axis times -dir, so it sits
                            // on the side opposite to the twist label of RibcageLine for the same
                            // grasp_ClubeStyle value. It is saved for FreezeLabel.
                            this.currentLabelDirection = -dir*direct;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(this.currentLabelWorldPositon,this.currentLabelDirection,0.65f,0.2f), lineLabel);
                            // Tilt is the angle between the right axis and its horizontal
                            // projection, from 0 to 90. It is positive when the axis points below
                            // horizontal and is then negated when isRight is false. Example: right
                            // (0.94, -0.342, 0) gives 20 and stays 20 when isRight is true, but
                            // gives -20 when isRight is false.
                            Vector3 directH = new Vector3(direct.x, 0, direct.z);
                            float angle = Vector3.Angle(directH, direct);
                            angle = direct.y < 0 ? angle : -angle;
                            angle = isRight ? angle : -angle;
                            this.currentAngle = angle;
                            string angleStr = string.Format("{0:F0}", angle);
                            numberItem.RefreshText(angleStr);
                            TrainObjectState trainObject = TrainObjectState.SideRibcage;
                            // Training feedback requires Train data open, PlayerTrainState Play,
                            // and any of the three ribcage states in the model. Otherwise the
                            // number gets its normal color.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage)
                            || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardRibcage)
                            || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SideRibcage))
                                {
                                    // The alert and the model both receive the signed tilt with
                                    // the SideRibcage state.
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
                            // same side rule, while the number is the stored Spine3SideTiltAngle
                            // in the normal color, and no training update is made.
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.right;
                            Vector3 raycastDirect = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.back;
                            this.currentLabelWorldPositon = startPos;
                            this.currentLabelDirection = -dir * direct;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(this.currentLabelWorldPositon, this.currentLabelDirection, 0.65f,0.2f), lineLabel);
                        
                            float angle = people.GetStoreValue(HitDataCounterType.Spine3SideTiltAngle);
                            string angleStr = string.Format("{0:F0}", angle);
                            numberItem.RefreshText(angleStr);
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

        #endregion
        #region 冻结标签
        /// <summary>
        /// Re-places an active label from the anchor and direction saved by the last RefreshLabel,
        /// with the same 0.65 and 0.2 arguments, and ignores the current pose.
        /// </summary>
        public override void FreezeLabel()
        {
            if (ribcageSideTiltLabel != null)
            {
                if (ribcageSideTiltLabel.gameObject.activeSelf)
                {
                    Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f,0.2f);
                    BodyLineUtils.SetLabelPoistion(pos, ribcageSideTiltLabel);
                }
            }
        }
        #endregion
    }
}
