/*
 * Defines the tutorial image row, an int32 ID and one string, and its table for MT_Table.
 */
using System.IO;
using Client.TableConversion;

/// <summary>
/// One tutorial image.
/// </summary>
public class MT_Data_TurorialID : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_simgNum;
    public string imgNum { get { return m_simgNum; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_simgNum = ConversionCommon.ReadString(reader);
    }
}

public class MT_Table_TurorialID : MT_Table<MT_Data_TurorialID>
{
    // Uppercase MD5 of the column list "ID:int,imgNum:string".
    private const string FILE_MD5_CODE = "A33CC996F44A6EEC2B8087528E01B284";

    /// <summary>
    /// type is accepted but not stored.
    /// </summary>
    public MT_Table_TurorialID(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
