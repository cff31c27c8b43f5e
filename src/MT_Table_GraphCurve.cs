/*
 * Defines the curve row and its table for MT_Table. ReadMemory reads four int32 values and then
 * two strings, in an order that FILE_MD5_CODE ties to the file. Color is an index, not a colour
 * value.
 */
using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// One curve of a graph: what it draws (Type, HitDataCounterType), its colour index and title.
/// </summary>
public class MT_Data_GraphCurve : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    /// <summary>
    /// A second name for the same key as ID.
    /// </summary>
    public int Index { get { return m_nIndex; } }
    private int m_nType;
    public int Type { get { return m_nType; } }
    private int m_nHitDataCounterType;
    public int HitDataCounterType { get { return m_nHitDataCounterType; } }
    private int m_nColor;
    public int Color { get { return m_nColor; } }
    private string m_sTitle;
    public string Title { get { return m_sTitle; } }
    private string m_sTitleLocalKey;
    public string TitleLocalKey { get { return m_sTitleLocalKey; } }

    public void ReadMemory(BinaryReader reader)
    {
        // Keep this order: Index, Type, HitDataCounterType and Color as int32, then Title and
        // TitleLocalKey.
        m_nIndex = reader.ReadInt32();
        m_nType = reader.ReadInt32();
        m_nHitDataCounterType = reader.ReadInt32();
        m_nColor = reader.ReadInt32();
        m_sTitle = ConversionCommon.ReadString(reader);
        m_sTitleLocalKey = ConversionCommon.ReadString(reader);
    }
}

public class MT_Table_GraphCurve : MT_Table<MT_Data_GraphCurve>
{
    // Uppercase MD5 of the column list "ID:int,Type:int,HitDataCounterType:int,Color:int,Title:string,TitleLocalKey:string".
    private const string FILE_MD5_CODE = "B0C4BBA6F986BA510CD298BB6DC4ACA1";

    /// <summary>
    /// type is accepted but not stored.
    /// </summary>
    public MT_Table_GraphCurve(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
