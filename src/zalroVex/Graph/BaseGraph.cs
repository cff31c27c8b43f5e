/*
 * Holds the shared base for swing graph components and the numbers they draw from. BaseGraph is a
 * Unity component carrying a pool number, a display state and a GraphCalcData, with empty virtual
 * hooks for subclasses to fill. GraphCalcData.UpdateGraph reads one SwingClubData, trims every
 * configured curve to the index range chosen by GraphUtils and derives shared y-axis bounds.
 * CutOutData can later narrow that range by two fractions. While IsCutOut is true the range
 * properties return the narrowed copies, and the next UpdateGraph or Rest call switches them back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zalroVex.Data;
using zalroVex.UI.Pad;
using Client.TableConversion;
using Client.Utils;

//基础Graph类
namespace zalroVex.Graph
{
    /// <summary>
    /// Base component for one graph; every virtual method here is empty, so any drawing or updating
    /// comes only from subclass overrides.
    /// </summary>
    public class BaseGraph : MonoBehaviour
    {
        /// <summary>
        /// Key handed out by GraphManager; it also keys the manager's graph dictionary and sets the
        /// graph's x position, so changing it after registration means RemoveGraph no longer finds
        /// the entry.
        /// </summary>
        protected int number;
        
        public GraphCalcData _graphCalcData;
        public MT_Data_Graph graphData;


        /// <summary>
        /// Changes only through SetState; GraphManager.GetUsingGraphByKey returns a graph only
        /// while this is Hide or Show.
        /// </summary>
        protected GraphState _state;

        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        public GraphState State
        {
            get { return _state; }
        }

        public void SetState(GraphState _fstate)
        {
            _state = _fstate;
        }

        public GraphCalcData graphCalcData
        {
            set { _graphCalcData = value; }
            get { return _graphCalcData; }
        } 
        
        /// <summary>
        /// Hook for subclasses to take axis line width, drawing size and the graph table row; empty
        /// here.
        /// </summary>
        virtual public void SetParam(float axisLineSize,Vector2 size,MT_Data_Graph _graph)
        {
         
        }

        virtual public void  Initialize()
        {

        }
        virtual public void UpdateGraph(SwingClubData data)
        {

        }
        virtual public void UpdateProgress(int index)
        {
            
        }
        virtual public void Clear()
        {

        }
        virtual public void Destroy()
        {

        }


        virtual public void RefreashCamreaSettings()
        {

        }

    }

    /// <summary>
    /// Derives the arrays a graph draws from. Full-length data (XValue, YValuesDic) is kept beside
    /// the trimmed range copies, so CutOutData can re-slice by absolute hit index without reloading
    /// the swing.
    /// </summary>
    public class GraphCalcData
    {
        string _swingid;
        public MT_Data_Graph graphData;

        /// <summary>
        /// Two absolute hit indices, start and end, both inclusive as set by UpdateGraph;
        /// CutOutData offsets its own range from curveRange[0].
        /// </summary>
        protected int[] curveRange;             //graph绘制的范围
        /// <summary>
        /// Number of samples in curveRange, end - start + 1; CutOutData scales its fractions by
        /// this.
        /// </summary>
        protected int                curveRangeCount;
        protected float[]        xValue;                //xAxis表示的数据
        protected float[]        xRangeValue;          
        protected float minyValue;
        protected float maxyValue;
        protected int _dataCount = 0;
        private float minyRangeValue;
        private float maxyRangeValue;
        /// <summary>
        /// Full, untrimmed counter arrays per curve Type; CutOutData slices from these.
        /// </summary>
        protected Dictionary<HandleType, float[]> yValuesDic = new Dictionary<HandleType, float[]>();                 //yAxis表示的数据
        protected Dictionary<HandleType, float[]> yRangeValuesDic = new Dictionary<HandleType, float[]>();
        /// <summary>
        /// Two-element {min, max} of each curve's trimmed values.
        /// </summary>
        protected Dictionary<HandleType, float[]> curveLimitValuesDic = new Dictionary<HandleType, float[]>();
        /// <summary>
        /// Maps each kept curve's Type to its id in the graph table; curves filtered out in
        /// UpdateGraph are absent from all four dictionaries.
        /// </summary>
        protected Dictionary<HandleType, int> graphCurveDic = new Dictionary<HandleType, int>();

        public GraphCalcData(MT_Data_Graph _graphData)
        {
            graphData = _graphData;
        }
        public string SwingId
        {
            set { _swingid = value; }
            get { return _swingid; }
        }
        /// <summary>
        /// Returns the cut-out range instead of the trimmed range while IsCutOut is set.
        /// </summary>
        public int[] CurveRange
        {
            get {
                if (IsCutOut==true)
                {
                    return CurveCutOutRange;
                }
                return curveRange;
            }
        }
        public float[] XValue
        {
            get { return xValue; }
        }

        public Dictionary<HandleType, int> GraphCurveDic
        {
            get { return graphCurveDic; }
        }

        public Dictionary<HandleType,float[]> YValuesDic
        {
            get { return yValuesDic; }
        }

        public Dictionary<HandleType, float[]> CurveLimitDic
        {
            get { return curveLimitValuesDic; }
        }
        public float[] XRangeValue
        {
            get {
                if (IsCutOut == true)
                {
                    return xCutOutValue;
                }
                return xRangeValue;
            }
        }


        public Dictionary<HandleType, float[]> YRangeValuesDic
        {
            get {
                if (IsCutOut == true)
                {
                    return yCutOutValuesDic;
                }
                return yRangeValuesDic;
            }
        }

        public float MinYValue
        {
         get { return minyValue; }
        }
        public float MaxYValue
        {
          get { return maxyValue; }
        }

        /// <summary>
        /// Outside cut-out mode this returns the same value as MinYValue.
        /// </summary>
        public float MinYRangeValue
        {
            get
            {
                if (IsCutOut == true)
                {
                    return minyCutOutValue;
                }
                return minyValue;
            }
        }
        public float MaxYRangeValue
        {
            get
            {
                if (IsCutOut == true)
                {
                    return maxyCutOutValue;
                }
                return maxyValue;
            }
        }

        public int DataCount
        {
            get {
                return _dataCount;
            }
        }

        virtual public  void Initialize()
        {

        }

        /// <summary>
        /// Rebuilds every array and dictionary from one swing. Cut-out mode is cleared first, even
        /// when the method then stops early on a missing table row, null data or an empty hit list;
        /// in those early exits the arrays from the previous call stay in place.
        /// </summary>
        virtual public void UpdateGraph(SwingClubData data)
        {
            IsCutOut = false;
            MT_Data_Graph dataGraph = graphData;
            if (graphData == null)
            {
                LogManager.Instance.error("MT_Data_Graph  is null "); return;
            }
            if (data != null)
            {
                SwingId = data.syncVersion.id;

                bool bGrasp_ClubStyle = data.userInfo.userBaseInfo.grasp_ClubeStyle;

                List<HitData> tempData = data.hitData;
                if (tempData == null || (tempData != null && tempData.Count == 0))
                {
                    LogManager.Instance.error("SwingClubData hitDatas is null or count ==0 "); return;
                }
                _dataCount = tempData.Count;
                // Range comes back as {start, end}, both inclusive: for start 20 and end 119,
                // rangeCount is 100.
                curveRange = GraphUtils.CutGraphByClubAngleSpeed(data);
                int start = curveRange[0];
                int end = curveRange[1];
                int rangeCount = end - start + 1;
                curveRangeCount = rangeCount;

                // xRangeValue covers only the trimmed hits; xValue below covers all of them.
                xRangeValue = Extend.GetTims(tempData, start, end);

                xValue = Extend.GetTims(tempData);

                // Both bounds start at zero, so the axis always includes 0: curves spanning 5 to
                // 40 give min 0 and max 40.
                float minyValue_calc = 0; //计算的最小值
                float maxyValue_calc = 0; //计算的最大值

                if (dataGraph != null)
                {
                    yValuesDic.Clear();
                    yRangeValuesDic.Clear();
                    curveLimitValuesDic.Clear();
                    graphCurveDic.Clear();
                    // Curves are walked in table order; a curve whose counter type the filter
                    // rejects for this swing's model type is skipped and gets no entries.
                    for (int i = 0; i < dataGraph.GraphCurve.Count; i++)
                    {
                        MT_Data_GraphCurve graphCurve = TableManager.Instance.TableGraphCurve.GetElement(dataGraph.GraphCurve[i]);
                        if (GraphCommon.filtGraphDataToSwingClubData(data.modelType, (HitDataCounterType)graphCurve.HitDataCounterType) == true)
                        {
                            continue;
                        }

                        HandleType handleType = (HandleType)(graphCurve.Type);
                        // Dictionary.Add throws if two listed curves share a Type, so each Type
                        // may appear at most once per graph.
                        graphCurveDic.Add(handleType, dataGraph.GraphCurve[i]);
                        float[] OrignalValues = data.dataStore.GetCounterStore((HitDataCounterType)(graphCurve.HitDataCounterType));

                        // Copies indices start through end of the counter array, so the counter
                        // store must hold at least end + 1 values.
                        float[] values = new float[rangeCount];
                        for (int j = 0; j < rangeCount; j++)
                        {
                            int curveIndex = start + j;
                            values[j] = OrignalValues[curveIndex];
                        }

                        float maxValue = values.GetMaxValue();
                        if (maxValue > maxyValue_calc)
                        {
                            maxyValue_calc = maxValue;
                        }
                        float minValue = values.GetMinValue();
                        if (minValue < minyValue_calc)
                        {
                            minyValue_calc = minValue;
                        }
                        yRangeValuesDic.Add(handleType, values);
                        yValuesDic.Add(handleType, OrignalValues);
                        // Limits come from the trimmed slice, not the full array.
                        curveLimitValuesDic.Add(handleType, new float[] { minValue, maxValue });
                    }
                }

                // The helper returns the axis maximum in x and the minimum in y, hence the crossed
                // assignment below.
                Vector2 vec = zalroVex.Utls.Utils.getTableYMaxAndMinx(maxyValue_calc, minyValue_calc, dataGraph.YtitleCount, 10);
                minyValue = vec.y;
                maxyValue = vec.x;
            }
            else
            {
                LogManager.Instance.error("SwingClubData is null UpdateGraph");
            }
        }

        /// <summary>
        /// When true, CurveRange, XRangeValue, YRangeValuesDic and the two Y range bounds read the
        /// cut-out fields instead.
        /// </summary>
        private bool _isCutOut;
        public bool IsCutOut
        {
            get {
                return _isCutOut;
            }
            set {
                this._isCutOut = value;
            }
        }

        protected int[] _curveCutOutRange;
        public int[] CurveCutOutRange
        {
            get {
                return this._curveCutOutRange;
            }
        }

        protected float[] xCutOutValue;
        protected Dictionary<HandleType, float[]> yCutOutValuesDic = new Dictionary<HandleType, float[]>();
        protected float minyCutOutValue;
        protected float maxyCutOutValue;
        /// <summary>
        /// Leaves cut-out mode; the cut-out arrays are kept but no longer returned.
        /// </summary>
        public void Rest()
        {
            IsCutOut = false;
        }

        /// <summary>
        /// Narrows the view to fractions arg1 and arg2 of the trimmed range, slicing the full
        /// arrays by absolute index, with the end index exclusive here. Needs a prior UpdateGraph,
        /// since it reads curveRange, curveRangeCount, XValue and YValuesDic.
        /// </summary>
        public  void CutOutData(float arg1,float arg2)
        {
            this._curveCutOutRange = GetCutOutRange(curveRangeCount, arg1, arg2);
            // With curveRangeCount 100, curveRange[0] 20, arg1 0.25 and arg2 0.75 the range is
            // {45, 95} and count is 50, covering indices 45 through 94.
            int count = _curveCutOutRange[1] - _curveCutOutRange[0];
            Dictionary<HandleType, float[]> yCutOutValuesDic_tmp = new Dictionary<HandleType, float[]>();
            // Every curve in YValuesDic is sliced, so only curves kept by the last UpdateGraph
            // appear.
            foreach (var item in this.YValuesDic)
            {
                float[] yValues = new float[count];
                for (int i = 0; i < count; i++)
                {
                    int tmp_count = this._curveCutOutRange[0] + i;
                    yValues[i] = item.Value[tmp_count];
                }
                yCutOutValuesDic_tmp.Add(item.Key, yValues);
            }
            float[] xValues = new float[count];
            for (int i = 0; i < count; i++)
            {
                int tmp_count = this._curveCutOutRange[0] + i;
                xValues[i] = this.XValue[tmp_count];
            }

            // Starting at zero keeps 0 inside the cut-out axis, as in UpdateGraph.
            float minyValue_calc = 0; //计算的最小值
            float maxyValue_calc = 0; //计算的最大值
            if (this.graphData != null)
            {
                // Walks the table's curve list rather than the filtered dictionary. A curve
                // skipped in UpdateGraph has no entry and is passed over below.
                for (int i = 0; i < this.graphData.GraphCurve.Count; i++)
                {
                    MT_Data_GraphCurve graphCurve = TableManager.Instance.TableGraphCurve.GetElement(this.graphData.GraphCurve[i]);
                    HandleType handleType = (HandleType)(graphCurve.Type);
                   
                    float[] values;
                    if (!yCutOutValuesDic_tmp.TryGetValue(handleType, out values))
                    {
                        continue;
                    }

                    float maxValue = values.GetMaxValue();
                    if (maxValue > maxyValue_calc)
                    {
                        maxyValue_calc = maxValue;
                    }
                    float minValue = values.GetMinValue();
                    if (minValue < minyValue_calc)
                    {
                        minyValue_calc = minValue;
                    }
                }
            }
            Vector2 vec = zalroVex.Utls.Utils.getTableYMaxAndMinx(maxyValue_calc, minyValue_calc, this.graphData.YtitleCount, 10);
            if (maxyValue_calc > this.graphData.MaxyValueThresHold)
            {
                maxyValue_calc = this.graphData.MaxyValueThresHold;
            }
            if (minyValue_calc < this.graphData.MinyValueThreshold)
            {
                minyValue_calc = this.graphData.MinyValueThreshold;
            }
            // The new slices are stored together and IsCutOut is set last, after every cut-out
            // field is filled.
            xCutOutValue = xValues;
            yCutOutValuesDic = yCutOutValuesDic_tmp;
            minyCutOutValue = vec.y;
            maxyCutOutValue = vec.x;
            IsCutOut = true;
        }

        /// <summary>
        /// Converts fractions of count to absolute indices by truncating and adding curveRange[0];
        /// with curveRange[0] 20, 0.333 of 100 gives 33 + 20 = 53.
        /// </summary>
        public int[] GetCutOutRange(int count,float arg1,float arg2)
        {
            int arg1_value = (int)(arg1 * count);
            int arg2_value = (int)(arg2 * count);
            int[] curveCutOut = new int[] { arg1_value + curveRange[0], arg2_value + curveRange[0]};
            return curveCutOut;
        }

    }
}
