using System.IO;
using Client.TableConversion;

/// <summary>
/// One skin colour key, Name, with its ColorCard IDs for the normal and the sunshine skin.
/// </summary>
public class MT_Data_SkinColor : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_sName;
    public string Name { get { return m_sName; } }
    private int m_nValue_Normal;
    public int Value_Normal { get { return m_nValue_Normal; } }
    private int m_nValue_Sunshine;
    public int Value_Sunshine { get { return m_nValue_Sunshine; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_sName = ConversionCommon.ReadString(reader);
        m_nValue_Normal = reader.ReadInt32();
        m_nValue_Sunshine = reader.ReadInt32();
    }
}

public class MT_Table_SkinColor : MT_Table<MT_Data_SkinColor>
{
    // Uppercase MD5 of the column list "ID:int,Name:string,Value_Normal:int,Value_Sunshine:int".
    private const string FILE_MD5_CODE = "8950214E7B78E54B99A22659422AE557";

    public MT_Table_SkinColor(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
