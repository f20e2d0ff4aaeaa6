// Stand-in for SimpleJson (SimpleJson): JSON objects over System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJson
{
    public class JSONObject
    {
        readonly JsonObject node;

        public JSONObject() : this(new JsonObject()) { }
        JSONObject(JsonObject node) { this.node = node; }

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

        public override string ToString() => node.ToJsonString();
    }
}
