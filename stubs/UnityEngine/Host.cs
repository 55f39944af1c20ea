// Stand-in for the Unity engine's host side (not Unity API): it builds scenes, runs the frame loop and holds prefabs, keys and clip
// lengths, as the Unity player does in a real build; tests and the example drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static partial class Host
	{
		public const float FrameTime = 0.02f;
		public static string PlayerPrefsFolder = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs");
		public static bool IsEditor;
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static List<string> OpenedUrls = new List<string>(), PlayedSounds = new List<string>();
		public static bool QuitCalled;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, KeyValuePair<float, (float time, string function)[]>> clips = new Dictionary<string, KeyValuePair<float, (float, string)[]>>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		internal static double now;
		internal static int frame, suspend, depth;
		internal static string loadedLevel = "", pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<ExceptionDispatchInfo> errors = new List<ExceptionDispatchInfo>();
		static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; public int frame; }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.comps) c.destroyed = true; }
			objects.Clear(); pendingDestroys.Clear(); routines.Clear(); invokes.Clear(); asyncLoads.Clear();
			scenes.Clear(); prefabs.Clear(); clips.Clear(); held.Clear(); downFrame.Clear();
			OpenedUrls.Clear(); PlayedSounds.Clear(); errors.Clear(); Triggers.pairs.Clear();
			QuitCalled = false; IsEditor = false; Platform = RuntimePlatform.WindowsPlayer;
			now = 0; frame = 0; Time.deltaTime = 0f; suspend = 0; depth = 0;
			loadedLevel = ""; pendingLevel = null;
			Social.Reset();
			QualitySettings.level = 0;
		}

		public static void Build(Action build)
		{
			Run(() =>
			{
				suspend++;
				try { build(); }
				finally { suspend--; }
				Wake(objects.ToList());
			});
		}

		// Runs a host call (a build, a tap, a message): level loads asked for inside it happen after it, script errors are thrown after it.
		internal static void Run(Action call)
		{
			depth++;
			try { call(); }
			finally { depth--; }
			Leave();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			MakeAsset(prefab);
			prefabs[path] = prefab;
		}

		public static void DefineClip(string name, float length, params (float time, string function)[] events)
		{
			clips[name] = new KeyValuePair<float, (float, string)[]>(length, events);
		}

		public static void PressKey(KeyCode k) { held.Add(k); downFrame[k] = frame + 1; }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); }

		public static void ApplicationPause(bool paused)
		{
			Run(() =>
			{
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.live) Message(mb, "OnApplicationPause", paused);
			});
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void StepSeconds(float seconds)
		{
			Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
		}

		public static bool StepUntil(Func<bool> done, float maxSeconds = 60f)
		{
			double end = now + maxSeconds;
			while (!done())
			{
				if (now >= end - 1e-6) return false;
				Frame();
			}
			return true;
		}

		static void Frame()
		{
			depth++;
			try
			{
				frame++;
				now += FrameTime;
				Time.deltaTime = FrameTime;
				List<MonoBehaviour> list = Behaviours();
				foreach (MonoBehaviour mb in list)
					if (mb.live && !mb.started) { mb.started = true; Message(mb, "Start", null); }
				// Each frame is exactly FrameTime long and runs FixedUpdate exactly once; in Unity
				// the number of fixed steps per frame varies with frame time.
				Each(list, "FixedUpdate");
				Triggers.Check();
				Each(list, "Update");
				foreach (Coroutine c in routines.ToArray())
					if (Ready(c)) Advance(c);
				foreach (Invocation i in invokes.ToArray())
				{
					if (i.frame >= frame || now < i.due - 1e-6 || !invokes.Contains(i)) continue;
					if (i.owner.destroyed) { invokes.Remove(i); continue; }
					if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
					var m = FindMethod(i.owner.GetType(), i.method, null);
					// A missing method becomes a script error thrown when the host call ends;
					// Unity only logs an error and goes on.
					if (m == null) Fail(new MissingMethodException(i.owner.GetType().Name, i.method));
					else Call(i.owner, m, null);
				}
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.activeInHierarchy)
						foreach (Component c in go.comps.ToArray())
						{
							if (c.destroyed || !(c is Behaviour) || !((Behaviour)c).enabled) continue;
							if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
							else if (c is Animator) ((Animator)c).Advance(Time.deltaTime);
						}
				Each(list, "LateUpdate");
				// OnGUI gets one call per frame here; Unity calls it at least twice a frame, once
				// per GUI event such as layout and repaint.
				Each(list, "OnGUI");
				foreach (var d in pendingDestroys.ToArray())
					if (now >= d.Value - 1e-6)
					{
						pendingDestroys.Remove(d);
						Object.DestroyImmediate(d.Key);
					}
				objects.RemoveAll(go => go.destroyed);
				foreach (AsyncOperation op in asyncLoads.ToArray())
					if (frame >= op.frame)
					{
						asyncLoads.Remove(op);
						op.isDone = true;
						pendingLevel = op.level;
					}
			}
			finally { depth--; }
			Leave();
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour mb in list)
				if (mb.live && mb.started) Message(mb, message, null);
		}

		// Every MonoBehaviour of the scene that has woken, in creation order.
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.comps)
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		// End of an outermost host call: a pending level load, then the first script error is thrown.
		static void Leave()
		{
			if (depth > 0) return;
			while (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				depth++;
				try { LoadNow(level); }
				finally { depth--; }
			}
			// Unity logs a script exception and keeps running; here the first error collected
			// during the call is rethrown to the test, and later ones are dropped.
			if (errors.Count > 0)
			{
				ExceptionDispatchInfo first = errors[0];
				errors.Clear();
				first.Throw();
			}
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
			Leave();
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyGameObject(go);
			objects.RemoveAll(go => go.destroyed);
			loadedLevel = name;
			Action build;
			// A name with no registered builder still clears the scene and becomes
			// loadedLevelName, leaving an empty scene; Unity refuses a level missing from the
			// build settings and keeps the current one.
			scenes.TryGetValue(name, out build);
			suspend++;
			try { if (build != null) build(); }
			finally { suspend--; }
			Wake(objects.ToList());
		}

		internal static void Add(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		static void MakeAsset(GameObject go)
		{
			go.inScene = false;
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) MakeAsset(c.gameObject);
		}

		internal static void Wake(List<GameObject> list)
		{
			foreach (GameObject go in list) Refresh(go, null, false);
		}

		internal static void Refresh(GameObject root) { Refresh(root, null, true); }
		internal static void Refresh(GameObject root, Behaviour only) { Refresh(root, only, false); }

		// Brings the behaviours of root (and below) in line with their active/enabled state: Awake, OnEnable, OnDisable.
		static void Refresh(GameObject root, Behaviour only, bool recurse)
		{
			if (suspend > 0 || root.destroyed) return;
			if (!root.inScene || !root.transform.root.gameObject.inScene)
			{
				if (root.transform.root.gameObject.isAsset) MakeAsset(root);
				return;
			}
			bool act = root.activeInHierarchy;
			foreach (Component c in root.comps.ToArray())
			{
				// a clip cut off by its object's deactivation is stopped and rewound
				if (!act && c is Animation) ((Animation)c).Stop();
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || (only != null && only != c)) continue;
				if (act && !mb.awoken) { mb.awoken = true; Message(mb, "Awake", null); }
				bool want = root.activeInHierarchy && mb.enabled && !mb.destroyed;
				if (want && !mb.live) { mb.live = true; Message(mb, "OnEnable", null); }
				else if (!want && mb.live) { mb.live = false; Message(mb, "OnDisable", null); }
				if (!root.activeInHierarchy) StopRoutines(r => r.owner == mb);
			}
			if (recurse)
				foreach (Transform t in root.transform.children.ToArray()) Refresh(t.gameObject, null, true);
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.comps.ToArray()) if (!(c is Transform)) DestroyComponent(c, false);
			foreach (Transform t in go.transform.children.ToArray()) DestroyGameObject(t.gameObject);
			go.destroyed = true;
			go.transform.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static void DestroyComponent(Component c, bool remove)
		{
			if (c.destroyed) return;
			if (c is Transform) { DestroyGameObject(c.gameObject); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.live) { mb.live = false; Message(mb, "OnDisable", null); }
				if (mb.awoken) Message(mb, "OnDestroy", null);
				StopRoutines(r => r.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
			if (remove) c.gameObject.comps.Remove(c);
		}

		// Finds a method by name on the type or its bases, private ones too: one parameter taking value first, else none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			var key = (type, name, value == null ? null : value.GetType());
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			MethodInfo none = null, one = null, any = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0) none = none ?? m;
					else if (p.Length == 1)
					{
						any = any ?? m;
						if (value != null && p[0].ParameterType.IsInstanceOfType(value)) one = one ?? m;
					}
				}
			found = value != null ? one ?? none : none ?? any;
			methods[key] = found;
			return found;
		}

		// Sends a lifecycle message (with one argument when arg is given) if the behaviour has that method.
		internal static void Message(MonoBehaviour mb, string name, object arg)
		{
			var m = FindMethod(mb.GetType(), name, arg);
			if (m == null || (arg == null && m.GetParameters().Length > 0)) return;
			IEnumerator routine = Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { arg }) as IEnumerator;
			if (routine != null) StartRoutine(mb, routine, name);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
		}

		// A script error: thrown at once when a test called in directly, else logged and thrown when the host call ends.
		internal static void Fail(Exception e)
		{
			ExceptionDispatchInfo info = ExceptionDispatchInfo.Capture(e);
			if (depth == 0) info.Throw();
			Console.Error.WriteLine(e);
			errors.Add(info);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("No coroutine on " + owner.name + ": its object is switched off");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in routines.ToArray())
				if (match(c)) { c.done = true; routines.Remove(c); }
		}

		static bool Ready(Coroutine c)
		{
			if (c.done || frame < c.waitFrame || now < c.waitTime - 1e-6) return false;
			if (c.waitFor is Coroutine) return false;
			if (c.waitFor is AsyncOperation) return ((AsyncOperation)c.waitFor).isDone;
			if (c.waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)c.waitFor).keepWaiting;
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				c.waitFor = null;
				c.waitTime = 0;
				c.waitFrame = frame + 1;
				bool more = false;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Fail(e); }
				if (c.done) return;
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				if (y is WaitForSeconds) c.waitTime = now + ((WaitForSeconds)y).seconds;
				else if (y is CustomYieldInstruction) c.waitFor = y;
				else if (y is IEnumerator) y = StartRoutine(c.owner, (IEnumerator)y, null);
				if (y is AsyncOperation) c.waitFor = y;
				if (y is Coroutine)
				{
					Coroutine child = (Coroutine)y;
					if (child.done) continue;
					child.waiter = c;
					c.waitFor = child;
				}
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			if (c.waiter != null && !c.waiter.done && c.waiter.waitFor == c) Advance(c.waiter);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = now + time, rate = rate, frame = frame });
		}
	}
}
