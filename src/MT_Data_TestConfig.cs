/*
 * Holds one row of a test-config table: index, type, an image string, a list of action integers,
 * three strings and a list of page integers. ReadMemory fills it from a binary stream in that
 * order, Deserialize fills it from a string-keyed dictionary, and Serialize writes the same keys
 * back. ID and Index return the same field, which the table uses as its key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Client.TableConversion;
using Client.MiniJson.Extension;
using zalroVex.Data;

public class MT_Data_TestConfig : Json_BasicInfo
{
#region 自定义参数
	private int	m_nIndex	= 0;
	private int	m_nType	= 0;
	private string m_simage;
	/// <summary>
	/// Both lists start empty and ReadMemory appends to them, so reusing an instance concatenates
	/// them. Deserialize assigns new lists instead.
	/// </summary>
	private List<int> m_arrayAction	= new List<int>();
	private string m_sDesc;
	private string m_sTitle;
	private string m_sTitleLocalKey;
	private List<int> m_arrayPage	= new List<int>();
    public string version = Client.Utils.ClientConfig.DataVersion;

	public MT_Data_TestConfig()
	{
	}

	public MT_Data_TestConfig(Dictionary<string, object> json, int vercode)
	{
		Deserialize(json, vercode);
	}
#endregion

#region 生成的方法和属性

	public int ID
	{
		get
		{
			return m_nIndex;
		}
	}

	public int Index
	{
		get
		{
			return m_nIndex;
		}
	}

	public int Type
	{
		get
		{
			return m_nType;
		}
	}

	public string image
	{
		get
		{
			return m_simage;
		}
	}

	public List<int> Action
	{
		get
		{
			return m_arrayAction;
		}
	}

	public string Desc
	{
		get
		{
			return m_sDesc;
		}
	}

	public string Title
	{
		get
		{
			return m_sTitle;
		}
	}

	public string TitleLocalKey
	{
		get
		{
			return m_sTitleLocalKey;
		}
	}

	public List<int> Page
	{
		get
		{
			return m_arrayPage;
		}
	}


	/// <summary>
	/// Two counted lists sit in the stream: the action count and its integers come right after the
	/// image string, and the page count and its integers come last. For example, counts of 1 and 2
	/// consume 1 and 2 further Int32 values respectively.
	/// </summary>
	public void ReadMemory(BinaryReader reader)
	{
		m_nIndex = reader.ReadInt32();
		m_nType = reader.ReadInt32();
		m_simage = ConversionCommon.ReadString(reader);
		int m_arrayAction_count = reader.ReadInt32();
		for(int i = 0; i < m_arrayAction_count; ++i)
		{
			m_arrayAction.Add(reader.ReadInt32());
		}
		m_sDesc = ConversionCommon.ReadString(reader);
		m_sTitle = ConversionCommon.ReadString(reader);
		m_sTitleLocalKey = ConversionCommon.ReadString(reader);
		int m_arrayPage_count = reader.ReadInt32();
		for(int i = 0; i < m_arrayPage_count; ++i)
		{
			m_arrayPage.Add(reader.ReadInt32());
		}
	}


	 /// <summary>
	 /// Keys mirror the field names, matching what Deserialize reads. vercode only goes into
	 /// DataVersionCode.
	 /// </summary>
	 public override Dictionary<string, object> Serialize(int vercode)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.SetInteger("DataVersionCode", vercode);	
		json.Set("version", this.version);
		json.SetInteger("m_nIndex", this.m_nIndex);
		json.SetInteger("m_nType", this.m_nType);
		json.SetString("m_simage", this.m_simage);
		json.SetIntegerList("m_arrayAction", this.m_arrayAction);
		json.SetString("m_sDesc", this.m_sDesc);
		json.SetString("m_sTitle", this.m_sTitle);
		json.SetString("m_sTitleLocalKey", this.m_sTitleLocalKey);
		json.SetIntegerList("m_arrayPage", this.m_arrayPage);
		return json;
	}


	/// <summary>
	/// vercode is not used here. The version field is replaced by the stored string.
	/// </summary>
	public override void Deserialize(Dictionary<string, object> json, int vercode)
	{
		this.version = json.GetString("version");
		this.m_nIndex = json.GetInteger("m_nIndex");
		this.m_nType = json.GetInteger("m_nType");
		this.m_simage = json.GetString("m_simage");
		this.m_arrayAction = json.GetIntegerList("m_arrayAction");
		this.m_sDesc = json.GetString("m_sDesc");
		this.m_sTitle = json.GetString("m_sTitle");
		this.m_sTitleLocalKey = json.GetString("m_sTitleLocalKey");
		this.m_arrayPage = json.GetIntegerList("m_arrayPage");
	}
#endregion
}
