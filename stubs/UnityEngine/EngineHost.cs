// Stands in for the Unity player loop: the host's entry to run frames, feed the device and reset the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Device
	{
		public HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public Vector3 mousePosition;
		public bool[] mouseButtons = new bool[3];
		public List<Touch> touches = new List<Touch>();
		public bool jump, cancel;
		public float horizontal;
		public bool multiTouchEnabled = true;

		internal void clear()
		{
			keys.Clear(); mousePosition = Vector3.zero; mouseButtons = new bool[3]; touches.Clear();
			jump = cancel = false; horizontal = 0; multiTouchEnabled = true;
		}

		internal Device snapshot() => new Device
		{
			keys = new HashSet<KeyCode>(keys), mousePosition = mousePosition, mouseButtons = (bool[])mouseButtons.Clone(),
			touches = new List<Touch>(touches), jump = jump, cancel = cancel, horizontal = horizontal, multiTouchEnabled = multiTouchEnabled
		};
	}

	public static class EngineHost
	{
		public static Device Device { get; } = new Device();
		public static bool PrefabMode { get; set; }
		public static bool QuitRequested { get; internal set; }
		public static bool UrlOpened { get; set; }

		public static void Reset()
		{
			PrefabMode = false;
			foreach (GameObject g in Scene.objects.ToArray())
				if (!g.m_destroyed && g.m_transform.m_parent == null) Scene.destroyNow(g);
			Scene.clear();
			Time.reset();
			Device.clear();
			Input.reset();
			Resources.reset();
			PlayerPrefs.reset();
			// Random is seeded with 0 on every reset, so runs repeat; Unity seeds it differently
			// at each start.
			Random.InitState(0);
			Screen.width = 720; Screen.height = 1280;
			Social.reset();
			RenderSettings.reset();
			Application.reset();
			QuitRequested = false;
			UrlOpened = false;
		}

		public static void SetPrefsFile(string path) => PlayerPrefs.setFile(path);
		public static void SetScreen(int w, int h) { Screen.width = w; Screen.height = h; }

		public static void RunFrame(float dt) => Scene.runFrame(dt);
		public static void SetFocus(bool focus) => Scene.broadcast("OnApplicationFocus", focus);
		public static void SetPause(bool pause) => Scene.broadcast("OnApplicationPause", pause);
		public static void Quit()
		{
			Scene.broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}
	}

	// the running scene: live objects, behaviours, timers and the frame loop
	static class Scene
	{
		internal class PendingInvoke { public MonoBehaviour owner; public string name; public MethodInfo method; public float at, rate; public int frame; public bool cancelled; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> physics = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();

		internal static void clear()
		{
			objects.Clear(); behaviours.Clear(); physics.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
			Physics2DState.clear();
		}

		internal static void register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			else if (c is Collider || c is Collider2D) physics.Add(c);
		}

		internal static void syncTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb) mb.sync();
			foreach (Transform ch in go.m_transform.m_children.ToArray()) syncTree(ch.m_gameObject);
		}

		internal static void broadcast(string msg, object arg, bool hasArg = true)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) Messages.send(b, msg, arg, hasArg);
		}

		internal static void runFrame(float dt)
		{
			Time.advance(dt);
			Input.newFrame(EngineHost.Device);
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.m_started && b.m_enabledCalled && !b.m_destroyed) { b.m_started = true; Messages.send(b, "Start"); }
			}
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.m_started && b.m_enabledCalled && !b.m_destroyed) Messages.send(b, "Update");
			}
			runInvokes();
			runCoroutines();
			n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.m_started && b.m_enabledCalled && !b.m_destroyed) Messages.send(b, "LateUpdate");
			}
			// Physics steps once per frame here, after LateUpdate, and no FixedUpdate message is
			// sent; Unity steps physics in its fixed-timestep loop before Update.
			Physics2DState.step();
			runDestroys();
			objects.RemoveAll(g => g.m_destroyed);
			behaviours.RemoveAll(b => b.m_destroyed);
			physics.RemoveAll(c => c.m_destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.cancelled);
		}

		static void runInvokes()
		{
			int n = invokes.Count;
			for (int k = 0; k < n; k++)
			{
				PendingInvoke i = invokes[k];
				if (i.cancelled) continue;
				if (Object.isNull(i.owner)) { i.cancelled = true; continue; }
				if (Time.frameCount <= i.frame || Time.time < i.at) continue;
				if (i.rate < 0) i.cancelled = true;
				else { i.at += i.rate; i.frame = Time.frameCount; }
				Messages.call(i.owner, i.method, null);
			}
		}

		static void runCoroutines()
		{
			int n = coroutines.Count;
			for (int k = 0; k < n; k++)
			{
				Coroutine c = coroutines[k];
				if (Object.isNull(c.owner)) { c.done = true; continue; }
				if (c.ready()) c.step();
			}
		}

		static void runDestroys()
		{
			var due = new List<Object>();
			foreach (var p in pendingDestroys) if (p.at <= Time.time + 1e-6f) due.Add(p.obj);
			pendingDestroys.RemoveAll(p => p.at <= Time.time + 1e-6f || Object.isNull(p.obj));
			foreach (Object o in due) destroyNow(o);
		}

		internal static void destroyNow(Object obj)
		{
			if (Object.isNull(obj)) return;
			if (obj is GameObject go)
			{
				if (go.m_activeSelf && go.activeInHierarchy) { go.m_activeSelf = false; syncTree(go); go.m_activeSelf = true; }
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
				killTree(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform destroys its whole GameObject here; Unity refuses to
				// destroy a Transform and logs an error instead.
				if (c is Transform) { destroyNow(c.m_gameObject); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Messages.send(mb, "OnDisable"); }
					if (mb.m_awoken) Messages.send(mb, "OnDestroy");
					mb.StopAllCoroutines();
				}
				c.m_destroyed = true;
				c.m_gameObject?.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void killTree(GameObject go)
		{
			foreach (Transform ch in go.m_transform.m_children.ToArray()) killTree(ch.m_gameObject);
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) { Messages.send(mb, "OnDestroy"); mb.StopAllCoroutines(); }
			foreach (Component c in go.m_components) c.m_destroyed = true;
			go.m_destroyed = true;
		}
	}
}
