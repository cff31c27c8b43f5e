/*
 * Central store of folder and file names and the platform-dependent paths built from them, plus
 * readers for table data. Four roots are chosen from Application.platform: PersistentsDataPath,
 * ConfigDataPath and CacheDataPath are built once and cached in static fields, while
 * PrivateDataPath is recomputed on every read. The folder properties such as
 * PersistentTableDataPath join one directory name onto a root, pass it through
 * FileHelper.FormatPath and cache it, so the first access fixes both the root and the name fields
 * it read. GetBuffer reads raw table bytes from disk, ReadString reads 0x00-terminated strings,
 * and ReadJsonData loads a Resources text asset into a Json_BasicInfo.
 */
using System.Collections.Generic;
using Client.Utils;
using zalroVex.Data;
using UnityEngine;

public class CommonVariable
{
    public const string isNeedUpdateSoft = "isNeedUpdateSoft";
    /// <summary>
    /// TrimPathSeperator strips only this character, so backslashes at either end are kept.
    /// </summary>
    public const char FilePathSeperator = '/';

    /// <summary>
    /// Public and mutable, but read into the roots only when a root is first built; changing them
    /// afterwards leaves every cached path on the old names.
    /// </summary>
    public static string CompanyName   = "zalroVex";
    public static string ProductName   = "zalroVexPro";

    /// <summary>
    /// Single folder names, each joined with '/' onto a root by the matching path property.
    /// </summary>
    public static string DataTableDirectory = "table";
    public static string DataSceneDirectory = "scene";
    public static string ResourceDirectory  = "resources";
    public static string UserDataDirectory  = "userdata";
	public static string VdeosDirectory = "videos";
    public static string ConfigDirectory = "config";
    public static string HitDataDirectory = "hitdata";
    public static string HandDataDirectory = "handdata";
    public static string TestDataDirectory = "testdata";
    public static string BlankDataDirectory = "blankdata";
    public static string TourSwingDirectory = "TourSwings";
    public static string PrivateDirectory = "zalroVexPro";
    public static string LogDirectory = "log";
    /// <summary>
    /// GetBuffer appends this to the table name: GetBuffer("items") reads PersistentTableDataPath +
    /// "/items.txt".
    /// </summary>
    public static string TableExtension = ".txt";
    public static string CommentDirectory = "Comment";
    public static string FlighScopeDataDirectoryOld = "FlighScopeData";
    public static string FlighScopeDataDirectory = "RadarData";
    public static string SnapShotDirectory = "SnapShot";
    public static string SwingDataDirectory = "SwingData";
    public static string TestGaugeDataDirectory = "TestGaugeData";
    public static string GraphCacheDirectory = "TempGraphCache";
    public static string UsersDataFileName = "UserInfo";
    public static string HitHistoryFileName = "HitDatas";
    public static string SwingMappingFileName = "swingMapping";
    public static string TestMappingFileName = "testMapping";
    public static string BlankMappingFileName = "blankMapping";
    public static string RightHandInit = "RightHandInit";
    public static string RightHandGrip = "RightHandGrip";
    public static string RightHandTest = "RightHandTest";
    public static string LeftHandInit = "LeftHandInit";
    public static string LeftHandGrip = "LeftHandGrip";
    public static string LeftHandTest = "LeftHandTest";

    /// <summary>
    /// File names joined as PrivateDataPath/PrivateDirectory/name by SecurityKeyPath,
    /// UserDataTxtPath and UserDataSynPath.
    /// </summary>
    private static string SecurityKeyName = "SecurityKey.sk";
    private static string UserDataTxt = "userData.txt";
    private static string UserDataSync = "userData.txt.sync";
    /// <summary>
    /// Evaluated once during static initialization; Environment.GetFolderPath returns an empty
    /// string when the platform has no such folder.
    /// </summary>
    public static string LocalAppDataDirPersonal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
    public static string NetBaseConfigFileName = "NetBaseConfig.xml";
    public static string BaseConfigFileName = "BaseConfig.xml";
    public static string privateListFileName = "private.txt";
    public static string configListFileName = "config.txt";
    public static string persistensListFileName = "persistens.txt";

