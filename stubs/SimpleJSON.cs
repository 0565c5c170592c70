// Stand-in for SimpleJSON: JSON.Parse and the node members the scripts read, handed on to
// System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly JsonElement element;
        internal readonly bool exists;

        internal JSONNode(JsonElement element, bool exists) { this.element = element; this.exists = exists; }

        public JSONNode this[string key] =>
            exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? new JSONNode(e, true) : new JSONNode(default, false);

        public JSONNode this[int index] =>
            exists && element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index], true) : new JSONNode(default, false);

        /// <summary>
        /// Count is 0 for a JSON object here, whereas SimpleJSON counts an object's keys.
        /// </summary>
        public int Count => exists && element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;
        /// <summary>
        /// This gives a JSONArray even for a node that is not an array; SimpleJSON gives null
        /// there.
        /// </summary>
        public JSONArray AsArray => new JSONArray(element, exists);

        public string Value => !exists ? null : element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        public double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        public int AsInt => (int)AsDouble;
        public float AsFloat => (float)AsDouble;

        public static implicit operator string(JSONNode node) => node?.Value;
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element, bool exists) : base(element, exists) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement, true);
    }
}
