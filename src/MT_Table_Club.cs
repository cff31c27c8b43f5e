/*
 * Defines the club row and its table. MT_Table creates each row, calls ReadMemory on it and keys
 * it by ID, and the getters return only what ReadMemory stored. The ten columns are read in a
 * fixed order that FILE_MD5_CODE ties to the file, so changing a column means changing both
 * together.
 */
using System.IO;
using Client.TableConversion;

/// <summary>
/// One club of the bag the club table offers (ClubInfo is built from it).
/// </summary>
public class MT_Data_Club : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_sName;
    public string Name { get { return m_sName; } }
    private int m_nType;
    public int Type { get { return m_nType; } }
    private string m_sNumber;
    public string Number { get { return m_sNumber; } }
    private float m_fClubLength;
    public float ClubLength { get { return m_fClubLength; } }
    private float m_fSwingLength;
    public float SwingLength { get { return m_fSwingLength; } }
    private float m_fGripLength;
    public float GripLength { get { return m_fGripLength; } }
    private float m_fGraspLength;
    public float GraspLength { get { return m_fGraspLength; } }
    private float m_fLieAngle;
    public float LieAngle { get { return m_fLieAngle; } }
    private float m_fLoftAngle;
    public float LoftAngle { get { return m_fLoftAngle; } }

    public void ReadMemory(BinaryReader reader)
    {
        // Order matters: an int32 ID, Name, an int32 Type, Number, then six float32 values. A
        // single read of the wrong type shifts every later field and row.
        m_nIndex = reader.ReadInt32();
        m_sName = ConversionCommon.ReadString(reader);
        m_nType = reader.ReadInt32();
        m_sNumber = ConversionCommon.ReadString(reader);
        m_fClubLength = reader.ReadSingle();
        m_fSwingLength = reader.ReadSingle();
        m_fGripLength = reader.ReadSingle();
        m_fGraspLength = reader.ReadSingle();
        m_fLieAngle = reader.ReadSingle();
        m_fLoftAngle = reader.ReadSingle();
    }
}

public class MT_Table_Club : MT_Table<MT_Data_Club>
{
    // Uppercase MD5 of the column list "ID:int,Name:string,Type:int,Number:string,ClubLength:float,SwingLength:float,GripLength:float,GraspLength:float,LieAngle:float,LoftAngle:float".
    private const string FILE_MD5_CODE = "6CF7F97E0DE7F5B7FF7C5FD445842E7B";

    /// <summary>
    /// The base constructor keeps only fileName and the fingerprint; type is accepted but not
    /// stored.
    /// </summary>
    public MT_Table_Club(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
