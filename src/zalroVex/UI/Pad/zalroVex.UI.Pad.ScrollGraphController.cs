/*
 * Drives a scrolling list of graph items and snaps the list so that one item sits centred in the
 * viewport. init builds one item per graph table row whose show mode matches the current chart
 * show mode, ordered by Sort, and later calls reuse those items. Drag, pointer and wheel handlers
 * start MoveItem, which turns the drag distance into a whole number of cells, updates
 * currentTopIndex and tweens the scroll position in CenterOnItem. When the tween ends,
 * OnItemMoveComplete reloads the graphs in a small window around the current item and reapplies
 * the saved play progress. The isMove flag keeps a second snap from starting while one is still
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zalroVex.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Utils;
using Client.TableConversion;
using DG.Tweening;

namespace zalroVex.UI.Pad{
	public class ScrollGraphController: MonoBehaviour{

		private SwingClubData _swingClubData;

		public GridLayoutGroup scrollGrid;

		public ScrollRect scrollView;

		public RectTransform viewPortTrans;

		public Scrollbar scrollBar;

		/// <summary>
		/// 克隆Item
		/// </summary>
		public GameObject cloneItemObject;

		public int graphCount;

		public int currentOrderNumber;

		public int lastOrderNumber;

		private int _progressIndex;

		private List<MT_Data_Graph> dicSort;

		/// <summary>
		/// Number of items that get a graph widget and data when first built, and the size of the
		/// window refreshed after each move.
		/// </summary>
		private int initCount = 3;

		/// <summary>
		/// Items keyed by their graph row ID cast to TableType, and _grapIdList keeps those IDs in
		/// display order, so a list index maps to an item through both.
		/// </summary>
		private Dictionary<TableType, ScrollCurveImageGraphItem> _graphItemDic = new Dictionary<TableType, ScrollCurveImageGraphItem>();

		private List<int> _grapIdList = new List<int>();

		public bool isInit;
		private GraphGridType graphGridType;
		private GraphType graphType;

		/// <summary>
		/// Content position when a drag starts (difference1) and when a snap is measured
		/// (difference2); their difference is the drag distance that MoveItem rounds to cells.
		/// </summary>
		private Vector3 difference1 = Vector3.zero;
		private Vector3 difference2 = Vector3.zero;
		int currentTopIndex;

		public float ScrollDelta;

		private bool isMove;
		bool isMoveT = true;

		public void init(GraphGridType _graphGridType, GraphType _graphType, SwingClubData _swingClubData){
			StartCoroutine(init_impl(_graphGridType, _graphType, _swingClubData));
		}

		/// <summary>
		/// The first call builds items and yields after each row, so instantiation is spread over
		/// frames. Later calls keep the same items and only run initUI again with the new grid and
		/// graph types. Both paths end by loading data through updateData_impl.
		/// </summary>
		private IEnumerator init_impl(GraphGridType _graphGridType, GraphType _graphType, SwingClubData _swingClubData){
			graphGridType = _graphGridType;
			graphType = _graphType;
			if (!isInit) {
				currentTopIndex = 0;
				MT_Table_Graph tableGraph = Client.TableConversion.TableManager.Instance.TableGraph;
				ChartShowMode _chartShowMode = GraphContext.Instance.CurrentChartShowMode;
				Dictionary<int, MT_Data_Graph> showGraphDic = new Dictionary<int, MT_Data_Graph>();
				foreach( KeyValuePair<int, MT_Data_Graph> pair in tableGraph.Datas()){
					MT_Data_Graph graphData = pair.Value;
					// Rows for other chart show modes are skipped, so the list holds only graphs
					// for the current mode.
					if(pair.Value.ShowMode != (int)_chartShowMode)
						continue;
					showGraphDic.Add(pair.Key, pair.Value);
				}
				this.dicSort = (
					from objDic in showGraphDic
					orderby objDic.Value.Sort
					select objDic.Value
				).ToList();
				for (int i = 0; i < dicSort.Count; i++) {
					MT_Data_Graph graphData = dicSort [i];
					// A repeated ID gets no second item, and it also leaves _grapIdList shorter
					// than dicSort, so isInit stays false below.
					if (!_grapIdList.Contains (graphData.ID)) {
						_grapIdList.Add (graphData.ID);

						GameObject _itemObject = Client.Utils.MonoSingleton<Client.Utils.ResourceManager>.Instance.InstantiateGameObjectFromResource (Client.Utils.RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem);
						if (_itemObject != null) {
							ScrollCurveImageGraphItem _item = _itemObject.GetComponet<ScrollCurveImageGraphItem> ();
							_item.Clear ();
							if (_item != null) {
								_item.name = string.Format ("{0}_item{1:D4}", graphGridType.ToString (), i);
								_graphItemDic.Add ((TableType)graphData.ID, _item);
								this.scrollGrid.transform.AddChildRecTransform (_itemObject.transform);
								_item.initUI (i, graphData, graphGridType, graphType);
							}
							// Only the first initCount items get a widget and data now; the others
							// wait until a refresh window reaches them.
							if (i < initCount) {
								_item.initGraphWidget ();
								_item.RefreashCamreaSettings ();
				
								if (_swingClubData != null) {
									_item.UpdateGraph (_swingClubData);
								}
							}
						}
					}
					yield return 1;
				}
				if (_grapIdList.Count == dicSort.Count) {
					isInit = true;
				}
			} else {
				for (int i = 0; i < dicSort.Count; i++) {
					MT_Data_Graph graphData = dicSort [i];
					ScrollCurveImageGraphItem _item = _graphItemDic [(TableType)graphData.ID];
					_item.Clear ();
					if (_item != null) {
						_item.initUI (i, graphData, graphGridType, graphType);
					}
				}
			}
			StartCoroutine (updateData_impl (_swingClubData));
		}

		/// <summary>
		/// Resets the position to the first item. A vertical scrollbar value of 1 and a horizontal
		/// value of 0 both mean the start of the content.
		/// </summary>
		public void ClearMoveArg(){
			currentTopIndex = 0;
			currentOrderNumber = 0;
			if (scrollView.vertical) {
				scrollBar.value = 1;
			} else if (scrollView.horizontal) {
				scrollBar.value = 0;	
			}
		}

		public void updateData(SwingClubData _swingClubData){
			StartCoroutine(updateData_impl(_swingClubData));
		}

		/// <summary>
		/// Stores the data so that later refreshes after a scroll can pass it to the items that
		/// come into the window.
		/// </summary>
		private IEnumerator updateData_impl(SwingClubData _fswingClubData){
			_swingClubData = _fswingClubData;
			int lastIndex = currentOrderNumber;
			RefreashCurrentOrderCurve(graphGridType);
			UpdateProgress(_progressIndex);
			yield break;
		}

		public void OnScrollRectDragStart(){
			difference1 = scrollGrid.GetComponent<RectTransform>().localPosition;
		}

		public void OnScrollRectDragEnd(){
			Debug.LogError("OnScrollRectDragEnd..." + scrollView.normalizedPosition);
			if (isMove) {
				return;
			}
			StartCoroutine(MoveItem());
		}

		/// <summary>
		/// The wheel moves a fixed distance of 200 instead of a measured drag; a positive
		/// scrollDelta.y passes isDown false, which gives a negative distance in MoveItem.
		/// </summary>
		public void OnScrollMouse(BaseEventData delt){
			ScrollDelta = 200;
			PointerEventData ped = delt as PointerEventData;
			if (isMove) {
				return;
			}
			if (!isMove && isMoveT) {
				isMoveT = false;
			}
			if (!isMove && !isMoveT) {
			if (ped.scrollDelta.y>0) {
				StartCoroutine(MoveItem(true,false));
			}else {
				StartCoroutine(MoveItem(true,true));
			}
			isMoveT = true;
			}
		}

		public void OnScrollBarDragStart(){
			difference1 = scrollGrid.GetComponent<RectTransform>().localPosition;
		}

		public void OnScrollBarDragEnd(){
			Debug.LogError("OnScrollBarDragEnd...");
			if (isMove) {
				return;
			}
			StartCoroutine(MoveItem());
		}

		public void OnPointerDown(){
			Debug.LogError("OnPointerDown..." + difference1);	
		}

		public void OnPointerUp(){
			Debug.LogError("OnPointerUp...");
			if (isMove) {
				return;
			}
			StartCoroutine(MoveItem());
		}

		/// <summary>
		/// Keeps the items but wipes their content and shows each loading overlay, while Destroy
		/// below also removes the items and clears isInit so the next init builds them again.
		/// </summary>
		public void Clear(){
			foreach( KeyValuePair<TableType, ScrollCurveImageGraphItem> pair in _graphItemDic ){
				pair.Value.Destroy();
				pair.Value.loadingUI.gameObject.SetActive(true);
			}
			_swingClubData = null;
			_progressIndex = 0;
		}


		public void Destroy(){
			foreach( KeyValuePair<TableType, ScrollCurveImageGraphItem> pair in _graphItemDic ){
				pair.Value.Destroy();
				GameObject.Destroy(pair.Value.gameObject);
			}
			scrollGrid.transform.ClearChildren();
			_swingClubData = null;
			graphGridType = GraphGridType.None;
			graphType = GraphType.None;
			_progressIndex = 0;
			_grapIdList.Clear();
			_graphItemDic.Clear();
			isInit = false;
			currentTopIndex = 0;
			currentOrderNumber = 0;
		}

		/// <summary>
		/// Sets isMove for the whole snap; only OnItemMoveComplete clears it, after the tween ends.
		/// </summary>
		private IEnumerator MoveItem(bool isMouseScroll = false,bool isDown = true){
			isMove = true;
			yield return 2;
			int ItemIndex = 0;
			difference2 = scrollGrid.GetComponent<RectTransform> ().localPosition;
			Vector3 diff = difference2 - difference1;
			if (isMouseScroll) {
				if (isDown) {
					diff = new Vector3 (ScrollDelta, ScrollDelta, 0);
				}else {
					diff = new Vector3 (-ScrollDelta, -ScrollDelta, 0);
				}
			}
			float moveDistance = scrollView.vertical ? diff.y : diff.x;
			float girdWidth = scrollView.vertical ? scrollGrid.cellSize.y : scrollGrid.cellSize.x;

			// Remainder and whole cell count of the drag, rounded to the nearest cell below. C# %
			// keeps the sign of the dividend. With a 300 cell, 420 gives cellRemainder 120 and wholeCells 1, so
			// one step; 480 gives cellRemainder 180, so two steps; -420 gives cellRemainder -120 and wholeCells -1, so
			// minus one step.
			float cellRemainder = moveDistance % girdWidth;
			int wholeCells = (int)(moveDistance/girdWidth);

			int _num = 0;
			if (scrollView.vertical) {
				if (cellRemainder >= 0) {
					if (cellRemainder >=girdWidth/2 ) {
						_num = wholeCells+1;
					}else if(cellRemainder < girdWidth/2){
						_num = wholeCells;
					}
				}else {
					if (cellRemainder <= -girdWidth/2) {
						_num = wholeCells-1;
					}else if(cellRemainder > -girdWidth/2){
						_num = wholeCells;
					}
				}
			}else {
				// The horizontal branch flips the sign, so dragging the content right moves toward
				// earlier items. With a 300 cell, 420 gives cellRemainder 120, below 150, so _num
				// is -1; -480 gives cellRemainder -180 and wholeCells -1, so _num is 2.
				if (moveDistance >= 0) {
					if (Mathf.Abs(cellRemainder) >=girdWidth/2 ) {
						_num = -1-wholeCells;
					}else if(Mathf.Abs(cellRemainder) < girdWidth/2){
						_num = -wholeCells;
					}
				}else {
					if (Mathf.Abs(cellRemainder) >=girdWidth/2 ) {
						_num = -wholeCells+1;
					}else if(Mathf.Abs(cellRemainder) < girdWidth/2){
						_num = -wholeCells;
					}
				}
			}

			// The top index cannot go below zero, so a long drag back past the start stays on the
			// first item.
			currentTopIndex = (currentTopIndex + _num) <=0 ?0 :(currentTopIndex + _num);
			currentOrderNumber = currentTopIndex;

			ItemIndex = Mathf.Clamp(1, currentTopIndex + 1, _grapIdList.Count - 1);

			if(ItemIndex >= _grapIdList.Count){
				currentTopIndex = _grapIdList.Count - 3;
				currentOrderNumber = currentTopIndex;
				ItemIndex = _grapIdList.Count - 2;
			}
			if (ItemIndex >= 0 && ItemIndex < _grapIdList.Count) {
				TableType _tableType = (TableType)_grapIdList [ItemIndex];

				ScrollCurveImageGraphItem item = _graphItemDic [_tableType];
			
				CenterOnItem (item.GetComponent<RectTransform> (), false);

			} else {
                Client.Utils.MonoSingleton<Client.Utils.LogManager>.Instance.error(gameObject.name + " ArgumentOutOfRangeException:" + ItemIndex + " count:" + _grapIdList.Count);
			}

			yield break;
		
		}

		private void CenterOnItem(RectTransform target,bool isMouseScroll = false){
		
			// Both centres are brought into the scroll rect's local space, so their difference is
			// the distance the content must travel to line the item up with the viewport centre.
			Vector3 itemCenterPositionInScroll = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
			Vector3 targetPositionInScroll = GetWorldPointInWidget(scrollView.GetComponent<RectTransform>(), GetWidgetWorldPoint(viewPortTrans));
			RectTransform scrollGridRT = scrollGrid.GetComponent<RectTransform>();

			// calculate the scroll grid offset 
			Vector3 offset = targetPositionInScroll - itemCenterPositionInScroll;
			offset.z = 0f;
			// Divides the offset by the scrollable range, which is content size minus viewport
			// size, to express it in normalized units. With content 1200 high, viewport 300 and an
			// offset of 90, that is 0.1.
			var contentPostion = new Vector2(offset.x / (scrollGridRT.rect.width - viewPortTrans.rect.width),
				offset.y / (scrollGridRT.rect.height - viewPortTrans.rect.height));
			contentPostion = scrollView.normalizedPosition - contentPostion;
			// Clamping keeps the target inside the content, so the first and last items may stop
			// away from the centre.
			contentPostion.x = Mathf.Clamp01(contentPostion.x);
			contentPostion.y = Mathf.Clamp01(contentPostion.y);

			if (isMouseScroll) {
				scrollView.normalizedPosition = contentPostion;
				OnItemMoveComplete ();
			} else {
				// Tweens normalizedPosition over half a second, and the completion callback
				// refreshes the graphs and releases isMove.
				Tweener dt = DOTween.To (delegate(){
					return scrollView.normalizedPosition;
				},delegate(Vector2 y){
					scrollView.normalizedPosition = y;
				},contentPostion,0.5f);
				TweenCallback tt = new TweenCallback (OnItemMoveComplete);
				dt.OnComplete (tt);
			}
		}

		private void OnItemMoveComplete(){
			// Resets the drag origin to the position after the snap, so the next drag is measured
			// from there.
			difference1 = scrollGrid.GetComponent<RectTransform> ().localPosition;
			RefreashCurrentOrderCurve (graphGridType);
			isMove = false;
		}

		/// <summary>
		/// An index past the end is pulled back to the last item; a negative index or an empty list
		/// leaves the position as it is.
		/// </summary>
		public void MoveOneItemCenter(int index){
			int _index = index>=_grapIdList.Count?_grapIdList.Count-1:index;
			if(_grapIdList == null || _index < 0 || _index >= _grapIdList.Count)
				return;
			
			TableType _tableType = (TableType)_grapIdList[_index];
			if(_graphItemDic.ContainsKey(_tableType)){
				GameObject _gameObject = _graphItemDic[_tableType].gameObject;
				CenterOnItem(_gameObject.GetComponent<RectTransform>(),false);
			}		
		}

		public void MoveCurrentItemCenter(){
			MoveOneItemCenter(currentOrderNumber);
		}

		/// <summary>
		/// Shifts localPosition from the pivot to the rect centre. With pivot (0,1) and size
		/// 200x100 the offset is (100,-50).
		/// </summary>
		private Vector3 GetWidgetWorldPoint(RectTransform target)
		{
			// pivot position + item size has to be included
			var pivotOffset = new Vector3(
				(0.5f - target.pivot.x) * target.rect.size.x,
				(0.5f - target.pivot.y) * target.rect.size.y,
				0f);
			var localPosition = target.localPosition + pivotOffset;
			return target.parent.TransformPoint(localPosition);
		}

		private Vector3 GetWorldPointInWidget(RectTransform rectTrans, Vector3 worldPoint)
		{
			return rectTrans.InverseTransformPoint(worldPoint);
		}

		/// <summary>
		/// Refreshes items from currentOrderNumber-1 to currentOrderNumber+3, or up to the last
		/// item when that would run past the end. With 10 items and a current number of 4 the
		/// window is 3 to 7; with 8 it is 7 to 9. Items outside the window keep their state.
		/// </summary>
		private void RefreashCurrentOrderCurve(GraphGridType itemType){
			int _num = initCount;
			int _startIndex = currentOrderNumber -1 ;
			int _endIndexTemp = currentOrderNumber + _num > _grapIdList.Count ? _grapIdList.Count - 1 : currentOrderNumber + _num;
			int _fixedTemp = _endIndexTemp;
			int _endIndex = _fixedTemp;

			for(int i=0; i< _grapIdList.Count; i++){
				TableType _tableType = (TableType)_grapIdList[i];
				if(_graphItemDic.ContainsKey(_tableType)){
					ScrollCurveImageGraphItem _item = _graphItemDic[_tableType];
					if(_item == null)
						continue;
					if(i >= _startIndex && i <= _endIndex){
						MT_Data_Graph _graphData = TableManager.Instance.TableGraph.GetElement((int)_tableType);
						_item.init (_graphData, itemType, GraphContext.Instance.CurrentGraphType);
						_item.initGraphWidget();
						_item.RefreashCamreaSettings();
						if(_swingClubData != null){
							_item.UpdateGraph(_swingClubData);
						}
					}
					// Every item shows its loading overlay until its widget is built, in or out of
					// the window.
					if(_item.IsInitedWidget()){
						_item.loadingUI.gameObject.SetActive(false);
					}else{
						_item.loadingUI.gameObject.SetActive(true);
					}
				}
			}
			GraphContext.Instance.SendCenterGraphRefeashOverEnvet();
				UpdateProgress(_progressIndex);
		}

		/// <summary>
		/// Does the same work as RefreashCurrentOrderCurve but on every item, without the window.
		/// </summary>
		private void RefreashCurrentOrderCurveAll(GraphGridType itemType){
			int _num = initCount;
			int _startIndex = currentOrderNumber -1 ;
			int _endIndexTemp = currentOrderNumber + _num > _grapIdList.Count ? _grapIdList.Count - 1 : currentOrderNumber + _num;
			int _fixedTemp = _endIndexTemp;
			int _endIndex = _fixedTemp;

			for(int i=0; i< _grapIdList.Count; i++){
				TableType _tableType = (TableType)_grapIdList[i];
				if(_graphItemDic.ContainsKey(_tableType)){
					ScrollCurveImageGraphItem _item = _graphItemDic[_tableType];
					if(_item == null)
						continue;
					MT_Data_Graph _graphData = TableManager.Instance.TableGraph.GetElement((int)_tableType);
					_item.init (_graphData, itemType, GraphContext.Instance.CurrentGraphType);
					_item.initGraphWidget();
					_item.RefreashCamreaSettings();
					if(_swingClubData != null){
						_item.UpdateGraph(_swingClubData);
					}
					if(_item.IsInitedWidget()){
						_item.loadingUI.gameObject.SetActive(false);
					}else{
						_item.loadingUI.gameObject.SetActive(true);
					}
				}
			}
			GraphContext.Instance.SendCenterGraphRefeashOverEnvet();

			UpdateProgress(_progressIndex);
		}

		/// <summary>
		/// Stores the progress so that later refreshes pass the same value to each item again.
		/// </summary>
		public void UpdateProgress(int progress){
			_progressIndex = progress;
			foreach (KeyValuePair<TableType, ScrollCurveImageGraphItem> kv in _graphItemDic) {
				ScrollCurveImageGraphItem item = kv.Value;
				item.UpdatePlayProgress(progress);
			}
		}
			
	}//class



}//namespace
