// Stand-in for UnityEngine.PlayerPrefs: int/float/string values kept in one JSON file whose path is a setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_path;
		static Dictionary<string, object> s_values;

		/// <summary>Setting: env GAME_PREFS, else playerprefs.json in the working directory. Setting it reloads.</summary>
		public static string FilePath
		{
			get { return s_path ?? Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.json"; }
			set { s_path = value; s_values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_values;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				{
					foreach (JsonProperty p in doc.RootElement.GetProperty("int").EnumerateObject()) s_values[p.Name] = p.Value.GetInt32();
					foreach (JsonProperty p in doc.RootElement.GetProperty("float").EnumerateObject()) s_values[p.Name] = p.Value.GetSingle();
					foreach (JsonProperty p in doc.RootElement.GetProperty("string").EnumerateObject()) s_values[p.Name] = p.Value.GetString();
				}
				return s_values;
			}
		}

		// Engine.Reset: start empty, without reading the file (set FilePath to read it again).
		internal static void Clear() { s_values = new Dictionary<string, object>(); }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Dictionary<string, Dictionary<string, object>> doc = new Dictionary<string, Dictionary<string, object>>
			{
				{ "int", new Dictionary<string, object>() }, { "float", new Dictionary<string, object>() }, { "string", new Dictionary<string, object>() }
			};
			foreach (KeyValuePair<string, object> kv in Values)
				doc[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
