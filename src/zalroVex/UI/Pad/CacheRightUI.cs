/*
 * Holds the right panel's anchors and lazily loads four UI windows into them. Each getter asks
 * ApplicationUI to load its window under the matching anchor on first access, then caches the
 * result. Each setter replaces the cached instance; setting it to null makes the next get load the
 * window again.
 */
using UnityEngine;
using Client.Utils;
using zalroVex;

namespace zalroVex.UI.Pad
{
	public class CacheRightUI :MonoBehaviour
	{
		public RectTransform anchor_menu;
		/// <summary>
		/// 传感器
		/// </summary>
		public RectTransform anchor_sensor;
		/// <summary>
		/// 信息
		/// </summary>
		public RectTransform anchor_graph;
		/// <summary>
		/// 屏幕
		/// </summary>
		public RectTransform andchor_screen;


		public RectTransform andchor_train;

		private GraphController _graphUI;
		private SenserController _senserUI;
		private ScreenDataUI _screenUI;
		private TrainDataUI _trainUI;

		public GraphController graphUI 
		{ 
			get
			{
				if(_graphUI==null)
				{
					// The graph window is loaded under anchor_graph only while _graphUI is null.
					// Later gets return the cached instance and never load it again.
					_graphUI = Singleton<ApplicationUI>.Instance.LoadUI<GraphController>(WINDOWOBJECT_TYPE.IP_GRAPH,anchor_graph);
				}
				return _graphUI;
			}
			set
			{
				_graphUI = value;
			}
		}
		
		public SenserController senserUI 
		{ 
			get
			{
				if(_senserUI==null)
				{
					_senserUI = Singleton<ApplicationUI>.
						Instance.LoadUI<SenserController>(WINDOWOBJECT_TYPE.IP_SENSORSTATUSUI,anchor_sensor);
				}
				return _senserUI;
			}

			set
			{
				_senserUI = value;
			}
		}
		
		public ScreenDataUI screenUI 
		{
			get
			{
				if(_screenUI==null)
				{
					_screenUI = Singleton<ApplicationUI>.Instance.LoadUI<ScreenDataUI>(
						WINDOWOBJECT_TYPE.IP_SCREENDATAUI,andchor_screen);
				}
				return _screenUI;
			}

			set
			{
				_screenUI = value;
			}
		}
		

		public TrainDataUI trainUI 
		{ 
			get
			{
				if(_trainUI==null)
				{
					// The training window is loaded under andchor_train, the same anchor field
					// name that TrainUIAsset uses when it re-parents the training panel.
					_trainUI = Singleton<ApplicationUI>.Instance.
						LoadUI<TrainDataUI>(WINDOWOBJECT_TYPE.IP_TRAINDATAUI,andchor_train);
				}
				return _trainUI;
			}

			set
			{
				_trainUI = value;
			}
		}

		public CacheRightUI ()
		{
		}
	}
}
