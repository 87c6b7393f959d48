// Stand-in for Unity's MonoBehaviour: life-cycle state, coroutines (StartCoroutine/StopCoroutine),
// Invoke/InvokeRepeating/CancelInvoke, print; plus Unity's yield instructions and Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_Live;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Messages.FindMethod(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// what it waits for: null (a frame), a time, the end of the frame, a WWW or another Coroutine
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal Coroutine waiter;
	}

	// SendMessage/BroadcastMessage: every MonoBehaviour of an active object with a method of that name
	// (public or not, base classes included); an IEnumerator result is started as a coroutine.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type t, string name, int paramCount)
		{
			var key = (t, name, paramCount);
			if (!cache.TryGetValue(key, out var m)) cache[key] = m = Lookup(t, name, paramCount);
			return m;
		}

		static MethodInfo Lookup(Type t, string name, int paramCount)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (paramCount < 0 || m.GetParameters().Length == paramCount)) return m;
			return null;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var t in Engine.Subtree(go)) any |= Deliver(t.gameObject, name, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
				var m = (hasValue ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0) ?? FindMethod(c.GetType(), name, -1);
				if (m == null) continue;
				any = true;
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					if (!hasValue && !ps[0].IsOptional)
					{
						Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": calling function " + name + " with no parameters but the function requires 1.");
						continue;
					}
					args = new[] { hasValue ? value : ps[0].DefaultValue };
				}
				else if (ps.Length > 1)
				{
					Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": it takes " + ps.Length + " parameters.");
					continue;
				}
				var result = Engine.Call(mb, m, args);
				if (result is IEnumerator e) mb.StartCoroutine(e);
			}
			return any;
		}
	}
}
