/*
 * Draws the left-to-right arm line and a label showing shoulder tilt, the angle of that line above
 * or below the horizontal plane. Init clones the label and line under this transform, and Refresh
 * renders the line from the current hit data and then updates the label. FreezeLabel re-places the
 * label from the midpoint and direction kept by the last refresh. In the record state the tilt is
 * computed from the hit data points. Otherwise the stored ShoulderTiltAngle is shown beside the
 * live skeleton.
 */
using Client.Effect;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using UnityEngine;

namespace zalroVex.ThreeD
{
    public class ShoulderTiltLine : BaseBodyLine
    {
        public GameObject shoulderTiltLabel;
        public GameObject shoulderLineObj;
        public ThreeDNumberItem numberItem;
        /// <summary>
        /// Signed tilt from the last record-branch refresh; it feeds the range alert and the
        /// training model.
        /// </summary>
        private float currentAngle = 0;

        /// <summary>
        /// Existing clones are kept, and numberItem is set only when the label is cloned here.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (shoulderTiltLabel == null)
            {
                shoulderTiltLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = this.shoulderTiltLabel.GetComponent<ThreeDNumberItem>();
            }

            if (shoulderLineObj == null)
            {
                shoulderLineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
            }
        }

        /// <summary>
        /// The label and the line always take the same visibility.
        /// </summary>
        public override void SetVis(bool state)
        {
            BodyLineUtils.SetGameObjectVis(shoulderTiltLabel, state);
            BodyLineUtils.SetGameObjectVis(shoulderLineObj, state);
        }

        public override void Refresh()
        {
            RenderShoulderLine(people.CurrentHitData);
            RefreshShoulderTiltLine();
        }

        /// <summary>
        /// The line depends only on showBodyLine.isShowShoulderTiltLine, while the label follows
        /// people.bodyLine.
        /// </summary>
        public void RenderShoulderLine(zalroVex.Data.HitData hitData)
        {
            if (showBodyLine.isShowShoulderTiltLine)
            {
                RenderLine(SkeletonType.LeftArm, SkeletonType.RightArm, shoulderLineObj, hitData);
                BodyLineUtils.SetBodyLineColor(shoulderLineObj, TrainObjectState.Shoulders);
            }
            else
            {
                if (this.shoulderLineObj != null && this.shoulderLineObj.activeSelf)
                {
                    this.shoulderLineObj.SetActive(false);
                }
            }
        }

        public void RefreshShoulderTiltLine()
        {
            RefreshLabel(people.bodyLine.isShowShoulderTiltLine, SkeletonType.LeftArm, SkeletonType.RightArm, shoulderTiltLabel, zalroVex.UI.Pad.BodyLineType.ShouldersTilt);
        }

        /// <summary>
        /// This method follows the same hide and record-state rules as the shoulder line label, but
        /// it handles only ShouldersTilt and shows a signed number with no C or O suffix.
        /// </summary>
        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, zalroVex.UI.Pad.BodyLineType bodyLine = zalroVex.UI.Pad.BodyLineType.None)
        {
            if (isShow == true)
            {
                // The label is hidden when there is no hit data, or while recording on the swing
                // page with the Swing data type open.
                if (people.CurrentHitData == null || (people.playerState == PlayerState.Recording && MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing && (MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Swing)))
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                var CenterToTarget = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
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
                    if (bodyLine == zalroVex.UI.Pad.BodyLineType.ShouldersTilt)
                    {
                        if (isRecordState)
                        {
                            //record state
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            // Skeleton types are cast to int and used as indexes into
                            // skeletonsData, so the hit data needs an entry at each.
                            var sLeft = people.CurrentHitData.skeletonsData[((int)type1)].position;
                            var fRight = people.CurrentHitData.skeletonsData[((int)type2)].position;
                            var worldPos = sLeft + (fRight - sLeft) / 2;
                            Vector3 direction = fRight - sLeft;
                            if (bodyLine == zalroVex.UI.Pad.BodyLineType.ShouldersTilt)
                            {
                                currentLabelWorldPositon = worldPos;
                                // The offset direction takes the opposite sign to the one the
                                // shoulder line label uses under the same grasp setting.
                                currentLabelDirection = -angleCount * direction;
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(worldPos, currentLabelDirection, 0.65f, 0.2f), lineLabel);
                                // Dropping y gives the horizontal projection, so Vector3.Angle
                                // between it and the full vector is the elevation of the line,
                                // from 0 to 90 degrees.
                                Vector3 shoulderToward = new Vector3(direction.x, 0, direction.z);
                                var angle = Vector3.Angle(shoulderToward, direction);
                                // A right point lower than the left gives a positive angle, and
                                // the sign flips again when grasp_ClubeStyle is false. For
                                // example, direction (1, -0.2, 0) gives about 11.3, which shows as
                                // "11" when grasp_ClubeStyle is true and "-11" when it is false.
                                angle = direction.y < 0 ? angle : -angle;
                                angle = CenterToTarget ? angle : -angle;
                                currentAngle = angle;
                                // F0 rounds the value and keeps its sign, so 0.4 shows "0" and
                                // -0.6 shows "-1".
                                var content = string.Format("{0:F0}", angle);
                                numberItem.RefreshText(content);
                                // The range alert and the training model update happen only with
                                // the Train data type while the train state is Play.
                                if (MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.CurrentOpenDataType == zalroVex.UI.Pad.OpenDataType.Train && MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.PlayerTrainState == zalroVex.UI.Pad.PlayerTrainState.Play)
                                {
                                    BodyLineUtils.SetOutRangeAlert(currentAngle, lineLabel, TrainObjectState.ShoulderTilt);
                                    MonoSingleton<zalroVex.UI.Pad.MainUIContext>.Instance.TrainActionModel.SetCurrentValue(currentAngle, TrainObjectState.ShoulderTilt);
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
                            // shown is the stored ShoulderTiltAngle, so neither currentAngle nor
                            // the range alert is updated.
                            if (lineLabel.gameObject.activeSelf == false)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }
                            //train state
                            var sLeft = people.GetSkeleton(type1).position;
                            var fRight = people.GetSkeleton(type2).position;
                            var worldPos = sLeft + (fRight - sLeft) / 2;
                            Vector3 direction = fRight - sLeft;
                            if (bodyLine == zalroVex.UI.Pad.BodyLineType.ShouldersTilt)
                            {
                                currentLabelWorldPositon = worldPos;
                                currentLabelDirection = -angleCount * (fRight - sLeft);
                                BodyLineUtils.SetLabelPoistion(BodyLineUtils.CalculateLabelPosition(worldPos, currentLabelDirection, 0.65f, 0.2f), lineLabel);

                                var angle = people.GetStoreValue(HitDataCounterType.ShoulderTiltAngle);
                                var content = string.Format("{0:F0}", angle);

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

        /// <summary>
        /// Only the tilt label is re-placed, using the stored midpoint and direction with the same
        /// 0.65 and 0.2 arguments; the line is left as it is.
        /// </summary>
        public override void FreezeLabel()
        {
            if (shoulderTiltLabel != null && shoulderTiltLabel.gameObject.activeSelf)
            {
                var worldPos = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection, 0.65f, 0.2f);
                BodyLineUtils.SetLabelPoistion(worldPos, shoulderTiltLabel);
            }
        }
    }
}
