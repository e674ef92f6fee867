// Stand-in for the engine (UnityEngine): finds and calls script messages (Awake, Update, SendMessage ...) by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal enum Messages
	{
		Awake = 0,
		OnEnable,
		Start,
		Update,
		LateUpdate,
		OnDisable,
		OnDestroy,
		OnApplicationPause,
		OnTriggerEnter,
		OnTriggerExit,
		OnLevelWasLoaded,
	}

	internal sealed class MessageTable
	{
		private const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static Dictionary<Type, MessageTable> mTables = new Dictionary<Type, MessageTable>();
		private static Dictionary<Type, Dictionary<string, MethodInfo[]>> mMethodsByName = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		private MethodInfo[] mMethods;

		private MessageTable(Type pType)
		{
			string[] names = Enum.GetNames(typeof(Messages));
			mMethods = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; ++i)
			{
				int paramCount = (i >= (int)Messages.OnApplicationPause) ? 1 : 0;
				foreach (MethodInfo method in Lookup(pType, names[i]))
				{
					if (method.GetParameters().Length == paramCount)
					{
						mMethods[i] = method;
						break;
					}
				}
			}
		}

		#region Engine messages

		internal static MessageTable Get(Type pType)
		{
			MessageTable table;
			if (!mTables.TryGetValue(pType, out table))
			{
				table = new MessageTable(pType);
				mTables.Add(pType, table);
			}
			return table;
		}

		internal bool Has(Messages pMessage)
		{
			return mMethods[(int)pMessage] != null;
		}

		// prepares the per-object calls of Update and LateUpdate
		internal static void Bind(MonoBehaviour pBehaviour)
		{
			MessageTable table = Get(pBehaviour.GetType());
			pBehaviour.mEngineMessages = table;
			pBehaviour.mEngineUpdate = CreateCall(pBehaviour, table.mMethods[(int)Messages.Update]);
			pBehaviour.mEngineLateUpdate = CreateCall(pBehaviour, table.mMethods[(int)Messages.LateUpdate]);
		}

		internal static void Call(MonoBehaviour pBehaviour, Messages pMessage)
		{
			Call(pBehaviour, pMessage, null);
		}

		internal static void Call(MonoBehaviour pBehaviour, Messages pMessage, object pArg)
		{
			MessageTable table = pBehaviour.mEngineMessages ?? Get(pBehaviour.GetType());
			MethodInfo method = table.mMethods[(int)pMessage];
			if (method == null) return;
			object result = Invoke(method, pBehaviour, method.GetParameters().Length == 0 ? null : new object[] { pArg });
			if (pMessage == Messages.Start && result is IEnumerator) pBehaviour.StartCoroutine((IEnumerator)result);
		}

		private static Action CreateCall(MonoBehaviour pBehaviour, MethodInfo pMethod)
		{
			if (pMethod == null) return null;
			if (pMethod.ReturnType == typeof(void))
			{
				Action call = (Action)Delegate.CreateDelegate(typeof(Action), pBehaviour, pMethod, false);
				if (call != null) return call;
			}
			return () => pMethod.Invoke(pBehaviour, null);
		}

		#endregion

		#region SendMessage

		// calls pMethodName on every script of the object; true when some script has it
		internal static bool Send(GameObject pObject, string pMethodName, bool pHasArg, object pArg, SendMessageOptions pOptions)
		{
			bool received = false;
			if (!Object.IsNull(pObject) && pObject.activeInHierarchy)
			{
				foreach (Component c in pObject.ComponentList.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour is null || behaviour.mEngineDestroyed) continue;
					MethodInfo method = FindMethod(behaviour.GetType(), pMethodName, pHasArg, pArg);
					if (method == null) continue;
					received = true;
					if (method.GetParameters().Length == 0)
					{
						Invoke(method, behaviour, null);
					}
					else if (pHasArg)
					{
						Invoke(method, behaviour, new object[] { pArg });
					}
					else
					{
						Debug.LogError("Failed to call function " + pMethodName + " of class " + behaviour.GetType().Name + "\nCalling function " + pMethodName + " with no parameters but the function requires 1.");
					}
				}
			}
			if (!received && pOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + pMethodName + " has no receiver!");
			}
			return received;
		}

		internal static MethodInfo FindMethod(Type pType, string pMethodName, bool pHasArg)
		{
			return FindMethod(pType, pMethodName, pHasArg, null);
		}

		private static MethodInfo FindMethod(Type pType, string pMethodName, bool pHasArg, object pArg)
		{
			MethodInfo[] methods = Lookup(pType, pMethodName);
			if (pHasArg)
			{
				foreach (MethodInfo method in methods)
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length != 1) continue;
					Type paramType = parameters[0].ParameterType;
					if (pArg == null ? (!paramType.IsValueType || Nullable.GetUnderlyingType(paramType) != null) : paramType.IsInstanceOfType(pArg)) return method;
				}
			}
			foreach (MethodInfo method in methods)
			{
				if (method.GetParameters().Length == 0) return method;
			}
			if (!pHasArg)
			{
				foreach (MethodInfo method in methods)
				{
					if (method.GetParameters().Length == 1) return method;
				}
			}
			return null;
		}

		// methods of that name declared by the script classes, most derived first
		private static MethodInfo[] Lookup(Type pType, string pMethodName)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!mMethodsByName.TryGetValue(pType, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				mMethodsByName.Add(pType, byName);
			}
			MethodInfo[] methods;
			if (!byName.TryGetValue(pMethodName, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = pType; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(kFlags))
					{
						if (method.Name == pMethodName && !method.IsGenericMethodDefinition) found.Add(method);
					}
				}
				methods = found.ToArray();
				byName.Add(pMethodName, methods);
			}
			return methods;
		}

		#endregion

		// calls a script method; an exception is logged as the engine does and the caller goes on
		internal static object Invoke(MethodInfo pMethod, object pTarget, object[] pArgs)
		{
			try
			{
				return pMethod.Invoke(pTarget, pArgs);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