    #region 软件升级
    /// <summary>
    /// Joined as PrivateDataPath/PrivateDirectory/name by the two update path properties further
    /// down.
    /// </summary>
    private static string SoftwareUpdateConfigFileName = "NewVersionInfo.txt";
    private static string UpdatestSoftCatalog = "UpdatestzalroVexPro";
	/// <summary>
	/// On Android this name replaces the whole private layout and sits directly under the external
	/// storage root.
	/// </summary>
	private static string AndroidPrivateData = ".AndroidPrivate";
    #endregion

    /// <summary>
    /// Null or empty means not yet built; the getters test with IsNullOrEmpty, so a root that
    /// resolved to an empty string would be rebuilt on every read.
    /// </summary>
    private static string _persistentDataPath = null;
    private static string _configDataPath = null;
    private static string _privateDataPath = null;
    private static string _cacheDataPath = null;
    private static string _persistentTableDataPath = null;
    private static string _persistentSceneDataPath = null;
    private static string _persistentResourcePath = null;
    private static string _persistentUserDataPath = null;
    private static string _persistentConfigDataPath = null;
    private static string _handConfigDataPath = null;
    private static string _persistentHitDataPath = null;
    private static string _persistentTestDataPath = null;
    private static string _persistentBlankDataPath = null;
    /// <summary>
    /// These three must start as string.Empty, because their getters compare with string.Empty; a
    /// null start value would fail that test and the getter would return null.
    /// </summary>
    private static string _SecurityKeyPath = string.Empty;
    private static string _UserDataTxtPath = string.Empty;
    private static string _UserDataSynPath = string.Empty;
    private static string _persistentTourSwingsPath = null;
    private static string _persistentLogPath = null;
    private static string _graphCachePath = null;

