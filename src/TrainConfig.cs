/*
 * Loads a training-configuration table keyed by ID, from a binary buffer when the table's type is
 * 0 or from JSON when it is 1. It can also convert the binary form into a JSON file.
 * MT_Data_TrainConfig holds one row of integers and strings with no list fields, and
 * MT_Table_TrainConfig owns the ID-to-row dictionary. Both load paths check the stored code
 * against FILE_MD5_CODE, and CreateJsonData chains CheckVersion(0), Initialize(0), Serialize and a
 * file write.
 */
using zalroVex.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Client.MiniJson.Extension;
using Client.Utils;
using Ionic.Zip;
using Client.TableConversion;
public class MT_Data_TrainConfig : Json_BasicInfo
{
    //数据版本
    public string version = ClientConfig.DataVersion;
    
	private int m_nIndex;
	public int ID { get { return m_nIndex;} }
	public int Index { get { return m_nIndex;} }
	private int m_nTitle;
	public int Title { get { return m_nTitle;} }
	private string m_sName;
	public string Name { get { return m_sName;} }
	private string m_sNameLocalKey;
	public string NameLocalKey { get { return m_sNameLocalKey;} }
	private int m_nPosition;
	public int Position { get { return m_nPosition;} }
	private int m_nminValue;
	public int minValue { get { return m_nminValue;} }
	private int m_nmaxValue;
	public int maxValue { get { return m_nmaxValue;} }

    public MT_Data_TrainConfig()
    {
    }
    public MT_Data_TrainConfig(Dictionary<string, object> json,int vercode)
    {
        Deserialize(json, vercode);
    }
	public void ReadMemory(BinaryReader reader)
	{
		// Reads seven fields in a fixed order that must match the writer. All are int32 except the
		// two strings, so Title, for example, is an int32 here and not a string.
		m_nIndex = reader.ReadInt32();
		m_nTitle = reader.ReadInt32();
		m_sName = ConversionCommon.ReadString(reader);
		m_sNameLocalKey = ConversionCommon.ReadString(reader);
		m_nPosition = reader.ReadInt32();
		m_nminValue = reader.ReadInt32();
		m_nmaxValue = reader.ReadInt32();
	}
	
	
	public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Keys match the field names that Deserialize reads; vercode is stored as DataVersionCode
        // and is not read back.
        data.SetInteger("DataVersionCode", vercode);
        data.Set("version", version);
		data.SetInteger("m_nIndex", m_nIndex);
		data.SetInteger("m_nTitle", m_nTitle);
		data.SetString("m_sName", m_sName);
		data.SetString("m_sNameLocalKey", m_sNameLocalKey);
		data.SetInteger("m_nPosition", m_nPosition);
		data.SetInteger("m_nminValue", m_nminValue);
		data.SetInteger("m_nmaxValue", m_nmaxValue);

        return data;
    }

    public override void Deserialize(Dictionary<string, object> json,int vercode)
    {
        version = json.GetString("version");
		m_nIndex = json.GetInteger("m_nIndex");
		m_nTitle = json.GetInteger("m_nTitle");
		m_sName = json.GetString("m_sName");
		m_sNameLocalKey = json.GetString("m_sNameLocalKey");
		m_nPosition = json.GetInteger("m_nPosition");
		m_nminValue = json.GetInteger("m_nminValue");
		m_nmaxValue = json.GetInteger("m_nmaxValue");
    }

}

public class MT_Table_TrainConfig :Json_BasicInfo
{
	/// <summary>
	/// Both load paths must find this stored code in the file, or they throw.
	/// </summary>
	private const string FILE_MD5_CODE = "5AEB4D0BEACC5126E6E15B9E68DAB6AE";
	private string fileName = string.Empty;
	private Dictionary<int, MT_Data_TrainConfig> m_dataArray = new Dictionary<int, MT_Data_TrainConfig>();
	public string strMD5Code = string.Empty;
	public MT_Table_TrainConfig(string fileName,int type)
	{
		this.fileName = fileName;
		datatype = type;
	}
	
