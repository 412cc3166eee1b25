// Stand-in for the SimpleJSON library: JSON.Parse and the JSONNode tree, parsing handed to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Empty input gives null; malformed JSON throws like SimpleJSON does.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            using (var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return Build(doc.RootElement);
        }

        static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var p in e.EnumerateObject()) obj.Set(p.Name, Build(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (var item in e.EnumerateArray()) arr.Add(Build(item));
                    return arr;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetRawText());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return new JSONNull();
            }
        }
    }

    /// <summary>
    /// Nodes here are read-only. Real SimpleJSON nodes also have indexer setters, Add and Remove,
    /// so code that builds or edits JSON through these members does not compile against this stub.
    /// </summary>
    public abstract class JSONNode : IEnumerable
    {
        // A missing key or index gives a "missing" node that equals null and reads as empty/0/false.
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(); } }
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } }
        public virtual string Value { get { return string.Empty; } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
        }

        public virtual int AsInt { get { return (int)AsDouble; } }

        public virtual bool AsBool
        {
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        IEnumerator IEnumerable.GetEnumerator() { return Children.GetEnumerator(); }

        public override string ToString()
        {
            var sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        static bool IsNullLike(object o) { return o == null || o is JSONNull || o is JSONLazyCreator; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = IsNullLike(a), bNull = IsNullLike(b);
            if (aNull && bNull) return true;
            return !aNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { JSONNode n; return aKey != null && _dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(); }
        }

        public override int Count { get { return _dict.Count; } }
        public override IEnumerable<JSONNode> Children { get { return _dict.Values.ToList(); } }
        internal void Set(string aKey, JSONNode aItem) { _dict[aKey] = aItem; }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var kv in _dict)
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, kv.Key);
                sb.Append(':');
                kv.Value.WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < _list.Count ? _list[aIndex] : new JSONLazyCreator(); }
        }

        public override int Count { get { return _list.Count; } }
        public override IEnumerable<JSONNode> Children { get { return _list.ToList(); } }
        internal void Add(JSONNode aItem) { _list.Add(aItem); }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                _list[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONString : JSONNode
    {
        readonly string _data;
        public JSONString(string aData) { _data = aData ?? string.Empty; }
        public override string Value { get { return _data; } }
        internal override void WriteTo(StringBuilder sb) { WriteString(sb, _data); }
    }

    public class JSONNumber : JSONNode
    {
        /// <summary>
        /// The raw number text is kept as written. Real SimpleJSON stores a double, so its Value
        /// for "1.50" is "1.5", while here it stays "1.50".
        /// </summary>
        readonly string _raw;
        public JSONNumber(string aRaw) { _raw = aRaw; }
        public override string Value { get { return _raw; } }
        public override bool AsBool { get { return AsDouble != 0; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append(_raw); }
    }

    public class JSONBool : JSONNode
    {
        readonly bool _data;
        public JSONBool(bool aData) { _data = aData; }
        public override string Value { get { return _data ? "true" : "false"; } }
        public override double AsDouble { get { return _data ? 1 : 0; } }
        public override bool AsBool { get { return _data; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append(Value); }
    }

    public class JSONNull : JSONNode
    {
        public override string Value { get { return "null"; } }
        public override bool AsBool { get { return false; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append("null"); }
    }

    // What a missing key or index gives: equals null, reads as empty, and AsArray gives an empty array.
    internal class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// In real SimpleJSON, assigning to a lazy creator or reading its AsArray inserts a new
        /// node into the parent. Here nothing is attached: each call returns a fresh, detached
        /// empty array.
        /// </summary>
        public override JSONArray AsArray { get { return new JSONArray(); } }
        internal override void WriteTo(StringBuilder sb) { }
    }
}
