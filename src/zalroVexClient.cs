using Client.Utils;
using PritaTix.client;
using UnityEngine;
using UnityEngine.EventSystems;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

/// <summary>
/// The start of the program, the component the scene held: sets the client settings, copies the
/// config data, creates what the scene held and opens the main window, then drives the update
/// components every frame. MainUI reads the client type from it.
/// </summary>
public class zalroVexClient : MonoBehaviour
{
    public EnumClientType clientType = EnumClientType.WINPAD;
    public EnumSkinSetting skinType = EnumSkinSetting.Normal;
    public EnumLanguage language = EnumLanguage.English;
    public LogManager.LOGLEVEL logLevel = LogManager.LOGLEVEL.INFO;
    public string Version = "1.0.20160801";
    [Range(0, 100)] public int NetVersion;
    public GraphShowGrade graphShowGrade = GraphShowGrade.Lite;

    private DataManager dataManager;
    private float realTime;

    public static zalroVexClient Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        MonoSingleton<MainBehaviour>.Instance.MainMono = this;
        // Client settings come first: ResourceDefine fixes its table on the first lookup.
        ClientConfig.clientType = clientType;
        ClientConfig.skinType = skinType;
        ClientConfig.language = language;
        ClientConfig.NetVesrion = NetVersion;
        ClientConfig.Version = Version;
        ClientConfig.graphShowGraph = graphShowGrade;
        ClientConfig.modelType = (EnumModelType)PlayerPrefs.GetInt(PlayerPrefsConfig.KEY_Model_TYPE, 0);
        ClientConfig.wearMode = (EnumWearMode)PlayerPrefs.GetInt(PlayerPrefsConfig.KEY_WEAR_MODE, 0);
        MonoSingleton<LogManager>.Instance.setLogLevel(logLevel);
        // The UI's clicks go through EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The tables must be in ConfigDataPath/table before anything reads them.
        FileHelper.CopyConfigData(true, OnConfigDataCopied);
        FileHelper.CopyPersistentsData();
        FileHelper.CopyPrivateData();
    }

    private void OnConfigDataCopied()
    {
        dataManager = Singleton<DataManager>.Instance;
        dataManager.SetUrlConfig();
        // What the scene held: the config, the hub device and the sensors, the figures and cameras,
        // and the web parts; the figures read the config and the sensors as they start.
        new GameObject("Base").AddComponent<Base>();
        new GameObject("DependencyInjection").AddComponent<DependencyInjection>();
        new GameObject("SenserManager").AddComponent<SenserManager>();
        Instantiate(Resources.Load<GameObject>("Scene/SwingScene"));
        Instantiate(Resources.Load<GameObject>("Scene/TrainCircle"));
        new GameObject("BgNetManagerSimple").AddComponent<BgNetManagerSimple>();
        new GameObject("NetSynchronization").AddComponent<NetSynchronization>();
        new GameObject("WebPlayerPlugin").AddComponent<WebPlayerPlugin>();
        Singleton<ApplicationUI>.Instance.init();
        Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_MAINUI, SHOW_EFFECT.NONE, false, true);
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        Singleton<UpdateComponentManager>.Instance.update(Time.deltaTime, Time.fixedDeltaTime, now - realTime);
        realTime = now;
    }
}
