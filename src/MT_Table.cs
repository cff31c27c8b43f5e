using System;
using System.Collections.Generic;
using System.IO;
using Client.TableConversion;

/// <summary>
/// A row of a binary table: its key and its reader, which reads the columns in file order.
/// </summary>
public interface ITableRow
{
    int ID { get; }
    void ReadMemory(BinaryReader reader);
}

/// <summary>
/// A table read from its binary file, &lt;table path&gt;/&lt;fileName&gt;.txt, the form TableManager
/// loads: int32 record count, int32 column count, the NUL-terminated fingerprint that must equal
/// the table's FILE_MD5_CODE, a pair of int32 per column, then the records. A wrong fingerprint or
/// a repeated ID throws.
/// </summary>
public class MT_Table<T> where T : ITableRow, new()
{
    private string fileName = string.Empty;
    private string md5Code;
    private Dictionary<int, T> m_dataArray = new Dictionary<int, T>();
    public string strMD5Code = string.Empty;

    // type is the data source TableManager passes (0, binary); these tables have only that form.
    protected MT_Table(string fileName, int type, string md5Code)
    {
        this.fileName = fileName;
        this.md5Code = md5Code;
    }

    public void CheckVersion()
    {
        int recordCount;
        Open(out recordCount);
    }

    public void Initialize()
    {
        m_dataArray.Clear();
        int recordCount;
        BinaryReader reader = Open(out recordCount);
        for (int i = 0; i < recordCount; ++i)
        {
            T row = new T();
            row.ReadMemory(reader);
            if (Contains(row.ID))
            {
                throw new Exception("文件" + fileName + "有重复项 ID : " + row.ID);
            }
            m_dataArray.Add(row.ID, row);
        }
    }

    /// <summary>
    /// Checks the fingerprint and leaves the reader at the first record.
    /// </summary>
    private BinaryReader Open(out int recordCount)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(ConversionCommon.GetNormalBuffer(fileName)));
        recordCount = reader.ReadInt32();
        int columnCount = reader.ReadInt32();
        strMD5Code = ConversionCommon.ReadString(reader);
        if (strMD5Code != md5Code)
        {
            throw new Exception("文件" + fileName + "版本验证失败");
        }
        for (int i = 0; i < columnCount; ++i)
        {
            reader.ReadInt32();
            reader.ReadInt32();
        }
        return reader;
    }

    public bool Contains(int ID)
    {
        return m_dataArray.ContainsKey(ID);
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public T GetElement(int ID)
    {
        T row;
        m_dataArray.TryGetValue(ID, out row);
        return row;
    }

    public int Count()
    {
        return m_dataArray.Count;
    }

    public Dictionary<int, T> Datas()
    {
        return m_dataArray;
    }
}

/// <summary>
/// Readers of the list columns: an int32 count, then the items.
/// </summary>
public static class MT_TableColumn
{
    public static List<int> ReadIntList(BinaryReader reader)
    {
        List<int> list = new List<int>();
        for (int count = reader.ReadInt32(); count > 0; --count)
        {
            list.Add(reader.ReadInt32());
        }
        return list;
    }

    public static List<float> ReadFloatList(BinaryReader reader)
    {
        List<float> list = new List<float>();
        for (int count = reader.ReadInt32(); count > 0; --count)
        {
            list.Add(reader.ReadSingle());
        }
        return list;
    }

    public static List<string> ReadStringList(BinaryReader reader)
    {
        List<string> list = new List<string>();
        for (int count = reader.ReadInt32(); count > 0; --count)
        {
            list.Add(ConversionCommon.ReadString(reader));
        }
        return list;
    }
}
