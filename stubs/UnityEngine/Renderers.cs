// Stand-in for the engine (UnityEngine): renderers, materials and shaders that only keep their settings (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static Dictionary<string, Shader> mShaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		public bool isSupported { get { return true; } }

		public static Shader Find(string name)
		{
			Shader shader;
			if (!mShaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				mShaders.Add(name, shader);
			}
			return shader;
		}

		internal static void ResetCache()
		{
			mShaders.Clear();
		}
	}

	public class Material : Object
	{
		private Dictionary<string, object> mProperties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mProperties = new Dictionary<string, object>(source.mProperties);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public bool HasProperty(string propertyName)
		{
			return mProperties.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color)
		{
			mProperties[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			object value;
			return mProperties.TryGetValue(propertyName, out value) && value is Color ? (Color)value : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			mProperties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			object value;
			return mProperties.TryGetValue(propertyName, out value) && value is float ? (float)value : 0f;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			mProperties[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			object value;
			return mProperties.TryGetValue(propertyName, out value) ? value as Texture : null;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private bool mEnabled = true;
		[SerializeField] private Material[] mSharedMaterials = new Material[0];

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public bool isVisible { get { return mEnabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }

		public Material sharedMaterial
		{
			get { return mSharedMaterials.Length > 0 ? mSharedMaterials[0] : null; }
			set { mSharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return mSharedMaterials; }
			set { mSharedMaterials = value ?? new Material[0]; }
		}

		public Material material
		{
			get
			{
				if (mSharedMaterials.Length == 0 || mSharedMaterials[0] == null) sharedMaterial = new Material(Shader.Find("Diffuse"));
				return mSharedMaterials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { return mSharedMaterials; }
			set { sharedMaterials = value; }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] private Transform[] mBones = new Transform[0];
		[SerializeField] private Transform mRootBone;
		[SerializeField] private bool mUpdateWhenOffscreen;

		public Transform[] bones
		{
			get { return mBones; }
			set { mBones = value ?? new Transform[0]; }
		}

		public Transform rootBone { get { return mRootBone; } set { mRootBone = value; } }
		public bool updateWhenOffscreen { get { return mUpdateWhenOffscreen; } set { mUpdateWhenOffscreen = value; } }
	}
}
