/*
 * Loads a table of string-message rows keyed by ID and can convert it from a binary file to a JSON
 * text file. The binary layout is a record count, a column count, a code string, one pair of Int32
 * values per column, and then the records one after another, each read by the row type.
 * CheckVersion compares the code string with the class constant. CreateJsonData runs the bytes
 * path, CheckVersion then Initialize, before serializing.
 */
using UnityEngine;
using System.IO;
using zalroVex.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Client.TableConversion;
using Client.MiniJson.Extension;

public class MT_Table_StringMessage : Json_BasicInfo
{
#region 自定义参数

	private const string FILE_MD5_CODE="B18A870E745F87213894752CB1C35A07";
	private string fileName = string.Empty;
	private Dictionary<int, MT_Data_StringMessage> m_dataArray = new Dictionary<int, MT_Data_StringMessage>();
	int datatype = 1;//0:bytes文件 1:json文件
	/// <summary>
	/// Set by CheckVersion or Deserialize and carried into Serialize, so the JSON output holds the
	/// code of the bytes file it came from.
	/// </summary>
	public string strMD5Code = string.Empty;
	//构造数据检查和创建数据的函数
	public MT_Table_StringMessage(string fileName,int type)
	{
		this.fileName = fileName;
		datatype = type;
	}

	//检查版本是否匹配
	public void CheckVersion()
	{
		CheckVersion(datatype);
	}
	public void CheckVersion(int type)
	{
		if(type == 0)//bytes
		{
			byte[] reader = ConversionCommon.GetNormalBuffer(fileName);
			System.IO.MemoryStream stream = new System.IO.MemoryStream(reader);
			System.IO.BinaryReader binary = new System.IO.BinaryReader(stream);
			// These two reads skip the record and column counts that precede the code string.
			binary.ReadInt32();
			binary.ReadInt32();
			//检查版本
			strMD5Code = ConversionCommon.ReadString(binary);
			if(strMD5Code!=FILE_MD5_CODE)
			{
				throw new System.Exception("文件" + fileName + "版本验证失败");
			}
		}
		else if(type ==1)//json
		{
			// The JSON path passes this instance to the shared reader and then checks strMD5Code,
			// so whatever sets that field during the read decides the outcome.
			CommonVariable.ReadJsonData(fileName,this);
			if(strMD5Code!=FILE_MD5_CODE)
			{
				throw new System.Exception("文件" + fileName + "版本验证失败");
			}
		}
	}


	//数据通过KEY来索引,因此所有的KEY不能重复,不然会出现异常
	public void Initialize()
	{
		Initialize(datatype);
	}
	public void Initialize(int type)
	{
		//查表初始化.如果初始化不成功,表示数据错误
		if(type == 0)//bytes
		{
			// Cleared before reading, so a throw on a duplicate ID leaves only the rows read up to
			// that point.
			m_dataArray.Clear();
			byte[] reader = ConversionCommon.GetNormalBuffer(fileName);
			System.IO.MemoryStream stream = new System.IO.MemoryStream(reader);
			System.IO.BinaryReader binary = new System.IO.BinaryReader(stream);
			int recordCount	 	 = binary.ReadInt32();
			int columnCount 	 = binary.ReadInt32();
			//检查版本
			string md5_string = ConversionCommon.ReadString(binary);
			if(md5_string!=FILE_MD5_CODE)
			{
				throw new System.Exception("文件" + fileName + "版本验证失败");
			}
			int[] m_int	= new int[columnCount];
			int[] m_type = new int[columnCount];
			// Each column contributes two Int32 values, and they must be consumed so that the
			// stream sits at the first record.
			for(int i = 0; i < columnCount; ++i)
			{
				m_int[i]= binary.ReadInt32();
				m_type[i] = binary.ReadInt32();
			}
			for(int i=0; i<recordCount; ++i) {
				MT_Data_StringMessage info = new MT_Data_StringMessage();
				info.ReadMemory(binary);
				if (Contains(info.ID))
				{
					throw new System.Exception("文件" + fileName + "有重复项 ID : " + info.ID);
				}
				m_dataArray.Add(info.ID, info);
			}
		}
		else if (type == 1)//json
		{
		}
	}
	
	public bool Contains(int ID)
	{
		return m_dataArray.ContainsKey(ID);		
	}
	
	/// <summary>
	/// Returns null rather than throwing when the ID is absent.
	/// </summary>
	public MT_Data_StringMessage GetElement(int ID)
	{
		if (m_dataArray.ContainsKey(ID))
		{
			return m_dataArray[ID];
		}

		return null;
	}

	//数据数量
	public int Count()
	{
		return m_dataArray.Count;
	}
	public Dictionary<int, MT_Data_StringMessage> Datas()
	{
		return m_dataArray;
	}

	public override Dictionary<string, object> Serialize(int vercode)
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.SetInteger("DataVersionCode", vercode);	
		json.Set("version", vercode);
		json.SetString("strMD5Code", this.strMD5Code);
		var m_dataArray_List = new List<MT_Data_StringMessage>(this.m_dataArray.Values);
		var m_dataArray_json = m_dataArray_List.Select(f => f.Serialize(vercode)).ToList();
		json.Set("m_dataArray", m_dataArray_json);
		return json;
	}
	
	public override void Deserialize(Dictionary<string, object> json, int vercode)
	{
		this.strMD5Code = json.GetString("strMD5Code");
		var m_dataArray_json = json.Get<List<object>>("m_dataArray");
		// ToList runs every row conversion before Clear, so a bad row throws without wiping the
		// current table. Add throws on a repeated ID.
		var m_dataArray_List = m_dataArray_json.Select(f => new MT_Data_StringMessage(f as Dictionary<string, object>, vercode)).ToList();
		m_dataArray.Clear();
		foreach (var info in m_dataArray_List)
		{
			m_dataArray.Add(info.ID, info);
		}
	}
	public void CreateJsonData()
	{
		CheckVersion(0);
		Initialize(0);
		Dictionary<string, object> json = Serialize(Client.Utils.ClientConfig.DataVersionCode);
		string path = ConversionCommon.tableJsonDataPath +"/" + this.fileName+".txt";
		Client.Utils.FileHelper.WriteJsonToFile(path,json);
	}
#endregion

}
