/*
 * Keeps a lazily created singleton that maps each skin color name to two colors, one for the
 * Normal skin and one for the Sunshine skin, read from the skin-color and color-card tables. The
 * instance getter finds or creates the component, then initialize fills the map once and
 * initializeSettings copies ClientConfig.skinType into CurrentSkin. Setting CurrentSkin to a new
 * value broadcasts M_EVT_SKINCOLOR_CHANGED so listeners can recolor themselves. GetValue returns
 * the entry for whichever skin is current at that moment.
 */
using System;
using System.Collections.Generic;
using Client.TableConversion;
using UnityEngine;
using zalroVex;
using Client.Utils;

namespace Client.Skin
{
    public class SkinManager : MonoBehaviour
    {
        public const string M_EVT_SKINCOLOR_CHANGED = "m_evt_skincolor_changed";

        /// <summary>
        /// Backing field for instance; assigning it directly bypasses the reinitialization the
        /// instance setter performs.
        /// </summary>
        public static SkinManager mInst;

        /// <summary>
        /// _bInitializeSettings guards initializeSettings and is reset by refreshSettings.
        /// _bInitialize guards table loading and is reset by the instance setter.
        /// </summary>
        private bool _bInitializeSettings = false;
        private bool _bInitialize = false;
        // key, (normal,sunshine)
        private Dictionary<string, List<List<float>>> _list = new Dictionary<string, List<List<float>>>();

        /// <summary>
        /// Starts as Sunshine; initializeSettings overwrites it from ClientConfig, so the change
        /// broadcast fires at startup only when the configured skin differs from Sunshine.
        /// </summary>
        private zalroVex.EnumSkinSetting mSkinSettings = EnumSkinSetting.Sunshine;

        public static SkinManager instance
        {
            get
            {
                if (mInst == null)
                {
                    // Reuses a SkinManager already in the scene before creating a new one on a
                    // GameObject that survives scene loads.
                    mInst = UnityEngine.Object.FindObjectOfType(typeof(SkinManager)) as SkinManager;
                    if (mInst == null)
                    {
                        GameObject go = new GameObject("_SkinManager");
                        UnityEngine.Object.DontDestroyOnLoad(go);
                        mInst = go.AddComponent<SkinManager>();
                    }

                    // Runs only when mInst was null on entry, so later reads of instance skip the
                    // table scan.
                    mInst.initialize();
                }
                return mInst;
            }
            set
            {
                mInst = value;
                // Clearing the flag forces the assigned instance to rebuild its map from the
                // tables even if it had loaded before.
                mInst._bInitialize = false;
                mInst.initialize();
            }
        }


        public zalroVex.EnumSkinSetting CurrentSkin
        {
            get
            {
                return mSkinSettings;
            }
            set
            {
                // Assigning the current skin again is a no-op, so listeners are told to recolor
                // only on a real change.
                if (mSkinSettings != value)
                {
                    mSkinSettings = value;//存储当前皮肤的变量。
                    Messenger.Broadcast(M_EVT_SKINCOLOR_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }

        private void initialize()
        {
            if (!_bInitialize)
            {
                // Clearing first lets a rebuild started by the setter replace old entries instead
                // of colliding with them as duplicates.
                _list.Clear();
                
                foreach (KeyValuePair<int, MT_Data_SkinColor> skinColor in TableManager.Instance.TableSkinColor.Datas())
                {
                    // A duplicate name keeps the first row and logs an error, and a row with an
                    // empty name is skipped.
                    if (_list.ContainsKey(skinColor.Value.Name))
                        Debug.LogError("SkinColor key is exist: " + skinColor.Value.Name);
                    else if (!string.IsNullOrEmpty(skinColor.Value.Name))
                    {
                        var value = new List<List<float>>();
                        // Index 0 holds the Normal color and index 1 the Sunshine color; GetValue
                        // depends on this order.
                        value.Add(TableManager.Instance.TableColorCard.GetElement(skinColor.Value.Value_Normal).Color);
                        value.Add(TableManager.Instance.TableColorCard.GetElement(skinColor.Value.Value_Sunshine).Color);
                        _list.Add(skinColor.Value.Name, value);
                    }
                }
                // The map is filled before initializeSettings runs, so listeners woken by its
                // broadcast can already look colors up.
                _bInitialize = true;
                initializeSettings();
            }
        }

        /// <summary>
        /// Re-reads ClientConfig.skinType into CurrentSkin; listeners are notified only if the skin
        /// actually changed.
        /// </summary>
        public void refreshSettings()
        {
            _bInitializeSettings = false;
            initializeSettings();
        }

        private void initializeSettings()
        {
            if (!_bInitializeSettings)
            {
                CurrentSkin = ClientConfig.skinType;
                _bInitializeSettings = true;
            }
        }

        /// <summary>
        /// Returns null for an unknown key, for a null entry, or for a skin other than Normal or
        /// Sunshine. Otherwise it returns the stored list itself, not a copy.
        /// </summary>
        public List<float> GetValue(string key)
        {
            if (!_list.ContainsKey(key))
            {
                return null;
            }
            var list = _list[key];
            if (list == null)
            {
                return null;
            }
            if (CurrentSkin == EnumSkinSetting.Normal)
            {
                return list[0];
            }
            if (CurrentSkin == EnumSkinSetting.Sunshine)
            {
                return list[1];
            }
            return null;
        }

        public Color GetColorFromExcel(string str)
        {
            // Any failure, such as a null or short list from GetValue, falls back to opaque
            // Color.black. For example, [0,0,255,255] gives opaque blue.
            try
            {
                List<float> f = GetValue(str);
                return new Color(f[0] / 255.0f, f[1] / 255.0f, f[2] / 255.0f, f[3] / 255.0f);
            }
            catch (Exception)
            {
                return Color.black;
            }
        }

    }
}
