/*
 * Drives one swing-analysis graph panel in the Unity UI. It shows a curve, a histogram or a
 * three-axis view, with axis labels, one value tile per curve, P4 and P7 marker lines and a
 * playback progress line. init builds labels and tiles from the table row. initGraphWidget then
 * creates the graph object and measures the render area, and UpdateGraph computes a GraphCalcData
 * from the swing and caches its arrays in inherited fields. Curve images arrive either straight
 * from updateCurveLine or later through the texture-changed message handled by GraphOver. The
 * flags isInit, isInitWidget and isUpdate let each of these three stages run once until
 * SetInitArg, SetInitGraphWidgetArg, Clear or Destroy resets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Client.Utils;
using Client.TableConversion;
using Client.Language;
using zalroVex.Graph;
using zalroVex.Data;
using zalroVex.UI.Pad;
namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Registers itself for per-second updates and for texture broadcasts in Start, but its real
    /// work is driven by the init, initGraphWidget, UpdateGraph and UpdatePlayProgress calls made
    /// from outside.
    /// </summary>
    public class SwingCurveImageGraphItem : SwingGraphItem, UpdateComponent
    {
        /// <summary>
        /// Callback type run after a curve texture has been placed on screen, both in GraphOver and
        /// in updateCurveLine.
        /// </summary>
        public delegate void GraphCompleted();

        public Text unitLabel;
        public Text tableNamelabel;
        public GridLayoutGroup titleGrid;
        /// <summary>
        /// Replaced by CreateYAxisLabes with YtitleCount + 1 entries, so the last label sits on the
        /// maximum value.
        /// </summary>
        public Text[] YAxisLableArray = null;
        /// <summary>
        /// Replaced by CreateXAxisLabes with XtitleCount + 1 entries; it stays at its serialized
        /// value for histograms, which create no X labels.
        /// </summary>
        public Text[] XAxisLableArray = null;
        /// <summary>
        /// Last sample index given to UpdatePlayProgress; GraphOver and updateCurveLine reapply it
        /// so a freshly drawn texture keeps the current playback position.
        /// </summary>
        public int progressIndex = 0;
        public ThreeAxisGraphItem threeAxisGraphItem;
        /// <summary>
        /// Read from the config once per init; together with the table's UnitType it chooses how
        /// length values are converted for labels and tiles.
        /// </summary>
        bool isMetricUnit;

        public GraphLoadingUI loadingUI;

        public RectTransform texParentRect;

        public RawImage CoordinateTexture;

        public GraphDataUILoadState currentUIState = GraphDataUILoadState.MINI;

        /// <summary>
        /// Stays Vector2.one until initGraphWidget measures the render area; the marker-line and
        /// drag-line margins are fractions of this size.
        /// </summary>
        private Vector2 textureSize = Vector2.one;
        /// <summary>
        /// Filled by reference in initGraphWidget and used as the origin for the anchored positions
        /// of the axis labels.
        /// </summary>
        private Vector2 texturelocalposition = Vector2.one;

        public Image background_vip;

        /// <summary>
        /// Tiles in the order their curve ids appear in graphData.GraphCurve, skipping ids with no
        /// table entry; RefeashYValueTitles writes the playback values into them.
        /// </summary>
        private List<GraphYValueColorItem> _yValueTitleList = new List<GraphYValueColorItem>();

        /// <summary>
        /// Vertical markers placed at the sample indices in swingClubData.peakData[3] and
        /// peakData[6].
        /// </summary>
        public RectTransform p4_line;
        public RectTransform p7_line;

        public RectTransform ProgressLine;

        public GraphDragLine graphDragLine;

        public GraphItemButtonUI itemButtonUI;

        public bool isGraphAuthorityShow = false;

        /// <summary>
        /// Optional listener; it is checked for null before each call.
        /// </summary>
        public GraphCompleted graphCompletedMethod;

        /// <summary>
        /// Created anew by every UpdateGraph, and null before the first one; the CurveRange branch
        /// of GraphOver, the marker lines and the drag range all read it.
        /// </summary>
        private GraphCalcData _graphCalcData = null;
        /// <summary>
        /// True while a dragged sub-range is shown. It blocks a new drag through isDrag and is the
        /// only state in which OnClickRestCurve does anything.
        /// </summary>
        private bool isDragRang = false;

        private void Start()
        {
            // The update callback is empty, so this registration has no visible effect beyond
            // satisfying the manager.
            Singleton<UpdateComponentManager>.Instance.addUpdateComponent(this, UPDATE_SPACE.SECOND);
            // Every graph item listens to the same event name, so GraphOver must filter each
            // message down to the one meant for this panel.
            Messenger<ImageGraphBroadcastObject>.AddListener("m_ui_evt_swingcurve_graphtexture_changed", GraphOver);
        }

        /// <summary>
        /// Accepts a message only if its grid type and graph type match this panel. When the table
        /// type also matches, it is a curve image for a swing. Otherwise, including when graphData
        /// is null, it is treated as a coordinate background image.
        /// </summary>
        public void GraphOver(ImageGraphBroadcastObject o)
        {
            if (o == null) return;
            if (itemType != o.gridType || graphType != o.graphType) return;
            if (graphData != null && graphData.Type == (int)o.tableType)
            {
                if (o.state == GraphShotType.CreateCurve ||
                    o.state == GraphShotType.LoadCurve ||
                    o.state == GraphShotType.CurveRange)
                {
                    // The swing id check drops late textures rendered for a swing that has since
                    // been replaced.
                    if (texture != null && swingClubData != null && o.swingid.Equals(swingClubData.syncVersion.id))
                    {
                        texture.enabled = true;

                        texture.texture = o.texture;
                        p4_line.gameObject.SetActive(true);
                        p7_line.gameObject.SetActive(true);
                        ProgressLine.gameObject.SetActive(true);
                        // Markers are repositioned before showing, since the range behind the
                        // texture may have changed.
                        RefreashP4Line();
                        RefreashP7Line();

                        // After a drag range the labels must follow the cut range, so they are
                        // taken from _graphCalcData rather than from the cached minyValue and
                        // xRangeValue.
                        if (o.state == GraphShotType.CurveRange)
                        {
                            RefeashYAxisLabelText(ref YAxisLableArray, _graphCalcData.MinYRangeValue, _graphCalcData.MaxYRangeValue);
                            RefeashXAxisLabelText(ref XAxisLableArray, _graphCalcData.XRangeValue[0], _graphCalcData.XRangeValue[_graphCalcData.XRangeValue.Length - 1]);
                        }
                        // Re-runs with the stored index so the progress line and tile values match
                        // the new image.
                        UpdatePlayProgress(progressIndex);
                        if (graphCompletedMethod != null)
                        {
                            graphCompletedMethod();
                        }
                    }
                }
            }
            else
            {
                // Coordinate images do not depend on the swing, so no id check is made; receiving
                // one is what hides the loading indicator for curve panels.
                if (o.state == GraphShotType.LoadCoordinate
                    || o.state == GraphShotType.CreateCoordinate)
                {
                    CoordinateTexture.enabled = true;
                    CoordinateTexture.texture = o.texture;
                    loadingUI.gameObject.SetActive(false);
                }
            }
        }

        #region UpdateComponent

        /// <summary>
        /// Empty per-second callback from UpdateComponent.
        /// </summary>
        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {

        }
        #endregion

        #region Impl BaseGraphItem
        /// <summary>
        /// Passing false lets the next init rebuild everything, and first destroys the old label
        /// objects and tiles so they do not pile up under the parent.
        /// </summary>
        public void SetInitArg(bool _isInit)
        {
            isInit = _isInit;

            if (isInit == false)
            {
                ClearAxisLabels();
                _yValueTitleList.Clear();

                if (titleGrid != null)
                {
                    Common.ClearChildren(titleGrid.transform);
                }
            }
        }

        /// <summary>
        /// Runs only while isInit is false. It stores the table row, grid type and graph type, sets
        /// the title and unit text, then builds either the three-axis view or the 2D labels and
        /// tiles.
        /// </summary>
        public override void init(MT_Data_Graph tableData, GraphGridType _itemType, GraphType _type)
        {
            if (isInit == false)
            {
                isInit = true;

                itemType = _itemType;
                graphData = tableData;
                graphType = _type;
                isMetricUnit = Base.It.ConfigData.isMetricUnit;
                // Decides whether the data is visible or covered by the background_vip overlay;
                // UpdateGraph can later turn it off for a given swing.
                isGraphAuthorityShow = GraphCommon.isGraphAuthorityShow(graphData);

                RefreashTitleText();
                RefreashUnitText();


                // The main texture stays hidden until initGraphWidget attaches a graph to it.
                if (texture != null)
                {
                    if (texture.gameObject.activeSelf)
                    {
                        texture.gameObject.SetActive(false);
                    }
                }

                itemButtonUI.SetVis(itemType, graphType);

                //create three axis graph
                if ((tableData.Type == 10 || tableData.Type == 12 || tableData.Type == 13 || tableData.Type == 14)
                    && _type == GraphType.Histogram && threeAxisGraphItem != null)
                {
                    threeAxisGraphItem.gameObject.SetActive(true);
                    threeAxisGraphItem.init(graphData, _itemType);
                    if (texture != null)
                    {
                        if (texture.gameObject.activeSelf)
                        {
                            texture.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (threeAxisGraphItem != null)
                    {
                        threeAxisGraphItem.gameObject.SetActive(false);
                    }

                    // Labels and tiles are created here only; initGraphWidget later moves the
                    // labels once the texture size is known.
                    CreateAxisLabel();
                    CreateYValueTiles();
                    //set Value tile
                    GraphCommon.RefreshTitleColorGrid(titleGrid, itemType, graphData);
                }

                // The overlay is shown exactly when the data is not to be shown.
                if (isGraphAuthorityShow)
                {
                    background_vip.gameObject.SetActive(false);
                }
                else
                {
                    background_vip.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Returns, in order, the left, bottom, right and top margins and the full width of the
        /// plot. For a 400 x 200 texture that is [12, 20, 20, 6, 400], the same margins
        /// RefreashP4Line uses.
        /// </summary>
        public float[] getDragLineArg()
        {
            float[] r_array = new float[5];
            r_array[0] = textureSize.x * 0.03f;
            r_array[1] = (textureSize.y * (1 - 0.9f));
            r_array[2] = (textureSize.x * (1 - 0.95f));
            r_array[3] = (textureSize.y * 0.03f);
            r_array[4] = textureSize.x;

            return r_array;
        }

        /// <summary>
        /// Passing false lets initGraphWidget run again; it does not release the existing
        /// baseGraph.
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
        /// Runs once per isInitWidget cycle. It creates baseGraph if none exists, sizes it to the
        /// grid type, binds its output to the RawImages and then moves the axis labels.
        /// </summary>
        public override void initGraphWidget()
        {
            if (isInitWidget == false)
            {
                isInitWidget = true;

                if (texture != null)
                {
                    if (texture.gameObject.activeSelf == false)
                    {
                        texture.gameObject.SetActive(true);
                    }
                }

                // A baseGraph kept from an earlier cycle is reused; Destroy is what sets it back
                // to null.
                if (baseGraph == null)
                {
                    if (graphType == GraphType.Histogram)
                    {
                        // Must use the same table-type test as init, otherwise the three-axis item
                        // made visible there would have no matching graph.
                        if ((graphData.Type == 10 || graphData.Type == 12 || graphData.Type == 13 || graphData.Type == 14) && threeAxisGraphItem != null)
                        {
                            baseGraph = GraphManager.Instance.CreateGraph(GraphType.ThreeAxis);
                            if (texture != null)
                            {
                                if (texture.gameObject.activeSelf)
                                {
                                    texture.gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            baseGraph = GraphManager.Instance.CreateGraph(graphType);
                        }

                    }
                    else
                    {
                        // Curve panels go through a factory that returns textures, so the main
                        // image stays disabled until a curve texture is applied.
                        texture.enabled = false;
                        baseGraph = GraphManager.Instance.CreateGraphFactory(graphType);
                    }
                }

                if (baseGraph != null)
                {
                    int lineSize = GraphCommon.GetLineSize(itemType);
                    // Also writes texturelocalposition, which the label positioning below depends
                    // on.
                    textureSize = GraphCommon.GetRenderTextureSize(itemType, texParentRect, ref texturelocalposition);

                    // For these types SetParam has to come before Initialize, and only after that
                    // can renderTex be bound. Markers and the progress line stay hidden until
                    // curve data positions them.
                    if ((baseGraph is SwingHistogramGraph) ||
                        (baseGraph is SwingCurveGraph))
                    {
                        baseGraph.SetParam(lineSize, textureSize, graphData);
                        baseGraph.Initialize();

                        SwingGraph swingGraph = baseGraph as SwingGraph;

                        texture.enabled = true;

                        texture.texture = swingGraph.renderTex;

                        loadingUI.gameObject.SetActive(false);

                        p4_line.gameObject.SetActive(false);
                        p7_line.gameObject.SetActive(false);

                        ProgressLine.gameObject.SetActive(false);
                    }
                    else if (baseGraph is ThreeAxisGraph2D)
                    {
                        baseGraph.SetParam(lineSize, textureSize, graphData);
                        baseGraph.Initialize();

                        loadingUI.gameObject.SetActive(false);
                    }
                    else if (baseGraph is SwingCurveImageFactory)
                    {
                        SwingCurveImageFactory imageFactory = baseGraph as SwingCurveImageFactory;
                        Texture2D _texture = imageFactory.GetCoordinateTexture(_itemType);
                        if (_texture != null)
                        {
                            CoordinateTexture.enabled = true;
                            CoordinateTexture.texture = _texture;
                            loadingUI.gameObject.SetActive(false);
                        }

                    }
                    // Besides moving them, this resets each label's text to its index until real
                    // values are written.
                    RefreashYAxisLabelsPosition();
                    RefreashXAxisLabesPosition();
                }
                else
                {
                    MonoSingleton<LogManager>.Instance.error("baseGraph is null. ");
                }
            }
        }
        
        public GraphCalcData graphCalcData
        {
            get {return _graphCalcData;}
        }
        /// <summary>
        /// Runs once per swing until Clear resets isUpdate. It computes the graph data, hands it to
        /// histogram and three-axis graphs, caches the results and then draws or hides the data
        /// depending on authority.
        /// </summary>
        public override void UpdateGraph(SwingClubData  data)
        {
            if (isUpdate == false)
            {
                isUpdate = true;
                swingClubData = data;

                if (baseGraph != null)
                {
                    // A new GraphCalcData each time, so a range cut on the previous swing does not
                    // carry over.
                    _graphCalcData = new GraphCalcData(graphData);
                    _graphCalcData.UpdateGraph(swingClubData);

                    // Curve graphs are not fed here; updateCurveLine asks the factory for a
                    // texture from swingClubData instead.
                    if(graphType == GraphType.Curve)
                    {
                    }
                    else
                    {
                        baseGraph.graphCalcData = _graphCalcData;
                        baseGraph.UpdateGraph(swingClubData);
                    }

                    // Caches the results in inherited fields that the label, tile and progress
                    // refreshes read later.
                    xValue = _graphCalcData.XValue;
                    xRangeValue = _graphCalcData.XRangeValue;
                    curveRange = _graphCalcData.CurveRange;
                    yValuesDic = _graphCalcData.YValuesDic;
                    yRangeValuesDic = _graphCalcData.YRangeValuesDic;
                    graphCurveDic = _graphCalcData.GraphCurveDic;
                    minyValue = _graphCalcData.MinYRangeValue;
                    maxyValue = _graphCalcData.MaxYRangeValue;
                }
                else
                {
                    MonoSingleton<LogManager>.Instance.error("swingGraph is null");
                }

                // A true result from the filter hides this swing's data behind the overlay, even
                // if init allowed it.
                if (GraphCommon.filtGraphDataToSwingClubData(graphData, swingClubData) == true)
                {
                    isGraphAuthorityShow = false;
                }

                if (isGraphAuthorityShow)
                {
                    background_vip.gameObject.SetActive(false);

                    // Only the Y labels are set here; the X labels of curves are filled by
                    // updateCurveLine.
                    RefeashYAxisLabelText(ref YAxisLableArray, minyValue, maxyValue);

                    //ui更新
                    if (graphType == GraphType.Curve)
                    {
                        ShowAllCurveGraph();
                    }
                    UpdatePlayProgress(progressIndex);
                }
                else
                {
                    background_vip.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Only SwingGraph types own a camera, so other graph kinds ignore this call.
        /// </summary>
        public override void RefreashCamreaSettings()
        {
            if (baseGraph != null)
            {
                if (baseGraph is SwingGraph)
                {
                    SwingGraph swingGraph = baseGraph as SwingGraph;
                    swingGraph.RefreashCamreaSettings();
                }
            }
        }
        #endregion
        #region Impl SwingGraphItem
        /// <summary>
        /// Draws the full, uncut curve through updateCurveLine and logs an error if no swing is
        /// loaded.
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
        /// Does nothing unless a drag range is active. It clears the button highlight, restores the
        /// full data in graphCalcData and redraws everything.
        /// </summary>
        public void OnClickRestCurve()
        {
            if (isDragRang == true)
            {
                isDragRang = false;
                itemButtonUI.SetDraButtonColor(false);
                graphCalcData.Rest();

                ShowAllCurveGraph();
            }
        }

        public void CloseCurveCamera()
        {
            if (baseGraph != null)
            {
                baseGraph.SetState(GraphState.Hide);
            }
        }

        public void OpenCurveCamera()
        {
            if (baseGraph != null)
            {
                baseGraph.SetState(GraphState.Show);
            }
        }

        /// <summary>
        /// Resets per-swing state but keeps isInit, isInitWidget, baseGraph, label objects and
        /// tiles, so the next UpdateGraph can reuse the panel; it does nothing before both init
        /// stages have run.
        /// </summary>
        public virtual void Clear()
        {
            if (isInitWidget && isInit)
            {
                if (texture != null)
                {
                    texture.texture = null;
                    texture.enabled = false;
                }
                if (baseGraph != null)
                {
                    baseGraph.Clear();
                }
                if (graphDragLine != null)
                {
                    graphDragLine.Clear();
                }
                ClearPLineAndProgressLine();
                isUpdate = false;
                swingClubData = null;

                isDragRang = false;
                progressIndex = 0;
                // Puts label text back to plain indices; the tiles keep their objects and only
                // their values are cleared.
                RefreashYAxisLabelsPosition();
                RefreashXAxisLabesPosition();
                ClearYValueTiles();

                p4_line.gameObject.SetActive(false);
                p7_line.gameObject.SetActive(false);
                ProgressLine.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Full teardown. It releases textures and the graph and clears all three stage flags and
        /// cached data, so the next use must run init, initGraphWidget and UpdateGraph again.
        /// </summary>
        public virtual void Destroy()
        {
            if (texture != null)
            {
                texture.texture = null;
                texture.enabled = false;
            }

            if (CoordinateTexture != null)
            {
                CoordinateTexture.texture = null;
                CoordinateTexture.enabled = false;
            }
            if (baseGraph != null)
            {
                baseGraph.Destroy();
            }

            // Only non-curve graphs are unregistered from GraphManager.
            if (graphType != GraphType.Curve)
            {
                GraphManager.Instance.RemoveGraph(baseGraph);
            }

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

            isDragRang = false;
            if (titleGrid != null)
            {
                Common.ClearChildren(titleGrid.transform);
            }

            // Shown again so the panel displays loading until a new coordinate or graph texture
            // arrives.
            loadingUI.gameObject.SetActive(true);

            p4_line.gameObject.SetActive(false);
            p7_line.gameObject.SetActive(false);
            ProgressLine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the label objects but keeps the arrays; the Create methods replace them with
        /// new arrays.
        /// </summary>
        public void ClearAxisLabels()
        {
            foreach (Text t in YAxisLableArray)
            {
                if (t != null)
                    GameObject.Destroy(t.gameObject);
            }

            foreach (Text t in XAxisLableArray)
            {
                if (t != null)
                    GameObject.Destroy(t.gameObject);
            }
        }

        public void OnClickAllButton()
        {
            ShowAllCurveGraph();
        }

        public void OnClickSnapShotButton()
        {
        }

        /// <summary>
        /// Enlarges the panel: BigAndHorizontal becomes FullScreen, and a Verticel compare layout
        /// becomes Big with a refresh broadcast. Other states stay as they are, but the zoom icon
        /// is still highlighted.
        /// </summary>
        public void OnClickFullButtton()
        {
            SimpleShowType _type = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;

            if (_type == SimpleShowType.BigAndHorizontal)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.FullScreen;
            }

            itemButtonUI.SetZootOutImageColor(true);

            if (MonoSingleton<GraphContext>.Instance.CurrentCompareShowType == CompareShowType.Verticel)
            {
                MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Big;
                // DONT_REQUIRE_LISTENER keeps the broadcast from failing when no compare view is
                // listening.
                Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }


        /// <summary>
        /// Reverses OnClickFullButtton one step at a time: FullScreen becomes BigAndHorizontal,
        /// BigAndHorizontal becomes Verticel, and a Big compare layout returns to Verticel.
        /// </summary>
        public void OnClickZoonButton()
        {
            SimpleShowType _type = MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType;
            if (_type == SimpleShowType.BigAndHorizontal)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.Verticel;
            }
            else if (_type == SimpleShowType.FullScreen)
            {
                MonoSingleton<GraphContext>.Instance.CurrentSimpleShowType = SimpleShowType.BigAndHorizontal;
            }

            itemButtonUI.SetZootOutImageColor(false);

            if (MonoSingleton<GraphContext>.Instance.CurrentCompareShowType == CompareShowType.Big)
            {
                MonoSingleton<GraphContext>.Instance.CurrentCompareShowType = CompareShowType.Verticel;
                Messenger.Broadcast("m_evt_compare_sendrefreshUI_change", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        /// <summary>
        /// Fills both axes from the cached range, then asks the factory for the curve texture. On
        /// success it places the markers and progress line and applies the image; on a null result
        /// everything is hidden until GraphOver gets the texture for this swing.
        /// </summary>
        void updateCurveLine(SwingClubData swingClubData, CurveViewMode _mode)
        {
            if (swingClubData != null)
            {
                RefeashYAxisLabelText(ref YAxisLableArray, minyValue, maxyValue);
                // The X labels run from the first to the last value in xRangeValue, so that array
                // must hold at least one element.
                RefeashXAxisLabelText(ref XAxisLableArray, xRangeValue[0], xRangeValue[xRangeValue.Length - 1]);

                SwingCurveImageFactory imageFactory = baseGraph as SwingCurveImageFactory;
                Texture2D _texture = imageFactory.GetCurveTexture(itemType, graphType, graphData, swingClubData);
                if (_texture != null)
                {
                    // Markers are placed before the texture is applied, so the image and its lines
                    // appear together.
                    CreateP4Line();
                    CreateP7Line();
                    UpdatePlayProgress(progressIndex);
                    texture.enabled = true;
                    texture.texture = _texture;
                    if (graphCompletedMethod != null)
                    {
                        graphCompletedMethod();
                    }

                    p4_line.gameObject.SetActive(true);
                    p7_line.gameObject.SetActive(true);
                }
                else
                {
                    p4_line.gameObject.SetActive(false);
                    p7_line.gameObject.SetActive(false);
                    ProgressLine.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// When the data is hidden the call returns before storing the index, so progressIndex
        /// keeps its earlier value.
        /// </summary>
        public void UpdatePlayProgress(int progress)
        {
            if (isGraphAuthorityShow == false)
            {
                return;
            }

            progressIndex = progress;

            RefeashYValueTitles(progress);
            RefreashProgressLine(progress);
        }
        #endregion

        #region Tools
        /// <summary>
        /// Curves get both axes; histograms only get Y labels; any other graph type gets none.
        /// </summary>
        void CreateAxisLabel()
        {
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

        /// <summary>
        /// For length tables, converts min and max and rounds each to one decimal by formatting
        /// with "0.0" and parsing back. Imperial divides by 1000 and then by 0.0254 (the metres in
        /// an inch), so 50.8 becomes 2.0; metric divides by 10.
        /// </summary>
        void RefeashYAxisLabelText(ref Text[] _axisLabelArray,float min,float max)
        {
            if (isMetricUnit == false && graphData.UnitType == (int)GraphUnitEnum.Length)
            {
                min = min / 1000f / 0.0254f;
                string str = min.ToString("0.0");
                float.TryParse(str, out min);

                max = max / 1000f / 0.0254f;
                string str1 = max.ToString("0.0");
                float.TryParse(str1, out max);
            }
            else if (isMetricUnit == true && graphData.UnitType == (int)GraphUnitEnum.Length)
            {
                min = min / 10;
                string str = min.ToString("0.0");
                float.TryParse(str, out min);

                max = max / 10;
                string str1 = max.ToString("0.0");
                float.TryParse(str1, out max);
            }

            int arrayLenght = _axisLabelArray.Length;
            // Step between labels. With min 0, max 100 and YtitleCount 4, the five labels read 0,
            // 25, 50, 75 and 100, each printed without decimals.
            float _width = (max - min) / graphData.YtitleCount;
            for (int i = 0; i < _axisLabelArray.Length; i++)
            {
                if (_axisLabelArray[i] != null)
                {
                    _axisLabelArray[i].text = string.Format("{0:F0}", min + _width * i);
                }
            }
        }

        /// <summary>
        /// Same spacing as the Y labels, but printed with one decimal and with an exact zero shown
        /// as "0". Min 0, max 2 and XtitleCount 4 give 0, 0.5, 1.0, 1.5, 2.0. Unlike the Y version,
        /// entries are not checked for null.
        /// </summary>
        void RefeashXAxisLabelText(ref Text[] _axisLabelArray, float min, float max)
        {
            int arrayLenght = _axisLabelArray.Length;
            float _width = (max - min) / graphData.XtitleCount;
            for (int i = 0; i < _axisLabelArray.Length; i++)
            {
                float value = min+ _width * i;
                _axisLabelArray[i].text = value == 0? "0":string.Format("{0:F1}", value);
            }
        }

        public void RefreashYAxisLabelsPosition()
        {
            for (int i = 0; i < YAxisLableArray.Length; i++)
            {
                // Labels run from 3% to 90% of the parent height. For height 200 and YtitleCount 3
                // they sit at 6, 64, 122 and 180.
                float offsetPerc = 0.03f + 0.87f / graphData.YtitleCount * i;

                Rect rect = texParentRect.rect;

                float y = rect.height * offsetPerc;

                if (YAxisLableArray[i] != null)
                {
                    Text text = YAxisLableArray[i];
                    if (text != null)
                    {
                        text.text = string.Empty + i;
                        text.name = "YAxis " + i;
                        GraphCommon.SetYAxisLabel(itemType, text);
                        // Anchored 3 units left of the texture origin found by initGraphWidget.
                        text.GetComponent<RectTransform>().anchoredPosition = new Vector2(texturelocalposition.x - 3, texturelocalposition.y + y);
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates YtitleCount + 1 label prefabs as siblings of the texture parent and
        /// positions them from its local position. Labels whose prefab has no Text leave a null
        /// entry in the array.
        /// </summary>
        void CreateYAxisLabes()
        {
           int yLastAxisNum = graphData.YtitleCount+1 ;
           YAxisLableArray = new Text[yLastAxisNum];
            float pHeight = texParentRect.rect.height;
            for (int i = 0; i < yLastAxisNum; i++)
            {
                float offsetPerc = 0.03f + 0.87f / graphData.YtitleCount * i;

                float y = pHeight * offsetPerc;

                // Always true on the new array; the check only matters if the array were reused.
                if (YAxisLableArray[i] == null)
                {
                    GameObject yAxisLable = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GRAPHYAXISLABEL);
                    
                    Text text = Common.GetComponet<Text>(yAxisLable);
                    Common.AddChildRecTransform(texParentRect.transform.parent, yAxisLable.transform);
                    if (text != null)
                    {
                        text.text = string.Empty ;
                        text.name = "YAxis " + i;
                           YAxisLableArray[i] = text;
                        GraphCommon.SetYAxisLabel(itemType, text);
                    }
                 
                    yAxisLable.transform.localPosition = new Vector3(texParentRect.localPosition.x-3, texParentRect.localPosition.y+ y, 0);
                }
            }
        }

        /// <summary>
        /// Labels run from 3% to 95% of the parent width, matching the 3% left and 5% right plot
        /// margins. Width 400 and XtitleCount 4 give 12, 104, 196, 288 and 380.
        /// </summary>
        public void RefreashXAxisLabesPosition()
        {
            for (int i = 0; i < XAxisLableArray.Length; i++)
            {
                float offsetPerc = 0.03f + 0.92f / graphData.XtitleCount * i;

                float x = texParentRect.rect.width * offsetPerc;

                if (XAxisLableArray[i] != null)
                {
                    Text text = XAxisLableArray[i];
                    if (text != null)
                    {
                        text.text = string.Empty  + i;
                        text.name = "XAxis " + i;
                        GraphCommon.SetXAxisLabel(itemType, text);

                        text.GetComponent<RectTransform>().anchoredPosition = new Vector2(texturelocalposition.x + x, texturelocalposition.y);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors CreateYAxisLabes for the X axis, except that the possibly null Text is stored
        /// without a check and the text starts as the index.
        /// </summary>
        void CreateXAxisLabes()
        {
            int xLastAxisNum = graphData.XtitleCount +1;
            XAxisLableArray = new Text[xLastAxisNum];

            for (int i = 0; i < xLastAxisNum; i++)
            {
                float offsetPerc = 0.03f + 0.92f / graphData.XtitleCount * i;

                float x = texParentRect.rect.width * offsetPerc;

                if (XAxisLableArray[i] == null)
                {
                    GameObject xAxisLable = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GRAPHXAXISLABEL);
                    Text text = Common.GetComponet<Text>(xAxisLable);
                    Common.AddChildRecTransform(texParentRect.transform.parent, xAxisLable.transform);
                    if (text != null)
                    {
                        text.text = string.Empty + i;
                        text.name = "XAxis " + i;
                        GraphCommon.SetXAxisLabel(itemType, text);
                    }

                    XAxisLableArray[i] = text;
                    xAxisLable.transform.localPosition = new Vector3(texParentRect.localPosition.x + x, texParentRect.localPosition.y, 0);
                }
            }
        }

        /// <summary>
        /// Rebuilds the tile grid with one tile per curve id that has a table entry. When the data
        /// is hidden, each tile is switched to SetVisColor.
        /// </summary>
        void CreateYValueTiles()
        {
            if (titleGrid == null)
            {
                return;
            }

            // Old children are removed first, so repeated init calls do not duplicate tiles.
            Common.ClearChildren(titleGrid.transform);
           
            for (int i = 0; i < graphData.GraphCurve.Count; i++)
            {

                int graphcurveID = graphData.GraphCurve[i];
                MT_Data_GraphCurve element_curve = TableManager.Instance.TableGraphCurve.GetElement(graphcurveID);
                if (element_curve != null)
                {
                    GameObject obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.PC_GraphColorTitle);
                    if (obj != null)
                    {
                        GraphYValueColorItem y_title = Common.GetComponet<GraphYValueColorItem>(obj);
                        if (y_title != null)
                        {
                            y_title.init(i, element_curve);
                            obj.name = "YValueTile_" + i;
                            SetColorTitle(y_title.gameObject);
                            if (!isGraphAuthorityShow)
                            {
                                y_title.SetVisColor();
                            }

                            _yValueTitleList.Add(y_title);
                        }

                        Common.AddChildRecTransform(titleGrid.transform, y_title.transform);
                    }


                }
            }
        }

        /// <summary>
        /// Clears each tile's contents but keeps the objects and _yValueTitleList, so the next
        /// swing can fill the same tiles.
        /// </summary>
        void ClearYValueTiles()
        {
            if (titleGrid == null)
            {
                return;
            }

            GraphYValueColorItem[] valueTitles = titleGrid.GetComponentsInChildren<GraphYValueColorItem>();
            if (valueTitles != null && valueTitles.Length > 0)
            {
                for (int i = 0; i < valueTitles.Length; i++)
                {
                    valueTitles[i].Clear();
                }
            }
        }

        /// <summary>
        /// Uses progressIndex directly as a sample index into yValuesDic, unlike the progress line,
        /// which subtracts CurveRange[0]. Tiles with no data for their handle type, or an index
        /// past the end of their array, keep their old value.
        /// </summary>
        void RefeashYValueTitles(int progressIndex)
        {
            for (int i = 0; i < _yValueTitleList.Count; i++)
            {
                GraphYValueColorItem y_title = _yValueTitleList[i];
                if (y_title != null)
                {
                    HandleType _type = (HandleType)y_title.data.Type;
                    if (yValuesDic.ContainsKey(_type))
                    {
                        if (curveRange != null)
                        {
                            float[] values = yValuesDic[_type];
                            if (progressIndex < values.Length)
                            {
                                float value = values[progressIndex];

                                // Same length conversion and rounding as the axis labels, so tile
                                // values and axis labels use the same units.
                                if (isMetricUnit == false && graphData.UnitType == (int)GraphUnitEnum.Length)
                                {
                                    value = value / 1000f / 0.0254f;
                                    string str = value.ToString("0.0");
                                    float.TryParse(str, out value);
                                    y_title.RefeashValue(value, "0.0");

                                }
                                else if (isMetricUnit == true && graphData.UnitType == (int)GraphUnitEnum.Length)
                                {
                                    value = value / 10;
                                    string str = value.ToString("0.0");
                                    float.TryParse(str, out value);
                                    y_title.RefeashValue(value, "0.0");
                                }
                                else
                                {
                                    y_title.RefeashValue(value);
                                }
                            }
                        }
                    }
                }
            }
        }

        void CreateP4Line()
        {
            RefreashP4Line();
        }

        void CreateP7Line()
        {
            RefreashP7Line();
        }

        /// <summary>
        /// peakData[3] is a full-swing sample index; subtracting CurveRange[0] turns it into an
        /// index into XRangeValue, and the marker is hidden when it falls outside the current
        /// range. Needs swingClubData and graphCalcData to be set.
        /// </summary>
        void RefreashP4Line()
        {
            int p4Posindex = swingClubData.peakData[3];
          

            int tempindex = p4Posindex - graphCalcData.CurveRange[0];
            if (tempindex < graphCalcData.XRangeValue.Length && tempindex >= 0)
            {
                if (p4_line.gameObject.activeSelf == false)
                {
                    p4_line.gameObject.SetActive(true);
                }

                int max = graphCalcData.XRangeValue.Length;
                float left = textureSize.x * 0.03f;
                float bottom = (textureSize.y * 0.1f);
                float right = (textureSize.x * 0.05f);
                float top = (textureSize.y * 0.03f);
                float tw = textureSize.x;
                float th = textureSize.y;

                // Maps the sample's X value linearly into the 92% of width between the margins.
                // For 400 x 200 and an X range 0 to 2, a value of 1.0 gives 12 + 0.5 × 368 = 196.
                float x = left + (graphCalcData.XRangeValue[tempindex] - graphCalcData.XRangeValue[0]) / (graphCalcData.XRangeValue[max-1] - graphCalcData.XRangeValue[0]) * ((1 - 0.05f - 0.03f) * tw);
                // Height is 90% of the texture minus the top margin (174 for height 200), starting
                // at y equal to the top margin.
                p4_line.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.9f * th-top);
                p4_line.anchoredPosition = new Vector2(x, top);
            }
            else
            {
                if (p4_line.gameObject.activeSelf== true)
                {
                    p4_line.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same placement as RefreashP4Line, for the sample index in peakData[6].
        /// </summary>
        void RefreashP7Line()
        {
            int p7Posindex = swingClubData.peakData[6];

            int tempindex = p7Posindex-graphCalcData.CurveRange[0];
            if (tempindex < graphCalcData.XRangeValue.Length && tempindex >=0)
            {
                if (p7_line.gameObject.activeSelf == false)
                {
                    p7_line.gameObject.SetActive(true);
                }
                int max = graphCalcData.XRangeValue.Length;
                float left = textureSize.x * 0.03f;
                float bottom = (textureSize.y * 0.1f);
                float right = (textureSize.x * 0.05f);
                float top = (textureSize.y * 0.03f);
                float tw = textureSize.x;
                float th = textureSize.y;

                float x = left + (graphCalcData.XRangeValue[tempindex] - graphCalcData.XRangeValue[0]) / (graphCalcData.XRangeValue[max-1] - graphCalcData.XRangeValue[0]) * ((1 - 0.05f - 0.03f) * tw);
                p7_line.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.9f * th - top);
                p7_line.anchoredPosition = new Vector2(x, top);
            }
            else
            {
                if (p7_line.gameObject.activeSelf == true)
                {
                    p7_line.gameObject.SetActive(false);
                }
            }
        }

        void CreateProgressLine()
        {
        }

        /// <summary>
        /// For curves, moves the progress line by the same mapping as the markers and hides it
        /// outside the range. For histograms, it either feeds the three-axis item or forwards the
        /// index to a SwingHistogramGraph.
        /// </summary>
        void RefreashProgressLine(int playindex)
        {
            if (graphType == GraphType.Curve)
            {

                if (graphCalcData == null)
                {
                    return;
                }

                if (graphCalcData.XRangeValue == null)
                {
                    return;
                }

                if (graphCalcData.CurveRange == null)
                {
                    return;
                }

                // The play index is a full-swing sample index, so the range start is subtracted,
                // as for the markers.
                int playRangeIndex = playindex - graphCalcData.CurveRange[0];

                if (graphCalcData.XRangeValue != null && playRangeIndex >= 0 && playRangeIndex < graphCalcData.XRangeValue.Length && baseGraph != null)
                {
                    if (ProgressLine.gameObject.activeSelf == false)
                    {
                        ProgressLine.gameObject.SetActive(true);
                    }

                    float left = textureSize.x * 0.03f;
                    float bottom = (textureSize.y * 0.1f);
                    float right = (textureSize.x * 0.05f);
                    float top = (textureSize.y * 0.03f);
                    float tw = textureSize.x;
                    float th = textureSize.y;

                    float x = left + (graphCalcData.XRangeValue[playRangeIndex] - graphCalcData.XRangeValue[0]) / (graphCalcData.XRangeValue[graphCalcData.XRangeValue.Length - 1] - graphCalcData.XRangeValue[0]) * ((1 - 0.05f - 0.03f) * tw);
                    ProgressLine.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.9f * th - top);
                    ProgressLine.anchoredPosition = new Vector2(x, top);

                }
                else
                {
                    if (ProgressLine.gameObject.activeSelf == true)
                    {
                        ProgressLine.gameObject.SetActive(false);
                    }
                }
            }
            else if (graphType == GraphType.Histogram)
            {
                if (graphData != null)
                {
                    if (graphData.Type == 10 || graphData.Type == 12 || graphData.Type == 13 || graphData.Type == 14)
                    {
                        if (threeAxisGraphItem != null)
                        {
                            // The curve's position i in GraphCurve picks the X, Y or Z axis; only
                            // the first three positions are used, and a skipped entry leaves its
                            // axis untouched.
                            for (int i = 0; i < graphData.GraphCurve.Count; i++)
                            {
                                int graphcurveID = graphData.GraphCurve[i];
                                MT_Data_GraphCurve element_curve = TableManager.Instance.TableGraphCurve.GetElement(graphcurveID);
                                // Curve ids with no table entry are skipped, as in
                                // CreateYValueTiles.
                                if (element_curve == null)
                                {
                                    continue;
                                }
                                HandleType tempHandleType = (HandleType)element_curve.Type;
                                if (yValuesDic.ContainsKey(tempHandleType) && playindex < yValuesDic[tempHandleType].Length && playindex >= 0)
                                {
                                    float tempValue = yValuesDic[tempHandleType][playindex];

                                    if (isMetricUnit == false && graphData.UnitType == (int)GraphUnitEnum.Length)
                                    {
                                        tempValue = tempValue / 1000f / 0.0254f;
                                        string str = tempValue.ToString("0.0");
                                        float.TryParse(str, out tempValue);
                                    }
                                    else if (isMetricUnit == true && graphData.UnitType == (int)GraphUnitEnum.Length)
                                    {
                                        tempValue = tempValue / 10;
                                        string str = tempValue.ToString("0.0");
                                        float.TryParse(str, out tempValue);
                                    }
                                    if (i == 0)
                                    {
                                        // The axis limits come from the graph object's own calc
                                        // data, which UpdateGraph set to the same instance as
                                        // _graphCalcData.
                                        threeAxisGraphItem.UpdateXAxisProgress(tempValue,baseGraph.graphCalcData.CurveLimitDic[(HandleType)element_curve.Type]);
                                    }
                                    else if (i == 1)
                                    {
                                        threeAxisGraphItem.UpdateYAxisProgress(tempValue, baseGraph.graphCalcData.CurveLimitDic[(HandleType)element_curve.Type]);
                                    }
                                    else if (i == 2)
                                    {
                                        threeAxisGraphItem.UpdateZAxisProgress(tempValue, baseGraph.graphCalcData.CurveLimitDic[(HandleType)element_curve.Type]);
                                    }
                                }
                            }
                            // Returning here keeps the histogram branch below from also running
                            // for three-axis panels.
                            return;
                        }
                    }
                }
                if (baseGraph != null)
                {
                    if (baseGraph is SwingHistogramGraph)
                    {
                        SwingHistogramGraph _h_graph = baseGraph as SwingHistogramGraph;
                        _h_graph.UpdateProgress(playindex);
                    }
                }
            }
        }

        void ClearPLineAndProgressLine()
        {
            p4_line.gameObject.SetActive(false);
            p7_line.gameObject.SetActive(false);
            ProgressLine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the localized table name and a font size per grid type; other grid types keep the
        /// label's current size.
        /// </summary>
        void RefreashTitleText()
        {
            if (graphData != null)
            {
                tableNamelabel.text = MT_Data_Extension.GetLocalizedTableName(graphData);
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

        void RefreashUnitText()
        {

            if (graphData != null)
            {
                // The localized prefix falls back to "Error Language!" when the key is missing,
                // followed by the unit name for the table's unit type and the current unit system.
                unitLabel.text = LanguageCommon.GetValue("Common.Unit.Title", "Error Language!") + GraphCommon.GetUnitString((GraphUnitEnum)graphData.UnitType, isMetricUnit);
            }
        }

        /// <summary>
        /// Sizes the colour swatch relative to the tile's text for this grid type, and only when
        /// the tile has both an Image and a Text.
        /// </summary>
        void SetColorTitle(GameObject _obj)
        {
            Text sText = _obj.GetComponentInChildren<Text>();
            if (sText != null)
            {

            }

            Image sImage = _obj.GetComponentInChildren<Image>();
            if (sImage != null && sText !=null)
            {
                GraphCommon.GetTitleColorSpriteSize(itemType, sImage.GetComponent<RectTransform>(), sText);

            }
        }
        #endregion

        #region Drag Range
        /// <summary>
        /// Allows a new drag selection only on curve panels in the big or full layout, after the
        /// widget and data stages have run, and while no range is active.
        /// </summary>
        public bool isDrag()
        {
            if (isInitWidget && isUpdate && graphType == GraphType.Curve)
            {
                if (itemType == GraphGridType.SimpleBig || itemType == GraphGridType.SimpleFull)
                {
                    if (isDragRang == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Orders the two drag positions, ignores spans of 0.005 or less, and cuts graphCalcData to
        /// the range. For example (0.6, 0.2) becomes 0.2 to 0.6, while 0.300 to 0.303 is ignored.
        /// </summary>
        public void SetCurveRange(float _arg1, float _arg2)
        {
            if (baseGraph != null)
            {
                if (baseGraph is SwingCurveImageFactory)
                {
                    float arg1 = _arg1;
                    float arg2 = _arg2;

                    if (_arg1 < _arg2)
                    {
                        arg1 = _arg1;
                        arg2 = _arg2;
                    }
                    else
                    {
                        arg1 = _arg2;
                        arg2 = _arg1;
                    }

                    if (arg2-arg1 <= 0.005f)
                    {
                        return;
                    }

                    isDragRang = true;
                    itemButtonUI.SetDraButtonColor(true);
                    // The cut must happen before the texture request, since the factory renders
                    // from graphCalcData.
                    graphCalcData.CutOutData(arg1, arg2);
                    SwingCurveImageFactory imageFactory = baseGraph as SwingCurveImageFactory;
                    // The return value is not used here; the cut image and the new axis labels are
                    // applied when GraphOver receives the CurveRange message.
                    imageFactory.GetRangeCurveTexture(itemType, graphType, graphCalcData);
                }
            }
        }
        #endregion
    }
}
