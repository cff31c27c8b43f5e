/*
 * Shows one of two graph widgets. n = 1 selects the image curve graph and n = 2 the histogram
 * graph; the other widget is hidden. The chosen widget is rebuilt from a graph table entry and
 * then fed swing data. Start hides the whole object when it first starts.
 */
using zalroVex.Data;
using zalroVex.UI.Pad;
using UnityEngine;

namespace PritaTix.client
{
	public class PDFGraph : MonoBehaviour
	{
		public ScrollCurveImageGraphItem _item1;

		public ScrollCurveGraphItem _item2;

		private void Start()
		{
			base.gameObject.SetActive(value: false);
		}

		/// <summary>
		/// Any n other than 1 or 2 hides both widgets and rebuilds nothing. Graph IDs 1 and 12 are
		/// fixed table keys.
		/// </summary>
		public void RefreshGraph(int n, SwingClubData swingClubData, int index = 0)
		{
			_item2.gameObject.SetActive(n == 2);
			_item1.gameObject.SetActive(n == 1);
			if (n == 1)
			{
				RefreshGraphImage(_item1, swingClubData, 1, GraphGridType.SimpleFull, zalroVex.GraphType.Curve, index);
			}
			else if (n == 2)
			{
				RefreshGraph(_item2, swingClubData, 12, GraphGridType.CompareVec, zalroVex.GraphType.Histogram, index);
			}
		}

		/// <summary>
		/// The steps run in a set order: clear the old graph, initialise the UI from the table
		/// element, build the widget, refresh the camera, then draw. Null data leaves the graph
		/// rebuilt but empty.
		/// </summary>
		public void RefreshGraph(ScrollCurveGraphItem _item, SwingClubData swingClubData, int graphID, GraphGridType type, zalroVex.GraphType graphType, int index)
		{
			_item.Destroy();
			MT_Data_Graph element = Client.TableConversion.TableManager.Instance.TableGraph.GetElement(graphID);
			_item.initUI(0, element, type, graphType);
			_item.initGraphWidget();
			_item.RefreashCamreaSettings();
			if (swingClubData != null)
			{
				_item.UpdateGraph(swingClubData, index);
			}
		}

		/// <summary>
		/// Same sequence as the histogram version, except UpdateGraph takes no index here, so index
		/// is not used.
		/// </summary>
		public void RefreshGraphImage(ScrollCurveImageGraphItem _item, SwingClubData swingClubData, int graphID, GraphGridType type, zalroVex.GraphType graphType, int index)
		{
			_item.Destroy();
			MT_Data_Graph element = Client.TableConversion.TableManager.Instance.TableGraph.GetElement(graphID);
			_item.initUI(0, element, type, graphType);
			_item.initGraphWidget();
			_item.RefreashCamreaSettings();
			if (swingClubData != null)
			{
				_item.UpdateGraph(swingClubData);
			}
		}
	}
}
