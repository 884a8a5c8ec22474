// Stand-in for BestHTTP.JSON.Json on System.Text.Json. Decode gives Dictionary<string, object>
// for objects, List<object> for arrays, double for numbers, string, bool or null; Encode writes
// such values (and any other value System.Text.Json can write) as JSON text.
using System.Collections.Generic;
using System.Text.Json;

namespace BestHTTP.JSON
{
    public static class Json
    {
        /// <summary>null when the text is not JSON.</summary>
        public static object Decode(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Encode(object json)
        {
            return JsonSerializer.Serialize(json);
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.GetDouble();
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
