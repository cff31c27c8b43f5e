/*
 * Extension methods read and write values in a string-keyed object dictionary. Every getter goes
 * through TryGet, so a null dictionary, a missing key and a null value all count as absent and
 * give the getter's fallback. A value that is present is converted with the invariant culture, so
 * a long or double from parsing and an int or float stored by a setter both come out as the asked
 * type. Setters store the value as given, and SetVector3 nests an x/y/z object that GetVector3
 * reads back through Get and GetFloat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Client.MiniJson.Extension
{
    /// <summary>
    /// Typed access to the JSON objects MiniJSON reads and writes. A getter takes the number forms
    /// both of a parsed object (long, double) and of one built in memory (int, float), and gives
    /// the type's default (an empty string, an empty list) for a missing key.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// True only when json is non-null, the key exists and its value is non-null; value is set
        /// to null first so it is assigned on the null-dictionary path too, where TryGetValue is
        /// never reached.
        /// </summary>
        private static bool TryGet(Dictionary<string, object> json, string key, out object value)
        {
            value = null;
            return json != null && json.TryGetValue(key, out value) && value != null;
        }

        public static void Set(this Dictionary<string, object> json, string key, object value)
        {
            // The indexer overwrites an existing key instead of throwing as Add would; every
            // setter below works the same way.
            json[key] = value;
        }

        /// <summary>
        /// A list of any element type is handed out as List&lt;object&gt;, as a parsed object holds it.
        /// </summary>
        public static T Get<T>(this Dictionary<string, object> json, string key)
        {
            object value;
            if (!TryGet(json, key, out value))
            {
                return default(T);
            }
            // An exact or derived type match is returned as stored, with no numeric conversion, so
            // Get<int> on a parsed long falls through to default(T); the typed getters below do
            // the conversion.
            if (value is T)
            {
                return (T)value;
            }
            // Only when T is List<object> is another enumerable copied. For example, a stored
            // List<int> {1, 2} becomes a new List<object> of boxed 1 and 2, and changes to the
            // copy don't reach the stored list; a string value is also IEnumerable, so it becomes
            // a list of its chars.
            if (typeof(T) == typeof(List<object>) && value is IEnumerable)
            {
                return (T)(object)new List<object>(((IEnumerable)value).Cast<object>());
            }
            return default(T);
        }

        public static void SetString(this Dictionary<string, object> json, string key, string value)
        {
            json[key] = value;
        }

        public static string GetString(this Dictionary<string, object> json, string key)
        {
            object value;
            // Any stored value is rendered as text, e.g. a parsed long 5 as "5"; an absent key
            // gives "" rather than null.
            return TryGet(json, key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }

        public static void SetInteger(this Dictionary<string, object> json, string key, int value)
        {
            json[key] = value;
        }

        public static int GetInteger(this Dictionary<string, object> json, string key)
        {
            object value;
            // Convert.ToInt32 accepts a long, a double or a numeric string. A double 2.5 rounds to
            // even, giving 2, and a value outside the int range throws OverflowException, which
            // isn't caught here.
            return TryGet(json, key, out value) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
        }

        public static long GetLong(this Dictionary<string, object> json, string key)
        {
            object value;
            return TryGet(json, key, out value) ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : 0L;
        }

        public static void SetFloat(this Dictionary<string, object> json, string key, float value)
        {
            json[key] = value;
        }

        public static float GetFloat(this Dictionary<string, object> json, string key)
        {
            object value;
            return TryGet(json, key, out value) ? Convert.ToSingle(value, CultureInfo.InvariantCulture) : 0f;
        }

        public static void SetBoolean(this Dictionary<string, object> json, string key, bool value)
        {
            json[key] = value;
        }

        public static bool GetBoolean(this Dictionary<string, object> json, string key)
        {
            object value;
            // Short-circuiting means an absent key gives false without converting; a string value
            // must read "true" or "false" in any case, or Convert throws.
            return TryGet(json, key, out value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stored as an object with the keys x, y and z.
        /// </summary>
        public static void SetVector3(this Dictionary<string, object> json, string key, Vector3 value)
        {
            Dictionary<string, object> vector = new Dictionary<string, object>();
            vector.SetFloat("x", value.x);
            vector.SetFloat("y", value.y);
            vector.SetFloat("z", value.z);
            json[key] = vector;
        }

        public static Vector3 GetVector3(this Dictionary<string, object> json, string key)
        {
            // Get gives null when the key is absent or isn't an object; GetFloat then treats the
            // null dictionary as absent, so the result is Vector3.zero rather than an exception.
            Dictionary<string, object> vector = json.Get<Dictionary<string, object>>(key);
            return new Vector3(vector.GetFloat("x"), vector.GetFloat("y"), vector.GetFloat("z"));
        }

        public static void SetIntegerList(this Dictionary<string, object> json, string key, List<int> value)
        {
            json[key] = value;
        }

        public static List<int> GetIntegerList(this Dictionary<string, object> json, string key)
        {
            List<int> list = new List<int>();
            // Get<IEnumerable> matches both a List<int> stored by SetIntegerList and a
            // List<object> of longs from parsing, and each element goes through Convert.ToInt32; a
            // missing key leaves the list empty, never null.
            IEnumerable values = json.Get<IEnumerable>(key);
            if (values != null)
            {
                foreach (object value in values)
                {
                    list.Add(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                }
            }
            return list;
        }
    }
}
