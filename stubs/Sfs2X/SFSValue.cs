// Stand-in for SmartFoxServer 2X client's data codec: plain (untyped) JSON for SFSObject/SFSArray and the coercing reads behind their getters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    internal static class SFSValue
    {
        // Numbers, bools and numeric strings read as a long; anything else (missing key included) is 0.
        public static long ToLong(object value)
        {
            switch (value)
            {
                case null: return 0;
                case long l: return l;
                case int i: return i;
                case short s: return s;
                case byte b: return b;
                case double d: return (long)d;
                case float f: return (long)f;
                case decimal m: return (long)m;
                case bool flag: return flag ? 1 : 0;
                case string text:
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parsed)) return parsed;
                    if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double real)) return (long)real;
                    return 0;
                default: return 0;
            }
        }

        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool flag: return flag;
                case string text: return text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "1";
                case double d: return d != 0;
                case float f: return f != 0;
                default: return IsNumber(value) && ToLong(value) != 0;
            }
        }

        public static string ToUtfString(object value)
        {
            switch (value)
            {
                case null: return null;
                case string text: return text;
                case bool flag: return flag ? "true" : "false";
                case ISFSObject obj: return obj.ToJson();
                case ISFSArray arr: return arr.ToJson();
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        public static int[] ToIntArray(object value)
        {
            if (value is int[] ints) return ints;
            IList list = AsList(value);
            if (list == null) return null;
            int[] result = new int[list.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (int)ToLong(list[i]);
            return result;
        }

        public static string[] ToUtfStringArray(object value)
        {
            if (value is string[] strings) return strings;
            IList list = AsList(value);
            if (list == null) return null;
            string[] result = new string[list.Count];
            for (int i = 0; i < result.Length; i++) result[i] = ToUtfString(list[i]);
            return result;
        }

        public static ISFSArray ToSFSArray(object value)
        {
            if (value is ISFSArray arr) return arr;
            IList list = AsList(value);
            if (list == null) return null;
            SFSArray result = new SFSArray();
            foreach (object element in list) result.AddElement(element);
            return result;
        }

        private static IList AsList(object value)
        {
            if (value is SFSArray sfsArray) return sfsArray.Elements;
            if (value is string || value is ISFSObject) return null;
            return value as IList;
        }

        private static bool IsNumber(object value)
        {
            return value is long || value is int || value is short || value is byte || value is double || value is float || value is decimal;
        }

        // JSON objects become SFSObjects, arrays SFSArrays, integral numbers longs, other numbers doubles.
        public static object FromJson(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    SFSObject obj = new SFSObject();
                    foreach (JsonProperty property in element.EnumerateObject()) obj.PutElement(property.Name, FromJson(property.Value));
                    return obj;
                case JsonValueKind.Array:
                    SFSArray arr = new SFSArray();
                    foreach (JsonElement item in element.EnumerateArray()) arr.AddElement(FromJson(item));
                    return arr;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number:
                    if (element.TryGetInt64(out long integral)) return integral;
                    return element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>
        /// The real client's wire format is a typed binary encoding. This stub writes untyped JSON,
        /// and FromJson reads every integral number back as a long, so an int and a long put under
        /// the same key cannot be told apart after a round trip.
        /// </summary>
        public static string ToJson(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); break;
                case string text: writer.WriteStringValue(text); break;
                case bool flag: writer.WriteBooleanValue(flag); break;
                case double d: writer.WriteNumberValue(d); break;
                case float f: writer.WriteNumberValue(f); break;
                case decimal m: writer.WriteNumberValue(m); break;
                case SFSObject obj:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in obj.Data)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case ISFSObject other:
                    Write(writer, SFSObject.NewFromJsonData(other.ToJson()));
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object element in list) Write(writer, element);
                    writer.WriteEndArray();
                    break;
                default:
                    if (IsNumber(value)) writer.WriteNumberValue(ToLong(value));
                    else writer.WriteStringValue(value.ToString());
                    break;
            }
        }
    }
}
