// Stand-in for the Unity engine: the frame loop that the host calls. It sends MonoBehaviour
// messages in Unity's order (Awake, OnEnable, Start before the first Update or LateUpdate,
// Update, coroutines, LateUpdate, OnGUI, OnDisable, OnDestroy), destroys objects at the end of
// the frame and loads scenes through the host's scene loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_m_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_m_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_m_DestroyQueue = new List<Object>();
		static readonly List<WWW> s_m_Requests = new List<WWW>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_m_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string s_m_PendingLevel;
		static AsyncOperation s_m_PendingOperation;
		static bool s_m_bQuit;
		internal static int s_m_iLoadingAsset;

		/// <summary>Builds the named scene; set by the host.</summary>
		public static Action<string> SceneLoader { get; set; }

		public static bool IsQuit { get { return s_m_bQuit; } }

		/// <summary>Runs frames until Application.Quit or the count; returns the frames run.</summary>
		public static int Run(int frames)
		{
			int i = 0;
			for (; i < frames && !s_m_bQuit; i++) Frame();
			PlayerPrefs.Save();
			return i;
		}

		public static void Frame()
		{
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			Time.frameCount++;
			Input.NewFrame(Time.frameCount);

			startPending();
			foreach (var b in behaviours()) if (b.m_bStarted && live(b)) send(b, "Update");
			stepCoroutines();
			startPending();
			foreach (var b in behaviours()) if (b.m_bStarted && live(b)) send(b, "LateUpdate");
			foreach (var b in behaviours()) if (b.m_bStarted && live(b)) send(b, "OnGUI");
			flushDestroy();
			loadPendingLevel();
			waitRequests();
		}

		// Start runs before a behaviour's first Update, or before its first LateUpdate when it was
		// made during Update; behaviours made by a Start start in the same pass.
		static void startPending()
		{
			for (bool bStarted = true; bStarted;)
			{
				bStarted = false;
				foreach (var b in behaviours())
				{
					if (!b.m_bStarted && live(b))
					{
						b.m_bStarted = bStarted = true;
						send(b, "Start");
					}
				}
			}
		}

		static bool live(MonoBehaviour b) { return !b.m_bDestroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in s_m_Objects.ToArray())
				foreach (var c in go.m_Components.ToArray())
					if (c is MonoBehaviour b && !b.m_bDestroyed) list.Add(b);
			return list;
		}

		internal static IEnumerable<GameObject> Objects() { return s_m_Objects.ToArray(); }

		internal static void Register(GameObject go)
		{
			if (s_m_iLoadingAsset == 0) s_m_Objects.Add(go);
		}

		static bool isLive(GameObject go) { return s_m_Objects.Contains(go); }

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour b) || !isLive(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			awake(b);
			if (b.enabled) send(b, "OnEnable");
		}

		static void awake(MonoBehaviour b)
		{
			if (b.m_bAwoken) return;
			b.m_bAwoken = true;
			send(b, "Awake");
		}

		internal static void ActiveChanged(GameObject go, bool bActive)
		{
			if (!isLive(go)) return;
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (b.gameObject.activeInHierarchy != bActive) continue;
				if (bActive)
				{
					awake(b);
					if (b.enabled) send(b, "OnEnable");
				}
				else
				{
					if (b.enabled) send(b, "OnDisable");
					stopCoroutines(b.gameObject);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool bEnabled)
		{
			if (b is MonoBehaviour mb && isLive(b.gameObject)) send(mb, bEnabled ? "OnEnable" : "OnDisable");
		}

		static void send(MonoBehaviour b, string message)
		{
			Type type = b.GetType();
			if (!s_m_Messages.TryGetValue(type, out var map)) s_m_Messages[type] = map = new Dictionary<string, MethodInfo>();
			if (!map.TryGetValue(message, out var method))
			{
				for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				map[message] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, the exception is logged and the frame goes on.
				Debug.LogError(e.InnerException);
			}
		}

		// Destroying happens at the end of the frame, children first.
		internal static void Destroy(Object obj)
		{
			if (!s_m_DestroyQueue.Contains(obj)) s_m_DestroyQueue.Add(obj);
		}

		static void flushDestroy()
		{
			while (s_m_DestroyQueue.Count > 0)
			{
				var list = s_m_DestroyQueue.ToArray();
				s_m_DestroyQueue.Clear();
				foreach (var obj in list) destroyNow(obj);
			}
		}

		static void destroyNow(Object obj)
		{
			if (obj.m_bDestroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) destroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (var c in go.m_Components.ToArray()) destroyComponent(c, active);
				go.transform.parent?.m_Children.Remove(go.transform);
				go.m_bDestroyed = true;
				s_m_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				destroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_bDestroyed = true;
			}
		}

		static void destroyComponent(Component c, bool bActive)
		{
			if (c.m_bDestroyed) return;
			if (c is MonoBehaviour b && isLive(c.gameObject))
			{
				if (bActive && b.enabled) send(b, "OnDisable");
				if (b.m_bAwoken) send(b, "OnDestroy");
				stopCoroutines(b);
			}
			c.m_bDestroyed = true;
		}

		internal static AsyncOperation LoadLevel(string name, bool bAdditive)
		{
			s_m_PendingLevel = name;
			s_m_PendingOperation = new AsyncOperation();
			s_m_PendingOperation.m_bAdditive = bAdditive;
			return s_m_PendingOperation;
		}

		static void loadPendingLevel()
		{
			if (s_m_PendingLevel == null) return;
			string name = s_m_PendingLevel;
			AsyncOperation op = s_m_PendingOperation;
			s_m_PendingLevel = null;
			if (!op.m_bAdditive)
			{
				foreach (var go in s_m_Objects.ToArray())
					if (go.transform.parent == null && !go.m_bKeep) destroyNow(go);
				Application.loadedLevelName = name;
			}
			Debug.Log("[scene] " + name);
			SceneLoader?.Invoke(name);
			op.isDone = true;
		}

		/// <summary>Loads the player's first scene, before any frame.</summary>
		public static void LoadFirstLevel(string name)
		{
			Application.loadedLevelName = name;
			Debug.Log("[scene] " + name);
			SceneLoader(name);
		}

		internal static void Quit() { s_m_bQuit = true; }

		// Coroutines: a stack of enumerators each; what a routine yields decides when it resumes.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_m_Coroutines.Add(co);
			advance(co);
			return co;
		}

		static void StopCoroutine(Coroutine co)
		{
			if (co == null) return;
			co.m_bDone = true;
			s_m_Coroutines.Remove(co);
			// A routine waiting on this one goes on at once, as in Unity.
			foreach (var waiter in s_m_Coroutines.ToArray())
				if (waiter.m_Wait == co && !waiter.m_bDone) advance(waiter);
		}


		static void stopCoroutines(GameObject go)
		{
			foreach (var co in s_m_Coroutines.ToArray()) if (co.m_Owner.gameObject == go) StopCoroutine(co);
		}

		static void stopCoroutines(MonoBehaviour b)
		{
			foreach (var co in s_m_Coroutines.ToArray()) if (co.m_Owner == b) StopCoroutine(co);
		}

		static bool ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case null: return true;
				case float until: return Time.time >= until;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine inner: return inner.m_bDone;
				default: return true;
			}
		}

		static void stepCoroutines()
		{
			foreach (var co in s_m_Coroutines.ToArray())
			{
				if (co.m_bDone || !s_m_Coroutines.Contains(co)) continue;
				if (co.m_Owner.m_bDestroyed || !co.m_Owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
				if (ready(co)) advance(co);
			}
		}

		// A routine that throws is logged and stopped, as in Unity.
		static void advance(Coroutine co)
		{
			while (co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool bNext;
				try
				{
					bNext = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					StopCoroutine(co);
					return;
				}
				if (!bNext)
				{
					co.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = current is WaitForSeconds w ? (object)(Time.time + w.m_fSeconds) : current;
				return;
			}
			co.m_bDone = true;
			s_m_Coroutines.Remove(co);
			// A routine waiting on this one goes on at once, as in Unity.
			foreach (var waiter in s_m_Coroutines.ToArray())
				if (waiter.m_Wait == co && !waiter.m_bDone) advance(waiter);
		}

		// Requests finish by the next frame, so runs repeat whatever the server's speed.
		internal static void AddRequest(WWW www) { s_m_Requests.Add(www); }

		static void waitRequests()
		{
			foreach (var www in s_m_Requests.ToArray()) www.Wait();
			s_m_Requests.Clear();
		}
	}
}
