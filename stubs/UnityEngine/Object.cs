// Stand-in for the engine (UnityEngine): the base of every engine object, with the fake null of destroyed objects, Instantiate, Destroy and the object searches.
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
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return mInstanceId;
		}

		#endregion

		#region Instantiate and Destroy

		/// <summary>
		/// Unity also accepts a component and clones its whole GameObject, but this stub casts
		/// original to GameObject in ObjectCloner.Clone, so anything else throws.
		/// </summary>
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

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			go.transform.root.gameObject.mKeptOnLoad = true;
		}

		#endregion

		#region Searches

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				if (go is T) found.Add((T)(Object)go);
				foreach (Component c in go.ComponentList)
				{
					if (c is T) found.Add((T)(Object)c);
				}
			}
			return found.ToArray();
		}

		#endregion

		#region Engine internals

		internal static void ResetInstanceIds()
		{
			mNextInstanceId = 0;
		}

		#endregion
	}
}
