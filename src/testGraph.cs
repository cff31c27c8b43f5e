/*
 * Test harness that copies inspector settings into the global ClientConfig and loads swing club
 * data asynchronously. It then lets a tester render that data through one image graph item in
 * several grid and graph layouts, using IMGUI buttons. Start writes the config and caches graph
 * table element 14. "Load Data" requests the first hit config's swing file, and the reader
 * callback builds swingClubData, rewrites the file when its data version differs, and stamps every
 * hit frame with an index and a time. Each layout button resizes itemRectrans, rebuilds the item
 * through InitImageGraph, then feeds it swingClubData through UpdateImageGraph. If no data has
 * arrived yet, the graph is rebuilt without data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Client.Utils;
using zalroVex;
using System.IO;
using Client.TableConversion;
using Client.MiniJson.Extension;
using zalroVex.Data;
using zalroVex.Graph;
using zalroVex.UI.Pad;

public class testGraph : MonoBehaviour
{
    /// <summary>
    /// Inspector values copied into ClientConfig by Start; skinType is not among them, because
    /// Start reads the skin from PlayerPrefs instead.
    /// </summary>
    public EnumClientType clientType = EnumClientType.WINPAD;
    public EnumSkinSetting skinType = EnumSkinSetting.Normal;
    public EnumLanguage language;
    public LogManager.LOGLEVEL logLevel = LogManager.LOGLEVEL.INFO;
    public string Version = "1.0.20160801";
    [Range(0, 100)] public int NetVersion;
    /// <summary>
    /// Replaced in Start by the DataManager singleton, so whatever the inspector held here does not
    /// survive startup.
    /// </summary>
    public DataManager _data;
    public GraphShowGrade graphShowGrade = GraphShowGrade.Lite;


    /// <summary>
    /// Resized by every layout button before the item is rebuilt.
    /// </summary>
    public RectTransform itemRectrans;

    /// <summary>
    /// Last realtimeSinceStartup sample; starting from 0, the first real delta equals the whole
    /// time since startup.
    /// </summary>
    public float realTime;
    /// <summary>
    /// Recorded by InitImageGraph and RefreshData.
    /// </summary>
    private GraphGridType currentGridType = GraphGridType.SimpleVec;
    private GraphType currentGraphType = GraphType.Curve;
    public HitConfigData CurrentHitConfigData;

    /// <summary>
    /// The one graph item that every layout button, the slider, Clear and Destroy act on; it must
    /// be assigned in the inspector.
    /// </summary>
    public ScrollCurveImageGraphItem _item;
    /// <summary>
    /// Filled by the reader callback; null until a load succeeds.
    /// </summary>
    public SwingClubData swingClubData;
    /// <summary>
    /// Table row handed to initUI on every rebuild.
    /// </summary>
    private MT_Data_Graph graphData;
    /// <summary>
    /// Slider position, kept between IMGUI passes so the slider holds its value.
    /// </summary>
    private float currentValue;
    private float currentFrame;

    private SwingCurveImageFactory curveImageFatory;


    void Start()
    {
        ClientConfig.clientType = clientType;
        // A stored 1 selects Normal; any other value, including the 0 that GetInt returns for a
        // missing key, selects PushingBlack.
        ClientConfig.skinType = PlayerPrefs.GetInt("SkinColorValue") == 1 ? EnumSkinSetting.Normal : EnumSkinSetting.PushingBlack;
        ClientConfig.language = this.language;
        ClientConfig.NetVesrion = NetVersion;
        ClientConfig.Version = Version;
        ClientConfig.graphShowGraph = graphShowGrade;
        MonoSingleton<LogManager>.Instance.setLogLevel(logLevel);
        _data = Singleton<DataManager>.Instance;
        // Fetched once here and reused by every InitImageGraph call.
        graphData = TableManager.Instance.TableGraph.GetElement(14);
    }

    /// <summary>
    /// Receives a finished graph broadcast, logs its fields and shows its texture; a null object is
    /// ignored.
    /// </summary>
    public void GraphOver(ImageGraphBroadcastObject o)
    {
        if (o != null)
        {
            Debug.LogFormat("state:{0}  gridType:{1} graphType:{2} swingid:{3} tableType:{4}", o.state, o.gridType, o.graphType, o.swingid, o.tableType);
            if (o.texture != null)
            {
                // Only replaced when a texture comes back, so a missing one leaves the previous
                // image on screen.
                _item.texture.texture = o.texture;
            }
        }
    }

    /// <summary>
    /// Called from Update each frame; gathers three time deltas and forwards them to the shared
    /// UpdateComponentManager.
    /// </summary>
    public void update()
    {
        //this is get the timing from unity we need code below to update our timing...
        float dt = Time.deltaTime; //interval between frames...
        float fdt = Time.fixedDeltaTime; //the time the phisics engine can do depending on what we are giving it..., usually about 1/60..
        float now = Time.realtimeSinceStartup; //the time since the start of the game...
        // For example, now 10.50 and realTime 10.48 give drt 0.02.
        float drt = now - realTime;//real delta time..., about 1/60 but all over the place...
        // Stored after drt is computed so the next frame measures from this one.
        realTime = now;

        Singleton<UpdateComponentManager>.Instance.update(dt, fdt, drt);
    }

    /// <summary>
    /// IMGUI may run several times per frame; each Button returns true only on the pass that
    /// handles the click.
    /// </summary>
    void OnGUI()
    {

        if (GUILayout.Button(" Load Data"))
        {
            
            // An empty list makes the indexer throw; the check below handles only a null first
            // entry.
            CurrentHitConfigData = _data.HitConfigDataList[0];
            if (CurrentHitConfigData != null)
            {
                // Returns at once; the data arrives later through
                // OnSwingClubDataReaderEventStatus.
                Singleton<DataManager>.Instance.AsyncReadSwingClubData(CurrentHitConfigData,OnSwingClubDataReaderEventStatus);
            }
            else
            {
                Debug.LogError("CurrentHitConfigData is null");
            }
        }

        if (GUILayout.Button("从磁盘加载所有的坐标轴纹理"))
        {
            // This button only asks GraphManager for the Curve factory; any loading happens inside
            // that call.
            MonoSingleton<GraphManager>.Instance.CreateGraphFactory(GraphType.Curve);
        }

        if (GUILayout.Button("保存所有的坐标轴纹理"))
        {
            // Saving works on the factory returned by the same creation call.
            MonoSingleton<GraphManager>.Instance.CreateGraphFactory(GraphType.Curve).SaveAllCoordinateTexture();
        }



        currentValue = GUILayout.HorizontalSlider(currentValue, 0, 100);     
        // Scrubbing is skipped until the item reports that it holds data.
        if (_item.IsUpdatedData())
        {
            // Maps 0..100 onto the X range; with 240 values, 50 gives frame 120 and 100 gives 240,
            // the length itself. This local shadows the field of the same name.
            int currentFrame = (int)((currentValue / 100) * _item.XRangeValue.Length);
            _item.UpdatePlayProgress(currentFrame);
        }
        //==============================================  
        //GraphGridType.SimpleVec  小直方图
        //==============================================

        if (GUILayout.Button("GraphGridType.SimpleVec  Histogram"))
        {
            // Despite its label, this button builds a SimpleFull histogram at 1280 by 630.
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1280);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 630);
            // As in every layout button, the rect is sized first, then the item is rebuilt, then
            // the data is fed.
            InitImageGraph(GraphGridType.SimpleFull, GraphType.Histogram);
            UpdateImageGraph(swingClubData);
        }


        if (GUILayout.Button("GraphGridType.SimpleVec  Histogram1"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 194);
            // Same 360 by 194 size as the SimpleVec curve button, but drawn as a histogram.
            InitImageGraph(GraphGridType.SimpleVec, GraphType.Histogram);
            UpdateImageGraph(swingClubData);
        }


        if (GUILayout.Button("GraphGridType.SimpleVec  Histogram2"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 149);
            // Labelled SimpleVec but builds SimpleHorizontal at 180 by 149.
            InitImageGraph(GraphGridType.SimpleHorizontal, GraphType.Histogram);
            UpdateImageGraph(swingClubData);
        }

        if (GUILayout.Button("GraphGridType.SimpleVec"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 194);
            InitImageGraph(GraphGridType.SimpleVec, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }


        //==============================================  
        //GraphGridType.SimpleBig       最中间的大曲线
        //==============================================

        if (GUILayout.Button("GraphGridType.SimpleBig"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 540);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 406);
            // SimpleBig uses a 540 by 406 rect.
            InitImageGraph(GraphGridType.SimpleBig, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }
        //==============================================  
        //GraphGridType.SimpleHorizontal        横向曲线
        //==============================================

        if (GUILayout.Button("GraphGridType.SimpleHorizontal"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 149);
            // SimpleHorizontal curve, same size as the Histogram2 button.
            InitImageGraph(GraphGridType.SimpleHorizontal, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }
        //==============================================  
        //GraphGridType.SimpleFull      大曲线
        //==============================================

        if (GUILayout.Button("GraphGridType.SimpleFull"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1280);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 630);
            // SimpleFull curve, same size as the first histogram button.
            InitImageGraph(GraphGridType.SimpleFull, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }

        //==============================================  
        //GraphGridType.CompareVec      上一次和这一次的对比曲线
        //==============================================

        if (GUILayout.Button("GraphGridType.CompareVec"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 540);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 289);
            // CompareVec uses a 540 by 289 rect.
            InitImageGraph(GraphGridType.CompareVec, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }

        if (GUILayout.Button("GraphGridType.CompareVecBig"))
        {
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1280);
            itemRectrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 314);
            // CompareVecBig keeps the full 1280 width at only 314 high.
            InitImageGraph(GraphGridType.CompareVecBig, GraphType.Curve);
            UpdateImageGraph(swingClubData);
        }

        if (GUILayout.Button("item clear"))
        {
            // Both act on the item directly; the next layout button calls Destroy again before
            // initUI.
            _item.Clear();
        }


        if (GUILayout.Button("item destory"))
        {
            _item.Destroy();
        }

    }

    /// <summary>
    /// Coroutine that logs, reads the texture of a GraphShotReturnObject into a local and ends in
    /// the same step through yield break.
    /// </summary>
    private IEnumerator LoadCoordinateTextureOver(object o)
    {
        Debug.LogError("=================LoadCoordinateTextureOver====================");
        if (o != null)
        {
            GraphShotReturnObject returnObject = o as GraphShotReturnObject;
            Texture2D _texture = returnObject.texture;
        }
        yield break;
    }



    /// <summary>
    /// 初始化
    /// </summary>
    private void InitImageGraph(GraphGridType gridType, GraphType type)
    {
        // Records the chosen types, destroys the previous graph, then rebuilds with graphData,
        // initializes the widgets and refreshes the camera, in that order.
        currentGridType = gridType;
        currentGraphType = type;
        _item.Destroy();
        _item.initUI(0, graphData, gridType, type);
        _item.initGraphWidget();
        _item.RefreashCamreaSettings();
    }


    /// <summary>
    /// With null data the graph update is skipped, but play progress is still set.
    /// </summary>
    private void UpdateImageGraph(SwingClubData swingClubData)
    {
        if (swingClubData != null)
        {
            _item.UpdateGraph(swingClubData);
        }
        // The same call the slider makes with a computed frame, here with a fixed 100.
        _item.UpdatePlayProgress(100);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshData(GraphGridType gridType, GraphType type)
    {
        // Records the types only; unlike InitImageGraph, it leaves _item untouched.
        currentGridType = gridType;
        currentGraphType = type;
    }



    /// <summary>
    /// Unity frame callback; drives the shared update, and the A key only logs a message.
    /// </summary>
    void Update()
    {
        update();
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError(" 从磁盘加载所有的坐标轴纹理");

        }
    }

    #region Load Item  SwingData
    /// <summary>
    /// 读取CurrentShotData
    /// </summary>
    /// <param name="fname"></param>
    /// <param name="dtype"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>

    public void OnSwingClubDataReaderEventStatus(String fname, FileDataType dtype, FileTaskStatus status, System.Object data)
    {
        // Only Success does work; Progressing and Failed are ignored.
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                // Accepts a callback only for the current config's plain or encrypted swing file
                // name.
                if (fname.Equals(CurrentHitConfigData.GetSwingDataFileName()) || fname.Equals(CurrentHitConfigData.GetEncryptSwingDataFileName()))
                {
                    // An as cast, so non-dictionary data becomes null.
                    var dict = data as Dictionary<string, object>;
                    var dataVersionCode = dict.GetInteger("DataVersionCode");
                    // Built with the file's own version code so that older layouts are read by
                    // their own rules.
                    swingClubData = new SwingClubData(dict, dataVersionCode);
                    // On a mismatch the plain file is deleted and the data is written to the
                    // encrypted name, serialized with the client's current code. For example, a
                    // file at version 3 under client version 4 is rewritten at 4.
                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        //============删除旧文件
                        fname = CurrentHitConfigData.GetSwingDataFileName();
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = CurrentHitConfigData.GetEncryptSwingDataFileName();
                        //========写入新文件
                        MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, //must ignore case
                                                                                       swingClubData.Serialize(ClientConfig.DataVersionCode));

                    }
                    // Runs after the rewrite has started. Each frame gets its index and a time of
                    // i divided by frames per second times inserted frames: at 60 and 2, frame 30
                    // gets 0.25 s.
                    for (int i = 0; i < swingClubData.hitData.Count; i++)
                    {
                        swingClubData.hitData[i].totalIndex = i;
                        // i * 1f keeps the division in floating point.
                        swingClubData.hitData[i].time = i * 1f / (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
                    }
                    Debug.LogError("OnSwingClubDataReaderEventStatus  ");
                }
                break;
            case FileTaskStatus.Failed:
                break;
        }

    }
    #endregion LoadSwingData
}
