// Stand-in for MiniJSON (the single-file Json.Serialize / Json.Deserialize helper), over System.Text.Json.
// Deserialize gives what the callers cast to: Dictionary<string, object> for objects, List<object> for
// arrays, long for whole numbers, double for other numbers, string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Gives null for null or malformed text.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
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

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        d[p.Name] = ToObject(p.Value);
                    }
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray())
                    {
                        l.Add(ToObject(i));
                    }
                    return l;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    long n;
                    // An exponent or a whole number too big for long gives a double here; MiniJSON
                    // parses any number without '.' as long, giving 0 when that fails.
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                    {
                        return n;
                    }
                    return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            MemoryStream ms = new MemoryStream();
            JsonWriterOptions opt = new JsonWriterOptions();
            opt.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, opt))
            {
                Write(w, obj);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null)
            {
                w.WriteNullValue();
            }
            else if (v is string s)
            {
                w.WriteStringValue(s);
            }
            else if (v is bool b)
            {
                w.WriteBooleanValue(b);
            }
            else if (v is char c)
            {
                w.WriteStringValue(c.ToString());
            }
            else if (v is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry en in dict)
                {
                    w.WritePropertyName(Convert.ToString(en.Key, CultureInfo.InvariantCulture));
                    Write(w, en.Value);
                }
                w.WriteEndObject();
            }
            else if (v is IList list)
            {
                w.WriteStartArray();
                foreach (object i in list)
                {
                    Write(w, i);
                }
                w.WriteEndArray();
            }
            else if (v is float f)
            {
                w.WriteNumberValue(f);
            }
            else if (v is double dbl)
            {
                w.WriteNumberValue(dbl);
            }
            else if (v is decimal m)
            {
                w.WriteNumberValue(m);
            }
            else if (v is ulong ul)
            {
                w.WriteNumberValue(ul);
            }
            else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is Enum)
            {
                // Enums are written as their number here; MiniJSON writes an enum as its name, a
                // string.
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            }
            else
            {
                w.WriteStringValue(v.ToString());
            }
        }
    }
}
