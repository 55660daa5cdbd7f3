// Stand-in for the MiniJSON plug-in: encodes and decodes JSON through System.Text.Json, with MiniJSON's Hashtable / ArrayList shapes.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON objects decode to Hashtable, arrays to ArrayList, numbers to double, and strings, bools
/// and null as themselves; text that is not JSON decodes to null. Encoding takes dictionaries,
/// lists, strings, numbers, bools and null; anything else is written as its text.
/// </summary>
public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }

        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string jsonEncode(object json)
    {
        return jsonEncode(json, false);
    }

    public static string jsonEncode(object json, bool prettyPrint)
    {
        JsonWriterOptions options = new JsonWriterOptions();
        options.Indented = prettyPrint;
        // Keeps non-ASCII text readable; quotes and control characters are still escaped.
        options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                WriteValue(writer, json);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    #region Decoding
    private static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = ToObject(property.Value);
                }
                return table;

            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToObject(item));
                }
                return list;

            case JsonValueKind.String:
                return element.GetString();

            case JsonValueKind.Number:
                return element.GetDouble();

            case JsonValueKind.True:
                return true;

            case JsonValueKind.False:
                return false;

            default:
                return null;
        }
    }
    #endregion

    #region Encoding
    private static void WriteValue(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is float)
        {
            writer.WriteNumberValue((float)value);
        }
        else if (value is double)
        {
            writer.WriteNumberValue((double)value);
        }
        else if (value is decimal)
        {
            writer.WriteNumberValue((decimal)value);
        }
        else if (value is int || value is long || value is short || value is sbyte)
        {
            writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        else if (value is uint || value is ulong || value is ushort || value is byte)
        {
            writer.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
        }
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                WriteValue(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value)
            {
                WriteValue(writer, item);
            }
            writer.WriteEndArray();
        }
        else
        {
            // Enums, chars and other values are written as their text.
            writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
    #endregion
}
