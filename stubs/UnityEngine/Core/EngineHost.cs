// Part of the stand-in for the Unity engine: the headless host (frame loop, lifecycle messages, coroutines, Invoke, Destroy, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Each frame advances time by exactly this 0.02 seconds, however long the frame really
		/// took, while Unity's frame time follows the real clock.
		/// </summary>
		internal const float Step = 0.02f;
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal class InvokeEntry { public MonoBehaviour mb; public string name; public double at; public int frame; }
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
		static readonly List<Task> requests = new List<Task>();
		internal static double time;
		internal static int frame;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		static int defer;
		static bool sceneRequest;
		static string dataPath;

		public static Action SceneBuilder { get; set; }
		public static string Version { get; set; } = "1.0";
		public static bool QuitRequested { get; set; }
		public static readonly List<AndroidCall> AndroidCalls = new List<AndroidCall>();
		public static string PersistentDataPath
		{
			get => dataPath ??= Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string s && s != "" ? s : Path.Combine(Path.GetTempPath(), "unity-persistent-data");
			set => dataPath = value;
		}
		public static GameObject Find(string path) => FindPath(path, false);
		// Makes go and all under it an asset, as a prefab is in Unity: Instantiate copies it, scene searches don't find it.
		public static void MakeAsset(GameObject go) => go.asset = true;

		internal static GameObject FindPath(string path, bool activeOnly)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var parts = path.TrimStart('/').Split('/', 2);
			var starts = activeOnly && !path.StartsWith("/") ? gameObjects : roots.Select(t => t.gameObject);
			foreach (var g in starts.Where(g => !g.destroyed && g.name == parts[0]).ToList())
			{
				var t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
				if (t != null && (!activeOnly || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}

		public static void TrackRequest(Task t) { lock (requests) requests.Add(t); }
		public static void PressKey(KeyCode key) => pendingKeys.Add(key);
		public static void SendFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
		public static void SendPause(bool pause) => Broadcast("OnApplicationPause", pause);
		static void Broadcast(string msg, bool v)
		{
			foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken && mb.isActiveAndEnabled) Send(mb, msg, v);
		}

		static int Frames(float seconds) => Math.Max(0, (int)Math.Ceiling(seconds / Step - 1e-4));
		public static void Run(float seconds) { for (int i = Frames(seconds); i > 0; i--) Frame(); }
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			for (int i = Frames(maxSeconds); ; i--)
			{
				if (cond()) return true;
				if (i <= 0) return false;
				Frame();
			}
		}

		public static void Frame()
		{
			keysDown.Clear(); keysDown.UnionWith(pendingKeys); pendingKeys.Clear();
			while (true)
			{
				Task[] ts;
				lock (requests) { ts = requests.ToArray(); requests.Clear(); }
				if (ts.Length == 0) break;
				// Blocks until every tracked request has finished, including requests started
				// while waiting, whereas Unity lets web requests run across frames without
				// stopping the loop.
				foreach (var t in ts) try { t.Wait(); } catch (Exception) { }
			}
			foreach (var mb in behaviours.ToArray())
				if (mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Send(mb, "Start") is IEnumerator e) StartCo(mb, e, null);
				}
			// Update is the only per-frame message this host sends; LateUpdate and FixedUpdate,
			// which Unity also calls, are never sent here.
			Each("Update");
			RunCoroutines(false);
			foreach (var i in invokes.ToArray())
			{
				if (frame <= i.frame || time < i.at - 1e-6 || !invokes.Remove(i) || i.mb.destroyed) continue;
				if (FindMethod(i.mb.GetType(), i.name, 0) == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
				else Send(i.mb, i.name);
			}
			RunCoroutines(true);
			var due = pendingDestroy.Where(p => time >= p.at - 1e-6).ToList();
			pendingDestroy.RemoveAll(due.Contains);
			foreach (var p in due) DestroyNow(p.obj);
			if (sceneRequest) LoadRequestedScene();
			keysDown.Clear();
			time += Step; frame++;
			behaviours.RemoveAll(b => b.destroyed);
			gameObjects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		static void Each(string msg)
		{
			foreach (var mb in behaviours.ToArray()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, msg);
		}

		public static void Reset()
		{
			foreach (var g in gameObjects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			gameObjects.Clear(); roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			lock (requests) requests.Clear();
			keysDown.Clear(); pendingKeys.Clear();
			time = 0; frame = 0; defer = 0;
			sceneRequest = false; SceneBuilder = null;
			QuitRequested = false; Version = "1.0"; AndroidCalls.Clear(); AssetBundle.UnloadAllAssetBundles(false);
			Random.InitState(1);
		}

		// Runs build with Awake/OnEnable held back until it returns, as a scene's objects are all loaded before Awake.
		public static void BuildScene(Action build)
		{
			defer++;
			try { build(); } finally { defer--; }
			if (defer == 0) foreach (var t in roots.ToArray()) if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		internal static void RequestScene() => sceneRequest = true;
		static void LoadRequestedScene()
		{
			sceneRequest = false;
			foreach (var t in roots.ToArray()) DestroyNow(t.gameObject);
			pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
			if (SceneBuilder != null) BuildScene(SceneBuilder);
		}

		// ---- lifecycle messages (found by reflection, private ones too, cached per type) ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
			return methods[(type, name, argc)] = m;
		}

		internal static object Send(MonoBehaviour mb, string msg, params object[] args)
		{
			var m = FindMethod(mb.GetType(), msg, args.Length) ?? (args.Length > 0 ? FindMethod(mb.GetType(), msg, 0) : null);
			if (m == null) return null;
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		static void Wake(MonoBehaviour mb)
		{
			if (defer > 0 || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Send(mb, "OnEnable"); }
		}

		// Disabled: OnEnable is sent again when it comes back (no script here has OnDisable).
		static void Sleep(MonoBehaviour mb) => mb.enabledCalled = false;

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (mb.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (defer > 0 || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb); else Sleep(mb);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now || defer > 0) return;
			if (now) Activate(g); else Deactivate(g);
		}

		internal static void Activate(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && g.activeInHierarchy) Wake(mb);
			foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) Activate(ch.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) { Sleep(mb); StopCo(mb, _ => true); }
			foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float t) => pendingDestroy.Add((o, time + t));

		/// <summary>
		/// No OnDestroy message is sent to the scripts being destroyed here, though Unity sends
		/// OnDestroy to scripts that had become active.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			switch (o)
			{
				case GameObject g:
					if (g.activeInHierarchy) Deactivate(g);
					Kill(g);
					var t = g.transform;
					(t.parentT != null ? t.parentT.children : roots).Remove(t);
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not allowed.");
					break;
				case Component c:
					if (c is MonoBehaviour mb) Sleep(mb);
					KillComponent(c);
					c.gameObject.comps.Remove(c);
					break;
				default:
					o.destroyed = true;
					break;
			}
		}

		static void Kill(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) KillComponent(c);
			foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			g.destroyed = true;
		}

		static void KillComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCo(mb, _ => true);
				invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
			}
			c.destroyed = true;
		}

		// ---- coroutines and Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float delay) =>
			invokes.Add(new InvokeEntry { mb = mb, name = name, at = time + delay, frame = frame });

		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, method = method, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCo(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb) && !c.done && which(c)) c.done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count > 0) continue;
					co.done = true;
					foreach (var c in coroutines.ToArray()) if (!c.done && c.wait == co && frame > c.waitFrame) Advance(c);
					return;
				}
				var y = top.Current;
				if (y is IEnumerator sub && !(y is CustomYieldInstruction)) { co.stack.Push(sub); continue; }
				co.wait = y;
				co.waitFrame = frame;
				co.waitUntil = y is WaitForSeconds w ? time + w.seconds : 0;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForEndOfFrame || frame <= co.waitFrame) return false;
			switch (co.wait)
			{
				case WaitForSeconds _: return time >= co.waitUntil - 1e-6;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				bool go;
				try { go = endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co); }
				catch (Exception e) { Debug.LogException(e); co.done = true; continue; }
				if (go) Advance(co);
			}
		}
	}
}
