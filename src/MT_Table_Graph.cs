/*
 * Defines the graph row and its table for MT_Table. ReadMemory reads twelve columns. One of them
 * is a list with its own count, so the byte length of a record depends on how many curves it
 * lists. Any column change has to be made in ReadMemory and FILE_MD5_CODE together.
 */
using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// One graph: its curves (GraphCurve IDs), axes, thresholds and titles.
/// </summary>
public class MT_Data_Graph : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    /// <summary>
    /// A second name for the same key as ID.
    /// </summary>
    public int Index { get { return m_nIndex; } }
    private int m_nType;
    public int Type { get { return m_nType; } }
    private int m_nUnitType;
    public int UnitType { get { return m_nUnitType; } }
    private int m_nSort;
    public int Sort { get { return m_nSort; } }
    private int m_nShowMode;
    public int ShowMode { get { return m_nShowMode; } }
    private List<int> m_arrayGraphCurve;
    public List<int> GraphCurve { get { return m_arrayGraphCurve; } }
    private int m_nXtitleCount;
    public int XtitleCount { get { return m_nXtitleCount; } }
    private int m_nYtitleCount;
    public int YtitleCount { get { return m_nYtitleCount; } }
    private float m_fMinyValueThreshold;
    public float MinyValueThreshold { get { return m_fMinyValueThreshold; } }
    private float m_fMaxyValueThresHold;
    public float MaxyValueThresHold { get { return m_fMaxyValueThresHold; } }
    private string m_sTableName;
    public string TableName { get { return m_sTableName; } }
    private string m_sTableNameKey;
    public string TableNameKey { get { return m_sTableNameKey; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_nType = reader.ReadInt32();
        m_nUnitType = reader.ReadInt32();
        m_nSort = reader.ReadInt32();
        m_nShowMode = reader.ReadInt32();
        // Variable length: an int32 count, then that many int32 values. A count of zero or below
        // gives an empty list and reads nothing more.
        m_arrayGraphCurve = MT_TableColumn.ReadIntList(reader);
        m_nXtitleCount = reader.ReadInt32();
        m_nYtitleCount = reader.ReadInt32();
        // Read as float32 bounds, the minimum and then the maximum. Nothing here checks that the
        // minimum is below the maximum.
        m_fMinyValueThreshold = reader.ReadSingle();
        m_fMaxyValueThresHold = reader.ReadSingle();
        // These two strings are read last, after the list, so a wrong list count leaves them as
        // garbage.
        m_sTableName = ConversionCommon.ReadString(reader);
        m_sTableNameKey = ConversionCommon.ReadString(reader);
    }
}

public class MT_Table_Graph : MT_Table<MT_Data_Graph>
{
    // Uppercase MD5 of the column list "ID:int,Type:int,UnitType:int,Sort:int,ShowMode:int,GraphCurve:int[],XtitleCount:int,YtitleCount:int,MinyValueThreshold:float,MaxyValueThresHold:float,TableName:string,TableNameKey:string".
    private const string FILE_MD5_CODE = "8FA303FA5DF3ADEDB54D7DB7DD670F61";

    /// <summary>
    /// type is accepted but not stored by the base.
    /// </summary>
    public MT_Table_Graph(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
