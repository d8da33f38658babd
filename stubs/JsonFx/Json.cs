// Stand-in for JsonFx.Json: JsonReader.Deserialize and JsonWriter.Serialize, handed on to System.Text.Json (public fields
// and properties, as JsonFx reads and writes them).
using System;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, Options);
		}

		public static object Deserialize(string value, Type type)
		{
			return JsonSerializer.Deserialize(value, type, Options);
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value != null ? value.GetType() : typeof(object), JsonReader.Options);
		}
	}
}
