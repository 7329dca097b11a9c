// Stands in for the Unity engine's Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject?.m_transform;
		public override string name { get => m_gameObject?.m_name; set { if (m_gameObject != null) m_gameObject.m_name = value; } }

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public Component GetComponent(string t) => m_gameObject.GetComponent(t);
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>(false);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) mb.sync(); }
		}
		public bool isActiveAndEnabled => m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float waitUntil;
		internal int waitFrame;
		internal Coroutine waitFor;

		internal bool ready()
		{
			if (done) return false;
			if (waitFor != null) return waitFor.done;
			return Time.frameCount > waitFrame && Time.time >= waitUntil;
		}

		// run until the next yield that waits
		internal void step()
		{
			waitFor = null; waitUntil = 0;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; stack.Clear(); }
				if (done) return;
				if (!moved)
				{
					if (stack.Count > 0) stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object y = top.Current;
				waitFrame = Time.frameCount;
				if (y is IEnumerator e2) { stack.Push(e2); continue; }
				if (y is Coroutine c) { if (c.done) continue; waitFor = c; return; }
				if (y is WaitForSeconds w) { waitUntil = Time.time + w.m_Seconds; return; }
				// Any other yielded value just waits one frame here, while Unity gives some yield
				// types, such as WaitForEndOfFrame, their own timing.
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enabledCalled;

		internal void sync()
		{
			if (m_destroyed || m_gameObject == null) return;
			if (!m_awoken && m_gameObject.activeInHierarchy)
			{
				m_awoken = true;
				Messages.send(this, "Awake");
				if (m_destroyed) return;
			}
			bool en = m_awoken && m_Enabled && m_gameObject.activeInHierarchy;
			if (en && !m_enabledCalled) { m_enabledCalled = true; Messages.send(this, "OnEnable"); }
			else if (!en && m_enabledCalled) { m_enabledCalled = false; Messages.send(this, "OnDisable"); }
			if (!m_gameObject.activeInHierarchy) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Scene.coroutines.Add(c);
			c.step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine.owner == (object)this) routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Scene.coroutines) if (c.owner == (object)this) c.done = true; }

		public void Invoke(string methodName, float time) => addInvoke(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => addInvoke(methodName, time, repeatRate);
		void addInvoke(string name, float time, float rate)
		{
			MethodInfo m = Messages.find(GetType(), name, false);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + name + " couldn't be called."); return; }
			Scene.invokes.Add(new Scene.PendingInvoke { owner = this, name = name, method = m, at = Time.time + time, rate = rate, frame = Time.frameCount });
		}
		public void CancelInvoke() { foreach (var i in Scene.invokes) if (i.owner == (object)this) i.cancelled = true; }
		public void CancelInvoke(string methodName) { foreach (var i in Scene.invokes) if (i.owner == (object)this && i.name == methodName) i.cancelled = true; }
	}

	// finds message methods by name (non-public and inherited, the most derived first) and calls them
	static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly HashSet<MethodInfo> withArg = new HashSet<MethodInfo>();

		internal static MethodInfo find(Type type, string name, bool allowArg)
		{
			if (cache.TryGetValue((type, name, allowArg), out var r)) return r;
			for (Type t = type; r == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 || (allowArg && n == 1)) { if (r == null || n == 1) r = m; }
				}
			if (r != null && r.GetParameters().Length == 1) withArg.Add(r);
			return cache[(type, name, allowArg)] = r;
		}

		internal static void send(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = find(b.GetType(), name, hasArg);
			if (m == null) return;
			object result = call(b, m, hasArg && withArg.Contains(m) ? new[] { arg } : null);
			if (name == "Start" && result is IEnumerator e) b.StartCoroutine(e);
		}

		internal static object call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}
	}
}
