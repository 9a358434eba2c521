/*
 * Drives the menu and in-level UI scenes through a stepped engine, then checks the objects found,
 * PlayerPrefs values, Time.timeScale and the loaded level name. Each test calls World.Fresh, loads
 * a scene with Engine.LoadNow, feeds mouse or key input and advances frames before asserting.
 * Click, ClickOn and Drag turn a screen point into a timed release and press sequence. Level
 * clears the two static pause flags before loading, so a pause left by an earlier test cannot
 * freeze the new level. Almost every test ends by requiring Engine.Errors to be empty, so any
 * logged error fails it even when the visible result looks right.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Main menu, level select, loading screen, sound options, credits, comic, pause, tutorial and ads.</summary>
	public class MenuTests
	{
		// Button points on the 1280x720 screen (mouse y from the bottom), as Example.Scenes places them.
		static readonly Vector2 Play = new Vector2(640, 396), Store = new Vector2(256, 180), Settings = new Vector2(512, 180),
			Credits = new Vector2(768, 180), Quit = new Vector2(1024, 180), QuitSound = new Vector2(960, 518),
			Level1 = new Vector2(320, 504), Level2 = new Vector2(576, 504), Level3 = new Vector2(832, 504), Level21 = new Vector2(320, 360);

		/// <summary>
		/// Releases, presses and releases again at p, one step each, so a handler reacting to
		/// either the down or the up edge sees a full press. The two frames after the last release
		/// give the reaction time to run before the caller asserts.
		/// </summary>
		static void Click(Vector2 p)
		{
			Input.SetMouse(p, false); Engine.Step();
			Input.SetMouse(p, true); Engine.Step();
			Input.SetMouse(p, false); Engine.RunFrames(2);
		}

		/// <summary>
		/// GameObject.Find returns null for a missing or inactive object, so this throws at the
		/// member access instead of returning null.
		/// </summary>
		static GUITexture Gui(string name) => GameObject.Find(name).guiTexture;

		/// <summary>Clicks the middle of a GUITexture of the level (the level scene places them).</summary>
		static void ClickOn(string name)
		{
			// GetScreenRect is in pixels, so the centre is the click point: a rect at x 600 with
			// width 80 is clicked at x 640.
			Rect r = Gui(name).GetScreenRect();
			Click(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
		}

		static void Level()
		{
			// Both flags are static and outlive a scene load, so a pause set by an earlier test
			// would otherwise carry into this level.
			GameManager.pausegame = false;
			levelGUI.pauselevel = false;
			Engine.LoadNow("Level 1.1");
			// One step lets the level's start code run before the caller looks for its objects.
			Engine.Step();
		}

		static void Menu()
		{
			// Reloading the menu before each button gives every click the same start, whatever the
			// last click opened.
			Engine.LoadNow("MainMenu");
			Engine.Step();
		}

		[Fact]
		public void MainMenuButtonsOpenLevelSelectCreditsStoreAndQuit()
		{
			World.Fresh();
			Menu();
			// The level select opens on top of the menu, so its level1 button and the menu's play
			// button are both found.
			Click(Play);
			Assert.NotNull(GameObject.Find("level1"));
			Assert.NotNull(GameObject.Find("play"));
			Menu();
			Click(Credits);
			Assert.NotNull(GameObject.Find("Main Camera(Creditos)"));
			Menu();
			Click(Store);
			Assert.Equal("Store2", Application.loadedLevelName);
			Menu();
			Click(Quit);
			// Quit only sets Engine.QuitRequested, so the test process keeps running after it.
			Assert.True(Engine.QuitRequested);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void UnlockedLevelButtonGoesThroughTheLoadingScreen()
		{
			World.Fresh();
			// With nextLevel at 1, the Level3 button must not react while Level2 must go to the
			// loading scene.
			PlayerPrefs.SetInt("nextLevel", 1);
			Menu();
			Click(Play);
			Click(Level3);
			Assert.Equal("MainMenu", Application.loadedLevelName); // the level select is loaded additively
			Click(Level2);
			Assert.Equal("intermedio", Application.loadedLevelName);
			// Twelve frames let the loading scene finish and switch to Level 1.2.
			Engine.RunFrames(12);
			Assert.Equal("Level 1.2", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LoadingScreenShowsProgressThenLoadsTheSceneAndRemovesTheBanner()
		{
			World.Fresh();
			// The banner is shown before the loading scene starts, so the test can see that scene
			// keep it while loading and remove it afterwards.
			AdManager.ShowBanner();
			LoadScene.SetScene("Level 1.1");
			Engine.LoadNow("intermedio");
			// After five frames the bar has grown and the banner is still there; six more frames
			// finish the load.
			Engine.RunFrames(5);
			var bar = Object.FindObjectOfType<ImgManager>();
			Assert.True(bar.sizePercentY > 0f);
			Assert.True(AdManager.haveBanner());
			Engine.RunFrames(6);
			Assert.Equal("Level 1.1", Application.loadedLevelName);
			Assert.Null(GameObject.Find("loadbar"));
			Assert.False(AdManager.haveBanner());
			Assert.False(GoogleMobileAds.Api.BannerView.All.Last().OnScreen);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Holds the button for two frames and then releases, without Click's leading release, so a
		/// slider can follow the pointer while it is down.
		/// </summary>
		static void Drag(Vector2 p)
		{
			Input.SetMouse(p, true); Engine.RunFrames(2);
			Input.SetMouse(p, false); Engine.Step();
		}

		[Fact]
		public void SettingsSlidersSaveTheVolumesAndSoundsPlayAtThem()
		{
			World.Fresh();
			Menu();
			Click(Settings);
			Assert.True(Gui("backgroundsettings").enabled);
			// The tracks start at x 704 and are 360 pixels long: 704 + 0.25 × 360 = 794 sets a
			// quarter. The row at y 354 sets ambienteSonido and the row at y 288 sets fx, as the
			// asserts below show.
			Drag(new Vector2(704 + 0.25f * 360, 354));
			Drag(new Vector2(704 + 0.75f * 360, 288));
			Click(QuitSound);
			Assert.False(Gui("backgroundsettings").enabled);
			// Compared to two decimals, since a slider set by a pixel position rarely lands
			// exactly on 0.25.
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("ambienteSonido"), 2);
			Assert.Equal(0.75f, PlayerPrefs.GetFloat("fx"), 2);
			var music = GameObject.Find("Main Camera").GetComponent<soundoptions>().soundmenu;
			Assert.True(music.isPlaying);
			Assert.Equal(0.25f, music.volume, 2);

			// A bare object with a SoundManager shows soundPlay taking the saved fx volume 0.75
			// rather than the 0.5 passed in, and playing the clip named in sonidos as a single
			// one-shot.
			var enemy = new GameObject("scarecrow");
			var source = enemy.AddComponent<AudioSource>();
			var sounds = enemy.AddComponent<SoundManager>();
			sounds.sonidos = new[] { new AudioClip { name = "Sonido Scarecrow dañado" } };
			sounds.soundPlay("Sonido Scarecrow dañado", 0.5f, false);
			Assert.Equal(0.75f, source.volume, 2);
			Assert.Equal("Sonido Scarecrow dañado", source.oneShots.Single().name);

			Level();
			// In a level the music lives on the SoundOptions object as soundlevel1, not on the
			// camera, and it picks up the same saved 0.25.
			music = GameObject.Find("SoundOptions").GetComponent<soundoptions>().soundlevel1;
			Assert.True(music.isPlaying);   // the level's music, at the saved volume
			Assert.Equal(0.25f, music.volume, 2);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CreditsScrollAndCloseBackToTheMenu()
		{
			World.Fresh();
			Menu();
			Click(Credits);
			var roll = GameObject.Find("creditsroll").transform;
			float y = roll.position.y;
			// Two seconds of play must move the roll upwards.
			Engine.Run(2f);
			Assert.True(roll.position.y > y);
			// The close button sits at the top right; it removes the credits camera and the menu's
			// play button is back.
			Click(new Vector2(1178, 648));
			Assert.Null(GameObject.Find("Main Camera(Creditos)"));
			Assert.NotNull(GameObject.Find("play"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Comic controls: Next at bottom right, Back at bottom left, Skip at top right.
		/// </summary>
		static readonly Vector2 Next = new Vector2(1178, 58), Back = new Vector2(102, 58), Skip = new Vector2(1178, 662);

		/// <summary>Level 1.1 as a new player meets it, before its intro comic was seen (a level's end clears "cut" again).</summary>
		static PlayerInputs LevelWithIntro()
		{
			// Without "cut" the level opens with its intro comic; skipping writes 1 to it.
			PlayerPrefs.DeleteKey("cut");
			Level();
			// Four frames let the comic appear and the hero spawn.
			Engine.RunFrames(4);
			return GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
		}

		[Fact]
		public void IntroComicPagesOnWithNextAndSkipGivesTheControlsBack()
		{
			World.Fresh();
			PlayerInputs inputs = LevelWithIntro();
			GUITexture page = Gui("panningBackground");
			Assert.Equal("comic1.1_1", page.texture.name);
			Assert.False(inputs.enabled);
			// Twenty seconds with controls off must leave the hero's life at its full 10.
			Engine.Run(20f);   // no enemy reaches the waiting hero
			Assert.Equal(10, inputs.GetComponent<PlayerPhysics>().actualPL);
			Click(Next);
			Assert.Equal("comic1.1_2", page.texture.name);
			Click(Skip);
			Assert.True(inputs.enabled);
			Assert.Null(GameObject.Find("panningBackground"));
			// The comic may exist as the scene object or as a spawned clone, so both names must be
			// gone.
			Assert.Null(GameObject.Find("panningBackground(Clone)"));
			Assert.Equal(1, PlayerPrefs.GetInt("cut"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PauseStopsTimeAndContinueSettingsAndQuitToMenuWork()
		{
			World.Fresh();
			Level();
			// Pausing sets the static flag, stops time at timeScale 0, shows continue and marks
			// the camera's GUIBehaviour as in pause.
			ClickOn("pause");
			Assert.True(GameManager.pausegame);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Gui("continue").enabled);
			Assert.True(GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().inPause);
			ClickOn("continue");
			Assert.False(Gui("continue").enabled);
			Assert.Equal(1f, Time.timeScale);
			ClickOn("pause");
			ClickOn("pause");   // pause again resumes as continue does: the sound comes back
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameObject.FindWithTag("sound").audio.enabled);
			Assert.False(GameObject.Find("Main Camera").audio.mute);
			ClickOn("pause");
			ClickOn("settings");
			Assert.True(Gui("backgroundsettings").enabled);
			ClickOn("quitsound");
			Assert.False(Gui("backgroundsettings").enabled);
			// Quitting to the menu must clear the pause flag and put timeScale back to 1, or the
			// menu would load frozen.
			ClickOn("quitamenu");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.False(GameManager.pausegame);
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Level 1.1 walked right (past the chickens) into its first tutorial trigger; returns its overlay.</summary>
		static GameObject Tutorials()
		{
			Level();
			// The overlay is fetched through the tutorial component now, because GameObject.Find
			// cannot reach it while it is inactive.
			GameObject overlay = Object.FindObjectOfType<tutorial>().guitexture.gameObject;
			Input.SetKey(KeyCode.RightArrow, true);
			// Holds right for at most 600 steps until the overlay turns on; the bound ends a
			// missed trigger, and the caller's assert on activeSelf then fails.
			for (int i = 0; i < 600 && !overlay.activeSelf; i++) Engine.Step();
			Input.SetKey(KeyCode.RightArrow, false);
			Engine.Step();
			return overlay;
		}

		[Fact]
		public void TutorialTriggerPausesWithItsScreenAndSkipClosesIt()
		{
			World.Fresh();
			GameObject overlay = Tutorials();
			var inputs = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			Assert.True(overlay.activeSelf);
			Assert.Equal("tutorialMove", overlay.guiTexture.texture.name);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(inputs.enabled);
			// The trigger spawns both skip buttons; skipping just this screen removes both but
			// leaves the Tuturial object in place, while skip-all removes it.
			Assert.NotNull(GameObject.Find("skipAllTutorials(Clone)"));
			ClickOn("skipTutorial(Clone)");
			Assert.False(overlay.activeSelf);
			Assert.True(inputs.enabled);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(GameObject.Find("skipTutorial(Clone)"));
			Assert.Null(GameObject.Find("skipAllTutorials(Clone)"));
			Assert.NotNull(GameObject.Find("Tuturial"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void BannerAndInterstitialGoThroughTheAdService()
		{
			World.Fresh();
			// A requested banner is loaded but kept off screen until ShowBanner.
			AdManager.RequestBannerAd();
			var preloaded = GoogleMobileAds.Api.BannerView.All.Last();
			Assert.True(preloaded.IsLoaded && !preloaded.OnScreen);
			AdManager.ShowBanner();
			var banner = GoogleMobileAds.Api.BannerView.All.Last();
			Assert.True(banner.OnScreen && AdManager.haveBanner());
			// ShowBanner creates a fresh banner and destroys the preloaded one, so All.Last() is
			// the one on screen.
			Assert.True(preloaded.IsDestroyed);   // the banner it replaces
			AdManager.DeleteBanner();
			Assert.True(banner.IsDestroyed);
			Assert.False(AdManager.haveBanner());

			// One request and one show make exactly one interstitial, which must be on screen.
			AdManager.RequestInterstitialAd();
			AdManager.ShowInterstitialAd();
			var ad = GoogleMobileAds.Api.InterstitialAd.All.Single();
			Assert.True(ad.IsShown);
			ad.Close();
			AdManager.ShowInterstitialAd();
			Assert.False(ad.IsShown);
			Assert.True(GoogleMobileAds.Api.InterstitialAd.All.Last().IsShown);   // a new ad, requested when the last closed
			GoogleMobileAds.Api.InterstitialAd.All.Last().Close();
			// An explicit request followed by a show also ends with the newest interstitial on
			// screen.
			AdManager.RequestInterstitialAd();
			AdManager.ShowInterstitialAd();
			Assert.True(GoogleMobileAds.Api.InterstitialAd.All.Last().IsShown);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ComicBackIsOffOnTheFirstPageAPanMovesAndALevelShowsItOnce()
		{
			World.Fresh();
			LevelWithIntro();
			GUITexture page = Gui("panningBackground");
			// Back on the first page must leave the page unchanged.
			Click(Back);
			Assert.Equal("comic1.1_1", page.texture.name);
			Click(Next);
			float x = page.transform.position.x;
			// The second page pans left by more than 0.4 units within a second.
			Engine.Run(1f);
			Assert.True(page.transform.position.x < x - 0.4f);
			Click(Back);
			Assert.Equal("comic1.1_1", page.texture.name);
			Click(Skip);

			PlayerPrefs.DeleteKey("cut");
			Engine.LoadNow("paneo");   // opened alone, before any player exists
			Engine.RunFrames(3);
			Assert.Empty(Engine.Errors);

			// After the comic scene has run once, loading the level again shows no comic buttons,
			// and the hero's controls are on within seven frames.
			Level();
			Engine.RunFrames(4);
			PlayerInputs inputs = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			Assert.Null(GameObject.Find("nextPanning"));
			Engine.RunFrames(3);
			Assert.True(inputs.enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TutorialSkipAllHidesTheOtherTutorials()
		{
			World.Fresh();
			Tutorials();
			// Skip-all removes the Tuturial object and the skip button and leaves the game
			// unpaused.
			ClickOn("skipAllTutorials(Clone)");
			Assert.Null(GameObject.Find("Tuturial"));
			Assert.Null(GameObject.Find("skipTutorial(Clone)"));
			Assert.False(GameManager.pausegame);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LevelSelectShowsWorldsByNextLevelLocksTheRestAndArmsTheCheckpointReset()
		{
			World.Fresh();
			// nextLevel 3 opens world 2 but not world 3, with level21 open and level22 showing the
			// locked texture; security starts at 2 to see when the reset is armed.
			PlayerPrefs.SetInt("nextLevel", 3);
			PlayerPrefs.SetInt("security", 2);
			Menu();
			Click(Play);
			Assert.Equal(2, PlayerPrefs.GetInt("security")); // additive: "MainMenu" is still the level loaded
			Engine.LoadNow("Selectlevel"); // opened as a level (the editor's load), it arms the reset
			Engine.Step();
			Assert.Equal(1, PlayerPrefs.GetInt("security"));
			Assert.True(Gui("world2").enabled);
			Assert.False(Gui("world3").enabled);
			Assert.Equal("level21", Gui("level21").texture.name);
			Assert.Equal("locked", Gui("level22").texture.name);
			// A click on the locked level22 must leave the level select open.
			Click(new Vector2(576, 360));
			Assert.NotNull(GameObject.Find("level22"));
			Click(Level21);
			// As with any open level, twelve frames through the loading scene reach Level 2.1.
			Engine.RunFrames(12);
			Assert.Equal("Level 2.1", Application.loadedLevelName);
		}

		[Fact]
		public void SoundDefaultsAreWrittenOnceThenReadAndEffectsTakeTheSavedVolume()
		{
			World.Fresh();
			Menu();
			// The first menu load writes the defaults: primeraVez 1 and fx 0.5.
			Assert.Equal(1, PlayerPrefs.GetInt("primeraVez"));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("fx"));
			PlayerPrefs.SetFloat("ambienteSonido", 0.3f);
			PlayerPrefs.SetFloat("fx", 0.2f);
			// A second load reads the saved values rather than writing the defaults again, so the
			// music plays at 0.3.
			Menu();
			Assert.Equal(0.3f, GameObject.Find("Main Camera").GetComponent<soundoptions>().soundmenu.volume);

			// soundFixedPlay sends its clip to the shared object tagged "sound" and not to the
			// caller's own source.
			var shared = new GameObject("Sound");
			shared.tag = "sound";
			shared.AddComponent<AudioSource>();
			var rooster = new GameObject("rooster");
			rooster.AddComponent<AudioSource>();
			var sounds = rooster.AddComponent<SoundManager>();
			sounds.sonidos = new[] { new AudioClip { name = "Sonido efecto Gallo respiración" } };
			sounds.soundFixedPlay("Sonido efecto Gallo respiración", 0.2f, true);
			// An unknown clip name plays nothing, so the rooster's one-shot list stays empty.
			sounds.soundPlay("no such sound", 1f, false);
			Engine.Step();
			Assert.Equal("Sonido efecto Gallo respiración", shared.audio.clip.name);
			Assert.Equal(0.2f, shared.audio.volume);
			Assert.Empty(rooster.audio.oneShots);
		}

		[Fact]
		public void FinalComicThenTheCreditsRollAndTheButtonBackToTheMenu()
		{
			World.Fresh();
			Engine.LoadNow("final");
			Engine.Step();
			Transform roll = GameObject.Find("creditsroll").transform;
			float y = roll.position.y;
			Engine.Run(1f);
			// For its first second the final scene holds the roll still and keeps skipFinal off.
			Assert.Equal(y, roll.position.y);
			Assert.False(Gui("skipFinal").enabled);
			// The first Skip turns skipFinal on and starts the roll; the second Skip returns to
			// the menu.
			Click(Skip);
			Assert.True(Gui("skipFinal").enabled);
			Engine.Run(2f);
			Assert.True(roll.position.y > y);
			Click(Skip);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AdsASceneBannerOutlivesDeleteBannerAndHideBannerRemovesIt()
		{
			World.Fresh();
			// A scene banner is not counted by haveBanner and survives DeleteBanner; only
			// HideBanner destroys it.
			AdManager.ShowBannerEscene();
			var banner = GoogleMobileAds.Api.BannerView.All.Last();
			Assert.False(AdManager.haveBanner());
			AdManager.DeleteBanner();
			Assert.True(banner.OnScreen);
			AdManager.HideBanner();
			Assert.True(banner.IsDestroyed);
		}
	}
}