    public static string PersistentsDataPath
    {
        get
        {
            // Built on the first read and kept for the rest of the domain's life; the platform is
            // checked only at that moment.
            if(string.IsNullOrEmpty(_persistentDataPath))
            {
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    // The Windows editor and the Windows player share a fixed root at the top of
                    // drive C, whatever the location of the project or executable.
                    _persistentDataPath = string.Format("c:/{0}/{1}", CompanyName,  ProductName);
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
                {
                    // The macOS editor uses a fixed absolute desktop folder, not the project
                    // folder.
                    _persistentDataPath = string.Format("/Users/devuser/Desktop/{0}/{1}", CompanyName, ProductName);
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    // Android uses the external storage root rather than
                    // Application.persistentDataPath.
                    _persistentDataPath = string.Format("/mnt/sdcard/{0}/{1}", CompanyName, ProductName);
                }
				else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
				{
					_persistentDataPath = string.Format("c:/{0}/{1}", CompanyName, ProductName);
				}
				else
				{
					// Every platform not listed above, such as iOS or the macOS and Linux players,
					// nests the names under Application.persistentDataPath.
					_persistentDataPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, CompanyName, ProductName);
				}

    			// Every branch result passes through FileHelper.FormatPath once before caching,
    			// and each folder path below is built from this formatted form.
    			_persistentDataPath = Client.Utils.FileHelper.FormatPath(_persistentDataPath);
            }

            return _persistentDataPath;
        }
    }
    
    /// <summary>
    /// Root for tables and config. In the Windows editor the first access decides the value. In
    /// play mode it is a folder beside the project (dataPath/../zalroVex/zalroVexPro); otherwise it
    /// is streamingAssetsPath. That choice stays cached until the domain reloads.
    /// </summary>
    public static string ConfigDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_configDataPath))
            {
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    if (UnityEngine.Application.isPlaying)
                    {
                        // In the editor Application.dataPath is the project's Assets folder: with
                        // Assets at P/Assets, the root becomes P/CompanyName/ProductName.
                        _configDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
                    }
                    else
                    {
                        _configDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}", UnityEngine.Application.streamingAssetsPath));
                    }
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
                {
                    _configDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    _configDataPath = string.Format("/mnt/sdcard/{0}/{1}", CompanyName, ProductName);
                }
				else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
				{
					// In a Windows player Application.dataPath is the executable's _Data folder,
					// so the root is created next to the executable.
					_configDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
				}
				else
				{
					// This is the same fallback as PersistentsDataPath, so on these platforms the
					// config and persistent roots coincide.
					_configDataPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, CompanyName, ProductName);
				}   					
				// Every branch is formatted here, including the Android and fallback strings that
				// were not formatted inside their own branch.
				_configDataPath = Client.Utils.FileHelper.FormatPath(_configDataPath);	
            }
            return _configDataPath;
        }
    }

    public static string PrivateDataPath
    {
        get 
        {
            // No cache check: the platform branches run on every read and overwrite
            // _privateDataPath each time.
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                // Windows uses the machine-wide common application data folder; this root is not
                // passed through FormatPath, so it keeps the separators GetFolderPath returns.
                _privateDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            }
            else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
            {
                _privateDataPath = string.Format("/Users/devuser/Desktop/{0}/{1}", CompanyName, ProductName);
            }
            else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
				// Android uses AndroidPrivateData directly under external storage instead of
				// CompanyName and ProductName.
				_privateDataPath = string.Format("/mnt/sdcard/{0}", AndroidPrivateData);
            }
			else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
			{
				_privateDataPath =System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			}
			else
			{
				_privateDataPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, CompanyName, ProductName);
			}

            return _privateDataPath;
        }
    }

    public static string CacheDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_cacheDataPath))
            {
                // Unlike ConfigDataPath, the Windows editor branch ignores play mode, so outside
                // play mode this root differs from ConfigDataPath there.
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    _cacheDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
                {
                    _cacheDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
                }
                else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    _cacheDataPath = string.Format("/mnt/sdcard/{0}/{1}", CompanyName, ProductName);
                }
				else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
				{
					_cacheDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, CompanyName, ProductName));
				}
				else
				{
					_cacheDataPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, CompanyName, ProductName);
				}				                
				_cacheDataPath = Client.Utils.FileHelper.FormatPath(_cacheDataPath);
            }
            return _cacheDataPath;
        }
    }

    /// <summary>
    /// Table, config and hand folders hang off ConfigDataPath. The scene, resource, user, hit,
    /// test, blank, tour and log folders hang off PersistentsDataPath. On Android both roots are
    /// built as /mnt/sdcard/zalroVex/zalroVexPro.
    /// </summary>
    public static string PersistentTableDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentTableDataPath))
            {
                // Reading this first also fixes ConfigDataPath: in the Windows editor outside play
                // mode it yields streamingAssetsPath/table, which stays cached after play mode
                // starts.
                _persistentTableDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}",ConfigDataPath, DataTableDirectory));
            }
            return _persistentTableDataPath;
        }
    }

    public static string PersistentSceneDatapath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentSceneDataPath))
            {
                // Each folder getter reads its root only while its own cache is empty, so reading
                // this first also builds and caches PersistentsDataPath.
                _persistentSceneDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", PersistentsDataPath, DataSceneDirectory));
            }
            return _persistentSceneDataPath;
        }
    }

    public static string PersistentResourcePath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentResourcePath))
            {
                _persistentResourcePath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", PersistentsDataPath, ResourceDirectory));
            }
            return _persistentResourcePath;
        }
    }
    
    public static string PersistentUserDataPath
    {
        get
        {
            if (string.IsNullOrEmpty(_persistentUserDataPath))
            {
                _persistentUserDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", PersistentsDataPath, UserDataDirectory));
            }
            return _persistentUserDataPath;
        }
    }

    public static string PersistentConfigDataPath
    {
        get 
        {
            if (string.IsNullOrEmpty(_persistentConfigDataPath))
            {
                // Resolves to ConfigDataPath/config, the same folder name that NetBaseConfigPath
                // and BaseConfigPath use under streamingAssetsPath; the two places coincide only
                // when ConfigDataPath came from streamingAssetsPath, which happens in the Windows
                // editor outside play mode.
                _persistentConfigDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", ConfigDataPath, ConfigDirectory));
            }
            return _persistentConfigDataPath;
        }
    }

    public static string HandConfigDataPath
    {
        get
        {
            if (string.IsNullOrEmpty(_handConfigDataPath))
            {
                _handConfigDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", ConfigDataPath, HandDataDirectory));
            }
            return _handConfigDataPath;
        }
    }

    public static string PersistentHitDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentHitDataPath))
            {
                _persistentHitDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}",PersistentsDataPath, HitDataDirectory));
            }
            return _persistentHitDataPath;
        }
    }

    public static string PersistentTestDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentTestDataPath))
            {
                _persistentTestDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}",PersistentsDataPath, TestDataDirectory));
            }
            return _persistentTestDataPath;
        }
    }

    public static string PersistentBlankDataPath
    {
        get
        {
            if(string.IsNullOrEmpty(_persistentBlankDataPath))
            {
                _persistentBlankDataPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}",PersistentsDataPath, BlankDataDirectory));
            }
            return _persistentBlankDataPath;
        }
    }

    public static string PersistentTourSwingsPath
    {
        get 
        {
            if (string.IsNullOrEmpty(_persistentTourSwingsPath))
            {
                _persistentTourSwingsPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", PersistentsDataPath, TourSwingDirectory));
            }
            return _persistentTourSwingsPath;
        }
    }

    public static string PersistentLogPath
    {
        get
        {
            if (string.IsNullOrEmpty(_persistentLogPath))
            {
                _persistentLogPath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", PersistentsDataPath, LogDirectory));
            }
            return _persistentLogPath;
        }
    }

    public static string GraphCachePath
    {
        get
        {
            if(string.IsNullOrEmpty(_graphCachePath))
            {
                // The only folder path built on CacheDataPath.
                _graphCachePath = Client.Utils.FileHelper.FormatPath(string.Format("{0}/{1}", CacheDataPath, GraphCacheDirectory));
            }
            return _graphCachePath;
        }
    }

    public static string ShowAllPath()
    {
        // Reading each property here builds and caches any path not yet built, so calling this
        // early fixes those values. It lists four Unity paths and then seven from this class;
        // others, such as the hit, test and config folders, are not printed.
        string pathtxt = string.Format
        (
            "{0}:{1}\n{2}:{3}\n{4}:{5}\n{6}:{7}\n{8}:{9}\n{10}:{11}\n{12}:{13}\n{14}:{15}\n{16}:{17}\n{18}:{19}\n{20}:{21}\n",
            "Application.dataPath",Application.dataPath,
            "Application.streamingAssetsPath", Application.streamingAssetsPath,
            "Application.persistentDataPath", Application.persistentDataPath,
            "Application.temporaryCachePath", Application.temporaryCachePath,
            "BasePath", PersistentsDataPath,
            "TableData", PersistentTableDataPath,
            "SceneData", PersistentSceneDatapath,
            "ResourcePath", PersistentResourcePath,
            "UserPath", PersistentUserDataPath,
            "LogPath", PersistentLogPath,
            "PrivateDataPaht", PrivateDataPath
        );
        return pathtxt;
    }

    public static string ReadString(System.IO.BinaryReader reader)
    {
        // 文件每一行是以0X00结尾的
        string str = string.Empty;

        char end = System.Convert.ToChar(0x00);
        char c;

        // Characters are decoded through the reader's encoding. The 0x00 is consumed but not
        // returned: bytes 'a','b',0x00 give "ab" and leave the stream just past the terminator. A
        // stream that ends before a terminator makes ReadChar throw EndOfStreamException.
        while((c = reader.ReadChar()) != end)
        {
            str += c;
        }

        return str;
    }

    public static byte[] GetBuffer(string resource)
    {
        // The table name is given without folder or extension; the file must lie directly in
        // PersistentTableDataPath.
        return GetNormalBuffer(string.Format("{0}/{1}", PersistentTableDataPath, resource + TableExtension));
    }

    /// <summary>
    /// Returns the whole file as bytes, or null when the file is missing or any exception occurs;
    /// both cases are logged, so callers must check for null.
    /// </summary>
    public static byte[] GetNormalBuffer(string fileName)
    {
        try
        {
            if (!System.IO.File.Exists(fileName))
            {
                UnityEngine.Debug.LogError(string.Format("{0} is null", fileName));
                return null;
            }

            System.IO.FileStream reader = System.IO.File.OpenRead(fileName);
            if (null == reader)
            {
                throw new System.Exception(string.Format("FileStream is null {0} file", fileName));
            }
            long lenght = reader.Length;
            // The buffer is sized to the full file length and filled by a single Read call.
            byte[] tmpArray = new byte[lenght];

            reader.Read(tmpArray, 0, (int)lenght);
            reader.Close();

            return tmpArray;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError(string.Format("GetNormalBuffer is error :{0}", ex.ToString()));
        }
        
        return null;
    }

    public static string TrimPathSeperator(string path, bool trimStart, bool trimEnd)
    {
        string trimPath = string.Empty;
        // Null or empty input returns string.Empty.
        if (null == path || path.Length == 0)
        {
            return trimPath;
        }

        trimPath += path;

        if (trimStart)
        {
            // TrimStart and TrimEnd remove every repeated separator at that end: "//a/b/" with
            // both flags gives "a/b", and inner separators stay.
            trimPath = trimPath.TrimStart(FilePathSeperator);
        }
        if (trimEnd)
        {
            trimPath = trimPath.TrimEnd(FilePathSeperator);
        }

        return trimPath;
    }

    /// <summary>
    /// Cached by comparison with string.Empty, so the first PrivateDataPath result is kept even
    /// though PrivateDataPath itself recomputes. Layout:
    /// PrivateDataPath/zalroVexPro/SecurityKey.sk.
    /// </summary>
    public static string SecurityKeyPath
    {
        get
        {
            if (_SecurityKeyPath == string.Empty)
            {
                _SecurityKeyPath = string.Format("{0}/{1}/{2}", PrivateDataPath, PrivateDirectory, SecurityKeyName);
            }
            return _SecurityKeyPath;
        }
    }

    public static string UserDataTxtPath
    {
        get
        {
            if (_UserDataTxtPath == string.Empty)
            {
                _UserDataTxtPath = string.Format("{0}/{1}/{2}", PrivateDataPath, PrivateDirectory, UserDataTxt);
            }
            return _UserDataTxtPath;
        }
    }

    public static string UserDataSynPath
    {
        get
        {
            if (_UserDataSynPath == string.Empty)
            {
                // Same folder as UserDataTxtPath, and the file name is UserDataTxt with ".sync"
                // appended.
                _UserDataSynPath = string.Format("{0}/{1}/{2}", PrivateDataPath, PrivateDirectory, UserDataSync);
            }
            return _UserDataSynPath;
        }
    }

    public static string NetBaseConfigPath
    {
        get 
        {
            // Not cached and built from streamingAssetsPath rather than ConfigDataPath, so the
            // platform branches above never change it.
            return string.Format("{0}/{1}/{2}", UnityEngine.Application.streamingAssetsPath, ConfigDirectory, NetBaseConfigFileName);
        }
    }

    public static string BaseConfigPath
    {
        get
        {
            return string.Format("{0}/{1}/{2}", UnityEngine.Application.streamingAssetsPath, ConfigDirectory, BaseConfigFileName);
        }
    }

    public static string SoftwareUpdateConfigPath
    {
        get
        {
            // Not cached, so unlike SecurityKeyPath it follows PrivateDataPath each time it is
            // read.
            return string.Format("{0}/{1}/{2}", PrivateDataPath, PrivateDirectory, SoftwareUpdateConfigFileName);
        }
    }

    public static string UpdatestzalroVexProPath
    {
        get
        {
            return string.Format("{0}/{1}/{2}", PrivateDataPath, PrivateDirectory, UpdatestSoftCatalog);
        }
    }  

    public static void ReadJsonData(string fileName, Json_BasicInfo baseInfo)
    {
        UnityEngine.Debug.Log("data/table/" + fileName);
        // Loads from Resources, not from disk: fileName is a path under data/table inside a
        // Resources folder, given without extension. If the asset is missing or is not a
        // TextAsset, nothing is deserialized and baseInfo is left unchanged.
        UnityEngine.Object _object = Resources.Load("data/table/" + fileName);
        if (_object != null)
        {
            UnityEngine.Debug.Log("_object:" + _object.ToString());
            TextAsset text = _object as TextAsset;
            if (text != null)
            {
                UnityEngine.Debug.Log("text:" + text.ToString());
                string jstr = text.text;
                if (jstr != null)
                {
                    UnityEngine.Debug.Log("jstr:" + jstr.ToString());
                    object result = MiniJSON.Json.Deserialize(jstr);
                    if (result != null)
                    {
                        UnityEngine.Debug.Log("result:" + result.ToString());
                    }
                    // The null checks above only decide what is logged; jsonObject is passed on
                    // below even when the JSON top level was not an object.
                    Dictionary<string, object> jsonObject = result as Dictionary<string, object>;
                    if (jsonObject != null)
                    {
                        UnityEngine.Debug.Log("jsonObject:" + jsonObject.ToString());
                    }
                    // The version code is read from the same object and passed to Deserialize
                    // together with it.
                    int vercode = Client.MiniJson.Extension.JsonHelper.GetInteger(jsonObject, "DataVersionCode");
                    UnityEngine.Debug.Log("vercode:" + vercode);
                    baseInfo.Deserialize(jsonObject, vercode);
                    UnityEngine.Debug.Log("baseInfo.Deserialize");
                }
            }
        }
    }
}
