// Stand-in for part of the NGUI user-interface library: EventDelegate, a handler named by target and method (private ones too) with its argument values, or a plain callback.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// Serializable so that Instantiate copies it with its target pointing at the copy, as a prefab's would.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[System.Serializable]
	public class Parameter
	{
		public object value;

		public Parameter()
		{
		}

		public Parameter(object value)
		{
			this.value = value;
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;
	Parameter[] mParameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// one slot per parameter of the method
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod();
				int n = m != null ? m.GetParameters().Length : 0;
				mParameters = new Parameter[n];
				for (int i = 0; i < n; i++)
					mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	MethodInfo FindMethod()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
			return null;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName)
					return m;
		}
		return null;
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		MethodInfo m = FindMethod();
		if (m == null)
		{
			if (target != null)
				Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
			return false;
		}
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object v = i < parameters.Length && parameters[i] != null ? parameters[i].value : null;
			if (v == null && ps[i].ParameterType.IsValueType)
				v = System.Activator.CreateInstance(ps[i].ParameterType);
			args[i] = v;
		}
		try
		{
			m.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null)
			return false;
		if (mCallback != null || d.mCallback != null)
			return mCallback != null && mCallback.Equals(d.mCallback);
		return object.ReferenceEquals(target, d.target) && methodName == d.methodName;
	}

	public override int GetHashCode()
	{
		return mCallback != null ? mCallback.GetHashCode() : (methodName ?? "").GetHashCode();
	}

	static int IndexOfSame(List<EventDelegate> list, EventDelegate d)
	{
		for (int i = 0; i < list.Count; i++)
			if (object.ReferenceEquals(list[i], d))
				return i;
		return -1;
	}

	// Runs each delegate in the list as it stands now; one removed meanwhile is skipped, a oneShot one is removed after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null || IndexOfSame(list, d) < 0)
				continue;
			d.Execute();
			if (d.oneShot)
			{
				int i = IndexOfSame(list, d);
				if (i >= 0)
					list.RemoveAt(i);
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		return Add(list, new EventDelegate(callback), oneShot);
	}

	// An equal delegate already in the list is not added twice.
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
	{
		if (list == null || ev == null)
			return null;
		int i = list.IndexOf(ev);
		if (i >= 0)
			return list[i];
		ev.oneShot = oneShot;
		list.Add(ev);
		return ev;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		return list != null && list.Remove(ev);
	}
}
