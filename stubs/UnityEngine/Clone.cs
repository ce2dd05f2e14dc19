// Stand-in for the Unity engine's Instantiate copying: copies a GameObject tree and its components' serialized
// fields as Unity does (references into the copied tree are remapped, serializable values copied deeply).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = (Object)CreateInstance(original.GetType());
				map[original] = copy;
				if (original is Material)
					((Material)copy).CopyFrom((Material)original);
				CopyFields(original, copy, typeof(Object), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			List<Component> pairs = new List<Component>();
			GameObject root = CopyTree(srcRoot, null, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			root.transform.localPosition = setPose ? position : srcRoot.transform.position;
			root.transform.localRotation = setPose ? rotation : srcRoot.transform.rotation;
			for (int i = 0; i < pairs.Count; i += 2)
				CopyFields(pairs[i], pairs[i + 1], pairs[i] is MonoBehaviour ? typeof(MonoBehaviour) : pairs[i] is Behaviour ? typeof(Behaviour) : typeof(Component), map);
			Engine.Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfValue = src.activeSelfValue;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null)
				dst.transform.SetParentSilently(parent.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)CreateInstance(c.GetType());
				dst.Attach(copy);
				if (c is Behaviour)
					((Behaviour)copy).SetEnabledSilently(((Behaviour)c).enabled);
				map[c] = copy;
				pairs.Add(c);
				pairs.Add(copy);
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, dst, map, pairs);
			return dst;
		}

		static object CreateInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static void CopyFields(object src, object dst, Type stopAt, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object copy;
					if (IsSerialized(f) && TryCopy(f.GetValue(src), f.FieldType, map, depth, out copy))
						f.SetValue(dst, copy);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object mapped;
				if (value != null && map.TryGetValue((Object)value, out mapped))
					copy = mapped;
				return true;
			}
			// Every value type is copied as it stands, even one Unity would not serialize, such as
			// a struct without [Serializable].
			if (type.IsValueType || type == typeof(string))
				return true;
			if (depth > 10)
				return false;
			// Nested arrays and lists are copied through the recursion, though Unity does not
			// serialize a collection of collections.
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				if (value == null)
					return true;
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item;
					if (!TryCopy(source.GetValue(i), type.GetElementType(), map, depth + 1, out item))
						return false;
					array.SetValue(item, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (value == null)
					return true;
				Type itemType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)value)
				{
					object item;
					if (!TryCopy(o, itemType, map, depth + 1, out item))
						return false;
					list.Add(item);
				}
				copy = list;
				return true;
			}
			if (IsSerializableClass(type))
			{
				// A null value stays null here, while Unity's serializer, which has no null for
				// such classes, gives the copy a new default instance.
				if (value == null)
					return true;
				// The copy keeps the value's runtime type; Unity serializes by the field's
				// declared type, so there a subclass instance comes back as the base class.
				copy = CreateInstance(value.GetType());
				CopyFields(value, copy, typeof(object), map, depth + 1);
				return true;
			}
			return false;
		}
	}
}
