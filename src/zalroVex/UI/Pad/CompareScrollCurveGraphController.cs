/*
 * Drives a scrolling list of comparison cards, each holding two curve widgets so two swing records
 * can be viewed side by side. The init entry point starts a coroutine that keeps only graph-table
 * rows for the current chart show mode, sorts them by Sort and creates one card per graph ID over
 * successive frames. Drag-end, pointer-up and mouse-wheel handlers convert the scroll distance
 * into a whole number of cards through MoveItem, and CenterOnItem tweens that card into the
 * viewport centre. When the tween ends, the cards next to the current index are rebuilt with both
 * stored records and the play progress. The isMove flag keeps a new snap from starting while one
 * is running.
 */
using zalroVex.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Utils;
using System.Collections;
using System.Collections.Generic;
using Client.TableConversion;
using System.Linq;

namespace zalroVex.UI.Pad{
    public class CompareScrollCurveGraphController : MonoBehaviour
    {
        /// <summary>
        /// Record drawn in the first slot of every card; updateData_impl sets it for peopleID 0,
        /// and ClearPeople1 or DestroyAll(true) sets it to null.
        /// </summary>
        public SwingClubData _swingClubData;
        /// <summary>
        /// Record for the second slot; updateData_impl sets it for any peopleID other than 0.
        /// </summary>
        public SwingClubData _swingClubData2;
        public GridLayoutGroup scrollGrid;
        public RectTransform viewPortTrans;
        public ScrollRect scrollView;
        public Scrollbar scrollBar;
        /// <summary>
        /// Row count of the whole graph table, taken before filtering by show mode, so it can
        /// exceed the number of cards actually built.
        /// </summary>
        public int graphCount = 0;
        /// <summary>
        /// Index of the centred card in sorted order; RefreashCurrentOrderCurve rebuilds only the
        /// cards within one step of it.
        /// </summary>
        public int currentOrderNumber = 0;
        public int lastOrderNumber = 0;
        public GameObject cloneItemObject;

        /// <summary>
        /// Cards keyed by graph ID cast to TableType; init_impl checks _grapIdList first, so Add is
        /// never given a repeated ID.
        /// </summary>
        private Dictionary<TableType, CompareScrollCurveGraphItem> _graphItemDic = new Dictionary<TableType, CompareScrollCurveGraphItem>();
        /// <summary>
        /// Graph IDs in display order, so a list index equals a card's position; MoveItem and
        /// MoveOneItemCenter map a scroll index back to a card through it.
        /// </summary>
        private List<int> _grapIdList = new List<int>();
        /// <summary>
        /// Sorted graph rows for the show mode; it stays null until the first init_impl run, and
        /// later runs reuse it.
        /// </summary>
        private List<MT_Data_Graph> dicSort = null;
        public bool isInit = false;
        private GraphGridType graphGridType = GraphGridType.Default;
        public GraphType graphType = GraphType.None;
        /// <summary>
        /// Last play progress for each person, reapplied to every card after each rebuild.
        /// </summary>
        public int progressIndex1 = 0;
        public int progressIndex2 = 0;
        public int inited = 0;
        /// <summary>
        /// Set at the start of MoveItem and cleared in OnItemMoveComplete; the drag-end, pointer-up
        /// and wheel handlers return early while it is true.
        /// </summary>
        private bool isMove = false;
        /// <summary>
        /// Content position at drag start or where the last snap settled; MoveItem subtracts it
        /// from the current position to measure the drag.
        /// </summary>
        private Vector3 difference1 = Vector3.zero;   // 差分
        private Vector3 difference2 = Vector3.zero;   // 差分
        /// <summary>
        /// Card index the last snap settled on, kept between 0 and the card count minus one.
        /// </summary>
        private int currentTopIndex = 0;
        /// <summary>
        /// Distance MoveItem uses for one wheel event in place of a measured drag.
        /// </summary>
        public float ScrollDelta = 0;
        private int initCount = 3;
        private bool isMoveT = true;

        /// <summary>
        /// Tears down the widgets of each card (the cards stay in the dictionary) and then passes
        /// the stored records back in, which rebuilds the cards near currentOrderNumber.
        /// </summary>
        public void Refresh(GraphGridType _graphGridType,GraphType graphType){
            graphGridType = _graphGridType;
            this.graphType = graphType;

            // 一度消してから作り直す
            foreach(var item in _graphItemDic)
            {
                item.Value.Destroy();
            }
            // Each updateData call ends in RefreashCurrentOrderCurve, so the nearby cards are
            // rebuilt once per call.
            updateData(0,_swingClubData);
            updateData(1,_swingClubData2);
        }

