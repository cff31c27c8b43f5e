/*
 * Draws swing values as 3D histogram bars inside an X, Y and Z axis frame, seen by an off-screen
 * camera. SetParam stores the size, line width, tick counts and table row. Initialize derives the
 * frame points from CameraCenterTrans, creates the render texture, and builds the axes, a
 * translucent ground plane and the grid through the HisogramCoordinate. UpdateGraph moves the
 * plane to the tick whose value is zero, then UpdateProgress creates one HisogramCube per handle
 * on first use and passes it the value at an index. Awake recolours the assigned axis materials by
 * skin before anything is drawn.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;
using Client.TableConversion;
using Client.Utils;
using Client.Skin;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVex.Graph
{
	public class SwingHistogramGraph : SwingGraph
	{	
		private const string ARROW_SUFFIX = " arrow";
		private const string X_AXIS_LINE_NAME = "x_histogram_axis";
		private const string X_AXIS_LINE_MINCE_POINT_NAME = "x_axis_point";
		private const string X_AXIS_LINE_MINCE_LINE_NAME = "x_axis_line";

		private const string Y_AXIS_LINE_NAME = "y_histogram_axis";
		private const string Y_AXIS_LINE_MINCE_POINT_NAME = "y_axis_point";
		private const string Y_AXIS_LINE_MINCE_LINE_NAME = "y_axis_line";

		private const string Z_AXIS_LINE_NAME = "z_histogram_axis";
		private const string Z_AXIS_LINE_MINCE_POINT_NAME = "z_axis_point";
		private const string Z_AXIS_LINE_MINCE_LINE_NAME = "z_axis_line";

		public Material XAxisLineMat;
		public Material YAxisLineMat;
		public Material ZAxisLineMat;
		public Material YAxisGroundMat;
		public Material YAxis0GroundMat;
		public Material curveLineMat;
		public Texture2D XAxisLineEndCapTexture;		
		public Texture2D YAxisLineEndCapTexture;
        public Transform CameraCenterTrans;	

		public float AxisLineSize = 4f;		
		public int XAxisMinceCount = 5;
		public int YAxisMinceCount = 4;
		public float LineSizeRatio = 1f;
        public HisogramCoordinate coordinate;
		
        
		/// <summary>
		/// Bars are created lazily in UpdateHistogramScale and reused on later updates. Clear and
		/// Destroy leave this dictionary untouched.
		/// </summary>
		private Dictionary<HandleType, HisogramCube> _histogramObjectDic = new Dictionary<HandleType, HisogramCube>();
        private Vector3 leftForwardPoint;
        private Vector2 TextureSize;
        /// <summary>
        /// UpdateGraph sets this flag. While it is false, UpdateProgress returns at once and no
        /// bars are built.
        /// </summary>
        private bool isGraphAuthorityShow;
		private VectorLine x_axisLine, y_axisLine, z_axisLine;
		private VectorLine[] y_axisMinceLineArray, y_axisMincePointArray;
        private ProceduralQuadrilateral _ground;
        private ProceduralQuadrilateral _0ground;
        private int zeroIndex;
        private VectorLine gridLine;
		public GameObject cloneCube;
		/// <summary>
		/// This running x offset is shared across bar creations. A bar at GraphCurve position 0
		/// resets it, and each later bar adds two grid cells, so even spacing depends on the
		/// first-listed handle's bar being created first.
		/// </summary>
		private float gridPixelsAdd;

        static bool EndCapSetup = false;
		
		
		void Awake()
		{			
            if(SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
            {
                // These colours are written onto the material objects themselves, so anything else
                // using the same materials changes with them.
                XAxisLineMat.color = new Color(0 / 255f, 140 / 255f, 137 / 255f, 255 / 255f);
                YAxisLineMat.color = new Color(0 / 255f, 140 / 255f, 137 / 255f, 255 / 255f);
                ZAxisLineMat.color = new Color(0 / 255f, 140 / 255f, 137 / 255f, 255 / 255f);
                YAxis0GroundMat.color = new Color(0 / 255f, 140 / 255f, 137 / 255f, 0.5f);
            }
            else
            {
                XAxisLineMat.color = new Color(148 / 255f, 144 / 255f, 144 / 255f, 255 / 255f);
                YAxisLineMat.color = new Color(148 / 255f, 144 / 255f, 144 / 255f, 255 / 255f);
                ZAxisLineMat.color = new Color(148 / 255f, 144 / 255f, 144 / 255f, 255 / 255f);
                YAxis0GroundMat.color = new Color(148 / 255f, 144 / 255f, 144 / 255f, 0.5f);
            }
			SetupVectorsity();
            
			SetupEndCaps();
		}
		
        void SetupEndCaps()
        {
            // The flag is static, so the X arrow end cap is registered once for all histogram
            // instances.
            if (EndCapSetup) return;
            EndCapSetup = true;

            VectorLine.SetEndCap(X_AXIS_LINE_NAME + ARROW_SUFFIX, EndCap.Front, XAxisLineMat, XAxisLineEndCapTexture);
        }

		void OnDestroy()
		{
			ReleaseRenderTex();
			renderTex = null;
			Destroy();			
		}
		public override void RefreashCamreaSettings()
		{
			SetupVectorsity();
		}
		public override void Clear ()
		{
			SetState (GraphState.Hide);	
			ClearAxisLine();
            // Clear hides the graph and removes the axes and the zero plane, but the bars stay.
            if(_0ground != null)
                Destroy(_0ground.gameObject);
		}
		public override void Destroy()
		{
			ClearAxisLine();
            if (_0ground != null)
                Destroy(_0ground.gameObject);
		}
		public override void Initialize ()
		{
            var init_cameraPositionReal = CameraCenterTrans.position;

            float cHeight = 1;
            // Here the width comes from the texture ratio. Example: TextureSize 600 by 300 gives
            // cWidth 2, origin.x = c.x - (2 - 0.03) = c.x - 1.97, and origin.y = c.y - 0.94.
            float cWidth = TextureSize.x / TextureSize.y * cHeight;

			origin = new Vector3(init_cameraPositionReal.x - (cWidth - cHeight * leftPivot), init_cameraPositionReal.y - cHeight * 2 * 0.47f, init_cameraPositionReal.z);
			leftTopPoint = new Vector3(origin.x, origin.y + cHeight * 2 * (leftTopPivot - bottomPivot), origin.z);
            rightBottomPoint = new Vector3(cWidth * 2 * (rightBottomPivot - leftPivot) + origin.x, origin.y, origin.z);
            // The Z depth is half the X frame length; for example, an X length of 3.8 gives a
            // depth of 1.9.
            leftForwardPoint = new Vector3(origin.x, origin.y, origin.z + cWidth * 2 * (rightBottomPivot - leftPivot) / 2);

			YAxisEndPoint = new Vector3(origin.x, origin.y + cHeight * 2 * (leftTopEndPivot - bottomPivot), origin.z);
            XAxisEndPoint = new Vector3(cWidth * 2 * (rightBottomEndPivot - leftPivot) + origin.x, origin.y, origin.z);

			YAxisLenght = Vector3.Distance(YAxisEndPoint, origin);
			XAxisLenght = Vector3.Distance(XAxisEndPoint, origin);
			
            ReleaseRenderTex();
            // Unlike the curve graph, the texture uses TextureSize as given, without enlarging it.
            renderTex = new RenderTexture((int)TextureSize.x, (int)TextureSize.y, 1);
            renderTex.antiAliasing = 8;
            Cam.targetTexture = renderTex;
			
			// SetupAxisLine divides by graphData.YtitleCount, so SetParam must run before
			// Initialize.
			SetupAxisLine();
		}
		
		public override void SetParam (float axisLineSize,Vector2 size,MT_Data_Graph _graph)
		{
			TextureSize = size;
			AxisLineSize = axisLineSize;
			XAxisMinceCount = _graph.XtitleCount;
			YAxisMinceCount = _graph.YtitleCount;
			graphData = _graph;
		}
		public override void UpdateProgress (int progress)
		{
			if(!isGraphAuthorityShow) return;
			foreach(var item in graphCalcData.YValuesDic)
			{			
				float[] values = item.Value;
				// A handle whose array is null or shorter than progress is not updated at that
				// index.
				if(values != null && progress < values.Length)
					UpdateHistogramScale(item.Key,progress);
			}
		}
        public override void UpdateGraph(SwingClubData data)
        {
            // The plane rises by zeroIndex tick steps. Example: a range of -20 to 20 with 4 titles
            // gives a step of 10 and ticks at -20, -10, 0 and 10, so the index is 2 and the plane
            // rises two steps.
            zeroIndex = GetYvalue0Index();
            Vector3 offset = (YAxisEndPoint - origin) / graphData.YtitleCount * zeroIndex;
            // The old plane is removed before the authority check, so a hidden graph is left with
            // no plane.
            if (_0ground != null)
                Destroy(_0ground.gameObject);
            isGraphAuthorityShow = GraphCommon.isGraphAuthorityShow(graphData);
            if(!isGraphAuthorityShow) return;            
            // The four corners run front-left, origin, right, then back-right, which makes a floor
            // rectangle in the x-z plane.
            _0ground = GraphUtils.MakeYAxisPlane("YAxis0_Ground", transform, 
                                                 new Vector3[4]{ leftForwardPoint + offset, origin + offset, rightBottomPoint + offset, new Vector3(rightBottomPoint.x, rightBottomPoint.y, leftForwardPoint.z) + offset  },
                                                 YAxis0GroundMat);
            
            // Shows the first sample straight away, creating any bars that are missing.
            UpdateProgress(0);
        }
        void SetupAxisLine()
        {
            ClearAxisLine();
            coordinate.init(this.origin);
            coordinate.SetAxisLineWidth(HisogramAxisType.X, origin, rightBottomPoint);
            coordinate.SetAxisLineWidth(HisogramAxisType.Y, origin, leftTopPoint);
            coordinate.SetAxisLineWidth(HisogramAxisType.Z, origin, leftForwardPoint);

            //y axis point
            coordinate.CreateAxisMincePoint(HisogramAxisType.Y, origin, YAxisEndPoint, YAxisMinceCount);

            // Until data arrives, the plane sits one tick above the origin; UpdateGraph rebuilds
            // it at the zero tick.
            Vector3 offset = (YAxisEndPoint - origin) / graphData.YtitleCount * 1;           
            if (_0ground != null)
                Destroy(_0ground.gameObject);
            _0ground = GraphUtils.MakeYAxisPlane("YAxis0_Ground", transform,
                                                 new Vector3[4] { leftForwardPoint + offset, origin + offset, rightBottomPoint + offset, new Vector3(rightBottomPoint.x, rightBottomPoint.y, leftForwardPoint.z) + offset },
                                                 YAxis0GroundMat);

            MakeGrid();

        }
		void ClearAxisLine()
		{
			VectorLine.Destroy(ref x_axisLine);
			VectorLine.Destroy(ref y_axisLine);
			VectorLine.Destroy(ref z_axisLine);           
            VectorLine.Destroy(ref gridLine);
			if(y_axisMincePointArray != null)
				VectorLine.Destroy(y_axisMincePointArray);
		}
        private void MakeGrid()
        {
            coordinate.MakeGridLine(origin, XAxisEndPoint);            
        }        
		
		public void UpdateHistogramScale(HandleType _handType,int index)
		{
			if(_histogramObjectDic.ContainsKey(_handType))
			{
				HisogramCube _target = _histogramObjectDic[_handType];
				float value = graphCalcData.YValuesDic[_handType][index];			
				_target.UpdateProgress(value);
			}
			else
			{
				GameObject bar = ResourceManager.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_HISOGRAMCUBE);
				if(bar != null)
				{
					HisogramCube _target = bar.GetComponent<HisogramCube>();
					Common.AddChild(transform, bar.transform);
					int i = 0;
					// Finds the handle's position in GraphCurve. A handle that is not listed keeps
					// position 0, which resets the spacing.
					for (int j = 0; j < graphData.GraphCurve.Count; j++) {
						if((int)(_handType) == graphData.GraphCurve[j])
						{
							i = j;
							break;
						}
					}
					int cubeColorIndex = 0;
					int Curve_ID = graphCalcData.GraphCurveDic[_handType];
					MT_Data_GraphCurve curve = TableManager.Instance.TableGraphCurve.GetElement(Curve_ID);
					if(curve != null)
					{	
						cubeColorIndex = curve.Color;
					}
					
					// The X span is split into nine cells. Example: a span of 3.6 gives cells of
					// 0.4, so the first bar sits 0.6 to the right of the origin and each later bar
					// sits 0.8 further along. Every bar sits 0.6 deep in z.
					switch(i)
					{
					case 0:
						gridPixelsAdd = (XAxisEndPoint.x - origin.x) / 9f * 1.5f;
						break;
					default:
						gridPixelsAdd = gridPixelsAdd + ((XAxisEndPoint.x - origin.x) / 9f * 2f);
						break;
					}

					float cubeWidth = i == 0 ? ((XAxisEndPoint.x - origin.x) / 9f / 2f) * 3f : (XAxisEndPoint.x - origin.x) / 9f * 2f;
					Vector3 offset = new Vector3(origin.x + gridPixelsAdd, origin.y, origin.z+ (XAxisEndPoint.x - origin.x) / 9f * 1.5f);
					// Each tick step is one unit of bar height handed to the cube.
					float height = (YAxisEndPoint.y - origin.y) / graphData.YtitleCount;
					
					Vector3 realPos = offset;
					
					bar.transform.position = realPos;
					
					
					_target.init(cubeColorIndex, height, Vector3.zero, (XAxisEndPoint.x - origin.x) / 9f, graphCalcData.MinYValue, graphCalcData.MaxYValue, graphData.YtitleCount);
					_histogramObjectDic.Add(_handType, _target);
				}
			}
		}
        /// <summary>
        /// Returns the tick whose value equals zero exactly, using float equality. A range where no
        /// tick lands on zero returns 0, the bottom tick. If the minimum equals the maximum and
        /// both are zero, the last tick wins.
        /// </summary>
        public int GetYvalue0Index()
        {
            float v1 = graphCalcData.MaxYValue;
            float v2 = graphCalcData.MinYValue;

            float normalMinivalue = (v1 - v2) / graphData.YtitleCount;
            int output = 0;
            for (int i = 0; i < graphData.YtitleCount; ++i)
            {
                float n = v2 + normalMinivalue * i;
                if (n == 0)
                    output = i;
            }
            
            return output;
        }
	}	
}
