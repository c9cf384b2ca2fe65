// Part of the stand-in for the Unity engine: what loading a scene file gives the scripts of a scene built in code.
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneFile
	{
		// Every script under root gets what a scene file would give its unset fields: "" for strings, empty lists and arrays,
		// new [Serializable] objects, and a placeholder child object holding the engine component an unset reference asks for.
		public static void Fill(GameObject root)
		{
			foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
				if (!Ser.IsEngine(c.GetType()))
					foreach (FieldInfo f in Ser.Fields(c.GetType()))
					{
						object v = f.GetValue(c);
						Type t = f.FieldType;
						if (v != null && !(v is Object o && !o)) continue;
						if (t == typeof(string)) v = "";
						else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
						else if (Ser.IsList(t) || Ser.IsUserClass(t)) v = Ser.New(t);
						else if (t == typeof(GameObject)) v = Placeholder(c, f.Name);
						else if (typeof(Component).IsAssignableFrom(t) && Ser.IsEngine(t) && !t.IsAbstract)
							v = typeof(Transform).IsAssignableFrom(t) ? Placeholder(c, f.Name).transform : Placeholder(c, f.Name).AddComponent(t);
						else continue;
						// Unity leaves an unset object reference null; here it gets a real
						// placeholder child.
						f.SetValue(c, v);
					}
		}

		static GameObject Placeholder(Component owner, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}
