/*
 * Turns JSON object text into a string-keyed dictionary using System.Text.Json. The parsing
 * constructor hands the root to Read, which stores each property through ToValue. ToValue recurses
 * into nested objects and arrays, giving DData, List<object>, strings, booleans, long or double
 * numbers, and null. The Query methods read values back with invariant-culture conversion, so a
 * stored long, double or bool converts the same way on any machine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace ETModel
{
    /// <summary>
    /// String-keyed data of a JSON object. Nested objects become DData, arrays become lists,
    /// numbers long or double.
    /// </summary>
    public class DData : Dictionary<string, object>
    {
        public DData(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Throws on text that is not a JSON object.
        /// </summary>
        public DData(string jsonText)
        {
            // The document is disposed at the end of this block, which is safe because ToValue
            // copies every string and number out of it first.
            using (JsonDocument document = JsonDocument.Parse(jsonText))
            {
                Read(this, document.RootElement);
            }
        }

        private static void Read(DData data, JsonElement element)
        {
            // EnumerateObject throws if the root is not an object. A repeated property name keeps
            // its last value, because the indexer overwrites.
            foreach (JsonProperty property in element.EnumerateObject())
            {
                data[property.Name] = ToValue(property.Value);
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    // Uses the capacity constructor so the nested object is filled by Read rather
                    // than parsed again.
                    DData data = new DData(0);
                    Read(data, element);
                    return data;
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToValue).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // For example, 6 is stored as long 6. Both 0.7 and a value too large for a
                    // long, such as 1e30, are stored as double.
                    return element.TryGetInt64(out long value) ? value : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }

        public void Set(string key, object value)
        {
            this[key] = value;
        }

        /// <summary>
        /// A missing key or a null value gives the fallback.
        /// </summary>
        public int QueryInt(string key, int fallback)
        {
            // Convert.ToInt32 rounds a stored double, so 0.7 gives 1. Out-of-range values throw
            // OverflowException, and non-numeric text throws FormatException.
            return TryGetValue(key, out object value) && value != null ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : fallback;
        }

        public double QueryDouble(string key, double fallback)
        {
            return TryGetValue(key, out object value) && value != null ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : fallback;
        }

        public string QueryString(string key, string fallback)
        {
            // A stored bool comes back as "True" or "False".
            return TryGetValue(key, out object value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : fallback;
        }

        public DData QueryData(string key)
        {
            // A key that holds something other than an object also gives null; there is no
            // fallback here.
            return TryGetValue(key, out object value) ? value as DData : null;
        }
    }
}
