// Stand-in for the engine (UnityEngine): Instantiate's copy of a hierarchy, its components' serialized fields and the references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		private const BindingFlags kFieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static Dictionary<Type, FieldInfo[]> mFieldsByType = new Dictionary<Type, FieldInfo[]>();
		private static Dictionary<Type, bool> mSerializableTypes = new Dictionary<Type, bool>();

		internal static Object Clone(Object pOriginal, bool pPlace, Vector3 pPosition, Quaternion pRotation)
		{
			GameObject originalObject = (GameObject)pOriginal;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CopyObject(originalObject, map, sources);
			foreach (Component source in sources)
			{
				CopyFields(source, map[source], source.GetType(), typeof(Component), map);
			}

			Transform rootTransform = root.transform;
			root.name = originalObject.name + "(Clone)";
			rootTransform.localPosition = pPlace ? pPosition : originalObject.transform.position;
			rootTransform.localRotation = pPlace ? pRotation : originalObject.transform.rotation;
			rootTransform.localScale = originalObject.transform.localScale;

			EngineHost.MoveToScene(root);
			return root;
		}

		#region Hierarchy

		// copies objects and components (still as assets, without messages) and records original -> copy
		private static GameObject CopyObject(GameObject pSource, Dictionary<object, object> pMap, List<Component> pSources)
		{
			GameObject copy = new GameObject(pSource.name, true);
			copy.layer = pSource.layer;
			copy.tag = pSource.tag;
			copy.SetActiveRaw(pSource.activeSelf);
			pMap[pSource] = copy;

			Transform source = pSource.transform;
			Transform target = copy.transform;
			pMap[source] = target;
			target.localPosition = source.localPosition;
			target.localRotation = source.localRotation;
			target.localScale = source.localScale;

			foreach (Component c in pSource.ComponentList)
			{
				if (c is Transform) continue;
				Component componentCopy = copy.CreateComponent(c.GetType());
				copy.ComponentList.Add(componentCopy);
				pMap[c] = componentCopy;
				pSources.Add(c);
			}

			foreach (Transform child in source.ChildList)
			{
				GameObject childCopy = CopyObject(child.gameObject, pMap, pSources);
				childCopy.transform.AttachRaw(target);
			}
			return copy;
		}

		#endregion

		#region Fields

		private static void CopyFields(object pSource, object pTarget, Type pType, Type pStopType, Dictionary<object, object> pMap)
		{
			foreach (FieldInfo field in SerializedFields(pType, pStopType))
			{
				field.SetValue(pTarget, CopyValue(field.GetValue(pSource), pMap));
			}
		}

		private static object CopyValue(object pValue, Dictionary<object, object> pMap)
		{
			if (pValue == null) return null;
			Type type = pValue.GetType();
			if (type.IsValueType || pValue is string) return pValue;

			object mapped;
			if (pValue is Object)
			{
				return pMap.TryGetValue(pValue, out mapped) ? mapped : pValue;
			}
			// A plain object reached twice becomes one shared copy here, unlike Unity, which
			// serializes such objects inline so that each field gets its own copy.
			if (pMap.TryGetValue(pValue, out mapped)) return mapped;

			if (type.IsArray)
			{
				Array source = (Array)pValue;
				Type elementType = type.GetElementType();
				Array copy = Array.CreateInstance(elementType, source.Length);
				pMap[pValue] = copy;
				for (int i = 0; i < source.Length; ++i) copy.SetValue(CopyValue(source.GetValue(i), pMap), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)pValue;
				IList copy = (IList)Activator.CreateInstance(type, source.Count);
				pMap[pValue] = copy;
				foreach (object item in source) copy.Add(CopyValue(item, pMap));
				return copy;
			}

			// a [Serializable] plain class
			object instance = Activator.CreateInstance(type, true);
			pMap[pValue] = instance;
			CopyFields(pValue, instance, type, typeof(object), pMap);
			return instance;
		}

		// fields the engine serializes: public or [SerializeField], of a serializable type
		private static FieldInfo[] SerializedFields(Type pType, Type pStopType)
		{
			FieldInfo[] fields;
			if (mFieldsByType.TryGetValue(pType, out fields)) return fields;
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type t = pType; t != null && t != pStopType && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(kFieldFlags))
				{
					// Public fields marked [NonSerialized] and readonly fields are copied here
					// too, unlike Unity, which skips both.
					if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializable(field.FieldType)) continue;
					found.Add(field);
				}
			}
			fields = found.ToArray();
			mFieldsByType.Add(pType, fields);
			return fields;
		}

		private static bool IsSerializable(Type pType)
		{
			bool result;
			if (mSerializableTypes.TryGetValue(pType, out result)) return result;
			if (pType.IsArray)
			{
				Type element = pType.GetElementType();
				result = pType.GetArrayRank() == 1 && !IsCollection(element) && IsSerializable(element);
			}
			else if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = pType.GetGenericArguments()[0];
				result = !IsCollection(element) && IsSerializable(element);
			}
			else if (pType.IsPrimitive || pType.IsEnum || pType == typeof(string) || typeof(Object).IsAssignableFrom(pType))
			{
				result = true;
			}
			else if (pType.IsValueType)
			{
				result = pType.Namespace == "UnityEngine" || pType.IsDefined(typeof(SerializableAttribute), false);
			}
			else
			{
				result = !pType.IsAbstract && !pType.IsGenericType && !typeof(Delegate).IsAssignableFrom(pType)
					&& pType.IsDefined(typeof(SerializableAttribute), false)
					&& (pType.Namespace == null || !pType.Namespace.StartsWith("System"));
			}
			mSerializableTypes[pType] = result;
			return result;
		}

		private static bool IsCollection(Type pType)
		{
			return pType.IsArray || (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>));
		}

		#endregion
	}
}
