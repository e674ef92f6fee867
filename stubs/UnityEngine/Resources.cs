// Stand-in for the engine (UnityEngine): Resources with the host's registered assets, text files from Resources/ and blank placeholders; TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public static class Resources
	{
		private static Dictionary<string, GameObject> mPlaceholderPrefabs = new Dictionary<string, GameObject>();
		private static Dictionary<string, Object> mPlaceholderAssets = new Dictionary<string, Object>();

		#region Loading

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (EngineHost.TryGetAsset(path, out asset)) return asset;
			if (systemTypeInstance == typeof(TextAsset))
			{
				// as in the engine, a missing resource is null
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (!File.Exists(file)) return null;
				TextAsset text = new TextAsset();
				text.text = File.ReadAllText(file);
				text.name = path;
				return text;
			}
			return Placeholder(path, systemTypeInstance);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		#endregion

		#region Placeholders

		internal static void ResetCache()
		{
			mPlaceholderPrefabs.Clear();
			mPlaceholderAssets.Clear();
		}

		private static GameObject PlaceholderPrefab(string pName)
		{
			GameObject prefab;
			if (!mPlaceholderPrefabs.TryGetValue(pName, out prefab))
			{
				prefab = EngineHost.CreatePrefab(pName);
				mPlaceholderPrefabs[pName] = prefab;
			}
			return prefab;
		}

		// a blank asset of the asked type (the scripts load prefabs, components, textures and clips), the same one for each later load
		private static Object Placeholder(string pName, Type pType)
		{
			if (pType == typeof(GameObject)) return PlaceholderPrefab(pName);
			if (typeof(Component).IsAssignableFrom(pType))
			{
				GameObject prefab = PlaceholderPrefab(pName);
				return prefab.GetComponent(pType) ?? prefab.AddComponent(pType);
			}

			string key = pType.FullName + ":" + pName;
			Object asset;
			if (mPlaceholderAssets.TryGetValue(key, out asset)) return asset;
			if (pType == typeof(AudioClip)) asset = new AudioClip();
			else asset = new Texture2D(2, 2);
			asset.name = pName;
			mPlaceholderAssets[key] = asset;
			return asset;
		}

		#endregion
	}
}
