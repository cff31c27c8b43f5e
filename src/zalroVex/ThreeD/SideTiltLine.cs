/*
 * Draws a side-tilt overlay on a person's 3D skeleton: a line from the hips toward the Spine3
 * joint, a fixed upright reference line, a shaded angle triangle between them, a short vertical
 * marker, and a floating number label with the tilt angle. Init creates each part once under this
 * transform; Refresh then rebuilds the geometry from the current skeleton before updating the
 * label. Every part is hidden when there is no hit data, or while recording on the Swing page with
 * the Swing data view open. The label shows either a live angle computed here or a stored counter
 * value, depending on the player and page state.
 */
using UnityEngine;
using zalroVex.Data;
using System;
using Client.Utils;
using Client.Effect;
using DG.Tweening;
using zalroVex.UI.Pad;
using Com.Torvafen.ZalroVexPro.Model;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// Extends BaseBodyLine, which supplies people, showBodyLine and the stored label position and
    /// direction fields used below.
    /// </summary>
    public class SideTiltLine : BaseBodyLine
    {
        /// <summary>
        /// Number label instance; numberItem is the ThreeDNumberItem component taken from it.
        /// </summary>
        public GameObject SideTiltLabel;
        public GameObject spineSideTiltLineObj;
        public GameObject spineSideYLineObj;
        public GameObject spineBodyVerticalLineObj;
        public TrangleModel spineSideTiltShadowModel;
        public ThreeDNumberItem numberItem;

        /// <summary>
        /// Live signed angle in degrees, rewritten on each live-branch label refresh.
        /// </summary>
        private float currentAngle = 0;

        public SideTiltLine()
        {
        }

        /// <summary>
        /// Each part is created only while its field is null, so calling Init again reuses the
        /// existing objects. Every child gets layer 10 when people.IsMain is true and layer 9
        /// otherwise.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (SideTiltLabel == null)
            {
                SideTiltLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = SideTiltLabel.GetComponent<ThreeDNumberItem>();
            }
            if (spineSideTiltLineObj == null)
            {
                spineSideTiltLineObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, spineSideTiltLineObj.transform);
                // Stretches the line to 1.2 times its length on local Y; the upright line below
                // gets the same scale, so the two lines match in length.
                spineSideTiltLineObj.transform.localScale = new Vector3(1f, 1.2f, 1f);
                foreach (var child in spineSideTiltLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
            if (spineSideYLineObj == null)
            {
                spineSideYLineObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, spineSideYLineObj.transform);
                spineSideYLineObj.transform.localScale = new Vector3(1f, 1.2f, 1f);
                foreach (var child in spineSideYLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
            if (spineSideTiltShadowModel == null)
            {
                GameObject spineSideTiltShadowObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYSHADOWTRANGLE);
                spineSideTiltShadowModel = Common.GetComponet<TrangleModel>(spineSideTiltShadowObj);
                Common.AddChild(transform, spineSideTiltShadowObj.transform);
                foreach (var child in spineSideTiltShadowObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
            if (spineBodyVerticalLineObj == null)
            {
                spineBodyVerticalLineObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYVERTICALLINE);
                Common.AddChild(transform, spineBodyVerticalLineObj.transform);
                foreach (var child in spineBodyVerticalLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
        }

        /// <summary>
        /// Dereferences spineSideTiltShadowModel.gameObject, so Init must have created the triangle
        /// before this is called.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(SideTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(spineSideTiltLineObj, state);
            BodyLineUtils.SetGameObjectVis(spineSideYLineObj, state);
            BodyLineUtils.SetGameObjectVis(spineBodyVerticalLineObj, state);
            BodyLineUtils.SetGameObjectVis(spineSideTiltShadowModel.gameObject, state);

        }


        /// <summary>
        /// Geometry is rendered before the label is refreshed.
        /// </summary>
        public override void Refresh()
        {
            RenderSpineSideTiltLine(people.CurrentHitData);
            RefreashSideTiltLabel();
        }


        public void RenderSpineSideTiltLine(HitData hitData)
        {
            bool isShowSideTiltLine = false;
            // Recording on the Swing page with the Swing data view hides the overlay even when hit
            // data exists; otherwise it shows whenever hit data is present.
            if (people.playerState == PlayerState.Recording && MainUIContext.Instance.currentPage == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isShowSideTiltLine = false;
            }
            else
            {
                if (hitData != null)
                {
                    isShowSideTiltLine = true;
                }
            }

            if (showBodyLine.isShowSideTitle)
            {
                if (isShowSideTiltLine)
                {
                    Transform spine = people.GetSkeleton(SkeletonType.Spine3);
                    Transform Hips = people.GetSkeleton(SkeletonType.Hips);

                    Vector3 root = Hips.position;
                    if (spineSideTiltLineObj != null)
                    {
                        if (spineSideTiltLineObj.activeSelf == false)
                        {
                            spineSideTiltLineObj.SetActive(true);
                        }
                        // Turns the line so its local up axis points from the hips to Spine3; the
                        // line starts at the hips.
                        spineSideTiltLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, spine.position - Hips.position);
                        spineSideTiltLineObj.transform.position = root;
                        BodyLineUtils.SetBodyLineColor(spineSideTiltLineObj, TrainObjectState.SideTilt);
                    }
                    if (spineSideYLineObj != null)
                    {
                        if (spineSideYLineObj.activeSelf == false)
                        {
                            spineSideYLineObj.SetActive(true);
                        }
                        // Zero world rotation keeps this second line upright from the hips, as the
                        // reference the tilt is measured against.
                        spineSideYLineObj.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                        spineSideYLineObj.transform.position = root;
                        BodyLineUtils.SetBodyLineColor(spineSideYLineObj, TrainObjectState.SideTilt);
                    }
                    if (spineSideTiltShadowModel != null)
                    {
                        if (spineSideTiltShadowModel.gameObject.activeSelf == false)
                        {
                            spineSideTiltShadowModel.gameObject.SetActive(true);
                        }
                        float angle = 0;
                        // Projects the hips-to-Spine3 vector onto the XY plane and measures it
                        // from world up. Example: (0.1, 0.5, 0.2) becomes (0.1, 0.5, 0), about
                        // 11.3 degrees, kept positive because x > 0; with x = -0.1 it is -11.3.
                        Vector3 handXY = spine.position - Hips.position;
                        angle = Vector3.Angle(new Vector3(handXY.x, handXY.y, 0), Vector3.up);

                        angle = handXY.x > 0 ? angle : -angle;
                        // Passes the signed angle to the triangle at the hips with a Y rotation of
                        // 180 and a size of 0.9.
                        spineSideTiltShadowModel.SetAngle(root, new Vector3(0f, 180f, 0f), 0.9f, angle);

                        BodyLineUtils.SetTriangleColor(spineSideTiltShadowModel.gameObject, TrainObjectState.SideTilt);
                    }
                    if (spineBodyVerticalLineObj != null)
                    {
                        if (spineBodyVerticalLineObj.activeSelf == false)
                        {
                            spineBodyVerticalLineObj.SetActive(true);
                        }
                        // Reads the triangle's "Triangle" child, so this block depends on the
                        // shadow model existing.
                        Transform Triangle = spineSideTiltShadowModel.transform.FindChild("Triangle");
                        Transform CylinderTransform = spineBodyVerticalLineObj.transform.FindChild("pCylinder1");
                        Vector3 d = (spine.position - Hips.position).normalized;

                        // Rotates 90 degrees about X and places the marker at the hips, offset by
                        // the triangle child's local X and Y scale.
                        spineBodyVerticalLineObj.transform.rotation = Quaternion.Euler(new Vector3(90, 0f, 0f));
                        spineBodyVerticalLineObj.transform.position = root + new Vector3(Triangle.localScale.x, Triangle.localScale.y, 0f);
                        // Cylinder Y scale is twice the Z part of the unit hips-to-Spine3
                        // direction; for example, d.z = 0.3 gives 0.6.
                        CylinderTransform.localScale = new Vector3(CylinderTransform.localScale.x, d.z * 2, CylinderTransform.localScale.z);
                    }
                }
                else
                {

                    // The side-tilt flag is on but there is nothing to show, so each part is
                    // deactivated.
                    BodyLineUtils.SetActiveDown(spineSideTiltLineObj);
                    BodyLineUtils.SetActiveDown(spineSideYLineObj);
                    if (spineSideTiltShadowModel != null)
                    {
                        BodyLineUtils.SetActiveDown(spineSideTiltShadowModel.gameObject);
                    }
                    BodyLineUtils.SetActiveDown(spineBodyVerticalLineObj);
                }
            }
            else
            {
                if (spineSideTiltLineObj != null && spineSideTiltLineObj.activeSelf)
                {
                    spineSideTiltLineObj.SetActive(false);
                }
                if (spineSideYLineObj != null && spineSideYLineObj.activeSelf)
                {
                    spineSideYLineObj.SetActive(false);
                }
                if (spineBodyVerticalLineObj != null && spineBodyVerticalLineObj.activeSelf)
                {
                    spineBodyVerticalLineObj.SetActive(false);
                }
                if (spineSideTiltShadowModel != null && spineSideTiltShadowModel.gameObject.activeSelf)
                {
                    spineSideTiltShadowModel.gameObject.SetActive(false);
                }
            }
        }

        private void RefreashSideTiltLabel()
        {
            // Gets its flag from people.bodyLine, while the geometry uses showBodyLine. The label
            // spans the hips to Spine3.
            RefreshLabel(people.bodyLine.isShowSideTitle, SkeletonType.Hips, SkeletonType.Spine3, SideTiltLabel, BodyLineType.SideTilt);
        }

        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.None)
        {
            if (isShow)
            {
                // Hides the label under the same conditions that hide the geometry.
                if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MainUIContext.Instance.currentPage == PageType.Swing && MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }

                // grasp_ClubeStyle decides the sign of the live angle further down.
                bool alreadyGrasp = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // Live mode applies in ReadyToRecord, or while recording on the Swing page with
                // the Screens or Blank data view. All other states show the stored value.
                bool inBall = (people.playerState == PlayerState.ReadyToRecord
                    || (people.playerState == PlayerState.Recording
                    && MainUIContext.Instance.currentPage == PageType.Swing
                    && (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Screens || MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Blank)))
                    ? true : false;
                if (lineLabel == null)
                {
                    GameObject SideTiltLabel = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                }
                else
                {
                    if (bodyLine == BodyLineType.SideTilt)
                    {
                        if (inBall)
                        {
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;

                            // The label anchor is the midpoint between the two joints. It is saved
                            // with the unit direction so that FreezeLabel can place the label
                            // again later.
                            Vector3 pos = pos1 + (pos2 - pos1) / 2;
                            Vector3 direction = (pos2 - pos1).normalized;
                            currentLabelWorldPositon = pos;
                            currentLabelDirection = direction;

                            // The live branch passes an offset of 0.2, and the stored-value branch
                            // and FreezeLabel pass -0.2.
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(pos, direction, 0.65f, 0.2f), lineLabel);
                            // The sign is the opposite of the triangle's: x > 0 gives a negative
                            // angle, and a false grasp_ClubeStyle flips it again.
                            currentAngle = Vector3.Angle(new Vector3(direction.x, direction.y, 0), Vector3.up);
                            currentAngle = direction.x > 0 ? -currentAngle : currentAngle;
                            currentAngle = alreadyGrasp ? currentAngle : -currentAngle;
                            // Example: -11.3 rounds to -11, which is nonzero, so the text is "11
                            // A"; +11.3 gives "11 T". An angle of 0.4 rounds to 0, so the text is
                            // "0".
                            string angleText = Mathf.RoundToInt(currentAngle) != 0 ? string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0 ? " A" : " T") : "0";
                            numberItem.RefreshText(angleText);
                            // Only while playing a training that includes SideTilt are the range
                            // alert and the model's current value updated; otherwise the number
                            // keeps its normal color.
                            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train && MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play && MainUIContext.Instance.TrainActionModel.Contains(TrainObjectState.SideTilt))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.SideTilt);
                                MainUIContext.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.SideTilt);

                            }
                            else
                            {
                                numberItem.SetNumberNormalColor();
                            }
                        }
                        else
                        {
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            Vector3 pos1 = people.GetSkeleton(type1).position;
                            Vector3 pos2 = people.GetSkeleton(type2).position;

                            Vector3 pos = pos1 + (pos2 - pos1) / 2;
                            // Unlike the live branch, this direction is not normalized before it
                            // is stored and passed on.
                            Vector3 direction = pos2 - pos1;
                            currentLabelWorldPositon = pos;
                            currentLabelDirection = direction;

                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(pos, direction, 0.65f, -0.2f), lineLabel);
                            // Shows the stored SpineSideTiltAngle counter rather than a value
                            // computed from the current pose, using the same A/T text format.
                            float angle = people.GetStoreValue(HitDataCounterType.SpineSideTiltAngle);
                            string angleText = Mathf.RoundToInt(angle) != 0 ? string.Format("{0:F0}", Mathf.Abs(angle)) + (angle < 0 ? " A" : " T") : "0";
                            numberItem.RefreshText(angleText);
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
        /// Places the label again from the last stored midpoint and direction with the -0.2 offset,
        /// so it only matches a position after RefreshLabel has run at least once.
        /// </summary>
        public override void FreezeLabel()
        {
            if (SideTiltLabel != null && SideTiltLabel.gameObject.activeSelf)
            {
                Vector3 lineUIPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, -0.2f);
                BodyLineUtils.SetLabelPoistion(lineUIPosition, SideTiltLabel);
            }
        }


    }
}
