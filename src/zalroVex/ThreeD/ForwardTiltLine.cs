/*
 * Draws one person's forward-tilt lines in 3D: a spine line from the Hips bone toward the Spine3
 * bone, a vertical line at the hips, a shadow triangle, an extra vertical line, and a label
 * showing the tilt in whole degrees with an F or B suffix. Init creates whichever of these objects
 * is unassigned and parents it under this transform. Each Refresh call then repositions them from
 * the current skeleton, first the lines and then the label. The tilt is measured in the world Y-Z
 * plane and is positive when the spine leans toward +Z. The label's anchor and direction are kept
 * so FreezeLabel can re-place it later without reading the skeleton.
 */
using UnityEngine;
using Client.Utils;
using zalroVex.UI.Pad;
using Client.Effect;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.Data;

namespace zalroVex.ThreeD
{
    /// <summary>
    ///三维空间躯干线
    /// </summary>
    public class ForwardTiltLine : BaseBodyLine
    {
        /// <summary>
        /// 前倾有符号数值
        /// </summary>
        public GameObject spineLineLabel;
        /// <summary>
        /// Text component of spineLineLabel. Init fills it only when it clones the label, so a
        /// label assigned beforehand needs this field assigned too, because RefreshLabel writes its
        /// text through it.
        /// </summary>
        public ThreeDNumberItem numberItem;
        ///<summary>
        /// 前倾
        /// </summary>
        public GameObject forwardSpineLineObj;
        /// <summary>
        /// Vertical reference line. It starts at the hips with zero world rotation and is drawn
        /// beside the spine line, so the tilt can be read against it.
        /// </summary>
        public GameObject forwardSpineYLineObj;
        /// <summary>
        /// Extra line whose child pCylinder1 is rescaled on every refresh. It is positioned from
        /// the size of the shadow triangle's inner child.
        /// </summary>
        public GameObject forwardBodyVerticalLineObj;
        ///前倾角度模型
        public TrangleModel forwardTiltShadowModel;
        /// <summary>
        /// Signed tilt in degrees, written only by RefreshLabel in the live case.
        /// RenderForwardTiltLine computes its own local copy instead of using this field.
        /// </summary>
        float currentAngle = 0;
        /// <summary>
        /// Base Init runs first, so people and showBodyLine are set before people.IsMain is read.
        /// Each visual is created only when its field is null, so a second Init call or
        /// pre-assigned objects produce no duplicates.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (spineLineLabel == null)
            {
                spineLineLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = spineLineLabel.GetComponent<ThreeDNumberItem>();
            }

            if (forwardSpineLineObj == null)
            {
                forwardSpineLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(Client.Utils.RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, forwardSpineLineObj.transform);
                // Stretches the prefab to 1.2 times its height along local Y. That is the axis
                // FromToRotation later turns onto the spine.
                forwardSpineLineObj.transform.localScale = new Vector3(1, 1.2f, 1);
                // Every transform in the prefab, its root included, goes on layer 10 for the main
                // person and layer 9 otherwise. Each object created below gets the same treatment.
                Transform[] AllTransforms = forwardSpineLineObj.GetComponentsInChildren<Transform>();
                foreach (Transform t in AllTransforms)
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }

