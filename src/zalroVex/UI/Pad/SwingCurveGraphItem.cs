/*
 * Drives one swing graph panel: it takes a graph table definition and one swing's club data,
 * builds axis labels and per-curve value tiles, gets a rendering graph from GraphManager, and maps
 * computed samples to screen points for curves, P4/P7 markers and a playback cursor. Work runs in
 * stages: init sets titles, units and labels; initGraphWidget creates or reuses the graph and its
 * texture; UpdateGraph computes data; UpdatePlayProgress moves cursors. Each stage is gated by its
 * own flag (isInit, isInitWidget, isUpdate), which Clear and Destroy reset. Some histogram table
 * types hand display to a three-axis item. Length values arrive in millimetres and are shown as
 * inches or centimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Utils;
using UnityEngine;
using zalroVex.Graph;
using zalroVex.Data;
using UnityEngine.UI;
using DG.Tweening;
using Vectrosity;


namespace zalroVex.UI.Pad
{
    public class SwingCurveGraphItem : SwingGraphItem
    {
        public Text unitLabel;
        public Text tableNamelabel;
        public GridLayoutGroup titleGrid;
        public Image FullButtonbgSprite;
        public Image ZoomButtonbgSprite;
        public Text[] YAxisLableArray;
        public Text[] XAxisLableArray;
        /// <summary>
        /// Absolute sample index of the playback position; it is stored so UpdateGraph can pass it
        /// on after the data is computed.
        /// </summary>
        public int progressIndex;
        public ThreeAxisGraphItem threeAxisGraphItem;
        /// <summary>
        /// Read from the config once, in init; a unit change only shows after the item is cleared
        /// and initialised again.
        /// </summary>
        bool isMetricUnit;
        public GraphLoadingUI loadingUI;
        public Text zeroLabel;
        /// <summary>
        /// Pixel size of the render texture, set in initGraphWidget; until then it is (1,1), so
        /// getDragLineArg returns fractions of one.
        /// </summary>
        Vector2 textureSize = Vector2.one;
        /// <summary>
        /// Filled by GraphCommon.GetRenderTextureSize through a ref argument; used as the base
        /// point when axis labels are moved.
        /// </summary>
        Vector2 texturelocalposition = Vector2.one;

        /// <summary>
        /// Tiles made by CreateYValueTiles, in the order of graphData.GraphCurve;
        /// RefeashYValueTitles walks this list to show the value at the playback index.
        /// </summary>
        private List<GraphYValueColorItem> _yValueTitleList = new List<GraphYValueColorItem>();


        public SwingCurveGraphItem()
            : base()
        {
        }


        /// <summary>
        /// Passing false clears labels and tiles so the next init call builds them again; passing
        /// true only sets the flag, so init will then skip all of its work.
        /// </summary>
        public void SetInitArg(bool _isInit)
        {
            isInit = _isInit;

            if (!isInit)
            {
                ClearAxisLabels();
                _yValueTitleList.Clear();
                if (titleGrid != null)
                {
                    Client.Utils.Common.ClearChildren(titleGrid.transform);
                }
            }
        }

        /// <summary>
        /// Runs only while isInit is false, so repeated calls do nothing until Clear, Destroy or
        /// SetInitArg(false). The texture stays hidden here and is shown again by initGraphWidget.
        /// </summary>
        public override void init(MT_Data_Graph tableData, GraphGridType _itemType, GraphType _type)
        {
            if (!isInit)
            {
                isInit = true;
                itemType = _itemType;
                graphData = tableData;
                graphType = _type;
                // Captured here and used by every later unit conversion in this item.
                isMetricUnit = Base.It.ConfigData.isMetricUnit;

                RefreashTitleText();  //刷新表格名称
                RefreashUnitText();   //刷新单位

                if (texture != null && texture.gameObject.activeSelf) 
                {
                    texture.gameObject.SetActive(false);
                }

                //更新横纵屏按钮显示方式
                if (itemType == GraphGridType.SimpleBig || itemType == GraphGridType.SimpleFull)
                {
                    FullButtonbgSprite.gameObject.SetActive(true);
                    ZoomButtonbgSprite.gameObject.SetActive(true);
                }
                else
                {
                    FullButtonbgSprite.gameObject.SetActive(false);
                    ZoomButtonbgSprite.gameObject.SetActive(false);
                }

                if (itemType == GraphGridType.CompareVec)
                {
                    FullButtonbgSprite.gameObject.SetActive(true);
                    ZoomButtonbgSprite.gameObject.SetActive(true);

                    // In the vertical compare layout the full button is highlighted and the zoom
                    // button greyed; CompareVecBig swaps the two colors.
                    ZoomButtonbgSprite.color = Color.gray;
                    FullButtonbgSprite.color = new Color(30 / 255.0f, 181 / 255.0f, 172 / 255.0f);
                }
                else if (itemType == GraphGridType.CompareVecBig)
                {
                    FullButtonbgSprite.gameObject.SetActive(true);
                    ZoomButtonbgSprite.gameObject.SetActive(true);

                    FullButtonbgSprite.color = Color.gray;
                    ZoomButtonbgSprite.color = new Color(30 / 255.0f, 181 / 255.0f, 172 / 255.0f);
                }

                // For these table types a histogram is drawn by the three-axis item, and the early
                // return skips axis labels and color tiles.
                if (tableData.Type == (int)TableType.TableType_DescentAngle ||
                    tableData.Type == (int)TableType.TableType_HitRate ||
                    tableData.Type == (int)TableType.TableType_Offsetvalue
                     || tableData.Type == (int)TableType.TableType_Test)
                {
                    if (_type == GraphType.Histogram && threeAxisGraphItem != null)
                    {
                        threeAxisGraphItem.gameObject.SetActive(true);
                        threeAxisGraphItem.init(graphData,_itemType);
                        if (texture != null && texture.gameObject.activeSelf)
                        {
                            texture.gameObject.SetActive(false);
                        }
                        return;
                    }
                }

                // Any other graph hides the three-axis item so it does not cover the texture.
                if (threeAxisGraphItem != null)
                {
                    threeAxisGraphItem.gameObject.SetActive(false); 
                }
                
                //设置坐标轴
                CreateAxisLabel();

                //创建竖直y值标题
                CreateYValueTiles();
                //刷新色框颜色
                GraphCommon.RefreshTitleColorGrid(titleGrid, itemType, graphData);
            }
        }

        /// <summary>
        /// Returns five pixel margins from the texture size. Example with 800x400: a[0]=24 (3%
        /// width), a[1]=40 (10% height), a[2]=40 (5% width), a[3]=12 (3% height), a[4]=800. The 3%
        /// matches where the axis labels start.
        /// </summary>
        public float[] getDragLineArg()
        {
            float[] a = new float[5];
            a[0] = textureSize.x * 0.03f;
            a[1] = textureSize.y * (1 - 0.9f);
            a[2] = textureSize.x * (1 - 0.95f);
            a[3] = textureSize.y * 0.03f;
            a[4] = textureSize.x;
            return a;
        }

        //刷新截图按钮
        public void RefreshShot()
        {
        }

        /// <summary>
        /// Lets a caller mark the widget as built or not; false makes the next initGraphWidget set
        /// up the graph again.
        /// </summary>
        public void SetInitGraphWidgetArg(bool _isInit)
        {
            isInitWidget = _isInit;
        }
        public bool IsInitedWidget()
        {
            return isInitWidget;
        }

        public bool IsUpdatedData()
        {
            return isUpdate;
        }
        /// <summary>
        /// Builds the graph once per isInitWidget cycle. A graph kept from Clear is reused; only
        /// when baseGraph is null is one requested from GraphManager.
        /// </summary>
        public override void initGraphWidget()
        {
            if (!isInitWidget)
            {
                isInitWidget = true;

                if (texture != null && !texture.gameObject.activeSelf)
                {
                    texture.gameObject.SetActive(true);
                }
                //如果没有创建GraphWithget
                if (baseGraph == null)
                {
                    bool isThreeAxis = false;
                    // A histogram of the descent-angle, hit-rate or offset type gets a ThreeAxis
                    // graph when a three-axis item exists, and the texture is hidden since that
                    // item draws instead.
                    if (graphType == GraphType.Histogram)
                    {
                        if (graphData.Type == (int)TableType.TableType_DescentAngle ||
                            graphData.Type == (int)TableType.TableType_HitRate ||
                            graphData.Type == (int)TableType.TableType_Offsetvalue)
                        {
                            if (threeAxisGraphItem != null)
                            {
                                baseGraph = MonoSingleton<GraphManager>.Instance.CreateGraph(GraphType.ThreeAxis);
                                if (texture != null && texture.gameObject.activeSelf)
                                {
                                    texture.gameObject.SetActive(false);
                                }
                                isThreeAxis = true;
                            }

                        }
                    }
                    if (!isThreeAxis)
                    {
                        baseGraph = MonoSingleton<GraphManager>.Instance.CreateGraph(graphType);
                    }
                }

                
                if (baseGraph != null)
                {
                    loadingUI.gameObject.SetActive(false);
                    
                    // Clears whatever a reused graph still holds before new size and data are
                    // applied.
                    baseGraph.Clear();
                    baseGraph.gameObject.name = base.gameObject.name;
                    int lineGridType = GraphCommon.GetLineSize(itemType);
                   
                    // Size and position depend on the grid type; both are kept in fields for
                    // getDragLineArg and the label layout.
                    textureSize = GraphCommon.GetRenderTextureSize(itemType, texture.rectTransform,ref texturelocalposition);
                    baseGraph.SetParam(lineGridType, textureSize, graphData);
                    baseGraph.Initialize();

                    // Only these two graph kinds render into a texture, so only they are wired to
                    // the panel's image.
                    if (baseGraph is SwingHistogramGraph || baseGraph is SwingCurveGraph)
                    {
                        SwingGraph sg = baseGraph as SwingGraph;
                        texture.texture = sg.texture;
                    }

                    //刷新坐标轴文本位置
                    RefreashYAxisLabelsPosition();
                    RefreashXAxisLabesPosition();
                }
                else
                {
                    MonoSingleton<LogManager>.Instance.error("baseGraph is null. ");
                }
            }
            
            // The flag is set by the block above, so at this point the loading overlay ends
            // hidden.
            if (isInitWidget)
            {
                loadingUI.gameObject.SetActive(false);
            }
            else 
            {
                loadingUI.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Stores the playback index first, so the UpdatePlayProgress call inside UpdateGraph moves
        /// the cursor to it.
        /// </summary>
        public void UpdateGraph(SwingClubData data, int progess)
        {
            progressIndex = progess;
            UpdateGraph(data);
        }

        /// <summary>
        /// Runs once per isUpdate cycle. The graph's computed data is copied into this item's
        /// fields, which later drawing and cursor methods read.
        /// </summary>
        public override void UpdateGraph(SwingClubData data)
        {
            if (!isUpdate)
            {

                isUpdate = true;

                swingClubData = data;
                if (baseGraph != null)
                {
                    // A fresh GraphCalcData is built for each update from the table definition and
                    // then filled from this swing's data.
                    GraphCalcData _graphCalcData = new GraphCalcData(graphData);
                    _graphCalcData.UpdateGraph(swingClubData);
                    baseGraph.graphCalcData = _graphCalcData;

                    xValue = baseGraph.graphCalcData.XValue;
                    xRangeValue = baseGraph.graphCalcData.XRangeValue;
                    curveRange = baseGraph.graphCalcData.CurveRange;
                    yValuesDic = baseGraph.graphCalcData.YValuesDic;
                    yRangeValuesDic = baseGraph.graphCalcData.YRangeValuesDic;
                    graphCurveDic = baseGraph.graphCalcData.GraphCurveDic;
                    minyValue = baseGraph.graphCalcData.MinYValue;
                    maxyValue = baseGraph.graphCalcData.MaxYValue;



                }
                else
                {
                    MonoSingleton<LogManager>.Instance.error("swingGraph is null");
                }

            

                //刷新X,Y坐标轴文本
                RefeashYAxisLabelText(ref YAxisLableArray, minyValue, maxyValue);
                if (this.graphType == GraphType.Curve)
                {
                    ShowAllCurveGraph();
                }


                UpdatePlayProgress(progressIndex);
            }
           
        }


        //刷新相机参数
        public override void RefreashCamreaSettings()
        {
            if (baseGraph != null && baseGraph is SwingGraph)
            {
                SwingGraph sg = baseGraph as SwingGraph;
                sg.RefreashCamreaSettings();
            }
        }

        /// <summary>
        /// Draws the full range of all curves; needs UpdateGraph to have run so the range fields
        /// are filled.
        /// </summary>
        public void ShowAllCurveGraph()
        {
            if (swingClubData != null)
            {
                updateCurveLine(swingClubData, CurveViewMode.All);
            }
            else
            {
                MonoSingleton<LogManager>.Instance.error("swingClubData is null");
            }
        }

        /// <summary>
        /// Swaps the full view for a zoomed view around P4; needs swing data to be present.
        /// </summary>
        public void ShowP4CurveGraph()
        {
            if (swingClubData != null)
            {
                updatePCurveLine(CurveViewMode.P4);
            }
        }

        public void ShowP7CurveGraph()
        {
            if (swingClubData != null)
            {
                updatePCurveLine(CurveViewMode.P7);
            }
        }

        /// <summary>
        /// Hides the graph through its state instead of destroying it, so OpenCurveCamera can show
        /// it again.
        /// </summary>
        public void CloseCurveCamera()
        {
            if (this.baseGraph != null)
            {
                baseGraph.SetState(GraphState.Hide);
            }
        }

        public void OpenCurveCamera()
        {
            if (this.baseGraph != null)
            {
                baseGraph.SetState(GraphState.Show);
            }
        }

        //清空item的图形和UI数据，且不会再重新创建图形
        public virtual void Clear()
        {

            // The graph object is kept so initGraphWidget can reuse it; only Destroy releases it
            // to GraphManager.
            if (texture != null)
            {
                texture.texture = null;
            }
            if (baseGraph != null)
            {
                baseGraph.Clear();
            }
            isInit = false;
            isInitWidget = false;
            isUpdate = false;
            graphData = null;
            swingClubData = null;

            curveRange = null;
            xRangeValue = null;
            yRangeValuesDic.Clear();
            xValue = null;
            yValuesDic.Clear();
            progressIndex = 0;


            ClearAxisLabels();
            _yValueTitleList.Clear();
            if (titleGrid != null)
            {
                Client.Utils.Common.ClearChildren(titleGrid.transform);
            }
        }

        //清空item的所有信息
        public virtual void Destroy()
        {
            if (texture != null)
            {
                texture.texture = null;
            }

            if (baseGraph != null)
            {
                baseGraph.Destroy();
            }

            MonoSingleton<GraphManager>.Instance.RemoveGraph(this.baseGraph);
            isInit = false;
            isInitWidget = false;
            isUpdate = false;

            curveRange = null;
            xRangeValue = null;
            yRangeValuesDic.Clear();
            xValue = null;
            yValuesDic.Clear();
            baseGraph = null;
            graphData = null;
            swingClubData = null;

            ClearAxisLabels();
            _yValueTitleList.Clear();
            if (titleGrid != null)
            {
                Client.Utils.Common.ClearChildren(titleGrid.transform);
            }
        }


        /// <summary>
        /// The one-argument calls below resolve to Unity's Object.Destroy, not this class's
        /// parameterless Destroy. The arrays keep the destroyed references, which Unity's null
        /// check then reports as null.
        /// </summary>
        public void ClearAxisLabels()
        {
           
            foreach (var axis in YAxisLableArray)
            {
                if (axis != null)
                {
                    Destroy(axis.gameObject);
                }    
            }

            foreach (var axis in XAxisLableArray)
            {
                if (axis != null)
                {
                    Destroy(axis.gameObject);
                }
            }
        }

        #region ButtonEvent

        public void OnClickP4Button()
        {
            ShowP4CurveGraph();
        }

        public void OnClickP7Button()
        {
            ShowP7CurveGraph();
        }
        public void OnClickAllButton()
        {
            ShowAllCurveGraph();
        }

        public void OnClickSnapShotButton()
        {
           
           
        }

        //全屏或者竖屏
        public void OnClickFullButtton()
        {
            // Only BigAndHorizontal moves on to FullScreen; other simple modes stay as they are,
            // though the button is still greyed.
            SimpleShowType mode = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
            if (mode == SimpleShowType.BigAndHorizontal)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.FullScreen;
                
            }
            
            if (FullButtonbgSprite != null)
            {
                FullButtonbgSprite.color = Color.gray;
            } 

            //对比
            if (MonoSingleton<GraphContext>.Instance.CurrentCompareShowType == CompareShowType.Verticel)
            {
                MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Big;
                Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        //变小
        public void OnClickZoonButton()
        {
            // Steps one size down: FullScreen goes to BigAndHorizontal, and BigAndHorizontal goes
            // to Verticel.
            SimpleShowType mode = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
            if (mode == SimpleShowType.BigAndHorizontal)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.Verticel;
            }
            else if (mode == SimpleShowType.FullScreen)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.BigAndHorizontal;
            }
            if (FullButtonbgSprite != null)
            {
                FullButtonbgSprite.color = new Color(30 / 255.0f, 181 / 255.0f, 172 / 255.0f);
            }

            //对比
            if (MonoSingleton<GraphContext>.Instance.CurrentCompareShowType == CompareShowType.Big)
            {
                MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Verticel;
                Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        #endregion


        /// <summary>
        /// Draws every curve over the full computed range. X maps linearly from xRangeValue's first
        /// to last value onto origin.x to XAxisEndPoint.x, and Y from minyValue to maxyValue onto
        /// origin.y to YAxisEndPoint.y. Example: x range 0.2 to 1.2 with sample 0.7 lands halfway
        /// along the axis.
        /// </summary>
        private void updateCurveLine(SwingClubData swingClubData, CurveViewMode _mode)
        {
            SwingCurveGraph _curveGraph = baseGraph as SwingCurveGraph;
            if (swingClubData != null)
            {
                int gridCount = swingClubData.hitData.Count;
                //刷新Y_Y坐标轴文本
                RefeashYAxisLabelText(ref YAxisLableArray, minyValue, maxyValue);
                // X labels span the first and last time of the cropped range, not of the whole
                // swing.
                RefeashXAxisLabelText(ref XAxisLableArray, xRangeValue[0], xRangeValue[xRangeValue.Length - 1]);
                int n = 0;
                foreach (var pair in yRangeValuesDic)
                {
                    //创建四个Handle的曲线
                    HandleType type = pair.Key;
                  
                    float[] yValues = pair.Value;
                    int xValuesNum = xRangeValue.Length;
                    Vector3[] points = new Vector3[xValuesNum];
                    for (int i = 0; i < xValuesNum; i++)
                    {
                        float xvalue = _curveGraph.origin.x + (xRangeValue[i] - xRangeValue[0]) / (xRangeValue[xValuesNum - 1] - xRangeValue[0])
                                      * (_curveGraph.XAxisEndPoint.x - _curveGraph.origin.x);
                        float yvalue = _curveGraph.origin.y + (yValues[i] - minyValue) / (maxyValue - minyValue)
                                       * (_curveGraph.YAxisEndPoint.y - _curveGraph.origin.y);
                        points[i] = new Vector3(xvalue, yvalue, 0);
                    }

                    // The curve color comes from the curve's table entry; if that entry is missing
                    // a fixed orange-like RGB is used.
                    int tableID = graphCurveDic[type];
                    MT_Data_GraphCurve element = Client.TableConversion.TableManager.Instance.TableGraphCurve.GetElement(tableID);
                    Color _color = new Color(255 / 255.0f, 142 / 255.0f, 59 / 255.0f, 1);
                    if (element != null)
                    {
                        _color = GraphUtils.GetCurveColor(element.Color);
                    }

                    _curveGraph.CreateCurve(type, points, _color);
                    n++;
                }

                //刷新游标P4.P7
                int P4Index = swingClubData.peakData[3];
                P4Index -= curveRange[0];
                // A marker outside the cropped range is not drawn.
                if (P4Index < xRangeValue.Length && P4Index >= 0)
                {
                    int xValuesNum =  xRangeValue.Length;
                    float P4Xvalue = _curveGraph.origin.x + (xRangeValue[P4Index] - xRangeValue[0]) / (xRangeValue[xValuesNum - 1] - xRangeValue[0])
                                  * (_curveGraph.XAxisEndPoint.x - _curveGraph.origin.x);
                    Vector3 p4EndPoint = new Vector3(P4Xvalue, _curveGraph.YAxisEndPoint.y, 0);
                    Vector3 p4StartPoint = new Vector3(P4Xvalue, _curveGraph.XAxisEndPoint.y, 0);
                    _curveGraph.CreateP4Line(new Vector3[] { p4StartPoint, p4EndPoint }, Color.red);
                }
                // The seventh entry of peakData is used for P7, with the same offset and bounds
                // check as P4.
                int P7Index = swingClubData.peakData[6];
                P7Index -= curveRange[0];
                if (P7Index < xRangeValue.Length && P7Index >= 0)
                {
                    int xValuesNum = xRangeValue.Length;
                    float P7Xvalue = _curveGraph.origin.x + (xRangeValue[P7Index] - xRangeValue[0]) / (xRangeValue[xValuesNum - 1] - xRangeValue[0])
                                  * (_curveGraph.XAxisEndPoint.x - _curveGraph.origin.x);
                    Vector3 p7EndPoint = new Vector3(P7Xvalue, _curveGraph.YAxisEndPoint.y, 0);
                    Vector3 p7StartPoint = new Vector3(P7Xvalue, _curveGraph.XAxisEndPoint.y, 0);
                    _curveGraph.CreateP7Line(new Vector3[] { p7StartPoint, p7EndPoint }, Color.red);
                }
            }
        }

        /// <summary>
        /// Zoomed view for P4 or P7. For each handle it finds the sample closest to zero, then
        /// crops the data from 10 samples before the earlier of the first two handles' zeros to 10
        /// samples after the later one. It reads at least two entries from yValuesDic, and the cropped
        /// range must stay inside the sample arrays.
        /// </summary>
        private void updatePCurveLine(CurveViewMode _mode)
        {
            SwingCurveGraph _curveGraph = baseGraph as SwingCurveGraph;
            if (swingClubData != null)
            {
                bool isRight = swingClubData.userInfo.userBaseInfo.grasp_ClubeStyle;
                // Both entries of this range are replaced below, so only the zero-crossing search
                // decides the window.
                int[] _curveRange = GraphUtils.GetCurveRange(50, _mode, swingClubData);

                List<int> forwardIndexList = new List<int>();
                foreach (var pair in yValuesDic)
                {
                    float mindis = float.PositiveInfinity;
                    int index = 0;
                    // Strict less-than keeps the first of equal minima. Example: values 3, -1, 1
                    // give index 1.
                    for (int i = 0; i < pair.Value.Length; i++)
                    {
                        if (Mathf.Abs(pair.Value[i]) < mindis)
                        {
                            mindis = Mathf.Abs(pair.Value[i]);
                            index = i;
                        }
                    }
                    forwardIndexList.Add(index);
                    Debug.LogError("HandleType: " + pair.Key + " index:" + index + " yvalue:" + pair.Value[index]);
                }

                // Example: zeros found at 40 and 55 give a window from 30 up to 65, so pcount is
                // 35; the end is capped at xValue.Length and the start at 0.
                _curveRange[0] = Mathf.Max(0, Mathf.Min(forwardIndexList[0], forwardIndexList[1]) - 10);
                _curveRange[1] = Mathf.Min(xValue.Length, Mathf.Max(forwardIndexList[0], forwardIndexList[1]) + 10);
                // Time between the two handles' near-zero samples, in the order yValuesDic
                // enumerates them; shown in zeroLabel.
                float playtime = xValue[forwardIndexList[1]] - xValue[forwardIndexList[0]];
                zeroLabel.text = "" + playtime;

                Debug.LogError("HandleType time: " + playtime);

                if (baseGraph != null && baseGraph is SwingCurveGraph)
                {
                    var sg = baseGraph as SwingCurveGraph;
                    // The playback cursor is removed, since its index is for the full range, not
                    // this window.
                    sg.ClearProgressLine();
                }
                
                int pcount = _curveRange[1] - _curveRange[0];
                Dictionary<HandleType, float[]> pYValuesDic = new Dictionary<HandleType, float[]>();
                foreach (var item in yValuesDic)
                {
                    float[] newYvalue = new float[pcount];
                    for (int i = 0; i < pcount; i++)
                    {
                        int index = _curveRange[0] + i;
                        newYvalue[i] = item.Value[index];
                    }
                    pYValuesDic.Add(item.Key,newYvalue);
                }
                float[] newtimevalues = new float[pcount];
                for (int i = 0; i < pcount; i++)
                {
                    int index = _curveRange[0] + i;
                    newtimevalues[i] = xValue[index];
                }
                // min and max start at zero, so the Y range always includes zero even when all
                // values share one sign.
                float min = 0;
                float max = 0;
                if (graphData != null)
                {
                    for (int i = 0; i < graphData.GraphCurve.Count; i++)
                    {
                        //创建四个Handle的曲线
                        var mode = Client.TableConversion.TableManager.Instance.TableGraphCurve.GetElement(graphData.GraphCurve[i]);
                        HandleType type = (HandleType)mode.Type;

                        // A listed curve with no cropped series is passed over.
                        if (!pYValuesDic.ContainsKey(type))
                        {
                            continue;
                        }
                        var yValues = pYValuesDic[type];
                        float maxV = Extend.GetMaxValue(yValues);
                        if (maxV > max)
                            max = maxV;
                        float minV = Extend.GetMinValue(yValues);
                        if (minV < min)
                            min = minV;
                    }
                }

                // The result's x is used as the maximum and y as the minimum of the Y axis.
                var v = zalroVex.Utls.Utils.getTableYMaxAndMinx(max, min, graphData.YtitleCount, 10);
                if (max > graphData.MaxyValueThresHold)
                    max = graphData.MaxyValueThresHold;

                if (min < graphData.MinyValueThreshold)
                    min = graphData.MinyValueThreshold;

                minyValue = v.y;
                maxyValue = v.x;
                //刷新Y_Y坐标轴文本
                RefeashYAxisLabelText(ref YAxisLableArray, minyValue, maxyValue);
                RefeashXAxisLabelText(ref XAxisLableArray, newtimevalues[0], newtimevalues[pcount - 1]);
                int n = 0;
                foreach (var pair in pYValuesDic)
                {
                    //创建四个Handle的曲线
                    HandleType type = pair.Key;
                    float[] yValues = pair.Value;
                    Vector3[] points = new Vector3[pcount];
                    for (int i = 0; i < pcount; i++)
                    {
                        float xvalue = _curveGraph.origin.x + (newtimevalues[i] - newtimevalues[0]) / (newtimevalues[pcount - 1] - newtimevalues[0])
                                      * (_curveGraph.XAxisEndPoint.x - _curveGraph.origin.x);
                        float yvalue = _curveGraph.origin.y + (yValues[i] - minyValue) / (maxyValue - minyValue)
                                       * (_curveGraph.YAxisEndPoint.y - _curveGraph.origin.y);
                        points[i] = new Vector3(xvalue, yvalue, 0);
                    }
                    // Colors here come from the curve's position in the loop, not from its table
                    // entry as in the full view.
                    Color _color = GraphUtils.GetCurveColor(n);

                    _curveGraph.CreateCurve(type, points, _color);
                    n++;
                }
                
            }
        }

        /// <summary>
        /// Updates the value tiles and the cursor for an absolute sample index; both need
        /// UpdateGraph to have filled the data fields.
        /// </summary>
        public void UpdatePlayProgress(int progress)
        {
            progressIndex = progress;

            //刷新颜色竖框y值
            RefeashYValueTitles(progress);

            //刷新游标线
            RefreashProgressLine(progress);
        }

        //创建坐标轴文本
        private void CreateAxisLabel()
        {
            // Curves get labels on both axes; histograms get Y labels only.
            if (graphType == GraphType.Curve)
            {
                CreateYAxisLabes();
                CreateXAxisLabes();

            }
            else if (graphType == GraphType.Histogram)
            {
                CreateYAxisLabes();
            }
        }

        //刷新Y轴y坐标轴文本
        private void RefeashYAxisLabelText(ref Text[] _axisLabelArray, float min, float max)
        {
            if (!isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
            {
                min = min / 1000 / 0.0254f;
                string mintext = min.ToString("0.0");
                float.TryParse(mintext, out min);
                max = max / 1000 / 0.0254f;
                string maxtext = max.ToString("0.0");
                float.TryParse(maxtext, out max);
            }
            else if (isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
            {
                //mm到cm
                min =  min / 10 ;
                string mintext = min.ToString("0.0");
                float.TryParse(mintext, out min);
                max = max / 10 ;
                string maxtext = max.ToString("0.0");
                float.TryParse(maxtext, out max);
            }

            int yListCount = _axisLabelArray.Length;
            // The gap between labels is span divided by YtitleCount, and label i shows min plus i
            // gaps. Example: 0 to 100 with YtitleCount 5 gives 0, 20, 40, 60, 80, 100. Labels are
            // written with no decimals.
            float yGrid = (max - min) / (graphData.YtitleCount);

            for (int i = 0; i < _axisLabelArray.Length; i++)
            {
                if (_axisLabelArray[i] != null)
                {
                    _axisLabelArray[i].text = string.Format("{0:F0}",(min + yGrid * i));
                    
                }
            }
        }
        
        //刷新X轴y坐标轴文本
        private void RefeashXAxisLabelText(ref Text[] _axisLabelArray, float min, float max)
        {
            int xListCount = _axisLabelArray.Length;
            // Same spacing rule as the Y axis, with one decimal and a bare "0" for exactly zero.
            // Example: 0.2 to 1.2 with XtitleCount 5 gives 0.2, 0.4, 0.6, 0.8, 1.0, 1.2.
            float xGrid = (max - min) / (graphData.XtitleCount);
            for (int i = 0; i < _axisLabelArray.Length; i++)
            {
                float value = (min + xGrid * i);
                _axisLabelArray[i].text = value==0 ? "0": string.Format("{0:F1}",value);
            }
        }

        //刷新Y、X轴坐标轴文本位置
        public void RefreashYAxisLabelsPosition()
        {
            for (int i = 0; i < YAxisLableArray.Length; i++)
            {
                // Labels run from 3% to 90% of the texture height in YtitleCount equal steps; the
                // matching 10% top margin is in getDragLineArg.
                float y = 0.03f + (0.87f) / (graphData.YtitleCount) * i;

                Rect rect = texture.rectTransform.rect;
                float yposition = rect.height * y;
                if (YAxisLableArray[i] != null)
                {
                    Text value = YAxisLableArray[i];
                    if (value != null)
                    {
                        // Text is set to the index only as a placeholder; RefeashYAxisLabelText
                        // writes the real values during UpdateGraph.
                        value.text = string.Empty + i;
                        value.name = "YAxis " + i;
                        GraphCommon.SetYAxisLabel(itemType, value);
                        value.GetComponent<RectTransform>().anchoredPosition = new Vector2(texturelocalposition.x - 3,
                            texturelocalposition.y + yposition);
                    }
                }
            }
        }
        private void CreateYAxisLabes()
        {
            // There is one more label than grid cells so that both ends of the axis are labelled.
            int Ytitles = graphData.YtitleCount + 1;
            YAxisLableArray = new Text[Ytitles];
            float recthigh = texture.rectTransform.rect.height;
            for (int i = 0; i < Ytitles; i++)
            {
                float y = 0.03f + (0.87f) / (graphData.YtitleCount) * i;
                float yposition = recthigh * y;
                if (YAxisLableArray[i] == null)
                {
                    GameObject _obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GRAPHYAXISLABEL);
                    Text value = Client.Utils.Common.GetComponet<Text>(_obj);
                    Client.Utils.Common.AddChildRecTransform(this.texture.transform.parent, _obj.transform);
                    if (value != null)
                    {
                        value.text = string.Empty + i;
                        value.name = "YAxis " + i;
                        YAxisLableArray[i] = value;
                        GraphCommon.SetYAxisLabel(itemType, value);
                    }
                    //＋3  - 3 使数字显示在cell之间
                    _obj.transform.localPosition = new Vector3(texture.rectTransform.localPosition.x - 3,
                        texture.rectTransform.localPosition.y + yposition,0);
                }
            }
        }

        public void RefreashXAxisLabesPosition()
        {
            for (int i = 0; i < XAxisLableArray.Length; i++)
            {
                // X labels run from 3% to 95% of the texture width, leaving the 5% right margin
                // used by getDragLineArg.
                float x = 0.03f + 0.92f / (graphData.XtitleCount) * i;
                float xposition = texture.rectTransform.rect.width * x;

                if (XAxisLableArray[i] != null)
                {
                    Text value = XAxisLableArray[i];
                    if (value != null)
                    {
                        value.text = string.Empty + i;
                        value.name = "XAxis " + i;
                        GraphCommon.SetXAxisLabel(itemType, value);
                        value.GetComponent<RectTransform>().anchoredPosition = new Vector2(texturelocalposition.x + xposition,
                        texturelocalposition.y);

                    }
                }
            }
        }
        private void CreateXAxisLabes()
        {
            // One more label than cells, as on the Y axis; every entry of the new array is null,
            // so each gets a new object.
            int Xtitles = graphData.XtitleCount + 1;
            XAxisLableArray = new Text[Xtitles];
            for (int i = 0; i < Xtitles; i++)
            {
                float x = 0.03f + 0.92f / (graphData.XtitleCount) * i;
                float xposition = texture.rectTransform.rect.width * x;
                if (XAxisLableArray[i] == null)
                {
                    var _obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GRAPHXAXISLABEL);
                    Text value = Client.Utils.Common.GetComponet<Text>(_obj);
                    Client.Utils.Common.AddChildRecTransform(this.texture.transform.parent, _obj.transform);
                    if (value != null)
                    {
                        value.text = string.Empty + i;
                        value.name = "XAxis " + i;
                        GraphCommon.SetXAxisLabel(itemType, value);
                    }
                    XAxisLableArray[i] = value;
                    _obj.transform.localPosition = new Vector3(texture.transform.localPosition.x + xposition,
                        texture.transform.localPosition.y, 0);
                }
            }
        }

        //创建水平y值色块
        private void CreateYValueTiles()
        {
            // Without a grid there is nowhere to place tiles, and the list stays empty.
            if (titleGrid == null)
            {
                return;
            }
            Client.Utils.Common.ClearChildren( titleGrid.transform);

            // A curve with no table entry is skipped, but its index i is still used, so tile names
            // and init indices follow the position in GraphCurve.
            for (int i = 0, n = graphData.GraphCurve.Count; i < n; i++)
            {
                int tableID = graphData.GraphCurve[i];
                var mode = Client.TableConversion.TableManager.Instance.TableGraphCurve.GetElement(tableID);
                if (mode != null)
                {
                    var _obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GraphColorTitle);
                    if (_obj != null)
                    {
                        GraphYValueColorItem value = Client.Utils.Common.GetComponet<GraphYValueColorItem>(_obj);
                        if (value != null)
                        {
                            value.init(i, mode);
                            _obj.name = "YValueTile_" + i;
                            SetColorTitle(value.gameObject);
                            _yValueTitleList.Add(value);
                        }
                        
                        Client.Utils.Common.AddChildRecTransform(titleGrid.transform, value.transform);
                    }
                }
            }
        }

        /// <summary>
        /// Reads each series at the absolute playback index without subtracting curveRange[0]; an
        /// index past the end leaves that tile unchanged. Length values get the same unit
        /// conversion as the Y labels.
        /// </summary>
        private void RefeashYValueTitles(int progressIndex)
        {
            for (int i = 0, n = _yValueTitleList.Count; i < n; i++)
            {
                var value = _yValueTitleList[i];
                if (value != null)
                {
                    HandleType type = (HandleType)value.data.Type;
                    if (yValuesDic.ContainsKey(type) && curveRange != null)
                    {
                        var yvalues = yValuesDic[type];

                        if (progressIndex < yvalues.Length)
                        {
                            float tempyvalues = yvalues[progressIndex];
                            if (!isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
                            {
                                tempyvalues = tempyvalues / 1000 / 0.0254f;
                                string mintext = tempyvalues.ToString("0.0");
                                float.TryParse(mintext, out tempyvalues);
                                value.RefeashValue(tempyvalues,"0.0");
                            }
                            else if (isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
                            {
                                //mm到cm
                                tempyvalues = tempyvalues / 10;
                                string mintext = tempyvalues.ToString("0.0");
                                float.TryParse(mintext, out tempyvalues);
                                value.RefeashValue(tempyvalues, "0.0");
                            }
                            else
                            {
                                value.RefeashValue(tempyvalues);
                            }
                        }
                    }
                }
            }
        }

        //创建进度线
        private void CreateProgressLine()
        {
            
        }
        //刷新游标线
        private void RefreashProgressLine(int playindex)
        {
            // For curves the absolute index is shifted into the cropped range, and the cursor is
            // only drawn when it falls inside it; the X mapping matches updateCurveLine.
            if (graphType == GraphType.Curve)
            {
                if (xRangeValue != null && curveRange != null)
                {
                    int index = playindex - curveRange[0];
                    if (xRangeValue != null && index >= 0 && index < xRangeValue.Length && baseGraph!=null)
                    {
                        SwingCurveGraph _curveGraph = baseGraph as SwingCurveGraph;
                        float xvalue = _curveGraph.origin.x + (xRangeValue[index] - xRangeValue[0]) / (xRangeValue[xRangeValue.Length - 1] - xRangeValue[0])
                                      * (_curveGraph.XAxisEndPoint.x - _curveGraph.origin.x);
                        Vector3 endPoint = new Vector3(xvalue, _curveGraph.YAxisEndPoint.y, 0);
                        Vector3 startPoint = new Vector3(xvalue, _curveGraph.XAxisEndPoint.y, 0);
                        _curveGraph.UpdateProgressLine(new Vector3[] { startPoint, endPoint });
                    }
                }
            }
            else if (graphType == GraphType.Histogram)
            {
                if (graphData != null &&
                    (graphData.Type == (int)TableType.TableType_DescentAngle ||
                    graphData.Type == (int)TableType.TableType_HitRate ||
                    graphData.Type == (int)TableType.TableType_Offsetvalue ||
                    graphData.Type == (int)TableType.TableType_Test) &&
                    threeAxisGraphItem != null)
                {

                    // For the three-axis display the first three listed curves drive the X, Y and
                    // Z axes in that order; later curves are ignored. Each uses its limit from
                    // CurveLimitDic.
                    for (int i = 0; i < graphData.GraphCurve.Count; i++)
                    {
                        var mode = Client.TableConversion.TableManager.Instance.TableGraphCurve.GetElement(graphData.GraphCurve[i]);
                        if (mode == null)
                        {
                            continue;
                        }
                        HandleType type = (HandleType)mode.Type;
                        if (yValuesDic.ContainsKey(type) && playindex < yValuesDic[type].Length)
                        {
                            // playindex is range-checked here, as in RefeashYValueTitles.
                            float yvalue = yValuesDic[type][playindex];

                            if (!isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
                            {
                                yvalue = yvalue / 1000 / 0.0254f;
                                string mintext = yvalue.ToString("0.0");
                                float.TryParse(mintext, out yvalue);
                            }
                            else if (isMetricUnit && graphData.UnitType == (int)GraphUnitEnum.UnitType_Length)
                            {
                                //mm到cm
                                yvalue = yvalue / 10;
                                string mintext = yvalue.ToString("0.0");
                                float.TryParse(mintext, out yvalue);
                            }

                            if (i == 0)
                            {
                                threeAxisGraphItem.UpdateXAxisProgress(yvalue, baseGraph.graphCalcData.CurveLimitDic[(HandleType)mode.Type]);
                            }
                            else if (i == 1)
                            {
                                threeAxisGraphItem.UpdateYAxisProgress(yvalue, baseGraph.graphCalcData.CurveLimitDic[(HandleType)mode.Type]);
                            }
                            else if (i == 2)
                            {
                                threeAxisGraphItem.UpdateZAxisProgress(yvalue, baseGraph.graphCalcData.CurveLimitDic[(HandleType)mode.Type]);
                            }
                        }
                    }

                }
                else
                {
                    // Other histograms move their own progress through SwingHistogramGraph.
                    if (baseGraph != null && baseGraph is SwingHistogramGraph)
                    {
                        SwingHistogramGraph sg = baseGraph as SwingHistogramGraph;
                        sg.UpdateProgress(playindex);
                    }
                }
            }
        }

        //创建P线
        private void CreatePPointLine()
        {
            
        }

        //刷新标题名称
        private void RefreashTitleText()
        {
            // Each grid type has its own font size; a type not listed keeps the size it already
            // had.
            if (graphData != null)
            {
                tableNamelabel.text = graphData.GetLocalizedTableName();
                if (itemType == GraphGridType.SimpleVec)
                {
                    tableNamelabel.fontSize = 18;
                }
                else if (itemType == GraphGridType.SimpleHorizontal)
                {
                    tableNamelabel.fontSize = 14;
                }
                else if (itemType == GraphGridType.SimpleBig)
                {
                    tableNamelabel.fontSize = 24;
                }
                else if (itemType == GraphGridType.SimpleFull)
                {
                    tableNamelabel.fontSize = 28;
                }
                else if (itemType == GraphGridType.CompareVec)
                {
                    tableNamelabel.fontSize = 18;
                }
                else if (itemType == GraphGridType.CompareVecBig)
                {
                    tableNamelabel.fontSize = 18;
                }
            }
        }

        //刷新单位
        private void RefreashUnitText()
        {
            if (graphData != null)
            {

                // The localized title falls back to the given text if the key is missing, followed
                // by the unit string for the table's unit type and the metric setting.
                unitLabel.text = Client.Language.LanguageCommon.GetValue("Common.Unit.Title", "Error Language!")
                    + GraphCommon.GetUnitString((GraphUnitEnum)graphData.UnitType, isMetricUnit);
            }
        }


        /// <summary>
        /// Takes the first Text and Image in the tile's hierarchy and sizes them for the current
        /// grid type; a tile missing either is left as it is.
        /// </summary>
        private void SetColorTitle(GameObject _obj)
        {
            Text title = _obj.GetComponentInChildren<Text>();
            Image spriteImage = _obj.GetComponentInChildren<Image>();
            if (spriteImage != null && title != null)
            {
                GraphCommon.GetTitleColorSpriteSize(itemType, spriteImage.GetComponent<RectTransform>(), title);
            }
        }
    }

}
