// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written to the host's file on Save and on quit,
// read from it when the host sets it at start.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void Save()
		{
			// When no file has been set, Save returns without writing, so the values live only in
			// memory; Unity always writes them to its own storage.
			if (file == null) return;
			var rows = new List<string[]>();
			foreach (var pair in values)
				rows.Add(new[] { pair.Key, pair.Value is int ? "int" : pair.Value is float ? "float" : "string", System.Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture) });
			File.WriteAllText(file, JsonSerializer.Serialize(rows));
		}

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string[] row in JsonSerializer.Deserialize<List<string[]>>(File.ReadAllText(path)))
			{
				var inv = System.Globalization.CultureInfo.InvariantCulture;
				if (row[1] == "int") values[row[0]] = int.Parse(row[2], inv);
				else if (row[1] == "float") values[row[0]] = float.Parse(row[2], inv);
				else values[row[0]] = row[2];
			}
		}
	}
}
