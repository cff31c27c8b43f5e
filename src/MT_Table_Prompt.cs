/*
 * Defines the prompt row and its table for MT_Table. The record is fixed-length apart from
 * nothing: five int32 values and one float32, with no strings. Every record therefore takes the
 * same number of bytes.
 */
using System.IO;
using Client.TableConversion;

/// <summary>
/// One prompt: its message and button texts (StringMessage IDs), show time and box kind (MessageBox 1, 2 or 3).
/// </summary>
public class MT_Data_Prompt : ITableRow
{
    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private int m_nMessageInfo;
    public int MessageInfo { get { return m_nMessageInfo; } }
    private float m_fShowTime;
    public float ShowTime { get { return m_fShowTime; } }
    private int m_nMessageBox;
    public int MessageBox { get { return m_nMessageBox; } }
    private int m_nButton1Text;
    public int Button1Text { get { return m_nButton1Text; } }
    private int m_nButton2Text;
    public int Button2Text { get { return m_nButton2Text; } }

    public void ReadMemory(BinaryReader reader)
    {
        m_nIndex = reader.ReadInt32();
        m_nMessageInfo = reader.ReadInt32();
        // ShowTime is a float32 read between two int32 values. Reading it as an int would give
        // wrong values for it and for the columns after it.
        m_fShowTime = reader.ReadSingle();
        m_nMessageBox = reader.ReadInt32();
        m_nButton1Text = reader.ReadInt32();
        m_nButton2Text = reader.ReadInt32();
    }
}

public class MT_Table_Prompt : MT_Table<MT_Data_Prompt>
{
    // Uppercase MD5 of the column list "ID:int,MessageInfo:int,ShowTime:float,MessageBox:int,Button1Text:int,Button2Text:int".
    private const string FILE_MD5_CODE = "E0FD0BF26C36093F13CB0F827BC43089";

    /// <summary>
    /// type is accepted but not stored.
    /// </summary>
    public MT_Table_Prompt(string fileName, int type) : base(fileName, type, FILE_MD5_CODE)
    {
    }
}