        public void MoveCurrentItemCenter(){
            MoveOneItemCenter(currentOrderNumber);
        }

        /// <summary>
        /// Puts the snap state back on the first card and moves the bar to the start; for a default
        /// bottom-to-top vertical bar, 1 is the top.
        /// </summary>
        public void ClearMoveArg(){
            currentTopIndex = 0;
            currentOrderNumber = 0;
            if (scrollView.vertical)
            {
                scrollBar.value = 1f;
            }
            else if (scrollView.horizontal)
            {
                scrollBar.value = 0;
            }
        }

        public void init(GraphGridType _graphGridType, GraphType graphType){
            
        }

        /// <summary>
        /// The work runs as a coroutine so that card creation can be spread over several frames.
        /// </summary>
        public void init(GraphGridType _graphGridType,GraphType graphType, SwingClubData _swingClubData1, SwingClubData _swingClubData2)
        {
            StartCoroutine(init_impl(_graphGridType, graphType, _swingClubData1, _swingClubData2));
        }

        /// <summary>
        /// The first run builds the cards; later runs reuse them and only re-init their UI for the
        /// new grid and graph type. Both paths end by storing the two records and rebuilding the
        /// cards near the current index.
        /// </summary>
        public IEnumerator init_impl(GraphGridType _graphGridType, GraphType graphType, SwingClubData _swingClubData1, SwingClubData _swingClubData2)
        {

            graphGridType = _graphGridType;
            this.graphType = graphType;
            if (!isInit)
            {
                // Removes leftover cards and resets the indices before building; passing false
                // keeps the stored records.
                DestroyAll(false);
                isInit = true;

                var tableGraph = TableManager.Instance.TableGraph;
                graphCount = tableGraph.Datas().Count;

                // ここで、ヴァーティカルとかホリゾンタルかでロードデータを制限する
                ChartShowMode _chartShowMode = MonoSingleton<GraphContext>.Instance.CurrentChartShowMode;
                Dictionary<int, MT_Data_Graph> showGraphDic = new Dictionary<int, MT_Data_Graph>();
                foreach (var pair in tableGraph.Datas())
                {
                    var graphData = pair.Value;
                    // Rows whose ShowMode differs from the current chart show mode are skipped, so
                    // each show mode loads its own set of graphs.
                    if (pair.Value.ShowMode != (int)_chartShowMode)
                    {
                        continue;
                    }
                    showGraphDic.Add(pair.Key,pair.Value);
                }

                // Ascending Sort order fixes each card's index, its name suffix and its position
                // in _grapIdList.
                dicSort = (from objDic in showGraphDic orderby objDic.Value.Sort select objDic.Value).ToList();

                for (var _index = 0; _index < dicSort.Count; _index++ )
                {
                    var graphData= dicSort[_index];

                    // A repeated ID is skipped, so it neither creates a second card nor reaches
                    // the dictionary Add.
                    if (!_grapIdList.Contains(graphData.ID))
                    {
                        _grapIdList.Add(graphData.ID); 
                        // Update UI
                        var _itemObject = Instantiate(cloneItemObject) as GameObject;
                        _itemObject.SetActive(true);
                    
                        if (_itemObject != null)
                        {
                            CompareScrollCurveGraphItem _item = _itemObject.GetComponet<CompareScrollCurveGraphItem>();
    
                            if (_item != null)
                            {
                                // Grid type name plus a four-digit index; for example, grid type
                                // Default at index 3 gives "Default_item0003".
                                _item.name = string.Format("{0}_item{1:D4}",graphGridType.ToString(),_index);
                                // Must come before initUI, because initUI works on the two widgets
                                // this call creates.
                                _item.LoadGraphItem();

                                _graphItemDic.Add((TableType)graphData.ID, _item);
                                scrollGrid.transform.AddChildRecTransform(_itemObject.transform);
                                _item.initUI( _index, graphData, graphGridType, graphType);
                                // Only the first card builds its widget and curves here; the rest
                                // are built later by the RefreashCurrentOrderCurve run at the end,
                                // and only if they are near the current index.
                                if(_index == 0)
                                {
                                    _item.initGraphWidget();
                                    _item.RefreashCamreaSettings();
                                    if (_swingClubData1 != null)
                                    {
                                        _item.UpdateCurve(0, _swingClubData1);
                                    }
                                    if (_swingClubData2 != null)
                                    {
                                        _item.UpdateCurve(1, _swingClubData2);
                                    }
                                }
                            }
                        }
                        // Waits one frame after each new card, so the cost of building is spread
                        // over frames.
                        yield return 1; // 1Frame遅らせる
                    }
                    isInit = true;
                }
            }
            else
            {
                // Relies on an earlier first run having filled dicSort and the dictionary; a
                // missing key makes the indexer throw KeyNotFoundException.
                for (var _index = 0; _index < dicSort.Count; _index++)
                {
                    var graphData = dicSort[_index];

                    var _item = _graphItemDic[(TableType)graphData.ID];
                    _item.Clear();
                    if (_item != null)
                    {
                        _item.initUI( _index, graphData, graphGridType, graphType);
                    }
                }
            }
            // Reached from both branches: stores the records and rebuilds the cards around
            // currentOrderNumber.
            updateData(0, _swingClubData1);
            updateData(1, _swingClubData2);
        }

