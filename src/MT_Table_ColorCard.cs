using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// One colour: Color holds R, G, B, A from 0 to 255.
/// </summary>
public class MT_Data_ColorCard : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private List<float> m_arrayColor;
    public List<float> Color { get { return m_arrayColor; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_arrayColor = MT_TableColumn.ReadFloatList(reader);
    }
}

public class MT_Table_ColorCard : MT_Table<MT_Data_ColorCard>
{
    // Uppercase MD5 of the column list "ID:int,Color:float[]".
    private const string FILE_MD5_CODE = "BD4F8A9E66ACCAE48E940144BF4BE310";

    public MT_Table_ColorCard(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
