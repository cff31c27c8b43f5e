/*
 * Draws a lead-wrist angle overlay: one line along the club shaft, one along the lead forearm, an
 * arc surface between them, and a number label. Init builds any missing pieces under this object,
 * and Refresh runs RenderLeadWrist and then RefreashLeadWristLabel. grasp_ClubeStyle true selects
 * the left hand and forearm bones; false selects the right. The arc gets a live forearm-to-club
 * angle only outside recording on the Swing page. The label shows the stored LeadWristSetAngle
 * value, or "0", and is hidden in the states where the knee label would show a live angle.
 * FreezeLabel re-places the label from the anchor saved by RefreshLabel.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.UI.Pad;
using UnityEngine;

namespace zalroVex.ThreeD
{
    public class LeadWrist : BaseBodyLine
    {
        /// <summary>
        /// Number label cloned in Init when null; numberItem below is its text component.
        /// </summary>
        public GameObject LeadWristLabel;
        
        /// <summary>
        /// Line object laid along the club shaft direction.
        /// </summary>
        public GameObject clubLineObj;
        /// <summary>
        /// Arc surface between the club and forearm directions.
        /// </summary>
        public SurfaceModel leadWristSurfaceModel;
        /// <summary>
        /// Line object laid along the lead forearm direction.
        /// </summary>
        public GameObject foreArmXLineObj;

        private float currentAngle;

        /// <summary>
        /// Text component fetched only when Init clones LeadWristLabel.
        /// </summary>
        public ThreeDNumberItem numberItem;

        /// <summary>
        /// Same build pattern as the knee overlay: each piece is instantiated, parented and layered
        /// only while its field is null.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (LeadWristLabel == null)
            {
                LeadWristLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = LeadWristLabel.GetComponent<ThreeDNumberItem>();
            }
            if (clubLineObj == null)
            {
                this.clubLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, this.clubLineObj.transform);
                foreach (var item in clubLineObj.GetComponentsInChildren<Transform>())
                {
                    // Layer 10 is used for the main person and layer 9 otherwise, applied to every
                    // transform in the prefab including its root.
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
            }
            if (foreArmXLineObj == null)
            {
                this.foreArmXLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, this.foreArmXLineObj.transform);
                foreach (var item in foreArmXLineObj.GetComponentsInChildren<Transform>())
                {
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
            }
            if (leadWristSurfaceModel == null)
            {
                GameObject obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
                Common.AddChild(this.transform, obj.transform);
                this.leadWristSurfaceModel = Common.GetComponet<SurfaceModel>(obj);
                foreach (var item in obj.GetComponentsInChildren<Transform>())
                {
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
                this.leadWristSurfaceModel.init();
            }
        }

        /// <summary>
        /// Requires Init to have created leadWristSurfaceModel, because its gameObject is read
        /// directly.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(LeadWristLabel, state);
            BodyLineUtils.SetGameObjectVis(clubLineObj, state);
            BodyLineUtils.SetGameObjectVis(leadWristSurfaceModel.gameObject, state);
            BodyLineUtils.SetGameObjectVis(foreArmXLineObj, state);
        }

        public override void Refresh()
        {
            RenderLeadWrist(people.CurrentHitData);
            RefreashLeadWristLabel();
        }

        /// <summary>
        /// Unlike the knee overlay, this one is also hidden in ReadyToRecord. It is hidden as well
        /// when hitData is null, or while recording on the Swing page with the Swing data type.
        /// </summary>
        public void RenderLeadWrist(zalroVex.Data.HitData hitData)
        {
            bool show = false;
            if (hitData == null || people.playerState == PlayerState.ReadyToRecord ||
                (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
            {
                show = false;
            }
            else
            {
                show = true;
            }
            if (showBodyLine.isShowLeadWrist)
            {
                if (show)
                {
                    if (people != null)
                    {
                        var isleft = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                        var forearmTransform = isleft ? people.GetSkeleton(SkeletonType.LeftHand) : people.GetSkeleton(SkeletonType.RightHand);
                        // The start point is the lead hand bone moved 0.04 units along that bone's
                        // local up axis.
                        Vector3 startPosition = forearmTransform.position + (forearmTransform.rotation * Vector3.up).normalized * .04f;//坐标目录朝上

                        // The club direction is the Club bone's local down axis in world space.
                        Vector3 clubVector = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                        if (clubLineObj != null)
                        {
                            if (!clubLineObj.activeSelf)
                            {
                                clubLineObj.SetActive(true);
                            }
                            // Turns the line's local up axis onto the club direction; the line
                            // starts at the hand point and is scaled to 0.6 on y.
                            clubLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, clubVector.normalized);
                            clubLineObj.transform.position = startPosition;
                            clubLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                            BodyLineUtils.SetBodyLineColor(clubLineObj, TrainObjectState.LeadWrist);
                        }

                        // The axes are mirrored between sides: local right of the left forearm for
                        // a left grip, and local left of the right forearm for a right grip.
                        Vector3 forearmVector = isleft ? people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right : people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                        if (foreArmXLineObj != null)
                        {
                            if (!foreArmXLineObj.activeSelf)
                            {
                                foreArmXLineObj.SetActive(true);
                            }
                            foreArmXLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, forearmVector.normalized);
                            foreArmXLineObj.transform.position = startPosition;
                            foreArmXLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                            BodyLineUtils.SetBodyLineColor(foreArmXLineObj, TrainObjectState.LeadWrist);
                        }

                        if (leadWristSurfaceModel != null)
                        {
                            if (!leadWristSurfaceModel.gameObject.activeSelf)
                            {
                                leadWristSurfaceModel.gameObject.SetActive(true);
                            }
                            Vector3 clubdir = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                            // Forward is the reversed club direction and up is the normal of the
                            // club-forearm plane, so the arc lies in that plane.
                            var dir = Quaternion.LookRotation(-clubdir, Vector3.Cross(clubdir, forearmVector));
                            float angle = 0.0f;
                            // The angle stays 0 while recording on the Swing page, so the arc gets
                            // no opening there. In other states it is the angle between forearm
                            // and club; for example, a forearm perpendicular to the shaft gives
                            // 90.
                            if (people.playerState != PlayerState.Recording ||
                                MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing)
                            {
                                if (isleft)
                                {
                                    Vector3 forearmdir = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                    angle = Vector3.Angle(forearmdir, clubdir);
                                }
                                else
                                {
                                    Vector3 forearmdir = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                    angle = Vector3.Angle(forearmdir, clubdir);
                                }
                            }
                            leadWristSurfaceModel.SetAngle(startPosition, dir, 0.2f, angle);
                            // The surface colour is set with a plain false flag, unlike the knee
                            // arc, which passes its training state.
                            BodyLineUtils.SetSurfaceColor(leadWristSurfaceModel, false);
                        }
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(clubLineObj);
                    BodyLineUtils.SetActiveDown(foreArmXLineObj);
                    if (leadWristSurfaceModel != null)
                    {
                        BodyLineUtils.SetActiveDown(leadWristSurfaceModel.gameObject);
                    }
                }
            }
            else
            {
                // With the flag off, each piece is deactivated only if it is active and not null.
                if (foreArmXLineObj != null && foreArmXLineObj.activeSelf)
                {
                    foreArmXLineObj.SetActive(false);
                }
                if (clubLineObj != null && clubLineObj.activeSelf)
                {
                    clubLineObj.SetActive(false);
                }
                if (leadWristSurfaceModel != null && leadWristSurfaceModel.gameObject.activeSelf)
                {
                    leadWristSurfaceModel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Label visibility reads people.bodyLine.isShowLeadWrist rather than showBodyLine.
        /// </summary>
        private void RefreashLeadWristLabel()
        {
            RefreshLabel(people.bodyLine.isShowLeadWrist, SkeletonType.Spine, SkeletonType.Spine3
                , LeadWristLabel, BodyLineType.LeadWrist);
        }

        /// <summary>
        /// Shows, positions and fills the wrist label from a stored value. It hides the label when
        /// there is no hit data, while recording on the Swing page with the Swing data type, and in
        /// the isSetAngle states.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2,
            GameObject lineLabel, BodyLineType bodyLine = BodyLineType.None)
        {
            if (isShow)
            {
                if (people.CurrentHitData == null
                || (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                        && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                bool grasp_ClubeStyle = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // Same state test as the knee label. Here a true value hides the label instead of
                // showing a live angle.
                bool isSetAngle = people.playerState == PlayerState.ReadyToRecord ||
                        (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing
                        && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank))
                        ? true : false;

                if (lineLabel == null)
                {
                    GameObject bodyLine_UI = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (bodyLine_UI != null)
                    {
                    }
                }
                else
                {
                    int posOffset = 1;
                    if (grasp_ClubeStyle == false)
                    {
                        posOffset = -1;
                    }
                    if (bodyLine == BodyLineType.LeadWrist)
                    {
                        // Covers every state except ReadyToRecord and recording on the Swing page
                        // with Screens or Blank.
                        if (!isSetAngle)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            var clubVector = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                            // Outside recording, or on a page other than Swing, the label shows
                            // the stored LeadWristSetAngle value.
                            if (people.playerState != PlayerState.Recording ||
                                MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing)
                            {
                                if (grasp_ClubeStyle)
                                {
                                    Vector3 spinePosition = people.GetSkeleton(SkeletonType.LeftHand).position;
                                    Vector3 direction = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                                    currentLabelWorldPositon = spinePosition;
                                    currentLabelDirection = direction;
                                    // Anchored at the lead hand along the club's down axis with
                                    // offsets 0.45 and 0.2, the same values FreezeLabel uses; the
                                    // anchor is saved for FreezeLabel.
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.45f, 0.2f), lineLabel);
                                    var leadWristAngle = people.GetStoreValue(HitDataCounterType.LeadWristSetAngle);
                                    numberItem.RefreshText(string.Format("{0:F0}", leadWristAngle));
                                }
                                else
                                {
                                    Vector3 spinePosition = people.GetSkeleton(SkeletonType.RightHand).position;
                                    Vector3 direction = people.GetSkeleton(SkeletonType.Club).rotation * Vector3.down;
                                    currentLabelWorldPositon = spinePosition;
                                    currentLabelDirection = direction;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.45f, 0.2f), lineLabel);
                                    var leadWristAngle = people.GetStoreValue(HitDataCounterType.LeadWristSetAngle);
                                    numberItem.RefreshText(string.Format("{0:F0}", leadWristAngle));
                                }
                            }
                            else
                            {
                                // While recording on the Swing page, the label reads "0".
                                numberItem.RefreshText("0");
                            }
                            // Both branches above end with the normal number colour; no training
                            // alert is applied to this label.
                            numberItem.SetNumberNormalColor();
                        }
                        else
                        {
                            // In ReadyToRecord, or while recording on the Swing page with Screens
                            // or Blank, the label is hidden.
                            if (lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                // With the flag off, the label is deactivated only if it is currently active.
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                {
                    lineLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Re-places an active label from the saved anchor with the 0.45 and 0.2 offsets, so it
        /// stays put while the bones keep moving.
        /// </summary>
        public override void FreezeLabel()
        {
            if (LeadWristLabel != null && LeadWristLabel.gameObject.activeSelf)
            {
                var newPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.45f, 0.2f);
                BodyLineUtils.SetLabelPoistion(newPosition, LeadWristLabel);
            }
        }
    }
}
