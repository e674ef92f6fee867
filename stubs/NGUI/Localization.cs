// Stand-in for the UI library's localization (Localization): `key = value` lines of the language's text asset.
using UnityEngine;
using System.Collections.Generic;

public static class Localization
{
	public static string language;
	public static bool localizationHasBeenSet = false;

	private static Dictionary<string, Dictionary<string, string>> mDictionaries = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// The text of the key in the current language, or the key itself when it is missing.
	/// </summary>
	public static string Get(string pKey)
	{
		Dictionary<string, string> dictionary;
		if (!mDictionaries.TryGetValue(language, out dictionary))
		{
			dictionary = new Dictionary<string, string>();
			TextAsset asset = Resources.Load(language, typeof(TextAsset)) as TextAsset;
			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					int index = line.IndexOf('=');
					if (index <= 0) continue;
					dictionary[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
				}
			}
			mDictionaries[language] = dictionary;
		}

		string value;
		return dictionary.TryGetValue(pKey, out value) ? value : pKey;
	}
}
