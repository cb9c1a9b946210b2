/*
 * Wraps JsonSerializer so callers choose indented or compact output; it builds a new options
 * object on each call.
 */
using System.Text.Json;

namespace ETModel
{
    public static class Serializer
    {
        public static class JsonText
        {
            public static string Serialize(object value, bool indented)
            {
                return JsonSerializer.Serialize(value, new JsonSerializerOptions { WriteIndented = indented });
            }
        }
    }
}
