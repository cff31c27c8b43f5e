/*
 * Static helpers that load table data and turn its text cells into values. GetNormalBuffer reads
 * "<name>.txt" from the persistent table folder, and GetStringByFile and GetMD5HashFromFile are
 * built on it. GetNormalBufferFromZipInput and GetNormalBufferFromZip_windows read "<name>.txt"
 * from streamingAssets/table, as a zip archive and as a gzip stream. These three byte readers
 * return null for a missing file, and on any exception they log it and return null. GetInt,
 * GetFloat, GetBool, GetArray and GetColor parse cell strings with a default from the caller, and
 * ReadJsonData loads a JSON TextAsset from Resources into a Json_BasicInfo.
 */
using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;
using zalroVex.Data;
using MiniJSON;
using Client.MiniJson.Extension;

namespace Client.TableConversion
{
    /// <summary>
    /// 通用转换类
    /// </summary>
    public class ConversionCommon
    {
        /// <summary>
        /// Absolute path made from Application.dataPath plus /Resources/data/table when the type
        /// initializes; ReadJsonData does not use it and loads through the Resources-relative
        /// prefix "data/table/" instead.
        /// </summary>
        static public string tableJsonDataPath = Application.dataPath + "/Resources/data/table";

        /// <summary>
        /// 通过文件获得字符
        /// </summary>
        public static string GetStringByFile(string fileName)
        {
            // A missing or unreadable file gives a null buffer, and GetStringByBuffer turns that
            // into an empty string, so the caller gets the same result as for an empty file.
            byte[] byteBuffer = GetNormalBuffer(fileName);
            return GetStringByBuffer(byteBuffer);
        }

