// Stand-in for UnityEngine.PlayerPrefs: int/float/string values kept in one JSON file (PlayerPrefs.FilePath, settable so tests
// use a temp folder), read on first use and written on Save() and Application.Quit().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, object> values;

		/// <summary>
		/// Unity's PlayerPrefs has no such property; here setting it drops every value not yet
		/// saved, and the next access reads the new file.
		/// </summary>
		public static string FilePath { get { return filePath; } set { filePath = value; values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(filePath)) return values;
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filePath)))
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							JsonElement v = p.Value.GetProperty("v");
							switch (p.Value.GetProperty("t").GetString())
							{
								case "int": values[p.Name] = v.GetInt32(); break;
								case "float": values[p.Name] = (float)v.GetDouble(); break;
								default: values[p.Name] = v.GetString(); break;
							}
						}
				}
				catch (Exception e) { Debug.LogError("PlayerPrefs: can't read " + filePath + ": " + e.Message); }
				return values;
			}
		}
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			try
			{
				string dir = Path.GetDirectoryName(filePath);
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				using (FileStream f = File.Create(filePath))
				using (Utf8JsonWriter w = new Utf8JsonWriter(f, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in Values)
					{
						w.WriteStartObject(kv.Key);
						if (kv.Value is int) { w.WriteString("t", "int"); w.WriteNumber("v", (int)kv.Value); }
						else if (kv.Value is float) { w.WriteString("t", "float"); w.WriteNumber("v", (double)(float)kv.Value); }
						else { w.WriteString("t", "string"); w.WriteString("v", (string)kv.Value); }
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
			}
			catch (Exception e) { Debug.LogError("PlayerPrefs: can't write " + filePath + ": " + e.Message); }
		}
	}
}
