// Stand-in for the Unity engine (UnityEngine.dll): the object and component model. Only the
// members that the game's code calls; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInInspector = 2 }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool m_bDestroyed;

		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public static implicit operator bool(Object obj) { return !IsNull(obj); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// This stub prints the short type name, as in "Cube (GameObject)", while Unity prints the
		/// namespace-qualified name, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.m_bDestroyed; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_bKeep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
	}

	public class GameObject : Object
	{
		internal bool m_bKeep;
		bool m_bActive = true;
		internal readonly List<Component> m_Components = new List<Component>();

		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			attach(transform);
			Engine.Register(this);
		}

		internal GameObject(string name, bool bBare)
		{
			this.name = name;
			Engine.Register(this);
		}

		internal void attach(Component c)
		{
			c.m_GameObject = this;
			c.name = name;
			if (c is Transform t) transform = t;
			m_Components.Add(c);
		}

		public bool activeSelf { get { return m_bActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_bActive) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActive == value) return;
			bool before = activeInHierarchy;
			m_bActive = value;
			if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			attach(c);
			Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var list = new List<T>();
			collect(this, list, includeInactive);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		static void collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.m_Components) if (!c.m_bDestroyed && c is T t) list.Add(t);
			foreach (var child in go.transform.m_Children) collect(child.gameObject, list, includeInactive);
		}

		// Calls the named method on every component that has one, as Unity's SendMessage does.
		public void SendMessage(string methodName)
		{
			// This stub tries every component, not only MonoBehaviours, and does nothing when no
			// component has the method, while Unity's default RequireReceiver option logs an error
			// in that case.
			foreach (var c in m_Components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null) m.Invoke(c, null);
			}
		}

		/// <summary>
		/// This stub matches only the whole name, while Unity's Find treats a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken, m_bStarted;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		// Calls the named method after the given seconds, as Unity's Invoke does.
		public void Invoke(string methodName, float time)
		{
			StartCoroutine(invokeLater(methodName, time));
		}

		IEnumerator invokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			// A method name that the type does not declare is skipped silently in this stub, while
			// Unity logs an error saying the method couldn't be called.
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_bDone;
		internal object m_Wait;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_bAdditive;
		public bool isDone { get; internal set; }
		/// <summary>
		/// This stub reports only 0 before the load and 1 after it, while Unity reports fractional
		/// progress while a scene load is under way.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	// Copies an object tree and its components' fields; references inside the copied tree point
	// at the copies, as Unity's Instantiate does.
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			if (original is GameObject go) return cloneTree(go);
			if (original is Component c) return cloneTree(c.gameObject).GetComponent(c.GetType());
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType());
			map[original] = copy;
			copyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject cloneTree(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = cloneObject(original, null, map, pairs);
			root.name = original.name + "(Clone)";
			foreach (var p in pairs) if (!(p.Key is Transform)) copyFields(p.Key, p.Value, map);
			foreach (var p in pairs) if (!(p.Key is Transform)) Engine.Added(p.Value);
			return root;
		}

		static GameObject cloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.m_bKeep = false;
			map[src] = go;
			var t = new Transform();
			go.attach(t);
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) t.parent = parent;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_bDestroyed) continue;
				var copy = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				go.attach(copy);
			}
			foreach (var child in src.transform.m_Children.ToArray()) cloneObject(child.gameObject, t, map, pairs);
			if (!src.activeSelf) go.SetActive(false);
			return go;
		}

		/// <summary>
		/// Every instance field is copied in this stub, private and non-serialized fields included,
		/// while Unity's Instantiate carries over only serialized fields and leaves the others at
		/// their defaults.
		/// </summary>
		static void copyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type type = src.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, copyValue(f.GetValue(src), map));
			}
			if (src is MonoBehaviour) { ((MonoBehaviour)dst).m_bAwoken = false; ((MonoBehaviour)dst).m_bStarted = false; }
			((Object)dst).name = ((Object)src).name;
		}

		static object copyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object) return value;
			if (value is Array arr && !arr.GetType().GetElementType().IsPrimitive)
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(copyValue(arr.GetValue(i), map), i);
				return copy;
			}
			// Lists, arrays of primitive types such as int[], and other reference objects are
			// shared between the original and the copy in this stub, while Unity gives the clone
			// its own copies of serialized lists and arrays.
			return value;
		}
	}
}
