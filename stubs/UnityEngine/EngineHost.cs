// Stand-in for the engine (UnityEngine): the host entry (reset, prefabs, assets, levels, input) and the frame loop with its scene bookkeeping.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal const float kFrameTime = 1f / 30f;
		private const double kTimeEpsilon = 1E-4;

		private sealed class DestroyEntry
		{
			public Object target;
			public double time;
		}

		#region State

		internal static int mFrame;
		internal static string mPersistentDataPath;
		internal static string mTemporaryCachePath;

		private static List<GameObject> mSceneObjects = new List<GameObject>();
		private static List<GameObject> mAssetObjects = new List<GameObject>();
		private static List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
		private static List<MonoBehaviour> mPendingStart = new List<MonoBehaviour>();
		private static List<Component> mTickers = new List<Component>();
		private static List<Collider> mColliders = new List<Collider>();
		private static List<Camera> mCameras = new List<Camera>();
		private static List<Coroutine> mWaitingCoroutines = new List<Coroutine>();
		private static List<Coroutine> mEndOfFrameCoroutines = new List<Coroutine>();
		private static List<DestroyEntry> mPendingDestroys = new List<DestroyEntry>();
		private static Dictionary<long, Collider[]> mTriggerPairs = new Dictionary<long, Collider[]>();
		private static Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
		private static Dictionary<string, Action> mLevels = new Dictionary<string, Action>();
		private static HashSet<KeyCode> mQueuedKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> mFrameKeys = new HashSet<KeyCode>();
		private static bool mNeedsCompact;

		#endregion

		#region Host entry

		public static bool QuitRequested { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		public static List<string> Log { get; } = new List<string>();

		public static void Reset(string pDataPath)
		{
			foreach (GameObject go in mSceneObjects) MarkDestroyed(go);
			foreach (GameObject go in mAssetObjects) MarkDestroyed(go);
			mSceneObjects.Clear();
			mAssetObjects.Clear();
			mBehaviours.Clear();
			mPendingStart.Clear();
			mTickers.Clear();
			mColliders.Clear();
			mCameras.Clear();
			mWaitingCoroutines.Clear();
			mEndOfFrameCoroutines.Clear();
			mPendingDestroys.Clear();
			mTriggerPairs.Clear();
			mAssets.Clear();
			mLevels.Clear();
			mQueuedKeys.Clear();
			mFrameKeys.Clear();
			mNeedsCompact = false;

			mFrame = 0;
			Object.ResetInstanceIds();
			Random.seed = 0;
			Resources.ResetCache();

			QuitRequested = false;
			OpenedUrls.Clear();
			Log.Clear();
			mPersistentDataPath = pDataPath;
			mTemporaryCachePath = pDataPath + "/cache";
			EnsureDataPaths();
			PlayerPrefs.Load();
		}

		public static GameObject CreatePrefab(string pName)
		{
			GameObject prefab = new GameObject(pName, true);
			mAssetObjects.Add(prefab);
			return prefab;
		}

		public static void RegisterAsset(string pName, Object pAsset)
		{
			mAssets[pName] = pAsset;
		}

		public static void RegisterLevel(string pName, Action pBuild)
		{
			mLevels[pName] = pBuild;
		}

		public static void Step()
		{
			mFrameKeys = mQueuedKeys;
			mQueuedKeys = new HashSet<KeyCode>();

			RunStarts();
			RunUpdates(false);
			RunCoroutines();
			RunUpdates(true);
			// Triggers are found here after LateUpdate, by overlap of the axis-aligned bounds of
			// live colliders, with no Rigidbody needed and only Enter and Exit sent; Unity runs
			// physics before Update, tests the colliders' shapes, needs a Rigidbody on one of a
			// pair and also sends OnTriggerStay.
			CheckTriggers();
			RunTickers();
			RunDestroys();
			RunEndOfFrame();
			RunDestroys();

			mFrameKeys = new HashSet<KeyCode>();
			mFrame++;
			if (mNeedsCompact) Compact();
		}

		public static void PressKey(KeyCode pKey)
		{
			mQueuedKeys.Add(pKey);
		}

		/// <summary>
		/// Only sends OnApplicationPause to behaviours on active objects; Step keeps sending
		/// Updates while paused, whereas a paused Unity player stops its frame loop.
		/// </summary>
		public static void ApplicationPause(bool pPaused)
		{
			foreach (MonoBehaviour b in mBehaviours.ToArray())
			{
				if (b.mEngineGameObject.activeInHierarchy) MessageTable.Call(b, Messages.OnApplicationPause, pPaused);
			}
		}

		#endregion

		#region Paths, log, input and assets

		internal static double Now
		{
			get { return mFrame / 30.0; }
		}

		// made when a world starts, and again wherever the scripts ask for them
		internal static void EnsureDataPaths()
		{
			Directory.CreateDirectory(mPersistentDataPath);
			Directory.CreateDirectory(mTemporaryCachePath);
		}

		internal static void WriteLog(string pMessage)
		{
			Log.Add(pMessage);
			Console.Out.WriteLine("[frame " + mFrame + "] " + pMessage);
		}

		internal static bool IsKeyInFrame(KeyCode pKey)
		{
			return mFrameKeys.Contains(pKey);
		}

		internal static bool TryGetAsset(string pName, out Object pAsset)
		{
			return mAssets.TryGetValue(pName, out pAsset);
		}

		#endregion

		#region Scene bookkeeping

		internal static void AddSceneObject(GameObject pObject)
		{
			mSceneObjects.Add(pObject);
		}

		internal static void AddSceneComponent(Component pComponent)
		{
			MonoBehaviour behaviour = pComponent as MonoBehaviour;
			if (!(behaviour is null))
			{
				MessageTable.Bind(behaviour);
				mBehaviours.Add(behaviour);
				mPendingStart.Add(behaviour);
			}
			if (pComponent.EngineTicks) mTickers.Add(pComponent);
			if (pComponent is Collider) mColliders.Add((Collider)pComponent);
			if (pComponent is Camera) mCameras.Add((Camera)pComponent);
		}

		// active scene objects in creation order
		internal static IEnumerable<GameObject> ActiveSceneObjects()
		{
			for (int i = 0; i < mSceneObjects.Count; ++i)
			{
				GameObject go = mSceneObjects[i];
				if (!go.mEngineDestroyed && !go.mIsAsset && go.activeInHierarchy) yield return go;
			}
		}

		internal static List<Camera> LiveCameras()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Camera c in mCameras)
			{
				if (c.mEngineLive && !c.mEngineDestroyed) cameras.Add(c);
			}
			return cameras;
		}

		internal static List<Collider> LiveColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in mColliders)
			{
				if (c.mEngineLive && !c.mEngineDestroyed) colliders.Add(c);
			}
			return colliders;
		}

		// sends Awake / OnEnable / OnDisable as the component's state asks
		internal static void RefreshComponent(Component pComponent)
		{
			GameObject go = pComponent.mEngineGameObject;
			bool active = go.activeInHierarchy && !go.mEngineDying && !pComponent.mEngineDying;
			if (!pComponent.mEngineAwoken)
			{
				if (!active) return;
				pComponent.mEngineAwoken = true;
				pComponent.EngineAwake();
				active = go.activeInHierarchy && !go.mEngineDying && !pComponent.mEngineDying;
			}
			bool live = active && pComponent.EngineEnabled;
			if (live == pComponent.mEngineLive) return;
			pComponent.mEngineLive = live;
			if (live) pComponent.EngineEnable();
			else pComponent.EngineDisable();
		}

		// after an activation change: messages for the object and its descendants, coroutines stopped where inactive
		internal static void RefreshHierarchy(GameObject pObject)
		{
			List<GameObject> objects = new List<GameObject>();
			pObject.CollectHierarchy(objects);
			foreach (GameObject go in objects)
			{
				if (go.mEngineDestroyed || go.mIsAsset) continue;
				Component[] components = go.ComponentList.ToArray();
				foreach (Component c in components) RefreshComponent(c);
				if (go.activeInHierarchy && !go.mEngineDying) continue;
				foreach (Component c in components)
				{
					if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
				}
			}
		}

		// a scene object put under an asset becomes an asset
		internal static void MoveToAssets(GameObject pObject)
		{
			List<GameObject> objects = new List<GameObject>();
			pObject.CollectHierarchy(objects);
			foreach (GameObject go in objects)
			{
				go.mIsAsset = true;
				mAssetObjects.Add(go);
				foreach (Component c in go.ComponentList)
				{
					if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
					c.mEngineLive = false;
				}
			}
			mNeedsCompact = true;
		}

		// an asset copy made by Instantiate enters the scene: Awake and OnEnable where active
		internal static void MoveToScene(GameObject pRoot)
		{
			List<GameObject> objects = new List<GameObject>();
			pRoot.CollectHierarchy(objects);
			foreach (GameObject go in objects)
			{
				go.mIsAsset = false;
				mSceneObjects.Add(go);
				foreach (Component c in go.ComponentList) AddSceneComponent(c);
			}
			RefreshHierarchy(pRoot);
		}

		private static void MarkDestroyed(GameObject pObject)
		{
			pObject.mEngineDestroyed = true;
			foreach (Component c in pObject.ComponentList) c.mEngineDestroyed = true;
		}

		private static void Compact()
		{
			mNeedsCompact = false;
			mSceneObjects.RemoveAll(go => go.mEngineDestroyed || go.mIsAsset);
			mAssetObjects.RemoveAll(go => go.mEngineDestroyed);
			mBehaviours.RemoveAll(IsGone);
			mPendingStart.RemoveAll(IsGone);
			mTickers.RemoveAll(IsGone);
			mColliders.RemoveAll(IsGone);
			mCameras.RemoveAll(IsGone);
		}

		private static bool IsGone(Component pComponent)
		{
			return pComponent.mEngineDestroyed || pComponent.mEngineGameObject.mIsAsset;
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object pTarget, float pDelay)
		{
			DestroyEntry entry = new DestroyEntry();
			entry.target = pTarget;
			entry.time = Now + pDelay;
			mPendingDestroys.Add(entry);
		}

		internal static void DestroyNow(Object pTarget)
		{
			if (Object.IsNull(pTarget)) return;
			if (pTarget is GameObject)
			{
				DestroyGameObject((GameObject)pTarget);
			}
			else if (pTarget is Component)
			{
				DestroyComponent((Component)pTarget);
			}
			else
			{
				pTarget.mEngineDestroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject pObject)
		{
			List<GameObject> objects = new List<GameObject>();
			pObject.CollectHierarchy(objects);
			foreach (GameObject go in objects) go.mEngineDying = true;
			RefreshHierarchy(pObject);
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.ComponentList.ToArray())
				{
					if (!c.mEngineDestroyed) c.EngineDestroy();
				}
			}
			pObject.transform.DetachRaw();
			foreach (GameObject go in objects) MarkDestroyed(go);
			mNeedsCompact = true;
		}

		private static void DestroyComponent(Component pComponent)
		{
			pComponent.mEngineDying = true;
			RefreshComponent(pComponent);
			pComponent.EngineDestroy();
			pComponent.mEngineGameObject.ComponentList.Remove(pComponent);
			pComponent.mEngineDestroyed = true;
			mNeedsCompact = true;
		}

		private static void RunDestroys()
		{
			if (mPendingDestroys.Count == 0) return;
			List<DestroyEntry> entries = mPendingDestroys;
			mPendingDestroys = new List<DestroyEntry>();
			double now = Now + kTimeEpsilon;
			foreach (DestroyEntry entry in entries)
			{
				if (entry.time <= now) DestroyNow(entry.target);
				else mPendingDestroys.Add(entry);
			}
		}

		#endregion

		#region Levels

		internal static void LoadLevel(string pName)
		{
			foreach (GameObject go in mSceneObjects.ToArray())
			{
				if (!go.mEngineDestroyed && !go.mIsAsset && go.transform.ParentRaw is null && !go.mKeptOnLoad) DestroyNow(go);
			}
			// The new level is built at once inside this call, and an unregistered name throws
			// KeyNotFoundException; Unity's LoadLevel finishes the load later in the frame loop
			// and logs an error for an unknown level.
			mLevels[pName]();
		}

		#endregion

		#region Frame phases

		private static void RunStarts()
		{
			bool started = true;
			while (started)
			{
				started = false;
				List<MonoBehaviour> pending = mPendingStart;
				mPendingStart = new List<MonoBehaviour>();
				foreach (MonoBehaviour b in pending)
				{
					if (b.mEngineDestroyed || b.mEngineStarted || b.mEngineGameObject.mIsAsset) continue;
					if (!b.mEngineLive)
					{
						mPendingStart.Add(b);
						continue;
					}
					b.mEngineStarted = true;
					started = true;
					MessageTable.Call(b, Messages.Start);
				}
			}
		}

		private static void RunUpdates(bool pLate)
		{
			int count = mBehaviours.Count;
			for (int i = 0; i < count; ++i)
			{
				MonoBehaviour b = mBehaviours[i];
				if (!b.mEngineLive || !b.mEngineStarted || b.mEngineDestroyed) continue;
				Action call = pLate ? b.mEngineLateUpdate : b.mEngineUpdate;
				if (call == null) continue;
				try
				{
					call();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		private static void RunCoroutines()
		{
			List<Coroutine> waiting = mWaitingCoroutines;
			mWaitingCoroutines = new List<Coroutine>();
			double now = Now + kTimeEpsilon;
			foreach (Coroutine c in waiting)
			{
				if (c.mDone) continue;
				if (c.mYieldFrame < mFrame && c.mResumeTime <= now) AdvanceCoroutine(c);
				else mWaitingCoroutines.Add(c);
			}
		}

		private static void RunEndOfFrame()
		{
			List<Coroutine> waiting = mEndOfFrameCoroutines;
			mEndOfFrameCoroutines = new List<Coroutine>();
			foreach (Coroutine c in waiting)
			{
				if (!c.mDone) AdvanceCoroutine(c);
			}
		}

		private static void CheckTriggers()
		{
			if (mTriggerPairs.Count == 0 && !HasLiveTrigger()) return;
			List<Collider> colliders = LiveColliders();
			int count = colliders.Count;
			Vector3[] lows = new Vector3[count];
			Vector3[] highs = new Vector3[count];
			float[] sortKeys = new float[count];
			int[] order = new int[count];
			for (int i = 0; i < count; ++i)
			{
				Bounds b = colliders[i].bounds;
				lows[i] = b.min;
				highs[i] = b.max;
				sortKeys[i] = lows[i].x;
				order[i] = i;
			}
			Array.Sort(sortKeys, order);

			// sweep along x: only colliders whose x ranges overlap are compared
			HashSet<long> current = new HashSet<long>();
			for (int oi = 0; oi < count; ++oi)
			{
				int i = order[oi];
				for (int oj = oi + 1; oj < count; ++oj)
				{
					int j = order[oj];
					if (lows[j].x > highs[i].x) break;
					Collider a = colliders[Math.Min(i, j)];
					Collider b = colliders[Math.Max(i, j)];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (lows[i].y > highs[j].y || lows[j].y > highs[i].y || lows[i].z > highs[j].z || lows[j].z > highs[i].z) continue;
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					current.Add(key);
					if (mTriggerPairs.ContainsKey(key)) continue;
					mTriggerPairs.Add(key, new Collider[] { a, b });
					SendTrigger(a, b, Messages.OnTriggerEnter);
					SendTrigger(b, a, Messages.OnTriggerEnter);
				}
			}
			List<long> ended = new List<long>();
			foreach (KeyValuePair<long, Collider[]> pair in mTriggerPairs)
			{
				if (!current.Contains(pair.Key)) ended.Add(pair.Key);
			}
			foreach (long key in ended)
			{
				Collider[] pair = mTriggerPairs[key];
				mTriggerPairs.Remove(key);
				if (!pair[0].mEngineLive || pair[0].mEngineDestroyed || !pair[1].mEngineLive || pair[1].mEngineDestroyed) continue;
				SendTrigger(pair[0], pair[1], Messages.OnTriggerExit);
				SendTrigger(pair[1], pair[0], Messages.OnTriggerExit);
			}
		}

		private static bool HasLiveTrigger()
		{
			foreach (Collider c in mColliders)
			{
				if (c.mEngineLive && !c.mEngineDestroyed && c.isTrigger) return true;
			}
			return false;
		}

		private static void SendTrigger(Collider pReceiver, Collider pOther, Messages pMessage)
		{
			foreach (Component c in pReceiver.mEngineGameObject.ComponentList.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (!(b is null) && !b.mEngineDestroyed && b.mEngineAwoken) MessageTable.Call(b, pMessage, pOther);
			}
		}

		private static void RunTickers()
		{
			int count = mTickers.Count;
			for (int i = 0; i < count; ++i)
			{
				Component c = mTickers[i];
				if (!c.mEngineLive || c.mEngineDestroyed) continue;
				try
				{
					c.EngineTick(Time.deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		#endregion

		#region Coroutines

		internal static void AdvanceCoroutine(Coroutine pCoroutine)
		{
			bool moved;
			try
			{
				moved = pCoroutine.mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				moved = false;
			}
			if (!moved)
			{
				FinishCoroutine(pCoroutine);
				return;
			}
			ScheduleCoroutine(pCoroutine, pCoroutine.mRoutine.Current);
		}

		internal static void StopCoroutine(Coroutine pCoroutine)
		{
			pCoroutine.mDone = true;
			pCoroutine.mWaitingParent = null;
			pCoroutine.mOwner.mEngineCoroutines.Remove(pCoroutine);
		}

		private static void FinishCoroutine(Coroutine pCoroutine)
		{
			Coroutine parent = pCoroutine.mWaitingParent;
			StopCoroutine(pCoroutine);
			if (parent != null && !parent.mDone) AdvanceCoroutine(parent);
		}

		private static void ScheduleCoroutine(Coroutine pCoroutine, object pYield)
		{
			pCoroutine.mYieldFrame = mFrame;
			pCoroutine.mResumeTime = 0;
			if (pYield is Coroutine)
			{
				Coroutine child = (Coroutine)pYield;
				if (!child.mDone)
				{
					child.mWaitingParent = pCoroutine;
					return;
				}
			}
			else if (pYield is WaitForSeconds)
			{
				// Waits are counted in fixed 1/30 s frames: WaitForSeconds(0.1) yielded at frame
				// 10 gives resume time 10/30 + 0.1, and RunCoroutines lets it pass at frame 13,
				// where Now plus kTimeEpsilon reaches it despite rounding; Unity measures the wait
				// against its variable real frame times.
				pCoroutine.mResumeTime = Now + ((WaitForSeconds)pYield).mSeconds;
			}
			else if (pYield is WaitForEndOfFrame)
			{
				mEndOfFrameCoroutines.Add(pCoroutine);
				return;
			}
			mWaitingCoroutines.Add(pCoroutine);
		}

		#endregion
	}
}
