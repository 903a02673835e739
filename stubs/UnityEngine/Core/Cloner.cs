// Stand-in for the Unity engine: Instantiate's copy of an object, or of a game object's whole hierarchy,
// whose references into the original hierarchy are pointed at the copy's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Action<Transform> place)
		{
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject dst = CopyTree(srcGo, map);
			dst.name = srcGo.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			dst.transform.SetParent(parent, worldSpace);
			place?.Invoke(dst.transform);
			dst.m_ActiveSelf = false;
			dst.SetActive(srcGo.m_ActiveSelf);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false, src.transform.GetType())
			{
				tag = src.tag, layer = src.layer, m_IsPlaceholder = src.m_IsPlaceholder, m_PlaceholderDepth = src.m_PlaceholderDepth,
				m_ActiveSelf = src.m_ActiveSelf
			};
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.m_Components)
				if (!(c is Transform)) map[c] = dst.AddComponentInternal(c.GetType(), true);
			bool keep = dst.m_ActiveSelf;
			dst.m_ActiveSelf = false;
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject copy = CopyTree(child.gameObject, map);
				copy.transform.m_Parent = dst.transform;
				dst.transform.m_Children.Add(copy.transform);
			}
			dst.m_ActiveSelf = keep;
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Cloner).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.Name == "m_Parent" || f.Name == "m_Children") continue;
					if (f.IsInitOnly || !(t.Assembly == typeof(Cloner).Assembly || engineType || Engine.IsSerialized(f))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, 0));
				}
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return v;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
					return arr;
			}
			Type type = v.GetType();
			if (type.IsValueType || depth > 8) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) list.Add(Copy(item, map, depth + 1));
				return list;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.IsDefined(typeof(NonSerializedAttribute)) ? null : Copy(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