            if (forwardSpineYLineObj == null)
            {
                forwardSpineYLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(Client.Utils.RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(this.transform, forwardSpineYLineObj.transform);
                forwardSpineYLineObj.transform.localScale = new Vector3(1, 1.2f, 1);
                Transform[] AllTransforms = forwardSpineYLineObj.GetComponentsInChildren<Transform>();
                foreach (Transform t in AllTransforms)
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }

            if (forwardBodyVerticalLineObj == null)
            {
                forwardBodyVerticalLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(Client.Utils.RESOURCE_ENUM.IP_BODYVERTICALLINE);
                Common.AddChild(this.transform, forwardBodyVerticalLineObj.transform);
                Transform[] AllTransforms = forwardBodyVerticalLineObj.GetComponentsInChildren<Transform>();
                foreach (Transform t in AllTransforms)
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }

            if (forwardTiltShadowModel == null)
            {
                // The triangle prefab is kept as its TrangleModel component, while its GameObject
                // is what gets parented here.
                var tempObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(Client.Utils.RESOURCE_ENUM.IP_BODYSHADOWTRANGLE);
                forwardTiltShadowModel = Common.GetComponet<TrangleModel>(tempObj);
                Common.AddChild(transform, tempObj.transform);

                Transform[] AllTransforms = tempObj.GetComponentsInChildren<Transform>();
                foreach (Transform t in AllTransforms)
                {
                    t.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
        }
        /// <summary>
        /// Toggles all five objects together without checking hit data or the show flag. It reads
        /// forwardTiltShadowModel.gameObject directly, so Init must have run first.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(spineLineLabel, state);
            BodyLineUtils.SetGameObjectVis(forwardSpineLineObj, state);
            BodyLineUtils.SetGameObjectVis(forwardSpineYLineObj, state);
            BodyLineUtils.SetGameObjectVis(forwardBodyVerticalLineObj, state);
            BodyLineUtils.SetGameObjectVis(forwardTiltShadowModel.gameObject, state);
        }

        /// <summary>
        /// Both steps read people.CurrentHitData and the skeleton at call time, so the result
        /// reflects the pose at the moment of the call.
        /// </summary>
        public override void Refresh()
        {
            RenderForwardTiltLine(people.CurrentHitData);
            RefreashSpineLabel();
        }
        /// <summary>
        /// 更新前倾线和阴影模型
        /// </summary>
        /// <param name="hitData"></param>
        private void RenderForwardTiltLine(HitData hitData)
        {

            // Lines appear only when hit data exists. The exception is recording on the Swing page
            // with Swing data open: there they are hidden even when hitData is present.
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


            // If this line type is switched off, the final else deactivates every object. If it is
            // on but there is no usable hit data, SetActiveDown hides them.
            if (showBodyLine.isShowForwardTiltLine)
            {
                if (isHaveHitData)
                {
                    // Hips is the base and Spine3 the upper end of the spine. The vector between
                    // them drives every object placed below.
                    var rootTransform = people.GetSkeleton(SkeletonType.Hips);
                    var neckTransform = people.GetSkeleton(SkeletonType.Spine3);
                    var temp1 = rootTransform.position;
                    if (forwardSpineLineObj != null)
                    {
                        if (!forwardSpineLineObj.activeSelf)
                        {
                            forwardSpineLineObj.SetActive(true);
                        }
                        // Turns the prefab's local up axis onto the hips-to-Spine3 direction, so
                        // the line follows the spine from a pivot at the hips.
                        forwardSpineLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, neckTransform.position - rootTransform.position);
                        forwardSpineLineObj.transform.position = temp1;
                        BodyLineUtils.SetBodyLineColor(forwardSpineLineObj, TrainObjectState.ForwardTilt);

                    }

                    if (forwardSpineYLineObj != null)
                    {
                        if (!forwardSpineYLineObj.activeSelf)
                        {
                            forwardSpineYLineObj.SetActive(true);
                        }
                        // Zero world rotation keeps this line pointing straight up from the hips.
                        // It is the vertical that the tilt is measured against.
                        forwardSpineYLineObj.transform.eulerAngles = new Vector3(0, 0, 0);
                        forwardSpineYLineObj.transform.position = temp1;
                        BodyLineUtils.SetBodyLineColor(forwardSpineYLineObj, TrainObjectState.ForwardTilt);
                    }
                    //更新或显示前倾阴影模型
                    if (forwardTiltShadowModel != null)
                    {
                        if (!forwardTiltShadowModel.gameObject.activeSelf)
                        {
                            forwardTiltShadowModel.gameObject.SetActive(true);
                        }
                        // This local hides the currentAngle field, so placing the triangle leaves
                        // the value held for the label untouched.
                        float currentAngle = 0;
                        Vector3 spineDir = neckTransform.position - rootTransform.position;  //root指向neck

                        // Dropping X projects the spine onto the world Y-Z plane before measuring
                        // against up, so sideways lean is ignored. Example: spineDir (0.3, 0.8,
                        // 0.6) projects to (0, 0.8, 0.6), about 36.9 degrees. With z = 0.6 it
                        // stays +36.9; with z = -0.6 it becomes -36.9.
                        currentAngle = Vector3.Angle(new Vector3(0.0f, spineDir.y, spineDir.z), Vector3.up);
                        currentAngle = (spineDir.z > 0.0f) ? currentAngle : -currentAngle;



                        // The origin is the hips, the same base point as the two lines above. The
                        // angle passed in is the signed value just computed.
                        forwardTiltShadowModel.SetAngle(temp1, new Vector3(0, 90, 0), 0.9f, currentAngle);
                        BodyLineUtils.SetTriangleColor(forwardTiltShadowModel.gameObject, TrainObjectState.ForwardTilt);
                    }
                    //垂直的辅助线
                    if (forwardBodyVerticalLineObj != null)
                    {
                        if (!forwardBodyVerticalLineObj.activeSelf)
                        {
                            forwardBodyVerticalLineObj.SetActive(true);
                        }
                        // This block reads forwardTiltShadowModel and looks up children by name:
                        // Triangle on the shadow model and pCylinder1 on this prefab.
                        Transform triangleInnerTran = forwardTiltShadowModel.transform.FindChild("Triangle");
                        Transform bodyVertialLineCylinder = forwardBodyVerticalLineObj.transform.FindChild("pCylinder1");
                        // The normalized spine direction is doubled, giving length 2, and only its
                        // X component is used, as the cylinder's Y scale. Example: spine (0.3,
                        // 0.8, 0.6) has length about 1.044, so X becomes 0.3 / 1.044 * 2, about
                        // 0.575.
                        Vector3 yPos = (neckTransform.position - rootTransform.position).normalized * 2;

                        forwardBodyVerticalLineObj.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, -90));
                        // The line is offset from the hips by the triangle child's local Y scale
                        // upward and its local X scale along world Z. Its position therefore
                        // follows the triangle's current size.
                        forwardBodyVerticalLineObj.transform.position = temp1 + new Vector3(0, triangleInnerTran.localScale.y, triangleInnerTran.localScale.x);
                        bodyVertialLineCylinder.localScale = new Vector3(bodyVertialLineCylinder.localScale.x, yPos.x, bodyVertialLineCylinder.localScale.z);
                    }

                }
                else
                {

                    // Reached when the line type is on but hit data is missing or suppressed.
                    BodyLineUtils.SetActiveDown(forwardSpineLineObj);
                    BodyLineUtils.SetActiveDown(forwardSpineYLineObj);
                    BodyLineUtils.SetActiveDown(forwardBodyVerticalLineObj.gameObject);
                    if (forwardTiltShadowModel != null)
                        BodyLineUtils.SetActiveDown(forwardTiltShadowModel.gameObject);

                }
            }
            else
            {
                if (forwardSpineLineObj != null && forwardSpineLineObj.activeSelf)
                {
                    forwardSpineLineObj.SetActive(false);
                }
                if (forwardSpineYLineObj != null && forwardSpineYLineObj.activeSelf)
                {
                    forwardSpineYLineObj.SetActive(false);
                }
                if (forwardBodyVerticalLineObj != null && forwardBodyVerticalLineObj.activeSelf)
                {
                    forwardBodyVerticalLineObj.SetActive(false);
                }
                if (forwardTiltShadowModel != null && forwardTiltShadowModel.gameObject.activeSelf)
                {
                    forwardTiltShadowModel.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Hips is the first bone and Spine3 the second, so the label reads the same spine vector
        /// as the lines. The show flag here comes from people.bodyLine rather than showBodyLine.
        /// </summary>
        void RefreashSpineLabel()
        {
            RefreshLabel(people.bodyLine.isShowForwardTiltLine, SkeletonType.Hips, SkeletonType.Spine3, spineLineLabel, BodyLineType.ForwardTilt);
        }
        /// <summary>
        /// Shows one of two values. In live capture it measures the current skeleton; otherwise it
        /// shows the value stored for the hit. Both paths place the label at the midpoint of the
        /// two bones and format the angle the same way.
        /// </summary>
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
                // Screens or Blank data open. Every other state falls to the stored-value branch.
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
                    int flagRank = 1;  //1代表目标点X正方向：右手；flagRank为-1时，其点坐标x.y相反
                    if (!isRightHand)
                        flagRank = -1;

                    if (bodyLine == BodyLineType.ForwardTilt)
                    {

                        if (swingOrTrain)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 neckPosition = people.GetSkeleton(type1).position;
                            Vector3 spinePosition = people.GetSkeleton(type2).position;
                            // The anchor is the midpoint of the two bones and the direction runs
                            // from the first bone to the second. Both are stored so FreezeLabel
                            // can reuse them.
                            Vector3 labelPos = neckPosition + (spinePosition - neckPosition) / 2;
                            Vector3 disPos = spinePosition - neckPosition;
                            currentLabelWorldPositon = labelPos;
                            currentLabelDirection = disPos;

                            // 0.65 and 0.2 are passed unchanged to CalculateLabelPosition.
                            // FreezeLabel passes the same pair, so a frozen label lands where a
                            // live one would.
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f), lineLabel);
                            // Same Y-Z projection and sign rule as the shadow triangle, but the
                            // result is kept in the currentAngle field.
                            currentAngle = Vector3.Angle(new Vector3(0.0f, disPos.y, disPos.z), Vector3.up);
                            currentAngle = (disPos.z > 0.0f) ? currentAngle : -currentAngle;
                            // Values that round to 0 print "0" with no suffix. Any other value
                            // prints its whole-degree magnitude plus " F" when positive (toward
                            // +Z) or " B" when negative. Example: -12.6 prints "13 B" and 0.4
                            // prints "0".
                            string showAngle = Mathf.RoundToInt(currentAngle) == 0 ? "0" :
                                            string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle > 0.0f ? " F" : " B");

