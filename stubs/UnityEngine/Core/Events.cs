// Part of the stand-in for the Unity engine: UnityEvent and UnityAction. Persistent listeners (as wired in a scene) are copied by Instantiate; runtime ones are not.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		class Persistent { public object target; public MethodInfo method; public object[] args; }
		[NonSerialized] List<Persistent> persistent = new List<Persistent>();
		[NonSerialized] protected List<Delegate> runtime = new List<Delegate>();

		// A listener that belongs to the scene: copied with the object, its target remapped to the copy.
		public void AddPersistentListener(Object target, string methodName, params object[] args)
		{
			var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
				?? throw new ArgumentException("No method " + methodName + " with " + args.Length + " arguments on " + target.GetType());
			persistent.Add(new Persistent { target = target, method = m, args = args });
		}

		protected void Call(object[] eventArgs, Action<Delegate> invoke)
		{
			foreach (var p in persistent.ToArray())
			{
				if (p.target is Object o && !o) continue;
				var a = p.args ?? (p.method.GetParameters().Length == eventArgs.Length ? eventArgs : new object[0]);
				p.method.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, a, null);
			}
			foreach (var d in runtime.ToArray()) invoke(d);
		}

		internal UnityEventBase CloneWith(Func<object, object> remap)
		{
			var c = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			c.persistent = persistent.Select(p => new Persistent { target = remap(p.target), method = p.method, args = p.args }).ToList();
			return c;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => runtime.Add(call);
		public void Invoke() => Call(new object[0], d => ((UnityAction)d)());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => runtime.Add(call);
		public void Invoke(T0 arg0) => Call(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
	}
}
