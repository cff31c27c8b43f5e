// Stand-in for Unity's JsonUtility (engine stand-in), and the small JSON reader it and the view files use
// (giving Dictionary<string, object>, List<object>, string, double, bool and null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>
        /// A null or empty string throws here from the reader, where Unity's FromJson returns null
        /// for it.
        /// </summary>
        public static object FromJson(string json, Type type) { return Views.Convert(ViewJson.Parse(json), type, null, "JsonUtility"); }
    }

    internal sealed class ViewJson
    {
        readonly string m_Text;
        int m_Pos;

        ViewJson(string text) { m_Text = text; }

        internal static object Parse(string text)
        {
            ViewJson json = new ViewJson(text);
            object value = json.Value();
            json.SkipSpace();
            if (json.m_Pos < text.Length) throw json.Error("unexpected text after the value");
            return value;
        }

        FormatException Error(string message) { return new FormatException("JSON: " + message + " at " + m_Pos); }

        void SkipSpace()
        {
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos])) m_Pos++;
        }

        char Next()
        {
            SkipSpace();
            if (m_Pos >= m_Text.Length) throw Error("unexpected end");
            return m_Text[m_Pos];
        }

        void Expect(char c)
        {
            if (Next() != c) throw Error("'" + c + "' expected");
            m_Pos++;
        }

        object Value()
        {
            char c = Next();
            if (c == '{') return Object();
            if (c == '[') return Array();
            if (c == '"') return String();
            if (Word("true")) return true;
            if (Word("false")) return false;
            if (Word("null")) return null;
            return Number();
        }

        bool Word(string word)
        {
            if (string.CompareOrdinal(m_Text, m_Pos, word, 0, word.Length) != 0) return false;
            m_Pos += word.Length;
            return true;
        }

        Dictionary<string, object> Object()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Expect('{');
            if (Next() == '}')
            {
                m_Pos++;
                return result;
            }
            while (true)
            {
                if (Next() != '"') throw Error("name expected");
                string name = String();
                Expect(':');
                result[name] = Value();
                if (Next() == ',')
                {
                    m_Pos++;
                    continue;
                }
                Expect('}');
                return result;
            }
        }

        List<object> Array()
        {
            List<object> result = new List<object>();
            Expect('[');
            if (Next() == ']')
            {
                m_Pos++;
                return result;
            }
            while (true)
            {
                result.Add(Value());
                if (Next() == ',')
                {
                    m_Pos++;
                    continue;
                }
                Expect(']');
                return result;
            }
        }

        string String()
        {
            Expect('"');
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (m_Pos >= m_Text.Length) throw Error("unterminated string");
                char c = m_Text[m_Pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = m_Text[m_Pos++];
                switch (e)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber));
                        m_Pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }

        double Number()
        {
            int start = m_Pos;
            while (m_Pos < m_Text.Length && "+-0123456789.eE".IndexOf(m_Text[m_Pos]) >= 0) m_Pos++;
            double value;
            if (!double.TryParse(m_Text.Substring(start, m_Pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw Error("value expected");
            return value;
        }
    }
}
