/*
 * Drives a horizontally sliding strip of radar readout cells beside a radar icon. It clones a
 * fixed number of item prefabs into a grid and gives each one a logical slot number, PosNum. It
 * also counts how many spare cells lie left and right of the visible window. The previous and next
 * handlers move cells from the far end to the near end, then animate the grid by one page. A
 * second path widens or collapses the panel in ten steps, chosen by the radar type and the current
 * page, and fills every cell from a RadarRealData's child list.
 */
using zalroVex.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Client.Utils;
using UnityEngine.UI;
using DG.Tweening;

namespace zalroVex.UI.Pad
{
	public class RadarDataShow : MonoBehaviour
	{
		/// <summary>
		/// Template cloned for every cell. Its RectTransform size sets the cell pitch and the panel
		/// width, and each clone must carry a RadarDetailItem.
		/// </summary>
		public GameObject PrefabItem;
		private int prefabItemWidth;
		private int prefabItemHeight;

		public GameObject PreviousBtn;
		public GameObject NextBtn;

		public Image TestIndexSignal;
		public Button TestRadarButon;

		/// <summary>
		/// previousNumCount and nextNumCount count the cells parked left and right of the visible
		/// window. previousNum and nextNum are the PosNum values of the first and last visible
		/// slots. After InitialPos with the defaults they are 0, 0, 8 and 3.
		/// </summary>
		public int previousNumCount=0;
		public int previousNum=0;
		public int nextNumCount=0;
		public int nextNum=0;

		/// <summary>
		/// radarType2 is what OpenRadarSettingPanel checks before reopening the list;
		/// RefreshRadarDataUI overwrites both fields together.
		/// </summary>
		public RadarType radarType;
		public RadarType radarType2;

		public UIGrid gridList;
		public Image FirstLevelPanel;

		public Image RadarIcon;
		public Text RadarName;
		/// <summary>
		/// Changes only inside the shrink and enlarge completion callbacks, not when an animation
		/// starts.
		/// </summary>
		public bool isListOpen;

		/// <summary>
		/// Gap between cells; the cell pitch used throughout is prefab width plus this value.
		/// </summary>
		private int intervalItem = 2;
		private int ShowItemCount = 4;
		private int TotalItemCount = 12;
		private int MoveCountEveryTap = 4;
		/// <summary>
		/// Extra panel width added beyond the visible cells, except when the panel is shrunk to
		/// zero.
		/// </summary>
		public int offsetValue = 52;

		private Vector3 oldMousePos = Vector3.zero;

		private void OnDestory()
		{
		}

		private void Awake()
		{
			// Cells must exist before InitialPos resets their PosNum values and the counters.
			InitialItem();
			InitialPos();
		}

		private void InitialItem()
		{
			// Destroy is deferred to the end of the frame, so the old children are still
			// enumerated under gridList for the rest of this frame.
			DelteAllChild(gridList.transform);
			prefabItemWidth = (int)PrefabItem.GetComponent<RectTransform>().sizeDelta.x;
			prefabItemHeight = (int)PrefabItem.GetComponent<RectTransform>().sizeDelta.y;
			gridList.cellWidth = prefabItemWidth + intervalItem;
			for (int i = 0; i < TotalItemCount; i++)
			{
				GameObject go = Instantiate(PrefabItem);
				go.SetActive(true);
				// Each clone takes its index as its name, its placeholder title and both PosNum
				// values, so PosNum 0 is the leftmost cell.
				go.name = "Item_" + i;
				go.transform.SetParent(this.gridList.transform);
				go.transform.localScale = Vector3.one;
				go.GetComponent<RadarDetailItem>().setContent(go.name);
				go.GetComponent<RadarDetailItem>().PosNum = i;
				go.GetComponent<RadarDetailItem>().PosNumOriginal = i;
			}
			// Invoke finds the method by its name string, so renaming RefreshGrildList silently
			// stops these delayed calls.
			Invoke("RefreshGrildList",0.2f);
			EventTriggerListener.Get(RadarIcon.gameObject).onClick = OpenRadarSettingPanel;

		}

