/*
 * Draws the forearm line between the LeftForeArm and RightForeArm skeleton points, with a number
 * label showing its angle. It works like the shoulder-arm line. Init clones the prefabs under this
 * component, and Refresh places the line through the base RenderLine before updating the label.
 * Before recording, or while recording with the Screens or Blank view, the label shows a live
 * signed angle from the forearm points; otherwise it shows the stored ArmForeLineAngle value. The
 * saved label anchor and direction let FreezeLabel place the label again for the current camera.
 */
using Client.Effect;
using Client.Utils;
using zalroVex.ThreeD;
using UnityEngine;
using zalroVex.UI.Pad;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// 前臂线
    /// </summary>
    public class ForeArmsLine : BaseBodyLine
    {
        /// <summary>
        /// Line mesh instance, cloned in Init when not already assigned, then moved each refresh by
        /// RenderLine.
        /// </summary>
        public GameObject lineObj;
        public GameObject lineLabel;
        public ThreeDNumberItem numberItem;

        //== 角度 ==
        private float currentAngle;

        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);


            // The null checks keep a second Init call from creating duplicate objects. The layer
            // comes from _people.IsMain.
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
        /// The line is updated before the label, and both use the person's current hit data.
        /// </summary>
        public override void Refresh()
        {   
            RenderArmsForeLine(people.CurrentHitData);
            RefreashArmsForeLabel();
        }

        #region 前臂

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreashArmsForeLabel()
        {
            // The label switch comes from people.bodyLine, while RenderArmsForeLine reads
            // showBodyLine; the two flags are checked separately.
            RefreshLabel(people.bodyLine.isShowArmsForeLine, SkeletonType.LeftForeArm, SkeletonType.RightForeArm, lineLabel, BodyLineType.ArmsFore);
        }

        private void RefreshLabel(bool isShow, SkeletonType type1, SkeletonType type2, GameObject lineLabel, BodyLineType bodyLine = BodyLineType.ArmsFore)
        {
            if (isShow)
            {
                // No hit data, or recording on the Swing page with the Swing data view, hides the
                // label and stops here.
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
                var isLeft = people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle;//==是否左手LorR

                //== 实时显示
                bool isRealTime = people.playerState == PlayerState.ReadyToRecord ||
                    (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing &&
                    (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank))
                    ? true : false;


                // When no label exists, a prefab is instantiated but not kept, so no label shows
                // on this path.
                if (lineLabel == null)
                {
                    var lineLabelObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_BODYLINEUI);
                    if (lineLabelObj != null)
                    {
                    }
                }
                else
                {
                    // dir flips the anchor direction by grasp_ClubeStyle. With 1 the label starts
                    // toward the RightForeArm point, and with -1 toward the LeftForeArm point,
                    // 0.65 units from the midpoint.
                    int dir = 1;
                    if (!isLeft)
                    {
                        dir = -1;
                    }

                    #region 根据类别切换展示 ======
                    if (bodyLine == BodyLineType.ArmsFore)
                    {
                        // Live values are shown in ReadyToRecord, or in Recording on the Swing
                        // page with the Screens or Blank view.
                        if (isRealTime)
                        {
                            if (!lineLabel.gameObject.activeSelf)
                            {
                                lineLabel.gameObject.SetActive(true);
                            }

                            var p1 = people.GetSkeleton(type1).position;
                            var p2 = people.GetSkeleton(type2).position;
                            var center = p1 + (p2 - p1) / 2.0f;
                            var length = p2 - p1;

                            // Saved so FreezeLabel can rebuild the position from the same anchor.
                            currentLabelWorldPositon = center;
                            currentLabelDirection = dir * length;

                            var po = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection);
                            BodyLineUtils.SetLabelPoistion(po, lineLabel);

                            //== 带正负符号 角度计算
                            currentAngle = HitDataCalculate.GetAngleYTwist(Vector3.right,
                                new Vector3(length.x, 0, length.z));
                            // Only the XZ part of the forearm vector is measured against
                            // Vector3.right, and the sign is inverted when grasp_ClubeStyle is
                            // true.
                            currentAngle = isLeft ? -currentAngle : currentAngle;

                            //== 刷新数据
                            var numberStr = (Mathf.RoundToInt(currentAngle) != 0 ? $"{Mathf.Abs(currentAngle):F0}" + (currentAngle < 0 ? " C" : " O") : $"0"); ;

                            // Example: 7.6 rounds to 8, giving "8 O". -3.2 rounds to -3, giving "3
                            // C". Anything that rounds to zero shows "0".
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
                            var angle = people.GetStoreValue(HitDataCounterType.ArmForeLineAngle);

                            //== 非0数据
                            var numberStr = (Mathf.RoundToInt(angle) != 0 ? $"{Mathf.Abs(angle):F0}" + (angle < 0 ? " C" : " O") : $"0"); ;

                            // The stored ArmForeLineAngle is formatted with the same sign suffix
                            // and zero rule as the live value.
                            numberItem.RefreshText(numberStr);
                            numberItem.SetNumberNormalColor();
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // With the flag off only the label is hidden; RenderArmsForeLine handles the line.
                if (lineLabel != null && lineLabel.gameObject.activeSelf)
                {
                    lineLabel.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// 坐标前臂
        /// </summary>
        /// <param name="hitData"></param>
        public void RenderArmsForeLine(Data.HitData hitData)
        {

            // When the flag is off, the line is deactivated only if it is currently active.
            if (showBodyLine.isShowArmsForeLine)
            {
                RenderLine(SkeletonType.LeftForeArm, SkeletonType.RightForeArm, lineObj, hitData);
            }
            else if (lineObj != null && lineObj.activeSelf)
            {
                lineObj.SetActive(false);
            }
        }
        #endregion

        //冻结数字
        public override void FreezeLabel()
        {
            // This runs only while the label is active. The saved anchor is reused, and the
            // camera-dependent offset is recomputed.
            if (lineLabel != null && lineLabel.gameObject.activeSelf)
            {
                var po = BodyLineUtils.CalculateLabelPosition(currentLabelWorldPositon, currentLabelDirection);
                BodyLineUtils.SetLabelPoistion(po, lineLabel);
            }
        }
    }
}
