/*
 * Drives a panel of swing-data graphs: a vertical scroll graph, a horizontal scroll graph, a large
 * curve item and a key-data graph. Which of them are active depends on the menu type and simple
 * show type read from the GraphContext singleton. Messenger events for layout, selected-table and
 * refresh-finished changes re-run the matching show or camera methods. Callers push swing data and
 * a playback progress index, which are cached in fields so that any view built or rebuilt later
 * gets the same data and position. The large curve item can be instantiated from a resource on
 * first use, and each layout that shows it tears it down and re-initialises it from the selected
 * graph table row before feeding it data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Utils;
using zalroVex.Data;
using UnityEngine.UI;
using Client.TableConversion;

namespace zalroVex.UI.Pad
{
    public class SimpleGraphController : MonoBehaviour
    {
        /// <summary>
        /// Public fields, so Unity serializes them and they can be assigned in the inspector;
        /// bigCurveItem may stay null until CreateBigItem fills it.
        /// </summary>
        public ScrollGraphController horizontalGraph;
        public ScrollGraphController verticelGraph;
        public SwingCurveImageGraphItem bigCurveItem;
        public ScrollGraphKeyDataController keyDataGraph;
        public RectTransform bigItemParent;
        /// <summary>
        /// Last swing data received, either from a main People or from SetCurrentSwingData; it may
        /// be null, and views are still initialised with it.
        /// </summary>
        private SwingClubData _swingClubData;
        /// <summary>
        /// Last playback position, replayed into each view when it is rebuilt; Clear and Destroy
        /// reset it to 0.
        /// </summary>
        private int progressIndex;

        void Awake()
        {
            // These subscriptions are paired with the RemoveListener calls in OnDestroy, using the
            // same event names and handler methods.
            Messenger.AddListener("m_evt_select_graph_tableId_change", new Callback(OnSelectGraphChange));
            Messenger.AddListener("m_evt_simpleshowtype_change", new Callback(OnSimpleLayoutChange));
            Messenger.AddListener("m_evt_refesh_center_graph_over", new Callback(OnCenterRefreashOver));
        }
        void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_select_graph_tableId_change", new Callback(OnSelectGraphChange));
            Messenger.RemoveListener("m_evt_simpleshowtype_change", new Callback(OnSimpleLayoutChange));
            Messenger.RemoveListener("m_evt_refesh_center_graph_over", new Callback(OnCenterRefreashOver));
        }

        void OnGUI()
        {
        }

        void OnCenterRefreashOver()
        {
            // The camera settings are only reapplied in the BigAndHorizontal layout while this
            // object is active; a missing big item is skipped rather than created.
            if (MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.BigAndHorizontal
            && gameObject.activeSelf
            && bigCurveItem != null)
            {
                bigCurveItem.RefreashCamreaSettings();
            }
        }

        void OnSelectGraphChange()
        {
            // In the FullScreen layout a change of selected table does not rebuild the big item
            // here; it is rebuilt the next time ShowFullView runs.
            if (MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.BigAndHorizontal)
            {
                ShowBigItem();
            }
        }

        void OnSimpleLayoutChange()
        {
            SetShowType(Client.Utils.MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType);
        }

        /// <summary>
        /// Null and non-main People are ignored. For a main one the data is cached even while this
        /// object is inactive, so it is used when a view is shown later.
        /// </summary>
        public void OnCurrentSwingClubDataChange(People _people)
        {
            if (_people != null)
            {
                if (_people.IsMain)
                {
                    _swingClubData = _people.CurrentSwingClubData;
                    if (gameObject.activeSelf)
                    {
                        var menuType = MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType;
                        // In the Key menu only the key-data graph is refreshed; the scroll graphs
                        // and the big item keep their old content.
                        if (menuType == GraphMenuType.Key)
                        {
                            if (keyDataGraph != null && keyDataGraph.enabled)
                                keyDataGraph.UpdateUI(_swingClubData);
                        }
                        else
                        {
                            _swingClubData = _people.CurrentSwingClubData;
                            // Each scroll graph is cleared and refilled only if it is both enabled
                            // and active, so hidden graphs are left unchanged until a show method
                            // runs.
                            if (verticelGraph.enabled && verticelGraph.gameObject.activeSelf)
                            {
                                verticelGraph.Clear();
                                verticelGraph.updateData(_swingClubData);
                            }
                            if (horizontalGraph.enabled && horizontalGraph.gameObject.activeSelf)
                            {
                                horizontalGraph.Clear();
                                horizontalGraph.updateData(_swingClubData);
                            }
                            if (bigCurveItem != null && bigCurveItem.enabled && bigCurveItem.gameObject.activeSelf)
                            {
                                TableType tableType = MonoSingleton<GraphContext>.Instance.SelectGraphTableId;
                                // If the selected table has no graph row, the big item is left as
                                // it was. Otherwise the grid type follows the layout:
                                // BigAndHorizontal gives SimpleBig and any other layout gives
                                // SimpleFull.
                                MT_Data_Graph graph_element = TableManager.Instance.TableGraph.GetElement((int)tableType);
                                if (graph_element != null)
                                {
                                    bigCurveItem.Destroy();
                                    bigCurveItem.init(graph_element, MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.BigAndHorizontal ? GraphGridType.SimpleBig : GraphGridType.SimpleFull, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                                    bigCurveItem.initGraphWidget();
                                    // With null data the item is still initialised with its table
                                    // row, but no camera, data or progress update is made.
                                    if (_swingClubData != null)
                                    {
                                        bigCurveItem.RefreashCamreaSettings();
                                        bigCurveItem.UpdateGraph(_swingClubData);
                                        bigCurveItem.UpdatePlayProgress(progressIndex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This only caches the data; nothing is redrawn until a show method, RefreshUI or a layout
        /// event runs.
        /// </summary>
        public void SetCurrentSwingData(SwingClubData data)
        {
            _swingClubData = data;
        }

        //刷新UI
        public void RefreshUI()
        {
            // Runs as a coroutine because the non-Key branch waits before applying the layout.
            StartCoroutine(RefreshUI_impl());
        }
        IEnumerator RefreshUI_impl()
        {
            // Key menu: the key-data graph is shown and all other views are hidden before it is
            // given the cached data.
            if (MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType == GraphMenuType.Key)
            {
                keyDataGraph.gameObject.SetActive(true);
                verticelGraph.gameObject.SetActive(false);
                horizontalGraph.gameObject.SetActive(false);
                if (bigCurveItem != null)
                    bigCurveItem.gameObject.SetActive(false);
                if (keyDataGraph != null && keyDataGraph)
                {
                    keyDataGraph.UpdateUI(_swingClubData);
                }
            }
            else
            {
                if (keyDataGraph != null && keyDataGraph.enabled)
                {
                    keyDataGraph.gameObject.SetActive(false);
                }
                // The show type is read after the 0.1 second wait, so a layout change made during
                // the wait is the one that gets applied.
                yield return new WaitForSeconds(0.1f);
                SetShowType(Client.Utils.MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType);
            }
        }

        public void UpdatePlayProgress(int progress)
        {
            // Cached so that views rebuilt later by the show methods resume at this index.
            progressIndex = progress;
            if (verticelGraph.enabled && verticelGraph.gameObject.activeSelf)
            {
                verticelGraph.UpdateProgress(progress);
            }
            if (horizontalGraph.enabled && horizontalGraph.gameObject.activeSelf)
            {
                horizontalGraph.UpdateProgress(progress);
            }
            // Unlike the scroll graphs, the big item gets the progress whenever it is enabled,
            // even if its GameObject is inactive.
            if (bigCurveItem != null && bigCurveItem.enabled)
            {
                bigCurveItem.UpdatePlayProgress(progress);
            }
        }

        void SetShowType(SimpleShowType _fShowType)
        {
            // A SimpleShowType other than these three leaves the views unchanged.
            if (_fShowType == SimpleShowType.Verticel)
            {
                ShowVerticelView();
            }
            else if (_fShowType == SimpleShowType.BigAndHorizontal)
            {
                ShowBigAndHorizontalView();
            }
            else if(_fShowType == SimpleShowType.FullScreen)
            {
                ShowFullView();
            }
        }

        public void ClearMoveArg()
        {
            // Only scroll graphs that are enabled and active are reset.
            if (verticelGraph.enabled && verticelGraph.gameObject.activeSelf)
            {
                verticelGraph.ClearMoveArg();
            }
            if (horizontalGraph.enabled && horizontalGraph.gameObject.activeSelf)
            {
                horizontalGraph.ClearMoveArg();
            }
        }

        public void Clear()
        {
            // Clear empties the views but keeps them built and shows the big item's loading
            // indicator; Destroy calls Destroy on every view. Both drop the cached data and
            // progress.
            _swingClubData = null;
            progressIndex = 0;
            verticelGraph.Clear();
            if (bigCurveItem != null && bigCurveItem.gameObject.activeSelf)
            {
                bigCurveItem.Destroy();
                bigCurveItem.loadingUI.gameObject.SetActive(true);
            }
            horizontalGraph.Clear();
        }

        public void Destroy()
        {
            _swingClubData = null;
            progressIndex = 0;
            verticelGraph.Destroy();
            if (bigCurveItem != null)
            {
                bigCurveItem.Destroy();
            }
            horizontalGraph.Destroy();
        }

        private void ShowVerticelView()
        {
            // The vertical layout hides the big item and the horizontal graph after emptying them,
            // and hides the key-data graph as well.
            if (bigCurveItem != null)
            {
                bigCurveItem.Destroy();
                bigCurveItem.gameObject.SetActive(false);
            }
            if (horizontalGraph != null)
            {
                horizontalGraph.Clear();
                horizontalGraph.gameObject.SetActive(false);
            }

            keyDataGraph.gameObject.SetActive(false);
            verticelGraph.gameObject.SetActive(true);
            var type = MonoSingleton<GraphContext>.Instance.CurrentGraphType;
            // On first use the graph is destroyed and then initialised with the SimpleVec grid
            // type and the cached data; after that it is only cleared and refilled.
            if (!verticelGraph.isInit)
            {
                verticelGraph.Destroy();
                verticelGraph.init(GraphGridType.SimpleVec, type, _swingClubData);
            }
            else
            {
                verticelGraph.Clear();
                verticelGraph.updateData(_swingClubData);
            }
            verticelGraph.UpdateProgress(progressIndex);
        }

        private void ShowBigAndHorizontalView()
        {
            // The horizontal list is set up first, then the big item is created if needed and
            // rebuilt.
            ShowHorizontalItemList();
            ShowBigItem();
        }

        /// <summary>
        /// The large item is created on demand from a resource and parented under bigItemParent,
        /// by whichever layout needs it first.
        /// </summary>
        private void CreateBigItem()
        {
            if (bigCurveItem == null)
            {
                GameObject graphitem = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem);
                graphitem.SetActive(true);
                if (graphitem != null)
                {
                    // The new object is attached under bigItemParent, and its graph item component
                    // becomes bigCurveItem, so later calls reuse it.
                    Common.AddChildRecTransform(bigItemParent, graphitem.GetComponent<RectTransform>());
                    bigCurveItem = Common.GetComponet<ScrollCurveImageGraphItem>(graphitem);
                }
            }
        }

        private void ShowBigItem()
        {
            // The item is created and made active before the table lookup, so it stays visible
            // even when the selected table has no graph row.
            CreateBigItem();
            bigCurveItem.gameObject.SetActive(true);
            TableType tableType = MonoSingleton<GraphContext>.Instance.SelectGraphTableId;
            MT_Data_Graph graph_element = TableManager.Instance.TableGraph.GetElement((int)tableType);
            if (graph_element != null)
            {
                bigItemParent.anchorMin = new Vector2(0f, 0f);
                bigItemParent.anchorMax = new Vector2(1f, 1f);
                bigItemParent.pivot = new Vector2(0.5f, 0.5f);
                bigItemParent.offsetMax = new Vector2(0f, 0f);
                // bigItemParent stretches over its parent, but offsetMin.y of 176 raises its
                // bottom edge by 176 units and leaves a band uncovered; ShowFullView sets this
                // offset to 0.
                bigItemParent.offsetMin = new Vector2(0f, 176f);

                // The item itself is stretched to fill bigItemParent exactly, with zero offsets on
                // every side.
                bigCurveItem.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                bigCurveItem.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                bigCurveItem.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                bigCurveItem.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
                bigCurveItem.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
                // Order matters: the item is torn down, initialised with the table row and
                // SimpleBig grid, given its widget and camera settings, then fed the cached data
                // and progress.
                bigCurveItem.Destroy();
                bigCurveItem.init(graph_element, GraphGridType.SimpleBig, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                bigCurveItem.initGraphWidget();
                bigCurveItem.RefreashCamreaSettings();
                bigCurveItem.UpdateGraph(_swingClubData);
                bigCurveItem.UpdatePlayProgress(progressIndex);
            }
        }

        private void ShowHorizontalItemList()
        {
            if (verticelGraph != null)
            {
                verticelGraph.Clear();
            }
            // Switching to the horizontal layout hides the vertical graph after clearing it. The
            // horizontal graph follows the same first-use init (SimpleHorizontal grid) or
            // clear-and-refill rule as the vertical one.
            verticelGraph.gameObject.SetActive(false);
            horizontalGraph.gameObject.SetActive(true);
            if (!horizontalGraph.isInit)
            {
                horizontalGraph.Destroy();
                horizontalGraph.init(GraphGridType.SimpleHorizontal, MonoSingleton<GraphContext>.Instance.CurrentGraphType, _swingClubData);
            }
            else
            {
                horizontalGraph.Clear();
                horizontalGraph.updateData(_swingClubData);
            }
            horizontalGraph.UpdateProgress(progressIndex);
        }

        private void ShowFullView()
        {
            // The full layout hides both scroll graphs and does not touch the key-data graph.
            verticelGraph.gameObject.SetActive(false);
            CreateBigItem();
            bigCurveItem.gameObject.SetActive(true);
            horizontalGraph.gameObject.SetActive(false);
            TableType tableType = MonoSingleton<GraphContext>.Instance.SelectGraphTableId;
            MT_Data_Graph graph_element = TableManager.Instance.TableGraph.GetElement((int)tableType);
            if (graph_element != null)
            {
                // Here bigItemParent fills its parent with no inset, and the item is rebuilt with
                // the SimpleFull grid in the same order as in ShowBigItem.
                bigItemParent.anchorMin = new Vector2(0f, 0f);
                bigItemParent.anchorMax = new Vector2(1f, 1f);
                bigItemParent.pivot = new Vector2(0.5f, 0.5f);
                bigItemParent.offsetMax = new Vector2(0f, 0f);
                bigItemParent.offsetMin = new Vector2(0f, 0f);
                bigCurveItem.Destroy();
                bigCurveItem.init(graph_element, GraphGridType.SimpleFull, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                bigCurveItem.initGraphWidget();
                bigCurveItem.RefreashCamreaSettings();
                bigCurveItem.UpdateGraph(_swingClubData);
                bigCurveItem.UpdatePlayProgress(progressIndex);
            }
        }

        public void OnTestDestoryClick()
        {
            // Tears down the big item's content only; it stays active, and the cached data and
            // progress are kept.
            bigCurveItem.Destroy();
        }
    }
}
