// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy with its components.
// Fields are copied member-wise; references to objects and components inside the copied hierarchy
// point at the copies, arrays and lists are copied (with the same redirection), anything else
// (assets such as materials, outside objects, plain class instances) is shared. Animation states
// and their clips are copied per instance. The copy keeps the original's activeSelf and is
// activated (Awake/OnEnable) only when the copying is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject Clone(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = source.transform.position;
			t.localRotation = source.transform.rotation;
			foreach ((Component from, Component to) in pairs) from.PrepareClone(to, map);
			foreach ((Component from, Component to) in pairs)
			{
				foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
			root.activeSelfFlag = source.activeSelfFlag;
			Simulation.ApplyActivation(root);
			return root;
		}

		// The copy of the root starts inactive so that nothing wakes before its fields are filled.
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(src.name, parent != null && src.activeSelfFlag);
			copy.activeState = false;
			copy.tag = src.tag;
			copy.layer = src.layer;
			map[src] = copy;
			map[src.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)d).isEnabled = b.isEnabled;
				copy.Attach(d);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (Transform child in src.transform.children) CopyTree(child.go, t, map, pairs);
			return copy;
		}

		// Instance fields declared below the engine's base classes (their state is set up above),
		// without the engine's own [NonSerialized] caches.
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineCache = f.IsDefined(typeof(NonSerializedAttribute), false) && f.DeclaringType.Assembly == typeof(Object).Assembly;
					if (!engineCache) list.Add(f);
				}
			}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object || value is string || value.GetType().IsValueType) return value;
			if (value is Array array)
			{
				Type element = array.GetType().GetElementType();
				if (element.IsPrimitive || element.IsEnum || element == typeof(string)) return array.Clone();
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type, source.Count);
				foreach (object item in source) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
