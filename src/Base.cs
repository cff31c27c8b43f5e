/*
 * Loads shared settings for the scene and hands them to the rest of the program. On Awake it
 * stores itself in a static field, read through It. It then loads a ConfigData and a NetBaseConfig
 * from XML files in the config directory through FileSave.XMLToObject. Most properties read
 * straight through to the loaded ConfigData. The rest return inspector-assigned colours and
 * materials, or fixed paths from CommonVariable. Awake must run before anything reads It or a
 * config-backed property, because those properties dereference configData.
 */
using System.IO;
using UnityEngine;

public class Base : MonoBehaviour
{
	/// <summary>
	/// Awake sets this with no check, so the last instance to wake replaces any earlier one. It
	/// stays null until some instance has woken.
	/// </summary>
	private static Base _this;

	[SerializeField]
	private ConfigData configData;
    [SerializeField]
    private NetBaseConfig netBaseConfig;

	[SerializeField]
	private Color[] graphBaseColors;

	[SerializeField]
	private Material renderLineMat;

    [SerializeField]
    private Material renderClubMat;

    [SerializeField]
    private Material whiteMat;

    [SerializeField]
    private Material backMat;

	[SerializeField]
	private Transform uiParrent;    

    public ConfigData ConfigData
    {
        get
        {
            return configData;
        }
    }

    public NetBaseConfig NetConfigData
    {
        get
        {
            return netBaseConfig;
        }
    }

	public static Base It
	{
        get
        {
            return _this;
        }
    }

	private void Awake()
	{
		Base._this = this;
		// Each path is built as "/directory/file" from CommonVariable. Any handling of a missing
		// or invalid file is left to FileSave.
		this.configData = FileSave.XMLToObject<ConfigData>(string.Format("/{0}/{1}", CommonVariable.ConfigDirectory,CommonVariable.BaseConfigFileName));
        this.netBaseConfig = FileSave.XMLToObject<NetBaseConfig>(string.Format("/{0}/{1}", CommonVariable.ConfigDirectory, CommonVariable.NetBaseConfigFileName));
	}

	public int SkeletonCount
	{
		get
		{
			if (configData == null)
			{
				Debug.LogError("configData is null..... ");
			}
			return configData.skeletonCount;
		}
	}

	public float ClubPathAngle
	{
		get
		{
			return configData.clubPathAngle;
		}
	}
	public float ClubPathPos
	{
		get
		{
			return configData.clubPathPos;
		}
	}
	public int InsertFrameCount
	{
		get
		{
			return configData.insertFrameCount;
		}
	}
	public int[] GraphKeyPoints
	{
		get
		{
			return configData.graphKeyPoints;
		}
	}

    /// <summary>
    /// DataPath and ConfigPath end with a slash so that a file name can be appended directly.
    /// </summary>
    public string DataPath
    {
        get
        {
            return CommonVariable.PersistentHitDataPath + "/";
        }
    }

    public string ConfigPath
    {
        get
        {
            return CommonVariable.ConfigDataPath + "/";
        }
    }

	public string FileExtension
	{
		get
		{
			return configData.fileExtension;
		}
	}

    public float PlaySpeed 
    {
        get 
        {
            return this.configData.playSpeed; 
        }
        // The setter changes only the ConfigData object held in memory. This class never writes it
        // back to the XML file.
        set 
        {
            this.configData.playSpeed = value; 
        } 
    }

	/// <summary>
	/// 獲得文件路徑
	/// </summary>
	/// <returns>The data file path.</returns>
	/// <param name="fileName">File name.</param>
	public string GetDataFilePath (string fileName)
	{
        // This joins the parts without adding a separator. For example, DataPath "P/", name "abc"
        // and extension ".x" give "P/abc.x", so the configured extension must carry its own dot.
        return fileName = this.DataPath + fileName + this.FileExtension;
	}

	// graph

	public Color[] GraphBaseColors
	{
		get
		{
			return graphBaseColors;
		}
	}

	public Material RenderLineMat
	{
		get
		{
			return renderLineMat;
		}
	}

    public Material RenderClubMat
    {
        get 
        {
            return renderClubMat;
        }
    }

    public Material WhiteMat
    {
        get
        {
            return whiteMat;
        }
    }

    public Material BackMat
    {
        get
        {
            return backMat;
        }
    }

	public int GraphLineSize
	{
		get
		{
			return configData.graphLineSize;
		}
	}
}
