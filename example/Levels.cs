using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The levels menuicon loads, in order: GameManager.levelnumber is the index (0-based).</summary>
		public static readonly string[] LevelNames =
			{ "Level 1.1", "Level 1.2", "Level 1.3", "Level 2.1", "Level 2.2", "Level 2.3", "Level 2.4", "Level 3.1", "Level 3.2", "Level 3.3" };

		/// <summary>What FinalPoint of the last level sets as the next scene.</summary>
		public const string AfterLastLevel = "final";

		static void RegisterLevels()
		{
			// HUD icons GUIBehaviour and Casillas load by weapon or carrot name, and GoSignal's shout and arrows: blank placeholders.
			foreach (string n in new[] { "Punch", "Machete", "NullPunch", "Generic", "Carrot Gun", "Submachine Corn", "Rocket",
				"Fire Carrot", "Hulk Carrot", "Ice Carrot", "Electric Carrot", "grito", "goSignalR", "goSignalL" })
				Engine.RegisterResource("GuiLevel/" + n, Blank(n));
			for (int i = 0; i < LevelNames.Length; i++)
			{
				int number = i;
				Engine.RegisterScene(LevelNames[i], () => BuildLevel(number));
			}
		}

		static Texture2D Blank(string name) => new Texture2D { name = name };

		static Texture2D[] Frames(string name, int count)
		{
			var t = new Texture2D[count];
			for (int i = 0; i < count; i++) t[i] = Blank(name + "_" + i);
			return t;
		}

		/// <summary>A GUITexture at a viewport point (x, y; z orders them), sized w x h pixels around it.</summary>
		static GUITexture Gui(string name, float x, float y, float w, float h, float z = 1f, GameObject parent = null)
		{
			var g = new GameObject(name);
			if (parent) g.transform.parent = parent.transform;
			g.transform.position = new Vector3(x, y, z);
			g.transform.localScale = Vector3.zero;
			var t = g.AddComponent<GUITexture>();
			t.texture = Blank(name);
			t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
			return t;
		}

		/// <summary>A named point the scripts find or are given (nothing to see).</summary>
		static GameObject Marker(string name, Vector3 at, GameObject parent = null)
		{
			var g = new GameObject(name);
			if (parent) g.transform.parent = parent.transform;
			g.transform.position = at;
			return g;
		}

		/// <summary>A world object a player sees (a renderer), optionally with a box collider.</summary>
		static GameObject Thing(string name, Vector3 at, Vector3? box = null, bool trigger = false, GameObject parent = null)
		{
			var g = Marker(name, at, parent);
			g.AddComponent<MeshRenderer>();
			if (box.HasValue)
			{
				var c = g.AddComponent<BoxCollider>();
				c.size = box.Value;
				c.isTrigger = trigger;
			}
			return g;
		}

		static T Button<T>(string name, float x, float y, float size, float z = 2f) where T : Component
		{
			GUITexture t = Gui(name, x, y, size * Screen.width / 100f, size * Screen.width / 100f, z);
			return t.gameObject.AddComponent<T>();
		}

		static menuicon MenuButton(string name, float x, float y, float size, float z = 5f)
		{
			var m = Button<menuicon>(name, x, y, size, z);
			m.normal = (Texture2D)m.guiTexture.texture;
			m.over = Blank(name + "_over");
			m.isImgSquare = true;
			m.sizePercentX = m.sizePercentY = size;
			return m;
		}

		static ImgManager Sized(GUITexture t, float percentX, float percentY)
		{
			var m = t.gameObject.AddComponent<ImgManager>();
			m.sizePercentX = percentX;
			m.sizePercentY = percentY;
			m.maxSize = 0.1f; m.amountSpeed = 20f; m.time = 0.5f;
			return m;
		}

		/// <summary>The ERSpawner groups of the level being built, in order along x: GameManager.enemy.</summary>
		static readonly System.Collections.Generic.List<GameObject> groups = new System.Collections.Generic.List<GameObject>();
		/// <summary>How far along x the contents of the level being built reach; the end point comes after them.</summary>
		static float reach;
		/// <summary>What the parts of the level being built add to its "Main Camera" once it stands (a fade, a clip).</summary>
		static System.Action<GameObject> cameraParts;

		/// <summary>Room for the next part of the level being built: width along x after the parts before it; returns where it starts.</summary>
		public static float Room(float width)
		{
			float x = reach;
			reach += width;
			return x;
		}

		/// <summary>An ERSpawner group listed in GameManager.enemy (GameManager hands it the player, it hands him to
		/// its enemies), holding clones of the prefabs under their prefab names at the given points.</summary>
		public static GameObject Group(string name, params (GameObject prefab, Vector3 at)[] enemies)
		{
			var g = new GameObject(name);
			g.AddComponent<ERSpawner>();
			groups.Add(g);
			foreach (var e in enemies) Enemy(e.prefab, e.at, g);
			return g;
		}

		/// <summary>A clone of an enemy's prefab under the prefab's name.</summary>
		public static GameObject Enemy(GameObject prefab, Vector3 at, GameObject parent = null)
		{
			var e = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
			e.name = prefab.name;
			if (parent) e.transform.parent = parent.transform;
			return e;
		}

		/// <summary>A combat arena (InvisibleAreaBehaviour "Arena") in an ERSpawner group listed in GameManager.enemy, its
		/// enemies its children at the points: the player walking into its trigger at triggerX closes the walls
		/// "AreaWall(Clone)1"/"AreaWall(Clone)2" at the screen's edges, which open once its children are gone. An arena
		/// with no enemies of its own (group null) stands in no group.</summary>
		public static InvisibleAreaBehaviour Arena(string group, float triggerX, params (GameObject prefab, Vector3 at)[] enemies)
		{
			var a = new GameObject("Arena");
			if (group != null) a.transform.parent = Group(group).transform;
			a.transform.position = new Vector3(triggerX + 4f, 1f, 0f);
			var area = a.AddComponent<InvisibleAreaBehaviour>();
			area.wallToInstate = Engine.Prefab("AreaWall", w => w.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 8f));
			area.wallTrigger = new GameObject("WallTrigger");
			area.wallTrigger.transform.parent = a.transform;
			area.wallTrigger.transform.position = new Vector3(triggerX, 1f, 0f);
			var box = area.wallTrigger.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 4f, 8f);
			box.isTrigger = true;
			area.wallTrigger.AddComponent<TriggerWallBehaviour>();
			foreach (var e in enemies) Enemy(e.prefab, e.at, a);
			return area;
		}

		/// <summary>What each level holds, part after part along x, by the files beside this one; a boss ends its level.</summary>
		static void Contents(int levelnumber)
		{
			if (levelnumber == 0) Chickens();
			Extras(levelnumber);
			Enemies(levelnumber);
			Mechanics(levelnumber);
			Bosses(levelnumber);
		}

		static partial void Extras(int levelnumber);
		static partial void Enemies(int levelnumber);
		static partial void Mechanics(int levelnumber);
		static partial void Bosses(int levelnumber);

		/// <summary>Level 1.1: two groups, "Enemies1" and "Enemies2", a chicken each, the first out of its reach (8) of the start.</summary>
		static void Chickens()
		{
			float x = Room(16f);
			Group("Enemies1", (Prefabs.Chicken(), new Vector3(x + 4f, 0.5f, 0f)));
			Group("Enemies2", (Prefabs.Chicken(), new Vector3(x + 11f, 0.5f, 0f)));
		}

		/// <summary>
		/// One level: ground, start point "PuntoInicio" with the checkpoint lamp "Semaforo", coins, the level's contents
		/// (Contents: its ERSpawner groups and parts), the end "puntofinal" after them; "Main Camera"
		/// with GameManager, GameCamera, GUIBehaviour, levelGUI; the HUD, pause menu and touch controls the scripts find by name.
		/// </summary>
		public static void BuildLevel(int levelnumber)
		{
			// ---- the world
			groups.Clear();
			reach = 6f;
			cameraParts = null;
			var start = new GameObject("PuntoInicio");
			start.transform.position = new Vector3(0f, 1f, 0f);

			var sound = new GameObject("Sound");
			sound.tag = "sound";
			var music = Music(sound, "level music");
			var menuMusic = Music(sound, "menu music");

			for (int i = 0; i < 3; i++) Coin(new Vector3(3f + i, 1f, 0f));

			Contents(levelnumber);
			var spawners = groups.ToArray();
			var ground = Thing("Ground", new Vector3((reach + 8f) / 2f, -0.5f, 0f), new Vector3(reach + 38f, 1f, 8f));
			ground.layer = 8;
			// The way's bounds round the ground's edges (as "ZWall"/"ZWall2" bound a runner's lanes): the hero can't walk off
			// it; on the "Ignore Raycast" layer, so a touch goes through them
			foreach (var (at, size) in new[] { (new Vector3(-15.5f, 4f, 0f), new Vector3(1f, 10f, 10f)), (new Vector3(reach + 23.5f, 4f, 0f), new Vector3(1f, 10f, 10f)),
				(new Vector3(ground.transform.position.x, 4f, -4.5f), new Vector3(reach + 38f, 10f, 1f)), (new Vector3(ground.transform.position.x, 4f, 4.5f), new Vector3(reach + 38f, 10f, 1f)) })
			{
				var bound = Marker("Bound", at);
				bound.layer = 2;
				bound.AddComponent<BoxCollider>().size = size;
			}

			// The lamp by the start: red "stop" on a fresh start, green "saved" when GameManager moved the start point
			// to a saved checkpoint (nothing in the level is tagged "checkPoint", so it decides at once).
			var lamp = new GameObject("Semaforo");
			lamp.transform.position = new Vector3(-1.5f, 2.5f, 1f);
			var semaforo = lamp.AddComponent<Semaforo>();
			semaforo.luzRoja = Thing("luzRoja", new Vector3(-1.5f, 3f, 1f), parent: lamp);
			semaforo.luzVerde = Thing("luzVerde", new Vector3(-1.5f, 2.5f, 1f), parent: lamp);
			semaforo.stop = Thing("stop", new Vector3(-1.5f, 2f, 1f), parent: lamp);
			semaforo.saved = Thing("saved", new Vector3(-1.5f, 2f, 1f), parent: lamp);
			semaforo.puntoInicio = start;
			semaforo.puntoInicial = start.transform.position.x;

			var end = Thing("puntofinal", new Vector3(reach + 6f, 1f, 0f), new Vector3(1f, 4f, 6f), true);
			end.AddComponent<FinalPoint>().NameNextLevel = levelnumber + 1 < LevelNames.Length ? LevelNames[levelnumber + 1] : AfterLastLevel;

			// ---- the camera: GameManager first, so its Start (load, spawn) runs before GUIBehaviour reads the saved coins
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 3f, -10f);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<AudioSource>();
			var gm = cam.AddComponent<GameManager>();
			gm.player = Prefabs.Player();
			if (levelnumber == 0) Sense(gm.player);
			gm.puntoInicio = start;
			gm.puntoFinal = end;
			gm.levelnumber = levelnumber;
			gm.enemy = spawners;
			cam.AddComponent<GameCamera>().tempControl = true; // steps back 10 on z from the spawn point GameManager puts it at
			var gui = cam.AddComponent<GUIBehaviour>();
			cam.AddComponent<SaveStoreUpgrade>();
			cameraParts?.Invoke(cam);

			// ---- the HUD
			var life = Gui("LifeBar", 0.15f, 0.93f, 300f, 40f).gameObject.AddComponent<BarSpriteAnimator>();
			life.img = Frames("LifeBar", 10);
			GUITexture bossBar = Gui("enemyLife", 0.5f, 0.85f, 300f, 30f, 2f);   // the boss bar: hidden until a boss or the eye shows it
			bossBar.enabled = false;
			bossBar.gameObject.AddComponent<BarSpriteAnimator>().img = Frames("enemyLife", 100);
			gui.coinPicture = Gui("coinPicture", 0.27f, 0.84f, 40f, 40f);
			gui.gunIcon = Gui("gunIcon", 0.06f, 0.8f, 80f, 80f);
			gui.backRangeAmmo = Gui("backRangeAmmo", 0.9f, 0.8f, 100f, 80f, 1f);
			gui.gunRangeIcon = Gui("gunRangeIcon", 0.9f, 0.8f, 80f, 80f, 2f);

			GUITexture carrotBack = Gui("carrotBackground", 0.5f, 0.93f, 220f, 40f, 1f);
			carrotBack.enabled = false;
			Sized(carrotBack, 17f, 5.5f);
			GUITexture bar = Gui("carriotBar", 0.5f, 0.93f, 200f, 30f, 2f);
			bar.enabled = false;   // shown with its background while a carrot is held (GameManager.SetColorCarrot)
			var carrots = bar.gameObject.AddComponent<BarSpriteAnimator>();
			carrots.img = Frames("carriotBar", 20);
			carrots.enemys = spawners.Length;
			Sized(bar, 15.6f, 4.2f);
			GUITexture icon = Gui("carrotIcon", 0.62f, 0.93f, 60f, 60f, 3f);
			gui.carrotIcon = icon;
			Sized(icon, 4.7f, 4.7f).isImgSquare = true;
			var click = icon.gameObject.AddComponent<ClickCarrot>();
			click.sprite = Engine.Prefab("FireSprite", p => p.AddComponent<MeshRenderer>());
			click.fire = Engine.Prefab("FireCarrotEffect", p => p.AddComponent<MeshRenderer>());
			foreach (string n in new[] { "carrotAnim", "carrotAnimLoop" })
			{
				GUITexture a = Gui(n, 0.62f, 0.93f, 90f, 90f, 2.5f);   // under the icon, which takes the tap
				a.enabled = false;
				var tiled = a.gameObject.AddComponent<GUITiled>();
				tiled.sprites = Frames(n, 6);
				tiled.fps = 12;
				tiled.isOnce = n == "carrotAnim";
				if (n == "carrotAnimLoop") Sized(a, 7f, 7f).isImgSquare = true;
			}

			var slots = new GameObject("Casillas");   // the slots' parent: the copies a slot opens go under it
			foreach (bool range in new[] { false, true })
			{
				var slot = Gui(range ? "CasillaRange" : "Casilla", range ? 0.14f : 0.06f, 0.65f, 64f, 64f, 2f, slots).gameObject.AddComponent<Casillas>();
				slot.original = true;
				slot.isRange = range;
				slot.idType = range ? 1 : 0;
				slot.isImgSquare = true;
				slot.sizePercentX = slot.sizePercentY = 5f;
			}

			// ---- pause menu (levelGUI on the camera, menuicon buttons by name) and its sound settings
			var pauseMenu = cam.AddComponent<levelGUI>();
			pauseMenu.pause = MenuButton("pause", 0.95f, 0.92f, 5f).guiTexture;
			pauseMenu.backgroundpause = Gui("backgroundpause", 0.5f, 0.5f, 700f, 500f, 4f);
			pauseMenu.box = MenuButton("zbox", 0.72f, 0.78f, 4f).guiTexture;
			pauseMenu.continuebut = MenuButton("continue", 0.5f, 0.62f, 10f).guiTexture;
			pauseMenu.settings = MenuButton("settings", 0.5f, 0.48f, 10f).guiTexture;
			pauseMenu.coins = MenuButton("coins", 0.4f, 0.34f, 6f).guiTexture;
			pauseMenu.exit = MenuButton("quitamenu", 0.6f, 0.34f, 6f).guiTexture;
			var settings = new GameObject("SoundOptions").AddComponent<soundoptions>();
			settings.inlevel1 = true;
			settings.soundlevel1 = music;
			settings.soundmenu = menuMusic;
			settings.soundTex = new GUISkin();
			settings.backgroundsettings = Gui("backgroundsettings", 0.5f, 0.5f, 600f, 400f, 6f);
			settings.setup = Gui("setup", 0.5f, 0.62f, 300f, 60f, 7f);
			settings.exit = MenuButton("quitsound", 0.7f, 0.72f, 4f, 7f).guiTexture;

			// ---- touch controls InputManager finds by name (read on phones; the d-pad is also polled in the editor)
			Gui("Joy", 0.12f, 0.18f, 160f, 160f).gameObject.AddComponent<JoyPad>();
			Button<DirectionalButtons>("RightButton", 0.28f, 0.12f, 6f);
			Button<DirectionalButtons>("LeftButton", 0.2f, 0.12f, 6f);
			Button<DirectionalButtons>("UpButton", 0.24f, 0.22f, 6f);
			Button<DirectionalButtons>("DownButton", 0.24f, 0.04f, 6f);
			Button<TouchLogic>("JumpButton", 0.9f, 0.14f, 8f).gameObject.AddComponent<TouchButtonBehaviour>();
			Button<TouchLogic>("ExitButton", 0.8f, 0.08f, 6f);
			Button<TouchLogic>("ZanahoriaButton", 0.8f, 0.24f, 6f);
			var joyGuard = new GameObject("JoyProtected");   // in front of the world, over the joystick and arrows
			joyGuard.transform.position = new Vector3(0f, 0f, -9f);
			joyGuard.AddComponent<BoxCollider>().size = new Vector3(7.2f, 9.2f, 1f);
			joyGuard.AddComponent<JoyProtected>();
			var gestures = new GameObject("TapGestures");
			gestures.AddComponent<TapRecognizer>();
			gestures.AddComponent<SwipeRecognizer>();
			gestures.AddComponent<LongPressRecognizer>();
			gestures.AddComponent<FingerDownDetector>();
			gestures.AddComponent<FingerUpDetector>();
			gestures.AddComponent<ScreenRaycaster>();
			gestures.AddComponent<FingerMotionDetector>();
			// The swipe's trail: a dot where the finger moves, gone after a moment
			gestures.AddComponent<GestureManager>().SwEffect = Engine.Prefab("SwEffect", e =>
			{
				e.transform.localScale = Vector3.zero;
				var dot = e.AddComponent<GUITexture>();
				dot.texture = Blank("SwEffect");
				dot.pixelInset = new Rect(-12f, -12f, 24f, 24f);
				e.AddComponent<SwLifeEffect>().time = 0.2f;
			});
		}

		static void Coin(Vector3 at)
		{
			var coin = Thing("Coin", at, null);
			var c = coin.AddComponent<SphereCollider>();
			c.isTrigger = true;
			coin.AddComponent<CoinBehaviour>().particle = Engine.Prefab("CoinParticle", p => p.AddComponent<DeadParticle>().timeParticle = 0.5f);
		}
	}
}
