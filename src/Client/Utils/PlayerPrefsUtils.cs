/*
 * Thin PlayerPrefs wrappers: each read returns a fixed default when the key is absent, and each
 * write calls PlayerPrefs.Save so the value is flushed straight away.
 */
using UnityEngine;

namespace Client.Utils
{
    public class PlayerPrefsUtils
    {

        /// <summary>
        /// 从Pref中读取Json文件；
        /// </summary>
        public static string ReadStringFromPref(string key)
        {
            // A missing key returns string.Empty.
            return PlayerPrefs.GetString(key, string.Empty);
        }
        /// <summary>
        /// 写入Json文件到Pref中；
        /// </summary>
        public static void WriteStringToPref(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
        /// <summary>
        /// 从Pref中读数值；
        /// </summary>
        public static int ReadIntegerFromPref(string key)
        {
            // -1 stands for a missing key, so a stored -1 cannot be told apart from no entry.
            return PlayerPrefs.GetInt(key, -1);
        }
        /// <summary>
        /// 写入数值到Pref中；
        /// </summary>
        public static void WriteIntegerToPref(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
