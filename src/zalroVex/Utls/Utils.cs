using System;
using System.Text;
using System.Xml;
using UnityEngine;
using zalroVex.Data;

namespace zalroVex.Utls
{
    /// <summary>
    /// Helpers of the data and graph code: ids, record folder names, times, colours, lengths and
    /// axis ranges.
    /// </summary>
    public partial class Utils
    {
        /// <summary>
        /// GB2312 codes where the level-1 Chinese characters of each pinyin initial begin; they are
        /// ordered by pinyin in that code page.
        /// </summary>
        private static readonly int[] SpellCodeStarts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string SpellCodeLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string GenerateId()
        {
            return Client.Utils.Common.GenerateId();
        }

        /// <summary>
        /// Folder name of a stored record: &lt;yyyyMMddHHmmss&gt;_1_&lt;id&gt;_&lt;kind&gt;. Field 1 marks the
        /// folder complete and field 2 is the id, as GetSwingDataBaseInfo reads them.
        /// </summary>
        public static string GetDataDirName(DateTime time, string id, string kind)
        {
            return string.Format("{0}_1_{1}_{2}", time.ToString("yyyyMMddHHmmss"), id, kind);
        }

        /// <summary>
        /// The fields of a record folder name, or null when it has fewer than four.
        /// </summary>
        public static string[] GetSwingDataBaseInfo(string dirName)
        {
            string[] fields = dirName.Split('_');
            return fields.Length >= 4 ? fields : null;
        }

        /// <summary>
        /// The folder of a stored swing (under TourSwings/ for a tour swing), or null without a
        /// swing id.
        /// </summary>
        public static string GetSwingDataDirName(HitConfigData data)
        {
            if (data == null || data.swingVersion == null)
            {
                return null;
            }
            string root = data.isTourSwing ? CommonVariable.PersistentTourSwingsPath : CommonVariable.PersistentHitDataPath;
            return string.Format("{0}/{1}", root, GetDataDirName(data.time, data.swingVersion.id, "swing"));
        }

        public static string GetTestDataDirName(TestConfigData data)
        {
            return string.Format("{0}/{1}", CommonVariable.PersistentTestDataPath, GetDataDirName(data.time, data.testDataVersion.id, "test"));
        }

        /// <summary>
        /// Whole seconds since 1970-01-01; the caller passes the time in UTC.
        /// </summary>
        public static long DateTimeToUnixTimestamp(DateTime time)
        {
            return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The local time of a count of seconds since 1970-01-01 UTC.
        /// </summary>
        public static DateTime ConvertIntDateTime(long seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// 0xRRGGBBAA to a colour.
        /// </summary>
        public static Color HexToColor(uint rgba)
        {
            return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
        }

        /// <summary>
        /// Inches to metres.
        /// </summary>
        public static float GetInchToMetriLenght(float inch)
        {
            return inch * 0.0254f;
        }

        /// <summary>
        /// Rounds a value range out to an axis of count equal steps, each a multiple of unit: x is
        /// the axis maximum, y its minimum. For example 3..47 over 4 steps of 10 gives 0..80.
        /// </summary>
        public static Vector2 getTableYMaxAndMinx(float max, float min, int count, int unit)
        {
            float low = Mathf.Floor(min / unit) * unit;
            float step = Mathf.Max(Mathf.Ceil((max - low) / count / unit), 1) * unit;
            return new Vector2(low + step * count, low);
        }

        /// <summary>
        /// The text of the element named key under the table's root, or the key itself when the
        /// table has none.
        /// </summary>
        public static string GetTableText(string key, XmlDocument doc)
        {
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == key)
                {
                    return node.InnerText;
                }
            }
            return key;
        }

        /// <summary>
        /// The name with each Chinese character replaced by the initial of its pinyin; other
        /// characters stay as they are.
        /// </summary>
        public static string GetSpellCode(string text)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            StringBuilder spell = new StringBuilder();
            foreach (char c in text)
            {
                byte[] bytes = gb2312.GetBytes(c.ToString());
                int code = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] : 0;
                int index = Array.FindLastIndex(SpellCodeStarts, start => start <= code);
                spell.Append(index >= 0 && index < SpellCodeLetters.Length ? SpellCodeLetters[index] : c);
            }
            return spell.ToString();
        }
    }
}
