/*
 * Holds the game's localization state as a single lazily created MonoBehaviour. On first access it
 * indexes every language table row by its Name. It then takes the current language from
 * ClientConfig and, when that changes the language, broadcasts a change event. GetValue and
 * getStringMessage read the column that matches the current language. Because loading happens
 * inside the instance getter, any call through LocalLanguage.instance has the table ready.
 */
using System.Collections.Generic;
using zalroVex;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;

namespace Client.Language
{
    public class LocalLanguage : MonoBehaviour
    {
        /// <summary>
        /// Event name passed to Messenger when CurrentLanguage changes; DONT_REQUIRE_LISTENER
        /// allows the broadcast with no subscribers.
        /// </summary>
        public const string M_EVT_LOCAL_LANGUAGE_CHANGED = "m_evt_localization_language_changed";

        public static LocalLanguage mInst = null;
        bool _bInitializeLanguage = false;
        bool _bInitialize = false;
        EnumLanguage mLanguage;
        /// <summary>
        /// Language rows keyed by their Name; filled once by initialize and read by GetValue.
        /// </summary>
        Dictionary<string, MT_Data_Language> _list = new Dictionary<string, MT_Data_Language>();

        #region static method

        public static LocalLanguage instance
        {
            get
            {
                // When no instance is cached, an existing component in the scene is reused.
                // Otherwise a persistent GameObject is created so the table survives scene loads.
                // Loading runs only on this path.
                if (mInst == null)
                {
                    mInst = (LocalLanguage)FindObjectOfType(typeof(LocalLanguage));
                    if (mInst == null)
                    {
                        GameObject go = new GameObject("_LocalLanguage");
                        DontDestroyOnLoad(go);
                        mInst = go.AddComponent<LocalLanguage>();
                    }
                    mInst.initialize();

                }
                return mInst;
            }
        }
        #endregion

        /// <summary>
        /// get set current language 
        /// </summary>
        public EnumLanguage CurrentLanguage
        {
            set
            {
                // Broadcasts only on a real change. The field starts at the enum's zero value, so
                // if ClientConfig.language is that value at startup, no event fires.
                if (mLanguage != value)
                {
                    mLanguage = value;
                    Messenger.Broadcast(M_EVT_LOCAL_LANGUAGE_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
            get { return this.mLanguage; }
        }
        void initialize()
        {
            if (!_bInitialize)
            {
                _list.Clear();
                foreach (var item in TableManager.Instance.TableLanguage.Datas())
                {
                    // A duplicate Name keeps the first row and logs the later ones.
                    if (_list.ContainsKey(item.Value.Name))
                    {
                        Debug.LogError("Language key is exist: " + item.Value.Name);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(item.Value.Name))
                        {
                            continue;
                        }
                        _list.Add(item.Value.Name, item.Value);
                    }
                }

                _bInitialize = true;
                // The table is filled before the language is set, so listeners reacting to the
                // broadcast can already call GetValue.
                initializeLanguage();
            }
        }
        /// <summary>
        /// when languge chancge use this refresh setting
        /// </summary>
        public void refreshLanguage()
        {
            // Clears the guard so ClientConfig.language is read again; the change event fires only
            // if the value differs.
            _bInitializeLanguage = false;
            initializeLanguage();
        }
        /// <summary>
        /// inititalize language according to player language
        /// </summary>
        void initializeLanguage()
        {
            if (!_bInitializeLanguage)
            {
                this.CurrentLanguage = (EnumLanguage)ClientConfig.language;

                _bInitializeLanguage = true;
            }
        }
        /// <summary>
        /// get value by key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public string GetValue(string key, string defaultVal = "Error Language!")
        {
            // An unknown key or a null row returns defaultVal.
            if (!_list.ContainsKey(key))
                return defaultVal;
            MT_Data_Language data = _list[key];
            if (data == null)
            {
                return defaultVal;
            }
            switch (CurrentLanguage)
            {
                case EnumLanguage.English:
                    {
                        return data.Value_English;
                    }
                case EnumLanguage.Japanese:
                    {
                        return data.Value_Japanese;
                    }
                case EnumLanguage.Chinese:
                    {
                        return data.Value_ChineseSimplified;
                    }
                default:
                    {
                        return defaultVal;
                    }
            }
        }
        /// <summary>
        /// 根据ID 获取提示语句
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string getStringMessage(int key)
        {
            MT_Table_StringMessage table = TableManager.Instance.TableStringMessage;
            MT_Data_StringMessage data = table.GetElement(key);
            if (data == null)
            {
                return "Error Language!";
            }
            // Only English and Chinese columns exist for messages; with Japanese selected, the
            // default case returns "Error Language!".
            switch (CurrentLanguage)
            {
                case EnumLanguage.English:
                    {
                        return data.Message_English;
                    }

                case EnumLanguage.Chinese:
                    {
                        return data.Message_ChineseSimplified;
                    }
                default:
                    {
                        return "Error Language!";
                    }
            }
        }
    }
}
