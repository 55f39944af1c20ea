// Stand-in for the Unity engine's PlayerPrefs: strings (all that EncryptedPlayerPrefs stores) kept in playerprefs.json in Host.PlayerPrefsFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static Store store;
		static string loadedFrom;

		static string FilePath
		{
			get
			{
				string folder = Host.PlayerPrefsFolder ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs");
				return Path.Combine(folder, "playerprefs.json");
			}
		}

		// Reads the file again whenever the folder has changed since the last read.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path) {
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
					loadedFrom = path;
				}
				return store;
			}
		}

		/// <summary>
		/// Each SetString writes the file at once through Save, while Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Data.strings[key] = value ?? ""; Save(); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Data.strings.ContainsKey(key);
		}

		public static void Save()
		{
			Store s = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, options));
		}
	}
}
