// Stand-in for the engine (UnityEngine): the base of every engine object, with the fake null of destroyed objects, Instantiate, Destroy and the object searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int mNextInstanceId = 0;

		private int mInstanceId;
		private string mName = "";
		internal bool mEngineDestroyed;

		public Object()
		{
			mInstanceId = ++mNextInstanceId;
		}

		#region Properties

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		public int GetInstanceID()
		{
			return mInstanceId;
		}

		#endregion

		#region Fake null

		internal static bool IsNull(Object pObject)
		{
			return pObject is null || pObject.mEngineDestroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xIsNull = IsNull(x);
			bool yIsNull = IsNull(y);
			if (xIsNull || yIsNull) return xIsNull && yIsNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return mInstanceId;
		}

		public override string ToString()
		{
			if (mEngineDestroyed) return "null";
			return name + " (" + GetType().FullName + ")";
		}

		#endregion

		#region Instantiate and Destroy

		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			EngineHost.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			DestroyImmediate(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (IsNull(go)) return;
			EngineHost.KeepOnLoad(go.transform.root.gameObject);
		}

		#endregion

		#region Searches

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.ComponentList)
				{
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; ++i) result[i] = (T)found[i];
			return result;
		}

		#endregion

		#region Engine internals

		internal static void ResetInstanceIds()
		{
			mNextInstanceId = 0;
		}

		// a copy of a plain asset (texture, material, clip ...) with its own identity
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mInstanceId = ++mNextInstanceId;
			copy.mEngineDestroyed = false;
			return copy;
		}

		// called once when the object is destroyed
		internal virtual void OnEngineDestroyed()
		{
		}

		#endregion
	}
}