        /// <summary>
        /// 通过Buffer获取字符
        /// </summary>
        public static string GetStringByBuffer(byte[] buffer)
        {
            if (buffer == null)
            {
                return string.Empty;
            }

            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// 获取文件内容-byte
        /// </summary>
        public static byte[] GetNormalBuffer(string fileName)
        {
            try
            {
                // The name comes without an extension; for example "Club" reads
                // PersistentTableDataPath + "/Club.txt".
                string path = CommonVariable.PersistentTableDataPath + "/" + fileName + ".txt";

                if (!File.Exists(path))
                {
                    // A missing file returns null without logging; only exceptions reach LogError
                    // below.
                    return null;
                }

                FileStream aFile = File.OpenRead(path);

                if (aFile == null)
                {
                    throw new Exception(String.Format("FileStream is null file : {0}", path));
                }

                long aLength = aFile.Length;
                // The buffer is sized to the file length taken from the open stream.
                byte[] aBuffer = new byte[aLength];
                aFile.Read(aBuffer, 0, (int)aLength);
                aFile.Close();

                return aBuffer;
            }
            catch (System.Exception ex)
            {
                // Any I/O failure is logged with the full exception text, and the method then
                // falls through to return null.
                LogError(String.Format("GetNormalBuffer is error : {0}", ex.ToString()));
            }

            return null;
        }

        /// <summary>
        /// 从zip获取文件内容-byte
        /// </summary>
        public static byte[] GetNormalBufferFromZipInput(string zipFileName)
        {
            try
            {
                // Same "<name>.txt" naming as GetNormalBuffer, but under streamingAssets/table,
                // and the content is read as a zip archive.
                string path = Application.streamingAssetsPath + "/table/" + zipFileName + ".txt";
                if (!File.Exists(path))
                {
                    return null;
                }

                ZipInputStream aZIS = new ZipInputStream(File.OpenRead(path));
                // Moves the stream onto the first entry, and aZIS.Length is then taken as that
                // entry's size; later entries in the archive are not read.
                aZIS.GetNextEntry();
                long aLength = aZIS.Length;
                byte[] aBuffer = new byte[aLength];
                aZIS.Read(aBuffer, 0, (int)aLength);
                aZIS.Close();
                return aBuffer;
            }
            catch (System.Exception ex)
            {
                LogError(String.Format("GetNormalBufferFromZip is error : {0}", ex.ToString()));
            }

            return null;
        }

        /// <summary>
        /// 从zip获取文件内容-byte
        /// </summary>
        public static byte[] GetNormalBufferFromZip(string zipFileName)
        {
            // Delegates to the zip-archive reader; the gzip reader is reached only by calling
            // GetNormalBufferFromZip_windows directly.
            return GetNormalBufferFromZipInput(zipFileName);
        }

        /// <summary>
        /// Reads the same streamingAssets/table "&lt;name&gt;.txt" path as a single gzip stream
        /// rather than a zip archive, so the output size does not need to be known in advance.
        /// </summary>
        public static byte[] GetNormalBufferFromZip_windows(string zipFileName)
        {
            try
            {
                string path = Application.streamingAssetsPath + "/table/" + zipFileName + ".txt";
                if (!File.Exists(path))
                {
                    return null;
                }
                GZipInputStream aZIS = new GZipInputStream(File.OpenRead(path));
                long aLength = 1024;
                byte[] aBuffer = new byte[aLength];
                MemoryStream aMS = new MemoryStream();
                int aRead;
                // Copies decompressed data in chunks of 1024 bytes until Read returns 0; for
                // example, 2500 bytes arrive as 1024, 1024 and 452 before ToArray joins them.
                while ((aRead = aZIS.Read(aBuffer, 0, (int)aLength)) > 0)
                {
                    aMS.Write(aBuffer, 0, aRead);
                }
                aZIS.Close();
                return aMS.ToArray();
            }
            catch (System.Exception ex)
            {
                LogError(String.Format("GetNormalBufferFromZip is error : {0}", ex.ToString()));
            }

            return null;
        }

        /// <summary>
        /// 获取文件MD5及长度
        /// </summary>
        public static bool GetMD5HashFromFile(string fileName, ref string strMD5, ref long length)
        {
            try
            {
                // Hashes the same persistent "<name>.txt" that GetNormalBuffer reads; if that read
                // gives null, the method returns false and strMD5 and length keep the caller's
                // values.
                byte[] data = GetNormalBuffer(fileName);//读取文件 
                if (data == null)
                {
                    return false;
                }
                //建立HASH算法的对象 
                MD5 md5 = new MD5CryptoServiceProvider();
                //运用GetHash方法来获取哈希代码（就是散列值）
                byte[] hash = md5.ComputeHash(data);
                //返回长度
                length = data.Length;
                //合成输出的字符串 
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                //通过给定的格式，以字符串的形式生成 
                for (int i = 0; i < hash.Length; i++)
                    sb.Append(hash[i].ToString("x2"));
                //返回结果 
                strMD5 = sb.ToString();
                // On success strMD5 holds 32 lowercase hex characters, two for each byte of the
                // 16-byte MD5 hash, and length is the file size in bytes.
                return true;
            }
            catch (System.Exception ex)
            {
                LogError("GetMD5HashFromBuffer() fail,error : " + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        public static void CreateFile(string fileName, byte[] buffer)
        {
            // fileName here is a full path, unlike the readers above; a null or empty path writes
            // nothing.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            string floderName = Path.GetDirectoryName(fileName);
            // Creates any missing parent folders first; a bare file name has an empty directory
            // part and skips this step.
            if (!string.IsNullOrEmpty(floderName) && !System.IO.Directory.Exists(floderName))
            {
                System.IO.Directory.CreateDirectory(floderName);
            }

            // The old file is deleted first because FileMode.CreateNew throws if the file already
            // exists.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            FileStream aFile = new FileStream(fileName, FileMode.CreateNew);
            aFile.Write(buffer, 0, buffer.Length);
            aFile.Flush();
            aFile.Close();
        }

        public static void LogError(string error)
        {
            Debug.LogError(error);
        }
        /// <summary>
        /// Returns def for null, empty or non-integer text; for example, "12" gives 12, while "1.5"
        /// or "abc" give def.
        /// </summary>
        public static int GetInt(string str, int def)
        {
            int result;
            if (!string.IsNullOrEmpty(str) && int.TryParse(str, out result))
            {
                return result;
            }
            return def;
        }
        /// <summary>
        /// Returns def for null, empty or unparsable text; for example, GetFloat("0.25", 1f) gives
        /// 0.25 and GetFloat("", 1f) gives 1.
        /// </summary>
        public static float GetFloat(string str, float def)
        {
            float result;
            if (!string.IsNullOrEmpty(str) && float.TryParse(str, out result))
            {
                return result;
            }
            return def;
        }
        /// <summary>
        /// Integer text is tried first, so "0" gives false and "2" or "-1" give true; otherwise
        /// bool.TryParse accepts "true" or "False" in any case, and anything else gives def.
        /// </summary>
        public static bool GetBool(string str, bool def)
        {
            if (!string.IsNullOrEmpty(str))
            {
                int result;
                if (int.TryParse(str, out result))
                {
                    return result != 0;
                }
                bool result2;
                if (bool.TryParse(str, out result2))
                {
                    return result2;
                }
            }
            return def;
        }
        public static List<string> GetArray(string str)
        {
            List<string> data = new List<string>();
            if (!string.IsNullOrEmpty(str))
            {
                // Splits on commas only and does no trimming, so "1,,2" yields three items with an
                // empty middle one and "a, b" keeps the leading space; null or empty input gives
                // an empty list, not null.
                string[] strs = str.Split(new char[] { ',' });
                data.AddRange(strs);
                return data;
            }
            return data;
        }
        /// <summary>
        /// Needs at least four comma parts, read as r, g, b, a; extra parts are ignored and each
        /// bad part falls back to that channel of def, so "1,x,0,1" gives (1, def.g, 0, 1) and
        /// "1,0,0" returns def.
        /// </summary>
        public static Color GetColor(string str, Color def)
        {
            List<string> str2 = GetArray(str);
            if (str2.Count >= 4)
            {
                return new Color(GetFloat(str2[0], def.r), GetFloat(str2[1], def.g), GetFloat(str2[2], def.b), GetFloat(str2[3], def.a));
            }
            return def;
        }
        /// <summary>
        /// Reads chars through the reader's encoding until a '\0' char, which is consumed but not
        /// added; reaching the end of the stream first makes ReadChar throw EndOfStreamException.
        /// </summary>
        public static string ReadString(BinaryReader reader)
        {
            string temp = string.Empty;
            char curChar;
            while ((curChar = reader.ReadChar()) != 0)
            {
                temp += curChar;
            }
            return temp;
        }
        public static void ReadJsonData(string fileName,Json_BasicInfo baseInfo)
        {
            Debug.Log("data/table/" + fileName);
            // Resources.Load takes a path relative to a Resources folder with no extension, so
            // "Club" loads the asset data/table/Club; if nothing loads or the asset is not a
            // TextAsset, the method returns without touching baseInfo.
            UnityEngine.Object _object = Resources.Load("data/table/"+fileName);
            if (_object != null)
            {
                Debug.Log("_object:" + _object.ToString());
                TextAsset text = _object as TextAsset;
                if (text != null)
                {
                    Debug.Log("text:" + text.ToString());
                    string jstr = text.text;
                    if (jstr != null)
                    {
                        Debug.Log("jstr:" + jstr.ToString());
                        object result = Json.Deserialize(jstr);
                        if (result != null)
                        {
                            Debug.Log("result:" + result.ToString());
                        }
                        Dictionary<string, object> jsonObject = result as Dictionary<string, object>;
                        if (jsonObject != null)
                        {
                            Debug.Log("jsonObject:" + jsonObject.ToString());
                        }
                        // DataVersionCode is read from the top level of the parsed object and
                        // passed along with that object to baseInfo.Deserialize.
                        var vercode = JsonHelper.GetInteger(jsonObject, "DataVersionCode");
                        Debug.Log("vercode:" + vercode);
                        baseInfo.Deserialize(jsonObject, vercode);
                        Debug.Log("baseInfo.Deserialize");
                    }
                }
            }
        }
    }
}
