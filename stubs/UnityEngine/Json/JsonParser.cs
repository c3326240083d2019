// Stand-in for Unity's JSON reader (not the engine): parses JSON text into dictionaries, lists, strings, numbers and bools.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    internal sealed class JsonParser
    {
        internal sealed class Number
        {
            public readonly string Text;
            public Number(string text) { Text = text; }
            public double ToDouble() => double.Parse(Text, NumberStyles.Float, CultureInfo.InvariantCulture);

            public object To(Type type)
            {
                if (type == typeof(float)) return (float)ToDouble();
                if (type == typeof(double)) return ToDouble();
                if (type == typeof(ulong) && ulong.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ulong u)) return u;
                if (long.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Truncate(ToDouble()), type, CultureInfo.InvariantCulture);
            }
        }

        readonly string m_Text;
        int m_Pos;

        JsonParser(string text) { m_Text = text; }

        internal static Dictionary<string, object> ParseObject(string json)
        {
            var p = new JsonParser(json);
            p.Skip();
            if (p.Peek() != '{') throw p.Error("an object was expected");
            object value = p.Value();
            p.Skip();
            if (p.m_Pos < json.Length) throw p.Error("the text goes on after the root object");
            return (Dictionary<string, object>)value;
        }

        ArgumentException Error(string what) => new ArgumentException($"JSON parse error: {what} (at character {m_Pos}).");
        char Peek() => m_Pos < m_Text.Length ? m_Text[m_Pos] : '\0';

        void Skip()
        {
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos])) m_Pos++;
        }

        void Expect(char c)
        {
            Skip();
            if (Peek() != c) throw Error($"'{c}' was expected");
            m_Pos++;
        }

        object Value()
        {
            Skip();
            char c = Peek();
            if (c == '{') return Object();
            if (c == '[') return Array();
            if (c == '"') return String();
            if (Word("true")) return true;
            if (Word("false")) return false;
            if (Word("null")) return null;
            if (Word("NaN")) return new Number("NaN");
            if (Word("Infinity")) return new Number("Infinity");
            if (Word("-Infinity")) return new Number("-Infinity");
            int start = m_Pos;
            while (m_Pos < m_Text.Length && "+-0123456789.eE".IndexOf(m_Text[m_Pos]) >= 0) m_Pos++;
            if (start == m_Pos) throw Error("a value was expected");
            return new Number(m_Text.Substring(start, m_Pos - start));
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(m_Text, m_Pos, w, 0, w.Length) != 0) return false;
            m_Pos += w.Length;
            return true;
        }

        Dictionary<string, object> Object()
        {
            var result = new Dictionary<string, object>();
            Expect('{');
            Skip();
            if (Peek() == '}') { m_Pos++; return result; }
            while (true)
            {
                Skip();
                if (Peek() != '"') throw Error("a member name was expected");
                string key = String();
                Expect(':');
                result[key] = Value();
                Skip();
                if (Peek() == ',') { m_Pos++; continue; }
                Expect('}');
                return result;
            }
        }

        List<object> Array()
        {
            var result = new List<object>();
            Expect('[');
            Skip();
            if (Peek() == ']') { m_Pos++; return result; }
            while (true)
            {
                result.Add(Value());
                Skip();
                if (Peek() == ',') { m_Pos++; continue; }
                Expect(']');
                return result;
            }
        }

        string String()
        {
            m_Pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (m_Pos >= m_Text.Length) throw Error("unterminated string");
                char c = m_Text[m_Pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (m_Pos >= m_Text.Length) throw Error("unterminated string");
                char e = m_Text[m_Pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (m_Pos + 4 > m_Text.Length) throw Error("bad \\u escape");
                        sb.Append((char)int.Parse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber));
                        m_Pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
