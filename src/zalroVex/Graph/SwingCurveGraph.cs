namespace zalroVex.Graph {
    using System.Collections.Generic;
    using UnityEngine;
    using Vectrosity;

    //2D coordinate system
    public class SwingCurveGraph : SwingGraph {
        const string ARROW_SUFFIX = " arrow";
        const string X_AXIS_LINE_NAME = "x_axis";
        const string X_AXIS_LINE_MINCE_POINT_NAME = "x_axis_point";
        const string X_AXIS_LINE_MINCE_LINE_NAME = "x_axis_line";
        const string Y_AXIS_LINE_NAME = "y_axis";
        const string Y_AXIS_LINE_MINCE_POINT_NAME = "y_axis_point";
        const string Y_AXIS_LINE_MINCE_LINE_NAME = "y_axis_line";
        public Material XAxisLineMat;
        public Material YAxisLineMat;
        public Material curveLineMat;

        public Texture2D XAxisLineEndCapTexture;
        public Texture2D YAxisLineEndCapTexture;

        /// <summary>
        /// Texture size
        /// </summary>
        private Vector2 TextureSize;

        /// <summary>
        /// Axis line thickness
        /// </summary>
        public float AxisLineSize = 4f;
        /// <summary>
        /// Number of horizontal axis gridlines
        /// </summary>
        public int XAxisMinceCount = 5;
        /// <summary>
        /// Number of longitudinal axis gridlines
        /// </summary>
        public int YAxisMinceCount = 4;
        /// <summary>
        /// Thickness ratio of mesh line and axis line
        /// </summary>
        public float LineSizeRatio = 1f;

        /// <summary>
        /// Horizontal axis
        /// </summary>
        private VectorLine x_axisLine;
        /// <summary>
        /// Longitudinal axis
        /// </summary>
        private VectorLine y_axisLine;
        /// <summary>
        /// The grid line on the longitudinal axis is an array of lines
        /// </summary>
        private VectorLine[] y_axisMinceLineArray;
        /// <summary>
        /// The dot array on the longitudinal axis grid line
        /// </summary>
        private VectorLine[] y_axisMincePointArray;
        /// <summary>
        /// Horizontal axis grid line array
        /// </summary>
        private VectorLine[] x_axisMinceLineArray;
        /// <summary>
        /// Horizontal axis grid line point array
        /// </summary>
        private VectorLine[] x_axisMincePointArray;
        /// <summary>
        /// Location array of horizontal axis grid coordinates
        /// </summary>
        private Vector3[] x_axisMincePositions;
        /// <summary>
        /// Location array of vertical axis grid coordinates
        /// </summary>
        private Vector3[] y_axisMincePositions;

        #region Curve drawing
        //-------------------------------------------------Curve line drawing

        /// <summary>
        /// Curve line dictionary
        /// </summary>
        private Dictionary<HandleType, VectorLine> _curveLineDic = new Dictionary<HandleType, VectorLine>();
        /// <summary>
        /// Progress bar line
        /// </summary>
        private VectorLine _progressLine;

        /// <summary>
        /// Assistant line 1
        /// </summary>
        private VectorLine _p4Line;

        /// <summary>
        /// Assistant line 2
        /// </summary>
        private VectorLine _p7Line;

        public Vector3[] progressLinePoints;
	    #endregion
        
	    /// <summary>
	    /// This is static, so the end cap is registered once for all instances. The material and
	    /// texture come from whichever instance wakes first.
	    /// </summary>
	    static bool EndCapSetup = false;
        private void Awake()
        {
            // This writes to the shared material assets, so every graph using these materials
            // takes the skin colour.
            if (Client.Utils.ClientConfig.skinType == EnumSkinSetting.Normal)
            {
                XAxisLineMat.color = new Color(0.0f, 0.54901961f, 0.53725490f, 1.0f);
                YAxisLineMat.color = new Color(0.0f, 0.54901961f, 0.53725490f, 1.0f);
            }
            else
            {
                XAxisLineMat.color = new Color(0.58039216f, 0.56470588f, 0.56470588f, 1.0f);
                YAxisLineMat.color = new Color(0.58039216f, 0.56470588f, 0.56470588f, 1.0f);
            }
            SetupVectorsity();
            SetupEndCaps();
        }

        void Start () {
		
	    }
	
	    void Update () {
		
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

        /// <summary>
        /// Clear hides the graph before removing its lines. Destroy removes the lines without
        /// changing the state.
        /// </summary>
        public override void Clear()
        {
            SetState(GraphState.Hide);
            ClearAxisLine();
            ClearProgressLine();
            ClearCurveLine();
        }


        public override void Destroy()
        {
            ClearAxisLine();
            ClearProgressLine();
            ClearCurveLine();
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        public override void Initialize()
        {
            //Camera world coordinate allocation
            Vector3 vector = Cam.transform.position;
            float border = 1f;

            //The ratio of width to height of the texture map
            float ratio = TextureSize.x / TextureSize.y * border;   //In unity, the width and height are both 1, which is the height of the camera. If the width and height are not equal, this value is used to calculate the width.

            // The chart spans about 2 * ratio across and 2 * border high around the camera centre.
            // The origin is inset slightly from the left and bottom edges.
            origin = new Vector3(vector.x - (ratio - border * 0.03f), vector.y - border * 2 * 0.47f, vector.z);
            leftTopPoint = new Vector3(origin.x, origin.y + border * 2 * 0.93f, origin.z);
            rightBottomPoint = new Vector3(ratio * 2 * 0.95f + origin.x, origin.y, origin.z);

            // The axis ends stop short of leftTopPoint and rightBottomPoint, at 0.87 against 0.93
            // and 0.92 against 0.95. This leaves room for the arrow heads past the last tick.
            YAxisEndPoint = new Vector3(origin.x, origin.y + border * 2 * 0.87f, origin.z);
            XAxisEndPoint = new Vector3(ratio * 2 * 0.92f + origin.x, origin.y, origin.z);

            YAxisLenght = Vector3.Distance(YAxisEndPoint, origin);
            XAxisLenght = Vector3.Distance(XAxisEndPoint, origin);

            //Render texture instance creation
            ReleaseRenderTex();
            renderTex = new RenderTexture((int)TextureSize.x, (int)TextureSize.y, 1);
            // The render texture is sized from TextureSize. For example, 800 by 400 gives a ratio
            // of 2, so the X axis is about 3.8 units long.
            renderTex.antiAliasing = 8;

            //Set up the render texture for texture rendering machine
            Cam.targetTexture = renderTex;

            SetupAxisLine();

            // The progress line starts at the Y axis. progressLinePoints is the array the
            // VectorLine was given, and UpdateProgressLine edits it in place.
            progressLinePoints = new Vector3[] { origin, YAxisEndPoint };
            CreateProgressLine();
        }

        /// <summary>
        /// Set parameters before curve line drawing
        /// </summary>
        /// <param name="axisLineSize"></param>
        public override void SetParam(float axisLineSize, Vector2 size, MT_Data_Graph _graph)
        {
            graphData = _graph;
            TextureSize = size;
            AxisLineSize = axisLineSize;
            XAxisMinceCount = _graph.XtitleCount;
            YAxisMinceCount = _graph.YtitleCount;
        }

        /// <summary>
        /// The material setting of the arrow at the end of the coordinate axis
        /// </summary>
        private void SetupEndCaps()
        {
            if (EndCapSetup)
            {
                return;
            }
            EndCapSetup = true;

            VectorLine.SetEndCap(
                X_AXIS_LINE_NAME + ARROW_SUFFIX,
                EndCap.Front,
                XAxisLineMat,
                XAxisLineEndCapTexture
            );
        }

        void Setup()
        {
		
	    }

        /// <summary>
        /// Setting up the axis
        /// </summary>
	    void SetupAxisLine()
        {
            //Line to delete the axis
            ClearAxisLine();

            //Create a horizontal axis
            x_axisLine = GraphUtils.MakeAxisLine(X_AXIS_LINE_NAME, X_AXIS_LINE_NAME + ARROW_SUFFIX, origin, rightBottomPoint, XAxisLineMat, AxisLineSize, this.transform);
            // The Y axis uses the same end cap name as the X axis, so both share the one arrow
            // registered in SetupEndCaps.
            y_axisLine = GraphUtils.MakeAxisLine(Y_AXIS_LINE_NAME, X_AXIS_LINE_NAME + ARROW_SUFFIX, origin, leftTopPoint, YAxisLineMat, AxisLineSize, this.transform);

            //Build grid coordinates
            y_axisMincePointArray = MakeAxisMincePoint(true, Y_AXIS_LINE_MINCE_POINT_NAME, YAxisLineMat, origin, YAxisEndPoint, YAxisMinceCount, Vector3.right);
            x_axisMincePointArray = MakeAxisMincePoint(false, X_AXIS_LINE_MINCE_POINT_NAME, XAxisLineMat, origin, XAxisEndPoint, XAxisMinceCount, Vector3.up);
            // Only the horizontal grid lines, one per Y tick, are built. x_axisMinceLineArray is
            // left unset here.
            y_axisMinceLineArray = MakeAxisMinceLine(true, Y_AXIS_LINE_MINCE_LINE_NAME, YAxisLineMat, origin, YAxisEndPoint, YAxisMinceCount, XAxisLenght);
        }

        /// <summary>
        /// Clear the axis
        /// </summary>
        private void ClearAxisLine()
        {
            VectorLine.Destroy(ref x_axisLine);
            VectorLine.Destroy(ref y_axisLine);
            if (y_axisMinceLineArray != null)
            {
                // The array overloads of Destroy leave these fields pointing at destroyed lines.
                // SetupAxisLine reassigns them straight after.
                VectorLine.Destroy(y_axisMinceLineArray);
            }
            if (y_axisMincePointArray != null)
            {
                VectorLine.Destroy(y_axisMincePointArray);
            }
            if (x_axisMinceLineArray != null)
            {
                VectorLine.Destroy(x_axisMinceLineArray);
            }
            if (x_axisMincePointArray != null)
            {
                VectorLine.Destroy(x_axisMincePointArray);
            }
        }

        /// <summary>
        /// Draw curve
        /// </summary>
        /// <param name="points"></param>
        /// <param name="_color"></param>
        public void CreateCurve(HandleType _handType, Vector3[] points, Color _color)
        {
            VectorLine _tempLine;
            // A curve for a handle type that is already drawn is destroyed and replaced, so each
            // HandleType shows at most one curve.
            if (_curveLineDic.ContainsKey(_handType))
            {
                _tempLine = _curveLineDic[_handType];
                VectorLine.Destroy(ref _tempLine);
                // The alternate skin draws curves 1.2 wider than the axis lines.
                _tempLine = new VectorLine(string.Format("{0} line", _handType.ToString()), points, curveLineMat,
                Client.Utils.ClientConfig.skinType == EnumSkinSetting.Normal ? AxisLineSize : AxisLineSize + 1.2f, LineType.Continuous, Joins.Fill);
                // Depth order is grid 0, curves 4, helper lines 5, progress line 6, so the
                // progress marker is drawn on top.
                _tempLine.depth = 4;
                _tempLine.SetColor(_color);
                _tempLine.vectorObject.transform.parent = this.transform;
                _tempLine.Draw3D();
                _curveLineDic[_handType] = _tempLine;
            }
            else
            {
                _tempLine = new VectorLine(string.Format("{0} line", _handType.ToString()), points, curveLineMat,
                Client.Utils.ClientConfig.skinType == EnumSkinSetting.Normal ? AxisLineSize : AxisLineSize + 1.2f, LineType.Continuous, Joins.Fill);
                _tempLine.depth = 4;
                _tempLine.SetColor(_color);
                _tempLine.vectorObject.transform.parent = this.transform;
                _tempLine.Draw3D();
                _curveLineDic.Add(_handType, _tempLine);
            }
        }

        /// <summary>
        /// Create a progress bar line
        /// </summary>
        public void CreateProgressLine()
        {
            VectorLine.Destroy(ref _progressLine);

            _progressLine = new VectorLine("Progress Line", progressLinePoints, XAxisLineMat, AxisLineSize);
            _progressLine.depth = 6;
            _progressLine.SetColor(Color.white);
            _progressLine.vectorObject.transform.parent = this.transform;
            _progressLine.Draw3D();
        }
        /// <summary>
        /// Update progress bar line
        /// </summary>
        /// <param name="points"></param>
        public void UpdateProgressLine(Vector3[] points)
        {
            if (_progressLine != null)
            {
                // points needs at least two entries. Their values are copied into the array the
                // line already holds, and then it is redrawn.
                progressLinePoints[0] = points[0];
                progressLinePoints[1] = points[1];
                _progressLine.maxDrawIndex = 1;
                _progressLine.Draw3D();
            }
            else
            {
                // progressLinePoints must already exist, normally from Initialize, or this branch
                // throws.
                progressLinePoints[0] = points[0];
                progressLinePoints[1] = points[1];

                _progressLine = new VectorLine("Progress Line", progressLinePoints, XAxisLineMat, AxisLineSize);
                _progressLine.depth = 6;
                _progressLine.SetColor(Color.white);
                _progressLine.vectorObject.transform.parent = this.transform;
                _progressLine.Draw3D();
            }
        }

        /// <summary>
        /// Create an assistant line
        /// </summary>
        /// <param name="point"></param>
        public void CreateP4Line(Vector3[] point, Color _color)
        {
            VectorLine.Destroy(ref _p4Line);

            _p4Line = new VectorLine("p4 Line", point, curveLineMat, AxisLineSize);
            _p4Line.depth = 5;
            _p4Line.SetColor(_color);
            _p4Line.vectorObject.transform.parent = this.transform;
            _p4Line.Draw3D();
        }

        /// <summary>
        /// Create an assistant line
        /// </summary>
        /// <param name="point"></param>
        public void CreateP7Line(Vector3[] point, Color _color)
        {
            VectorLine.Destroy(ref _p7Line);

            _p7Line = new VectorLine("p7 Line", point, curveLineMat, AxisLineSize);
            _p7Line.depth = 5;
            _p7Line.SetColor(_color);
            _p7Line.vectorObject.transform.parent = this.transform;
            _p7Line.Draw3D();
        }

        /// <summary>
        /// Clear the progress bar lines and two auxiliary lines
        /// </summary>
        public void ClearProgressLine()
        {
            VectorLine.Destroy(ref _p4Line);
            VectorLine.Destroy(ref _p7Line);
            VectorLine.Destroy(ref _progressLine);
        }
        /// <summary>
        /// Clear curve
        /// </summary>
        public void ClearCurveLine() 
        {
            // Destroy with ref clears only the local copy. The dictionary still holds the
            // references until Clear.
            foreach (KeyValuePair<HandleType, VectorLine> keyValue in _curveLineDic) {
                VectorLine _tempLine = keyValue.Value;
                VectorLine.Destroy(ref _tempLine);
            }

            _curveLineDic.Clear();
        }

        /// <summary>
        /// Convert cartesian coordinates to screen coordinates
        /// </summary>
        /// <returns></returns>
        private Vector2[] GetScreenPoint(Vector3[] _lines)
        {
            if (_lines != null)
            {
                int length = _lines.Length;
                Vector2[] points = new Vector2[length];

                for (int i = 0; i < length; i++)
                {
                    points[i] = Cam.WorldToScreenPoint(_lines[i]);
                }
                return points;
            }
            return null;
        }

        /// <summary>
        /// Build point array on coordinate axis grid
        /// </summary>
        /// <param name="name"></param>
        /// <param name="material"></param>
        /// <param name="origin"></param>
        /// <param name="point"></param>
        /// <param name="count"></param>
        /// <param name="Direction"></param>
        /// <returns></returns>
        public VectorLine[] MakeAxisMincePoint(bool isYAxis, string name, Material material, Vector3 origin, Vector3 point, int count, Vector3 Direction)
        {
            VectorLine[] lineArray = new VectorLine[count];
            // count ticks are spaced evenly, with the first one step past the origin and the last
            // at the axis end. For example, a length of 4 with count 4 puts ticks at 1, 2, 3 and
            // 4. A count of zero divides by zero.
            Vector3 _step = (point - origin) / count;
            Vector3[] positions = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                Vector3 start = origin + _step * (i + 1);
                positions[i] = start;
                // Each tick is a short 0.05 stub drawn from the axis toward Direction.
                Vector3 end = start + Direction * 0.05f;
                VectorLine _tempLine = new VectorLine(name + i, new Vector3[] { end, start }, material, AxisLineSize, Vectrosity.LineType.Continuous);
                _tempLine.vectorObject.transform.parent = this.transform;
                _tempLine.Draw3D();
                lineArray[i] = _tempLine;
            }

            if (isYAxis)
            {
                y_axisMincePositions = positions;
            }
            else
            {
                x_axisMincePositions = positions;
            }

            return lineArray;
        }

        /// <summary>
        /// Create grid line
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="material"></param>
        /// <param name="origin"></param>
        /// <param name="point"></param>
        /// <param name="count"></param>
        public VectorLine[] MakeAxisMinceLine(bool isYAxis, string name, Material material, Vector3 origin, Vector3 point, int count, float lenght)
        {
            VectorLine[] lineArray = new VectorLine[count];
            Vector3 _step = (point - origin) / count;
            for (int i = 0; i < count; i++)
            {
                Vector3 start = origin + _step * (i + 1);
                Vector3 end = Vector3.zero;
                // Y ticks get horizontal grid lines of length lenght, and X ticks get vertical
                // ones.
                if (isYAxis)
                {
                    end = start + new Vector3(lenght, 0, 0);
                }
                else
                {
                    end = start + new Vector3(0, lenght, 0);
                }
                VectorLine _tempLine = new VectorLine(name + i, new Vector3[] { end, start }, material, AxisLineSize, Vectrosity.LineType.Continuous);
                _tempLine.vectorObject.transform.parent = this.transform;
                _tempLine.Draw3D();
                lineArray[i] = _tempLine;
            }
            return lineArray;
        }
    }
}
