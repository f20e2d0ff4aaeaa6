// Stand-in for SimpleJson (SimpleJson): JSON objects, arrays and values over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJson
{
    public class JSONValue
    {
        internal readonly JsonNode node;
        internal JSONValue(JsonNode node) { this.node = node; }

        public JSONObject Obj => node is JsonObject o ? new JSONObject(o) : null;
        public JSONArray Array => node is JsonArray a ? new JSONArray(a) : null;
        /// <summary>The value as text: a string as it is, anything else as written.</summary>
        public string Str => node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();
        public double Number => node is JsonValue v && v.TryGetValue(out double d) ? d : double.NaN;

        /// <summary>A number, or a string holding a number or an enum name.</summary>
        internal T To<T>()
        {
            Type t = typeof(T);
            if (node == null) return default(T);
            if (t == typeof(JSONValue)) return (T)(object)this;
            if (t.IsEnum) return (T)(node is JsonValue v && v.TryGetValue(out string s) ? Enum.Parse(t, s) : Enum.ToObject(t, (int)Number));
            if (t == typeof(string)) return (T)(object)Str;
            if (t == typeof(bool)) return (T)(object)node.GetValue<bool>();
            return (T)Convert.ChangeType(double.IsNaN(Number) ? (object)Str : Number, t, CultureInfo.InvariantCulture);
        }
    }

    public class JSONArray
    {
        readonly JsonArray node;
        internal JSONArray(JsonArray node) { this.node = node; }
        public int Length => node.Count;
        public JSONValue this[int index] => new JSONValue(node[index]);
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        readonly JsonObject node;

        public JSONObject() : this(new JsonObject()) { }
        internal JSONObject(JsonObject node) { this.node = node; }

        /// <summary>Null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            try
            {
                return JsonNode.Parse(text) is JsonObject o ? new JSONObject(o) : null;
            }
            catch (System.Text.Json.JsonException)
            {
                return null;
            }
        }

        public void Add(string key, string value) { node[key] = value; }

        /// <summary>NaN when the key is missing or not a number.</summary>
        public double GetNumber(string key) =>
            node[key] is JsonValue v && v.TryGetValue(out double d) ? d : double.NaN;

        /// <summary>Null when the key is missing or not a string.</summary>
        public string GetString(string key) =>
            node[key] is JsonValue v && v.TryGetValue(out string s) ? s : null;

        /// <summary>The value under key, or default(T) when it is missing.</summary>
        public T Get<T>(string key) => new JSONValue(node[key]).To<T>();

        /// <summary>The array under key, each item converted; empty when missing.</summary>
        public T[] GetArray<T>(string key) => GetList<T>(key).ToArray();

        public List<T> GetList<T>(string key)
        {
            List<T> list = new List<T>();
            if (node[key] is JsonArray a) foreach (JsonNode item in a) list.Add(new JSONValue(item).To<T>());
            return list;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
        {
            foreach (KeyValuePair<string, JsonNode> p in node) yield return new KeyValuePair<string, JSONValue>(p.Key, new JSONValue(p.Value));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => node.ToJsonString();
    }
}
