// Stand-in for the engine (UnityEngine): Camera with perspective and orthographic projection between world and screen (nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] private float mFieldOfView = 60f;
		[SerializeField] private float mNearClipPlane = 0.3f;
		[SerializeField] private float mFarClipPlane = 1000f;
		[SerializeField] private bool mOrthographic;
		[SerializeField] private float mOrthographicSize = 5f;
		[SerializeField] private int mCullingMask = -1;
		[SerializeField] private float mDepth;
		[SerializeField] private float mAspect = -1f;
		[SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] private Color mBackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] private CameraClearFlags mClearFlags = CameraClearFlags.Skybox;

		#region Cameras of the scene

		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.LiveCameras())
				{
					if (c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public static Camera current { get { return null; } }
		public static Camera[] allCameras { get { return EngineHost.LiveCameras().ToArray(); } }
		public static int allCamerasCount { get { return EngineHost.LiveCameras().Count; } }

		#endregion

		#region Settings

		public float fieldOfView { get { return mFieldOfView; } set { mFieldOfView = value; } }
		public float nearClipPlane { get { return mNearClipPlane; } set { mNearClipPlane = value; } }
		public float farClipPlane { get { return mFarClipPlane; } set { mFarClipPlane = value; } }
		public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
		public int cullingMask { get { return mCullingMask; } set { mCullingMask = value; } }
		public float depth { get { return mDepth; } set { mDepth = value; } }
		public Color backgroundColor { get { return mBackgroundColor; } set { mBackgroundColor = value; } }
		public CameraClearFlags clearFlags { get { return mClearFlags; } set { mClearFlags = value; } }
		public Rect rect { get { return mRect; } set { mRect = value; } }

		public Rect pixelRect
		{
			get { return new Rect(mRect.x * Screen.width, mRect.y * Screen.height, mRect.width * Screen.width, mRect.height * Screen.height); }
			set { mRect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		public float aspect
		{
			get { return mAspect > 0f ? mAspect : pixelWidth / pixelHeight; }
			set { mAspect = value; }
		}

		public void ResetAspect()
		{
			mAspect = -1f;
		}

		public void Render()
		{
		}

		#endregion

		#region Projection

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			Rect pixels = pixelRect;
			return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfHeight = HalfHeightAt(local.z);
			if (Mathf.Abs(halfHeight) < 1E-08f) halfHeight = 1E-08f;
			return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, mNearClipPlane));
			if (mOrthographic) return new Ray(origin, transform.forward);
			return new Ray(origin, origin - transform.position);
		}

		// half the height of the view at a distance in front of the camera
		private float HalfHeightAt(float pDistance)
		{
			if (mOrthographic) return mOrthographicSize;
			return pDistance * Mathf.Tan(mFieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		#endregion
	}
}
