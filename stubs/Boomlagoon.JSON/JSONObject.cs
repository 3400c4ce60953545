// Stand-in for Boomlagoon JSON's JSONObject: parses a JSON object text (null on bad input) and reads
// string members, handing the work on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonElement root;

        JSONObject(JsonElement root) { this.root = root; }

        /// <summary>The object in the text, or null if the text is not a JSON object.</summary>
        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(jsonString))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? new JSONObject(doc.RootElement.Clone()) : null;
            }
            catch (JsonException) { return null; }
        }

        /// <summary>The string member with this key, or null if there is none.</summary>
        public string GetString(string key)
        {
            return root.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }
    }
}
