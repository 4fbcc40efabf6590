/*
 * Converts between JSON text and plain .NET objects. JsonDecode parses with System.Text.Json and
 * hands the root element to SystemTextJsonExtensions.ConvertValue. JsonEncode walks an object
 * graph recursively through Write into a UTF-8 buffer. JDictionary and JList are the object and
 * array shapes, and their ToString and ToOneLine route back through JsonEncode, indented or
 * compact. The extension methods read keys from an object whose type is not known statically.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Base;

/// <summary>A JSON object: string keys, values as JSON.JsonDecode produces them.</summary>
public class JDictionary : Dictionary<string, object>
{
    public JDictionary() { }
    public JDictionary(IDictionary<string, object> d) : base(d) { }

    /// <summary>
    /// Throws KeyNotFoundException when the key is absent and InvalidCastException when the value
    /// is not a string.
    /// </summary>
    public string GetString(string key) => (string)this[key];
    /// <summary>
    /// Gives null both for a missing key and for a value that is not a string, so a number 5 gives
    /// null, not "5".
    /// </summary>
    public string GetOptString(string key) => TryGetValue(key, out var v) ? v as string : null;
    /// <summary>
    /// Convert.ToInt32 rounds a double to the nearest even integer, so 2.5 becomes 2 and 3.5
    /// becomes 4; a missing key throws.
    /// </summary>
    public int GetInt(string key) => Convert.ToInt32(this[key], CultureInfo.InvariantCulture);

    /// <summary>
    /// Uses the indexer, so an existing key is overwritten instead of throwing as Add would.
    /// </summary>
    public void AddValueIf(bool condition, string key, object value)
    {
        if (condition)
            this[key] = value;
    }

    public string ToOneLine() => JSON.JsonEncode(this);
    /// <summary>
    /// The indented form, so printing a JDictionary gives multi-line JSON; line-based protocols
    /// need ToOneLine.
    /// </summary>
    public override string ToString() => JSON.JsonEncode(this, true);
}

/// <summary>A JSON array.</summary>
public class JList : List<object>
{
    public JList() { }
    public JList(IEnumerable<object> items) : base(items) { }

    public override string ToString() => JSON.JsonEncode(this, true);
}

public static class JSONObjectExtensions
{
    /// <summary>
    /// A null or non-dictionary object yields null here, whereas GetString throws on it.
    /// </summary>
    public static string GetOptString(this object o, string key) => (o as JDictionary)?.GetOptString(key);
    public static string GetString(this object o, string key) => ((JDictionary)o).GetString(key);
}

/// <summary>JSON text to and from JDictionary / JList / string / double / bool / null.</summary>
public static class JSON
{
    public static object JsonDecode(string json)
    {
        // The JsonDocument is disposed on return, so everything ConvertValue returns must be built
        // before then.
        using var doc = JsonDocument.Parse(json);
        return SystemTextJsonExtensions.ConvertValue(doc.RootElement);
    }

    public static string JsonEncode(object o, bool indented = false)
    {
        using var ms = new MemoryStream();
        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = indented, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Write(w, o);
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    static void Write(Utf8JsonWriter w, object o)
    {
        // Order matters: string must match before IEnumerable or it would be written as an array
        // of chars, and IDictionary likewise before IEnumerable.
        switch (o)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            // Enums are written by name, not by number.
            case Enum en: w.WriteStringValue(en.ToString()); break;
            case Guid g: w.WriteStringValue(g.ToString()); break;
            // The "o" round-trip format keeps the full precision and the Kind marker.
            case DateTime dt: w.WriteStringValue(dt.ToString("o", CultureInfo.InvariantCulture)); break;
            case double d: w.WriteNumberValue(d); break;
            case float f: w.WriteNumberValue(f); break;
            case decimal m: w.WriteNumberValue(m); break;
            // Smaller integer types widen to long; ulong has its own case because values above
            // long.MaxValue would overflow Convert.ToInt64.
            case int or long or short or byte or sbyte or ushort or uint:
                w.WriteNumberValue(Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
            case ulong ul: w.WriteNumberValue(ul); break;
            case System.Collections.IDictionary dict:
                w.WriteStartObject();
                foreach (System.Collections.DictionaryEntry kv in dict)
                {
                    // Keys become text with the invariant culture, so an int key 3 becomes the
                    // property "3".
                    w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture));
                    Write(w, kv.Value);
                }
                w.WriteEndObject();
                break;
            case System.Collections.IEnumerable list:
                w.WriteStartArray();
                foreach (var item in list)
                    Write(w, item);
                w.WriteEndArray();
                break;
            // Any other type is written as its ToString text.
            default: w.WriteStringValue(o.ToString()); break;
        }
    }
}
