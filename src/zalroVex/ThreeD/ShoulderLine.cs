/*
 * Draws a line between the left and right arm skeleton points and a number label near its midpoint
 * that shows the shoulder line angle, with a C or O suffix for its sign. Init clones the line and
 * label under this transform, and Refresh then redraws the line before the label. FreezeLabel
 * re-places the label from the midpoint and direction kept by the last label refresh. While
 * recording or about to record, the label reads its points from the current hit data and computes
 * its angle from them. Otherwise it reads the live skeleton and shows a stored shoulder line
 * angle.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using UnityEngine;

namespace zalroVex.ThreeD
{
    public class ShoulderLine : BaseBodyLine
    {
        public GameObject lineObj;
        public GameObject lineLabel;
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Last angle computed in the record branch, after its sign is adjusted for
        /// grasp_ClubeStyle; the live-skeleton branch leaves it unchanged.
        /// </summary>
        private float currentAngle = 0;

        /// <summary>
        /// Clones are made only while the fields are null, so calling Init again reuses them;
        /// numberItem is looked up only when the label is cloned here, so a label assigned in
        /// advance needs numberItem assigned too.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (lineObj == null)
            {
                this.lineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
            }
            if (lineLabel == null)
            {
                lineLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = this.lineLabel.GetComponent<ThreeDNumberItem>();
            }
        }

        /// <summary>
        /// SetActive is called only when the current active state differs from the requested one.
        /// </summary>
        public override void SetVis(bool state)
        {
           
            if (lineObj != null && lineObj.gameObject.activeSelf != state)
            {
                lineObj.gameObject.SetActive(state);
            }
            if (lineLabel != null && lineLabel.gameObject.activeSelf != state)
            {
                lineLabel.gameObject.SetActive(state);
            }
        }

        public override void Refresh()
        {
            RefreashShoulderLine();
            RefreashShoulderLabel();
        }

        private void RefreashShoulderLabel()
        {
            RefreshLabel(people.bodyLine.isShowShoulderLine,SkeletonType.LeftArm, SkeletonType.RightArm, lineLabel, zalroVex.UI.Pad.BodyLineType.Shoulders);
        }

        /// <summary>
        /// Nothing is shown unless isShow is true. The label is hidden when there is no current hit
        /// data, or while recording on the swing page with the Swing data type open. angleCount is
        /// -1 when grasp_ClubeStyle is false, which flips the direction used to offset the label.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, zalroVex.UI.Pad.BodyLineType bodyLine = zalroVex.UI.Pad.BodyLineType.None)
        {
            if (isShow == true)
            {
                if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing && (MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Swing)))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                var CenterToTarget = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                // The record state is ReadyToRecord, or Recording on the swing page with the
                // Screens or Blank data type open; every other state that gets past the hide check
                // uses the live-skeleton branch.
                bool isRecordState = (people.playerState == PlayerState.ReadyToRecord) || (people.playerState == PlayerState.Recording && MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing && (MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Screens || MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Blank)) ? true : false;
                if (lineLabel == null)
                {
                    GameObject bodyLinetUIPrefab = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                  
                    if (bodyLinetUIPrefab != null)
                    {
                    }
                }
                else
                {
                    var angleCount = 1;
                    if (CenterToTarget == false)
                    {
                        angleCount = -1;
                    }
                    if (bodyLine == zalroVex.UI.Pad.BodyLineType.Shoulders || bodyLine == zalroVex.UI.Pad.BodyLineType.ShouldersTilt)
                    {
                        if (isRecordState)
                        {
                            //record state
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            var sLeft = people.CurrentHitData.skeletonsData[((int)type1)].position;
                            var fRight = people.CurrentHitData.skeletonsData[((int)type2)].position;
                            // This is the midpoint of the two points: (0, 1.4, 0) and (0.4, 1.5,
                            // 0) give (0.2, 1.45, 0).
                            var worldPos = sLeft + (fRight - sLeft) / 2;
                            Vector3 direction = fRight - sLeft;
                            if (bodyLine == zalroVex.UI.Pad.BodyLineType.Shoulders)
                            {
                                currentLabelWorldPositon = worldPos;
                                // The midpoint and signed direction are stored so FreezeLabel can
                                // place the label again without new skeleton data.
                                currentLabelDirection = angleCount * direction;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f), lineLabel);
                                // Only the horizontal part of the shoulder vector is measured
                                // against the world right axis; the result is negated when
                                // grasp_ClubeStyle is true.
                                currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right,new Vector3(direction.x,0,direction.z));
                                currentAngle = CenterToTarget ? -currentAngle : currentAngle;
                                // The zero test truncates toward zero, so any angle strictly
                                // between -1 and 1 shows "0". Otherwise the rounded magnitude gets
                                // a suffix: -12.4 gives "12 C" and 7.6 gives "8 O".
                                var content = (int)currentAngle == 0 ? "0" : string.Format("{0:F0}", Mathf.Abs(currentAngle)) + (currentAngle < 0 ? " C" : " O");
                                numberItem.RefreshText(content);
                                // Only with the Train data type and the train state at Play is the
                                // angle checked for the out-of-range alert and passed to the
                                // training model. In every other case the number returns to its
                                // normal colour.
                                if (MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Train && MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.PlayerTrainState == zalroVex.UI.Pad.PlayerTrainState.Play)
                                {
                                    BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.Shoulders);
                                    MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.Shoulders);
                                }
                                else
                                {
                                    numberItem.SetNumberNormalColor();
                                }
                            }


                        }
                        else
                        {
                            // The live branch places the label from GetSkeleton points. The number
                            // shown is the stored ShoulderLineAngle, so currentAngle is not
                            // updated here and no range alert is raised.
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            //train state
                            var sLeft = people.GetSkeleton(type1).position;
                            var fRight = people.GetSkeleton(type2).position;
                            var worldPos = sLeft + (fRight - sLeft) / 2;
                            if (bodyLine == zalroVex.UI.Pad.BodyLineType.Shoulders)
                            {
                                currentLabelWorldPositon = worldPos;
                                currentLabelDirection = angleCount * (fRight - sLeft);
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(worldPos, currentLabelDirection, 0.65f, 0.2f), lineLabel);
                                var angle = people.GetStoreValue(HitDataCounterType.ShoulderLineAngle);
                                // This branch uses rounding for the zero test, unlike the record
                                // branch, so 0.4 shows "0" while 0.6 shows "1 O".
                                var content = Mathf.RoundToInt(angle) == 0 ? "0" : string.Format("{0:F0}",Mathf.Abs(angle)) + (angle < 0 ? " C" : " O");
                                numberItem.RefreshText(content);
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

        public void RefreashShoulderLine()
        {
            // The line appears when either the shoulder or the shoulder tilt flag of showBodyLine
            // is set, whereas the label follows people.bodyLine.isShowShoulderLine. After
            // RenderLine, the scale is reset to one and the shoulders colour is applied.
            if (showBodyLine.isShowShoulderLine || showBodyLine.isShowShoulderTiltLine)
            {
                RenderLine(SkeletonType.LeftArm, SkeletonType.RightArm, this.lineObj, people.CurrentHitData);
                if (this.lineObj != null)
                {
                    lineObj.transform.localScale = new Vector3(1, 1, 1);
                    BodyLineUtils.SetBodyLineColor(lineObj, TrainObjectState.Shoulders);
                }
            }
            else
            {
                if (this.lineObj != null && this.lineObj.activeSelf)
                {
                    this.lineObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A missing or inactive label is left alone; otherwise it is placed again with the same
        /// 0.65 and 0.2 arguments used at refresh time.
        /// </summary>
        public override void FreezeLabel()
        {
            if (lineLabel != null && lineLabel.gameObject.activeSelf)
            {
                var worldPos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                BodyLineUtils.SetLabelPoistion(worldPos, lineLabel);
            }
        }
    }
}
