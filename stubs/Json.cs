// Stand-in for the MiniJSON-style helper that DTPWeb calls as Json.Deserialize: no registry serves
// it, so this replacement hands on to System.Text.Json and gives back the types DTPWeb casts to.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RalveRia.LPAPI
{
    public static class Json
    {
        /// <summary>
        /// An object comes back as Dictionary&lt;string, object&gt;, an array as List&lt;object&gt;, a whole
        /// number as long, another number as double. Malformed text throws.
        /// </summary>
        public static object Deserialize(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(property => property.Name, property => ToObject(property.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long number) ? (object)number : element.GetDouble();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