                            numberItem.RefreshText(showAngle);
                            // Only during Train data playback, with ForwardTilt among the trained
                            // items, does the label get a range alert and the angle get sent to
                            // the train model. Otherwise the number is set to its normal colour.
                            if (MainUIContext.Instance.CurrentOpenDataType == OpenDataType.Train && MainUIContext.Instance.PlayerTrainState == PlayerTrainState.Play && MainUIContext.Instance.TrainActionModel.Contains(TrainObjectState.ForwardTilt))
                            {
                                BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.ForwardTilt);
                                MainUIContext.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.ForwardTilt);
                            }
                            else
                                numberItem.SetNumberNormalColor();

                        }
                        else
                        {
                            if (!lineLabel.gameObject.activeSelf)
                                lineLabel.gameObject.SetActive(true);
                            Vector3 neckPosition = people.GetSkeleton(type1).position;
                            Vector3 spinePosition = people.GetSkeleton(type2).position;
                            Vector3 labelPos = neckPosition + (spinePosition - neckPosition) / 2;
                            Vector3 disPos = spinePosition - neckPosition;
                            currentLabelWorldPositon = labelPos;
                            currentLabelDirection = disPos;
                            BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f), lineLabel);
                            // Stored spine forward-tilt value for the hit. It is shown as is, with
                            // no range alert.
                            float storeAngle = people.GetStoreValue(HitDataCounterType.SpineForwardTiltAngle);
                            string showAngle = Mathf.RoundToInt(storeAngle) == 0 ? "0" :
                                            string.Format("{0:F0}", Mathf.Abs(storeAngle)) + (storeAngle > 0.0f ? " F" : " B");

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
        /// 冻结显示labelNum
        /// </summary>
        public override void FreezeLabel()
        {

            // Re-places the label from the anchor and direction the last RefreshLabel stored. It
            // neither reads the skeleton nor changes the text.
            if (spineLineLabel != null && spineLineLabel.gameObject.activeSelf)
            {
                Vector3 screenPos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                BodyLineUtils.SetLabelPoistion(screenPos, spineLineLabel);
            }

        }

    }
}
