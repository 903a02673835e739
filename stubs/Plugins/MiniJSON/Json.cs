// Replacement for MiniJSON's Json: parses with System.Text.Json and writes JSON the way MiniJSON does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 512 };
        static readonly char[] FractionOrExponent = { '.', 'e', 'E' };

        // Returns Dictionary<string, object>, List<object>, string, bool, int (long when too big for int), double or null; null for invalid JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, Options)) return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>(e.GetArrayLength());
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(FractionOrExponent) < 0)
                    {
                        if (e.TryGetInt32(out int i)) return i;
                        if (e.TryGetInt64(out long l)) return l;
                    }
                    return e.GetDouble();
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            SerializeValue(obj, sb);
            return sb.ToString();
        }

        static void SerializeValue(object value, StringBuilder sb)
        {
            if (value == null) sb.Append("null");
            else if (value is string s) SerializeString(s, sb);
            else if (value is bool b) sb.Append(b ? "true" : "false");
            else if (value is IList list) SerializeArray(list, sb);
            else if (value is IDictionary dict) SerializeObject(dict, sb);
            else if (value is char c) SerializeString(new string(c, 1), sb);
            else SerializeOther(value, sb);
        }

        static void SerializeObject(IDictionary obj, StringBuilder sb)
        {
            bool first = true;
            sb.Append('{');
            foreach (object key in obj.Keys)
            {
                if (!first) sb.Append(',');
                SerializeString(key.ToString(), sb);
                sb.Append(':');
                SerializeValue(obj[key], sb);
                first = false;
            }
            sb.Append('}');
        }

        static void SerializeArray(IList array, StringBuilder sb)
        {
            bool first = true;
            sb.Append('[');
            foreach (object item in array)
            {
                if (!first) sb.Append(',');
                SerializeValue(item, sb);
                first = false;
            }
            sb.Append(']');
        }

        static void SerializeString(string str, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c >= 32 && c <= 126) sb.Append(c);
                        else sb.Append("\\u").Append(((int)c).ToString("x4"));
                        break;
                }
            }
            sb.Append('"');
        }

        static void SerializeOther(object value, StringBuilder sb)
        {
            if (value is float f) sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
            else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            else if (value is double || value is decimal) sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            else SerializeString(value.ToString(), sb);
        }
    }
}
