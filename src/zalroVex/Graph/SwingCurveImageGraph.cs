/*
 * Draws swing data as Vectrosity curves seen by an off-screen camera into a render texture, and
 * can copy that texture into a Texture2D. The caller first runs SetParam, which stores the table
 * row, sizes and line widths. Initialize then derives the graph corners, axis ends and lengths
 * from the camera position and aspect, and creates the render texture. UpdateGraph builds new calc
 * data from a swing, and CreateCurveTextrue maps each handle's values onto the axis spans and
 * draws one line per handle. Curve lines are kept by HandleType, so redrawing a handle replaces
 * its old line.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;
using Client.TableConversion;
using Client.Utils;
using Client.Skin;
using zalroVex.Data;

namespace zalroVex.Graph
{
	public class SwingCurveImageGraph : SwingGraph
	{	
		private const string ARROW_SUFFIX = " arrow";
		private const string X_AXIS_LINE_NAME = "x_axis";
		private const string X_AXIS_LINE_MINCE_POINT_NAME = "x_axis_point";
		private const string X_AXIS_LINE_MINCE_LINE_NAME = "x_axis_line";
		private const string Y_AXIS_LINE_NAME = "y_axis";
		private const string Y_AXIS_LINE_MINCE_POINT_NAME = "y_axis_point";
		private const string Y_AXIS_LINE_MINCE_LINE_NAME = "y_axis_line";
		public Material XAxisLineMat;
		public Material YAxisLineMat;
		public Material AxisLineEndMat;
        public Material curveLineMat;
        public Texture2D XAxisLineEndCapTexture;		
		public Texture2D YAxisLineEndCapTexture;		
		public float AxisLineSize = 4f;		
		public int XAxisMinceCount = 5;
		public int YAxisMinceCount = 4;
		public float LineSizeRatio = 1f;
		
		
		/// <summary>
		/// Holds one live curve line per handle. CreateCurve replaces an existing entry, and
		/// ClearCurveLine destroys every entry and empties the dictionary.
		/// </summary>
		private Dictionary<HandleType,VectorLine> _curveLineDic = new Dictionary<HandleType, VectorLine >();
		private float renderTexWidht, renderTexHeight;
		private float _pixelWidth;
		private float _pixelHeight;
		private Vector2 TextureSize;
		private float CuvreLineSize;
		private VectorLine x_axisLine, y_axisLine;
		private VectorLine[] y_axisMinceLineArray, y_axisMincePointArray, x_axisMinceLineArray, x_axisMincePointArray;
		private Vector3[]  x_axisMincePositions,y_axisMincePositions;		
        
        /// <summary>
        /// This flag is static, so the named end cap is registered once for all instances. Later
        /// instances reuse the registration made by the first one.
        /// </summary>
        static bool EndCapSetup = false;
		
		
		void Awake()
		{
			// The Vectrosity camera and layer are set before any line in this object is created.
			SetupVectorsity();
			SetupEndCaps();
		}
		
		void Start()
		{
			
		}
		
		public override void UpdateGraph(SwingClubData data)
		{
			// A new GraphCalcData is made on every update. Because of this, a cut made by
			// CreateRangeCurveTextrue does not carry over to the next swing.
			_graphCalcData = new GraphCalcData(graphData);
            _graphCalcData.UpdateGraph(data);
             
		}		

		
		
		/// <summary>
		/// The render texture is released before the lines are cleared. The texture field is only
		/// set to null here.
		/// </summary>
		void OnDestroy()
		{
			ReleaseRenderTex();
			renderTex = null;
			texture = null;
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
			ClearCurveLine();
		}
		public override void Destroy()
		{
			ClearAxisLine();
			ClearCurveLine();
		}
		public override void Initialize ()
		{
            // The camera view is treated as 1 unit tall from its centre, with a half-width of
            // Cam.aspect; the graph height follows the texture ratio. Example: aspect 2 and
            // TextureSize 550 by 275 give graphWidth 2 and graphHeight 1. Then origin.x = cam.x -
            // 2 + 4 * 0.03 = cam.x - 1.88, and origin.y = cam.y - 1 + 0.06 = cam.y - 0.94.
            var init_cameraPositionReal = Cam.transform.position;
			
			float cHeight = 1;
			float cWidth = Cam.aspect * cHeight;
			float graphWidth = cWidth;
			float graphHeight = graphWidth / (TextureSize.x / TextureSize.y);
            
			origin = new Vector3(init_cameraPositionReal.x - graphWidth + graphWidth * 2 * leftPivot, init_cameraPositionReal.y - cHeight + graphHeight * 2 * bottomPivot, init_cameraPositionReal.z);
			leftTopPoint = new Vector3(origin.x, origin.y + graphHeight * 2 * (leftTopPivot - bottomPivot), origin.z);
			rightBottomPoint = new Vector3(origin.x + graphWidth * 2 * (rightBottomPivot - leftPivot), origin.y, origin.z);

			// The axis end points use pivots 0.9 and 0.95, inside the corner pivots 0.96 and 0.98.
			// Ticks and curve ranges therefore stop short of where the axis lines end.
			YAxisEndPoint = new Vector3(origin.x, origin.y + graphHeight * 2 * (leftTopEndPivot - bottomPivot), origin.z);
			XAxisEndPoint = new Vector3(origin.x + graphWidth * 2 * (rightBottomEndPivot - leftPivot), origin.y, origin.z);

			YAxisLenght = Vector3.Distance(YAxisEndPoint, origin);
			XAxisLenght = Vector3.Distance(XAxisEndPoint, origin);
			
			renderTexWidht = TextureSize.x;	
			// The texture height follows the camera aspect rather than TextureSize.y, so the
			// texture covers the whole view; for example, 550 wide at aspect 2 gives 275.
			// _pixelHeight keeps TextureSize.y for the capture.
			renderTexHeight = TextureSize.x / Cam.aspect;		
			
			_pixelWidth = renderTexWidht;
			_pixelHeight = TextureSize.y;

            // Replaces renderTex on every call; the previous texture is released first.
            ReleaseRenderTex();
            renderTex = new RenderTexture((int)renderTexWidht, (int)renderTexHeight, 1);
            renderTex.antiAliasing = 8;
            Cam.targetTexture = renderTex;
			
		}	
		
		public Texture2D ScreenShot()
		{
		
			// Both sizes are set in Initialize, so Initialize must run before ScreenShot.
			Texture2D shot = new Texture2D((int)_pixelWidth, (int)_pixelHeight, TextureFormat.ARGB32, false);
			
			Cam.targetTexture = renderTex;
			// Rendering here captures the current lines, even when the camera is disabled.
			Cam.Render();
			RenderTexture.active = renderTex;
			// Reads the band _pixelHeight tall at the bottom of the render texture, where the
			// graph is drawn, then writes it at the bottom-left of the shot.
			shot.ReadPixels(new Rect(0, 0, _pixelWidth, _pixelHeight), 0, 0);
            // Apply uploads the read pixels. The returned texture belongs to the caller.
            shot.Apply();

			return shot;
		}
		
		public override void SetParam (float cuvreLineSize,Vector2 size,MT_Data_Graph _graph)
		{
			graphData = _graph;
			// The texture is made 10% larger than requested; for example, 500 by 300 becomes 550
			// by 330.
			TextureSize = new Vector2(size.x * 1.1f, size.y * 1.1f);
			CuvreLineSize = cuvreLineSize;
			// Axis lines are drawn one unit thinner than curves, so a curve size of 3 gives an
			// axis size of 2.
			AxisLineSize = cuvreLineSize - 1f;
			XAxisMinceCount = _graph.XtitleCount;
			YAxisMinceCount = _graph.YtitleCount;
		}
        void SetupEndCaps()
        {
            if (EndCapSetup) return;
            EndCapSetup = true;

            // This is the only end cap this class registers. Both axis lines in SetupAxisLine
            // refer to it by name.
            VectorLine.SetEndCap(X_AXIS_LINE_NAME + ARROW_SUFFIX, EndCap.Front, AxisLineEndMat, XAxisLineEndCapTexture);
        }
		void Setup()
		{
		}
		public void CreateCoordinate()
		{			
			SetupAxisLine();
		}
		void SetupAxisLine()
		{
			// Old axes are destroyed first, so calling this again does not stack duplicate lines.
			ClearAxisLine();

			x_axisLine = GraphUtils.MakeAxisLine(
				X_AXIS_LINE_NAME,
                X_AXIS_LINE_NAME+ARROW_SUFFIX,
				origin + new Vector3(0, 0, 1),
			 	rightBottomPoint+ new Vector3(0, 0, 1),
				XAxisLineMat,
				AxisLineSize,
				transform
			);
            			
			y_axisLine = GraphUtils.MakeAxisLine(
				Y_AXIS_LINE_NAME,
				X_AXIS_LINE_NAME+ARROW_SUFFIX,
				origin + new Vector3(0, 0, 1),
			 	leftTopPoint + new Vector3(0, 0, 1),
				YAxisLineMat,
				AxisLineSize,
				transform
			);
            

			// The Y ticks are short strokes 0.05 long pointing along +x. The X ticks below point
			// up.
			y_axisMincePointArray = MakeAxisMincePoint(
				true,
                Y_AXIS_LINE_MINCE_POINT_NAME,
                YAxisLineMat,
				origin + new Vector3(0, 0, 1),
			 	YAxisEndPoint + new Vector3(0, 0, 1),
				YAxisMinceCount,
				Vector3.right
			);		

			x_axisMincePointArray = MakeAxisMincePoint(
				false,
                X_AXIS_LINE_MINCE_POINT_NAME,
                XAxisLineMat,
				origin,
			 	XAxisEndPoint,
				XAxisMinceCount,
				Vector3.up
			);
            
            			
			// Grid lines are made only from the Y ticks, each spanning XAxisLenght to the right.
			// x_axisMinceLineArray is never filled here, so ClearAxisLine skips it.
			y_axisMinceLineArray = MakeAxisMinceLine(
				true,
                Y_AXIS_LINE_MINCE_LINE_NAME,
                YAxisLineMat,
				origin + new Vector3(0, 0, 1),
			 	YAxisEndPoint + new Vector3(0, 0, 1),
				YAxisMinceCount,
				XAxisLenght
			);
          

		}
		void ClearAxisLine()
		{
			VectorLine.Destroy(ref x_axisLine);
			VectorLine.Destroy(ref y_axisLine);
			// The array fields stay null until SetupAxisLine first runs, which is why they are
			// checked before they are destroyed.
			if(y_axisMinceLineArray != null)
				VectorLine.Destroy(y_axisMinceLineArray);		

			if(y_axisMincePointArray != null)
				VectorLine.Destroy(y_axisMincePointArray);

			if(x_axisMinceLineArray != null)
				VectorLine.Destroy(x_axisMinceLineArray);		

			if(x_axisMincePointArray != null)
				VectorLine.Destroy(x_axisMincePointArray);
		}
		public void CreateCurveTextrue()
		{
			// The axes are cleared as well. After this only curves are drawn, unless
			// CreateCoordinate runs again.
			ClearAxisLine();
			ClearCurveLine();
            
			int i = 0;
			foreach(var keyvalue in graphCalcData.YRangeValuesDic)
			{
				HandleType _handType = keyvalue.Key;
				float[] values = keyvalue.Value;
				int length = graphCalcData.XRangeValue.Length;
				Vector3[] curvePointArray = new Vector3[length];
				
				for (int k = 0; k < length; k++) 
				{					 
					// Each sample maps linearly from its data range onto the axis span. Example: X
					// values 0 to 100 and an axis from -1.88 to 1.88 (span 3.76) put a sample at
					// 25 at -1.88 + 0.25 * 3.76 = -0.94. Equal first and last X values, or an
					// equal Y minimum and maximum, make a division by zero and give points that
					// are not finite.
					float x_diff = (float)(XAxisEndPoint.x - origin.x);
					float x_diff_0 = (float)(graphCalcData.XRangeValue[length-1] - graphCalcData.XRangeValue[0]);
					float x = origin.x + (((float)(graphCalcData.XRangeValue[k] - graphCalcData.XRangeValue[0])) / (x_diff_0) * x_diff);
                    
					float y_diff = (float)(YAxisEndPoint.y - origin.y);
					float y_diff_0 = (float)(graphCalcData.MaxYRangeValue - graphCalcData.MinYRangeValue);
					float y = origin.y + (((float)(values[k] - graphCalcData.MinYRangeValue)) / (y_diff_0) * y_diff);
                    
					curvePointArray [k] = new Vector3(x,y,0);
				}
                
				int curveIndex = graphCalcData.GraphCurveDic[_handType];
				MT_Data_GraphCurve curve = TableManager.Instance.TableGraphCurve.GetElement(curveIndex);
                // Orange is the fallback colour, used when the table has no row for this curve
                // index.
                Color color = new Color(255/255f,142/255f, 59/255f,255/255f);

				if(curve != null)
				{					
					color = GraphUtils.GetCurveColor(curve.Color);
				}
				CreateCurve(_handType, curvePointArray, color);

				i++;
			}	
            
		}
		
		public void CreateRangeCurveTextrue(float arg1, float arg2)
		{
			// Both arguments go to CutOutData on the current calc data, and then every curve is
			// redrawn.
			_graphCalcData.CutOutData(arg1, arg2);
			CreateCurveTextrue();
		}        
       
		/// <summary>
		/// Both branches build the line the same way; the old line for the handle is destroyed
		/// first if there is one. Skins other than Normal draw curves 1.2 thicker, so 3 becomes
		/// 4.2. Each line is parented to this transform at depth 4.
		/// </summary>
		public void CreateCurve(HandleType _handType, Vector3[] points, Color _color)
		{
			VectorLine line;
			if(_curveLineDic.ContainsKey(_handType))
			{
				line = _curveLineDic[_handType];
				VectorLine.Destroy(ref line);
				
				line = new VectorLine(string.Format("{0} line", _handType.ToString()), points, curveLineMat, ClientConfig.skinType == EnumSkinSetting.Normal? CuvreLineSize : CuvreLineSize + 1.2f, LineType.Continuous, Joins.Fill);
				line.depth = 4;
				line.SetColor(_color);
				line.vectorObject.transform.parent = transform;
				
				line.Draw3D();
				_curveLineDic[_handType] = line;
			}
			else
			{
				line = new VectorLine(string.Format("{0} line", _handType.ToString()), points, curveLineMat, ClientConfig.skinType == EnumSkinSetting.Normal? CuvreLineSize : CuvreLineSize + 1.2f, LineType.Continuous, Joins.Fill);
				line.depth = 4;
				line.SetColor(_color);
				line.vectorObject.transform.parent = transform;
				
				line.Draw3D();
				_curveLineDic.Add(_handType, line);
			}
		}
		public void ClearCurveLine()
		{
			foreach(var pair in _curveLineDic)
			{
				VectorLine line = pair.Value;
				// The line is destroyed through a local copy, so the dictionary itself is not
				// changed while it is being enumerated.
				VectorLine.Destroy(ref line);
			}
			_curveLineDic.Clear();
		} 
		
		
		/// <summary>
		/// Projects world points through Cam to screen points and drops z. Null input returns null.
		/// </summary>
		Vector2[] GetScreenPoint(Vector3[] _lines)
		{
			if(_lines != null)
			{
				int length = _lines.Length;
				Vector2[] point_value = new Vector2[length];
				
				for (int k = 0; k < length; k++) 
				{
					point_value [k] = Cam.WorldToScreenPoint (_lines [k]);
				}
				return point_value;
			}
			return null;
		}
		
		
		
		
		
		/// <summary>
		/// Splits origin to point into count equal steps and places a tick at the end of each step,
		/// leaving the origin bare. Example: count 4 over 0.9 puts ticks at 0.225, 0.45, 0.675 and
		/// 0.9. isYAxis selects which positions field stores them. With a count of 0 the loop never
		/// runs, and an empty array comes back.
		/// </summary>
		public VectorLine[] MakeAxisMincePoint(bool isYAxis, string name, Material material, Vector3 origin, Vector3 point, int count,Vector3 Direction)
		{
			VectorLine[] _output = new VectorLine[count];
			Vector3 div = (point - origin) / count;
			Vector3[] _mincePosition = new Vector3[count];
			
			for (int i = 0; i < count; i++) 
			{
				Vector3 per = origin + (div * (i + 1));
				
				_mincePosition[i] = per;
				
				Vector3 p0 = per + Direction * 0.05f;
				VectorLine _obj = new VectorLine(name+ i, new Vector3[] {p0, per}, material, AxisLineSize, LineType.Continuous);
				_obj.vectorObject.transform.parent = transform;
				_obj.Draw3D();
				
				_output[i] = _obj;
			}
			if(isYAxis)
				y_axisMincePositions = _mincePosition;
			else
				x_axisMincePositions = _mincePosition;
			
			return _output;
		}
		
		/// <summary>
		/// Uses the same spacing as the tick points, without storing the positions. Each line runs
		/// lenght units along +x for the Y axis, or along +y otherwise.
		/// </summary>
		public VectorLine[] MakeAxisMinceLine(bool isYAxis, string name, Material material, Vector3 origin, Vector3 point, int count,float lenght)
		{
			VectorLine[] _output = new VectorLine[count];
			Vector3 div = (point - origin) / count;
			
			for (int i = 0; i < count; i++) 
			{
				Vector3 per = origin + (div * (i + 1));			
				Vector3 p0 = Vector3.zero;
				
				if(isYAxis)
					p0 = per + new Vector3(lenght, 0, 0);
				else
					p0 = per + new Vector3(0, lenght, 0);
				
				VectorLine _obj = new VectorLine(name+ i, new Vector3[] {p0, per}, material, AxisLineSize, LineType.Continuous);
				_obj.vectorObject.transform.parent = transform;
				_obj.Draw3D();
				
				_output[i] = _obj;
			}
			return _output;
		}
		
	}
}
