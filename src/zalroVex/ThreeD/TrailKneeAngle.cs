/*
 * Draws a knee angle on a 3D body: two line segments along the thigh and shin of the leg chosen by
 * the user's grip style, a surface wedge spanning the angle between them, and a number label. Init
 * creates any missing pieces under this transform. Refresh places the lines and wedge and then
 * updates the label. FreezeLabel re-places the label from the world position and direction that
 * the last label update saved. Geometry and label both hide when there is no current hit data, or
 * while recording live on the Swing page with Swing data open. Otherwise the label shows either a
 * live angle read from the skeleton or a stored value.
 */
using Client.Effect;
using Client.Skin;
using Client.Utils;
using zalroVex.Data;
using zalroVex.UI.Pad;
using System;
using UnityEngine;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// Init must run before SetVis, Refresh or FreezeLabel, because those read the objects Init
    /// creates and the people and showBodyLine references handed to the base Init.
    /// </summary>
    public class TrailKneeAngle : BaseBodyLine
    {

        /// <summary>
        /// When left unassigned, Init clones this label and caches its ThreeDNumberItem in
        /// numberItem, which RefreshLabel writes through.
        /// </summary>
        public GameObject TrailKneeAngleLabel;

        public GameObject TrailUpLegLineObj;

        public GameObject TrailDownLegLineObj;

        public SurfaceModel TrailKneeAngleModel;

        /// <summary>
        /// Only looked up in Init when the label is cloned there, so a label assigned in the
        /// Inspector needs this assigned as well.
        /// </summary>
        public ThreeDNumberItem numberItem = null;

        /// <summary>
        /// Last live angle in degrees, 0 to 180 as returned by Vector3.Angle; it is also handed to
        /// the training alert and the training model.
        /// </summary>
        float currentAngle;

        public override void Init(People _people,ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            // Each piece is created only if still null, so a repeated Init or pieces assigned
            // beforehand are not duplicated.
            if (TrailKneeAngleLabel == null)
            {
                TrailKneeAngleLabel = BodyLineUtils.CloneNumber(this.transform,_people.IsMain);
                numberItem = TrailKneeAngleLabel.GetComponent<ThreeDNumberItem>();
            }
            if (TrailUpLegLineObj == null)
            {
                TrailUpLegLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, TrailUpLegLineObj.transform);
                // GetComponentsInChildren includes the root, so the whole instantiated hierarchy
                // moves to layer 10 for the main person and 9 otherwise; the same rule is applied
                // to every piece below.
                foreach (Transform child in TrailUpLegLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
            if (TrailDownLegLineObj == null)
            {
                TrailDownLegLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, TrailDownLegLineObj.transform);
                foreach (Transform child in TrailDownLegLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
            if (TrailKneeAngleModel == null)
            {
                GameObject game1 = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
                Common.AddChild(this.transform, game1.transform);
                TrailKneeAngleModel = Common.GetComponet<SurfaceModel>(game1);
                foreach (Transform child in game1.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
                // init runs once, right after the model is created and before SetAngle is ever
                // called on it.
                TrailKneeAngleModel.init();
            }
        }

        /// <summary>
        /// Reads TrailKneeAngleModel.gameObject without a null check, so the model must already
        /// exist from Init.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(TrailKneeAngleLabel, state);
            BodyLineUtils.SetGameObjectVis(TrailUpLegLineObj,state);
            BodyLineUtils.SetGameObjectVis(TrailDownLegLineObj,state);
            BodyLineUtils.SetGameObjectVis(TrailKneeAngleModel.gameObject,state);
        }

        public override void Refresh()
        {
            // Geometry first, then the label; each reaches its own show or hide decision from the
            // same player state and hit data.
            RenderTrailKneeAngle(people.CurrentHitData);
            RefreashTrailKneeAngleLabel();
        }

        public void RenderTrailKneeAngle(HitData hitData)
        {
            // Live recording on the Swing page with Swing data open suppresses drawing even when a
            // hit exists; in any other state drawing only needs a current hit.
            bool isCalculate = false;
            if(people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isCalculate = false;
            }
            else
            {
                if (hitData != null)
                {
                    isCalculate = true;
                }
            }
            if (showBodyLine.isShowTrailKneeAnlge)
            {
                if (isCalculate)
                {
                    // grasp_ClubeStyle true selects the right leg's bones, false the left leg's.
                    bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                    Transform upLeg = isRight ? people.GetSkeleton(SkeletonType.RightUpLeg) : people.GetSkeleton(SkeletonType.LeftUpLeg);
                    Transform downLeg = isRight ? people.GetSkeleton(SkeletonType.RightLeg) : people.GetSkeleton(SkeletonType.LeftLeg);
                    // The pivot sits 0.06 units from the lower-leg bone origin along that bone's
                    // local right axis (local left axis for the left leg), so both lines and the
                    // wedge share one offset vertex.
                    Vector3 midPoint = downLeg.position + ((downLeg.rotation * (isRight ? Vector3.right : Vector3.left)).normalized * 0.06f);
                    // Thigh direction is the upper-leg bone's local up axis expressed in world
                    // space.
                    Vector3 upLegVector = isRight ? people.GetSkeleton(SkeletonType.RightUpLeg).rotation * Vector3.up : people.GetSkeleton(SkeletonType.LeftUpLeg).rotation * Vector3.up;
                    if (TrailUpLegLineObj != null)
                    {
                        TrailUpLegLineObj.SetActive(true);
                        // FromToRotation turns the prefab's up axis onto the thigh direction; the
                        // y scale of 0.6 here, against 0.5 for the shin line, sets their relative
                        // lengths.
                        TrailUpLegLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, upLegVector.normalized);
                        TrailUpLegLineObj.transform.position = midPoint;
                        TrailUpLegLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                        BodyLineUtils.SetBodyLineColor(TrailUpLegLineObj, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee);
                    }
                    // Shin direction is the lower-leg bone's local down axis; the shin line is
                    // rotated so that its down axis maps onto the negated vector, which is the
                    // bone's own up axis.
                    Vector3 downLegVector = isRight ? people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.down : people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.down;
                    if (TrailDownLegLineObj != null)
                    {
                        TrailDownLegLineObj.SetActive(true);
                        TrailDownLegLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.down, -1 * downLegVector.normalized);
                        TrailDownLegLineObj.transform.position = midPoint;
                        TrailDownLegLineObj.transform.localScale = new Vector3(1, 0.5f, 1);
                        BodyLineUtils.SetBodyLineColor(TrailDownLegLineObj, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee);
                    }
                    if (TrailKneeAngleModel != null)
                    {
                        TrailKneeAngleModel.gameObject.SetActive(true);
                        // LookRotation faces the wedge along the negated thigh vector and takes
                        // its up axis from the cross product, the normal of the plane holding both
                        // leg vectors, so the wedge lies in the plane the leg bends in.
                        Quaternion rotate = Quaternion.LookRotation(-1 * upLegVector, Vector3.Cross(upLegVector, downLegVector));
                        // Vector3.Angle returns 0 to 180 degrees: vectors pointing the same way
                        // give 0, perpendicular ones 90, opposite ones 180.
                        float angle = Vector3.Angle(upLegVector, downLegVector);
                        TrailKneeAngleModel.SetAngle(midPoint, rotate, 0.2f, angle);
                        BodyLineUtils.SetSurfaceColor(TrailKneeAngleModel, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee);
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(TrailUpLegLineObj);
                    BodyLineUtils.SetActiveDown(TrailDownLegLineObj);
                    // The model is null-checked here because its gameObject has to be read before
                    // the call.
                    if (TrailKneeAngleModel != null)
                    {
                        BodyLineUtils.SetActiveDown(TrailKneeAngleModel.gameObject);
                    }
                }
            }
            else
            {
                BodyLineUtils.SetActiveDown(TrailUpLegLineObj);
                BodyLineUtils.SetActiveDown(TrailDownLegLineObj);
                if (TrailKneeAngleModel != null)
                {
                    BodyLineUtils.SetActiveDown(TrailKneeAngleModel.gameObject);
                }
            }
        }

        private void RefreashTrailKneeAngleLabel()
        {
            // Reads the visibility flag through people.bodyLine, whereas the geometry reads it
            // from the showBodyLine given to Init.
            RefreshLabel(people.bodyLine.isShowTrailKneeAnlge, SkeletonType.Spine,SkeletonType.Spine3, TrailKneeAngleLabel, BodyLineType.TrailKneeAngle);
        }

        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.None)
        {
            // With the flag off, the label is only hidden and nothing else is updated.
            if (isShow)
            {
                // Same suppression rule as RenderTrailKneeAngle; && binds tighter than ||, so
                // missing hit data alone is enough to hide the label.
                if (people.CurrentHitData == null ||
                    people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // Normal state covers ReadyToRecord and live recording on the Swing page with
                // Screens or Blank open. It shows the live skeleton angle; every other state shows
                // a stored value.
                bool isNormalState =  people.playerState == PlayerState.ReadyToRecord ||
                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                    (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || 
                    MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)) ? true : false;
                if (lineLabel == null)
                {
                    GameObject labelObject = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                }
                else
                {
                    int numberDirection = 1;
                    if (isRight == false)
                    {
                        numberDirection = -1;
                    }
                    if (bodyLine == BodyLineType.TrailKneeAngle)
                    {
                        if (isNormalState)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (isRight)
                            {
                                // The label anchors at the lower-leg bone origin itself, without
                                // the 0.06 offset used for the lines, and CalculateLabelPosition
                                // pushes it 0.15 along that bone's up axis.
                                Vector3 midPoint = people.GetSkeleton(SkeletonType.RightLeg).position;
                                Vector3 labelDirection = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                // Saved so that FreezeLabel can re-place the label later without
                                // reading the skeleton.
                                currentLabelWorldPositon = midPoint;
                                currentLabelDirection = labelDirection;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(midPoint, labelDirection, 0, 0.15f), lineLabel);
                                Quaternion rotation = people.GetSkeleton(SkeletonType.RightUpLeg).rotation;
                                Vector3 upLegVector = rotation * Vector3.up;
                                Quaternion rotation2 = people.GetSkeleton(SkeletonType.RightLeg).rotation;
                                Vector3 downLegVector = rotation2 * Vector3.down;
                                // Uses the same thigh-up and shin-down vectors as the wedge, so
                                // label and wedge agree; F0 rounds to a whole number, e.g. 152.6
                                // becomes "153".
                                currentAngle = Vector3.Angle(upLegVector, downLegVector);
                                string text = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(text);
                            }
                            else
                            {
                                Vector3 midPoint = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                currentLabelWorldPositon = midPoint;
                                currentLabelDirection = labelDirection;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(midPoint, labelDirection, 0, 0.15f), lineLabel);
                                Quaternion rotation = people.GetSkeleton(SkeletonType.LeftUpLeg).rotation;
                                Vector3 upLegVector = rotation * Vector3.up;
                                Quaternion rotation2 = people.GetSkeleton(SkeletonType.LeftLeg).rotation;
                                Vector3 downLegVector = rotation2 * Vector3.down;
                                currentAngle = Vector3.Angle(upLegVector, downLegVector);
                                string text = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(text);
                            }
                            // Alert colouring and value reporting happen only while a training
                            // session is in Play state and the active training model includes this
                            // measurement; otherwise the number returns to its normal colour.
                            if(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                                MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play &&
                                MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee);
                                MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.TrailKnee);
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
                            // Stored values are never alert-coloured.
                            numberItem.SetNumberNormalColor();
                            // Outside live recording on the Swing page, the label shows the value
                            // stored for TrailKnee at the same knee-anchored position as the live
                            // value.
                            if (!(people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRight)
                                {
                                    Vector3 midPoint = people.GetSkeleton(SkeletonType.RightLeg).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.RightLeg).rotation * Vector3.up;
                                    currentLabelWorldPositon = midPoint;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(midPoint, labelDirection, 0, 0.15f), lineLabel);
                                    float storeValue = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                    string text = string.Format("{0:F0}", storeValue);
                                    numberItem.RefreshText(text);
                                }
                                else
                                {
                                    Vector3 midPoint = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                    currentLabelWorldPositon = midPoint;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(midPoint, labelDirection, 0, 0.15f), lineLabel);
                                    float storeValue = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                    string text = string.Format("{0:F0}", storeValue);
                                    numberItem.RefreshText(text);
                                }
                            }
                            else
                            {
                                // With Screens or Blank open, the stored value is shown at the
                                // left leg. Any other data type shows a literal "0" and leaves the
                                // label where it was.
                                if(MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                                    (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                                    MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank))
                                {
                                    Vector3 midPoint = people.GetSkeleton(SkeletonType.LeftLeg).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftLeg).rotation * Vector3.up;
                                    currentLabelWorldPositon = midPoint;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(midPoint, labelDirection, 0, 0.15f), lineLabel);
                                    float storeValue = people.GetStoreValue(HitDataCounterType.TrailKnee);
                                    string text = string.Format("{0:F0}", storeValue);
                                    numberItem.RefreshText(text);
                                }
                                else
                                {
                                    numberItem.RefreshText("0");
                                }
                               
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


        /// <summary>
        /// Re-applies the label position from the world point and direction saved by the last
        /// RefreshLabel, using the same 0 and 0.15 offsets, so both places must change together. A
        /// hidden label is left alone.
        /// </summary>
        public override void FreezeLabel()
        {
            if (TrailKneeAngleLabel != null)
            {
                if (TrailKneeAngleLabel.gameObject.activeSelf)
                {
                    Vector3 labelPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0, 0.15f);
                    BodyLineUtils.SetLabelPoistion(labelPosition, TrailKneeAngleLabel);
                }
            }
        }
    }
}