		/// <summary>
		/// Returns the strip to its first page. Every PosNum goes back to its creation index, the
		/// panel is sized for ShowItemCount cells and the counters are recomputed. Example with a
		/// 100-wide prefab and the defaults: panel width (100+2)*4+52 = 460, nextNum 3,
		/// nextNumCount 12-4 = 8.
		/// </summary>
		private void InitialPos()
		{
			foreach (Transform child in gridList.transform)
			{
				child.gameObject.GetComponent<RadarDetailItem>().PosNum = child.GetComponent<RadarDetailItem>().PosNumOriginal;
			}

			FirstLevelPanel.rectTransform.sizeDelta = new Vector2((prefabItemWidth + intervalItem)*ShowItemCount + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);
			// The grid is anchored half a cell width and half a cell height in from the origin.
			gridList.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(gridList.cellWidth / 2, prefabItemHeight / 2);

			nextNum = ShowItemCount - 1;
			nextNumCount = TotalItemCount - ShowItemCount;
			previousNum = 0;
			previousNumCount = 0;

			Invoke("RefreshGrildList",0.2f);

			ResizeRadarPos();
		}

		/// <summary>
		/// 刷新Panel大小
		/// </summary>
  		public void ResizeRadarPos()
		{
			// Centres the anchors, pivots at the bottom middle and shifts left by half of the
			// panel width plus 140. A 460-wide panel gives x = -300 and y = -70, while the fitter
			// drives the width from the preferred size.
			ContentSizeFitter fitter = this.gameObject.GetComponent<ContentSizeFitter>();
			if (fitter==null)
			{
				fitter = this.gameObject.AddComponent<ContentSizeFitter>();
			}
			fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

			float lenght = FirstLevelPanel.rectTransform.sizeDelta.x + 140;
			RectTransform rt = this.gameObject.GetComponent<RectTransform>();

			rt.anchorMax = Vector2.one / 2;
			rt.anchorMin = Vector2.one / 2;
			rt.pivot = new Vector2(0.5f, 0);

			rt.anchoredPosition3D = new Vector3(-lenght / 2, -70f, 0);
			rt.sizeDelta = new Vector2(0,140);
		}

		public void RefreshGrildList()
		{
			// Only raises the flag; nothing is repositioned in this call itself.
			gridList.repositionNow = true;
		}

		void Start()
		{
		}

		void OnDrag(Vector2 delta)
		{
			// Forwards straight to ResposeSlide without the animation check that the event-data
			// overload does.
			ResposeSlide(delta);
		}

		public void OnDrag(BaseEventData arg0)
		{
			PointerEventData ped = arg0 as PointerEventData;
			// Drags are dropped while the shared Utils2 instance reports isRunAnimation_move.
			if (MonoSingleton<Utils2>.Instance.isRunAnimation_move)
			{
				return;
			}
			ResposeSlide(ped.delta);
		}

		/// <summary>
		/// 查看上一个数据点
		/// </summary>
		public void OnClickPrevious()
		{
			// k stays negative while fewer than MoveCountEveryTap cells are parked on the left.
			// Each pass takes the cell with the highest PosNum and places it one further pitch
			// left of the first visible cell. From the start state (0 left, 8 right), the cells at
			// PosNum 11, 10, 9 and 8 become -1, -2, -3 and -4, leaving both counters at 4.
			int k = previousNumCount - MoveCountEveryTap;
			int offsetEx = previousNumCount + 1;
			// Found once before the loop, so every recycled cell is placed relative to the same
			// visible cell.
			Transform tempPosChange = getPosNum(previousNum);
			while (k < 0)
			{
				Transform tempChange = getMaxPosNum();
				tempChange.localPosition = tempPosChange.localPosition + new Vector3(-(prefabItemWidth + intervalItem) * offsetEx, 0, 0);
				tempChange.gameObject.GetComponent<RadarDetailItem>().PosNum = previousNum - offsetEx;
				previousNumCount++;
				nextNumCount--;
				offsetEx++;
				k = previousNumCount - MoveCountEveryTap;
			}

			// The grid slides right by one page over 0.5 seconds. Only on completion are all
			// PosNum values raised by MoveCountEveryTap, so -4..-1 become the visible 0..3 and the
			// counters return to 0 left and 8 right.
			Vector3 lastPos = gridList.transform.localPosition;
			MonoSingleton<Utils2>.Instance.AnimationMove(gridList.gameObject, 
				0.5f,lastPos.x, lastPos.x + (prefabItemWidth + intervalItem) * MoveCountEveryTap, () =>
				{
					RefreshItemPosNum(MoveCountEveryTap);
					previousNumCount -= MoveCountEveryTap;
					nextNumCount += MoveCountEveryTap;
				});
		}

