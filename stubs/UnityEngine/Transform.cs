// Stand-in for the engine (UnityEngine): Transform, the position, rotation, scale and hierarchy of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public class Transform : Component, IEnumerable
	{
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;
		private Transform mParent;
		private List<Transform> mChildren = new List<Transform>();

		protected Transform()
		{
		}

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
			get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		#endregion

		#region Conversions

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 inParent = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return mParent is null ? inParent : mParent.TransformPoint(inParent);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 inParent = mParent is null ? position : mParent.InverseTransformPoint(position);
			return DivideScale(Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition), mLocalScale);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 InverseTransformDirection(float x, float y, float z)
		{
			return InverseTransformDirection(new Vector3(x, y, z));
		}

		private static Vector3 DivideScale(Vector3 pValue, Vector3 pScale)
		{
			return new Vector3(
				pScale.x != 0f ? pValue.x / pScale.x : 0f,
				pScale.y != 0f ? pValue.y / pScale.y : 0f,
				pScale.z != 0f ? pValue.z / pScale.z : 0f);
		}

		#endregion

		#region Moves

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			if (target != null) LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			if (target != null) LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1E-12f) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		#endregion

		#region Hierarchy

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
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
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.mChildren)
				{
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform child in new List<Transform>(mChildren)) child.SetParent(null, true);
		}

		public int GetSiblingIndex()
		{
			return mParent is null ? 0 : mParent.mChildren.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (mParent is null) return;
			mParent.mChildren.Remove(this);
			mParent.mChildren.Insert(Mathf.Clamp(index, 0, mParent.mChildren.Count), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (Object.IsNull(parent)) parent = null;
			if (ReferenceEquals(parent, mParent) || mEngineDestroyed) return;
			if (!(parent is null) && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name);
				return;
			}
			GameObject go = gameObject;
			if (go.mIsAsset && !(parent is null) && !parent.gameObject.mIsAsset)
			{
				Debug.LogError("Setting the parent of a transform which resides in a prefab is disabled to prevent data corruption (" + name + ").");
				return;
			}

			bool wasActive = go.activeInHierarchy;
			bool wasKept = root.gameObject.mKeptOnLoad;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;

			if (!(mParent is null)) mParent.mChildren.Remove(this);
			mParent = parent;
			if (!(parent is null)) parent.mChildren.Add(this);
			else if (wasKept) go.mKeptOnLoad = true;

			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				mLocalScale = parent is null ? worldScale : DivideScale(worldScale, parent.lossyScale);
			}

			if (go.mIsAsset) return;
			if (!(parent is null) && parent.gameObject.mIsAsset) EngineHost.MoveToAssets(go);
			else if (wasActive != go.activeInHierarchy) EngineHost.RefreshHierarchy(go);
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
