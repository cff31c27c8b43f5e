/*
 * Switches the pad's graph area between a single-swing graph controller and a two-person compare
 * controller, following the current page and the selected menu toggle. Awake subscribes to
 * play-index, right-layout and window-style messages, and OnDestroy removes the same three. Each
 * switch writes the menu type, and for curve and 3D the graph type, into the shared GraphContext
 * singleton. It then shows the controller that fits the page, and clears and hides the other.
 * Swing data comes from PeopleMag.G_PeopleList: only entry 0 for single pages, entries 0 and 1 for
 * Compare.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Graph;
using Client.Language;

namespace zalroVex.UI.Pad
{
	public class GraphController : MonoBehaviour
	{
		public GameObject offset;
		/// <summary>
		/// Each menu toggle has a matching handler below, and each handler does nothing when its
		/// state is false.
		/// </summary>
		public Toggle curveToggle;
		public Toggle threedChartToggle;
		public Toggle keyDataToggle;

		/// <summary>
		/// The switching methods below activate one of these two children and clear, or destroy,
		/// and hide the other.
		/// </summary>
		public SimpleGraphController simpleGraphController;
		public CompareGraphController compareGraphController;

		/// <summary>
		/// Each subscription here is removed one for one in OnDestroy, so a new one added here
		/// needs its matching RemoveListener there.
		/// </summary>
		void Awake()
		{
			Messenger<People>.AddListener("m_evt_people_current_playindex_change", OnPeoplePlayCurrentIndexChange);
			Messenger.AddListener("m_ui_evt_current_rightlayout_changed", OnRightLayoutChange);
			Messenger.AddListener ("m_ui_evt_main_window_style_changed",RefreshGrahAfterWindowed);
		}

		void OnDestroy()
		{
			Messenger<People>.RemoveListener("m_evt_people_current_playindex_change", OnPeoplePlayCurrentIndexChange);
			Messenger.RemoveListener("m_ui_evt_current_rightlayout_changed", OnRightLayoutChange);
			Messenger.RemoveListener ("m_ui_evt_main_window_style_changed",RefreshGrahAfterWindowed);
		}

		void OnRightLayoutChange()
		{
			SetToggleVis();
		}

		/// <summary>
		/// 单独数据显示类型发生变化
		/// </summary>
		void OnSimpleLayoutChange()
		{
			SimpleShowType simpleshowType = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
		}

		#region 切换显示图表

		/// <summary>
		/// Raises the people play current index change event.
		/// </summary>
		/// <param name="people">People.</param>
		void OnPeoplePlayCurrentIndexChange(People people)
		{
			UpdateProgress(people);
		}

		/// <summary>
		/// 数据发生改变后更新图表
		/// </summary>
		/// <param name="people">People.</param>

		public void OnCurrentSwingClubDataChange(People people)
		{
			if (simpleGraphController.enabled)
			{
				simpleGraphController.SetCurrentSwingData(people.CurrentSwingClubData);

				if(simpleGraphController.gameObject.activeSelf)
				{
					simpleGraphController.OnCurrentSwingClubDataChange(people);
				}
			}
			if (compareGraphController.enabled)
			{
				compareGraphController.SetCurrentSwingData(people);

				if(compareGraphController.gameObject.activeSelf)
				{
					compareGraphController.OnCurrentSwingClubDataChange(people);
				}
			}
		}

		/// <summary>
		/// Called when [curve chart toggle change].
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		public void OnCurveChartToggleChange(bool state)
		{
			// The GraphContext state is written before either child is shown or refreshed.
			if (state)
			{
				MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Curve;
				MonoSingleton<GraphContext>.Instance.SetCurrentGraphType(GraphType.Curve);

				if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
				{
					compareGraphController.gameObject.SetActive(true);
					// The Compare page needs G_PeopleList to hold at least two people, because
					// entries 0 and 1 are both passed in.
					compareGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
					compareGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[1]);
					compareGraphController.RefreshUI(false);

					simpleGraphController.Clear();
					simpleGraphController.gameObject.SetActive(false);
				}
				else
				{
					compareGraphController.Clear();
					compareGraphController.gameObject.SetActive(false);
					simpleGraphController.gameObject.SetActive(true);
					//查找需要的TableID
					simpleGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData);
					simpleGraphController.RefreshUI();
				}
			}
		}

		/// <summary>
		/// Raises the threed chart toggle change event.
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		public void On3DChartToggleChange(bool state)
		{
			// This is the same switch as the curve handler, but with the Histogram graph type and
			// no new swing data passed. The children refresh with the data they already hold.
			if (state)
			{
				MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.ThreeD;
				MonoSingleton<GraphContext>.Instance.SetCurrentGraphType(GraphType.Histogram);
				if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
				{
					compareGraphController.gameObject.SetActive(true);
					compareGraphController.RefreshUI(false);

					simpleGraphController.Clear();
					simpleGraphController.gameObject.SetActive(false);
				}
				else
				{
					compareGraphController.Clear();
					compareGraphController.gameObject.SetActive(false);
					simpleGraphController.gameObject.SetActive(true);
					simpleGraphController.RefreshUI();
				}
			}
		}
		/// <summary>
		/// 窗口变化了后
		/// </summary>
		public void RefreshGrahAfterWindowed()
		{
			// Review refreshes at once. Compare waits 0.1 s through Invoke, which finds
			// RefreshGrahAfterWindowedDelay by its name, so renaming that method stops the delayed
			// refresh. Any other page does nothing.
			if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
			{
				base.Invoke ("RefreshGrahAfterWindowedDelay", 0.1f);
			}
			else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review)
			{
				simpleGraphController.RefreshUI ();
			}
		}

		private void RefreshGrahAfterWindowedDelay()
		{
			compareGraphController.RefreshUI(false);
		}

		/// <summary>
		/// Raises the key data toggle change event.
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		public void OnKeyDataToggleChange(bool state)
		{
			// Unlike the other two menus, Key leaves the graph type in GraphContext unchanged.
			if (state)
			{
				MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Key;
				if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
				{
					compareGraphController.gameObject.SetActive(true);
					compareGraphController.RefreshUI(false);

					simpleGraphController.Clear();
					simpleGraphController.gameObject.SetActive(false);
				}
				else
				{
					compareGraphController.Clear();
					compareGraphController.gameObject.SetActive(false);
					simpleGraphController.gameObject.SetActive(true);
					simpleGraphController.RefreshUI();
				}
			}
		}

		public void RefreshUI()
		{
			// RefreshUI_impl reaches yield break without yielding earlier, so StartCoroutine runs
			// it to the end inside this call.
			StartCoroutine (RefreshUI_impl ());
		}

		IEnumerator RefreshUI_impl()
		{
			PageType pageType = MonoSingleton<MainUIContext>.Instance.currentPage;
			// Swing and Review share the simple path, and Compare has its own. Any other page
			// changes nothing here.
			if (pageType == PageType.Review || pageType == PageType.Swing)
			{
				simpleGraphController.gameObject.SetActive(true);
				MonoSingleton<GraphContext>.Instance.SetCurrentSimpleShowType(SimpleShowType.Verticel);
				MonoSingleton<GraphContext>.Instance.SetCurrentGraphType(GraphType.Curve);
				// If the curve toggle is already on, the switch is made here, and the hidden
				// controller gets Destroy rather than Clear. Otherwise this only turns the toggle
				// on and leaves both controllers as they are.
				if(curveToggle.isOn)
				{
					MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Curve;
					compareGraphController.Destroy();
					compareGraphController.gameObject.SetActive(false);
					simpleGraphController.gameObject.SetActive(true);
					simpleGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData);
					simpleGraphController.ClearMoveArg();
					simpleGraphController.RefreshUI();
				}
				else
				{
					curveToggle.isOn = true;
				}
				// The simple show type was just set to Verticel, so this call leaves the key data
				// toggle visible.
				SetToggleVis();
			}
			else if (pageType == PageType.Compare)
			{
				MonoSingleton<GraphContext>.Instance.SetCurrentCompareShowType(CompareShowType.Verticel);
				MonoSingleton<GraphContext>.Instance.SetCurrentGraphType(GraphType.Curve);
				if(curveToggle.isOn)
				{
					MonoSingleton<GraphContext>.Instance.CurrentGraphMenuType = GraphMenuType.Curve;
					compareGraphController.gameObject.SetActive(true);
					compareGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[0]);
					compareGraphController.SetCurrentSwingData(MonoSingleton<PeopleMag>.Instance.G_PeopleList[1]);
					compareGraphController.RefreshUI(false);

					simpleGraphController.Destroy();
					simpleGraphController.gameObject.SetActive(false);
				}
				else
				{
					curveToggle.isOn = true;
				}
				SetToggleVis();
			}
			yield break;
		}
		#endregion

		#region Control func

		/// <summary>
		/// 清理图表显示
		/// </summary>
		public void Clear()
		{
			// The enabled checks test the component, not its GameObject, so a hidden but enabled
			// child is still cleared.
			if (simpleGraphController.enabled)
			{
				simpleGraphController.Clear();
			}
			if (compareGraphController.enabled)
			{
				compareGraphController.Clear();
			}
		}

		/// <summary>
		/// 系统退出时调用
		/// </summary>
		public void Destroy()
		{
			if (simpleGraphController.enabled)
			{
				simpleGraphController.Destroy();
			}
			if(compareGraphController.enabled)
			{
				compareGraphController.Destroy();
			}
		}

		#endregion

		#region 数据更新

		/// <summary>
		/// Updates the progress.
		/// </summary>
		/// <param name="people">People.</param>
		private void UpdateProgress(People people)
		{
			// The simple child follows only the main person's play index. The compare child
			// receives every person's index together with the person.
			if (simpleGraphController.enabled && people.IsMain)
			{
				simpleGraphController.UpdatePlayProgress(people.PlayCurrentIndex);
			}

			if (compareGraphController.enabled)
			{
				compareGraphController.UpdatePlayProgress(people, people.PlayCurrentIndex);
			}
		}

		#endregion

		private void SetToggleVis()
		{
			// The key data toggle is shown only in the Verticel layout. For Swing and Review this
			// means the simple show type, and for any other page the compare show type.
			PageType type = MonoSingleton<MainUIContext>.Instance.currentPage;
			if(type == PageType.Swing || type == PageType.Review)
			{
				if(MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType == SimpleShowType.Verticel)
				{
					keyDataToggle.gameObject.SetActive(true);
				}
				else
				{
					keyDataToggle.gameObject.SetActive(false);
				}
			}
			else
			{
				if(MonoSingleton<GraphContext>.Instance.CurrentCompareShowType == CompareShowType.Verticel)
				{
					keyDataToggle.gameObject.SetActive(true);
				}
				else
				{
					keyDataToggle.gameObject.SetActive(false);
				}
			}
		}
	}
}
