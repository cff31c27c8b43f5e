/*
 * Holds one row of a tutorial table and converts it between two forms. ReadMemory reads it as a
 * binary record, field by field; Serialize and Deserialize turn it into and back from a
 * string-keyed dictionary. The dictionary keys are the private field names, so Serialize and
 * Deserialize must change together.
 */
using zalroVex.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Client.MiniJson.Extension;
using Client.Utils;
using Ionic.Zip;
using Client.TableConversion;
public class MT_Data_Turorial : Json_BasicInfo, ITableRow
{
    //数据版本
    public string version = ClientConfig.DataVersion;
    
	private int m_nIndex;
	public int ID { get { return m_nIndex;} }
	public int Index { get { return m_nIndex;} }
	private string m_sTitle;
	public string Title { get { return m_sTitle;} }
	private string m_simage;
	public string image { get { return m_simage;} }
	private List<int> m_arrayIDS = new List<int>();
	public List<int> IDS { get { return m_arrayIDS;} }

    public MT_Data_Turorial()
    {
    }
    public MT_Data_Turorial(Dictionary<string, object> json,int vercode)
    {
        Deserialize(json, vercode);
    }
	public void ReadMemory(BinaryReader reader)
	{
		// Fields are read in a fixed order that must match the writer. For ID 7 with IDS [4, 9],
		// the record is int32 7, two strings, then int32 2, 4 and 9.
		m_nIndex = reader.ReadInt32();
		m_sTitle = ConversionCommon.ReadString(reader);
		m_simage = ConversionCommon.ReadString(reader);
		// Values are appended to the existing list rather than replacing it, so ReadMemory is
		// meant for a fresh instance; a count of zero leaves the list empty.
		int nCount = reader.ReadInt32();
		for(int i=0;i<nCount;++i)
		{
			m_arrayIDS.Add(reader.ReadInt32());
		}
	}
	
	
	public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.SetInteger("DataVersionCode", vercode);
        data.Set("version", version);
		data.SetInteger("m_nIndex", m_nIndex);
		data.SetString("m_sTitle", m_sTitle);
		data.SetString("m_simage", m_simage);
		data.SetIntegerList("m_arrayIDS", m_arrayIDS);

        return data;
    }

    public override void Deserialize(Dictionary<string, object> json,int vercode)
    {
        version = json.GetString("version");
		m_nIndex = json.GetInteger("m_nIndex");
		m_sTitle = json.GetString("m_sTitle");
		m_simage = json.GetString("m_simage");
		m_arrayIDS = json.GetIntegerList("m_arrayIDS");
    }

}