		/// <summary>
		/// 查看下一个数据点
		/// </summary>
		public void OnClikNextBtn()
		{
			// Mirror of OnClickPrevious: the lowest-PosNum cells are moved past the last visible
			// cell while fewer than MoveCountEveryTap wait on the right. From the start state
			// nextNumCount is 8, so k is 4 and no cell moves. The grid just slides left, and on
			// completion PosNum drops by 4 and 4 cells move from the right count to the left.
			int k = nextNumCount - MoveCountEveryTap;
			int offsetEx = nextNumCount + 1;
			Transform tempPosChange = getPosNum(nextNum);
			while (k < 0)
			{
				Transform tempChange = getMinPosNum();
				tempChange.localPosition = tempPosChange.localPosition + new Vector3((prefabItemWidth + intervalItem) * offsetEx, 0, 0);
				tempChange.gameObject.GetComponent<RadarDetailItem>().PosNum = nextNum +offsetEx;
				nextNumCount++;
				previousNumCount--;

				offsetEx++;
				k =nextNumCount - MoveCountEveryTap;
			}

			Vector3 lastPos = gridList.transform.localPosition;
			MonoSingleton<Utils2>.Instance.AnimationMove(gridList.gameObject, 0.5f, lastPos.x, lastPos.x - (prefabItemWidth + intervalItem) * MoveCountEveryTap, () =>
			{
				RefreshItemPosNum(-MoveCountEveryTap);
				previousNumCount += MoveCountEveryTap;
				nextNumCount -= MoveCountEveryTap;
			});
		}

		/// <summary>
		/// 测试动作，连接雷达
		/// </summary>
		public void OnClikTestRadarBtn()
		{
			// Only starts the radar connection on the shared RadarMonitor; the strip itself is not
			// touched.
			MonoSingleton<RadarMonitor>.Instance.startConnentRadar();
		}

		private void RefreshItemPosNum(int offset)
		{
			// Shifts every cell's slot by the same amount: positive after a previous-page move,
			// negative after a next-page move.
			foreach (Transform child in gridList.transform)
			{
				child.gameObject.GetComponent<RadarDetailItem>().PosNum += offset;
			}
		}

		/// <summary>
		/// Returns the first cell holding the lowest PosNum, or null when the grid has no children.
		/// </summary>
		private Transform getMinPosNum()
		{
			Transform transform = null;
			int minNum = int.MaxValue;
			foreach (Transform child in gridList.transform)
			{
				if (child.gameObject.GetComponent<RadarDetailItem>().PosNum < minNum)
				{
					minNum = child.gameObject.GetComponent<RadarDetailItem>().PosNum;
					transform = child;
				}
			}
			return transform;
		}

		/// <summary>
		/// Returns the first cell holding the highest PosNum, or null when the grid has no
		/// children.
		/// </summary>
		private Transform getMaxPosNum()
		{
			Transform transform = null;
			int maxNum = int.MinValue;
			foreach (Transform child in gridList.transform)
			{
				if (child.gameObject.GetComponent<RadarDetailItem>().PosNum > maxNum)
				{
					maxNum = child.gameObject.GetComponent<RadarDetailItem>().PosNum;
					transform = child;
				}
			}

			return transform;
		}

		/// <summary>
		/// Returns the last child whose PosNum equals k, or null when none does.
		/// </summary>
		private Transform getPosNum(int k)
		{
			Transform transform = null;
			foreach (Transform child in gridList.transform)
			{
				if (child.gameObject.GetComponent<RadarDetailItem>().PosNum == k)
				{
					transform = child;
				}
			}

			return transform;
		}

