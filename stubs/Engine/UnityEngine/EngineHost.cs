// Stand-in for the Unity player loop (Unity engine), plus UnityEngine.Application, Resources, Time and Debug.
// EngineHost is not a Unity type: it is how the Player program and the tests drive the stand-in engine frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;
		public static bool Quiet;
		public static bool QuitRequested;
		public static string RequestedLevel;
		public static List<Exception> Errors = new List<Exception>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase); // paths ignore case, as in Unity
		internal static List<AsyncOperation> levelOps = new List<AsyncOperation>();
		internal static bool levelPending;
		internal static double time;
		internal static int frameCount;

		internal class Invocation { internal MonoBehaviour owner; internal string name; internal double at; internal float rate; }

		// One frame: Start, Update, coroutines, Invokes, then the destroys and scene change due.
		public static void Step()
		{
			frameCount++;
			time += FrameTime * Time.timeScale;
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
				if (Live(mb) && !mb.started)
				{
					mb.started = true;
					IEnumerator e = Message(mb, "Start") as IEnumerator;
					if (e != null) mb.StartCoroutine(e);
				}
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Message(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.frame != frameCount && Ready(c)) Run(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > time + 1e-6 || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i);
				else i.at += Math.Max(i.rate, FrameTime);
				MethodInfo m = FindMethod(i.owner.GetType(), i.name, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, m, null);
			}
			foreach (KeyValuePair<Object, double> p in pendingDestroys.ToArray())
				if (p.Value <= time + 1e-6) { pendingDestroys.Remove(p); DestroyNow(p.Key); }
			if (levelPending)
			{
				levelPending = false;
				foreach (GameObject g in objects.ToArray())
					if (g.transform._parent == null && !g.keepOnLoad) DestroyNow(g);
				foreach (AsyncOperation op in levelOps) op.done = true;
				levelOps.Clear();
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 20000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Step();
				if (WWW.pending > 0) Thread.Sleep(1);
			}
			return done();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform._parent == null) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			resources.Clear();
			levelOps.Clear();
			levelPending = false;
			RequestedLevel = null;
			QuitRequested = false;
			Errors.Clear();
			time = 0;
			frameCount = 0;
			Time.timeScale = 1f;
			Input.clickFrame = Input.upFrame = -1;
			Input.mousePosition = Vector3.zero;
			Input.touches = new Touch[0];
			Physics.touched = null;
		}

		// A prefab or asset that Resources.Load(path) answers; a GameObject given here leaves the scene (no messages, not found).
		public static void AddResource(string path, Object asset)
		{
			resources[path] = asset;
			GameObject g = asset as GameObject;
			if (g == null) return;
			foreach (Transform t in g.GetComponentsInChildren<Transform>(true, true)) { t.go.inScene = false; objects.Remove(t.go); }
			Refresh(g);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.on && mb.awoken && mb.go.inScene && mb.go.activeInHierarchy; }

		// Brings Awake/OnEnable/OnDisable of a GameObject and its children up to date with their active state.
		internal static void Refresh(GameObject g)
		{
			if (g == null || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				bool live = g.inScene && g.activeInHierarchy;
				if (live && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
				live = g.inScene && g.activeInHierarchy && !g.destroyed;
				bool on = live && mb.on && !mb.destroyed;
				if (on && !mb.enableSent) { mb.enableSent = true; Message(mb, "OnEnable"); }
				else if (!on && mb.enableSent)
				{
					mb.enableSent = false;
					Message(mb, "OnDisable");
					if (!live) mb.StopAllCoroutines();
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.go);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go);
				foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				g.transform.destroyed = true;
				if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
				g.destroyed = true;
				return;
			}
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null)
			{
				if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
				if (mb.awoken) Message(mb, "OnDestroy");
			}
			Component comp = o as Component;
			if (comp != null && comp.go != null) comp.go.components.Remove(comp);
			o.destroyed = true;
		}

		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// A method by name on the type or its bases (private ones too): the one-argument form when an argument is given.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, withArg), out found)) return found;
			MethodInfo other = null;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if ((m.GetParameters().Length == 1) == withArg) { found = m; break; }
					if (other == null) other = m;
				}
			found = found ?? other;
			methods[(type, name, withArg)] = found;
			return found;
		}

		internal static object Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			return m == null || m.GetParameters().Length != 0 ? null : Call(mb, m, null);
		}

		// Calls a script method as Unity does: an exception is logged and recorded in Errors, and the caller goes on.
		internal static object Call(object target, MethodInfo m, object arg)
		{
			try
			{
				if (m.GetParameters().Length == 0) return m.Invoke(target, null);
				ParameterInfo p = m.GetParameters()[0];
				if (arg == null && p.ParameterType.IsValueType) arg = Activator.CreateInstance(p.ParameterType);
				return m.Invoke(target, new object[] { arg });
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		internal static void Send(GameObject g, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy)
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					MethodInfo m = mb == null ? null : FindMethod(mb.GetType(), name, hasArg);
					if (m == null) continue;
					received = true;
					IEnumerator e = Call(mb, m, value) as IEnumerator;
					if (e != null) mb.StartCoroutine(e); // as Unity does, a message to a coroutine method starts it
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool Ready(Coroutine c)
		{
			if (c.owner.destroyed) { c.done = true; return false; }
			object w = c.wait;
			if (w is WaitForSeconds) return time + 1e-6 >= c.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		// Steps a coroutine up to its next yield; a nested IEnumerator is run in place; a throwing coroutine ends.
		internal static void Run(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { c.done = true; Report(e); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				c.frame = frameCount;
				if (y is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}

	public static class Application
	{
		/// <summary>
		/// The platform is a settable field that starts as Android wherever the code runs, while
		/// Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Nothing reads this field here, because the step length comes from EngineHost.FrameTime
		/// alone; Unity uses it to pace frames.
		/// </summary>
		public static int targetFrameRate = -1;
		public static bool isLoadingLevel { get { return EngineHost.levelPending; } }

		public static void LoadLevel(string name)
		{
			// LoadLevel only records the name and raises the flag. At the end of the next Step,
			// root objects not kept on load are destroyed and no scene content is created, whereas
			// Unity loads the named scene.
			EngineHost.RequestedLevel = name;
			EngineHost.levelPending = true;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			AsyncOperation op = new AsyncOperation();
			EngineHost.levelOps.Add(op);
			return op;
		}

		/// <summary>
		/// Quit only sets a flag for the host program to read, while Unity ends the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// Only assets registered through EngineHost.AddResource are found, by a path that
			// ignores case, while Unity loads assets from Resources folders.
			Object o;
			return EngineHost.resources.TryGetValue(path, out o) ? o : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// The operation comes back already done and nothing is unloaded, while Unity unloads
		/// unused assets over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.done = true; return op; }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get { return (float)EngineHost.time; } }
		/// <summary>
		/// This is a fixed step scaled by timeScale, for example 1/30 × 0.5 ≈ 0.0167 s, whereas
		/// Unity measures each frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static int frameCount { get { return EngineHost.frameCount; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Only Log honours EngineHost.Quiet, and all three write to standard output rather than to
		/// Unity's console and log.
		/// </summary>
		public static void Log(object message) { if (!EngineHost.Quiet) Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message == null ? "Null" : message.ToString())); }
	}
}
