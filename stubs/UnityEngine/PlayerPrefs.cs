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
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return (mValues.TryGetValue(key, out value) && value is int) ? (int)value : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return (mValues.TryGetValue(key, out value) && value is float) ? (float)value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return (mValues.TryGetValue(key, out value) && value is string) ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			mValues[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			mValues[key] = value;
		}

		public static void SetString(string key, string value)
		{
			mValues[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			return mValues.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			mValues.Remove(key);
		}

		public static void DeleteAll()
		{
			mValues.Clear();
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
				string type = value is int ? "i" : (value is float ? "f" : "s");
				string written = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(written)).Append('\n');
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
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "i") mValues[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") mValues[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else mValues[key] = value;
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(EngineHost.mPersistentDataPath, kFileName); }
		}

		private static string Escape(string pText)
		{
			return pText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string pText)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < pText.Length; ++i)
			{
				char c = pText[i];
				if (c == '\\' && i + 1 < pText.Length)
				{
					char next = pText[++i];
					result.Append(next == 't' ? '\t' : (next == 'n' ? '\n' : (next == 'r' ? '\r' : next)));
				}
				else
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		#endregion
	}
}
