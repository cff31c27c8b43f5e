/*
 * Defines the settings row and its table for MT_Table. ReadMemory reads the ID, the title and then
 * three string lists, each with its own int32 count.
 */
using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// One group of the display settings: its title and its entries in English, Chinese and Japanese.
/// </summary>
public class MT_Data_Settings : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_stitle;
    public string title { get { return m_stitle; } }
    private List<string> m_arrayConent;
    public List<string> Conent { get { return m_arrayConent; } }
    /// <summary>
    /// The three lists are read independently, so nothing checks that they have the same length or
    /// line up item by item.
    /// </summary>
    private List<string> m_arrayConent_CH;
    public List<string> Conent_CH { get { return m_arrayConent_CH; } }
    private List<string> m_arrayConent_JP;
    public List<string> Conent_JP { get { return m_arrayConent_JP; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_stitle = ConversionCommon.ReadString(reader);
        // Each list reads an int32 count and then that many strings. A count of zero or below
        // gives an empty list.
        m_arrayConent = MT_TableColumn.ReadStringList(reader);
        m_arrayConent_CH = MT_TableColumn.ReadStringList(reader);
        m_arrayConent_JP = MT_TableColumn.ReadStringList(reader);
    }
}

public class MT_Table_Settings : MT_Table<MT_Data_Settings>
{
    // Uppercase MD5 of the column list "ID:int,title:string,Conent:string[],Conent_CH:string[],Conent_JP:string[]".
    private const string FILE_MD5_CODE = "41D92C26CD4343C466EABEAA47328177";

    /// <summary>
    /// type is accepted but not stored.
    /// </summary>
    public MT_Table_Settings(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
