// Stand-in for Unity's player loop (no such class in Unity): the scene, the life cycle (Awake, OnEnable,
// Start, Update, OnGUI, OnDisable), coroutines, InvokeRepeating and end-of-frame Destroy.
// The host and the tests drive it: Run and Step frames, LoadScene, UnloadScene, Reset, LevelLoader, QuitRequested, ResourcesPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		internal static string pendingLevel;
		static bool loading;

		public static Action<string> LevelLoader;
		public static bool QuitRequested;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal class InvokeCall { public MonoBehaviour owner; public string method; public float due, rate; }

		// Every object of the scene, roots and children, active or not (depth first).
		public static IEnumerable<GameObject> AllObjects() { return roots.SelectMany(r => Subtree(r)).Select(t => t.gameObject).ToList(); }
		internal static List<Transform> Subtree(GameObject go)
		{
			var list = new List<Transform>();
			void Walk(Transform t) { list.Add(t); foreach (var c in t.children) Walk(c); }
			Walk(go.transform);
			return list;
		}
		static List<MonoBehaviour> Behaviours(GameObject go) { return Subtree(go).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList(); }

		// The host's and the tests' entry: frames of dt seconds, until the app quits.
		public static void Run(int frames, float dt)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Step(dt);
		}

		// One frame: time, input, Start, Update, Invoke, coroutines, OnGUI, end of frame, Destroy, LoadLevel.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			GUI.BeginFrame();
			foreach (var b in behaviours.ToList())
				if (b.m_Live && !b.m_Started)
				{
					b.m_Started = true;
					if (CallMessage(b, "Start") is IEnumerator e) b.StartCoroutine(e);
				}
			CallAll("Update");
			RunInvokes();
			foreach (var c in coroutines.ToList())
				if (!c.done && c.yieldFrame < Time.frameCount && Time.time >= c.resumeAt && !(c.waitFor is WaitForEndOfFrame) && (!(c.waitFor is Coroutine k) || k.done))
					Advance(c);
			CallAll("OnGUI");
			foreach (var c in coroutines.Where(c => c.waitFor is WaitForEndOfFrame).ToList())
				if (!c.done) Advance(c);
			var dead = toDestroy.ToList();
			toDestroy.Clear();
			foreach (var o in dead) Object.DestroyImmediate(o);
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
			GUI.EndFrame();
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LevelLoader?.Invoke(level);
			}
		}

		// Builds a scene as Unity loads one: every object, component and field is in place before the
		// first Awake/OnEnable runs.
		public static void LoadScene(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (var r in roots.ToList()) Activate(r);
		}

		// Destroys every object of the scene now (as a level change does), stopping coroutines and Invokes.
		public static void UnloadScene()
		{
			foreach (var r in roots.ToList()) DestroyNow(r);
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			pendingLevel = null;
		}

		// Back to a fresh start: no objects, time 0, no input, default screen (persistentDataPath and hooks kept).
		public static void Reset()
		{
			UnloadScene();
			behaviours.Clear();
			roots.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
			Random.InitState(0);
		}

		static void CallAll(string name)
		{
			foreach (var b in behaviours.ToList())
				if (b.m_Started && b.m_Live) CallMessage(b, name);
		}

		// Calls a script method; an exception is logged (as Unity does) and the frame goes on.
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}
		static object CallMessage(MonoBehaviour b, string name)
		{
			var m = Messages.FindMethod(b.GetType(), name, 0);
			return m == null ? null : Call(b, m, null);
		}
		static void LogException(Exception e)
		{
			var frame = new System.Diagnostics.StackTrace(e, false).GetFrames()?.FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Assembly.GetName().Name == "Program");
			string at = "";
			if (frame != null)
			{
				Type t = frame.GetMethod().DeclaringType;
				string method = frame.GetMethod().Name;
				if (t.Name.StartsWith("<") && t.DeclaringType != null) { method = t.Name.Substring(1, t.Name.IndexOf('>') - 1); t = t.DeclaringType; } // a coroutine's state machine
				at = " (at " + t.Name + "." + method + ")";
			}
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}

		// ---- scene membership and activation ----
		internal static void AddToScene(GameObject go)
		{
			foreach (var t in Subtree(go)) t.gameObject.inScene = true;
			behaviours.AddRange(Behaviours(go));
			roots.Add(go);
			if (!loading) Activate(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			behaviours.Add(b);
			if (!loading) Wake(b);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || loading) return;
			if (now) Activate(go); else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour beh)
		{
			if (loading || !(beh is MonoBehaviour b)) return;
			if (b.enabledFlag) Wake(b); else Sleep(b);
		}

		static void Activate(GameObject go) { foreach (var b in Behaviours(go)) Wake(b); }

		static void Deactivate(GameObject go)
		{
			foreach (var b in Behaviours(go))
			{
				StopCoroutines(b);
				Sleep(b);
			}
		}

		// Awake once, then OnEnable, for a behaviour on an active object.
		static void Wake(MonoBehaviour b)
		{
			if (b.m_Destroyed || !b.go.activeInHierarchy) return;
			if (!b.m_Awoken) { b.m_Awoken = true; CallMessage(b, "Awake"); }
			if (b.enabledFlag && !b.m_Live && b.go.activeInHierarchy) { b.m_Live = true; CallMessage(b, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour b)
		{
			if (b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
		}

		// ---- destruction ----
		internal static void DestroyNow(GameObject go)
		{
			if (go.activeInHierarchy) Deactivate(go);
			go.transform.parent?.children.Remove(go.transform);
			roots.Remove(go);
			foreach (var t in Subtree(go))
			{
				t.gameObject.m_Destroyed = true;
				foreach (var c in t.gameObject.components) Forget(c);
			}
		}

		internal static void DestroyNow(Component c)
		{
			if (c is MonoBehaviour b) Sleep(b);
			c.go.components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (!(c is MonoBehaviour b)) return;
			behaviours.Remove(b);
			StopCoroutines(b);
			invokes.RemoveAll(i => i.owner == b);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs a coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			c.waitFor = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			c.resumeAt = c.waitFor is WaitForSeconds ws ? Time.time + ws.seconds : 0f;
			if (c.waitFor is Coroutine inner) inner.waiter = c;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			var w = c.waiter;
			c.waiter = null;
			if (w != null && !w.done) Advance(w);
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in coroutines) if (c.owner == owner) c.done = true;
		}

		// ---- InvokeRepeating ----
		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				var m = Messages.FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// A component type by name among all loaded assemblies (script and stand-in components named in prefabs).
		internal static Type FindType(string name)
		{
			if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Program"))
				try { Assembly.Load("Program"); } catch (Exception) { }
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name);
				if (t != null) return t;
			}
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			return null;
		}
	}
}
