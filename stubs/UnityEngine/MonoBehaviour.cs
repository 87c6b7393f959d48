// Stand-in for Unity's MonoBehaviour: life-cycle state, coroutines (StartCoroutine/StopCoroutine),
// InvokeRepeating/CancelInvoke, print; plus Unity's yield instructions, Coroutine and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_Live;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		// Unity stops by name only the coroutines started by name, and the project starts none that way.
		public void StopCoroutine(string methodName) { }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeCall { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		// what it waits for: null (a frame), a time, the end of the frame or another Coroutine
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal Coroutine waiter;
	}

	// SendMessage: every MonoBehaviour of an active object with a method of that name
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
					if (m.Name == name && m.GetParameters().Length == paramCount) return m;
			return null;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (var c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
					var m = (hasValue ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0);
					if (m == null) continue;
					any = true;
					if (Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator e) mb.StartCoroutine(e);
				}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
