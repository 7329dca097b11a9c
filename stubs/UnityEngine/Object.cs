// Stands in for the Unity engine's Object base: fake null, Destroy and Instantiate (deep clone with remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	public class Object
	{
		internal string m_name;
		internal bool m_destroyed;

		public virtual string name { get => m_name; set => m_name = value; }

		/// <summary>
		/// Comes from the runtime identity hash, which need not be unique across live objects,
		/// whereas Unity gives each object a distinct ID.
		/// </summary>
		public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);

		internal static bool isNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = isNull(a), bn = isNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !isNull(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && m_destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => isNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (isNull(obj)) return;
			Scene.pendingDestroys.Add((obj, Time.time + t));
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static Object Instantiate(Object original) => Cloner.clone(original, false, default, default, null, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.clone(original, true, position, rotation, null, false);
		public static Object Instantiate(Object original, Transform parent) => Cloner.clone(original, false, default, default, parent, true);

		// a copy of a plain asset (Material, ScriptableObject, ...)
		internal virtual Object cloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.m_name = m_name + "(Clone)";
			return o;
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the object; Unity's CreateInstance also runs its Awake and OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	// Instantiate: deep clone of a GameObject hierarchy; serialized fields copied, references inside remapped
	static class Cloner
	{
		static readonly object SKIP = new object();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object clone(Object original, bool place, Vector3 pos, Quaternion rot, Transform parent, bool hasParent)
		{
			if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (srcGo == null) return original.cloneAsset();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = cloneTree(srcGo, map, null);
			foreach (var kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) copyFields(sc, (Component)kv.Value, map);
			Transform rt = root.transform, st = srcGo.transform;
			if (hasParent && parent != null)
			{
				rt.setParentRaw(parent);
				if (place) { rt.position = pos; rt.rotation = rot; }
			}
			else if (place) { rt.localPosition = pos; rt.localRotation = rot; }
			else { rt.localPosition = st.position; rt.localRotation = st.rotation; }
			root.m_name = srcGo.m_name + "(Clone)";
			root.SetActive(srcGo.m_activeSelf);
			return map[original];
		}

		static bool isNull(Object o) => Object.isNull(o);

		static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.m_name, true);
			go.m_activeSelf = parent == null ? false : src.m_activeSelf;
			go.m_layer = src.m_layer;
			map[src] = go;
			Transform s = src.transform, t = go.transform;
			map[s] = t;
			if (parent != null) t.setParentRaw(parent);
			t.m_localPosition = s.m_localPosition; t.m_localRotation = s.m_localRotation; t.m_localScale = s.m_localScale;
			foreach (Component sc in src.m_components)
			{
				if (sc is Transform || isNull(sc)) continue;
				Component nc = (Component)createInstance(sc.GetType());
				go.attach(nc);
				map[sc] = nc;
			}
			foreach (Transform ch in s.m_children.ToArray()) cloneTree(ch.gameObject, map, t);
			return go;
		}

		internal static object createInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		static FieldInfo[] fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var r)) return r;
			var list = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(Object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!serializableType(f.FieldType)) continue;
					list.Add(f);
				}
			return fieldCache[t] = list.ToArray();
		}

		static bool serializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && serializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || t == typeof(object)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return t.IsValueType && t.IsPrimitive;
			if (t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}

		static void copyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in fields(src.GetType()))
			{
				object v = copyValue(f.GetValue(src), map, depth);
				if (v != SKIP) f.SetValue(dst, v);
			}
		}

		static object copyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 8) return SKIP;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = copyValue(a.GetValue(i), map, depth + 1); if (e != SKIP) r.SetValue(e, i); }
				return r;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in l) { object c = copyValue(e, map, depth + 1); r.Add(c == SKIP ? null : c); }
				return r;
			}
			if (!serializableType(t)) return SKIP;
			object n = createInstance(t);
			copyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
