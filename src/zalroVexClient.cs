using Client.Utils;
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
        new GameObject("Base").AddComponent<Base>();
        // The scene objects of the other parts come here as their parts join the build:
        // DependencyInjection, SenserManager, PeopleMag with its People, PeopleShowMag, CameraMag.
        // The web back end's scene objects (found by type), its addresses from the UrlConfig table, and the
        // web player's plug-in that a hosting page sends its calls to.
        new GameObject("BgNetManagerSimple").AddComponent<PritaTix.client.BgNetManagerSimple>();
        new GameObject("NetSynchronization").AddComponent<PritaTix.client.NetSynchronization>();
        new GameObject("WebPlayerPlugin").AddComponent<WebPlayerPlugin>();
        dataManager.SetUrlConfig();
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
