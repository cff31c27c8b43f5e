/*
 * Draws a line across the two thighs and labels how far it twists about the vertical axis. Each
 * thigh is reduced to the midpoint between its upper-leg and lower-leg bone origins. The line
 * joins the left and right midpoints, and the label sits near its centre, showing either the live
 * twist angle with a C or O suffix or a stored value. Refresh positions the line before updating
 * the label, and FreezeLabel re-places the label from the position and direction the last update
 * saved. Both hide when there is no current hit data, or while recording live on the Swing page
 * with Swing data open.
 */
using Client.Effect;
using Client.Skin;
using Client.Utils;
using zalroVex.Data;
using zalroVex.UI.Pad;
using UnityEngine;

namespace zalroVex.ThreeD
{
    public class UpLegCenterLine : BaseBodyLine
    {
        public GameObject lineObj;

        public GameObject lineLabel;

        public ThreeDNumberItem numberItem = null;

        float currentAngle;

        /// <summary>
        /// Creates the line and label only when unassigned. numberItem is fetched only when the
        /// label is cloned here, so a label assigned in the Inspector needs numberItem assigned
        /// too.
        /// </summary>
        public override void Init(People _people,ShowBodyLine _showBodyLine)
        {
            base.Init(_people,_showBodyLine);
            if (lineObj == null)
            {
                lineObj = BodyLineUtils.CloneBodyLine(this.transform,_people.IsMain);
            }
            if (lineLabel == null)
            {
                lineLabel = BodyLineUtils.CloneNumber(this.transform,_people.IsMain);
                numberItem = lineLabel.GetComponent<ThreeDNumberItem>();
            }
        }

        /// <summary>
        /// Toggles only the objects whose active state differs from the requested one, and skips
        /// unassigned ones.
        /// </summary>
        public override void SetVis(bool state)
        {
            if(lineObj != null)
            {
                if(lineObj.gameObject.activeSelf != state)
                {
                    lineObj.gameObject.SetActive(state);
                }
            }
            if(lineLabel != null)
            {
                if(lineLabel.gameObject.activeSelf != state)
                {
                    lineLabel.gameObject.SetActive(state);
                }
            }
        }

        public override void Refresh()
        {
            RenderUpLegCenterLine();
            RefreashUpLegCenterLabel();
        }

        public void RenderUpLegCenterLine()
        {
            HitData hitData = people.CurrentHitData;
            bool isCalculate = false;
            // Drawing is off during live recording on the Swing page with Swing data open, and
            // also whenever there is no current hit.
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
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
            if (showBodyLine.isShowUpLegCenterLine)
            {
                if (isCalculate)
                {
                    Vector3 leftUp = people.GetSkeleton(SkeletonType.LeftUpLeg).position;
                    Vector3 leftDown = people.GetSkeleton(SkeletonType.LeftLeg).position;
                    Vector3 rightUp = people.GetSkeleton(SkeletonType.RightUpLeg).position;
                    Vector3 rightDown = people.GetSkeleton(SkeletonType.RightLeg).position;
                    // Midpoint of each thigh is the knee plus half the knee-to-hip vector; e.g.
                    // knee (0, 0.5, 0) and hip (0, 0.9, 0) give (0, 0.7, 0).
                    Vector3 rightPoint = rightDown + ((rightUp - rightDown) / 2f);
                    Vector3 leftPoint = leftDown + ((leftUp - leftDown) / 2f);
                    if (lineObj != null)
                    {
                        if (!lineObj.activeSelf)
                        {
                            lineObj.SetActive(true);
                        }
                        // Turns the prefab's x axis toward the right thigh midpoint and centres
                        // the line halfway between the two midpoints, so it spans from one thigh
                        // to the other.
                        lineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, (rightPoint - leftPoint).normalized);
                        lineObj.transform.position = leftPoint + (rightPoint - leftPoint) / 2f;
                        BodyLineUtils.SetBodyLineColor(lineObj, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs);
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(lineObj);
                }
            }
            else
            {
                BodyLineUtils.SetActiveDown(lineObj);
            }
        }