        public void updateData(int peopleID, SwingClubData _fswingClubData)
        {
            StartCoroutine(updateData_impl(peopleID, _fswingClubData));
        }

        /// <summary>
        /// A peopleID of 0 fills the first slot and any other value fills the second; the rebuild
        /// then runs within this same step without waiting a frame.
        /// </summary>
        public IEnumerator updateData_impl(int peopleID, SwingClubData _fswingClubData)
        {
            if (peopleID == 0)
            {
                _swingClubData = _fswingClubData;
            }
            else
            {
                _swingClubData2 = _fswingClubData;
            }
            //Update current item
            RefreashCurrentOrderCurve(graphGridType);

            yield break;
        }

        public void OnScrollRectDragStart()
        {
            // Saves the content position so MoveItem can measure how far this drag moved.
            difference1 = scrollGrid.GetComponent<RectTransform>().localPosition;
        }

        public void OnScrollRectDragEnd()
        {
            // A snap already in progress takes precedence; otherwise the view snaps to the nearest
            // card.
            if (isMove)
            {
                return;
            }
            StartCoroutine(MoveItem());
        }

        public void OnScrollBarDragStart()
        {
            difference1 = scrollGrid.GetComponent<RectTransform>().localPosition;
        }

        public void OnScrollBarDragEnd()
        {
            if (isMove)
            {
                return;
            }
            StartCoroutine(MoveItem());
        }

        /// <summary>
        /// Each wheel event that arrives while no snap is running starts one snap of ScrollDelta.
        /// Positive y passes isDown false and anything else passes true. isMoveT is cleared and set
        /// again within the same call.
        /// </summary>
        public void OnScrollMouse(BaseEventData delt)
        {
            var wheelData = delt as UnityEngine.EventSystems.PointerEventData;
            if (isMove)
            {
                return;
            }

            if (!isMove && isMoveT){
                isMoveT = false;                
            }

            if (!isMove && !isMoveT){
                if (wheelData.scrollDelta.y > 0){
                    StartCoroutine(MoveItem(true, false));
                }
                else{
                    StartCoroutine(MoveItem(true, true));
                }
                isMoveT = true;
            }

        }

        public void OnPointerDown()
        {

        }

        public void OnPointerUp()
        {
            if (isMove)
            {
                return;
            }
            StartCoroutine(MoveItem());
        }

        /// <summary>
        /// An index past the end is clamped to the last card (5 cards, index 9 gives 4); a negative
        /// index or an empty list leaves the view unchanged.
        /// </summary>
        public void MoveOneItemCenter(int index)
        {
            int moveIndex = index >= _grapIdList.Count ? _grapIdList.Count-1 : index;
            if (_grapIdList != null && moveIndex >= 0 && moveIndex < _grapIdList.Count)
            {
                var _tableType = (TableType)_grapIdList[moveIndex];

                if (_graphItemDic.ContainsKey(_tableType))
                {
                    var _item = _graphItemDic[_tableType];
                    UnityEngine.GameObject _itemObject = _item.gameObject;
                    CenterOnItem(_itemObject.GetComponent<RectTransform>());
                }
            }
        }

