// Part of the stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => id;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.id = ++lastId; c.destroyed = false; return c; }

		public static Object Instantiate(Object original) => Cloner.Clone(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) EngineHost.QueueDestroy(obj, t); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so an asset is destroyed like a scene object;
		/// Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!Dead(obj)) EngineHost.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Found(type, false).FirstOrDefault();
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => Found(typeof(T), includeInactive).Cast<T>().ToArray();
		static IEnumerable<Object> Found(Type type, bool inactive) =>
			EngineHost.gameObjects.Where(g => !g.destroyed && (inactive || g.activeInHierarchy) && !g.inAsset)
				.SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray());
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> comps = new List<Component>();
		[NonSerialized] internal bool self = true, asset;
		/// <summary>
		/// Every object gets a RectTransform here, while Unity gives ordinary objects a plain
		/// Transform and uses RectTransform only for UI.
		/// </summary>
		[NonSerialized] readonly RectTransform tr;
		/// <summary>
		/// Any tag string and any layer number are accepted here; Unity throws for a tag that is
		/// not defined in the project and rejects layers outside 0 to 31.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			tr = new RectTransform { gameObject = this };
			comps.Add(tr);
			if (register) { EngineHost.gameObjects.Add(this); EngineHost.roots.Add(tr); }
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);
		internal bool inAsset => asset || tr.parentT != null && tr.parentT.gameObject.inAsset;
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			EngineHost.ActiveChanged(this, was);
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			EngineHost.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => comps.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			void Walk(GameObject g) { r.AddRange(g.GetComponents<T>()); foreach (var ch in g.tr.children) if (includeInactive || ch.gameObject.self) Walk(ch.gameObject); }
			Walk(this);
			return r.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parentT) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public static GameObject Find(string name) => EngineHost.FindPath(name, true);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; if (this is MonoBehaviour mb) EngineHost.EnabledChanged(mb); }
		}
		public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCo(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? EngineHost.FindMethod(GetType(), methodName, 1 - (value == null ? 0 : 1));
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineHost.StartCo(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => EngineHost.StopCo(this, c => c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopCo(this, c => c.root == routine);
		public void StopCoroutine(Coroutine routine) => EngineHost.StopCo(this, c => c == routine);
		public void StopAllCoroutines() => EngineHost.StopCo(this, c => true);

		public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);

	}
}
