/*
 * Draws the shoulder-arm line between the LeftArm and RightArm skeleton points, with a number
 * label showing its angle. Init clones the line and label prefabs under this component. Refresh
 * first places or hides the line through the base RenderLine, then updates the label. Right before
 * recording, or while recording with the Screens or Blank view, the label shows a live signed
 * angle from the current skeleton; otherwise it shows the stored ArmLineAngle value. Each label
 * update saves the anchor point and direction so FreezeLabel can place the label again against the
 * current camera.
 */
using Client.Effect;
using Client.Utils;
using zalroVex.ThreeD;
using UnityEngine;
using zalroVex.UI.Pad;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// 肩臂线
    /// </summary>
    public class ArmsLine : BaseBodyLine
    {
        public GameObject lineObj;
        public GameObject lineLabel;
        /// <summary>
        /// Cached only when Init clones the label itself.
        /// </summary>
        public ThreeDNumberItem numberItem;

        //== 角度 ==
        private float currentAngle;

        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);

            // The null checks let Init run again without cloning a second line or label.
            if (lineObj == null)
            {
                lineObj = BodyLineUtils.CloneBodyLine(transform, _people.IsMain);
            }

            if (lineLabel == null)
            {   
                lineLabel = BodyLineUtils.CloneNumber(transform, _people.IsMain);
                numberItem = lineLabel.GetComponent<ThreeDNumberItem>();
            }
        }
        /// <summary>
        /// 可视
        /// </summary>
        /// <param name="state"></param>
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
        /// <summary>
        /// The line is rendered before the label; both read people.CurrentHitData as it is at this
        /// call.
        /// </summary>
        public override void Refresh()
        {   
            RenderArmsLine(people.CurrentHitData);
            RefreashArmsLabel();
        }

        public void RenderArmsLine(Data.HitData hitData)
        {
            // The line follows showBodyLine.isShowArmsLine, while the label follows
            // people.bodyLine.isShowArmsLine. When off, the line is only hidden, never destroyed.
            if (showBodyLine.isShowArmsLine)
            {
                RenderLine(SkeletonType.LeftArm, SkeletonType.RightArm, lineObj, hitData);
            }
            else if (lineObj != null && lineObj.activeSelf)
            {
                lineObj.SetActive(false);
            }
        }



        #region 肩臂


        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreashArmsLabel()
        {
            RefreshLabel(people.bodyLine.isShowArmsLine, SkeletonType.LeftArm, SkeletonType.RightArm, lineLabel, BodyLineType.Arms);

        }

        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.ArmsFore)
        {
            if (isShow)
            {
                // With no hit data the label is hidden. The same happens while recording on the
                // Swing page with the Swing data view.
                if (people.CurrentHitData == null)
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }
                else if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
                {
                    if (lineLabel != null)
                    {
                        lineLabel.gameObject.SetActive(false);
                    }
                    return;
                }

                //== 是否左手
                var isLeft = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;
                //== 实时显示
                bool isRealTime = people.playerState == PlayerState.ReadyToRecord ||
                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                    (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank))
                    ? true : false;


                // When no label exists, a prefab is instantiated but not kept or shown, so nothing
                // is displayed on this path.
                if (lineLabel == null)
                {
                    var lineLabelObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (lineLabelObj != null)
                    {
                    }
                }
                else
                {
                    // dir is 1 when grasp_ClubeStyle is true and -1 otherwise. With 1 the label
                    // starts 0.65 units from the line's midpoint toward the RightArm point; with
                    // -1 it starts toward the LeftArm point.
                    int dir = 1;
                    if (!isLeft)
                    {
                        dir = -1;
                    }

                    #region 根据类别切换展示 ======
                    if (bodyLine == BodyLineType.Arms)
                    {
                        // Real-time means ReadyToRecord, or Recording on the Swing page with the
                        // Screens or Blank data view; all other states show the stored value.
                        if (isRealTime)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }

                            //== 当前挥杆 当前角度
                            var p1 = people.GetSkeleton(type1).position;
                            var p2 = people.GetSkeleton(type2).position;
                            // Midpoint of the two arm points, the same point where RenderLine
                            // centers the line mesh.
                            var center = p1 + (p2 - p1) / 2.0f;
                            var length = p2 - p1;

                            // Saved so FreezeLabel can recompute the label position later from the
                            // same anchor.
                            currentLabelWorldPositon = center;
                            currentLabelDirection = dir * length;

                            var po = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection);
                            BodyLineUtils.SetLabelPoistion(po, lineLabel);

                            //== 带正负符号 角度计算
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right,
                                new Vector3(length.x, 0, length.z));
                            // The Y component is dropped before GetAngleYTwist, so only the
                            // horizontal part of the shoulder vector counts. The sign is flipped
                            // when grasp_ClubeStyle is true.
                            currentAngle = isLeft ? -currentAngle : currentAngle;

                            //== 刷新数据
                            var numberStr = (Mathf.RoundToInt(currentAngle) != 0 ? $"{Mathf.Abs(currentAngle):F0}" + (currentAngle < 0 ? " C" : " O") : $"0"); ;

                            // Example: -12.4 rounds to -12, which is not zero, so the text is "12
                            // C". -0.6 rounds to -1, giving "1 C". 0.4 rounds to 0, giving "0".
                            // Positive values get " O".
                            numberItem.RefreshText(numberStr);
                            numberItem.SetNumberNormalColor();
                        }
                        else
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }

                            //== 最大角度
                            var p1 = people.GetSkeleton(type1).position;
                            var p2 = people.GetSkeleton(type2).position;
                            var center = p1 + (p2 - p1) / 2.0f;
                            var length = p2 - p1;

                            currentLabelWorldPositon = center;
                            currentLabelDirection = dir * length;

                            var po = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection);
                            BodyLineUtils.SetLabelPoistion(po, lineLabel);

                            //== 刷新数据
                            var angle = people.GetStoreValue(HitDataCounterType.ArmLineAngle);

                            //== 非0数据
                            var numberStr = (Mathf.RoundToInt(angle) != 0 ? $"{Mathf.Abs(angle):F0}" + (angle < 0 ? " C" : " O") : $"0"); ;

                            // The stored ArmLineAngle value uses the same format: its absolute
                            // value with no decimals, a C or O suffix by sign, or "0" when it
                            // rounds to zero.
                            numberItem.RefreshText(numberStr);
                            numberItem.SetNumberNormalColor();
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // When the flag is off, only the label is hidden here; the line's visibility is
                // handled in RenderArmsLine.
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                {
                    lineLabel.gameObject.SetActive(false);
                }
            }
        }


        //冻结数字
        public override void FreezeLabel()
        {
            if (lineObj != null && lineObj.gameObject.activeSelf)
            {
                // The saved anchor and direction are reused, while CalculateLabelPosition re-reads
                // Camera1. The label therefore stays tied to the last body pose but is re-offset
                // for the current camera.
                var po = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection);
                BodyLineUtils.SetLabelPoistion(po, lineLabel);
            }
        }
        #endregion
    }
}