        /// <summary>
        /// Turns the distance moved since difference1 into whole cards, rounding halves away from
        /// zero, adds that to currentTopIndex, clamps the result and centres that card. With a cell
        /// of 200, a move of 350 gives 1 remainder 150, and 150 ≥ 100 gives 2; a move of -350 gives
        /// -1 remainder -150, which gives -2.
        /// </summary>
        IEnumerator MoveItem(bool isMouseScroll = false, bool isDown = true)
        {
            isMove = true;
            int ItemIndex = 0;

            difference2 = scrollGrid.GetComponent<RectTransform>().localPosition;

            Vector3 diff = difference2 - difference1;
            // Wheel snaps ignore the measured drag and use ScrollDelta on both axes, with a
            // positive sign when isDown is true.
            if (isMouseScroll){
                if (isDown){
                    diff = new Vector3(ScrollDelta, ScrollDelta, 0);
                }
                else{
                    diff = new Vector3(-ScrollDelta, -ScrollDelta, 0);
                }
            }
            // Only the axis the view scrolls along counts, and that axis's cell size is one step.
            float moveDistance = scrollView.vertical ? diff.y : diff.x;
            float girdWidth = scrollView.vertical ? scrollGrid.cellSize.y : scrollGrid.cellSize.x;

            // 割り切れなかったときの整数
            float divisionRem = moveDistance % girdWidth;
            int divisionTmepInt = (int)(moveDistance / girdWidth);

            int tInt = 0;
            if (divisionRem >= 0)
            {
                if (divisionRem >= girdWidth / 2.0f)
                {
                    tInt = divisionTmepInt + 1;
                }
                else if (divisionRem < girdWidth / 2.0f)
                {
                    tInt = divisionTmepInt;
                }
            }
            else
            {
                if (Mathf.Abs(divisionRem) >= girdWidth / 2.0f)
                {
                    tInt = divisionTmepInt - 1;
                }
                else if (Mathf.Abs(divisionRem) < girdWidth / 2.0f)
                {
                    tInt = divisionTmepInt;
                }
            }


            // Floors at 0 and then caps at the card count minus one; with no cards, Mathf.Clamp(0,
            // 0, -1) returns -1, and the else branch logs instead of centring.
            currentTopIndex = currentTopIndex + tInt <= 0 ? 0 : currentTopIndex + tInt;
            currentTopIndex = Mathf.Clamp(currentTopIndex, 0, (_grapIdList.Count - 1) );
            currentOrderNumber = currentTopIndex;
            ItemIndex = Mathf.Clamp(currentTopIndex, 0, (_grapIdList.Count - 1) );
            if (ItemIndex >= 0 && ItemIndex < _grapIdList.Count) {

                TableType _tableType = (TableType)_grapIdList[ItemIndex];

                var item = _graphItemDic[_tableType];

                // The centring tween calls OnItemMoveComplete when it ends, and that call clears
                // isMove.
                CenterOnItem(item.GetComponent<RectTransform>());
            } else {
                MonoSingleton<LogManager>.Instance.error(gameObject.name + " ArgumentOutOfRangeException:" + ItemIndex + " count:"+ _grapIdList.Count, new object[0]);
            }

            yield break;
        }

        /// <summary>
        /// Maps the target's centre and the viewport's centre into the scroll view's local space.
        /// It then divides the gap by the scrollable range (content size minus viewport size) on
        /// each axis, subtracts that from the current normalizedPosition and clamps the result to
        /// 0..1. For example, content 2000 high, viewport 400 and a gap of 320 shifts the position
        /// by 0.2.
        /// </summary>
        public void CenterOnItem(RectTransform target,bool isMouseScroll = false)
        {
            // スライダーの左開始位置で進んだワールド座標を取得
            var sliderPos = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
            // viewPortit開始位置で進んだワールド座標を取得（ピロット考慮）
            var viewPortPos = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPortTrans));
            var content = scrollGrid.GetComponent<RectTransform>();

            // 二つの方向の差が出る座標を求める
            Vector3 difference = viewPortPos - sliderPos;
            // Depth is dropped so that only the on-screen offset counts.
            difference.z = 0.0f;

            // コンテンツ部分でのスライダーの移動割合を割り出す(左下起点0.0f〜1.0f)
            Vector2 normalizedDifference = new Vector2(
                difference.x / (content.rect.width - viewPortTrans.rect.width),
                difference.y / (content.rect.height - viewPortTrans.rect.height));

            normalizedDifference = scrollView.normalizedPosition - normalizedDifference;

            normalizedDifference.x = Mathf.Clamp01(normalizedDifference.x);
            normalizedDifference.y = Mathf.Clamp01(normalizedDifference.y);

