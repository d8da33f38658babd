/*
 * Wraps JsonFx reading and writing so that no exception reaches callers: each method catches any
 * failure, writes its message to standard output, and returns a fallback (default(T), null or an
 * empty string), so a failed parse looks like a JSON null.
 */
using System;

public class XJsonHelper
{
    public static T Deserialize<T>(string value)
    {
        try
        {
            return JsonFx.Json.JsonReader.Deserialize<T>(value);
        }
        catch (Exception ex)
        {
            Console.Out.Write(ex.Message);
        }
        return default(T);
    }

    /// <summary>
    /// Despite its name, this overload parses JSON text into the runtime type given rather than
    /// writing JSON.
    /// </summary>
    public static object Serialize(string value, Type type)
    {
        try
        {
            return JsonFx.Json.JsonReader.Deserialize(value, type);
        }
        catch (Exception ex)
        {
            Console.Out.Write(ex.Message);
        }
        return null;
    }

    public static string Serialize(object obj)
    {
        try
        {
            return JsonFx.Json.JsonWriter.Serialize(obj);
        }
        catch (Exception ex)
        {
            Console.Out.Write(ex.Message);
        }
        return string.Empty;
    }
}
