using System;
using UnityEngine;
using Client;
using Client.Utils;
using Client.Effect;
using zalroVex.Data;
using zalroVex.UI.Pad;
using Com.Torvafen.ZalroVexPro.Model;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// Draws the trail-arm elbow angle on a tracked body: two short line objects for the upper arm
    /// and forearm, a surface model filling the angle between them, and a floating number label.
    /// The side used (right or left bones) follows the swing user's grasp_ClubeStyle flag.
    /// </summary>
    public class TrailElbow : BaseBodyLine
    {
        /// <summary>
        /// Number label cloned in Init; RefreshLabel moves it and sets its text, and FreezeLabel
        /// re-anchors it.
        /// </summary>
        public GameObject TrailElbowAngleLabel;
        /// <summary>
        /// Line object that follows the forearm bone direction.
        /// </summary>
        public GameObject TrailForearmLineObj;
        /// <summary>
        /// Line object that follows the upper-arm bone direction, anchored at the same point as the
        /// forearm line.
        /// </summary>
        public GameObject TrailArmLineObj;
        /// <summary>
        /// Surface model that draws the angle between the two lines.
        /// </summary>
        public SurfaceModel TrailElbowAngleModel;

        /// <summary>
        /// Text component of TrailElbowAngleLabel. It is only set when Init clones the label, so
        /// every text or colour call in RefreshLabel relies on Init having run.
        /// </summary>
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Last angle in degrees measured from the live skeleton. It is also what the training
        /// alert and TrainActionModel receive.
        /// </summary>
        float currentAngle;
        public TrailElbow():base()
        {
        }

        /// <summary>
        /// Builds each visual only if its field is still null, so calling Init again does not
        /// duplicate objects. The base Init runs first because the later code reads people, which
        /// Init receives.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);

            if (TrailElbowAngleLabel == null)
            {
                // Clones the label under this transform and caches its ThreeDNumberItem, which
                // RefreshLabel uses for text and colour.
                TrailElbowAngleLabel = BodyLineUtils.CloneNumber(this.transform, _people.IsMain);
                numberItem = TrailElbowAngleLabel.GetComponent<ThreeDNumberItem>();
            }

            if (TrailForearmLineObj == null)
            {
                TrailForearmLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, TrailForearmLineObj.transform);
                // Every child transform gets PEOPLE1 for the main person and PEOPLE2 otherwise.
                // This keeps each person's lines on the same layer as that person's body.
                foreach (Transform t in TrailForearmLineObj.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.layer = people.IsMain ? LayerDefine.PEOPLE1 : LayerDefine.PEOPLE2;
                }
            }

            if (TrailArmLineObj == null)
            {
                TrailArmLineObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINE2);
                Common.AddChild(transform, TrailArmLineObj.transform);
                foreach (Transform t in TrailArmLineObj.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.layer = people.IsMain ? LayerDefine.PEOPLE1 : LayerDefine.PEOPLE2;
                }
            }

            if(TrailElbowAngleModel == null)
            {
                // The surface prefab must carry a SurfaceModel. init() is called after the layers
                // are set, and before SetAngle can be used in RenderTrailElbowAngle.
                GameObject elbowAngleModelObj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SURFACE);
                Common.AddChild(this.transform, elbowAngleModelObj.transform);
                TrailElbowAngleModel = Common.GetComponet<SurfaceModel>(elbowAngleModelObj);
                foreach (Transform t in elbowAngleModelObj.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.layer = people.IsMain ? LayerDefine.PEOPLE1 : LayerDefine.PEOPLE2;
                }
                TrailElbowAngleModel.init();
            }

        }

        /// <summary>
        /// Shows or hides all four visuals together. It reads .gameObject on the arm line and the
        /// surface model, so it expects Init to have created them.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(TrailElbowAngleLabel, state);
            BodyLineUtils.SetGameObjectVis(TrailForearmLineObj, state);
            BodyLineUtils.SetGameObjectVis(TrailArmLineObj.gameObject, state);
            BodyLineUtils.SetGameObjectVis(TrailElbowAngleModel.gameObject.gameObject, state);
        }

        /// <summary>
        /// Positions the lines and angle surface first, then the label, using the same
        /// CurrentHitData and skeleton pose for both.
        /// </summary>
        public override void Refresh()
        {
            RenderTrailElbowAngle(people.CurrentHitData);
            RefreashTrailElbowAngleLabel();
        }

        /// <summary>
        /// Drawn only when the trail-elbow toggle is on and the screen is not a live swing
        /// recording. The toggle off hides everything, while a live recording or missing hit data
        /// only turns the objects down through SetActiveDown.
        /// </summary>
        public void RenderTrailElbowAngle(HitData hitData)
        {
            // The flag is true when there is hit data to show, and false during a live recording
            // on the Swing page with the Swing data type open. That recording case wins even if
            // hit data exists.
            bool isSwingScreen = false;
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isSwingScreen = false;
            }
            else if (hitData != null)
            {
                isSwingScreen = true;
            }
            if (showBodyLine.isShowTrailElbowAngle )
            {
                if (isSwingScreen)
                {
                    // A true grasp_ClubeStyle selects the right arm and forearm bones, and false
                    // selects the left.
                    bool isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                    Transform headForearmTF = isRightHand ? people.GetSkeleton(SkeletonType.RightForeArm) : people.GetSkeleton(SkeletonType.LeftForeArm);
                    Transform headArmTF = isRightHand ? people.GetSkeleton(SkeletonType.RightArm) : people.GetSkeleton(SkeletonType.LeftArm);
                    // Lifts the anchor 0.04 units along the forearm bone's local up axis. This
                    // keeps the drawn line slightly off the limb surface.
                    Vector3 hforeArmPos = headForearmTF.position + (headForearmTF.rotation * Vector3.up).normalized * 0.04f;
                    // The right forearm points along its local right axis and the left forearm
                    // along its local left. The upper-arm axes on the next lines are mirrored the
                    // opposite way, so both directions run out from the elbow.
                    Vector3 hforeArmDirection = isRightHand ? people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.right : people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.left;

                    Vector3 harmPos = headArmTF.position + (headArmTF.rotation * Vector3.up).normalized * 0.04f;
                    Vector3 harmDirection = isRightHand ? people.GetSkeleton(SkeletonType.RightArm).rotation * Vector3.left : people.GetSkeleton(SkeletonType.LeftArm).rotation * Vector3.right;

                    if (TrailForearmLineObj != null)
                    {
                        if (!TrailForearmLineObj.activeSelf)
                        {
                            TrailForearmLineObj.SetActive(true);
                        }
                        // FromToRotation turns the line prefab's up axis onto the forearm
                        // direction. The 0.6 Y scale then shortens the line along that axis.
                        TrailForearmLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, hforeArmDirection.normalized);
                        TrailForearmLineObj.transform.position = hforeArmPos;
                        TrailForearmLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                        BodyLineUtils.SetBodyLineColor(TrailForearmLineObj, TrainObjectState.TrailElbow);
                    }

                    if (TrailArmLineObj != null)
                    {
                        if (!TrailArmLineObj.activeSelf)
                        {
                            TrailArmLineObj.SetActive(true);
                        }
                        TrailArmLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, harmDirection.normalized);
                        // Uses the forearm anchor rather than harmPos, so the two lines start at
                        // the same point and meet at the elbow.
                        TrailArmLineObj.transform.position = hforeArmPos;
                        TrailArmLineObj.transform.localScale = new Vector3(1, 0.6f, 1);
                        BodyLineUtils.SetBodyLineColor(TrailArmLineObj, TrainObjectState.TrailElbow);
                    }

                    if (TrailElbowAngleModel != null)
                    {
                        if (!TrailElbowAngleModel.gameObject.activeSelf)
                        {
                            TrailElbowAngleModel.gameObject.SetActive(true);
                        }
                        // Forward is the reverse of the forearm direction. Up is the normal of the
                        // plane through both limb directions, which orients the surface in the
                        // plane the elbow bends in.
                        Quaternion rot = Quaternion.LookRotation(-hforeArmDirection, Vector3.Cross(hforeArmDirection, harmDirection));                    
                        // Vector3.Angle gives the unsigned angle, from 0 to 180 degrees. For
                        // example, perpendicular limbs give 90, and a straight arm (opposite
                        // directions) gives 180.
                        float angle = Vector3.Angle(hforeArmDirection, harmDirection);
                        // The surface is placed at the shared anchor, with the computed
                        // orientation and the measured angle in degrees.
                        TrailElbowAngleModel.SetAngle(hforeArmPos, rot, 0.2f, angle);
                        BodyLineUtils.SetSurfaceColor(TrailElbowAngleModel, false);
                    }

                }
                else
                {
                    // Hit data is missing or a live swing recording is on screen, so the geometry
                    // is turned down while the toggle stays on.
                    BodyLineUtils.SetActiveDown(TrailForearmLineObj);
                    BodyLineUtils.SetActiveDown(TrailArmLineObj);
                    if(TrailElbowAngleModel != null)
                    {
                        BodyLineUtils.SetActiveDown(TrailElbowAngleModel.gameObject);
                    }
                }
            }
            else
            {
                // Toggle off: each existing object is deactivated only if it is currently active.
                if (TrailForearmLineObj != null && TrailForearmLineObj.activeSelf)
                {
                    TrailForearmLineObj.SetActive(false);
                }
                if (TrailArmLineObj != null && TrailArmLineObj.activeSelf)
                {
                    TrailArmLineObj.SetActive(false);
                }
                if(TrailElbowAngleModel != null && TrailElbowAngleModel.gameObject.activeSelf)
                {
                    TrailElbowAngleModel.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Passes the trail-elbow toggle from people.bodyLine and tags the call as TrailElbowAngle.
        /// That tag selects the only label branch RefreshLabel has.
        /// </summary>
        private void RefreashTrailElbowAngleLabel()
        {
            RefreshLabel(people.bodyLine.isShowTrailElbowAngle, SkeletonType.Spine, SkeletonType.Spine3, TrailElbowAngleLabel, BodyLineType.TrailElbowAngle);
        }

        /// <summary>
        /// The label can show a live angle measured from the current pose, or a stored value from
        /// GetStoreValue. Its position is cached on every branch that moves it, so FreezeLabel can
        /// put it back later.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = default(BodyLineType))
        {
            if (isShow)
            {
                // The label is hidden under the same two conditions that stop the geometry from
                // drawing: no hit data, or a live recording on the Swing page with the Swing data
                // type.
                if (people.CurrentHitData == null ||
                    (people.playerState == PlayerState.Recording &&
                     MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                     MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing))
                {
                    if (lineLabel != null)
                        lineLabel.gameObject.SetActive(false);
                    return;
                }
                bool isRightHand = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // State is true in ReadyToRecord, or when recording on the Swing page with the
                // Screens or Blank data type. In those cases the angle is measured live from the
                // skeleton instead of read from stored data.
                bool state = (
                                    people.playerState == PlayerState.ReadyToRecord ||    //准备录制状态labelactive == true
                                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)) ? true : false
                                );
                if (lineLabel == null)
                {
                    GameObject obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (obj != null)
                    {
                    }
                }
                else
                {
                    int dir = 1;
                    if (!isRightHand)
                        dir = -1;
                    if (bodyLine == BodyLineType.TrailElbowAngle)
                    {
                        if (state)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            if (isRightHand)
                            {
                                Vector3 labelWorldPosition = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                Vector3 labelDirection = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;

                                // Cached so FreezeLabel can later recompute the same label
                                // position without reading the skeleton.
                                currentLabelWorldPositon = labelWorldPosition;
                                currentLabelDirection = labelDirection;
                                // Places the label from the forearm position and direction, with
                                // the same 0f and 0.15f arguments that FreezeLabel reuses.
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(labelWorldPosition, labelDirection, 0f, 0.15f), lineLabel);

                                Quaternion rotationA = people.GetSkeleton(SkeletonType.RightArm).rotation;
                                Vector3 dirA = rotationA * Vector3.left;
                                Quaternion rotationB = people.GetSkeleton(SkeletonType.RightForeArm).rotation;
                                Vector3 dirB = rotationB * Vector3.right;
                                // Angle between the upper-arm and forearm axis vectors, from 0 to
                                // 180. The "{0:F0}" format rounds it to a whole number, so 87.6
                                // displays as "88".
                                currentAngle = Vector3.Angle(dirA, dirB);
                                string retrunStr = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(retrunStr);

                            }
                            else
                            {
                                Vector3 labelWorldPosition = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.left;
                                currentLabelWorldPositon = labelWorldPosition;
                                currentLabelDirection = labelDirection;

                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(labelWorldPosition, labelDirection, 0f, 0.15f), lineLabel);

                                Quaternion rotationA = people.GetSkeleton(SkeletonType.LeftArm).rotation;
                                Vector3 dirA = rotationA * Vector3.right;
                                Quaternion rotationB = people.GetSkeleton(SkeletonType.LeftForeArm).rotation;
                                Vector3 dirB = rotationB * Vector3.left;
                                currentAngle = Vector3.Angle(dirA, dirB);
                                string retrunStr = string.Format("{0:F0}", currentAngle);
                                numberItem.RefreshText(retrunStr);
                            }

                            // In the Train data type, the live angle drives the out-of-range alert
                            // and TrainActionModel's current value. This happens only while
                            // training is playing and the model contains TrailElbow; otherwise the
                            // number returns to its normal colour.
                            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train)
                            {
                                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play &&
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains(TrainObjectState.TrailElbow))
                                {

                                    BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.TrailElbow);
                                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.TrailElbow);
                                }
                                else
                                {
                                    numberItem.SetNumberNormalColor();
                                }
                            }
                            else
                                numberItem.SetNumberNormalColor();

                        }
                        else
                        {
                            // State is false, so the label shows a stored or placeholder value
                            // instead of a live measurement, always in the normal colour.
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }

                            numberItem.SetNumberNormalColor();
                            // Every case except recording on the Swing page displays the stored
                            // TrailElbow counter, rounded to whole degrees.
                            if (!(people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing))
                            {
                                if (isRightHand)
                                {
                                    Vector3 labelWorldPosition = people.GetSkeleton(SkeletonType.RightForeArm).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.RightForeArm).rotation * Vector3.left;
                                    currentLabelWorldPositon = labelWorldPosition;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(labelWorldPosition, labelDirection, 0f, 0.15f), lineLabel);

                                    // GetStoreValue reads the recorded TrailElbow value rather
                                    // than the current skeleton pose.
                                    float currentValue1st = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                    string retrunStr = string.Format("{0:F0}", currentValue1st);
                                    numberItem.RefreshText(retrunStr);
                                }
                                else
                                {
                                    Vector3 labelWorldPosition = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                    currentLabelWorldPositon = labelWorldPosition;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(labelWorldPosition, labelDirection, 0f, 0.15f), lineLabel);

                                    float currentValue1st = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                    string retrunStr = string.Format("{0:F0}", currentValue1st);
                                    numberItem.RefreshText(retrunStr);
                                }
                            }

                            else
                            {

                                bool blankFlag = MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing;
                                if (blankFlag && (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                                           MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank))
                                {
                                    Vector3 labelWorldPosition = people.GetSkeleton(SkeletonType.LeftForeArm).position;
                                    Vector3 labelDirection = people.GetSkeleton(SkeletonType.LeftForeArm).rotation * Vector3.right;
                                    currentLabelWorldPositon = labelWorldPosition;
                                    currentLabelDirection = labelDirection;
                                    BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(labelWorldPosition, labelDirection, 0f, 0.15f), lineLabel);

                                    float currentValue1st = people.GetStoreValue(HitDataCounterType.TrailElbow);
                                    string retrunStr = string.Format("{0:F0}", currentValue1st);
                                    numberItem.RefreshText(retrunStr);
                                }
                                else
                                {
                                    // Recording on the Swing page with a data type other than
                                    // Screens, Blank or Swing displays a literal "0".
                                    numberItem.RefreshText("0");
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Toggle off: the label is deactivated only if it exists and is active.
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                {
                    lineLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Re-anchors the label from the cached position and direction rather than the current
        /// skeleton. An active label therefore stays where it was last placed, and its text is left
        /// unchanged.
        /// </summary>
        public override void FreezeLabel()
        {
            if (TrailElbowAngleLabel != null && TrailElbowAngleLabel.gameObject.activeSelf)
            {
                Vector3 pos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0f, 0.15f);
                BodyLineUtils.SetLabelPoistion(pos, TrailElbowAngleLabel);
            }
        }
    }

}
