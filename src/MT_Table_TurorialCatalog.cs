using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// One tutorial catalog page: its image and its Turorial IDs.
/// </summary>
public class MT_Data_TurorialCatalog : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_simage;
    public string image { get { return m_simage; } }
    private List<int> m_arrayIDS;
    public List<int> IDS { get { return m_arrayIDS; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_simage = ConversionCommon.ReadString(reader);
        m_arrayIDS = MT_TableColumn.ReadIntList(reader);
    }
}

public class MT_Table_TurorialCatalog : MT_Table<MT_Data_TurorialCatalog>
{
    // Uppercase MD5 of the column list "ID:int,image:string,IDS:int[]".
    private const string FILE_MD5_CODE = "09CA2A508277B31679594409DFA17BF7";

    public MT_Table_TurorialCatalog(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
