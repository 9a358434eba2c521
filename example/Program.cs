/*
 * Drives the game from text commands instead of a player. Main resets the engine with the default
 * PlayerPrefs file, registers the scenes, loads "MainMenu" and steps one frame. It then hands each
 * non-blank line not starting with # to Run, until input ends, a quit is requested or Run returns
 * false. Run turns each command into input state held over a set number of frames, so scripts see
 * a press and a release on separate frames. Look prints what is on screen as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>The host: registers the scenes, loads "MainMenu" and plays the commands read from standard input.</summary>
	public static class Program
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public static void Main(string[] args)
		{
			Engine.Reset(PlayerPrefs.DefaultFile);
			Engine.Echo = true;
			// "-- android": the host is a phone, as the game runs on one (InputManager then reads the touch controls, not the keyboard)
			if (args.Contains("android")) Engine.SetPlatform(RuntimePlatform.Android);
			Scenes.RegisterAll();
			Engine.LoadNow("MainMenu");
			Engine.Step();
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (a.Length == 0 || a[0].StartsWith("#")) continue;
				// A missing argument or an unparsable number only echoes the line with "? "; any
				// other exception ends the program.
				try { if (!Run(a)) break; }
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
			}
		}

		/// <summary>
		/// Invariant culture, so "1.5" parses the same on any system locale.
		/// </summary>
		static float F(string s) => float.Parse(s, Inv);

		/// <summary>Plays one command; false stops the loop.</summary>
		public static bool Run(string[] a)
		{
			switch (a[0])
			{
				case "click":
					var p = new Vector2(F(a[1]), F(a[2]));
					// The button is up for one frame, down for two, then up for two, so scripts
					// that watch for a change see both a press and a release; "click 640 360"
					// takes five frames.
					Input.SetMouse(p, false); Engine.Step();
					Input.SetMouse(p, true); Engine.RunFrames(2);
					Input.SetMouse(p, false); Engine.RunFrames(2);
					break;
				case "key":
					// Holds for 1 frame by default; 0 or negative counts are raised to 1 by
					// Math.Max below.
					int frames = a.Length > 2 ? int.Parse(a[2], Inv) : 1;
					// A name that parses as a KeyCode, in any case, presses that key; any other
					// name is sent as a virtual button, e.g. "key Jump".
					bool isKey = Enum.TryParse(a[1], true, out KeyCode k);
					if (isKey) Input.SetKey(k, true); else Input.SetButton(a[1], true);
					Engine.RunFrames(Math.Max(1, frames));
					if (isKey) Input.SetKey(k, false); else Input.SetButton(a[1], false);
					Engine.Step();
					break;
				case "touch":
					var t = new Vector2(F(a[1]), F(a[2]));
					int hold = a.Length > 3 ? int.Parse(a[3], Inv) : 1;
					// Began for one frame, then hold-1 Stationary frames, then Ended; "touch 100
					// 200 3" gives Began, 2 Stationary, Ended.
					Input.SetTouches(new Touch(0, t, TouchPhase.Began)); Engine.Step();
					for (int i = 1; i < hold; i++) { Input.SetTouches(new Touch(0, t, TouchPhase.Stationary)); Engine.Step(); }
					Input.SetTouches(new Touch(0, t, TouchPhase.Ended)); Engine.Step();
					// An empty touch list afterwards, so the Ended touch does not stay in the
					// list.
					Input.SetTouches(); Engine.Step();
					break;
				case "swipe":
					Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
					int steps = Math.Max(1, a.Length > 5 ? int.Parse(a[5], Inv) : 1);
					Input.SetTouches(new Touch(0, from, TouchPhase.Began)); Engine.Step();
					// Moved points step evenly and the last one lands on `to`; with steps 2 from
					// (0,0) to (100,0) they are (50,0) and (100,0).
					for (int i = 1; i <= steps; i++) { Input.SetTouches(new Touch(0, from + (to - from) * ((float)i / steps), TouchPhase.Moved)); Engine.Step(); }
					Input.SetTouches(new Touch(0, to, TouchPhase.Ended)); Engine.Step();
					Input.SetTouches(); Engine.Step();
					break;
				case "wait": Engine.Run(F(a[1])); break;
				// Scene names may hold spaces, so all remaining words are joined back together.
				case "load": Engine.LoadNow(string.Join(" ", a.Skip(1))); Engine.Step(); break;
				case "scene": Console.WriteLine("scene " + Application.loadedLevelName); break;
				case "look": Console.Write(Look()); break;
				case "quit": return false;
				default: Console.WriteLine("? commands: click X Y | key NAME FRAMES | touch X Y FRAMES | swipe X1 Y1 X2 Y2 FRAMES | wait SECONDS | load NAME | scene | look | quit"); break;
			}
			// A quit requested by a script during the command also stops the loop.
			return !Engine.QuitRequested;
		}

		static string R(Rect r) => string.Format(Inv, "[{0:0} {1:0} {2:0}x{3:0}]", r.x, r.y, r.width, r.height);
		static string V(Vector3 v) => string.Format(Inv, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);

		/// <summary>What a renderer shows: the clip and frame of its sprite animator, or the part of its sheet.</summary>
		static string Showing(Renderer r)
		{
			var a = r.GetComponent<tk2dSpriteAnimator>();
			if (a && a.CurrentClip != null) return string.Format(Inv, "[{0} {1}]", a.CurrentClip.name, a.CurrentFrame);
			Vector2 uv = r.material.mainTextureOffset;
			// A zero offset prints nothing, so a sheet on its first cell reads like a plain
			// renderer.
			return uv.x == 0f && uv.y == 0f ? "" : string.Format(Inv, "[sheet {0:0.00},{1:0.00}]", uv.x, uv.y);
		}

		/// <summary>What a player would see: the enabled GUI textures and texts (screen rects, y from the bottom), what OnGUI drew, the player and the enemies.</summary>
		public static string Look()
		{
			var s = new System.Text.StringBuilder("scene " + Application.loadedLevelName + "\n");
			// Sorted by z, so lower z is listed first.
			foreach (GUITexture g in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)).Cast<GUITexture>().OrderBy(g => g.transform.position.z))
				s.Append("  texture " + g.name + " " + R(g.GetScreenRect()) + (g.texture ? " " + g.texture.name : "") + "\n");
			foreach (GUIText g in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
				s.Append("  text " + g.name + " \"" + g.text + "\" " + R(g.GetScreenRect()) + "\n");
			foreach (string d in GUI.Drawn) s.Append("  gui " + d + "\n");
			Camera cam = Camera.main;
			if (cam)
			{
				s.Append("  camera at " + V(cam.transform.position) + "\n");
				var seen = UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>()
					.Where(r => r.enabled && Mathf.Abs(r.transform.position.x - cam.transform.position.x) < 12f).OrderBy(r => r.transform.position.x).ToList();
				if (seen.Count > 0) s.Append("  in view:" + string.Concat(seen.Select(r => string.Format(Inv, " {0}@{1:0.0}", r.name, r.transform.position.x) + Showing(r))) + "\n");
			}
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player)
			{
				s.Append("  player " + player.name + " at " + V(player.transform.position));
				var pp = player.GetComponent<PlayerPhysics>();
				if (pp) s.Append(" life " + pp.actualPL + "/" + pp.playerLife + " coins " + pp.ammountOfCoins + " score " + pp.ammountOfScore);
				s.Append("\n");
			}
			// fsm is not public, so it is read through reflection; an enemy whose fsm is null
			// shows no state.
			FieldInfo fsm = typeof(EnemyBehaviour).GetField("fsm", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (EnemyBehaviour e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)))
			{
				var m = fsm.GetValue(e) as FSMSystem;
				s.Append("  enemy " + e.name + " at " + V(e.transform.position) + (m != null ? " " + m.CurrentStateID : "") + "\n");
			}
			return s.ToString();
		}
	}
}
