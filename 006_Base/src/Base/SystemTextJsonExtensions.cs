/*
 * Turns a System.Text.Json element tree into nested JDictionary and JList collections of plain
 * .NET values. ConvertValue picks the type for each element and calls back into ToJDictionary or
 * ToJList for nested objects and arrays.
 */
using System.Linq;
using System.Text.Json;

namespace Base;

public static class SystemTextJsonExtensions
{
    public static JDictionary ToJDictionary(
        this JsonElement je)
    {
        JDictionary dicOut = [];
        foreach (JsonProperty child in je.EnumerateObject())
        {
            // Only Undefined values fail the condition, so a property holding JSON null is still
            // passed on, with a null value.
            dicOut.AddValueIf(
                child.Value.ValueKind != JsonValueKind.Undefined,
                child.Name,
                ConvertValue(child.Value));
        }
        return dicOut;
    }

    public static JList ToJList(
        this JsonElement je)
    {
        return new JList(je.EnumerateArray()
            .Select(x => (object?)ConvertValue(x)));
    }

    internal static object? ConvertValue(JsonElement val)
    {
        // Every number is read with GetDouble, so 3 becomes 3.0, and integers above 2^53 can lose
        // precision. Null and Undefined fall to the default arm and give null.
        return val.ValueKind switch
        {
            JsonValueKind.Object => val.ToJDictionary(),
            JsonValueKind.Array => val.ToJList(),
            JsonValueKind.String => val.GetString(),
            JsonValueKind.Number => val.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
