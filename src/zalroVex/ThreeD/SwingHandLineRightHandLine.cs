/*
 * Draws an arrow marker at one hand joint from the current hit data. The arrow is aligned with
 * that joint's rotated down axis and pushed 0.05 units sideways from it. When grasp_ClubeStyle is
 * false, skeleton index 14 and the left side are used; otherwise index 10 and the right side. The
 * arrow shows only while showBodyLine.isShowTestBackSwingRightHandLine is set and hit data exists.
 */
using UnityEngine;
using zalroVex.Data;
using Client.Utils;
using Client.Effect;
using DG.Tweening;
using Com.Torvafen.ZalroVexPro.Model;

namespace zalroVex.ThreeD
{
    public class SwingHandLineRightHandLine : BaseBodyLine
    {
        public GameObject backSwingHandLineRightHandLineObj;

        public SwingHandLineRightHandLine()
        {
        }

        /// <summary>
        /// The arrow is created once, and its children get layer 10 for the main person and 9
        /// otherwise.
        /// </summary>
        public override void Init(People _people, ShowBodyLine _showBodyLine)
        {
            base.Init(_people, _showBodyLine);
            if (backSwingHandLineRightHandLineObj == null)
            {
                backSwingHandLineRightHandLineObj = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_ARROWLINE);
                Common.AddChild(transform, backSwingHandLineRightHandLineObj.transform);
                foreach (var child in backSwingHandLineRightHandLineObj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = people.IsMain ? 10 : 9;
                }
            }
        }

        /// <summary>
        /// Calls SetActive only when the arrow's current state differs from the requested one.
        /// </summary>
        public override void SetVis(bool state)
        {
            if (backSwingHandLineRightHandLineObj != null && backSwingHandLineRightHandLineObj.gameObject.activeSelf != state)
            {
                backSwingHandLineRightHandLineObj.gameObject.SetActive(state);
            }
        }

        public override void Refresh()
        {
            RenderbackSwingHandLineRightHandLine(people.CurrentHitData);
        }

        public void RenderbackSwingHandLineRightHandLine(HitData hitData)
        {
            if (showBodyLine.isShowTestBackSwingRightHandLine)
            {
                if (hitData != null)
                {
                    SkeletonData handSkeletonData = null;
                    bool isRight = true;
                    // A null CurrentSwingUserInfo falls through to index 10 and the right side.
                    if (people.CurrentSwingUserInfo != null && !people.CurrentSwingUserInfo.userBaseInfo.grasp_ClubeStyle)
                    {
                        handSkeletonData = hitData.skeletonsData[14];
                        isRight = false;
                    }
                    else
                    {
                        handSkeletonData = hitData.skeletonsData[10];
                    }

                    if (backSwingHandLineRightHandLineObj != null)
                    {
                        if (backSwingHandLineRightHandLineObj.activeSelf == false)
                        {
                            backSwingHandLineRightHandLineObj.SetActive(true);
                        }
                        // Rotates the arrow's down axis onto the joint's down axis, with the joint
                        // rotation given as Euler angles.
                        backSwingHandLineRightHandLineObj.transform.rotation = Quaternion.FromToRotation(Vector3.down, Quaternion.Euler(handSkeletonData.rotation) * Vector3.down);
                        // Example: with zero joint rotation and isRight true, the arrow sits 0.05
                        // units along world +X from the joint.
                        backSwingHandLineRightHandLineObj.transform.position = handSkeletonData.position + (Quaternion.Euler(handSkeletonData.rotation) * (isRight ? Vector3.right : Vector3.left)).normalized * 0.05f;
                        BodyLineUtils.SetBodyLineColor(backSwingHandLineRightHandLineObj, false);
                    }
                }
                else
                {
                    BodyLineUtils.SetActiveDown(backSwingHandLineRightHandLineObj);
                }
            }
            else
            {
                if (backSwingHandLineRightHandLineObj != null && backSwingHandLineRightHandLineObj.activeSelf)
                {
                    backSwingHandLineRightHandLineObj.SetActive(false);
                }

            }
        }

    }
}