        private void RefreashUpLegCenterLabel()
        {
            // Read before the visibility check, so CurrentSwingUserInfo must be available on every
            // Refresh, even while the label is hidden.
            bool isRight = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
            // Normal state means ReadyToRecord, or live recording on the Swing page with Screens
            // or Blank open. It shows a live angle; any other state shows the stored
            // ThighLineAngle value.
            bool isNormalState = people.playerState == PlayerState.ReadyToRecord ||
                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                    (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens ||
                    MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)) ? true : false;
            if (showBodyLine.isShowUpLegCenterLine)
            {
                if (lineLabel == null)
                {
                    if(people.CurrentHitData == null ||
                        people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                        MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                    {
                        return;
                    }
                }
                else
                {
                    if (isNormalState)
                    {
                        // The hide-and-return rule for missing hits or live Swing recording is
                        // repeated in both branches below.
                        if (people.CurrentHitData == null ||
                            people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                            MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                        {
                            if (lineLabel.gameObject != null)
                            {
                                lineLabel.gameObject.SetActive(false);
                                return;
                            }
                        }
                        if (!lineLabel.gameObject.activeSelf)
                        {
                            lineLabel.gameObject.SetActive(true);
                        }
                        Vector3 leftUp = people.GetSkeleton(SkeletonType.LeftUpLeg).position;
                        Vector3 leftDown = people.GetSkeleton(SkeletonType.LeftLeg).position;
                        Vector3 rightUp = people.GetSkeleton(SkeletonType.RightUpLeg).position;
                        Vector3 rightDown = people.GetSkeleton(SkeletonType.RightLeg).position;
                        Vector3 rightPoint = rightDown + ((rightUp - rightDown) / 2f);
                        Vector3 leftPoint = leftDown + ((leftUp - leftDown) / 2f);
                        Vector3 midPoint = leftPoint + (rightPoint - leftPoint) / 2;
                        // Vector from the left to the right thigh midpoint. For isRight false, the
                        // label's offset direction is flipped. CalculateLabelPosition then applies
                        // offsets 0.65 and 0.2, the same pair FreezeLabel uses.
                        Vector3 labelDirection = rightPoint - leftPoint;
                        currentLabelWorldPositon = midPoint;
                        currentLabelDirection = isRight ? labelDirection : -1 * labelDirection;
                        Vector3 labelPosition = BodyLineUtils.CalculateLabelPosition(midPoint, currentLabelDirection , 0.65f, 0.2f);
                        BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                        // The y component is dropped, so only turning about the vertical axis
                        // counts, measured against world right; the result is then negated when
                        // isRight is true.
                        currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right, new Vector3(labelDirection.x, 0, labelDirection.z));
                        currentAngle = isRight ? -1 * currentAngle : currentAngle;
                        // A value that rounds to 0 shows "0". Otherwise the absolute value is
                        // shown plus " C" when negative and " O" when positive; e.g. -12.4 gives
                        // "12 C", 7.6 gives "8 O", and -0.3 gives "0".
                        string angleText = Mathf.RoundToInt(currentAngle) == 0 ? "0" : string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0 ? " C" : " O");
                        numberItem.RefreshText(angleText);
                        // Unlike the knee label, this only requires training in Play state; it
                        // does not check that the training model contains Thighs.
                        if(MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Train &&
                            MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                        {
                            BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs);
                            MonoSingleton<MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, Com.Torvafen.ZalroVexPro.Model.TrainObjectState.Thighs);
                        }
                        else
                        {
                            // Outside training play the live number is drawn white, while the
                            // stored-value branch uses SetNumberNormalColor.
                            numberItem.SetNumberColor(Color.white);
                        }
                       
                    }
                    else
                    {
                        if (people.CurrentHitData == null ||
                            people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                            MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                        {
                            if (lineLabel.gameObject != null)
                            {
                                lineLabel.gameObject.SetActive(false);
                                return;
                            }
                        }
                        if (!lineLabel.gameObject.activeSelf)
                        {
                            lineLabel.gameObject.SetActive(true);
                        }
                        numberItem.SetNumberNormalColor();
                        Vector3 leftUp = people.GetSkeleton(SkeletonType.LeftUpLeg).position;
                        Vector3 leftDown = people.GetSkeleton(SkeletonType.LeftLeg).position;
                        Vector3 rightUp = people.GetSkeleton(SkeletonType.RightUpLeg).position;
                        Vector3 rightDown = people.GetSkeleton(SkeletonType.RightLeg).position;
                        Vector3 rightPoint = rightDown + ((rightUp - rightDown) / 2f);
                        Vector3 leftPoint = leftDown + ((leftUp - leftDown) / 2f);
                        Vector3 midPoint = leftPoint + (rightPoint - leftPoint) / 2;
                        Vector3 labelDirection = rightPoint - leftPoint;
                        currentLabelWorldPositon = midPoint;
                        currentLabelDirection = isRight ? labelDirection : -1 * labelDirection;
                        Vector3 labelPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                        BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                        // The stored value is formatted the same way but is not negated for grip
                        // side.
                        float value = people.GetStoreValue(HitDataCounterType.ThighLineAngle);
                        string valueText = Mathf.RoundToInt(value) == 0 ? "0" : string.Format("{0:F0}", Mathf.Abs(value)) + (value < 0 ? " C" : " O");
                        numberItem.RefreshText(valueText);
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
        /// Re-places the label from the saved world point and direction with the same 0.65 and 0.2
        /// offsets as the refresh, without reading the skeleton. It is skipped while the label is
        /// hidden.
        /// </summary>
        public override void FreezeLabel()
        {
            if (lineLabel != null)
            {
                if (lineLabel.gameObject.activeSelf)
                {
                    Vector3 labelPosition = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                    BodyLineUtils.SetLabelPoistion(labelPosition, lineLabel);
                }
            }
           
        }
    }
}
