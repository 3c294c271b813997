// Stand-in for the SimpleJSON library (open-source, served by no registry here): a working
// replacement with the members the game calls; parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// Indexing a plain value gives a node that reads as "" here. SimpleJSON's base indexer
        /// gives null, so reading Value from it throws there.
        /// </summary>
        public virtual JSONNode this[string key] { get => new JSONLazyCreator(this, key); set { } }
        public virtual JSONNode this[int index] { get => new JSONLazyCreator(null, null); set { } }
        public virtual int Count => 0;
        public virtual string Value { get => ""; set { } }

        public virtual int AsInt
        {
            get => int.TryParse(Value, out int i) ? i : 0;
            set => Value = value.ToString();
        }

        public virtual void Add(string key, JSONNode item) { }

        public static implicit operator JSONNode(string s) => new JSONData(s, true);
        public static implicit operator string(JSONNode n) => n?.Value;

        /// <summary>A missing key reads as a node that equals null.</summary>
        public static bool operator ==(JSONNode a, object b) =>
            b == null ? a is null || a is JSONLazyCreator : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class JSONData : JSONNode
    {
        string value;
        readonly bool quoted;
        public JSONData(string value, bool quoted) { this.value = value; this.quoted = quoted; }
        public override string Value { get => value; set => this.value = value; }
        public override string ToString() => quoted ? JsonSerializer.Serialize(value) : value;
    }

    public class JSONClass : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get => items.TryGetValue(key, out JSONNode n) ? n : new JSONLazyCreator(this, key);
            set => items[key] = value;
        }

        public override int Count => items.Count;
        public override void Add(string key, JSONNode item) => items[key] = item;
        public override string ToString() => "{" + string.Join(",", items.Select(i => JsonSerializer.Serialize(i.Key) + ":" + i.Value.ToString())) + "}";
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();
        /// <summary>
        /// An index out of range reads as a node whose setters do nothing, and setting past the end
        /// throws. In SimpleJSON both cases append to the array instead.
        /// </summary>
        public override JSONNode this[int index] { get => index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(null, null); set => items[index] = value; }
        public override int Count => items.Count;
        public override string ToString() => "[" + string.Join(",", items) + "]";
    }

    /// <summary>Stands for a missing key; setting its value adds it to its parent.</summary>
    class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        public override int AsInt
        {
            get => 0;
            set => parent?.Add(key, new JSONData(value.ToString(), false));
        }

        public override string Value { get => ""; set => parent?.Add(key, new JSONData(value, true)); }
        public override string ToString() => "";
    }

    public static class JSON
    {
        /// <summary>The tree of the JSON text, or null when it is not JSON.</summary>
        public static JSONNode Parse(string text)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(text);
                return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static JSONNode Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.Add(p.Name, Convert(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) array.items.Add(Convert(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONData(e.GetString(), true);
                default:
                    return new JSONData(e.GetRawText(), false);
            }
        }
    }
}
