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
				MethodInfo[] methods = Lookup(pType, names[i]);
				if (methods.Length > 0) mMethods[i] = methods[0];
			}
		}

		#region Engine messages

		// prepares the object's messages and its calls of Update and LateUpdate
		internal static void Bind(MonoBehaviour pBehaviour)
		{
			MessageTable table;
			if (!mTables.TryGetValue(pBehaviour.GetType(), out table))
			{
				table = new MessageTable(pBehaviour.GetType());
				mTables.Add(pBehaviour.GetType(), table);
			}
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
			MethodInfo method = pBehaviour.mEngineMessages.mMethods[(int)pMessage];
			if (method == null) return;
			object result = Invoke(method, pBehaviour, method.GetParameters().Length == 0 ? null : new object[] { pArg });
			if (pMessage == Messages.Start && result is IEnumerator) pBehaviour.StartCoroutine((IEnumerator)result);
		}

		private static Action CreateCall(MonoBehaviour pBehaviour, MethodInfo pMethod)
		{
			if (pMethod == null) return null;
			return (Action)Delegate.CreateDelegate(typeof(Action), pBehaviour, pMethod);
		}

		#endregion

		#region SendMessage

		// calls pMethodName on every script of the object that has it
		internal static void Send(GameObject pObject, string pMethodName, bool pHasArg, object pArg)
		{
			if (!pObject.activeInHierarchy) return;
			// When no script has a matching method, nothing is reported in this stub, unlike
			// Unity's SendMessage, which by default logs an error that the message had no
			// receiver.
			foreach (Component c in pObject.ComponentList.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour is null || behaviour.mEngineDestroyed) continue;
				MethodInfo method = FindMethod(behaviour.GetType(), pMethodName, pHasArg, pArg);
				if (method != null) Invoke(method, behaviour, method.GetParameters().Length == 0 ? null : new object[] { pArg });
			}
		}

		// a method without parameters, or with one taking the argument
		private static MethodInfo FindMethod(Type pType, string pMethodName, bool pHasArg, object pArg)
		{
			foreach (MethodInfo method in Lookup(pType, pMethodName))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0 || (pHasArg && parameters[0].ParameterType.IsInstanceOfType(pArg))) return method;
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
