// Stand-in of the Unity engine (not the engine itself): the frame loop and the host-facing surface that the
// example and the tests use — step a frame, run for a time, reset the world, register scenes and resources,
// set the screen, the platform and the input device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Step advances time by this fixed 0.02 seconds, however much real time passes. Unity
		/// measures each frame's deltaTime from real time, so only the physics step here matches
		/// Unity's default fixed timestep.
		/// </summary>
		public const float FrameTime = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<MonoBehaviour> invokers = new HashSet<MonoBehaviour>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		static readonly List<MonoBehaviour> deferredAwake = new List<MonoBehaviour>();
		internal static bool buildingAsset;
		static int buildDepth;
		static float fixedAccumulator;
		internal static int frame;

		/// <summary>Errors the scripts raised or logged (exceptions are caught and logged, as the engine does).</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>What the scripts logged, newest last.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool Echo = true;
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount => frame;
		public static int SceneCount => scenes.Count;
		/// <summary>Raised at the end of Reset, so the plug-in and service stand-ins forget their state too.</summary>
		public static event Action Resetting;

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		public static void RegisterResource(string path, Object obj) => resources[path] = obj;
		public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
		public static void SetPlatform(RuntimePlatform platform) => Application.platformValue = platform;

		/// <summary>Builds a prefab: an object kept out of the scene (not found, not updated), for Instantiate and Resources.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { var g = new GameObject(name); build?.Invoke(g); return g; }
			finally { buildingAsset = was; }
		}

		/// <summary>Runs a scene builder: scripts get Awake/OnEnable once the whole arrangement is built, as when a scene loads.</summary>
		public static void Build(Action builder)
		{
			buildDepth++;
			try { builder(); }
			finally
			{
				if (--buildDepth == 0)
				{
					var list = deferredAwake.ToList();
					deferredAwake.Clear();
					foreach (MonoBehaviour mb in list)
						if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset) Awaken(mb);
				}
			}
		}

		/// <summary>Destroys every object, prefab, resource and scene builder; time, input and the preferences start anew.</summary>
		public static void Reset(string prefsFile = null)
		{
			foreach (GameObject g in objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); toStart.Clear(); coroutines.Clear(); invokers.Clear(); destroys.Clear(); loads.Clear();
			scenes.Clear(); resources.Clear(); deferredAwake.Clear(); Errors.Clear(); Log.Clear();
			buildDepth = 0; buildingAsset = false; fixedAccumulator = 0; frame = 0;
			Time.Reset(); Input.Reset(); Physics.contacts.Clear(); MouseEvents.Reset(); GUI.Reset();
			Application.loaded = null; QuitRequested = false;
			Application.platformValue = RuntimePlatform.WindowsEditor;
			Screen.w = 1280; Screen.h = 720;
			PlayerPrefs.Open(prefsFile);
			Resetting?.Invoke();
		}

		internal static void Register(GameObject g) => objects.Add(g);
		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isAsset);
		internal static IEnumerable<T> Active<T>() where T : Behaviour =>
			SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Live.OfType<T>()).Where(b => b.enabled).ToList();

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return t;
			}
			return null;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (buildDepth > 0) { if (!deferredAwake.Contains(mb)) deferredAwake.Add(mb); return; }
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
				if (!toStart.Contains(mb) && !mb.started) toStart.Add(mb);
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject g)
		{
			foreach (MonoBehaviour mb in g.Live.OfType<MonoBehaviour>().ToList()) Awaken(mb);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (MonoBehaviour mb in g.Live.OfType<MonoBehaviour>().ToList())
			{
				if (mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable");
				StopCoroutines(mb, null);
			}
		}

		public static void ReportException(Exception e, MonoBehaviour target, string method)
		{
			string msg = e.GetType().Name + ": " + e.Message + " (" + target?.GetType().Name + "." + method + ")\n" + e.StackTrace;
			Errors.Add(msg);
			if (Echo) Console.Error.WriteLine(msg);
		}

		// ------------------------------------------------------------------ coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { routine = routine, owner = owner, methodName = name };
			// Here, a coroutine started on a destroyed or inactive owner comes back already done,
			// with nothing logged. Unity instead logs an error that the coroutine couldn't be
			// started because the game object is inactive.
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && (name == null || c.methodName == name)).ToList())
			{ c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { ReportException(e, co.owner, co.methodName ?? "coroutine"); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object w = co.routine.Current;
			co.yieldFrame = frame;
			if (w is IEnumerator nested) w = StartCoroutine(co.owner, nested, null);
			co.waiting = w;
			if (w is WaitForSeconds s) co.resumeAt = Time.time + s.seconds;
		}

		static void RunCoroutines(Func<object, bool> phase)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (phase(co.waiting) && Ready(co)) Advance(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waiting)
			{
				case WaitForSeconds _: return Time.time >= co.resumeAt;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case WaitForFixedUpdate _: return true;
				default: return frame > co.yieldFrame;
			}
		}

		// ------------------------------------------------------------------ destruction
		internal static void ScheduleDestroy(Object obj, float at) => destroys.Add((obj, at));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (GameObject d in g.Subtree().Reverse().ToList())
				{
					if (d.activeInHierarchy && !d.isAsset) Deactivate(d);
					foreach (MonoBehaviour mb in d.Live.OfType<MonoBehaviour>().ToList())
						if (mb.awoken) Messages.Call(mb, "OnDestroy");
				}
				foreach (GameObject d in g.Subtree().ToList())
				{
					d.destroyed = true;
					foreach (Component c in d.components) c.destroyed = true;
				}
				g.transform._parent?.children.Remove(g.transform);
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnDisable");
					StopCoroutines(mb, null);
					Messages.Call(mb, "OnDestroy");
				}
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void RunDestroys()
		{
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.RemoveAll(x => ReferenceEquals(x.obj, d.obj) && x.at == d.at);
				if (!d.obj.destroyed) DestroyNow(d.obj);
			}
		}

		// ------------------------------------------------------------------ scenes
		internal static void RequestLoad(string name, bool additive, AsyncOperation op) => loads.Add((name, additive, op));

		static void RunLoads()
		{
			foreach (var l in loads.ToList())
			{
				if (l.op != null && !l.op.allowSceneActivation) { l.op.Tick(); continue; }
				loads.Remove(l);
				LoadNow(l.name, l.additive);
				if (l.op != null) { l.op.progressValue = 1f; l.op.isDone = true; }
			}
		}

		/// <summary>Loads a scene at once (the host's first scene); scripts load through Application.</summary>
		public static void LoadNow(string name, bool additive = false)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			if (!additive) Application.loaded = name; // additive loads leave loadedLevelName, as the engine does
			Build(builder);
		}

		// ------------------------------------------------------------------ the frame
		/// <summary>One frame: Start, FixedUpdate, physics, mouse, Update, coroutines and invokes, animation events, LateUpdate, OnGUI, destroys, loads.</summary>
		public static void Step()
		{
			Input.BeginFrame();
			Time.Advance(FrameTime);
			while (toStart.Count > 0)
			{
				foreach (MonoBehaviour mb in toStart.ToList())
				{
					if (mb.destroyed) { toStart.Remove(mb); continue; }
					if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					toStart.Remove(mb);
					mb.started = true;
					Messages.Call(mb, "Start");
				}
				if (toStart.All(mb => !mb.enabled || !mb.gameObject.activeInHierarchy)) break;
			}
			fixedAccumulator += FrameTime * Time.timeScale;
			while (fixedAccumulator >= FrameTime - 1e-6f)
			{
				fixedAccumulator -= FrameTime;
				Call<MonoBehaviour>("FixedUpdate");
				RunCoroutines(w => w is WaitForFixedUpdate);
				Physics.Simulate(FrameTime);
				// Objects destroyed in FixedUpdate or a physics message are gone before Update, as in the engine.
				RunDestroys();
			}
			NavMeshAgent.MoveAll(Time.deltaTime);
			MouseEvents.Run();
			Call<MonoBehaviour>("Update");
			RunInvokes();
			RunCoroutines(w => !(w is WaitForFixedUpdate));
			foreach (Animation a in Active<Animation>()) if (!a.destroyed) a.Tick();
			Call<MonoBehaviour>("LateUpdate");
			GUI.BeginFrame();
			Call<MonoBehaviour>("OnGUI");
			RunDestroys();
			RunLoads();
			frame++;
		}

		static void Call<T>(string message) where T : MonoBehaviour
		{
			foreach (T mb in Active<T>())
				if (!mb.destroyed && mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Messages.Call(mb, message);
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in invokers.ToList())
			{
				if (mb.destroyed) { invokers.Remove(mb); continue; }
				foreach (string name in mb.invokes.Keys.ToList())
				{
					if (!mb.invokes.TryGetValue(name, out var list)) continue;
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i].at > Time.time) continue;
						var due = list[i];
						if (due.rate >= 0) list[i] = (due.at + Math.Max(due.rate, FrameTime), due.rate);
						else list.RemoveAt(i--);
						if (mb.gameObject.activeInHierarchy) Messages.Call(mb, name);
					}
				}
			}
		}

		/// <summary>Runs frames for the given (unscaled) seconds.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}
		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Step(); }
	}
}