	private int datatype = 1;
	public void CheckVersion()
    {
        CheckVersion(datatype);
    }
	/// <summary>
	/// Checks only the code and loads no rows; types other than 0 and 1 are ignored.
	/// </summary>
	public void CheckVersion(int type)
	{
		if(type == 0)
		{
			byte[] buff = ConversionCommon.GetNormalBuffer(fileName);
			MemoryStream stream = new MemoryStream(buff);
			BinaryReader reader = new BinaryReader(stream); 
			int count = 0;
			count = reader.ReadInt32();
			// The row count and the index-pair count are read only to reach the code string.
			count = reader.ReadInt32();
			//MD5验证
			strMD5Code = ConversionCommon.ReadString(reader);
			if (strMD5Code != FILE_MD5_CODE)
				throw new Exception("文件" + fileName + "版本验证失败");
		}
        else if(type == 1)
        {
            CommonVariable.ReadJsonData(fileName,this);
			if (strMD5Code != FILE_MD5_CODE)
				throw new Exception("文件" + fileName + "版本验证失败");
		}
		
	}
    public void Initialize()
    {
        Initialize(datatype);
    }
    /// <summary>
    /// Type 0 rebuilds the rows from the binary buffer, clearing them first; type 1 leaves the rows
    /// to Deserialize.
    /// </summary>
    public void Initialize(int type)
	{
		if(type == 0)
		{
			m_dataArray.Clear();
			byte[] buff = ConversionCommon.GetNormalBuffer(fileName);
			MemoryStream stream = new MemoryStream(buff);
			BinaryReader reader = new BinaryReader(stream); 
			int count = 0;
			count = reader.ReadInt32();
			int offset = reader.ReadInt32();
			//MD5验证
			string md5code = ConversionCommon.ReadString(reader);
			if (md5code != FILE_MD5_CODE)
				throw new Exception("文件" + fileName + "版本验证失败");
			// int[] 数据 对齐ID和数据偏移
			int[] tmpIDs = new int[offset];
			int[] tmpOffset = new int[offset];
			// The pairs are read only to advance past them, because records follow in stream
			// order; 2 pairs take 16 bytes.
			for(int i = 0; i < offset;++i)
			{
				tmpIDs[i] = reader.ReadInt32();
				tmpOffset[i] = reader.ReadInt32();
			}
			for(int i = 0; i < count;++i)
			{
				MT_Data_TrainConfig nextElement = new MT_Data_TrainConfig();
				nextElement.ReadMemory(reader);
				// A duplicate ID throws, and the message names the ID.
				if(Contains(nextElement.ID))
					throw new Exception("文件" + fileName + "有重复项 ID : " + nextElement.ID);
				m_dataArray.Add(nextElement.ID,nextElement);
			
			}
		}
        else if(type == 1)
        {
            //Json数据每次赋值 不需要重新初始化
        }
	}
	

	public bool Contains(int ID)
	{
		return m_dataArray.ContainsKey(ID);
	}
	
	public MT_Data_TrainConfig GetElement(int ID)
	{
		if(m_dataArray.ContainsKey(ID))
			return m_dataArray[ID];
		return null;
	}
	
	public int Count()
	{
		return m_dataArray.Count;
	}
	public Dictionary<int,MT_Data_TrainConfig> Datas()
	{
		// Hands out the live dictionary, not a copy.
		return m_dataArray;
	}

    public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.SetInteger("DataVersionCode", vercode);
        // The table's version key holds vercode itself.
        data.Set("version", vercode);
		data.SetString("strMD5Code",strMD5Code);
        List<MT_Data_TrainConfig> datas = new List<MT_Data_TrainConfig>(m_dataArray.Values);
        List<Dictionary<string, object>> tmpData = datas.Select(f => f.Serialize(vercode)).ToList();
        data.Set("m_dataArray", tmpData);
        return data;
    }
    public override void Deserialize(Dictionary<string, object> json,int vercode)
    {
		strMD5Code = json.GetString("strMD5Code");
        List<object> datas = json.Get<List<object>>("m_dataArray");
        // Rows are built before Clear runs, so a failure while building them keeps the old rows.
        List<MT_Data_TrainConfig> tmpDatas = datas.Select(f => new MT_Data_TrainConfig(f as Dictionary<string, object>,vercode)).ToList();
        m_dataArray.Clear();
        foreach (var tmpdata in tmpDatas)
        {
            m_dataArray.Add(tmpdata.ID, tmpdata);
        }
    }

    //生成Json数据
    public void CreateJsonData()
    {
        // CheckVersion(0) must come first because it alone sets the strMD5Code that Serialize
        // writes.
        CheckVersion(0);
        Initialize(0);
        Dictionary<string, object> data = Serialize(ClientConfig.DataVersionCode);
        var path = ConversionCommon.tableJsonDataPath + "/" + fileName+".txt";
        FileHelper.WriteJsonToFile(path, data);
    }

}
