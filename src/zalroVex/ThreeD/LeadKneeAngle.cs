/*
 * Draws a lead-knee angle overlay on a 3D body: one line along the thigh, one along the shin, an
 * arc surface between them, and a floating number label. Init builds any of these pieces that are
 * not already assigned and parents them under this object. Refresh then runs RenderLeadKneeAngle
 * for the lines and arc, and RefreashLeadKneeAngleLabel for the number, so Init has to run before
 * Refresh. grasp_ClubeStyle picks the side: true uses the left leg bones and false uses the right.
 * Depending on player state and the open page and data type, the label shows either a live angle
 * computed from the bones or a stored LeadKnee value, and FreezeLabel re-places it from the anchor
 * that RefreshLabel last saved.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.UI.Pad;
using UnityEngine;

namespace zalroVex.ThreeD
{
    public class LeadKneeAngle : BaseBodyLine
    {
        /// <summary>
        /// Number label cloned by BodyLineUtils.CloneNumber in Init when this field is null;
        /// RefreshLabel turns it on and off and positions it.
        /// </summary>
        public GameObject LeadKneeAngleLabel;
        /// <summary>
        /// Line object laid along the lead thigh, placed at the knee start point by
        /// RenderLeadKneeAngle.
        /// </summary>
        public GameObject LeadUpLegLineObj;
        /// <summary>
        /// Line object laid along the lead shin, sharing the thigh line's start point.
        /// </summary>
        public GameObject LeadDownLegLineObj;
        /// <summary>
        /// Arc surface drawn between the thigh and shin directions, sized by the angle between
        /// them.
        /// </summary>
        public SurfaceModel LeadKneeAngleModel;
        /// <summary>
        /// Last live knee angle in degrees (0 to 180, from Vector3.Angle), set only in the
        /// live-angle branch of RefreshLabel and passed to the training alert.
        /// </summary>
        private float currentAngle;
        /// <summary>
        /// Text component of LeadKneeAngleLabel; Init fetches it only in the same step that clones
        /// the label.
        /// </summary>
        public ThreeDNumberItem numberItem;

        /// <summary>
        /// Each piece is created only while its field is null, so objects assigned beforehand are
        /// kept and a second call adds no duplicates. base.Init runs first, before the layer loops
        /// below read this.people.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (LeadKneeAngleLabel == null)
            {
                LeadKneeAngleLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = LeadKneeAngleLabel.GetComponent<ThreeDNumberItem>();
            }
            if (LeadUpLegLineObj == null)
            {
                this.LeadUpLegLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, this.LeadUpLegLineObj.transform);
                foreach (var item in LeadUpLegLineObj.GetComponentsInChildren<Transform>())
                {
                    // GetComponentsInChildren includes the root transform, so the whole prefab
                    // gets layer 10 when this person IsMain and layer 9 otherwise.
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
            }
            if (LeadDownLegLineObj == null)
            {
                this.LeadDownLegLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, this.LeadDownLegLineObj.transform);
                foreach (var item in LeadDownLegLineObj.GetComponentsInChildren<Transform>())
                {
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
            }
            if (LeadKneeAngleModel == null)
            {
                GameObject obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
                Common.AddChild(this.transform, obj.transform);
                this.LeadKneeAngleModel = Common.GetComponet<SurfaceModel>(obj);
                foreach (var item in obj.GetComponentsInChildren<Transform>())
                {
                    item.gameObject.layer = this.people.IsMain ? 10 : 9;
                }
                // init runs after the object has been parented and its layers set.
                this.LeadKneeAngleModel.init();
            }
        }

        /// <summary>
        /// Applies one visibility state to the label, both lines and the arc. It reads
        /// LeadKneeAngleModel.gameObject directly, so Init must have created the model first.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(LeadKneeAngleLabel, state);
            BodyLineUtils.SetGameObjectVis(LeadUpLegLineObj, state);
            BodyLineUtils.SetGameObjectVis(LeadDownLegLineObj, state);
            BodyLineUtils.SetGameObjectVis(LeadKneeAngleModel.gameObject, state);
        }

        /// <summary>
        /// Lines and arc are updated first, then the label, both from people.CurrentHitData.
        /// </summary>
        public override void Refresh()
        {
            RenderLeadKneeAngle(people.CurrentHitData);
            RefreashLeadKneeAngleLabel();
        }

        /// <summary>
        /// Hides the overlay while recording on the Swing page with the Swing data type, or when
        /// hitData is null; otherwise it shows the overlay if showBodyLine.isShowLeadKneeAnlge is
        /// set. hitData only affects this choice and is not read further.
        /// </summary>
        public void RenderLeadKneeAngle(zalroVex.Data.HitData hitData)
        {
            bool show = false;
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                show = false;
            }
            else if (hitData != null)
            {
                show = true;
            }
            if (showBodyLine.isShowLeadKneeAnlge)
            {
                if (show)
                {
                    var isleft = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                    var upLegTransform = isleft ? people.GetSkeleton(SkeletonType.LeftUpLeg) : people.GetSkeleton(SkeletonType.RightUpLeg);
                    var downLegTransform = isleft ? people.GetSkeleton(SkeletonType.LeftLeg) : people.GetSkeleton(SkeletonType.RightLeg);
                    // The start point sits on the knee bone, pushed 0.06 units along that bone's
                    // local left axis (left grip) or right axis (right grip), so the lines and arc
                    // lie beside the leg rather than inside it.
                    Vector3 startPosition = downLegTransform.position + (downLegTransform.rotation * (isleft ? Vector3.left : Vector3.right)).normalized * .06f;

                    // The thigh direction is the upper-leg bone's local up axis expressed in world
                    // space.
                    Vector3 upLegVector = isleft ? people.GetSkeleton(SkeletonType.LeftUpLeg).rotation * Vector3.up : people.GetSkeleton(SkeletonType.RightUpLeg).rotation * Vector3.up;
                    if (LeadUpLegLineObj != null)
                    {
                        LeadUpLegLineObj.SetActive(true);
                        // Turns the line's local up axis onto the thigh direction; the line is
                        // then moved to the knee start point and scaled to 0.6 on y.
                        LeadUpLegLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, upLegVector.normalized);
                        LeadUpLegLineObj.transform.position = startPosition;
                        LeadUpLegLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                        BodyLineUtils.SetBodyLineColor(LeadUpLegLineObj, TrainObjectState.LeadKnee);
                    }

                    // The shin direction is the lower-leg bone's local down axis in world space.
                    Vector3 downLegVector = isleft ? people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.down : people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.down;
                    if (LeadDownLegLineObj != null)
                    {
                        LeadDownLegLineObj.SetActive(true);
                        // Mapping local down onto the negated shin vector also puts the line's
                        // local up on the shin vector, so both lines run along their bone
                        // directions from the same point. This line is scaled to 0.5 on y.
                        LeadDownLegLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.down, -downLegVector.normalized);
                        LeadDownLegLineObj.transform.position = startPosition;
                        LeadDownLegLineObj.transform.localScale = new Vector3(1, 0.5f, 1);
                        BodyLineUtils.SetBodyLineColor(LeadDownLegLineObj, TrainObjectState.LeadKnee);
                    }

                    if (LeadKneeAngleModel != null)
                    {
                        LeadKneeAngleModel.gameObject.SetActive(true);
                        // Forward is the reversed thigh direction and up is the normal of the
                        // plane holding the thigh and shin, so the arc lies in the plane of the
                        // leg. With both bones rotated alike, the up and down axes are opposite
                        // and the angle is 180; a bend that makes them perpendicular gives 90.
                        var dir = Quaternion.LookRotation(-upLegVector, Vector3.Cross(upLegVector, downLegVector));
                        float angle = Vector3.Angle(upLegVector, downLegVector);
                        LeadKneeAngleModel.SetAngle(startPosition, dir, 0.2f, angle);
                        BodyLineUtils.SetSurfaceColor(LeadKneeAngleModel, TrainObjectState.LeadKnee);
                    }
                }
                else
                {
                    // With the flag set but the overlay not shown, the lines and arc are
                    // deactivated.
                    BodyLineUtils.SetActiveDown(LeadUpLegLineObj);
                    BodyLineUtils.SetActiveDown(LeadDownLegLineObj);
                    if (LeadKneeAngleModel != null)
                    {
                        BodyLineUtils.SetActiveDown(LeadKneeAngleModel.gameObject);
                    }
                }
            }
            else
            {
                // With the flag off, the same pieces are deactivated.
                BodyLineUtils.SetActiveDown(LeadUpLegLineObj);
                BodyLineUtils.SetActiveDown(LeadDownLegLineObj);
                if (LeadKneeAngleModel != null)
                {
                    BodyLineUtils.SetActiveDown(LeadKneeAngleModel.gameObject);
                }
            }
        }

        /// <summary>
        /// Label visibility reads people.bodyLine.isShowLeadKneeAnlge, while the lines read
        /// showBodyLine.isShowLeadKneeAnlge.
        /// </summary>
        private void RefreashLeadKneeAngleLabel()
        {
            RefreshLabel(people.bodyLine.isShowLeadKneeAnlge, SkeletonType.Spine, SkeletonType.Spine3,
                LeadKneeAngleLabel, BodyLineType.LeadKneeAngle);
        }

        /// <summary>
        /// Shows, positions and fills the knee label. The label's value is either the live bone
        /// angle or the stored LeadKnee value, chosen from the player state and the page and data
        /// type open in MainUIContext.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2,
            GameObject lineLabel, BodyLineType bodyLine = BodyLineType.None)
        {
            if (isShow)
            {
                // Uses the same hide condition as RenderLeadKneeAngle, so the label disappears
                // together with the lines.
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
                // True in ReadyToRecord, or while recording on the Swing page with the Screens or
                // Blank data type. In those states the label shows a live angle; in other states
                // it shows a stored value.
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
                    // Only the LeadKneeAngle body line type is handled; other types leave the
                    // label untouched.
                    if (bodyLine == BodyLineType.LeadKneeAngle)
                    {
                        if (isSetAngle)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (grasp_ClubeStyle)
                            {
                                // The label is anchored at the left knee bone along its local up
                                // axis. The anchor is saved into currentLabelWorldPositon and
                                // currentLabelDirection so FreezeLabel can place the label again
                                // without reading the bones.
                                Vector3 spinePosition = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                Vector3 direction = (people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up);
                                currentLabelWorldPositon = spinePosition;
                                currentLabelDirection = direction;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.0f, 0.15f), lineLabel);

                                var upLegRotation = people.GetSkeleton(SkeletonType.LeftUpLeg).rotation;
                                var upLegDir = upLegRotation * Vector3.up;
                                var downLegRotation = people.GetSkeleton(SkeletonType.LeftLeg).rotation;
                                var downLegDir = downLegRotation * Vector3.down;
                                // Same angle formula as the arc in RenderLeadKneeAngle. F0 rounds
                                // to a whole number, so 152.6 is shown as "153".
                                currentAngle = Vector3.Angle(upLegDir, downLegDir);

                                var txt = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(txt);
                            }
                            else
                            {
                                // Mirror of the left-grip branch, using the right knee and the
                                // right upper-leg bone.
                                Vector3 spinePosition = people.GetSkeleton(SkeletonType.RightLeg).position;
                                Vector3 direction = (people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up);
                                currentLabelWorldPositon = spinePosition;
                                currentLabelDirection = direction;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.0f, 0.15f), lineLabel);

                                var upLegRotation = people.GetSkeleton(SkeletonType.RightUpLeg).rotation;
                                var upLegDir = upLegRotation * Vector3.up;
                                var downLegRotation = people.GetSkeleton(SkeletonType.RightLeg).rotation;
                                var downLegDir = downLegRotation * Vector3.down;
                                currentAngle = Vector3.Angle(upLegDir, downLegDir);

                                var txt = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(txt);
                            }

                            // During training play with LeadKnee in TrainActionModel, the live
                            // angle drives an out-of-range alert on the label and is reported as
                            // the current value. In any other case the number keeps its normal
                            // colour.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train
                            && MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play
                            && MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.LeadKnee))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.LeadKnee);
                                MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.LeadKnee);
                            }
                            else
                            {
                                numberItem.SetNumberNormalColor();
                            }
                        }
                        else
                        {
                            // Stored-value branch: the label is switched on and the number is set
                            // to its normal colour first.
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            numberItem.SetNumberNormalColor();
                            // Outside recording, or on any page other than Swing, the label is
                            // anchored like the live branch but shows
                            // people.GetStoreValue(LeadKnee).
                            if (people.playerState != PlayerState.Recording ||
                                MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing)
                            {
                                if (grasp_ClubeStyle)
                                {
                                    Vector3 spinePosition = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                    Vector3 direction = (people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up);
                                    currentLabelWorldPositon = spinePosition;
                                    currentLabelDirection = direction;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.0f, 0.15f), lineLabel);

                                    var lastValue = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                    var txt = string.Format("{0:F0}", lastValue);
                                    numberItem.RefreshText(txt);
                                }
                                else
                                {
                                    Vector3 spinePosition = people.GetSkeleton(SkeletonType.RightLeg).position;
                                    Vector3 direction = (people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up);
                                    currentLabelWorldPositon = spinePosition;
                                    currentLabelDirection = direction;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.0f, 0.15f), lineLabel);

                                    var lastValue = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                    var txt = string.Format("{0:F0}", lastValue);
                                    numberItem.RefreshText(txt);
                                }
                            }
                            else
                            {
                                if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                                {
                                    if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
                                    {
                                        Vector3 spinePosition = people.GetSkeleton(SkeletonType.RightLeg).position;
                                        Vector3 direction = (people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up);
                                        currentLabelWorldPositon = spinePosition;
                                        currentLabelDirection = direction;
                                        BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(spinePosition, direction, 0.0f, 0.15f), lineLabel);

                                        var lastValue = people.GetStoreValue(HitDataCounterType.LeadKnee);
                                        var txt = string.Format("{0:F0}", lastValue);
                                        numberItem.RefreshText(txt);
                                        return;
                                    }
                                }
                                // While recording on the Swing page with a data type that reaches
                                // this point, the label reads "0".
                                numberItem.RefreshText("0");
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
        /// Rebuilds the label position from the anchor saved by the last RefreshLabel, with the
        /// same 0.0 and 0.15 offsets, so the label stays where it was even if the bones move.
        /// </summary>
        public override void FreezeLabel()
        {
            if (LeadKneeAngleLabel != null && LeadKneeAngleLabel.gameObject.activeSelf)
            {
                var newPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.0f, 0.15f);
                BodyLineUtils.SetLabelPoistion(newPosition, LeadKneeAngleLabel);
            }
        }
    }
}
