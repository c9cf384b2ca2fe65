// Part of the stand-in for the Unity engine: asset bundles in the stand-in's JSON form (assets, their component type names, children); as in the engine, a bundle of the same name can't be loaded twice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		internal class AssetDef { public string name; public List<string> components = new(); public List<AssetDef> children = new(); }
		internal class BundleDef { public string name; public List<AssetDef> assets = new(); }

		static readonly List<AssetBundle> loaded = new();
		BundleDef def;
		readonly List<GameObject> made = new();

		internal static BundleDef Parse(byte[] data)
		{
			try
			{
				var d = JsonSerializer.Deserialize<BundleDef>(data, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
				return d?.name == null || d.assets == null ? null : d;
			}
			catch (Exception) { return null; }
		}

		internal static AssetBundle Load(BundleDef d)
		{
			if (loaded.Any(b => b.name == d.name)) { Debug.LogError("The AssetBundle '" + d.name + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
			var b = new AssetBundle { def = d, name = d.name };
			loaded.Add(b);
			return b;
		}

		public string[] GetAllAssetNames() => def.assets.Select(a => a.name).ToArray();

		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

		public Object LoadAsset(string name, Type type)
		{
			var a = def.assets.FirstOrDefault(x => string.Equals(x.name, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(System.IO.Path.GetFileNameWithoutExtension(x.name), name, StringComparison.OrdinalIgnoreCase));
			// Only GameObject assets load here, so any other requested type gives null; Unity can
			// also load textures, audio and other asset types from a bundle.
			if (a == null || !type.IsAssignableFrom(typeof(GameObject))) return null;
			// Each call builds a new, inactive GameObject tree among the scene objects, while
			// Unity returns the bundle's one prefab asset, which is not in the scene.
			var go = new GameObject(a.name);
			go.SetActive(false);
			Build(go, a);
			made.Add(go);
			return go;
		}

		static void Build(GameObject go, AssetDef a)
		{
			foreach (var n in a.components ?? new())
			{
				var t = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(n)).FirstOrDefault(x => x != null);
				if (t == null || !typeof(Component).IsAssignableFrom(t)) Debug.LogWarning("AssetBundle: unknown component type " + n);
				else go.AddComponent(t);
			}
			foreach (var c in a.children ?? new())
			{
				var child = new GameObject(c.name);
				child.transform.SetParent(go.transform, false);
				Build(child, c);
			}
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			loaded.Remove(this);
			if (unloadAllLoadedObjects)
				foreach (var go in made) if (go != null) DestroyImmediate(go, true);
			made.Clear();
		}

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects);
		}
	}
}