            // true jumps at once and completes synchronously; otherwise a 0.5 s tween runs and
            // completion waits for it to end.
            if (isMouseScroll){
                scrollView.normalizedPosition = normalizedDifference;
                OnItemMoveComplete();
            }
            else{
                DOTween.To(() => scrollView.normalizedPosition, y => scrollView.normalizedPosition = y, normalizedDifference, 0.5f)
                    .OnComplete(OnItemMoveComplete);
            }
        }

        /// <summary>
        /// Makes the settled position the baseline for the next drag measurement, rebuilds the
        /// nearby cards and only then releases the isMove lock.
        /// </summary>
        public void OnItemMoveComplete()
        {
            difference1 = scrollGrid.GetComponent<RectTransform>().localPosition;
            RefreashCurrentOrderCurve(graphGridType);

            isMove = false;
        }

        // ワールド空間上のピロット位置を求める
        private Vector3 GetWidgetWorldPoint(RectTransform target)
        {
            // pivotをもとに左上原点の位置を求める
            var pivotOffset = new Vector3(
                (0.5f - target.pivot.x) * target.rect.size.x,
                (0.5f - target.pivot.y) * target.rect.size.y,
                0f);
            // 元の親階層でのローカル位置に原点の位置を足して新しい親階層に変換する（さらにもとの親でワールド座標に変換する）
            var localPos = target.localPosition + pivotOffset;
            return target.parent.TransformPoint(localPos);
        }

        // 座標で入ったworldPointを、rectTrans上の座標系から見たローカル座標系に変換する
        private Vector3 GetWorldPointInWidget(RectTransform rectTrans, Vector3 worldPoint)
        {
            return rectTrans.InverseTransformPoint(worldPoint);
        }

        public void Clear()
        {
            ClearPeople1 ();
            ClearPeople2 ();
        }
        /// <summary>
        /// Tears down the first-slot widget of each card whose first slot has orderNumber 0, shows
        /// its loading indicator and forgets the first record; the cards remain.
        /// </summary>
        public void ClearPeople1(){
            foreach(var item in _graphItemDic)
            {
                if(item.Value.items[0].orderNumber == 0)
                {
                    item.Value.items[0].Destroy();
                    item.Value.items[0].loadingUI.gameObject.SetActive(true);
                }
               
            }

            _swingClubData = null;
        }

        /// <summary>
        /// Same as ClearPeople1 for the second slot and the second record.
        /// </summary>
        public void ClearPeople2(){
            foreach(var item in _graphItemDic)
            {
                if(item.Value.items[1].orderNumber == 1)
                {
                    item.Value.items[1].Destroy();
                    item.Value.items[1].loadingUI.gameObject.SetActive(true);
                }
               
            }
            _swingClubData2 = null;
        }

        /// <summary>
        /// Destroys the widgets and card objects, removes every other child of the grid, and resets
        /// indices, progress, lists and isInit, so the next init_impl builds from scratch; true
        /// also drops both records.
        /// </summary>
        private void DestroyAll(bool isflag)
        {

            foreach (var item in _graphItemDic)
            {
                item.Value.Destroy();
                Object.Destroy(item.Value.gameObject);
            }

            scrollGrid.transform.ClearChildren();
            if (isflag)
            {
                _swingClubData = null;
                _swingClubData2 = null;
            }
            inited = 0;
            progressIndex1 = 0;
            progressIndex2 = 0;
            _grapIdList.Clear();
            _graphItemDic.Clear();
            graphType = GraphType.None;
            isInit = false;
            currentOrderNumber = 0;
            currentTopIndex = 0;
        }

        public void Destroy()
        {
            DestroyAll(true);
        }

        public void RefreashAllCurve() { }

        /// <summary>
        /// Rebuilds every card, not only the neighbours. It first resets the widgets' init flags so
        /// that init and initGraphWidget run again, takes the graph type from GraphContext rather
        /// than the field, then draws both records and reapplies progress.
        /// </summary>
        public void RefreashAllCurve_impl()
        {
            for (int _index = 0; _index < _grapIdList.Count;_index++)
            {
                TableType _tableType = (TableType)_grapIdList[_index];
                if (_graphItemDic.ContainsKey(_tableType))
                {
                    
                    var _item = _graphItemDic[_tableType];
                    if (_item != null)
                    {
                        var graphDat = TableManager.Instance.TableGraph.GetElement((int)_tableType);
                        _item.SetinitArg(false);
                        _item.init(graphDat, graphGridType, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                        _item.SetGraphWidgetArg(false);
                        _item.initGraphWidget();
                        _item.RefreashCamreaSettings();
                        if (_swingClubData != null)
                        {
                            _item.UpdateCurve(0, _swingClubData);
                        }
                        if (_swingClubData2 != null)
                        {
                            _item.UpdateCurve(1, _swingClubData2);
                        }
                    }
                }
            }
            UpdateProgress(0, progressIndex1);
            UpdateProgress(1, progressIndex2);
        }
      
        /// <summary>
        /// Rebuilds only the cards from currentOrderNumber-1 to currentOrderNumber+1; at index 0
        /// that is cards 0 and 1. Every card then updates its loading indicator.
        /// </summary>
        public void RefreashCurrentOrderCurve(GraphGridType itemType)
        {
            var _forwardCount = 1;
            var _backCount = currentOrderNumber - 1;
            // The upper bound drops to the card count minus one only when currentOrderNumber+1 is
            // greater than the count.
            var _forwardCountNumber = currentOrderNumber + _forwardCount > _grapIdList.Count ? _grapIdList.Count - 1 : currentOrderNumber + _forwardCount;

            for (int _index = 0; _index < _grapIdList.Count;_index++)
            {
                TableType _tableType = (TableType)_grapIdList[_index];
                if (_graphItemDic.ContainsKey(_tableType))
                {
                    var _item = _graphItemDic[_tableType];
                    if (_index >= _backCount && _index <= _forwardCountNumber)
                    {
                        var graphDat = TableManager.Instance.TableGraph.GetElement((int)_tableType);
                        _item.Destroy();
                        _item.init(graphDat, itemType, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                        _item.initGraphWidget();
                        _item.RefreashCamreaSettings();
                        if (_swingClubData != null)
                        {
                            _item.UpdateCurve(0, _swingClubData);
                        }
                        if (_swingClubData2 != null)
                        {
                            _item.UpdateCurve(1, _swingClubData2);
                        }
                    }
                    // Runs for every card, so a card outside the window keeps its loading
                    // indicator until its widget has been built.
                    _item.SetLoaingVis();

                }
            }
            UpdateProgress(0, progressIndex1);
            UpdateProgress(1, progressIndex2);

            // In the CompareVec grid, the scrollbar handle size is set to a fixed fraction after
            // each rebuild.
            if (graphGridType == GraphGridType.CompareVec){
                scrollBar.size = 0.083f;
            }
        }

        /// <summary>
        /// Same steps as RefreashCurrentOrderCurve, but for every card whatever its position, and
        /// without changing the scrollbar size.
        /// </summary>
        public void RefreashCurrentOrderCurveAll(GraphGridType itemType)
        {
            var _forwardCount = 1;
            var _backCount = currentOrderNumber - 1;
            var _forwardCountNumber = currentOrderNumber + _forwardCount > _grapIdList.Count ? _grapIdList.Count - 1 : currentOrderNumber + _forwardCount;

            for (int _index = 0; _index < _grapIdList.Count; _index++)
            {
                TableType _tableType = (TableType)_grapIdList[_index];
                if (_graphItemDic.ContainsKey(_tableType))
                {
                    var _item = _graphItemDic[_tableType];
                        var graphDat = TableManager.Instance.TableGraph.GetElement((int)_tableType);
                        _item.Destroy();
                        _item.init(graphDat, itemType, MonoSingleton<GraphContext>.Instance.CurrentGraphType);
                        _item.initGraphWidget();
                        _item.RefreashCamreaSettings();
                        if (_swingClubData != null)
                        {
                            _item.UpdateCurve(0, _swingClubData);
                        }
                        if (_swingClubData2 != null)
                        {
                            _item.UpdateCurve(1, _swingClubData2);
                        }
                    _item.SetLoaingVis();

                }
            }
            UpdateProgress(0, progressIndex1);
            UpdateProgress(1, progressIndex2);
        }

        public void UpdateProgress(People people, int progress)
        {
            UpdateProgress(people.Id, progress);
        }

        /// <summary>
        /// Person 0 goes to the first slot and any other ID to the second; each card receives the
        /// value. The stored index is assigned inside the loop, so with no cards it keeps its old
        /// value.
        /// </summary>
        public void UpdateProgress(int peopleID, int progress)
        {
            if (peopleID == 0)//peole 1
            {
                foreach (var item in _graphItemDic)
                {
                    var graph = item.Value;
                    progressIndex1 = progress;
                    graph.UpdatePlayProgress(0, progress);
                }
            }
            else
            {
                foreach (var item in _graphItemDic)
                {
                    var graph = item.Value;
                    progressIndex2 = progress;
                    graph.UpdatePlayProgress(1, progress);
                }

            }
        }
    }
}
