/*
 * Holds one string message and moves it three ways. ReadMemory fills it from a binary table
 * record, while Serialize and Deserialize carry it to and from a dictionary keyed by the field
 * names. The index, English text and Chinese text pass through all three paths, so a new column
 * has to be added to each of them.
 */
using System.Collections.Generic;
using System.IO;
using Client.TableConversion;
using Client.MiniJson.Extension;
using zalroVex.Data;

/// <summary>
/// One message of the string message table, in English and in Chinese.
/// </summary>
public class MT_Data_StringMessage : Json_BasicInfo
{
    /// <summary>
    /// Starts as the client's data version when the object is built; Deserialize replaces it with
    /// the stored string, and Serialize writes whatever it holds.
    /// </summary>
    public string version = Client.Utils.ClientConfig.DataVersion;

    private int m_nIndex;
    public int ID { get { return m_nIndex; } }
    private string m_sMessage_English;
    public string Message_English { get { return m_sMessage_English; } }
    private string m_sMessage_ChineseSimplified;
    public string Message_ChineseSimplified { get { return m_sMessage_ChineseSimplified; } }

    public MT_Data_StringMessage()
    {
    }

    /// <summary>
    /// vercode is passed on to Deserialize, which does not read it.
    /// </summary>
    public MT_Data_StringMessage(Dictionary<string, object> json, int vercode)
    {
        Deserialize(json, vercode);
    }

    /// <summary>
    /// Reads the index, then the English and the Chinese text.
    /// </summary>
    public void ReadMemory(BinaryReader reader)
    {
        // Each read moves the reader forward, so the order must match the file: the int32 index
        // first, then the two strings.
        m_nIndex = reader.ReadInt32();
        m_sMessage_English = ConversionCommon.ReadString(reader);
        m_sMessage_ChineseSimplified = ConversionCommon.ReadString(reader);
    }

    public override Dictionary<string, object> Serialize(int vercode)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Deserialize never reads DataVersionCode back, so a round trip keeps only version and the
        // three fields.
        data.SetInteger("DataVersionCode", vercode);
        data.Set("version", version);
        data.SetInteger("m_nIndex", m_nIndex);
        data.SetString("m_sMessage_English", m_sMessage_English);
        data.SetString("m_sMessage_ChineseSimplified", m_sMessage_ChineseSimplified);
        return data;
    }

    public override void Deserialize(Dictionary<string, object> json, int vercode)
    {
        // These keys must match the ones Serialize writes.
        version = json.GetString("version");
        m_nIndex = json.GetInteger("m_nIndex");
        m_sMessage_English = json.GetString("m_sMessage_English");
        m_sMessage_ChineseSimplified = json.GetString("m_sMessage_ChineseSimplified");
    }
}
