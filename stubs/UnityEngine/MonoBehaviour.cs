// Stand-in for the Unity engine's MonoBehaviour and yield instructions: coroutines, Invoke timers and the lifecycle state the frame loop (Host) drives.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.FindMethod(GetType(), methodName, value);
			// A name with no matching method throws MissingMethodException here, while Unity only
			// logs an error that the coroutine couldn't be started.
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			IEnumerator routine = Host.Call(this, m, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return routine == null ? null : Host.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Host.StopRoutines(c => c.owner == this && c.method == methodName); }

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int waitFrame;
		internal double waitTime;
		internal object waitFor;
		internal Coroutine waiter;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
}
