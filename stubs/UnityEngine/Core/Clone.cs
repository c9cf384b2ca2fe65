// Part of the stand-in for the Unity engine: Instantiate (copies fields as Unity serializes them) and the serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Ser
	{
		internal static bool IsEngine(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "Plugins"; }

		internal static bool UserField(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, false);

		internal static bool IsSerializable(Type t, bool inner)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsArray) return !inner && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), true);
			if (IsList(t)) return !inner && IsSerializable(t.GetGenericArguments()[0], true);
			return t.IsValueType && IsEngine(t) || IsUserClass(t);
		}

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		internal static bool IsUserClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition
			&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !IsEngine(t);

		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
		// Fields a copy carries: Unity's rules for script fields, every field (but [NonSerialized] and delegates) for engine types.
		internal static FieldInfo[] Fields(Type type)
		{
			if (cache.TryGetValue(type, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsEngine(t) ? !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) : UserField(f)) l.Add(f);
			return cache[type] = l.ToArray();
		}

		internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var c = original.ShallowCopy(); c.name = original.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var copy = Tree(src, map, pairs);
			foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
			copy.name = src.name + "(Clone)";
			Register(copy);
			EngineHost.roots.Add(copy.transform);
			if (copy.activeInHierarchy) EngineHost.Activate(copy);
			return (Object)map[original];
		}

		static GameObject Tree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name, false) { self = s.self, tag = s.tag, layer = s.layer };
			map[s] = g; map[s.transform] = g.transform;
			pairs.Add((s.transform, g.transform));
			foreach (var c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.gameObject = g;
				g.comps.Add(d);
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (var ch in s.transform.children)
			{
				var cg = Tree(ch.gameObject, map, pairs);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static void Register(GameObject g)
		{
			EngineHost.gameObjects.Add(g);
			EngineHost.behaviours.AddRange(g.comps.OfType<MonoBehaviour>());
			foreach (var ch in g.transform.children) Register(ch.gameObject);
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
		{
			foreach (var f in Ser.Fields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), map, depth));
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case string _: return v;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case UnityEventBase e: return e.CloneWith(x => x is Object o && map.TryGetValue(o, out var m) ? m : x);
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
					return na;
			}
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || depth > 10 || typeof(Delegate).IsAssignableFrom(t)) return v;
			if (Ser.IsList(t))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) nl.Add(Copy(x, map, depth + 1));
				return nl;
			}
			if (Ser.IsUserClass(t) || Ser.IsEngine(t) && !t.IsValueType)
			{
				var n = Ser.New(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
