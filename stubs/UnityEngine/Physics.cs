// Stand-in for the engine (UnityEngine): colliders with axis-aligned bounds, raycasts against them with layer masks, triggers (checked by the frame loop) and layers.
using System.Collections.Generic;

namespace UnityEngine
{
	#region Colliders

	public class Collider : Component
	{
		[SerializeField] private bool mEnabled = true;
		[SerializeField] private bool mIsTrigger;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EngineHost.RefreshComponent(this);
			}
		}

		public bool isTrigger
		{
			get { return mIsTrigger; }
			set { mIsTrigger = value; }
		}

		// axis-aligned world bounds from the transform's position and lossy scale
		public Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(LocalCenter), Abs(Vector3.Scale(LocalSize, transform.lossyScale))); }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float enter;
			if (!bounds.IntersectRay(ray, out enter) || enter > distance) return false;
			hitInfo.point = ray.GetPoint(enter);
			hitInfo.distance = enter;
			hitInfo.normal = -ray.direction;
			hitInfo.collider = this;
			return true;
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }
		internal override bool EngineEnabled { get { return mEnabled; } }

		private static Vector3 Abs(Vector3 pValue)
		{
			return new Vector3(Mathf.Abs(pValue.x), Mathf.Abs(pValue.y), Mathf.Abs(pValue.z));
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 mCenter = Vector3.zero;
		[SerializeField] private Vector3 mSize = Vector3.one;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }

		internal override Vector3 LocalCenter { get { return mCenter; } }
		internal override Vector3 LocalSize { get { return mSize; } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] private Vector3 mCenter = Vector3.zero;
		[SerializeField] private float mRadius = 0.5f;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }

		internal override Vector3 LocalCenter { get { return mCenter; } }

		internal override Vector3 LocalSize
		{
			get
			{
				// a sphere stays round: its extent follows the largest scale axis
				Vector3 scale = transform.lossyScale;
				float largest = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				float d = mRadius * 2f * (largest > 0f ? largest : 0f);
				return new Vector3(
					scale.x != 0f ? d / Mathf.Abs(scale.x) : 0f,
					scale.y != 0f ? d / Mathf.Abs(scale.y) : 0f,
					scale.z != 0f ? d / Mathf.Abs(scale.z) : 0f);
			}
		}
	}

	#endregion

	#region Raycasts

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		private static readonly string[] mBuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		private int mMask;

		public int value { get { return mMask; } set { mMask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.mMask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.mMask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < mBuiltinLayers.Length; ++i)
			{
				if (mBuiltinLayers[i].Length > 0 && mBuiltinLayers[i] == layerName) return i;
			}
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return (layer >= 0 && layer < mBuiltinLayers.Length) ? mBuiltinLayers[layer] : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static bool Raycast(Ray ray)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float distance)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			return Raycast(new Ray(origin, direction));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			return Raycast(new Ray(origin, direction), distance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return RaycastAll(ray, distance, DefaultRaycastLayers);
		}

		// hits nearest first; a ray starting inside a collider does not hit it
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in EngineHost.LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.bounds.Contains(ray.origin)) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, distance)) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask)
		{
			return RaycastAll(new Ray(origin, direction), distance, layermask);
		}
	}

	#endregion
}
