// Stand-in for the engine (UnityEngine): PlayerPrefs kept in a text file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string kFileName = "playerprefs.txt";

		private static Dictionary<string, object> mValues = new Dictionary<string, object>();

		#region Values

		public static int GetInt(string key)
		{
			object value;
			return (mValues.TryGetValue(key, out value) && value is int) ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return (mValues.TryGetValue(key, out value) && value is string) ? (string)value : "";
		}

		public static void SetInt(string key, int value)
		{
			mValues[key] = value;
		}

		public static void SetString(string key, string value)
		{
			mValues[key] = value;
		}

		public static bool HasKey(string key)
		{
			return mValues.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			mValues.Remove(key);
		}

		#endregion

		#region File

		// one line per key: type letter, key and value separated by tabs
		public static void Save()
		{
			List<string> keys = new List<string>(mValues.Keys);
			keys.Sort(System.StringComparer.Ordinal);
			StringBuilder text = new StringBuilder();
			foreach (string key in keys)
			{
				object value = mValues[key];
				string type = value is int ? "i" : "s";
				string written = System.Convert.ToString(value, CultureInfo.InvariantCulture);
				// A tab or newline in a key or value breaks that line on Load, while Unity's
				// PlayerPrefs stores them.
				text.Append(type).Append('\t').Append(key).Append('\t').Append(written).Append('\n');
			}
			EngineHost.EnsureDataPaths();
			File.WriteAllText(FilePath, text.ToString());
		}

		internal static void Load()
		{
			mValues.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts[0] == "i") mValues[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else mValues[parts[1]] = parts[2];
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(EngineHost.mPersistentDataPath, kFileName); }
		}

		#endregion
	}
}
