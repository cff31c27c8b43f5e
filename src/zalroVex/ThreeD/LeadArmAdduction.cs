/*
 * Draws the lead arm angle for one person in the 3D view: two short lines from the lead shoulder
 * joint, one along the arm and one along the upper spine's side axis, plus a surface patch
 * spanning the angle between them and a number label. The lead arm is the left arm for a
 * right-hand grip and the right arm otherwise. Refresh draws the lines and surface first and then
 * updates the label. The label measures the angle between the same two directions the lines use,
 * so the number matches the drawn arc. When the pose is not live, the label shows the stored
 * per-swing value or "0", and FreezeLabel places it again from the saved anchor.
 */
using Client.Effect;
using UnityEngine;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// 左臂外展
    /// </summary>
    public class LeadArmAdduction : BaseBodyLine
    {
        /// <summary>
        /// Number label, cloned in Init when it is unassigned; numberItem is taken from it at that
        /// time.
        /// </summary>
        public GameObject LeadArmAdductionLabel;
        public GameObject armXLineObj;
        /// <summary>
        /// Line along the upper spine's side axis; it starts at the same point as armXLineObj.
        /// </summary>
        public GameObject spine3XLineObj;

        /// <summary>
        /// Surface patch between the spine and arm directions; it is sized from the angle between
        /// them.
        /// </summary>
        public SurfaceModel leadArmAdductionModel;
        
        public ThreeDNumberItem numberItem;

        /// <summary>
        /// Angle from Vector3.Angle, so it is unsigned and always between 0 and 180 degrees.
        /// </summary>
        private float currentAngle;
        
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people,_showBodyLine);
            if (LeadArmAdductionLabel == null)
            {
                LeadArmAdductionLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = LeadArmAdductionLabel.GetComponent<ThreeDNumberItem>();
            }

            // Both lines are built from the same prefab and parented under this transform.
            if (spine3XLineObj == null)
            {
                spine3XLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, spine3XLineObj.transform);
                
                foreach (var t in spine3XLineObj.GetComponentsInChildren<Transform>())
                {
                    // Every child, not only the root, is put on layer 10 for the main person and
                    // layer 9 otherwise.
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
                
            }
            if (armXLineObj == null)
            {
                armXLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, armXLineObj.transform);
                
                foreach (var t in armXLineObj.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
                
            }
            if (leadArmAdductionModel == null)
            {
                var go = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
                Common.AddChild(transform, go.transform);
                // The surface prefab is parented and relayered like the lines, and its init runs
                // once, right after creation.
                leadArmAdductionModel = Common.GetComponet<SurfaceModel>(go);

                foreach (var t in go.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
                
                leadArmAdductionModel.init();
            }
        }



        /// <summary>
        /// Must be called after Init: the line and surface objects are read through .gameObject
        /// with no null check.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(LeadArmAdductionLabel,state);
            BodyLineUtils.SetGameObjectVis(armXLineObj,state);
            BodyLineUtils.SetGameObjectVis(spine3XLineObj.gameObject,state);
            BodyLineUtils.SetGameObjectVis(leadArmAdductionModel.gameObject, state);
        }

        /// <summary>
        /// Draws the geometry first, then updates the label.
        /// </summary>
        public override void Refresh()
        {
            RenderLeadArmAdduction(people.CurrentHitData);
            RefreashLeadArmAdductionLabel();
        }

        #region 左臂外展 RenderLeadArmAdduction
        /// <summary>
        /// 左臂外展
        /// </summary>
        public void RenderLeadArmAdduction(HitData hitData)
        {
            // Closed while recording on the swing page with swing data open; otherwise open only
            // when hit data exists.
            bool IsOpen = false;
            if (people.playerState == PlayerState.Recording
                && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing
            )
            {
                IsOpen = false;
            }
            else
            {
                if (hitData!=null)
                {
                    IsOpen = true;
                }
            }
            if (showBodyLine.isShowLeadArmAdduction)
            {
                if (IsOpen)
                {
                    var isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                    // A right-hand grip makes the left arm the lead arm; any other grip uses the
                    // right arm.
                    var armPoint = isRightHand ? people.GetSkeleton(SkeletonType.LeftArm) : people.GetSkeleton(SkeletonType.RightArm);
                    // Both lines start 0.04 units along the lead arm joint's local up axis, so
                    // they begin just off the joint.
                    var startPosition = armPoint.position + (armPoint.rotation * Vector3.up).normalized * 0.04f;

                    // Spine side direction toward the lead arm: local right for a right-hand grip
                    // and local left otherwise.
                    var spine3YDir = people.GetSkeleton(SkeletonType.Spine3).rotation * (isRightHand ? Vector3.right : Vector3.left);
                    if (spine3XLineObj != null)
                    {
                        if (!spine3XLineObj.activeSelf)
                        {
                            spine3XLineObj.SetActive(true);
                        }

                        // Turns the prefab so its local up axis points along the spine direction;
                        // the 0.6 y scale shortens it along that axis.
                        spine3XLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, spine3YDir.normalized);
                        spine3XLineObj.transform.position = startPosition;
                        spine3XLineObj.transform.localScale = new Vector3(1f, .6f, 1f);
                        BodyLineUtils.SetBodyLineColor(spine3XLineObj,TrainObjectState.LeadArmAdduction);
                    }
                    // Arm direction is the lead arm joint's local axis pointing away from the
                    // body, mirrored between the two grips.
                    var armXDir = isRightHand ? people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.left : people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.right;
                    if (armXLineObj != null)
                    {
                        if (!armXLineObj.activeSelf)
                        {
                            armXLineObj.SetActive(true);
                        }

                        armXLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, armXDir.normalized);
                        armXLineObj.transform.position = startPosition;
                        armXLineObj.transform.localScale = new Vector3(1f, .6f, 1f);
                        BodyLineUtils.SetBodyLineColor(armXLineObj,TrainObjectState.LeadArmAdduction);
                    }

                    if (leadArmAdductionModel != null)
                    {
                        if (!leadArmAdductionModel.gameObject.activeSelf)
                        {
                            leadArmAdductionModel.gameObject.SetActive(true);
                        }
                        // The surface faces opposite the arm direction, with its up along the
                        // normal of the plane the two directions span.
                        Quaternion rot = Quaternion.LookRotation(-armXDir, Vector3.Cross(armXDir, spine3YDir));
                        // For example, an arm at right angles to the spine side axis gives 90,
                        // which is the same value the label shows while live.
                        float angle = Vector3.Angle(spine3YDir, armXDir);
                        leadArmAdductionModel.SetAngle(startPosition,rot, 0.20f, angle);
                        BodyLineUtils.SetSurfaceColor(leadArmAdductionModel,false);
                    }

                }
                else
                {
                    // Not open: lines and surface are hidden, but they stay created for reuse.
                    BodyLineUtils.SetActiveDown(spine3XLineObj);

                    BodyLineUtils.SetActiveDown(armXLineObj);

                    if (leadArmAdductionModel!=null)
                    {
                        BodyLineUtils.SetActiveDown(leadArmAdductionModel.gameObject);
                    }
                }


            }
            else
            {
                // Flag off: every geometry object that is currently active is turned off.
                if (armXLineObj != null && armXLineObj.activeSelf)
                {
                    armXLineObj.SetActive(false);
                }
                
                if (spine3XLineObj != null && spine3XLineObj.activeSelf)
                {
                    spine3XLineObj.SetActive(false);
                }

                if (leadArmAdductionModel!=null&& leadArmAdductionModel.gameObject.activeSelf)
                {
                    leadArmAdductionModel.gameObject.SetActive(false);
                }
            }
        }
        #endregion
        
        #region 左臂外展值
        /// <summary>
        /// 刷新文本
        /// </summary>
        private void RefreashLeadArmAdductionLabel()
        {
            RefreshLabel(people.bodyLine.isShowLeadArmAdduction,
                SkeletonType.Spine, SkeletonType.Spine3, LeadArmAdductionLabel, BodyLineType.LeadArmAdduction);
        }

        /// <summary>
        /// Same gating as the knee label: hit data, recording state, page and open data type decide
        /// whether the value is live, stored or hidden.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.Spine)
        {
            if (isShow)
            {
                // No hit data, or recording on the swing page with swing data open, hides the
                // label and returns.
                if (people.CurrentHitData == null
                    || (
                        people.playerState == PlayerState.Recording
                        && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                        && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing
                    )
                    )
                {
                    if (lineLabel!=null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }

                var isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // Live when ready to record, or recording on the swing page with Screens or Blank
                // data open.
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
                    int direction = 1;
                    if (!isRightHand)//左挥
                    {
                        direction = -1;
                    }

                    if (bodyLine == BodyLineType.LeadArmAdduction)
                    {
                        if (isOpen)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);

                            // The label is anchored at the lead arm joint, offset 0.15 along the
                            // arm's local axis opposite the arm line direction.
                            if (isRightHand)
                            {
                                var pos1 = people.GetSkeleton(SkeletonType.LeftArm).position;
                                var dir1 = people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;
                                // Saved so FreezeLabel can place the label again without the
                                // skeleton.
                                currentLabelWorldPositon = pos1;
                                currentLabelDirection = dir1;
                                var labelPosition = BodyLineUtils.CalculateLabelPosition(pos1, dir1, 0.15f,0f);

                                BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                                Quaternion leftArmRot = people.GetSkeleton(SkeletonType.LeftArm).rotation;
                                Vector3 leftArmDir = leftArmRot * Vector3.left;
                                Quaternion spine3Rot = people.GetSkeleton(SkeletonType.Spine3).rotation;
                                Vector3 spine3Dir = spine3Rot * Vector3.right;
                                // Uses the same two directions as armXDir and spine3YDir in
                                // RenderLeadArmAdduction, so the value equals the surface's angle;
                                // F0 rounds it, e.g. 87.6 gives "88".
                                currentAngle = Vector3.Angle(leftArmDir, spine3Dir);
                                string desc = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(desc);
                            }
                            else
                            {
                                var pos1 = people.GetSkeleton(SkeletonType.RightArm).position;
                                var dir1 = people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left;
                                currentLabelWorldPositon = pos1;
                                currentLabelDirection = dir1;
                                var labelPosition = BodyLineUtils.CalculateLabelPosition(pos1, dir1, 0.15f,0f);

                                BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                                Quaternion leftArmRot = people.GetSkeleton(SkeletonType.RightArm).rotation;
                                Vector3 leftArmDir = leftArmRot * Vector3.right;
                                Quaternion spine3Rot = people.GetSkeleton(SkeletonType.Spine3).rotation;
                                Vector3 spine3Dir = spine3Rot * Vector3.left;
                                currentAngle = Vector3.Angle(leftArmDir, spine3Dir);
                                string desc = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(desc);
                            }

                            // Alerts and train model updates happen only in Train data during
                            // Play, and only when the train model contains this object; otherwise
                            // the normal colour is set.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train
                                && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play
                                && MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadArmAdduction))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.LeadArmAdduction);
                                MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadArmAdduction);
                            }
                            else
                            {
                                numberItem.SetNumberNormalColor();
                            }
                        }
                        else
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);

                            // Recording on the swing page, with neither Swing, Screens nor Blank
                            // data open, shows a fixed "0".
                            if (people.playerState == PlayerState.Recording
                                && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                            {
                                numberItem.RefreshText("0");
                                numberItem.SetNumberNormalColor();
                            }
                            else
                            {
                                if (isRightHand)
                                {
                                    var pos1 = people.GetSkeleton(SkeletonType.LeftArm).position;
                                    var dir1 = people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;
                                    currentLabelWorldPositon = pos1;
                                    currentLabelDirection = dir1;
                                    var labelPosition = BodyLineUtils.CalculateLabelPosition(pos1, dir1, 0.15f,0f);

                                    BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                                    // The stored per-swing value replaces the live angle; the
                                    // label is still anchored to the live arm joint.
                                    float angle = people.GetStoreValue(HitDataCounterType.LeadArmAdduction);
                                    string desc = string.Format("{0:F0}", angle);
                                    numberItem.RefreshText(desc);
                                }
                                else
                                {
                                    var pos1 = people.GetSkeleton(SkeletonType.RightArm).position;
                                    var dir1 = people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left;
                                    currentLabelWorldPositon = pos1;
                                    currentLabelDirection = dir1;
                                    var labelPosition = BodyLineUtils.CalculateLabelPosition(pos1, dir1, 0.15f,0f);

                                    BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                                    float angle = people.GetStoreValue(HitDataCounterType.LeadArmAdduction);
                                    string desc = string.Format("{0:F0}", angle);
                                    numberItem.RefreshText(desc);
                                }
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

        #region 冻结
        /// <summary>
        /// Uses the 0.15 and 0 offsets from RefreshLabel, so the frozen label sits where the last
        /// live or stored update put it.
        /// </summary>
        public override void FreezeLabel()
        {
            if (LeadArmAdductionLabel!=null && LeadArmAdductionLabel.gameObject.activeSelf)
            {
                var labelPosition =BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.15f,0f);

                BodyLineUtils.SetLabelPoistion(labelPosition, LeadArmAdductionLabel);
            }
        }
        #endregion

    }
}