		void DelteAllChild(Transform parent)
		{
			foreach (Transform child in parent)
			{
				Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Runs the same ten-step width change as AsyChangeListSie, but within one call, so only
		/// the final width is seen. Steps i = 1..9 move by a tenth of the open width, e.g. 408 -
		/// 40.8 + 52 = 419.2 at i = 1 when shrinking. On step 9 the width is forced to 0 when
		/// shrinking, or to open width plus offsetValue when enlarging, and then the callback runs.
		/// </summary>
		private void AsyChangeListSie2(bool isShrink, Action ac)
		{
			int frameCount = 10;
			float enlargeSize = (prefabItemWidth + intervalItem) * ShowItemCount;
			float shrinkSize = 0;

			float frameCountSize = enlargeSize / frameCount;

			if (isShrink)
			{
				for (int i = 1; i < frameCount; i++)
				{
					FirstLevelPanel.rectTransform.sizeDelta = new Vector2(enlargeSize - i * frameCountSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);
					if (i == frameCount - 1)
					{
						FirstLevelPanel.rectTransform.sizeDelta = new Vector2(shrinkSize, FirstLevelPanel.rectTransform.sizeDelta.y);

						if (ac != null)
						{
							ac();
						}
					}
				}
			}

			else
			{
				for (int i = 1; i < frameCount; i++)
				{
					FirstLevelPanel.rectTransform.sizeDelta = new Vector2(shrinkSize + i * frameCountSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);
					if (i == frameCount - 1)
					{
						FirstLevelPanel.rectTransform.sizeDelta = new Vector2(enlargeSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);

						if (ac != null)
						{
							ac();
						}
					}
				}
			}
		}

		/// <summary>
		/// Same steps as AsyChangeListSie2, with a 0.01 second wait after each. The callback runs
		/// on the ninth step, so a caller checking isListOpen right after StartCoroutine still sees
		/// the old value.
		/// </summary>
		IEnumerator AsyChangeListSie(bool isShrink, Action ac)
		{
			int frameCount = 10;
			float enlargeSize = (prefabItemWidth + intervalItem) * ShowItemCount;
			float shrinkSize = 0;

			float frameCountSize = enlargeSize / frameCount;

			if (isShrink)
			{
				for (int i = 1; i < frameCount; i++)
				{
					FirstLevelPanel.rectTransform.sizeDelta = new Vector2(enlargeSize - i * frameCountSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);

					if (i == frameCount - 1)
					{
						FirstLevelPanel.rectTransform.sizeDelta = new Vector2(shrinkSize, FirstLevelPanel.rectTransform.sizeDelta.y);

						if (ac != null)
						{
							ac();
						}
					}
					yield return new WaitForSeconds(0.01f);
				}
			}

			else
			{
				for (int i = 1; i < frameCount; i++)
				{
					FirstLevelPanel.rectTransform.sizeDelta = new Vector2(shrinkSize + i * frameCountSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);

					if (i == frameCount - 1)
					{
						FirstLevelPanel.rectTransform.sizeDelta = new Vector2(enlargeSize + offsetValue, FirstLevelPanel.rectTransform.sizeDelta.y);

						if (ac != null)
						{
							ac();
						}
					}
					yield return new WaitForSeconds(0.01f);
				}
			}
		}
		public void ResposeSlide(Vector2 delta)
		{
			//向左滑，目标物向右
			//向右滑，目标物向左
			if (Mathf.Abs(delta.x) < 2)
			{
				return;
			}
			// Past the dead zone of |x| < 2, a drag of +5 pages to the previous cells and a drag
			// of -3 pages to the next ones.
			if (delta.x > 1)
			{
				OnClickPrevious();
			}
			else
			{
				OnClikNextBtn();
			}
		}
		public void RestDataList(int showItemCount, int MoveCount)
		{
			// Keeps the existing cells, changes the window and page sizes and restarts from the
			// first page; the arrow buttons follow isListOpen.
			PreviousBtn.gameObject.SetActive(isListOpen);
			NextBtn.gameObject.SetActive(isListOpen);

			ShowItemCount = showItemCount;
			MoveCountEveryTap = MoveCount;
			InitialPos();
		}

		public void RestDataList(int showItemCount, int MoveCount, int totalItem)
		{
			ShowItemCount = showItemCount;
			MoveCountEveryTap = MoveCount;

			// The cell count changes here, so every cell is rebuilt before the positions are
			// reset.
			TotalItemCount = totalItem;
			
			InitialItem();
			InitialPos();
		}

		public void ShrinkList(bool isDelay = true)
		{
			// StartCoroutine cannot run on an inactive GameObject, and isListOpen stops a shrink
			// of a list that is already closed.
			if (isListOpen && gameObject.activeInHierarchy)
			{
				ShrinkListAtOnce(isDelay);
			}
		}

		public void enlargeList(bool isDelay = true)
		{
			if (!isListOpen  && gameObject.activeInHierarchy)
			{
				enlargeListAtOnce(isDelay);
			}
		}

		public void ShrinkListAtOnce(bool isDelay = true)
		{
			// Unlike ShrinkList this ignores isListOpen; isDelay picks the stepped coroutine or
			// the single-call path. The buttons and panel are hidden, and isListOpen is cleared,
			// only once the width reaches zero.
			if (isDelay)
			{
				StartCoroutine(AsyChangeListSie(true, () =>
				{
					NextBtn.SetActive(false);
					PreviousBtn.SetActive(false);
					FirstLevelPanel.gameObject.SetActive(false);
					isListOpen = false;
				}));
			}
			else
			{
				AsyChangeListSie2(true, () =>
				{
					NextBtn.SetActive(false);
					PreviousBtn.SetActive(false);
					FirstLevelPanel.gameObject.SetActive(false);
					isListOpen = false;
				});
			}

		}

		public void enlargeListAtOnce(bool isDelay = true)
		{
			if (isDelay)
			{
				// The panel is activated before it grows; once it is open, the buttons appear and
				// ResizeRadarPos recentres the strip for the new width.
				FirstLevelPanel.gameObject.SetActive(true);
				StartCoroutine(AsyChangeListSie(false, () =>
				{
					NextBtn.SetActive(true);
					PreviousBtn.SetActive(true);
					isListOpen = true;
					ResizeRadarPos();
				}));
			}
			else
			{
				FirstLevelPanel.gameObject.SetActive(true);
				AsyChangeListSie2(false, () =>
				{
					NextBtn.SetActive(true);
					PreviousBtn.SetActive(true);
					isListOpen = true;
					ResizeRadarPos();
				});
			}
		}

		public void OpenRadarSettingPanel(GameObject go)
		{
			// Click handler for the radar icon. On the Swing page nothing changes either way. On
			// Compare a click toggles: ShrinkList starts a coroutine that clears isListOpen later,
			// so the second test still sees true and skips enlarging. A closed list reopens only
			// when radarType2 is neither Calculate nor None.
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
			{
				if (PeopleMag.CurrentPeolpe.CurrentSwingClubData != null)
				{
					return;
				}
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
			{
				if (isListOpen)
				{
					ShrinkList(true);
				}
				if (!isListOpen && radarType2 != RadarType.Calculate && radarType2 != RadarType.None)
				{
					enlargeList(true);
				}
			}
		}

		private Sprite getSprite(string name)
		{
			// Resources.Load gives null for a missing asset and the as cast gives null for a
			// non-Sprite, so the icon can end up with no sprite.
			return Resources.Load("Pad/UI/Tutorial2/" + name, typeof(Sprite)) as Sprite;
		}

		private void RefreshRadarDataUI(RadarRealData data, bool isDelay = true)
		{
			if (data == null)
			{
				return;
			}

			// n is how many entries of the child list are cycled through the cells: 12 by default,
			// 2 for Calculate.
			int n = 12;
			radarType2 = data.radarType;
			radarType = data.radarType;
			// Swing, Review and Compare apply the same rule: Calculate and None collapse an open
			// list, and TrackMan and FilghtScope open a closed one. On other pages the width stays
			// as it is.
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
			{
				if (data.radarType == RadarType.Calculate)
				{
					n = 2;
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}
				}
				else if (data.radarType == RadarType.None)
				{
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}
				}
				else if (data.radarType == RadarType.TrackMan || data.radarType == RadarType.FilghtScope)
				{
					if (!isListOpen)
					{
						enlargeList(isDelay);
					}
				}
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
			{
				if (data.radarType == RadarType.Calculate)
				{
					n = 2;
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}
				}
				else if (data.radarType == RadarType.None)
				{
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}
				}
				else if (data.radarType == RadarType.TrackMan || data.radarType == RadarType.FilghtScope)
				{
					if (!isListOpen)
					{
						enlargeList(isDelay);
					}
				}
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
			{
				if (data.radarType == RadarType.Calculate)
				{
					n = 2;
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}
				}
				else if (data.radarType == RadarType.None)
				{
					if (isListOpen)
					{
						ShrinkList(isDelay);
					}

				}
				else if (data.radarType == RadarType.TrackMan || data.radarType == RadarType.FilghtScope)
				{
					if (!isListOpen)
					{
						enlargeList(isDelay);
					}
				}
			}
			int i = 0;
			int j = 0;
			foreach (Transform child in gridList.transform)
			{
				// Cell i shows entry i % n, so with n = 2 the twelve cells alternate entries 0 and
				// 1. The child list must hold at least n entries, or as many as there are cells if
				// that is fewer.
				j = i % n;
				var item = data.getChildList()[j];
				child.gameObject.GetComponent<RadarDetailItem>().setContent(item, Base.It.ConfigData.isMetricUnit,false);
				i++;
			}
		}

