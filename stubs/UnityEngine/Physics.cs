// Stand-in for the engine (UnityEngine): box colliders with axis-aligned bounds, raycasts against them with layer masks, and triggers (checked by the frame loop).
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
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
			// Rotation is ignored here, so the box keeps its unrotated extents, while Unity's
			// bounds enclose the rotated box and its raycasts test the oriented box itself.
			get { return new Bounds(transform.TransformPoint(LocalCenter), Abs(Vector3.Scale(LocalSize, transform.lossyScale))); }
		}

		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalSize { get; }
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

		public Vector3 center { set { mCenter = value; } }
		public Vector3 size { set { mSize = value; } }

		internal override Vector3 LocalCenter { get { return mCenter; } }
		internal override Vector3 LocalSize { get { return mSize; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// the nearest hit; a ray starting inside a collider does not hit it
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in EngineHost.LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds bounds = c.bounds;
				float enter;
				if (bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out enter) || enter > distance) continue;
				RaycastHit hit = new RaycastHit();
				hit.point = ray.GetPoint(enter);
				hit.distance = enter;
				hit.collider = c;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
	}
}
