/*
 * Loads a gauge-index table of rows keyed by ID, either from a binary buffer or from JSON, and can
 * convert the binary form into a JSON file. MT_Data_TestGaugeIndex is one row, and
 * MT_Table_TestGaugeIndex owns the ID-to-row dictionary that lookups read. The table's datatype
 * chooses the path: 0 reads the buffer from ConversionCommon.GetNormalBuffer and parses records
 * with ReadMemory, while 1 hands the table to CommonVariable.ReadJsonData and takes rows through
 * Deserialize. Both paths compare a stored code against FILE_MD5_CODE and throw on a mismatch.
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
public class MT_Data_TestGaugeIndex : Json_BasicInfo
{
    //数据版本
    public string version = ClientConfig.DataVersion;
    
	private int m_nIndex;
	public int ID { get { return m_nIndex;} }
	public int Index { get { return m_nIndex;} }
	private string m_sTitle;
	public string Title { get { return m_sTitle;} }
	private string m_sTitleLocalKey;
	public string TitleLocalKey { get { return m_sTitleLocalKey;} }
	private int m_nMax;
	public int Max { get { return m_nMax;} }
	private int m_nMin;
	public int Min { get { return m_nMin;} }
	private string m_sUnitsymbol;
	public string Unitsymbol { get { return m_sUnitsymbol;} }
	private int m_nType;
	public int Type { get { return m_nType;} }
	private int m_nHitDataCounterType;
	public int HitDataCounterType { get { return m_nHitDataCounterType;} }
	private int m_nChangeType;
	public int ChangeType { get { return m_nChangeType;} }
	private string m_sChangeLeftName;
	public string ChangeLeftName { get { return m_sChangeLeftName;} }
	private string m_sChangeLeftNameLocalKey;
	public string ChangeLeftNameLocalKey { get { return m_sChangeLeftNameLocalKey;} }
	private string m_sCenterName;
	public string CenterName { get { return m_sCenterName;} }
	private string m_sCenterNameLocalKey;
	public string CenterNameLocalKey { get { return m_sCenterNameLocalKey;} }
	private string m_sChangeRightName;
	public string ChangeRightName { get { return m_sChangeRightName;} }
	private string m_sChangeRightNameLocalKey;
	public string ChangeRightNameLocalKey { get { return m_sChangeRightNameLocalKey;} }
	private List<int> m_arrayLeftRange = new List<int>();
	public List<int> LeftRange { get { return m_arrayLeftRange;} }
	private List<int> m_arrayCenterRange = new List<int>();
	public List<int> CenterRange { get { return m_arrayCenterRange;} }
	private List<int> m_arrayRightRange = new List<int>();
	public List<int> RightRange { get { return m_arrayRightRange;} }

    public MT_Data_TestGaugeIndex()
    {
    }
    public MT_Data_TestGaugeIndex(Dictionary<string, object> json,int vercode)
    {
        Deserialize(json, vercode);
    }
	public void ReadMemory(BinaryReader reader)
	{
		// Field order here defines the binary record layout and must match the writer exactly.
		// Each string goes through ConversionCommon.ReadString and each number is a little-endian
		// int32.
		m_nIndex = reader.ReadInt32();
		m_sTitle = ConversionCommon.ReadString(reader);
		m_sTitleLocalKey = ConversionCommon.ReadString(reader);
		m_nMax = reader.ReadInt32();
		m_nMin = reader.ReadInt32();
		m_sUnitsymbol = ConversionCommon.ReadString(reader);
		m_nType = reader.ReadInt32();
		m_nHitDataCounterType = reader.ReadInt32();
		m_nChangeType = reader.ReadInt32();
		m_sChangeLeftName = ConversionCommon.ReadString(reader);
		m_sChangeLeftNameLocalKey = ConversionCommon.ReadString(reader);
		m_sCenterName = ConversionCommon.ReadString(reader);
		m_sCenterNameLocalKey = ConversionCommon.ReadString(reader);
		m_sChangeRightName = ConversionCommon.ReadString(reader);
		m_sChangeRightNameLocalKey = ConversionCommon.ReadString(reader);
		// Each list is an int32 count followed by that many int32 values, and the three lists
		// follow one another. Counts 2, 0 and 1 give two values for LeftRange, none for
		// CenterRange and one for RightRange, which is six int32s in all. Values are appended, so
		// call this only on a new row.
		int nCount = reader.ReadInt32();
		for(int i=0;i<nCount;++i)
		{
			m_arrayLeftRange.Add(reader.ReadInt32());
		}

		nCount = reader.ReadInt32();
		for(int i=0;i<nCount;++i)
		{
			m_arrayCenterRange.Add(reader.ReadInt32());
		}

		nCount = reader.ReadInt32();
		for(int i=0;i<nCount;++i)
		{
			m_arrayRightRange.Add(reader.ReadInt32());
		}
	}
	
	
	public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Deserialize reads back the keys written below, but not DataVersionCode, which records
        // vercode only on the way out.
        data.SetInteger("DataVersionCode", vercode);
        data.Set("version", version);
		data.SetInteger("m_nIndex", m_nIndex);
		data.SetString("m_sTitle", m_sTitle);
		data.SetString("m_sTitleLocalKey", m_sTitleLocalKey);
		data.SetInteger("m_nMax", m_nMax);
		data.SetInteger("m_nMin", m_nMin);
		data.SetString("m_sUnitsymbol", m_sUnitsymbol);
		data.SetInteger("m_nType", m_nType);
		data.SetInteger("m_nHitDataCounterType", m_nHitDataCounterType);
		data.SetInteger("m_nChangeType", m_nChangeType);
		data.SetString("m_sChangeLeftName", m_sChangeLeftName);
		data.SetString("m_sChangeLeftNameLocalKey", m_sChangeLeftNameLocalKey);
		data.SetString("m_sCenterName", m_sCenterName);
		data.SetString("m_sCenterNameLocalKey", m_sCenterNameLocalKey);
		data.SetString("m_sChangeRightName", m_sChangeRightName);
		data.SetString("m_sChangeRightNameLocalKey", m_sChangeRightNameLocalKey);
		data.SetIntegerList("m_arrayLeftRange", m_arrayLeftRange);
		data.SetIntegerList("m_arrayCenterRange", m_arrayCenterRange);
		data.SetIntegerList("m_arrayRightRange", m_arrayRightRange);

        return data;
    }

    public override void Deserialize(Dictionary<string, object> json,int vercode)
    {
        // Each key is read unconditionally, and the three list fields are reassigned to the
        // returned lists rather than appended to as in ReadMemory.
        version = json.GetString("version");
		m_nIndex = json.GetInteger("m_nIndex");
		m_sTitle = json.GetString("m_sTitle");
		m_sTitleLocalKey = json.GetString("m_sTitleLocalKey");
		m_nMax = json.GetInteger("m_nMax");
		m_nMin = json.GetInteger("m_nMin");
		m_sUnitsymbol = json.GetString("m_sUnitsymbol");
		m_nType = json.GetInteger("m_nType");
		m_nHitDataCounterType = json.GetInteger("m_nHitDataCounterType");
		m_nChangeType = json.GetInteger("m_nChangeType");
		m_sChangeLeftName = json.GetString("m_sChangeLeftName");
		m_sChangeLeftNameLocalKey = json.GetString("m_sChangeLeftNameLocalKey");
		m_sCenterName = json.GetString("m_sCenterName");
		m_sCenterNameLocalKey = json.GetString("m_sCenterNameLocalKey");
		m_sChangeRightName = json.GetString("m_sChangeRightName");
		m_sChangeRightNameLocalKey = json.GetString("m_sChangeRightNameLocalKey");
		m_arrayLeftRange = json.GetIntegerList("m_arrayLeftRange");
		m_arrayCenterRange = json.GetIntegerList("m_arrayCenterRange");
		m_arrayRightRange = json.GetIntegerList("m_arrayRightRange");
    }

}

public class MT_Table_TestGaugeIndex :Json_BasicInfo
{
	/// <summary>
	/// This is the expected value of the code stored in the data file; CheckVersion and Initialize
	/// throw when the file's code differs.
	/// </summary>
	private const string FILE_MD5_CODE = "107B125A9293CE269AABAF9310F2F4C9";
	private string fileName = string.Empty;
	/// <summary>
	/// Rows keyed by their ID, filled either by Initialize(0) or by Deserialize.
	/// </summary>
	private Dictionary<int, MT_Data_TestGaugeIndex> m_dataArray = new Dictionary<int, MT_Data_TestGaugeIndex>();
	public string strMD5Code = string.Empty;
	public MT_Table_TestGaugeIndex(string fileName,int type)
	{
		this.fileName = fileName;
		datatype = type;
	}
	
	/// <summary>
	/// The constructor always overwrites this default. In the parameterless CheckVersion and
	/// Initialize, 0 selects the binary path and 1 the JSON path.
	/// </summary>
	private int datatype = 1;
	public void CheckVersion()
    {
        CheckVersion(datatype);
    }
	/// <summary>
	/// Validates only the code and loads no rows; any type other than 0 or 1 does nothing.
	/// </summary>
	public void CheckVersion(int type)
	{
		if(type == 0)
		{
			byte[] buff = ConversionCommon.GetNormalBuffer(fileName);
			MemoryStream stream = new MemoryStream(buff);
			BinaryReader reader = new BinaryReader(stream); 
			int count = 0;
			// The two leading int32s are the row count and the index-pair count; they are read
			// only to reach the code string.
			count = reader.ReadInt32();
			count = reader.ReadInt32();
			//MD5验证
			strMD5Code = ConversionCommon.ReadString(reader);
			if (strMD5Code != FILE_MD5_CODE)
				throw new Exception("文件" + fileName + "版本验证失败");
		}
        else if(type == 1)
        {
            // The code compared below is whatever strMD5Code holds after ReadJsonData has run on
            // this table.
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
    /// For type 0 the header is the row count, the index-pair count and the code, followed by the
    /// pairs and then the records. Type 1 does nothing because Deserialize has already filled the
    /// rows.
    /// </summary>
    public void Initialize(int type)
	{
		if(type == 0)
		{
			// Clearing first lets a second call reload the table instead of failing on duplicate
			// IDs.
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
			// Records are read in stream order, so the (ID, offset) pairs are read here only to
			// move the reader past them. With 3 pairs that is 24 bytes before the first record.
			for(int i = 0; i < offset;++i)
			{
				tmpIDs[i] = reader.ReadInt32();
				tmpOffset[i] = reader.ReadInt32();
			}
			for(int i = 0; i < count;++i)
			{
				MT_Data_TestGaugeIndex nextElement = new MT_Data_TestGaugeIndex();
				nextElement.ReadMemory(reader);
				// A repeated ID throws with that ID in the message, before Dictionary.Add would
				// throw its own exception.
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
	
	public MT_Data_TestGaugeIndex GetElement(int ID)
	{
		// Returns null for an unknown ID instead of throwing.
		if(m_dataArray.ContainsKey(ID))
			return m_dataArray[ID];
		return null;
	}
	
	public int Count()
	{
		return m_dataArray.Count;
	}
	/// <summary>
	/// Returns the live dictionary, so any change a caller makes alters the table itself.
	/// </summary>
	public Dictionary<int,MT_Data_TestGaugeIndex> Datas()
	{
		return m_dataArray;
	}

    public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.SetInteger("DataVersionCode", vercode);
        // The table-level version entry holds vercode itself, while each row carries its own
        // version string.
        data.Set("version", vercode);
		data.SetString("strMD5Code",strMD5Code);
        List<MT_Data_TestGaugeIndex> datas = new List<MT_Data_TestGaugeIndex>(m_dataArray.Values);
        List<Dictionary<string, object>> tmpData = datas.Select(f => f.Serialize(vercode)).ToList();
        data.Set("m_dataArray", tmpData);
        return data;
    }
    public override void Deserialize(Dictionary<string, object> json,int vercode)
    {
		strMD5Code = json.GetString("strMD5Code");
        List<object> datas = json.Get<List<object>>("m_dataArray");
        // All rows are built before Clear runs, so a failure while building them leaves the
        // previous rows in place. A repeated ID then throws from Dictionary.Add.
        List<MT_Data_TestGaugeIndex> tmpDatas = datas.Select(f => new MT_Data_TestGaugeIndex(f as Dictionary<string, object>,vercode)).ToList();
        m_dataArray.Clear();
        foreach (var tmpdata in tmpDatas)
        {
            m_dataArray.Add(tmpdata.ID, tmpdata);
        }
    }

    //生成Json数据
    public void CreateJsonData()
    {
        // Order matters here: CheckVersion(0) sets strMD5Code and Initialize(0) does not, and
        // Serialize writes that value into the JSON.
        CheckVersion(0);
        Initialize(0);
        Dictionary<string, object> data = Serialize(ClientConfig.DataVersionCode);
        // Output goes to ConversionCommon.tableJsonDataPath under the table's file name, with a
        // .txt extension.
        var path = ConversionCommon.tableJsonDataPath + "/" + fileName+".txt";
        FileHelper.WriteJsonToFile(path, data);
    }

}
