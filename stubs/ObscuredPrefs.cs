// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): the game's
// preference store, kept across runs as a JSON file of strings (filePath; tests point it at a
// temporary file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Values are kept as plain strings in a JSON file that is rewritten on every set, unlike the
	/// real ObscuredPrefs, which encrypts them and keeps them in PlayerPrefs.
	/// </summary>
	public static class ObscuredPrefs
	{
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Game", "prefs.json");
		static Dictionary<string, string> values;

		public static string filePath
		{
			get { return path; }
			set { path = value; Load(); }
		}

		static void Load()
		{
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
			File.Delete(path);
		}

		static string Get(string key)
		{
			if (values == null)
				Load();
			string v;
			return values.TryGetValue(key, out v) ? v : null;
		}

		static void Set(string key, string value)
		{
			if (values == null)
				Load();
			values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key);
			return v == null ? defaultValue : int.Parse(v);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key) ?? defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			string v = Get(key);
			return v == null ? defaultValue : v == "1";
		}

		public static void SetBool(string key, bool value)
		{
			Set(key, value ? "1" : "0");
		}
	}
}