		public void RefreshRadarIcon(RadarType radarType, RadarRealData data, bool isDelay = true)
		{
			// Sets the icon, label and tint for the radar type, then refreshes the cells. A null
			// data is replaced by an empty result from RadarMonitor.saveFlightData tagged with
			// this type. Any other type only activates the icon.
			RadarIcon.gameObject.SetActive(true);
			if (radarType == RadarType.FilghtScope)
			{
				RadarIcon.sprite = getSprite("FlightScope");
				RadarName.text = "FlightScope";
				RadarIcon.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
				if (data == null)  //如果数据为空，则生成空的数据（测试接口会采用）
				{
					data = MonoSingleton<RadarMonitor>.Instance.saveFlightData(new FlightScopeResultData());
					data.radarType = radarType;
					RefreshRadarDataUI(data, isDelay);
				}
				else
				{
					RefreshRadarDataUI(data, isDelay);
				}
			}
			else if (radarType == RadarType.TrackMan)
			{
				RadarIcon.sprite = getSprite("TrackMan");
				RadarName.text = "TrackMan";
				RadarIcon.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
				if (data == null)  //如果数据为空，则生成空的数据（测试接口会采用）
				{
					data = MonoSingleton<RadarMonitor>.Instance.saveFlightData(new TrackManData());
					data.radarType = radarType;
					RefreshRadarDataUI(data, isDelay);
				}
				else
				{
					RefreshRadarDataUI(data, isDelay);
				}
			}

			else if (radarType == RadarType.None || radarType == RadarType.Calculate)
			{
				// None and Calculate hide the icon and share one label; the tint is still set on
				// the hidden icon.
				RadarIcon.sprite = getSprite("None");
				RadarIcon.gameObject.SetActive(false);
				if (radarType == RadarType.Calculate)
				{
					RadarName.text = "No Radar";
				}
				else
				{
					RadarName.text = "No Radar";

				}
				RadarIcon.color = new Color(75 / 255f, 138 / 255f, 147 / 255f);
				if (data == null)  //如果数据为空，则生成空的数据（测试接口会采用）
				{
					data = MonoSingleton<RadarMonitor>.Instance.saveFlightData(new FlightScopeResultData());
					data.radarType = radarType;
					RefreshRadarDataUI(data, isDelay);
				}
				else
				{
					RefreshRadarDataUI(data, isDelay);
				}
			}
		}

	}
}
