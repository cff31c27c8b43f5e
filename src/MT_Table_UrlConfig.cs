using System.IO;
using Client.TableConversion;

/// <summary>
/// One server address: Url (row 1 the base address, the others paths under it) and its Type.
/// </summary>
public class MT_Data_UrlConfig : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_sUrl;
    public string Url { get { return m_sUrl; } }
    private int m_nType;
    public int Type { get { return m_nType; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_sUrl = ConversionCommon.ReadString(reader);
        m_nType = reader.ReadInt32();
    }
}

public class MT_Table_UrlConfig : MT_Table<MT_Data_UrlConfig>
{
    // Uppercase MD5 of the column list "ID:int,Url:string,Type:int".
    private const string FILE_MD5_CODE = "0B76D9BFFDF889856EE58FA1F1B235EC";

    public MT_Table_UrlConfig(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
