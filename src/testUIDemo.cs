/*
 * Demo bootstrap that copies inspector settings into ClientConfig, initializes ApplicationUI,
 * opens the main window and instantiates the main center UI prefab. After that, the only IMGUI
 * control is "Load Data". It picks graph table element 1 and the first hit config, then asks
 * DataManager to read the swing data asynchronously. The reader callback builds swingClubData,
 * rewrites the file under the current data version when they differ, and stamps each hit frame
 * with an index and a time. Update forwards three time deltas to the shared UpdateComponentManager
 * every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using DG.Tweening;
using zalroVex;
using zalroVex.Data;
using Client.Utils;
using UnityEngine;
using Client.TableConversion;
using zalroVex.Graph;
using zalroVex.UI.Pad;
using System.IO;
using Client.MiniJson.Extension;

public class testUIDemo : MonoBehaviour
{
    /// <summary>
    /// Copied into ClientConfig by Start; skinType is not, since the skin comes from PlayerPrefs.
    /// </summary>
    public EnumClientType clientType = EnumClientType.WINPAD;
    public EnumSkinSetting skinType = EnumSkinSetting.Normal;
    public EnumLanguage language;
    public LogManager.LOGLEVEL logLevel = LogManager.LOGLEVEL.INFO;
    public string Version = "1.0.20160801";
    [Range(0, 100)] public int NetVersion;
    /// <summary>
    /// Replaced by the DataManager singleton in Start.
    /// </summary>
    public DataManager _data;
    public GraphShowGrade graphShowGrade = GraphShowGrade.Lite;


    public RectTransform itemRectrans;

    /// <summary>
    /// Last realtimeSinceStartup sample used to compute the real frame delta.
    /// </summary>
    public float realTime;
    private GraphGridType currentGridType = GraphGridType.SimpleVec;

    private GraphType currentGraphType = GraphType.Curve;

    public HitConfigData CurrentHitConfigData;

    /// <summary>
    /// Graph item used by InitImageGraph and UpdateImageGraph; assigned in the inspector.
    /// </summary>
    public ScrollCurveImageGraphItem _item;
    public SwingClubData swingClubData;
    /// <summary>
    /// Set on each "Load Data" click rather than in Start.
    /// </summary>
    private MT_Data_Graph graphData;
    private float currentValue;
    private float currentFrame;

    private SwingCurveImageFactory curveImageFatory;


    void Start()
    {
        ClientConfig.clientType = clientType;
        // A stored 1 selects Normal; anything else, including the default 0 for a missing key,
        // selects PushingBlack.
        ClientConfig.skinType = PlayerPrefs.GetInt("SkinColorValue") == 1 ? EnumSkinSetting.Normal : EnumSkinSetting.PushingBlack;
        ClientConfig.language = this.language;
        ClientConfig.NetVesrion = NetVersion;
        ClientConfig.Version = Version;
        ClientConfig.graphShowGraph = graphShowGrade;
        MonoSingleton<LogManager>.Instance.setLogLevel(logLevel);

        _data = Singleton<DataManager>.Instance;
        #region Initiation
        // ApplicationUI is initialized before any window is opened through it.
        Singleton<ApplicationUI>.Instance.init();
        #endregion

        // Opens the main UI window with no show effect and the two flags false and true.
        Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_MAINUI,
                                                    SHOW_EFFECT.NONE,
                                                    false, true);
        // Instantiated from a resource enum and kept only in a local; no parent is passed here.
        GameObject centerui = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_MAINCENTERUI);
    }

    #region Update  === methd
    /// <summary>
    /// Computes frame, fixed and real deltas and passes them to UpdateComponentManager; called from
    /// Update.
    /// </summary>
    public void update()
    {
        //this is get the timing from unity we need code below to update our timing...
        float dt = Time.deltaTime; //interval between frames...
        float fdt = Time.fixedDeltaTime; //the time the phisics engine can do depending on what we are giving it..., usually about 1/60..
        float now = Time.realtimeSinceStartup; //the time since the start of the game...
        // Real time since the previous call, for example 10.50 minus 10.48 gives 0.02.
        float drt = now - realTime;//real delta time..., about 1/60 but all over the place...
        // Saved after use so the next call measures from this frame.
        realTime = now;

        Singleton<UpdateComponentManager>.Instance.update(dt, fdt, drt);
    }
    #endregion Update


    void OnGUI()
    {

        if (GUILayout.Button(" Load Data"))
        {
            // Table element 1 is fetched on every click, before the data request.
            graphData = TableManager.Instance.TableGraph.GetElement(1);
            // Indexing an empty list throws; the check below catches only a null first entry.
            CurrentHitConfigData = _data.HitConfigDataList[0];
            if (CurrentHitConfigData != null)
            {
                // Asynchronous; the result comes back through OnSwingClubDataReaderEventStatus.
                Singleton<DataManager>.Instance.AsyncReadSwingClubData(CurrentHitConfigData, OnSwingClubDataReaderEventStatus);
            }
            else
            {
                Debug.LogError("CurrentHitConfigData is null");
            }
        }
    }



    /// <summary>
    /// Coroutine that logs, reads the returned texture into a local and finishes at once.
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
        // Records the types, tears down the old graph, then rebuilds it with graphData, the
        // widgets and the camera settings, in that order.
        currentGridType = gridType;
        currentGraphType = type;
        _item.Destroy();
        _item.initUI(0, graphData, gridType, type);
        _item.initGraphWidget();
        _item.RefreashCamreaSettings();
    }


    /// <summary>
    /// Feeds data only when present, but always sets play progress to 100.
    /// </summary>
    private void UpdateImageGraph(SwingClubData swingClubData)
    {
        if (swingClubData != null)
        {
            _item.UpdateGraph(swingClubData);
        }
        _item.UpdatePlayProgress(100);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshData(GraphGridType gridType, GraphType type)
    {
        // Updates the recorded types without rebuilding _item.
        currentGridType = gridType;
        currentGraphType = type;
    }



    void Update()
    {
        // Drives the shared update each frame.
        update();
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
        // Progressing and Failed states do nothing.
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                // Ignores callbacks whose file name is neither the plain nor the encrypted swing
                // file of the current config.
                if (fname.Equals(CurrentHitConfigData.GetSwingDataFileName()) || fname.Equals(CurrentHitConfigData.GetEncryptSwingDataFileName()))
                {
                    var dict = data as Dictionary<string, object>;
                    var dataVersionCode = dict.GetInteger("DataVersionCode");
                    // Parsed with the file's own version code.
                    swingClubData = new SwingClubData(dict, dataVersionCode);
                    // On a version mismatch the plain file is removed and the data is written to
                    // the encrypted name at the current version.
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
                    // After any rewrite has started, each frame gets index i and time i over
                    // frames per second times inserted frames; at 60 and 2, frame 30 is 0.25 s.
                    for (int i = 0; i < swingClubData.hitData.Count; i++)
                    {
                        swingClubData.hitData[i].totalIndex = i;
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
