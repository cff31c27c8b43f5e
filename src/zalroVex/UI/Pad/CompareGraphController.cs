/*
 * Switches a two-player comparison panel between a key-frame data view and a scrolling curve
 * graph, in a small (Verticel) or big layout, and keeps both players' swing club data for those
 * views. Messenger events trigger either a frame-staggered re-layout (OnViewChange) or a show-type
 * switch through SetShowType. Both paths read the current show type and graph menu type from the
 * GraphContext singleton. People objects are routed by IsMain into slot 0 / People1 for the main
 * player and slot 1 / People2 for the other. The Show*View methods either rebuild the curve graph
 * with Destroy and init or clear and refill each player's curves.
 */
using Client.Utils;
using zalroVex.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

namespace zalroVex.UI.Pad
{
    public class CompareGraphController : MonoBehaviour
    {
        /// <summary>
        /// Curve graph view; its scrollGrid cell size and alignment are set here for each show type
        /// before the graph is built, refreshed or refilled.
        /// </summary>
        public CompareScrollCurveGraphController verticelGraph;
        public CompareScrollGraphKeyDataController keyDataGraph;

        /// <summary>
        /// Main player's data, passed as slot 0 and to the People1 methods; null until set, and
        /// reset to null by Clear and Destroy.
        /// </summary>
        public SwingClubData _p1SwingClubData;
        /// <summary>
        /// Data of the non-main player, passed as slot 1 and to the People2 methods.
        /// </summary>
        public SwingClubData _p2SwingClubData;

        /// <summary>
        /// OnDestroy removes these same two keys, so each subscription lasts as long as this
        /// component.
        /// </summary>
        private void Awake()
        {
            Messenger.AddListener("m_evt_compare_sendrefreshUI_change", OnViewChange);
            Messenger.AddListener("m_evt_compare_showtype_change", OnShowTypeChange);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_compare_sendrefreshUI_change", OnViewChange);
            Messenger.RemoveListener("m_evt_compare_showtype_change", OnShowTypeChange);
        }

        /// <summary>
        /// Run as a coroutine because the refresh has to wait frames between hiding the grid,
        /// refreshing and centering.
        /// </summary>
        private void OnViewChange()
        {
            StartCoroutine(OnViewChange_impl());
        }

