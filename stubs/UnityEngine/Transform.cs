// Stand-in for the engine (UnityEngine): Transform, the position, rotation, scale and hierarchy of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;
		private Transform mParent;
		private List<Transform> mChildren = new List<Transform>();

		#region Local and world values

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and leaves out rotation, so under a rotated
			// parent with uneven scale the result differs from Unity's lossyScale. The parent
			// setter divides by this value too.
			get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		#endregion

		#region Conversions and moves

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return mParent is null ? inParent : mParent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = mParent is null ? position : mParent.InverseTransformPoint(position);
			return DivideScale(Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition), mLocalScale);
		}

		private static Vector3 DivideScale(Vector3 pValue, Vector3 pScale)
		{
			return new Vector3(
				pScale.x != 0f ? pValue.x / pScale.x : 0f,
				pScale.y != 0f ? pValue.y / pScale.y : 0f,
				pScale.z != 0f ? pValue.z / pScale.z : 0f);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		#endregion

		#region Hierarchy

		// the world position, rotation and scale stay
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent)) return;
				GameObject go = gameObject;
				bool wasActive = go.activeInHierarchy;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;

				DetachRaw();
				if (!(value is null)) AttachRaw(value);

				position = worldPosition;
				rotation = worldRotation;
				mLocalScale = value is null ? worldScale : DivideScale(worldScale, value.lossyScale);

				if (!(value is null) && value.gameObject.mIsAsset) EngineHost.MoveToAssets(go);
				else if (wasActive != go.activeInHierarchy) EngineHost.RefreshHierarchy(go);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!(t.mParent is null)) t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(mChildren).GetEnumerator();
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; !(t is null); t = t.mParent)
			{
				if (ReferenceEquals(t, parent)) return true;
			}
			return false;
		}

		public Transform Find(string name)
		{
			// Checks only direct children against the whole name, so a path such as a/b, which
			// Unity's Find follows down the hierarchy, finds nothing here.
			foreach (Transform child in mChildren)
			{
				if (child.gameObject.name == name) return child;
			}
			return null;
		}

		#endregion

		#region Engine internals

		internal Transform ParentRaw { get { return mParent; } }
		internal List<Transform> ChildList { get { return mChildren; } }

		// links without keeping the world position and without messages (used while copying)
		internal void AttachRaw(Transform pParent)
		{
			mParent = pParent;
			pParent.mChildren.Add(this);
		}

		internal void DetachRaw()
		{
			if (!(mParent is null)) mParent.mChildren.Remove(this);
			mParent = null;
		}

		#endregion
	}
}
