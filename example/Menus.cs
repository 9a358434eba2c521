using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menus: "MainMenu" (buttons play, store, settings, credits, quit; the sound settings panel), "Selectlevel"
		/// (loaded additively over it: one button per level), "intermedio" (the loading screen), "creditos" (loaded
		/// additively: scrolling credits under "Main Camera(Creditos)" with a close button), "final" (the ending comic,
		/// then the credits and a button back to the menu) and "paneo" (loaded additively by instancePanning: the comic
		/// player "CameraPanning"). Also the resources these scripts load: "GuiLevel/negro" and the tutorial's skip buttons.
		/// GUITexture points are viewport units (1280x720: play at (640, 396), level1 at (320, 504)).
		/// </summary>
		static void RegisterMenus()
		{
			Engine.RegisterResource("GuiLevel/negro", new Texture2D { name = "negro" });
			Engine.RegisterResource("GuiLevel/skipTutorial", SkipPrefab("skipTutorial", false));
			Engine.RegisterResource("GuiLevel/skipAllTutorials", SkipPrefab("skipAllTutorials", true));
			Engine.RegisterScene("MainMenu", BuildMainMenu);
			Engine.RegisterScene("Selectlevel", BuildSelectLevel);
			Engine.RegisterScene("intermedio", BuildLoading);
			Engine.RegisterScene("creditos", BuildCredits);
			Engine.RegisterScene("final", BuildFinal);
			Engine.RegisterScene("paneo", BuildPaneo);
		}

		static Texture2D MenuTex(string name) => new Texture2D { name = name };

		/// <summary>A GUITexture at a viewport point (z orders them: higher on top), sized only by its pixel inset.</summary>
		static GUITexture MenuGui(string name, float x, float y, float z, float wPercent = 0f, float hPercent = 0f, Transform parent = null)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.parent = parent;
			g.transform.position = new Vector3(x, y, z);
			g.transform.localScale = Vector3.zero;
			var t = g.AddComponent<GUITexture>();
			t.texture = MenuTex(name);
			float w = Screen.width * wPercent / 100f, h = Screen.height * hPercent / 100f;
			t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
			return t;
		}

		/// <summary>A menuicon button: it acts by its GUITexture name and sizes itself from the percents.</summary>
		static menuicon MenuIcon(string name, float x, float y, float z, float wPercent, float hPercent, string look = null)
		{
			GUITexture t = MenuGui(name, x, y, z);
			if (look != null) t.texture = MenuTex(look);
			var b = t.gameObject.AddComponent<menuicon>();
			b.normal = MenuTex(name);
			b.over = MenuTex(name + "_over");
			b.sizePercentX = wPercent;
			b.sizePercentY = hPercent;
			return b;
		}

		/// <summary>A comic button (next, back, skip, close, back to menu) with its three looks.</summary>
		static ButtonsPanning ComicButton(string name, float x, float y, float z, Transform parent = null)
		{
			GUITexture t = MenuGui(name, x, y, z, 8f, 10f, parent);
			var b = t.gameObject.AddComponent<ButtonsPanning>();
			b.normal = t.texture as Texture2D;
			b.over = MenuTex(name + "_over");
			b.inactive = MenuTex(name + "_inactive");
			return b;
		}

		static AudioSource Music(GameObject g, string clip)
		{
			var a = g.AddComponent<AudioSource>();
			a.clip = new AudioClip { name = clip };
			a.loop = true;
			return a;
		}

		static void BuildMainMenu()
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			// the sound settings panel, hidden until "settings": both music sources, the panel, its texts, the close button
			var so = cam.AddComponent<soundoptions>();
			so.inmenu = true;
			so.soundmenu = Music(cam, "menu music");
			so.soundlevel1 = Music(cam, "level music");
			so.soundTex = new GUISkin();
			so.backgroundsettings = MenuGui("backgroundsettings", 0.5f, 0.5f, 2f, 60f, 60f);
			so.setup = MenuGui("setup", 0.35f, 0.5f, 2.5f, 20f, 30f);
			so.exit = MenuIcon("quitsound", 0.75f, 0.72f, 3f, 6f, 8f).guiTexture;

			GUITexture background = MenuGui("background", 0.5f, 0.5f, 0f);
			background.gameObject.AddComponent<newImgMenu>();
			var m = new GameObject("menu").AddComponent<menu>();
			m.background = background;
			m.play = MenuIcon("play", 0.5f, 0.55f, 1f, 20f, 14f).guiTexture;
			m.store = MenuIcon("store", 0.2f, 0.25f, 1f, 12f, 10f).guiTexture;
			m.setting = MenuIcon("settings", 0.4f, 0.25f, 1f, 12f, 10f).guiTexture;
			MenuIcon("credits", 0.6f, 0.25f, 1f, 12f, 10f);
			m.quit = MenuIcon("quit", 0.8f, 0.25f, 1f, 12f, 10f).guiTexture;
		}

		/// <summary>Level buttons in rows by world (locked ones keep the "locked" look); world2/world3 are the row titles.</summary>
		static void BuildSelectLevel()
		{
			var s = new GameObject("selectlevel").AddComponent<selectlevel>();
			s.background = MenuGui("backgroundlevels", 0.5f, 0.5f, 5f, 100f, 100f);
			s.world2 = MenuGui("world2", 0.1f, 0.5f, 6f, 10f, 8f);
			s.world3 = MenuGui("world3", 0.1f, 0.3f, 6f, 10f, 8f);
			s.l11 = MenuIcon("level1", 0.25f, 0.7f, 7f, 10f, 12f).guiTexture;
			s.l12 = MenuIcon("level2", 0.45f, 0.7f, 7f, 10f, 12f, "locked").guiTexture;
			s.l13 = MenuIcon("level3", 0.65f, 0.7f, 7f, 10f, 12f, "locked").guiTexture;
			string[] row2 = { "level21", "level22", "level23", "level24" }, row3 = { "level31", "level32", "level33" };
			for (int i = 0; i < row2.Length; i++) MenuIcon(row2[i], 0.25f + 0.2f * i, 0.5f, 7f, 10f, 12f, "locked");
			for (int i = 0; i < row3.Length; i++) MenuIcon(row3[i], 0.25f + 0.2f * i, 0.3f, 7f, 10f, 12f, "locked");
		}

		/// <summary>The loading screen: the progress bar (ImgManager), a text and "AnimatedSprite" with Nice's attack clip.</summary>
		static void BuildLoading()
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			var load = new GameObject("intermedio").AddComponent<IntermedioBehaviour>();
			load.loadTexture = MenuGui("loadbar", 0.5f, 0.1f, 1f);
			load.loadTexture.gameObject.AddComponent<ImgManager>().sizePercentX = 60f;
			var text = new GameObject("loadtext");
			text.transform.position = new Vector3(0.5f, 0.2f, 1f);
			text.transform.localScale = Vector3.zero;
			load.text = text.AddComponent<GUIText>();
			load.text.text = "Loading...";
			new GameObject("AnimatedSprite").AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(
				new tk2dSpriteAnimationClip("nice_basic_attack1", 8, 15f, tk2dSpriteAnimationClip.WrapMode.Loop));
		}

		/// <summary>The credits image: creditos places it by local position (its start is the top of the credits at the
		/// top of the screen) and scrolls it up; the parent puts local (15.97, -7.41) at the viewport point (0.5, -0.5).</summary>
		static creditos CreditsRoll(string rootName)
		{
			var root = new GameObject(rootName);
			root.transform.position = new Vector3(-15.47f, 6.91f, 0f);
			var roll = MenuGui("creditsroll", 0f, 0f, 0f, 80f, 300f, root.transform);
			var img = roll.gameObject.AddComponent<creditosIMG>();
			img.sizePercentX = 80f;
			img.sizePercentY = 300f;
			img.imgIpad = MenuTex("credits_ipad");
			img.imgIphone = MenuTex("credits_iphone");
			return roll.gameObject.AddComponent<creditos>();
		}

		static void BuildCredits()
		{
			creditos roll = CreditsRoll("Main Camera(Creditos)");
			roll.transform.parent.gameObject.AddComponent<Camera>();
			ComicButton("closecredits", 0.92f, 0.9f, 20f, roll.transform.parent).isCredits = true;
		}

		/// <summary>The comic player of a scene: the background it pans and the next, back and skip buttons.</summary>
		static Panning Comic(GameObject host, string background, Texture2D[] images, int[] types, float[] speeds)
		{
			MenuGui(background, 0.5f, 0.5f, 12f).texture = null;
			var p = host.AddComponent<Panning>();
			p.images = images;
			p.panningType = types;
			p.panningSpeed = speeds;
			ComicButton("beforePanning", 0.08f, 0.08f, 20f);
			ComicButton("nextPanning", 0.92f, 0.08f, 20f);
			ComicButton("skipPanning", 0.92f, 0.92f, 20f);
			return p;
		}

		/// <summary>After the last boss: the ending comic on "Main Camera", then the credits roll and the button to the menu.</summary>
		static void BuildFinal()
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Comic(cam, "panningBackground2", new[] { MenuTex("ending1"), MenuTex("ending2"), MenuTex("ending3") },
				new[] { 0, 1, 3 }, new[] { 0f, 0.5f, 0.5f }).isCredits = true;
			CreditsRoll("credits");
			var toMenu = ComicButton("skipFinal", 0.92f, 0.92f, 21f);
			toMenu.isFinal = true;
			toMenu.guiTexture.enabled = false;
		}

		/// <summary>"CameraPanning" with an empty comic: one blank page slot and no pan types. Its Start then keeps the
		/// buttons (with no pages it hides them for good) and its Begin waits until the level's instancePanning hands
		/// over the pages, pan types and speeds.</summary>
		static void BuildPaneo()
		{
			var cam = new GameObject("CameraPanning");
			cam.AddComponent<Camera>();
			Comic(cam, "panningBackground", new Texture2D[1], new int[0], new float[0]);
		}

		/// <summary>A tutorial skip button (skiptutorial), instantiated at the bottom of the screen by tutorial.</summary>
		static GameObject SkipPrefab(string name, bool all)
		{
			return Engine.Prefab(name, g =>
			{
				g.transform.localScale = Vector3.zero;
				g.AddComponent<GUITexture>().texture = MenuTex(name);
				var s = g.AddComponent<skiptutorial>();
				s.normal = MenuTex(name);
				s.over = MenuTex(name + "_over");
				s.sizePercentX = 15f;
				s.sizePercentY = 10f;
				s.isTheFirst = all;
			});
		}
	}
}
