/*
 * Drives the example's level scenes through the test engine and checks what a player would see:
 * the spawn point, the HUD textures and labels, the PlayerPrefs keys written by checkpoints and
 * the end point, scene changes, enemy drops, timed effects and debug log lines. Small static
 * helpers wrap the engine's frame stepping and fake input. Level loads a scene and runs one frame,
 * Hold presses a key for a count of frames, Click presses the mouse at a GUI texture's centre, and
 * RunUntil steps until a condition holds. Every fact calls World.Fresh first and only then seeds
 * prefs and loads, because the scene reads those prefs while it loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Level core, checkpoints and saving, finishing a level, coins and score, scenery,
	/// developer spawner and debug helpers: played in the example's level scene.</summary>
	public class LevelTests
	{
		/// <summary>
		/// Looks the player up by its instance name on every call, so callers get whichever
		/// instance exists now (a new one after a restart), or null, which is false as a condition,
		/// while none exists.
		/// </summary>
		static GameObject Player() => GameObject.Find("Player (Clone)");
		static GameManager Manager() => GameObject.Find("Main Camera").GetComponent<GameManager>();
		/// <summary>
		/// Gives the name of the GUI texture's current image, or null when it has none, for
		/// comparing against names such as "LifeBar_9" or a weapon's name plus "(Clone)".
		/// </summary>
		static string Tex(string name) => GameObject.Find(name).guiTexture.texture?.name;
		/// <summary>
		/// GameObject.Find skips inactive objects, so this is also false for an object that exists
		/// but is switched off; the checkpoint facts use it to tell which lights and signs are
		/// showing.
		/// </summary>
		static bool On(string name) => GameObject.Find(name) != null;

		static void Level(string name = "Level 1.1")
		{
			Engine.LoadNow(name);
			// One Step after the load lets the scene's start code run before any assertion reads
			// its state.
			Engine.Step();
		}

		static void Hold(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			Engine.RunFrames(frames);
			Input.SetKey(key, false);
			// The extra Step after the release lets scripts see the key go up.
			Engine.Step();
		}

		static void Click(string guiName)
		{
			Rect r = GameObject.Find(guiName).guiTexture.GetScreenRect();
			// Clicks the middle of the texture's screen rectangle, so the hit test does not depend
			// on the texture's exact edges.
			var at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			// Up, then down, then up again, so the press is seen as a fresh edge even if the mouse
			// was already down; the two closing frames let the handler act and any scene load it
			// starts take place.
			Input.SetMouse(at, false); Engine.Step();
			Input.SetMouse(at, true); Engine.Step();
			Input.SetMouse(at, false); Engine.RunFrames(2);
		}

		static void RunUntil(System.Func<bool> done, int frames = 600)
		{
			// The condition is checked before each step, so nothing is stepped once it holds; the
			// cap defaults to 600 frames.
			for (int i = 0; i < frames && !done(); i++) Engine.Step();
			// Asserting after the loop makes a timeout fail the fact instead of going on silently.
			Assert.True(done());
		}

		/// <summary>A blow of an enemy's hit box (tag EnemyHurt, the enemy's damagePower) on the player.</summary>
		static void HitPlayer(int damage)
		{
			var hit = new GameObject("EnemyHit");
			// The object stays inactive until its tag, trigger collider and damagePower are all
			// set, so the player's trigger sees a complete hit box the moment it is switched on.
			hit.SetActive(false);
			hit.tag = "EnemyHurt";
			hit.AddComponent<BoxCollider>().isTrigger = true;
			hit.AddComponent<EnemyBehaviour>().damagePower = damage;
			hit.transform.position = Player().transform.position;
			hit.SetActive(true);
			// One step gives the trigger contact, and destroying the box right after it means the
			// player takes exactly one blow.
			Engine.Step();
			Object.Destroy(hit);
		}

		/// <summary>Punches the chicken of the first group, walking 3 on into its sight and waiting for it to come, until it dies.</summary>
		static void PunchFirstChicken()
		{
			GameObject chicken = GameObject.Find("Enemies1").transform.GetChild(0).gameObject;
			// Thirty frames of walking right bring the player into the chicken's sight.
			Hold(KeyCode.RightArrow, 30);
			// Unity objects test false once destroyed, so the loop stops as soon as the chicken
			// dies, after at most 60 punches.
			for (int i = 0; i < 60 && chicken; i++)
			{
				Input.SetButton("Fire1", true); Engine.Step();
				// Releasing Fire1 and waiting five frames makes each press a new one instead of a
				// held button.
				Input.SetButton("Fire1", false); Engine.RunFrames(5);
			}
			Assert.False(chicken);
		}

		[Fact]
		public void LevelSpawnsThePlayerAtTheStartTheCameraFollowsAndTheHudShowsLifeCoinsScoreAmmoWeapon()
		{
			World.Fresh();
			Level();

			GameObject player = Player();
			Assert.Equal("Player", player.tag);
			// The player starts at the level's start, x 0.
			Assert.Equal(0f, player.transform.position.x, 2);
			var pi = player.GetComponent<PlayerInputs>();
			// The bar's image index is one below the life value, so a life of 10 shows LifeBar_9.
			Assert.Equal("LifeBar_" + (player.GetComponent<PlayerPhysics>().actualPL - 1), Tex("LifeBar"));
			Assert.Equal(pi.weapons[0].GetComponent<BasicWeaponBehaviour>().weaponName + "(Clone)", Tex("gunIcon"));
			Assert.Equal(pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponName + "(Clone)", Tex("gunRangeIcon"));
			int ammo = pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo;
			// The HUD draws its labels in the order coins, score and ranged ammo, all zero except
			// the starting ammo.
			Assert.Equal(new[] { "label 0", "label 0", "label " + ammo }, GUI.Drawn.Where(d => d.StartsWith("label")));

			Hold(KeyCode.RightArrow, 50);
			Engine.Step();
			Transform cam = GameObject.Find("Main Camera").transform;
			// Fifty frames of walking should put the player about 5 units along (roughly 0.1 per
			// frame), hence the range of 3.5 to 5.5.
			Assert.InRange(player.transform.position.x, 3.5f, 5.5f);
			Assert.InRange(cam.position.x, player.transform.position.x - 0.5f, player.transform.position.x + 0.5f);
			// The camera keeps 3 units above the player and sits at z -10.
			Assert.Equal(player.transform.position.y + 3f, cam.position.y, 1);
			Assert.Equal(-10f, cam.position.z, 2);
			Assert.Equal(cam.position.x - 6.35f, GameObject.Find("JoyProtected").transform.position.x, 1);
			// The level's first three coins lie on this stretch of path.
			Assert.Equal(3, GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().AmmountOfCoins);
			int life = player.GetComponent<PlayerPhysics>().actualPL;
			HitPlayer(2);
			// A blow of 2 lowers life by 2, and the image is one below life: life 10 goes from
			// LifeBar_9 to LifeBar_7, which is life - 3.
			Assert.Equal("LifeBar_" + (life - 3), Tex("LifeBar"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheHudStartsFromTheSavedCoinsAndScoreGameManagerLoadsBeforeItsFirstFrame()
		{
			World.Fresh();
			PlayerPrefs.SetInt("coins", 7);
			PlayerPrefs.SetInt("score", 40);
			// Level 2.1 has levelnumber 3, and the first HUD draw already shows the seeded 7 coins
			// and 40 score.
			Level("Level 2.1");

			Assert.Equal(3, Manager().levelnumber);
			Assert.Equal(7, Player().GetComponent<PlayerPhysics>().ammountOfCoins);
			Assert.Equal(new[] { "label 7", "label 40" }, GUI.Drawn.Where(d => d.StartsWith("label")).Take(2));
		}

		[Fact]
		public void ACheckpointSavesAndARestartAfterDeathComesBackThereWithTheSavedCoins()
		{
			World.Fresh();
			Level();
			// Before any save, luzRoja and stop show, while luzVerde and saved are hidden.
			Assert.True(On("luzRoja") && On("stop"));
			Assert.False(On("luzVerde") || On("saved"));
			Hold(KeyCode.RightArrow, 110);
			Assert.Equal(3, Player().GetComponent<PlayerPhysics>().ammountOfCoins);

			Manager().checkPointUpdate();   // what a checkpoint does (FinalPoint is its only caller in the game)
			Vector3 saved = Player().transform.position;
			PlayerInputs pi = Player().GetComponent<PlayerInputs>();
			// The inventory snapshot is the weapon, ranged weapon and carrot names joined in one
			// string, so a restart can be compared to it in order.
			string inventory = string.Join(",", pi.weapons.Concat(pi.weapons2).Concat(pi.carrots).Select(w => w.name));
			// The save stores a height one unit above the player's current position.
			Assert.Equal(saved.y + 1, PlayerPrefs.GetFloat("positionplayery"), 3);
			Assert.Equal(1, PlayerPrefs.GetInt("playercome"));
			Assert.Equal(1, PlayerPrefs.GetInt("SP"));

			Hold(KeyCode.RightArrow, 30);
			// A blow of 10 is enough to kill the player.
			HitPlayer(10);
			Assert.True(Player().GetComponent<PlayerInputs>().isDie);
			// Waits for a new player to be back at the saved x with the 3 saved coins.
			RunUntil(() => Player() && Player().GetComponent<PlayerPhysics>().ammountOfCoins == 3 && Player().transform.position.x < saved.x + 0.5f, 200);

			Assert.Equal(saved.x, GameObject.Find("PuntoInicio").transform.position.x, 3);
			Assert.Equal(saved.y + 1, GameObject.Find("PuntoInicio").transform.position.y, 3);
			pi = Player().GetComponent<PlayerInputs>();
			Assert.Equal(inventory, string.Join(",", pi.weapons.Concat(pi.weapons2).Concat(pi.carrots).Select(w => w.name)));
			// After the restart, the group already passed (Enemies1) is gone, while the group
			// ahead stays and targets the new player.
			Assert.False(On("Enemies1"));
			Assert.True(On("Enemies2"));
			Assert.Same(Player(), GameObject.Find("Enemies2").transform.GetChild(0).GetComponent<EnemyBehaviour>().objective);
			Assert.True(On("luzVerde") && On("saved"));
			Assert.False(On("luzRoja") || On("stop"));
		}

		[Fact]
		public void EnteringFromTheLevelSelectClearsTheCheckpointOnceSoTheLevelStartsAnew()
		{
			World.Fresh();
			PlayerPrefs.SetFloat("positionplayerx", 12f);
			PlayerPrefs.SetFloat("positionplayery", 2f);
			PlayerPrefs.SetInt("playercome", 1);
			// With playercome and security both 1, the first load ignores the saved position and
			// moves security on to 2.
			PlayerPrefs.SetInt("security", 1);
			Level();
			Assert.Equal(0f, Player().transform.position.x, 2);
			Assert.True(On("Enemies1"));
			Assert.Equal(2, PlayerPrefs.GetInt("security"));

			PlayerPrefs.SetFloat("positionplayerx", 12f);
			PlayerPrefs.SetFloat("positionplayery", 2f);
			// The second load, with the same position keys, puts the player at the saved x 12.
			Level();
			Assert.Equal(12f, Player().transform.position.x, 1);
		}

		[Fact]
		public void TheEndPointUnlocksTheNextLevelOpensTheStoreAndItsExitGoesOnToTheNextLevel()
		{
			World.Fresh();
			Level();
			Input.SetKey(KeyCode.RightArrow, true);
			// With right held, the player reaches the tutorial skip button and then the end point;
			// the store may take up to 1000 frames.
			RunUntil(() => On("skipAllTutorials(Clone)"));
			Click("skipAllTutorials(Clone)");
			RunUntil(() => Application.loadedLevelName == "Store2", 1000);
			Assert.Contains("label 3", GUI.Drawn);   // the end point's cleanup spares the camera: its HUD is up until the load
			Input.SetKey(KeyCode.RightArrow, false);
			Engine.Step();

			// The end point unlocks level 1, keeps the 3 coins, queues Level 1.2 and clears the
			// checkpoint position.
			Assert.Equal(1, PlayerPrefs.GetInt("nextLevel"));
			Assert.Equal(3, PlayerPrefs.GetInt("coins"));
			Assert.Equal("Level 1.2", LoadScene.GetScene());
			Assert.False(PlayerPrefs.HasKey("positionplayerx"));

			Click("exit");
			RunUntil(() => Application.loadedLevelName == "Level 1.2" && Player());
			// Level 1.2 reports levelnumber 1.
			Assert.Equal(1, Manager().levelnumber);
			Assert.Equal(3, Player().GetComponent<PlayerPhysics>().ammountOfCoins);
			Assert.Single(Object.FindObjectsOfType(typeof(FinalPoint)));   // Level 1.1's end point did not come along
		}

		[Fact]
		public void ReplayingAnEarlierLevelUnlocksNothingAndTheStoreOpenedFromTheMenuExitsToTheMenu()
		{
			World.Fresh();
			PlayerPrefs.SetInt("nextLevel", 3);
			Level();
			// nextLevel is already 3, above this level, so unlocking leaves it at 3.
			Manager().UnlockLevel();
			Assert.Equal(3, PlayerPrefs.GetInt("nextLevel"));

			LoadScene.SetScene("Level 1.2");   // as the end point of a level sets it
			// The intermedio scene goes on to whatever scene LoadScene holds.
			Engine.LoadNow("intermedio");
			RunUntil(() => Application.loadedLevelName == "Level 1.2");
			Engine.LoadNow("MainMenu");
			Engine.Step();
			// When opened from the menu, the store's exit leads back to the menu within 20 frames.
			Click("store");
			Assert.Equal("Store2", Application.loadedLevelName);
			Click("exit");
			RunUntil(() => Application.loadedLevelName == "MainMenu", 20);
		}

		[Fact]
		public void ADefeatedChickenGivesScoreFillsTheCarrotBarAndDropsACoinThePlayerPicksUp()
		{
			World.Fresh();
			Level();
			// The score value is read before the punches, because the chicken is destroyed
			// afterwards.
			int points = GameObject.Find("Enemies1").transform.GetChild(0).GetComponent<EnemyBehaviour>().scorePoints;
			PunchFirstChicken();

			PlayerPhysics pp = Player().GetComponent<PlayerPhysics>();
			Assert.Equal(points, pp.ammountOfScore);
			Assert.Equal(points, GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().AmmountOfScore);
			// One chicken fills the carrot bar to index 10.
			Assert.Equal(10, GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index);
			GameObject coin = GameObject.Find("Coin(Clone)");
			Assert.NotNull(coin);
			Assert.NotNull(GameObject.Find("explosion(Clone)"));

			float dx = coin.transform.position.x - Player().transform.position.x;
			int coins = pp.ammountOfCoins;
			// At about 0.1 units per frame, a coin 1.25 units away takes ceil(12.5) = 13 frames of
			// walking.
			Hold(dx > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow, (int)System.Math.Ceiling(System.Math.Abs(dx) / 0.1f));
			Assert.Null(GameObject.Find("Coin(Clone)"));
			Assert.True(pp.ammountOfCoins > coins);   // with any of the level's coins on the way
			Assert.Contains("label " + pp.ammountOfCoins, GUI.Drawn);
			// One second later the explosion and the coin's particles have both been removed.
			Engine.Run(1f);
			Assert.Null(GameObject.Find("explosion(Clone)"));
			Assert.Null(GameObject.Find("CoinParticle(Clone)"));
		}

		[Fact]
		public void EffectsRiseStopEmittingAndGoAwayOnTime()
		{
			World.Fresh();
			var marker = Object.Instantiate(Engine.Prefab("text", t => { t.AddComponent<MeshRenderer>(); t.AddComponent<CombatScript>(); }),
				Vector3.zero, Quaternion.identity) as GameObject;
			var particles = new GameObject("enemy").AddComponent<RandomParticles>();
			particles.particles = new[] { Engine.Prefab("blood", p => p.AddComponent<ParticleEmitter>()) };
			particles.numParticles = 3;
			// Three blood emitters with a destroy time of 0.3 seconds.
			particles.timeDestroy = 0.3f;
			var boom = Object.Instantiate(Example.Prefabs.EnemyBox().GetComponent<EnemyBomb>().exp, new Vector3(2, 1, 0), Quaternion.identity) as GameObject;   // a bomb's burst

			// SendMessage calls particleGenerate by name, as the game's own senders would.
			particles.SendMessage("particleGenerate");
			GameObject[] blood = Object.FindObjectsOfType(typeof(ParticleEmitter)).Select(e => ((Component)e).gameObject).ToArray();
			Assert.Equal(3, blood.Length);
			Engine.Step();
			Assert.Equal(Color.red, marker.renderer.material.color);
			// After one step the bomb's burst has risen from y 1 to 4.18.
			Assert.Equal(4.18f, boom.transform.position.y, 3);
			// Timeline: after 0.3 s the emitters have stopped and the marker has risen; at 0.6 s
			// the blood and the burst are gone; at 0.9 s the marker is gone.
			Engine.Run(0.3f);
			Assert.True(marker.transform.position.y > 0.5f);
			Assert.All(blood, b => Assert.False(b.particleEmitter.emit));
			Assert.True(boom);
			Engine.Run(0.3f);
			Assert.All(blood, b => Assert.False(b));
			Assert.False(boom);
			Engine.Run(0.3f);
			Assert.False(marker);
		}

		[Fact]
		public void PickupsBobTheShaderIsPickedEffectsTakeTheirVolumeAndThePlayerWakesEnemyAudio()
		{
			World.Fresh();
			PlayerPrefs.SetInt("primeraVez", 1);
			PlayerPrefs.SetFloat("fx", 0.3f);
			Level();
			GameObject near = GameObject.Find("Enemies1").transform.GetChild(0).gameObject, far = GameObject.Find("Enemies2").transform.GetChild(0).gameObject;
			Assert.Same(Player(), far.GetComponent<EnemyBehaviour>().objective);
			// Switching enemy audio off silences only the group far from the player; the near one
			// keeps playing.
			Manager().SetAudioEnemy(false);
			Engine.Step();
			Assert.True(near.audio.enabled);
			Assert.False(far.audio.enabled);
			// Effect sources take the volume seeded under "fx".
			Assert.Equal(0.3f, GameObject.Find("Molino").audio.volume);
			Assert.Equal("Sprite/Lit", GameObject.Find("Granero").transform.GetChild(0).renderer.material.shader.name);
			Transform pickup = GameObject.Find("CarrotPickup").transform;
			// The pickup bobs: about y 1.7 to 1.76 after half a second, and 1.25 to 1.5 a second
			// later.
			Engine.Run(0.5f);
			Assert.InRange(pickup.position.y, 1.7f, 1.76f);
			Engine.Run(1f);
			Assert.InRange(pickup.position.y, 1.25f, 1.5f);

			// Walking up to the far group turns its audio back on.
			Hold(KeyCode.RightArrow, 60);
			Assert.True(far.audio.enabled);
			Hold(KeyCode.E, 1);
			string memory = Engine.Log.Last(l => l.StartsWith("SCRIPTS Memory Impact:"));
			Assert.InRange(long.Parse(memory.Split(':')[1].Split(' ')[0]), 1, 4095);   // megabytes, as it says
			// A touch that begins at this screen point lands on the jump button, which logs it.
			Input.SetTouches(new Touch(0, new Vector2(1152, 101), TouchPhase.Began));
			Engine.Step();
			Input.SetTouches();
			Assert.Contains("this touch has begun JumpButton", Engine.Log);
		}

		[Fact]
		public void TheDeveloperSpawnerSpawnsTheNamedEnemyOnceThePlayerIsThereAndItAttacksHim()
		{
			World.Fresh();
			Level();
			Transform spawned = GameObject.Find("spawned").transform;
			// The spawner makes its chicken once, at spawnPoint, already aimed at the player.
			Assert.Equal(1, spawned.childCount);
			GameObject enemy = spawned.GetChild(0).gameObject;
			Assert.Equal("chicken(Clone)", enemy.name);
			Assert.Same(Player(), enemy.GetComponent<EnemyBehaviour>().objective);
			Assert.Equal(GameObject.Find("spawnPoint").transform.position, enemy.transform.position);

			Input.SetKey(KeyCode.RightArrow, true);
			RunUntil(() => On("skipAllTutorials(Clone)"));
			Click("skipAllTutorials(Clone)");
			RunUntil(() => enemy.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name == "chicken_basic_attack", 1000);
			Input.SetKey(KeyCode.RightArrow, false);
			// By the time the chicken attacks, still only one has spawned.
			Assert.Equal(1, spawned.childCount);
		}

		[Fact]
		public void DebugHelpersLogCollisionsAndStepsAndThePrototypeStoreClosesByItsButton()
		{
			World.Fresh();
			Level("Level 3.2");
			// Level's own step plus these 29 frames make 30 frames, which is why "paso" is logged
			// 30 times.
			Engine.RunFrames(29);
			Transform box = GameObject.Find("caja").transform;
			// The box lands once, at y 0.5, and the collision is logged once.
			Assert.Equal(1, Engine.Log.Count(l => l == "Golpeo de caja con Ground"));
			Assert.Equal(0.5f, box.position.y, 2);
			Assert.Equal(30, Engine.Log.Count(l => l == "paso"));

			Assert.Contains(GUI.Drawn, d => d.StartsWith("button cierra tienda"));
			// GUI coordinates count y from the top and the mouse counts from the bottom, so the
			// button's point is flipped against Screen.height.
			var at = new Vector2(525f, Screen.height - 325f);
			Input.SetMouse(at, true); Engine.Step();
			Input.SetMouse(at, false); Engine.Step();
			Assert.Null(GameObject.Find("Store"));
		}
	}
}
