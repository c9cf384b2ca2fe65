// Part of the stand-in for the Unity engine: coroutine yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitUntil;
		internal bool done;
		internal Coroutine() { }
	}

	// Subclasses (web requests) override isDone/progress.
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// This base class always reports isDone as true unless a subclass overrides it, whereas
		/// Unity's AsyncOperation reports the state of the real operation.
		/// </summary>
		public virtual bool isDone => true;
		public virtual float progress => isDone ? 1f : 0f;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
}