        /// <summary>
        /// This path calls Refresh rather than init or updateData, so it relies on the curve graph
        /// already being built. Nothing happens for a show type other than Verticel or Big.
        /// </summary>
        IEnumerator OnViewChange_impl()
        {
            CompareShowType _showType = MonoSingleton<GraphContext>.Instance.CurrentCompareShowType;
            if (_showType == CompareShowType.Verticel)
            {
                if (MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType == GraphMenuType.Key)
                {
                    keyDataGraph.gameObject.SetActive(true);
                    verticelGraph.gameObject.SetActive(false);
                }
                else
                {
                    keyDataGraph.gameObject.SetActive(false);
                    verticelGraph.gameObject.SetActive(true);
                    // 540x580 cells for the small layout, the same size ShowSmallVerticelView
                    // sets.
                    verticelGraph.scrollGrid.cellSize = new Vector2(540, 580);
                    // The grid is switched off and back on a frame later, so Refresh runs on a
                    // grid that was re-enabled with the new cell size.
                    verticelGraph.scrollGrid.gameObject.SetActive(false);
                    // Unity treats a yielded number as a one-frame wait; 5 does not mean five
                    // frames.
                    yield return 5;
                    verticelGraph.scrollGrid.gameObject.SetActive(true);
                    verticelGraph.Refresh(GraphGridType.CompareVec, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                    // One more frame passes so centering runs after the refresh has been laid out.
                    yield return 1;
                    verticelGraph.MoveCurrentItemCenter();
                }
            }
            else if (_showType == CompareShowType.Big)
            {
                if (MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType == GraphMenuType.Key)
                {
                    keyDataGraph.gameObject.SetActive(true);
                    verticelGraph.gameObject.SetActive(false);
                }
                else
                {
                    keyDataGraph.gameObject.SetActive(false);
                    verticelGraph.gameObject.SetActive(true);
                    // 1280x630 cells for the big layout, matching ShowBigAndHorizontalView.
                    verticelGraph.scrollGrid.cellSize = new Vector2(1280, 630);
                    verticelGraph.scrollGrid.gameObject.SetActive(false);
                    yield return 5;
                    verticelGraph.scrollGrid.gameObject.SetActive(true);
                    verticelGraph.Refresh(GraphGridType.CompareVecBig, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                    yield return 1;
                    verticelGraph.MoveCurrentItemCenter();
                }
            }
        }

        /// <summary>
        /// Unlike OnViewChange, this goes through SetShowType with isDestroy false, so the curve
        /// graph is rebuilt only if it was never initialised.
        /// </summary>
        private void OnShowTypeChange()
        {
            SetShowType(MonoSingleton<GraphContext>.Instance.CurrentCompareShowType);
        }

        private void OnSelectCompareOrderNumberChanger()
        {
            int index = MonoSingleton<GraphContext>.Instance.SelectCompareOrderNumber;
        }

        /// <summary>
        /// Stores data without touching the UI, and a null People is ignored. RefreshUI and the
        /// Show*View methods later draw from these stored fields.
        /// </summary>
        public void SetCurrentSwingData(People _people)
        {
            if (_people != null)
            {
                if (_people.IsMain)
                    _p1SwingClubData = _people.CurrentSwingClubData;
                else
                    _p2SwingClubData = _people.CurrentSwingClubData;
            }
        }

        /// <summary>
        /// Stores the new data and, only while this panel is active, redraws just that player's
        /// part: the key view for that player, or that player's curves.
        /// </summary>
        public void OnCurrentSwingClubDataChange(People _people)
        {
            if (_people != null)
            {
                if (_people.IsMain)
                {
                    _p1SwingClubData = _people.CurrentSwingClubData;
                    if (gameObject.activeSelf)
                    {
                        GraphMenuType graphMenuType = MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType;
                        if (graphMenuType == GraphMenuType.Key) //关键帧数据
                        {
                            // The key view is updated only when it exists and its component is
                            // enabled.
                            if (keyDataGraph != null && keyDataGraph.enabled)
                                keyDataGraph.UpdatePeople1UI(_p1SwingClubData);
                            return;
                        }
                        else
                        {   //曲线图
                            // That player's old curves and the shared move argument are cleared
                            // first, so after updateData only the new data's curve is drawn for
                            // this player.
                            verticelGraph.ClearPeople1();
                            verticelGraph.ClearMoveArg();
                            verticelGraph.updateData(0, _p1SwingClubData);
                        }
                    }
                }
                else
                {
                    _p2SwingClubData = _people.CurrentSwingClubData;
                    if (gameObject.activeSelf)
                    {
                        GraphMenuType graphMenuType = MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType;
                        if (graphMenuType == GraphMenuType.Key) //关键帧数据
                        {
                            if (keyDataGraph != null && keyDataGraph.enabled)
                                keyDataGraph.UpdatePeople2UI(_p2SwingClubData);
                            return;
                        }
                        else
                        {   //曲线图
                            verticelGraph.ClearPeople2();
                            verticelGraph.ClearMoveArg();
                            verticelGraph.updateData(1, _p2SwingClubData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// isDestroy true forces the curve graph to be destroyed and initialised again even when it
        /// is already built.
        /// </summary>
        public void RefreshUI(bool isDestroy = false)
        {
            StartCoroutine(RefreshUI_impl(isDestroy));
        }


        /// <summary>
        /// StartCoroutine runs this up to its first yield at once, so SetShowType runs inside the
        /// RefreshUI call.
        /// </summary>
        IEnumerator RefreshUI_impl(bool isDestroy = false)
        {
            SetShowType(MonoSingleton<GraphContext>.Instance.CurrentCompareShowType, isDestroy);
            yield break;
        }

        /// <summary>
        /// Show types other than Verticel and Big leave both views unchanged.
        /// </summary>
        public void SetShowType(CompareShowType _showType, bool isDestroy = false)
        {
            if (_showType == CompareShowType.Verticel)
                ShowSmallVerticelView(isDestroy);
            else if (_showType == CompareShowType.Big)
                ShowBigAndHorizontalView(isDestroy);
        }

        /// <summary>
        /// Forwards only when the curve graph is enabled and active, so nothing happens while the
        /// key view is showing.
        /// </summary>
        public void ClearMoveArg()
        {
            if (verticelGraph.enabled && verticelGraph.gameObject.activeSelf)
            {
                verticelGraph.ClearMoveArg();
            }
        }

        /// <summary>
        /// Clears the graph whether or not it is active and drops both players' data.
        /// </summary>
        public void Clear()
        {
            verticelGraph.Clear();
            _p1SwingClubData = null;
            _p2SwingClubData = null;
        }

        /// <summary>
        /// The graph is destroyed only when its object is active, but both data fields are always
        /// reset to null.
        /// </summary>
        public void Destroy()
        {
            if (verticelGraph.gameObject.activeSelf)
            {
                verticelGraph.Destroy();
            }
            _p1SwingClubData = null;
            _p2SwingClubData = null;
        }

        /// <summary>
        /// 小图模式 - 里面细分曲线和关键帧
        /// </summary>
        private void ShowSmallVerticelView(bool isDestroy = false)
        {
            // The two views are toggled first so only one is visible. The key view then gets both
            // players' data, either of which is null if it was never set.
            if (MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType == GraphMenuType.Key)//关键帧数据
            {
                keyDataGraph.gameObject.SetActive(true);
                verticelGraph.gameObject.SetActive(false);
                if (keyDataGraph != null && keyDataGraph.enabled)
                {
                    keyDataGraph.UpdatePeople1UI(_p1SwingClubData);
                    keyDataGraph.UpdatePeople2UI(_p2SwingClubData);
                }
            }
            else //曲线图
            {
                keyDataGraph.gameObject.SetActive(false);
                verticelGraph.gameObject.SetActive(true);
                // Small layout: 540x580 cells anchored to the upper left.
                verticelGraph.scrollGrid.cellSize = new Vector2(540, 580);
                verticelGraph.scrollGrid.childAlignment = TextAnchor.UpperLeft;

                // On the rebuild path (never initialised, or isDestroy set), init receives both
                // players at once. Otherwise each player's curves are cleared and refilled, slot 0
                // first and then slot 1.
                if (!verticelGraph.isInit || isDestroy)
                {
                    verticelGraph.Destroy();
                    verticelGraph.init(GraphGridType.CompareVec, MonoSingleton<GraphContext>.Instance.CurrentGraphType, _p1SwingClubData, _p2SwingClubData);
                }
                else
                {
                    verticelGraph.ClearPeople1();
                    verticelGraph.updateData(0, _p1SwingClubData);

                    verticelGraph.ClearPeople2();
                    verticelGraph.updateData(1, _p2SwingClubData);

                }
            }
        }

        /// <summary>
        /// 大图模式
        /// </summary>
        private void ShowBigAndHorizontalView(bool isDestroy = false)
        {
            if (MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType == GraphMenuType.Key)//关键帧数据
            {
                keyDataGraph.gameObject.SetActive(true);
                verticelGraph.gameObject.SetActive(false);
                if (keyDataGraph != null && keyDataGraph.enabled)
                {
                    keyDataGraph.UpdatePeople1UI(_p1SwingClubData);
                    keyDataGraph.UpdatePeople2UI(_p2SwingClubData);
                }
            }
            else //曲线图
            {
                keyDataGraph.gameObject.SetActive(false);
                verticelGraph.gameObject.SetActive(true);
                // Big layout: 1280x630 cells centred at the top.
                verticelGraph.scrollGrid.cellSize = new Vector2(1280, 630);
                verticelGraph.scrollGrid.childAlignment = TextAnchor.UpperCenter;
                // Same rebuild rule as the small view, but with the CompareVecBig grid type.
                if (!verticelGraph.isInit || isDestroy)
                {
                    verticelGraph.Destroy();
                    verticelGraph.init(GraphGridType.CompareVecBig, MonoSingleton<GraphContext>.Instance.CurrentGraphType, _p1SwingClubData, _p2SwingClubData);
                }
                else
                {
                    verticelGraph.ClearPeople1();
                    verticelGraph.updateData(0, _p1SwingClubData);

                    verticelGraph.ClearPeople2();
                    verticelGraph.updateData(1, _p2SwingClubData);

                }
            }
        }

        /// <summary>
        /// Progress reaches only the curve graph, and only while its component is enabled; the key
        /// view never receives it.
        /// </summary>
        public void UpdatePlayProgress(People people, int progress)
        {
            if (verticelGraph.enabled)
                verticelGraph.UpdateProgress(people, progress);
        }
    }
}
