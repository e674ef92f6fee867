// Stand-in for the engine (UnityEngine): Camera with perspective and orthographic projection between world and screen (nothing is rendered).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private const float kNearClipPlane = 0.3f;

		[SerializeField] private bool mOrthographic;
		[SerializeField] private float mOrthographicSize = 5f;
		[SerializeField] private int mCullingMask = -1;

		#region Cameras of the scene

		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.LiveCameras())
				{
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras { get { return EngineHost.LiveCameras().ToArray(); } }

		#endregion

		#region Settings

		/// <summary>
		/// Field of view is fixed at 60 and the far plane at 1000 here, where Unity lets scripts
		/// set both.
		/// </summary>
		public float fieldOfView { get { return 60f; } }
		public float farClipPlane { get { return 1000f; } }
		/// <summary>
		/// orthographic and orthographicSize can only be set here; Unity also lets scripts read
		/// them.
		/// </summary>
		public bool orthographic { set { mOrthographic = value; } }
		public float orthographicSize { set { mOrthographicSize = value; } }
		public int cullingMask { get { return mCullingMask; } set { mCullingMask = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		#endregion

		#region Projection

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfHeight = HalfHeightAt(local.z);
			return new Vector3((local.x / (halfHeight * aspect) * 0.5f + 0.5f) * Screen.width, (local.y / halfHeight * 0.5f + 0.5f) * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewportPoint(position);
			Vector3 origin = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, kNearClipPlane));
			return new Ray(origin, origin - transform.position);
		}

		private Vector3 ViewportToWorldPoint(Vector3 pPosition)
		{
			float halfHeight = HalfHeightAt(pPosition.z);
			Vector3 local = new Vector3((pPosition.x * 2f - 1f) * halfHeight * aspect, (pPosition.y * 2f - 1f) * halfHeight, pPosition.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		private static Vector3 ScreenToViewportPoint(Vector3 pPosition)
		{
			return new Vector3(pPosition.x / Screen.width, pPosition.y / Screen.height, pPosition.z);
		}

		// half the height of the view at a distance in front of the camera
		private float HalfHeightAt(float pDistance)
		{
			if (mOrthographic) return mOrthographicSize;
			return pDistance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		#endregion
	}
}
