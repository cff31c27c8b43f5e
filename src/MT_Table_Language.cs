/*
 * Defines the localised text row and its table for MT_Table. MT_Table keys the row by its int ID,
 * not by Name, so finding a text by Name means searching the rows.
 */
using System.IO;
using Client.TableConversion;

/// <summary>
/// One localised text, keyed by Name, in each language.
/// </summary>
public class MT_Data_Language : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_sName;
    /// <summary>
    /// Nothing here checks that Name is unique. Only a repeated ID makes Initialize throw.
    /// </summary>
    public string Name { get { return m_sName; } }
    private string m_sValue_English;
    public string Value_English { get { return m_sValue_English; } }
    private string m_sValue_Japanese;
    public string Value_Japanese { get { return m_sValue_Japanese; } }
    private string m_sValue_ChineseSimplified;
    public string Value_ChineseSimplified { get { return m_sValue_ChineseSimplified; } }

    public void ReadMemory(BinaryReader reader)
    {
        // Order: the int32 ID, then Name and the English, Japanese and Simplified Chinese strings.
        m_nIndex = reader.ReadInt32();
        m_sName = ConversionCommon.ReadString(reader);
        m_sValue_English = ConversionCommon.ReadString(reader);
        m_sValue_Japanese = ConversionCommon.ReadString(reader);
        m_sValue_ChineseSimplified = ConversionCommon.ReadString(reader);
    }
}

public class MT_Table_Language : MT_Table<MT_Data_Language>
{
    // Uppercase MD5 of the column list "ID:int,Name:string,Value_English:string,Value_Japanese:string,Value_ChineseSimplified:string".
    private const string FILE_MD5_CODE = "79E10B7BCE9E5DE09E54D602FD5CB4E4";

    /// <summary>
    /// type is accepted but not stored.
    /// </summary>
    public MT_Table_Language(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
