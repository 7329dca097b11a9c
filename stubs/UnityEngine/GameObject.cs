// Stands in for the Unity engine's GameObject: components, active state, component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_asset;
		internal int m_layer;

		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool _)
		{
			m_name = name;
			m_asset = EngineHost.PrefabMode;
			Scene.objects.Add(this);
			m_transform = new Transform();
			attach(m_transform);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_activeSelf;
		internal bool activeChain => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeChain);
		public bool activeInHierarchy => !m_asset && !m_destroyed && activeChain;
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get => m_layer; set => m_layer = value; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			m_activeSelf = value;
			Scene.syncTree(this);
		}

		internal void attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			Scene.register(c);
			if (c is MonoBehaviour mb) mb.sync();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Cloner.createInstance(t);
			attach(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t; return default; }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				for (Type t = c.GetType(); t != null && !c.m_destroyed; t = t.BaseType) if (t.Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var r = new List<T>(); collect(this, r, includeInactive, true); return r.Count > 0 ? r[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var r = new List<T>(); collect(this, r, includeInactive, false); return r.ToArray(); }

		// prefab assets count as active here, so lookups on them work like on scene objects
		static bool collect<T>(GameObject go, List<T> r, bool inactive, bool first)
		{
			if (!inactive && !go.activeChain) return false;
			foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) { r.Add(t); if (first) return true; }
			foreach (Transform ch in go.m_transform.m_children) if (collect(ch.m_gameObject, r, inactive, first) && first) return true;
			return false;
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (includeInactive || t.m_gameObject.activeChain)
				{
					T c = t.m_gameObject.GetComponent<T>();
					if (c != null) return c;
				}
			return default;
		}
	}
}
