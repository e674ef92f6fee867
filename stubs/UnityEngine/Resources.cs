// Stand-in for the engine (UnityEngine): Resources with the host's registered assets, text files from Resources/ and blank placeholders; TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private string mText = "";
		private byte[] mBytes;

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			mText = text ?? "";
		}

		internal TextAsset(string pText, byte[] pBytes)
		{
			mText = pText;
			mBytes = pBytes;
		}

		public string text { get { return mText; } }
		public byte[] bytes { get { return mBytes ?? Encoding.UTF8.GetBytes(mText); } }

		public override string ToString()
		{
			return mText;
		}
	}

	public static class Resources
	{
		private static Dictionary<string, GameObject> mPlaceholderPrefabs = new Dictionary<string, GameObject>();
		private static Dictionary<string, Object> mPlaceholderAssets = new Dictionary<string, Object>();

		#region Loading

		public static Object Load(string path)
		{
			Object asset;
			if (EngineHost.TryGetAsset(path, out asset)) return asset;
			return PlaceholderPrefab(path);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (EngineHost.TryGetAsset(path, out asset))
			{
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				GameObject prefab = asset as GameObject;
				if (!(prefab is null) && typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
				return null;
			}
			if (systemTypeInstance == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file))
				{
					byte[] bytes = File.ReadAllBytes(file);
					TextAsset text = new TextAsset(File.ReadAllText(file), bytes);
					text.name = path;
					return text;
				}
			}
			return Placeholder(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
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
			if (!mPlaceholderPrefabs.TryGetValue(pName, out prefab) || Object.IsNull(prefab))
			{
				prefab = EngineHost.NewAssetObject(pName);
				mPlaceholderPrefabs[pName] = prefab;
			}
			return prefab;
		}

		// a blank asset of the asked type, the same one for each later load
		private static Object Placeholder(string pName, Type pType)
		{
			if (pType == typeof(GameObject) || pType == typeof(Object)) return PlaceholderPrefab(pName);
			if (typeof(Component).IsAssignableFrom(pType))
			{
				if (pType.IsAbstract) return null;
				GameObject prefab = PlaceholderPrefab(pName);
				return prefab.GetComponent(pType) ?? prefab.AddComponent(pType);
			}

			string key = pType.FullName + ":" + pName;
			Object asset;
			if (mPlaceholderAssets.TryGetValue(key, out asset) && !Object.IsNull(asset)) return asset;
			if (pType.IsAssignableFrom(typeof(Texture2D))) asset = new Texture2D(2, 2);
			else if (pType == typeof(AudioClip)) asset = new AudioClip();
			else if (pType == typeof(Material)) asset = new Material(Shader.Find("Diffuse"));
			else if (pType == typeof(Shader)) asset = Shader.Find(pName);
			else if (!pType.IsAbstract && pType.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(pType);
			else return null;
			asset.name = pName;
			mPlaceholderAssets[key] = asset;
			return asset;
		}

		#endregion
	}
}
