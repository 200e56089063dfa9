// Stand-in for the Unity engine's player loop: the host registers scenes and prefabs, sets input and runs frames; the scene's objects live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here lasts exactly this long, 1/30 s, scaled by Time.timeScale for game time
		/// and unscaled for real time; Unity instead measures the wall-clock time between frames.
		/// </summary>
		internal const float FrameTime = 1f / 30f;

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_Components = new List<Component>();
		static HashSet<GameObject> s_Dying = new HashSet<GameObject>();	// as Unity, objects being destroyed are inactive in their OnDisable/OnDestroy
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static int s_PrefabDepth;
		static int s_BuildDepth;
		static List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();

		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, int[]> s_Textures = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		internal static string s_PendingLevel;
		internal static bool s_QuitPending;
		internal static bool s_QuitCancelled;
		static bool s_QuitRequested;

		static Vector2 s_MousePos;
		static bool s_MouseDown;
		static List<KeyCode> s_KeysNext = new List<KeyCode>();
		internal static List<string> s_Clicks = new List<string>();
		static List<string> s_GUILabels = new List<string>();

		// ---- host API ----

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			s_Objects.Clear();
			s_Components.Clear();
			s_Coroutines.Clear();
			s_PendingDestroys.Clear();
			s_Deferred.Clear();
			s_PrefabDepth = 0;
			s_BuildDepth = 0;
			s_Scenes.Clear();
			s_Prefabs.Clear();
			s_Textures.Clear();
			s_Resources.Clear();
			s_PendingLevel = null;
			s_QuitPending = s_QuitCancelled = s_QuitRequested = false;
			s_MousePos = Vector2.zero;
			s_MouseDown = false;
			s_KeysNext.Clear();
			s_Clicks.Clear();
			s_GUILabels.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Application.s_LoadedLevelName = string.Empty;
			Screen.Reset();
			QualitySettings.SetQualityLevel(0);
			RenderSettings.skybox = null;
			AudioListener.volume = 1f;
			Shader.s_Shaders.Clear();
			Random.seed = 0;
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Physics.ResetState();
		}

		public static void RegisterScene(string name, Action builder)
		{
			s_Scenes[name] = builder;
		}

		public static void RegisterPrefab(string path, Func<GameObject> builder)
		{
			s_Prefabs[path] = builder;
			s_Resources.Remove(path);
		}

		public static void RegisterTexture(string path, int width, int height)
		{
			s_Textures[path] = new int[] { width, height };
			s_Resources.Remove(path);
		}

		public static void LoadScene(string name)
		{
			if (!s_Scenes.ContainsKey(name))
				throw new ArgumentException("No scene registered as '" + name + "'");
			LoadLevelNow(name);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				RunFrame();
		}

		public static void SetMouse(Vector2 pos, bool button0Down)
		{
			s_MousePos = pos;
			s_MouseDown = button0Down;
		}

		public static void PressKey(KeyCode key) { s_KeysNext.Add(key); }

		public static void ClickGUIButton(string text) { s_Clicks.Add(text); }

		public static List<string> GUILabels { get { return s_GUILabels; } }

		public static bool QuitRequested { get { return s_QuitRequested; } }

		// ---- the frame ----

		static void RunFrame()
		{
			Time.frameCount++;
			Time.s_DeltaTime = FrameTime * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_Realtime += FrameTime;
			Input.NextFrame(s_MousePos, s_MouseDown, s_KeysNext);
			s_KeysNext = new List<KeyCode>();

			RunStarts();
			// as in the engine, nothing runs at the fixed step while time stands still
			if (Time.timeScale > 0f)
			{
				// There is one FixedUpdate and one physics step of Time.deltaTime per frame here;
				// Unity runs as many steps of Time.fixedDeltaTime as the elapsed time calls for,
				// which can be none or several in one frame.
				CallAll("FixedUpdate");
				Physics.Step(Time.deltaTime);
				RunCoroutines(true);
			}
			RunStarts();
			CallAll("Update");
			RunCoroutines(false);
			foreach (Component c in ActiveComponents())
				if (c is Animation && ((Animation)c).enabled)
					((Animation)c).Advance(Time.deltaTime);
			RunStarts();
			CallAll("LateUpdate");
			s_GUILabels.Clear();
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// GUI event such as layout, repaint and every input event.
			CallAll("OnGUI");

			RunDestroys();
			if (s_QuitPending)
			{
				s_QuitPending = false;
				s_QuitCancelled = false;
				CallAll("OnApplicationQuit");
				s_QuitRequested = !s_QuitCancelled;
			}
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				if (s_Scenes.ContainsKey(level))
					LoadLevelNow(level);
				else
					Debug.LogError("Level '" + level + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			}
		}

		static void RunStarts()
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					Call(mb, "Start", null);
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Live && mb.m_Started && !mb.m_Destroyed)
					Call(mb, method, null);
			}
		}

		static void RunCoroutines(bool fixedPhase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.IsReady(fixedPhase))
					c.Step();
		}

		static void RunDestroys()
		{
			while (true)
			{
				List<Object> due = new List<Object>();
				s_PendingDestroys.RemoveAll(p =>
				{
					if (p.Value > Time.s_Time + 1e-6)
						return false;
					due.Add(p.Key);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		static void LoadLevelNow(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			Application.s_LoadedLevelName = name;
			Action builder = s_Scenes[name];
			Build(() => { builder(); return null; });
		}

		// ---- objects and their lifecycle ----

		// components of active objects in the scene, in creation order
		internal static IEnumerable<Component> ActiveComponents()
		{
			foreach (Component c in s_Components.ToArray())
				if (!c.m_Destroyed && !s_Dying.Contains(c.gameObject) && c.gameObject.activeInHierarchy)
					yield return c;
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c.gameObject.m_IsPrefab)
				return;
			s_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (s_BuildDepth > 0)
			{
				mb.m_Pending = true;
				s_Deferred.Add(mb);
			}
			else
				RefreshState(mb);
		}

		// runs a builder; Awake/OnEnable of what it creates follow when it returns, in creation order
		internal static GameObject Build(Func<GameObject> builder)
		{
			GameObject result;
			s_BuildDepth++;
			try
			{
				result = builder();
			}
			finally
			{
				s_BuildDepth--;
			}
			if (s_BuildDepth == 0)
			{
				while (s_Deferred.Count > 0)
				{
					MonoBehaviour mb = s_Deferred[0];
					s_Deferred.RemoveAt(0);
					mb.m_Pending = false;
					RefreshState(mb);
				}
			}
			return result;
		}

		internal static GameObject BuildPrefab(Func<GameObject> builder)
		{
			s_PrefabDepth++;
			try
			{
				GameObject go = builder();
				go.m_PrefabBuilder = builder;
				return go;
			}
			finally
			{
				s_PrefabDepth--;
			}
		}

		// Awake once the object is active, OnEnable/OnDisable as the behaviour goes live or not
		internal static void RefreshState(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.m_Pending || mb.gameObject.m_IsPrefab)
				return;
			if (!mb.m_Awoken && mb.gameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake", null);
			}
			bool active = mb.gameObject.activeInHierarchy;
			bool live = active && mb.enabled && mb.m_Awoken && !mb.m_Destroyed;
			if (live && !mb.m_Live)
			{
				mb.m_Live = true;
				Call(mb, "OnEnable", null);
			}
			else if (!live && mb.m_Live)
			{
				mb.m_Live = false;
				Call(mb, "OnDisable", null);
			}
			if (!active)
				StopCoroutines(mb);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour)
					RefreshState((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				RefreshHierarchy(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			List<Component> comps = new List<Component>();
			List<GameObject> objects = new List<GameObject>();
			if (obj is GameObject)
			{
				foreach (Transform t in ((GameObject)obj).transform.GetComponentsInChildren<Transform>(true))
				{
					objects.Add(t.gameObject);
					comps.AddRange(t.gameObject.m_Components);
				}
			}
			else if (obj is Component)
				comps.Add((Component)obj);
			s_Dying.UnionWith(objects);
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Live)
				{
					mb.m_Live = false;
					Call(mb, "OnDisable", null);
				}
			}
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken)
				{
					mb.m_Awoken = false;
					Call(mb, "OnDestroy", null);
				}
				if (mb != null)
					StopCoroutines(mb);
			}
			foreach (Component c in comps)
			{
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
			if (obj is GameObject)
			{
				Transform t = ((GameObject)obj).transform;
				if (t.m_Parent != null)
					t.m_Parent.m_Children.Remove(t);
				foreach (GameObject go in objects)
					go.m_Destroyed = true;
				s_Objects.RemoveAll(go => go.m_Destroyed);
			}
			obj.m_Destroyed = true;
			s_Components.RemoveAll(c => c.m_Destroyed);
			s_Dying.ExceptWith(objects);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (ReferenceEquals(c.m_Owner, owner))
					c.Stop();
		}

		// ---- messages by reflection ----

		// the methods of that name a script class declares or inherits (any visibility), most derived first
		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
				s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		internal static MethodInfo PickMethod(Type type, string name, object value)
		{
			MethodInfo[] methods = Methods(type, name);
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (value != null ? ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value) : ps.Length == 0)
					return m;
			}
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 || (value == null && !ps[0].ParameterType.IsValueType))
					return m;
			}
			return null;
		}

		// calls the method if the script has it; a method returning IEnumerator runs as a coroutine
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = PickMethod(mb.GetType(), name, value);
			if (m == null)
				return false;
			Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// SendMessage to one object: every script on it, enabled or not; inactive objects get nothing
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
					received |= Call((MonoBehaviour)c, name, value);
			return received;
		}

		// ---- resources ----

		internal static Object LoadResource(string path)
		{
			Object res;
			if (s_Resources.TryGetValue(path, out res))
				return res;
			Func<GameObject> prefab;
			int[] size;
			if (s_Prefabs.TryGetValue(path, out prefab))
				res = BuildPrefab(prefab);
			else if (s_Textures.TryGetValue(path, out size))
			{
				res = new Texture2D(size[0], size[1]);
				res.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			else
				return null;
			s_Resources[path] = res;
			return res;
		}

		internal static bool IsSceneRegistered(string name) { return s_Scenes.ContainsKey(name); }
	}
}
