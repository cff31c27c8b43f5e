/*
 * Abstract base for one body region's overlay. Init stores the person and the ShowBodyLine, and
 * subclasses call it before creating their objects. Refresh, SetVis and FreezeLabel are empty
 * hooks that subclasses fill in. RenderLine is a shared helper that places a line mesh between two
 * skeleton points, or calls SetVis(false) when there is nothing to show. The public label position
 * and direction hold the last label anchor, which subclasses write during refresh and read again
 * in FreezeLabel.
 */
using Client.Effect;
using Client.Utils;
using zalroVex.UI.Pad;
using Com.Torvafen.ZalroVexPro.Model;
using UnityEngine;

namespace zalroVex.ThreeD
{
    /// <summary>
    /// 身体的各个区域父类
    /// </summary>
    public abstract class BaseBodyLine : MonoBehaviour
    {
        private bool _init = false;

        /// <summary>
        /// 当前人物
        /// </summary>
        public People people;

        /// <summary>
        /// 3D场景对象
        /// </summary>
        public ShowBodyLine showBodyLine;

        #region 冻结锁定参数 修改位置信息
        //== 当前世界坐标
        public Vector3 currentLabelWorldPositon;
        //== 当前世界方向
        public Vector3 currentLabelDirection;
        #endregion

        protected bool isFreeze = false;

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init(People _people, ShowBodyLine _showBodyLine)
        {
            // Subclass overrides call this first, because their own setup reads people and
            // showBodyLine.
            _init = true;
            people = _people;
            showBodyLine = _showBodyLine;
        }



        /// <summary>
        /// 刷新调用
        /// </summary>
        public virtual void Refresh() { }

        /// <summary>
        /// 设置是否显示
        /// </summary>
        /// <param name="state"></param>
        public virtual void SetVis(bool state) { }

        /// <summary>
        /// 设置线条
        /// </summary>
        /// <param name="type1"></param>
        /// <param name="type2"></param>
        /// <param name="lineObj"></param>
        public void RenderLine(SkeletonType type1, SkeletonType type2, GameObject lineObj, Data.HitData hitData)
        {
            bool isShow = false;

            // While recording on the Swing page with the Swing data view, the line is always
            // hidden. Otherwise it shows only when hitData is non-null.
            if (people.playerState == PlayerState.Recording && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Swing)
            {
                isShow = false;
            }
            else if (hitData != null)
            {
                isShow = true;
            }

            if (isShow)
            {
                var pos1 = people.GetSkeleton(type1).position;
                var pos2 = people.GetSkeleton(type2).position;

                if (lineObj != null)
                {
                    if (lineObj.activeSelf == false)
                    {
                        lineObj.SetActive(true);
                    }
                    // The mesh's local +x axis is turned to point from the first skeleton point to
                    // the second.
                    lineObj.transform.rotation = Quaternion.FromToRotation(Vector3.right, (pos2 - pos1).normalized);
                    // The line is centered at the midpoint of the two points.
                    lineObj.transform.position = pos1 + (pos2 - pos1) / 2.0f;
                }
            }
            else
            {
                // This goes through the virtual SetVis, so subclasses hide their label together
                // with the line.
                SetVis(false);
            }
        }

        /// <summary>
        /// 设置冻结
        /// </summary>
        /// <param name="state"></param>
        public void SetFreeze(bool state)
        {
            isFreeze = state;
        }

        /// <summary>
        /// 冻结数字
        /// </summary>
        public virtual void FreezeLabel()
        {

        }
    }
}
