/*
 * Draws a line and a number label for the forward or backward tilt of the Spine3 bone of a People
 * model. Refresh places the line first and the label second. Both are hidden when there is no
 * current hit data, or while recording on the Swing page with Swing data open. In ReadyToRecord,
 * or while recording with Screens or Blank open, the label computes the angle from the bone's
 * current forward axis. In other states it shows a value stored on the People object. The label's
 * anchor and direction are saved so FreezeLabel can place it again.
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
    /// <summary>
    /// Works on one cloned line object and one cloned number label, both created under this
    /// transform. Init has to run first because it creates the objects that every other member
    /// uses.
    /// </summary>
    public class RibcageForwardTiltLine : BaseBodyLine
    {
        /// <summary>
        /// 胸腔前倾／后仰标签
        /// </summary>
        public GameObject ribcageForwardTiltLabel;

        /// <summary>
        /// 胸腔前倾／后仰线
        /// </summary>
        public GameObject ribcageForwardLineObj;

        /// <summary>
        /// Text component of the label, fetched only when Init clones the label. A label assigned
        /// beforehand needs this assigned along with it, because RefreshLabel writes to it without
        /// a null check.
        /// </summary>
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Last live tilt in degrees, signed as RefreshLabel computes it. Only the live branch
        /// writes it, and the range alert and the training model read it there.
        /// </summary>
        float currentAngle;

        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            // Objects are cloned only while the fields are null. Calling Init again, or assigning
            // them beforehand, reuses the existing objects instead of making duplicates.
            if (ribcageForwardTiltLabel == null)
            {
                ribcageForwardTiltLabel = BodyLineUtils.CloneNumber(this.transform, _people.IsMain);
                numberItem = ribcageForwardTiltLabel.GetComponent<ThreeDNumberItem>();
            }
            if (ribcageForwardLineObj == null)
            {
                ribcageForwardLineObj = BodyLineUtils.CloneBodyLine(this.transform, _people.IsMain);
            }
        }

        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(ribcageForwardTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(ribcageForwardLineObj, state);
        }

        /// <summary>
        /// Both steps read the current pose and people.CurrentHitData at the time of the call, so
        /// this has to run again for the display to follow a new pose.
        /// </summary>
        public override void Refresh()
        {
            RenderRibcageForwardLine(people.CurrentHitData);
            RefreshRibcageForwardTiltLabel();
        }

        #region 胸部前倾／后仰

        /// <summary>
        /// 胸部前倾／后仰
        /// </summary>
        public void RenderRibcageForwardLine(HitData hitData)
        {
            // Starts as hidden, so the line stays hidden when there is no hit data. Recording on
            // the Swing page with Swing data open hides it even when hit data exists. RefreshLabel
            // uses the same rule, so the line and the label disappear together.
            bool isCanShow = false;
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isCanShow = false;
            }
            else if (hitData != null)
            {
                isCanShow = true;
            }
            // With the showBodyLine flag off, the line is switched off directly. The state-based
            // hide goes through SetActiveDown instead.
            if (showBodyLine.isShowRibcageForwardTiltLine)
            {
                if (isCanShow)
                {
                    Vector3 skeletonPos = people.GetSkeleton(SkeletonType.Spine3).position;
                    if (ribcageForwardLineObj != null)
                    {
                        if (!ribcageForwardLineObj.activeSelf)
                            ribcageForwardLineObj.SetActive(true);
                        // Euler(0, -90, 0) maps local x onto local z, so the line's x-axis lies
                        // along the Spine3 forward axis, which is the same axis whose tilt the
                        // label measures.
                        ribcageForwardLineObj.transform.rotation = people.GetSkeleton(SkeletonType.Spine3).rotation * Quaternion.Euler(new Vector3(0f, -90f, 0));
                        ribcageForwardLineObj.transform.position = skeletonPos;
                        BodyLineUtils.SetBodyLineColor(ribcageForwardLineObj, TrainObjectState.ForwardRibcage);
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(ribcageForwardLineObj);
                }
            }
            else
            {
                if (ribcageForwardLineObj != null && ribcageForwardLineObj.activeSelf)
                {
                    ribcageForwardLineObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 胸部前倾／后仰标签
        /// </summary>
        public void RefreshRibcageForwardTiltLabel()
        {
            RefreshLabel(people.bodyLine.isShowRibcageForwardTiltLine, SkeletonType.Spine3, SkeletonType.Spine3, ribcageForwardTiltLabel, BodyLineType.RibcageForwardTilt);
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
                // Hides the label and returns early under the same rule as the line. The hit data
                // check also runs before CurrentSwingUserInfo is read.
                if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // True in the live states: ReadyToRecord, or recording on the Swing page with
                // Screens or Blank open. These states compute the angle from the bone's current
                // pose. Every other state that reaches here shows a stored value.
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
                    // Only RibcageForwardTilt is handled; any other type leaves the label as it
                    // is.
                    if (bodyLine == BodyLineType.RibcageForwardTilt)
                    {
                        if (isRR)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = people.GetSkeleton(type1).rotation * Vector3.right;
                            Vector3 Spine3Direct = people.GetSkeleton(SkeletonType.Spine3).rotation * Vector3.forward;
                            // The anchor and direction are saved so FreezeLabel can recompute this
                            // exact position with the same 0.65 and 0.2 arguments.
                            this.currentLabelWorldPositon = startPos;
                            this.currentLabelDirection=Spine3Direct;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startPos, Spine3Direct, 0.65f,0.2f), lineLabel);
                            // Tilt is the angle between the Spine3 forward axis and its projection
                            // on the horizontal plane, so it lies between 0 and 90, and the sign
                            // comes from y. Example: forward (0, 0.5, 0.866) projects to (0, 0,
                            // 0.866) and gives 30. With y = -0.5 it gives -30, shown as "-30".
                            Vector3 directH = new Vector3(Spine3Direct.x, 0, Spine3Direct.z);
                            float angle = Vector3.Angle(directH, Spine3Direct);
                            angle = Spine3Direct.y < 0 ? -angle : angle;
                            this.currentAngle = angle;
                            string angleStr = string.Format("{0:F0}", angle);
                            numberItem.RefreshText(angleStr);
                           
                            // Training feedback applies only while Train data is open and
                            // PlayerTrainState is Play, and only if the training model contains
                            // any of the three ribcage states. Otherwise the number gets its
                            // normal color.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                            {
                                if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.Ribcage)
                            || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.ForwardRibcage)
                            || MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.SideRibcage))
                                {
                                    TrainObjectState trainObject = TrainObjectState.ForwardRibcage;
                                    // The alert and the model both receive the signed angle with
                                    // the ForwardRibcage state, even when the model contains only
                                    // one of the other ribcage states.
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
                            // Non-live branch. The label is still anchored on the live Spine3
                            // bone, but the number is the stored Spine3ForwardTiltAngle. It is
                            // always shown in the normal color, and nothing is sent to the
                            // training model.
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 startPos = people.GetSkeleton(type1).position;
                            Vector3 endPos = startPos;
                            Vector3 direct = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.right;
                            Vector3 raycastDirect = Quaternion.Euler(people.CurrentHitData.skeletonsData[(int)type1].rotation) * Vector3.back;
                            Vector3 Spine3Direct = people.GetSkeleton(SkeletonType.Spine3).rotation * Vector3.forward;
                            this.currentLabelWorldPositon = startPos;
                            this.currentLabelDirection = Spine3Direct;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(startPos, Spine3Direct, 0.65f,0.2f), lineLabel);
                          
                            float angle = people.GetStoreValue(HitDataCounterType.Spine3ForwardTiltAngle);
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
        /// Repositions the label from the anchor and direction saved by the last RefreshLabel, not
        /// from the current pose. An inactive or null label is left untouched.
        /// </summary>
        public override void FreezeLabel()
        {
            if (ribcageForwardTiltLabel != null)
            {
                if (ribcageForwardTiltLabel.gameObject.activeSelf)
                {
                    Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f,0.2f);
                    BodyLineUtils.SetLabelPoistion(pos, ribcageForwardTiltLabel);
                }
            }
        }
        #endregion
    }
}
