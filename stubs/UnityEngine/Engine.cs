// Stand-in for the engine's player loop, the host side of the engine: the scene's objects, the
// message calls (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable),
// coroutines, Instantiate's copying, deferred Destroy and scene loading. The example program and
// the tests drive it with Reset, SceneManager.LoadScene and RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		static string pendingLoad;
		static AsyncOperation pendingOp;
		const float loadStep = 0.25f;
		internal static float time;
		internal static bool inGUI;
		static string click;

		/// <summary>Where Debug lines go; the example prints them, the tests may collect them.</summary>
		public static Action<string> output = Console.WriteLine;
		/// <summary>Every line Debug wrote since the last Reset.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>Exceptions thrown by scripts since the last Reset (the engine logs them and goes on).</summary>
		public static int errors;
		/// <summary>The labels of the GUI buttons drawn in the last frame.</summary>
		public static readonly List<string> guiButtons = new List<string>();
		/// <summary>Called at the end of a frame just before a scene load replaces the screen.</summary>
		public static Action beforeSceneLoad;

		public static IReadOnlyList<GameObject> Objects => objects;

		/// <summary>Starts a run afresh: time running, no input held, the generator reseeded.</summary>
		public static void Reset(int seed = 1)
		{
			Time.timeScale = 1;
			Input.Hold(new string[0]);
			Random.InitState(seed);
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			log.Clear();
			errors = 0;
		}

		/// <summary>The GUI button with this label reports a click in the next frame's OnGUI.</summary>
		public static void Click(string label) { click = label; }
		internal static bool Clicked(string label) => click == label;

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static void Print(string line)
		{
			log.Add(line);
			output?.Invoke(line);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsAbstract) { m = mi; break; }
			methods[(type, name)] = m;
			return m;
		}

		internal static void Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		/// <summary>Logs a script's exception as "[exception] ..." and counts it; the run goes on.</summary>
		public static void Fail(Exception e)
		{
			errors++;
			string at = e.StackTrace?.Split('\n')[0].Trim();
			Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		// ---- activation ----

		internal static Component NewComponent(Type type) => (Component)Activator.CreateInstance(type, true);

		internal static void Refresh(GameObject g)
		{
			if (building) return;
			foreach (Component c in g.components.ToArray()) RefreshOne(g, c);
			foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void RefreshOne(GameObject g, Component c)
		{
			if (building || c.destroyed) return;
			if (g.activeInHierarchy && !c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			bool live = c.awoken && !c.destroyed && g.activeInHierarchy && c.isEnabled;
			if (live && !c.live) { c.live = true; Send(c, "OnEnable"); }
			else if (!live && c.live) { c.live = false; Send(c, "OnDisable"); }
		}

		static bool Live(Component c) => c.live && !c.destroyed && c.go.activeInHierarchy && c.isEnabled;

		// ---- the frame ----

		public static void RunFrame()
		{
			Dispatch("Start");
			if (Time.timeScale != 0)
			{
				Dispatch("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Dispatch("Start");
			Dispatch("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed) coroutines.Remove(co);
				else if (co.owner.gameObject.activeInHierarchy && !co.routine.MoveNext()) coroutines.Remove(co);
			}
			Dispatch("LateUpdate");
			guiButtons.Clear();
			inGUI = true;
			Dispatch("OnGUI");
			inGUI = false;
			click = null;
			time += Time.deltaTime;
			foreach (var d in destroyQueue.ToArray())
				if (d.due <= time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			// An async load rises a fixed step each frame, the old scene running meanwhile, and
			// replaces the scene once it reaches 1.
			if (pendingLoad != null && (pendingOp.progress = Math.Min(1, pendingOp.progress + loadStep)) >= 1)
			{
				beforeSceneLoad?.Invoke();
				AsyncOperation op = pendingOp;
				LoadScene(pendingLoad);
				op.isDone = true;
			}
		}

		// Components that come alive during Update wait for the next frame's Start pass before they
		// get per-frame messages.
		static void Dispatch(string message)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!Live(c)) continue;
					if (message != "Start") { if (c.started) Send(c, message); }
					else if (!c.started)
					{
						c.started = true;
						Send(c, "Start");
					}
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) destroyQueue.Add((obj, time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				Deactivate(g);
				MarkDestroyed(g);
				g.transform.Attach(null);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c.live) { c.live = false; Send(c, "OnDisable"); }
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c.live) { c.live = false; Send(c, "OnDisable"); }
			foreach (Transform child in g.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		// ---- scenes ----

		internal static string activeScene;

		internal static void LoadScene(string name)
		{
			if (!SceneManager.scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("no scene named " + name);
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.destroyed) { Deactivate(g); MarkDestroyed(g); }
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLoad = null;
			pendingOp = null;
			Physics.Clear();
			activeScene = name;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
					RefreshOne(g, c);
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			pendingLoad = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		// ---- Instantiate ----

		internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

		internal static T Copy<T>(T original, Action<GameObject> place) where T : Object
		{
			GameObject src = GameObjectOf(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			place(copy);
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { active = src.active, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			Transform t = src.transform;
			g.transform.SetLocal(t.localPosition, t.localRotation, t.localScale);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = NewComponent(c.GetType());
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform._parent = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		// Public and [SerializeField] fields of the game's scripts; every field of the engine's own
		// components. References into the copied tree point to the copies.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(MapValue(e, map));
				return n;
			}
			if (v is IDictionary d) return Activator.CreateInstance(v.GetType(), d);
			return v;
		}
	}
}
