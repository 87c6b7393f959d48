// Stand-in for Unity's player loop (no such class in Unity): the scene, the life cycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke and deferred Destroy.
// The host and the tests drive it: Step/Run frames, Reset, LevelLoader, QuitRequested, ResourcesPath.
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
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
		internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		internal static string pendingLevel;
		static bool loading;

		public static Action<string> LevelLoader;
		public static bool QuitRequested;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal class InvokeCall { public MonoBehaviour owner; public string method; public float due, rate; }

		// Every object of the scene, roots and children, active or not (depth first).
		public static IEnumerable<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in roots.ToList()) list.AddRange(Subtree(r).Select(t => t.gameObject));
			return list;
		}
		internal static List<Transform> Subtree(GameObject go)
		{
			var list = new List<Transform>();
			void Walk(Transform t) { list.Add(t); foreach (var c in t.children) Walk(c); }
			Walk(go.transform);
			return list;
		}

		// One frame: time, input, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, Destroy, LoadLevel.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			GUI.BeginFrame();
			foreach (var b in behaviours.ToList())
				if (Runs(b) && !b.m_Started)
				{
					b.m_Started = true;
					var m = Messages.FindMethod(b.GetType(), "Start", 0);
					if (m != null && Call(b, m, null) is IEnumerator e) b.StartCoroutine(e);
				}
			CallAll("Update");
			RunInvokes();
			foreach (var c in coroutines.ToList())
				if (!c.done && Alive(c) && c.yieldFrame < Time.frameCount && !(c.waitFor is WaitForEndOfFrame)
					&& (!(c.waitFor is Coroutine k) || k.done) && (!(c.waitFor is WWW w) || w.isDone) && (!(c.waitFor is WaitForSeconds) || Time.time >= c.resumeAt))
					Advance(c);
			CallAll("LateUpdate");
			CallAll("OnGUI");
			foreach (var c in coroutines.Where(c => c.waitFor is WaitForEndOfFrame).ToList())
				if (!c.done && Alive(c)) Advance(c);
			foreach (var d in toDestroy.ToList())
				if (d.due <= Time.time)
				{
					toDestroy.Remove(d);
					if (d.obj is GameObject go) DestroyNow(go); else DestroyNow((Component)d.obj);
				}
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

		public static void Run(int frames, float dt) { for (int i = 0; i < frames; i++) Step(dt); }

		// Builds a scene as Unity loads one: every object, component and field is in place before the
		// first Awake/OnEnable runs.
		public static void LoadScene(Action build)
		{
			bool outer = !loading;
			loading = true;
			try { build(); }
			finally { if (outer) loading = false; }
			if (!outer) return;
			foreach (var r in roots.ToList()) if (r.activeInHierarchy) Activate(r);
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
			Resources.Reset();
			PlayerPrefs.Reset();
			Random.InitState(0);
		}

		static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.enabledFlag && b.go.activeInHierarchy; }
		static bool Alive(Coroutine c) { return !c.owner.m_Destroyed && c.owner.go.activeInHierarchy; }

		static void CallAll(string name)
		{
			foreach (var b in behaviours.ToList())
				if (b.m_Started && Runs(b))
				{
					var m = Messages.FindMethod(b.GetType(), name, 0);
					if (m != null) Call(b, m, null);
				}
		}

		// Calls a script method; an exception is logged (as Unity does) and the frame goes on.
		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}
		static void CallMessage(MonoBehaviour b, string name)
		{
			var m = Messages.FindMethod(b.GetType(), name, 0);
			if (m != null) Call(b, m, null);
		}
		internal static void LogException(Exception e)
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
		internal static void AddRoot(GameObject go) { if (go.inScene && !roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		internal static void AddToScene(GameObject go)
		{
			foreach (var t in Subtree(go))
			{
				t.gameObject.inScene = true;
				behaviours.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
			}
			if (go.transform.parent == null) AddRoot(go);
			if (go.activeInHierarchy && !loading) Activate(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			behaviours.Add(b);
			if (loading || !b.go.activeInHierarchy) return;
			b.m_Awoken = true;
			CallMessage(b, "Awake");
			if (b.enabledFlag && !b.m_Live && !b.m_Destroyed && b.go.activeInHierarchy) { b.m_Live = true; CallMessage(b, "OnEnable"); }
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || loading) return;
			if (now) Activate(go); else Deactivate(go);
		}

		// The behaviours of go and of its descendants that follow its activity (inactive children's branches skipped).
		static IEnumerable<MonoBehaviour> ActiveBehaviours(GameObject go)
		{
			var list = new List<MonoBehaviour>();
			void Walk(Transform t)
			{
				if (t != go.transform && !t.gameObject.activeSelfFlag) return;
				list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
				foreach (var c in t.children) Walk(c);
			}
			Walk(go.transform);
			return list;
		}

		static void Activate(GameObject go)
		{
			foreach (var b in ActiveBehaviours(go))
			{
				if (b.m_Destroyed || !b.go.activeInHierarchy) continue;
				if (!b.m_Awoken) { b.m_Awoken = true; CallMessage(b, "Awake"); }
				if (b.enabledFlag && !b.m_Live && !b.m_Destroyed && b.go.activeInHierarchy) { b.m_Live = true; CallMessage(b, "OnEnable"); }
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (var b in ActiveBehaviours(go))
			{
				StopCoroutines(c => c.owner == b);
				if (b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
			}
		}

		internal static void EnabledChanged(Behaviour beh)
		{
			if (loading || !(beh is MonoBehaviour b) || b.m_Destroyed || !b.go.activeInHierarchy) return;
			if (b.enabledFlag && !b.m_Live) { b.m_Live = true; CallMessage(b, "OnEnable"); }
			else if (!b.enabledFlag && b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
		}

		// ---- destruction ----
		internal static void DestroyLater(Object obj, float t)
		{
			if (!toDestroy.Any(d => ReferenceEquals(d.obj, obj))) toDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.m_Destroyed) return;
			var tree = Subtree(go);
			if (go.activeInHierarchy) Deactivate(go);
			foreach (var t in tree)
				foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (b.m_Awoken && !b.m_Destroyed) { b.m_Awoken = false; CallMessage(b, "OnDestroy"); }
			if (go.m_Destroyed) return;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			foreach (var t in tree)
			{
				t.gameObject.m_Destroyed = true;
				foreach (var c in t.gameObject.components) Forget(c);
			}
		}

		internal static void DestroyNow(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (c is MonoBehaviour b)
			{
				if (b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
				if (b.m_Awoken) { b.m_Awoken = false; CallMessage(b, "OnDestroy"); }
			}
			c.go.components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (!(c is MonoBehaviour b)) return;
			behaviours.Remove(b);
			StopCoroutines(x => x.owner == b);
			invokes.RemoveAll(i => i.owner == b);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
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
			if (c.waitFor is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
			else if (c.waitFor is Coroutine inner)
			{
				if (inner.done) c.waitFor = null;
				else inner.waiter = c;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			var w = c.waiter;
			c.waiter = null;
			if (w != null && !w.done && Alive(w)) Advance(w);
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines.Where(c => !c.done && which(c)).ToList()) c.done = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (i.due > Time.time || !invokes.Contains(i)) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				if (i.owner.m_Destroyed) { invokes.Remove(i); continue; }
				var m = Messages.FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}

		// A type by name among all loaded assemblies (script and stand-in components named in prefabs).
		internal static Type FindType(string name)
		{
			if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Program"))
				try { Assembly.Load("Program"); } catch (Exception) { }
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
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
