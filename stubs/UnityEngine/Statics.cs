// Stand-in of the Unity engine (not the engine itself): time, the input device, screen, application and scene
// loading, player preferences saved to a file, resources, logging and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float t, dt, scale = 1f, unscaled;
		internal static void Reset() { t = 0; dt = 0; scale = 1f; unscaled = 0; }
		internal static void Advance(float frame) { dt = frame * scale; t += dt; unscaled += frame; }
		public static float time => t;
		public static float deltaTime => dt;
		/// <summary>
		/// The fixed step is pinned to the engine's frame time and has no setter, unlike Unity,
		/// where scripts can assign Time.fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime => Engine.FrameTime;
		/// <summary>
		/// This value adds up the frame lengths passed to Advance, so it follows simulated frames
		/// rather than the wall clock, which is what Unity reports.
		/// </summary>
		public static float realtimeSinceStartup => unscaled;
		public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
		public static int frameCount => Engine.frame;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, RightControl, LeftShift, LeftAlt,
		Mouse0, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; deltaPosition = Vector2.zero; tapCount = 1; }
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>The device: the host sets what is held; Down/Up are true on the one frame the state changes.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prevHeld = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>(), nowButtons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		static Vector3 mouse;
		static bool mouseHeld, mouseNow, mousePrev, touchedBefore;

		internal static void Reset()
		{
			held.Clear(); prevHeld.Clear(); now.Clear(); buttons.Clear(); prevButtons.Clear(); nowButtons.Clear(); axes.Clear();
			touchList = new Touch[0]; mouse = Vector3.zero; mouseHeld = mouseNow = mousePrev = touchedBefore = false;
		}

		internal static void BeginFrame()
		{
			prevHeld.Clear(); prevHeld.UnionWith(now); now.Clear(); now.UnionWith(held);
			prevButtons.Clear(); prevButtons.UnionWith(nowButtons); nowButtons.Clear(); nowButtons.UnionWith(buttons);
			// On a phone the first finger is the mouse (position and button 0), so mouse events follow it; lifting it
			// releases the button. Without fingers the host's mouse stays.
			bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			if (phone && touchList.Length > 0) { mouse = touchList[0].position; mouseHeld = touchList[0].phase != TouchPhase.Ended && touchList[0].phase != TouchPhase.Canceled; }
			else if (phone && touchedBefore) mouseHeld = false;
			touchedBefore = touchList.Length > 0;
			mousePrev = mouseNow; mouseNow = mouseHeld;
		}

		// host side
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetButton(string button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }
		public static void SetAxis(string axis, float value) { if (value == 0f) axes.Remove(axis); else axes[axis] = value; }
		public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }
		public static void SetMouse(Vector2 position, bool down) { mouse = position; mouseHeld = down; }

		// script side
		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !prevHeld.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && prevHeld.Contains(key);

		static readonly Dictionary<string, KeyCode[]> buttonKeys = new Dictionary<string, KeyCode[]>
		{
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
			{ "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
			{ "Jump", new[] { KeyCode.Space } },
		};
		static bool ButtonIn(string name, HashSet<string> set, HashSet<KeyCode> keys, bool mouse0) =>
			set.Contains(name) || (buttonKeys.TryGetValue(name, out KeyCode[] k) && k.Any(x => keys.Contains(x) || (x == KeyCode.Mouse0 && mouse0)));
		public static bool GetButton(string buttonName) => ButtonIn(buttonName, nowButtons, now, mouseNow);
		public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !ButtonIn(buttonName, prevButtons, prevHeld, mousePrev);
		public static bool GetButtonUp(string buttonName) => !GetButton(buttonName) && ButtonIn(buttonName, prevButtons, prevHeld, mousePrev);

		public static float GetAxisRaw(string axisName)
		{
			if (axes.TryGetValue(axisName, out float v)) return v;
			if (axisName == "Horizontal") return (now.Contains(KeyCode.RightArrow) || now.Contains(KeyCode.D) ? 1 : 0) - (now.Contains(KeyCode.LeftArrow) || now.Contains(KeyCode.A) ? 1 : 0);
			if (axisName == "Vertical") return (now.Contains(KeyCode.UpArrow) || now.Contains(KeyCode.W) ? 1 : 0) - (now.Contains(KeyCode.DownArrow) || now.Contains(KeyCode.S) ? 1 : 0);
			// An axis that the host has not set and that is neither Horizontal nor Vertical reads
			// 0 in this stub, while Unity throws for an axis name that is not set up.
			return 0f;
		}
		/// <summary>
		/// The raw value comes back with no smoothing, whereas Unity eases keyboard axes toward
		/// their target using sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);

		public static Touch[] touches => touchList.ToArray();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 is ever reported as held, while Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseNow;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseNow && !mousePrev;
		public static bool GetMouseButtonUp(int button) => button == 0 && !mouseNow && mousePrev;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size stays at 1280 by 720 here, while Unity reports the real window or
		/// display size.
		/// </summary>
		internal static int w = 1280, h = 720;
		public static int width => w;
		public static int height => h;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public sealed class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		public bool isDone { get; internal set; }
		public float progress => progressValue;
		public bool allowSceneActivation { get; set; } = true;
		internal void Tick() { progressValue = Math.Min(0.9f, progressValue + 0.1f); }
	}

	public static class Application
	{
		internal static string loaded;
		internal static RuntimePlatform platformValue = RuntimePlatform.WindowsEditor;
		public static void LoadLevel(string name) => Engine.RequestLoad(name, false, null);
		public static void LoadLevelAdditive(string name) => Engine.RequestLoad(name, true, null);
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(levelName, false, op);
			return op;
		}
		public static void Quit() { Engine.QuitRequested = true; }
		public static int levelCount => Engine.SceneCount;
		public static string loadedLevelName => loaded;
		public static RuntimePlatform platform => platformValue;
		public static bool runInBackground { get; set; }
		public static bool isEditor => platformValue == RuntimePlatform.WindowsEditor || platformValue == RuntimePlatform.OSXEditor;
	}

	/// <summary>A real store, saved to one file (the host names it; null keeps it in memory).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static string DefaultFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "game-scripts", "playerprefs.txt");

		internal static void Open(string path)
		{
			values.Clear();
			file = path;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Uri.UnescapeDataString(p[1]);
				if (p[0] == "i") values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else values[key] = Uri.UnescapeDataString(p[2]);
			}
		}

		public static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, values.Select(kv =>
				(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				(kv.Value is string s ? Uri.EscapeDataString(s) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture))), Encoding.UTF8);
		}

		/// <summary>
		/// Each set or delete writes the whole file at once, while Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object v) { values[key] = v; Save(); }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public class TextAsset : Object { public string text { get; internal set; } public byte[] bytes { get; internal set; } }

	public static class Resources
	{
		static readonly string[] textExt = { ".txt", ".json", ".xml", ".bytes", ".csv" }, imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

		static string Root()
		{
			foreach (string d in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				if (Directory.Exists(Path.Combine(d, "Resources"))) return Path.Combine(d, "Resources");
			return null;
		}

		public static Object Load(string path)
		{
			if (Engine.resources.TryGetValue(path, out Object o) && o) return o;
			string root = Root();
			if (root == null) return null;
			string basePath = Path.Combine(root, path);
			foreach (string ext in textExt)
				if (File.Exists(basePath + ext))
				{
					byte[] b = File.ReadAllBytes(basePath + ext);
					return new TextAsset { name = Path.GetFileName(path), text = Encoding.UTF8.GetString(b), bytes = b };
				}
			foreach (string ext in imageExt)
				if (File.Exists(basePath + ext)) return new Texture2D { name = Path.GetFileName(path) };
			return null;
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object[] FindObjectsOfTypeAll(Type type) =>
			Engine.SceneObjects().Concat(Engine.resources.Values.OfType<GameObject>())
				.SelectMany(g => type.IsAssignableFrom(typeof(GameObject)) ? new Object[] { g } : g.Live.Where(type.IsInstanceOfType).ToArray()).ToArray();
		/// <summary>
		/// Nothing is unloaded here, and the operation comes back already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progressValue = 1f };
	}

	public static class Debug
	{
		static void Write(string s, bool error)
		{
			Engine.Log.Add(s);
			if (error) Engine.Errors.Add(s);
			if (Engine.Echo) (error ? Console.Error : Console.Out).WriteLine(s);
		}
		public static void Log(object message) => Write(message?.ToString() ?? "Null", false);
		public static void LogWarning(object message) => Write(message?.ToString() ?? "Null", false);
		public static void LogError(object message) => Write(message?.ToString() ?? "Null", true);
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Collisions" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
	}

	public static class Profiler
	{
		public static uint usedHeapSize => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
		/// <summary>
		/// This always gives 0, while Unity returns the object's memory size.
		/// </summary>
		public static int GetRuntimeMemorySize(Object o) => 0;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}

	public sealed class Font : Object {}
	public class GUIStyle { public int fontSize { get; set; } public Font font { get; set; } }
	public sealed class GUISkin : Object { public Font font { get; set; } public GUIStyle label { get; set; } = new GUIStyle(); public GUIStyle button { get; set; } = new GUIStyle(); public GUIStyle box { get; set; } = new GUIStyle(); }

	/// <summary>Immediate-mode GUI: Button and HorizontalSlider answer the mouse; labels and boxes are recorded for the host to print.</summary>
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color contentColor { get; set; } = Color.white;
		public static Color color { get; set; } = Color.white;
		/// <summary>What OnGUI drew this frame (labels, boxes, buttons), for the host.</summary>
		public static readonly List<string> Drawn = new List<string>();

		internal static void Reset() { Drawn.Clear(); skin = new GUISkin(); }
		internal static void BeginFrame() => Drawn.Clear();
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		public static void Box(Rect position, string text) => Drawn.Add("box " + text);
		public static void Label(Rect position, string text) => Drawn.Add("label " + text);
		public static void Label(Rect position, Texture image) => Drawn.Add("label [" + image?.name + "]");
		public static void DrawTexture(Rect position, Texture image) => Drawn.Add("texture [" + image?.name + "]");
		public static bool Button(Rect position, string text)
		{
			Drawn.Add("button " + text + " " + position);
			// This is true on any frame the mouse button is released inside the rect, even if the
			// press began elsewhere, while Unity also needs the press to have started on the
			// button.
			return Input.GetMouseButtonUp(0) && position.Contains(Mouse);
		}
		public static bool Button(Rect position, Texture image) => Button(position, "[" + image?.name + "]");
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Drawn.Add("slider " + value.ToString("F2", CultureInfo.InvariantCulture) + " " + position);
			if (Input.GetMouseButton(0) && position.Contains(Mouse) && position.width > 0)
				value = leftValue + Mathf.Clamp01((Mouse.x - position.x) / position.width) * (rightValue - leftValue);
			return value;
		}
	}
}

// The scripts import this namespace (ABaseEnemigo) and use nothing from it.
namespace UnityEngine.SocialPlatforms { internal static class NamespaceAnchor {} }
