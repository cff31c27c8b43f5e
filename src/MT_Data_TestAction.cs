/*
 * Holds one row of a test-action table: three integers, a list of integer gauges and five strings.
 * A row is filled either from a binary stream by ReadMemory, in a fixed field order, or from a
 * string-keyed dictionary by Deserialize. Serialize writes the same keys back out. The table class
 * keys its dictionary by ID, which returns the same field as Index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Client.TableConversion;
using Client.MiniJson.Extension;
using zalroVex.Data;

public class MT_Data_TestAction : Json_BasicInfo
{
#region 自定义参数
	private int	m_nIndex	= 0;
	private int	m_nGraph	= 0;
	private int	m_nType	= 0;
	/// <summary>
	/// Starts empty. ReadMemory appends to it, so reading twice into one instance concatenates both
	/// lists, while Deserialize replaces the list outright.
	/// </summary>
	private List<int> m_arrayGauges	= new List<int>();
	private string m_sTitle;
	private string m_sTitleLocalKey;
	private string m_sImage;
	private string m_sDesc;
	private string m_sDescLocalKey;
    /// <summary>
    /// Defaults to the client data version. Deserialize overwrites it from the "version" key, and
    /// ReadMemory never touches it.
    /// </summary>
    public string version = Client.Utils.ClientConfig.DataVersion;

	public MT_Data_TestAction()
	{
	}

	public MT_Data_TestAction(Dictionary<string, object> json, int vercode)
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

	public int Graph
	{
		get
		{
			return m_nGraph;
		}
	}

	public int Type
	{
		get
		{
			return m_nType;
		}
	}

	/// <summary>
	/// Returns the live list rather than a copy, so a caller's changes alter this row.
	/// </summary>
	public List<int> Gauges
	{
		get
		{
			return m_arrayGauges;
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

	public string Image
	{
		get
		{
			return m_sImage;
		}
	}

	public string Desc
	{
		get
		{
			return m_sDesc;
		}
	}

	public string DescLocalKey
	{
		get
		{
			return m_sDescLocalKey;
		}
	}


	/// <summary>
	/// Field order here must match the byte layout exactly, since nothing in the stream marks where
	/// a field ends. The gauge count comes first: a count of 2 followed by 5 and 7 yields gauges
	/// [5, 7], and a count of 0 or less reads no gauges.
	/// </summary>
	public void ReadMemory(BinaryReader reader)
	{
		m_nIndex = reader.ReadInt32();
		m_nGraph = reader.ReadInt32();
		m_nType = reader.ReadInt32();
		int m_arrayGauges_count = reader.ReadInt32();
		for(int i = 0; i < m_arrayGauges_count; ++i)
		{
			m_arrayGauges.Add(reader.ReadInt32());
		}
		m_sTitle = ConversionCommon.ReadString(reader);
		m_sTitleLocalKey = ConversionCommon.ReadString(reader);
		m_sImage = ConversionCommon.ReadString(reader);
		m_sDesc = ConversionCommon.ReadString(reader);
		m_sDescLocalKey = ConversionCommon.ReadString(reader);
	}


	 /// <summary>
	 /// Keys equal the field names so Deserialize can read them back. DataVersionCode is written
	 /// but not read by Deserialize.
	 /// </summary>
	 public override Dictionary<string, object> Serialize(int vercode)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.SetInteger("DataVersionCode", vercode);	
		json.Set("version", this.version);
		json.SetInteger("m_nIndex", this.m_nIndex);
		json.SetInteger("m_nGraph", this.m_nGraph);
		json.SetInteger("m_nType", this.m_nType);
		json.SetIntegerList("m_arrayGauges", this.m_arrayGauges);
		json.SetString("m_sTitle", this.m_sTitle);
		json.SetString("m_sTitleLocalKey", this.m_sTitleLocalKey);
		json.SetString("m_sImage", this.m_sImage);
		json.SetString("m_sDesc", this.m_sDesc);
		json.SetString("m_sDescLocalKey", this.m_sDescLocalKey);
		return json;
	}


	/// <summary>
	/// vercode is not used here, and every field, including version, is replaced from its key.
	/// </summary>
	public override void Deserialize(Dictionary<string, object> json, int vercode)
	{
		this.version = json.GetString("version");
		this.m_nIndex = json.GetInteger("m_nIndex");
		this.m_nGraph = json.GetInteger("m_nGraph");
		this.m_nType = json.GetInteger("m_nType");
		this.m_arrayGauges = json.GetIntegerList("m_arrayGauges");
		this.m_sTitle = json.GetString("m_sTitle");
		this.m_sTitleLocalKey = json.GetString("m_sTitleLocalKey");
		this.m_sImage = json.GetString("m_sImage");
		this.m_sDesc = json.GetString("m_sDesc");
		this.m_sDescLocalKey = json.GetString("m_sDescLocalKey");
	}
#endregion
}
