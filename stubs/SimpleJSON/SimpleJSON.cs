// Stand-in for the SimpleJSON library: a small JSON parser with the members src calls
// (JSON.Parse, JSONNode's string indexer, its string conversion and AsArray, JSONArray's Count and int indexer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Parses JSON text into nodes.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            if (text == null)
            {
                return null;
            }
            int pos = 0;
            JSONNode node = JSONNode.ReadValue(text, ref pos);
            JSONNode.SkipSpace(text, ref pos);
            if (pos != text.Length)
            {
                throw new FormatException("JSON: unexpected text at " + pos);
            }
            return node;
        }
    }

    /// <summary>
    /// One JSON value: a string, number, bool, object or array. A missing key and a JSON null read as null.
    /// </summary>
    public class JSONNode
    {
        private readonly string _value;
        private readonly bool _quoted;
        private readonly Dictionary<string, JSONNode> _members;

        internal JSONNode()
        {
        }

        private JSONNode(string value, bool quoted)
        {
            _value = value;
            _quoted = quoted;
        }

        private JSONNode(Dictionary<string, JSONNode> members)
        {
            _members = members;
        }

        public virtual JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (_members != null && _members.TryGetValue(key, out node))
                {
                    return node;
                }
                // A missing key gives a plain null here, so chained lookups such as node["a"]["b"]
                // throw a NullReferenceException when "a" is absent. SimpleJSON's object indexer
                // instead returns a lazy-creator node, which compares equal to null but can still
                // be indexed.
                return null;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public static explicit operator string(JSONNode node)
        {
            if (node == null)
            {
                return null;
            }
            // This conversion is explicit, whereas SimpleJSON's string conversion is implicit and
            // returns the node's Value, which is empty for objects and arrays. Here, objects and
            // arrays convert to their JSON text.
            return node._members == null && !(node is JSONArray) ? node._value : node.ToString();
        }

        public override string ToString()
        {
            if (_members != null)
            {
                StringBuilder sb = new StringBuilder("{");
                bool first = true;
                foreach (KeyValuePair<string, JSONNode> pair in _members)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    sb.Append(Quote(pair.Key)).Append(':').Append(pair.Value == null ? "null" : pair.Value.ToString());
                }
                return sb.Append('}').ToString();
            }
            return _quoted ? Quote(_value) : (_value ?? "null");
        }

        internal static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        internal static void SkipSpace(string text, ref int pos)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
            {
                pos++;
            }
        }

        internal static JSONNode ReadValue(string text, ref int pos)
        {
            SkipSpace(text, ref pos);
            if (pos >= text.Length)
            {
                throw new FormatException("JSON: unexpected end");
            }
            char c = text[pos];
            if (c == '{')
            {
                pos++;
                Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();
                SkipSpace(text, ref pos);
                if (pos < text.Length && text[pos] == '}')
                {
                    pos++;
                    return new JSONNode(members);
                }
                while (true)
                {
                    SkipSpace(text, ref pos);
                    string key = ReadString(text, ref pos);
                    SkipSpace(text, ref pos);
                    Expect(text, ref pos, ':');
                    members[key] = ReadValue(text, ref pos);
                    SkipSpace(text, ref pos);
                    if (pos < text.Length && text[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(text, ref pos, '}');
                    return new JSONNode(members);
                }
            }
            if (c == '[')
            {
                pos++;
                JSONArray array = new JSONArray();
                SkipSpace(text, ref pos);
                if (pos < text.Length && text[pos] == ']')
                {
                    pos++;
                    return array;
                }
                while (true)
                {
                    array.Add(ReadValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (pos < text.Length && text[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(text, ref pos, ']');
                    return array;
                }
            }
            if (c == '"')
            {
                return new JSONNode(ReadString(text, ref pos), true);
            }
            int start = pos;
            while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '-' || text[pos] == '+' || text[pos] == '.'))
            {
                pos++;
            }
            string word = text.Substring(start, pos - start);
            double number;
            if (word == "null")
            {
                return null;
            }
            if (word == "true" || word == "false"
                || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return new JSONNode(word, false);
            }
            throw new FormatException("JSON: unexpected text at " + start);
        }

        private static void Expect(string text, ref int pos, char c)
        {
            if (pos >= text.Length || text[pos] != c)
            {
                throw new FormatException("JSON: '" + c + "' expected at " + pos);
            }
            pos++;
        }

        private static string ReadString(string text, ref int pos)
        {
            Expect(text, ref pos, '"');
            StringBuilder sb = new StringBuilder();
            while (pos < text.Length && text[pos] != '"')
            {
                char c = text[pos++];
                if (c == '\\' && pos < text.Length)
                {
                    char e = text[pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber));
                            pos += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            Expect(text, ref pos, '"');
            return sb.ToString();
        }
    }

    /// <summary>
    /// A JSON array of nodes.
    /// </summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _items = new List<JSONNode>();

        public int Count
        {
            get { return _items.Count; }
        }

        public JSONNode this[int index]
        {
            // An index out of range gives null here, whereas SimpleJSON returns a lazy-creator
            // node that compares equal to null.
            get { return index >= 0 && index < _items.Count ? _items[index] : null; }
        }

        internal void Add(JSONNode node)
        {
            _items.Add(node);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(_items[i] == null ? "null" : _items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }
}
