using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using P = Example.Prefabs;

namespace Game.Tests
{
	/// <summary>J19-J29: the enemies in "Level 1.1" (its own chickens, or a prefab placed under an ERSpawner that
	/// gets the spawned player as GameManager gives it to its groups), fought by the player's real controls.</summary>
	public class EnemyTests
	{
		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();
		static int Life => Body.actualPL;
		static int Score => Body.ammountOfScore;
		static int Bar => GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index;
		/// <summary>Coins dropped: lying on the ground or already picked up (the level's own coins lie away from x 0).</summary>
		static int Drops => Object.FindObjectsOfType(typeof(CoinBehaviour)).Count(c => ((CoinBehaviour)c).name == "Coin(Clone)") + Body.ammountOfCoins;

		/// <summary>Level 1.1 with the player spawned at x 0 (facing right); its chickens go unless kept.</summary>
		static void Arena(bool keepChickens = false)
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			if (!keepChickens) { Object.Destroy(GameObject.Find("Enemies1")); Object.Destroy(GameObject.Find("Enemies2")); }
			Engine.RunFrames(2);
			player = GameObject.Find("Player (Clone)");
		}

		/// <summary>The prefab as a level holds it (prefab name, in an ERSpawner group told the player's name).</summary>
		static GameObject Place(GameObject prefab, float x, Action<GameObject> set = null)
		{
			var group = new GameObject("Enemies");
			group.AddComponent<ERSpawner>();
			var e = (GameObject)Object.Instantiate(prefab, new Vector3(x, 0.5f, 0), Quaternion.identity);
			e.name = prefab.name;
			e.transform.parent = group.transform;
			set?.Invoke(e);
			group.SendMessage("SetSpawnObjective", player);
			return e;
		}

		/// <summary>Steps until the condition holds (true) or the seconds run out (false).</summary>
		static bool Until(Func<bool> done, float seconds = 10f)
		{
			for (int i = 0; i < seconds / Engine.FrameTime; i++) { if (done()) return true; Engine.Step(); }
			return done();
		}

		static void Press(string button) { Input.SetButton(button, true); Engine.Step(); Input.SetButton(button, false); Engine.RunFrames(14); }

		/// <summary>Punches (Fire1) or shoots (Fire2) until the condition holds.</summary>
		static bool Attack(Func<bool> done, string button = "Fire1", int blows = 40)
		{
			for (int i = 0; i < blows && !done(); i++) Press(button);
			return done();
		}

		static T Of<T>(GameObject e) where T : Component => e.GetComponent<T>();
		static string Clip(GameObject e) => e.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		// ------------------------------------------------------------------ one test a job

		[Fact]
		public void J19_TheLevelsChickenChasesBitesAndDiesToPunchesGivingScoreCoinAndBarTick()
		{
			Arena(keepChickens: true);
			var chicken = GameObject.Find("chicken");
			Assert.True(Until(() => Clip(chicken) == "chicken_basic_walk"));
			Assert.True(Until(() => Life < 10), "the chicken's hit box bites");
			Assert.True(Attack(() => !chicken));
			Assert.Equal(100, Score);
			Assert.Equal(1, Drops);
			Assert.True(Bar > 0);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J20_KamikazeChasesTurnsRedAndExplodesOnThePlayerWithoutScore()
		{
			Arena();
			var k = Place(P.KamikazeChicken(), 5);
			Assert.True(Until(() => Clip(k) == "kamikase_basic_lrun"));
			Assert.True(Until(() => Clip(k) == "kamikase_basic_hidle", 5f), "two seconds before the blast it looks ready");
			Assert.True(Until(() => !k, 5f));
			Assert.Equal(9, Life);
			Assert.Equal(0, Score);
			Assert.Equal(0, Drops);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J21_BarrelRollsAtThePlayerAndBurstsOnTouch()
		{
			Arena();
			var barrel = Place(P.BarrelChicken(), 6);
			Assert.True(Until(() => barrel.transform.position.x < 5f));
			Assert.True(Until(() => Clip(barrel) == "barril_basic_explode"));
			Assert.True(Until(() => !barrel));
			Assert.Equal(9, Life);
			Assert.Equal(0, Score);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J22_ArmadilloShrugsOffBlowsWhileImmuneAndDiesToThemOtherwise()
		{
			Arena();
			var a = Place(P.Armadillo(), 5);
			var shield = Of<AnimalShieldBehaviour>(a);
			Assert.True(Until(() => Life < 10), "it rams the player");
			Assert.True(Until(() => shield.muajaja, 8f));
			Assert.Equal(Color.yellow, a.GetComponentInChildren<tk2dSprite>().color);
			Press("Fire1");
			Assert.Equal(8, shield.enemyLife);
			Assert.True(Until(() => !shield.muajaja, 4f));
			Assert.True(Attack(() => !a));
			Assert.Equal(200, Score);
			Assert.Equal(1, Drops);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J23_WormDigsToThePlayerSurfacesHurtingAndDiesToPunches()
		{
			Arena();
			var worm = Place(P.Worm(), 5);
			Assert.True(Until(() => !worm.collider.enabled), "underground");
			Assert.True(Until(() => worm.tag == "EnemyHurt"), "surfaced");
			Assert.True(Math.Abs(worm.transform.position.x) < 2f);
			Assert.True(Until(() => Life < 10));
			if (worm.transform.position.x < 0) { Input.SetAxis("Horizontal", -1); Engine.Step(); Input.SetAxis("Horizontal", 0); }
			Assert.True(Attack(() => !worm));
			Assert.Equal(100, Score);
			Assert.Equal(1, Drops);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J24_MoleSurfacesAtMiddleRangeAndLobsABulletThatBurstsOnThePlayer()
		{
			Arena();
			Wall("AreaWall(Clone)1", -8); Wall("AreaWall(Clone)2", 14);
			var mole = Place(P.Mole(), 6);
			Assert.True(Until(() => Clip(mole) == "topo_basic_sAttack"));
			Assert.True(Until(() => GameObject.Find("TopoBullet")));
			Assert.True(Until(() => Life < 10), "the burst hurts");
			Assert.True(Attack(() => !mole, "Fire2"));
			Assert.Equal(100, Score);
			Assert.Empty(Engine.Errors);
		}

		static void Wall(string name, float x) => new GameObject(name).transform.position = new Vector3(x, 1, 0);

		[Fact]
		public void J25_EggMachineHatchesKamikazesRelocatesAndReleasesThemWhenShotDown()
		{
			Arena();
			var m = Place(P.EggMachine(), 6, e => Of<EggsMachineBehaviour>(e).timeBetweenChicken = 1f);
			Assert.True(Until(() => m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Length == 3));
			Assert.True(Until(() => m.transform.position.z != 0), "relocates after a batch of three");
			var chicks = m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Select(c => c.gameObject).ToList();
			Assert.All(chicks, c => Assert.Same(player, Of<ChickenKamikaseBehaviour>(c).objective));
			Assert.True(Attack(() => !m, "Fire2"));
			Assert.Equal(300 + 100 * (Drops - 1), Score); // shot down (a coin and 300), not gone for good after nine: 100 a kamikaze shot
			Assert.All(chicks.Where(c => c), c => Assert.Null(c.transform.parent));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J26_EyeRisesShowsTheBossBarShootsAndDiesToShots()
		{
			Arena();
			var bar = BossBar();
			var eye = Place(P.Eye(), 5);
			var box = Of<EyeBehaviour>(eye).cajon;
			Assert.True(Until(() => eye.transform.eulerAngles.z < 350f && eye.transform.eulerAngles.z > 340f), "rises and tilts down");
			Assert.True(Until(() => bar.enabled), "the boss bar shows");
			Assert.True(Until(() => Life < 10), "its shot hits");
			Assert.True(Attack(() => !eye, "Fire2"));
			Assert.Equal(300, Score);
			Assert.False(bar.enabled);
			Assert.False(box);
			Assert.Empty(Engine.Errors);
		}

		static GUITexture BossBar()
		{
			var g = new GameObject("enemyLife");
			var t = g.AddComponent<GUITexture>();
			t.enabled = false;
			g.AddComponent<BarSpriteAnimator>().img = Enumerable.Range(0, 100).Select(i => new Texture2D { name = "enemyLife" + i }).ToArray();
			return t;
		}

		[Fact]
		public void J27_LogDoorOpensAndThrowsALogEveryFewSeconds()
		{
			Arena();
			var door = Place(P.LogDoor(), 6);
			door.transform.rotation = Quaternion.Euler(0, 180, 0);
			Assert.True(Until(() => Clip(door) == "door_basic_open"));
			Assert.True(Until(() => Life == 8), "the first log rolls into the player");
			Assert.True(Until(() => Life == 6, 4f), "and another after TimeBeforeAttack");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J28_MiniBarnsShieldButtonGivesWayToItsEyeWhichTakesTheShots()
		{
			Arena();
			var barn = Place(P.MiniBarn(), 6, e => e.name = "MiniMachine");
			var mini = Of<MinibarnMachine>(barn);
			Assert.True(Until(() => Clip(barn) == "scare_basic_idle"), "after its opening throw");
			Assert.True(mini.button.activeSelf);
			Assert.False(mini.eye.activeSelf);
			Assert.True(Attack(() => mini.eye.activeSelf, "Fire2"));
			Assert.Equal(4, mini.enemyLife);
			Assert.True(Attack(() => !barn, "Fire2"));
			Assert.Equal(1, Drops);
			Assert.True(Bar > 0);
			Assert.True(Life < 10, "its logs hit the player");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J29_FlyRoosterLaunchesPlanesThatDiveAtThePlayerAndTakesItsDoorsWithIt()
		{
			Arena();
			var rooster = Place(P.FlyRooster(), 6);
			var doors = Of<FlyRooster>(rooster).doors;
			Assert.True(Until(() => Object.FindObjectsOfType(typeof(AirPlane)).Length > 0));
			Assert.True(Until(() => Life < 10), "a plane dives into the player");
			Assert.True(Attack(() => !rooster, "Fire2"));
			Assert.True(Score >= 500, "the rooster's score, and a plane's for each shot down");
			Assert.All(doors, d => Assert.False(d));
			Assert.Empty(Engine.Errors);
		}

		// ------------------------------------------------------------------ the rules the jobs rest on

		[Fact]
		public void AnAirbornePlayerWhoseBlowLandsIsHeldForAMoment()
		{
			Arena();
			var chicken = Place(P.Chicken(), 1.2f, e => Of<ChickenBehaviour>(e).startObjAttack = true); // finds the player itself
			Engine.RunFrames(3);
			Input.SetButton("Jump", true); Engine.Step(); Input.SetButton("Jump", false);
			Engine.RunFrames(6);
			Assert.False(Body.grounded);
			Input.SetButton("Fire1", true); Engine.Step(); Input.SetButton("Fire1", false);
			Assert.True(Until(() => Of<ChickenBehaviour>(chicken).enemyLife == 3, 0.5f));
			float y = player.transform.position.y;
			Assert.True(player.rigidbody.isKinematic, "Freeze");
			Engine.Run(0.1f);
			Assert.Equal(y, player.transform.position.y);
			Assert.True(Until(() => !player.rigidbody.isKinematic, 0.2f), "UnFreeze 0.2 s after the hit");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ADamageAllHitDealsItsOwnDamageNotTheWeaponsOnChickenAndEye()
		{
			Arena();
			var bar = BossBar();
			var chicken = Place(P.Chicken(), 3f);
			var eye = Place(P.Eye(), 5);
			Assert.True(Until(() => bar.enabled), "the eye is up");
			foreach (var target in new[] { chicken, eye })
			{
				var log = (GameObject)Object.Instantiate(P.LogDoor().GetComponent<LogMachine>().log, target.transform.position + Vector3.right, Quaternion.Euler(0, 180, 0));
				log.GetComponent<BulletBehaviour>().damagePower = 3;
				Assert.True(Until(() => GameObject.Find("text(Clone)"), 1f));
				Assert.Equal("3", GameObject.Find("text(Clone)").GetComponent<TextMesh>().text);
				Object.Destroy(log);
				Engine.Run(1f);
			}
			Assert.Equal(2, Of<ChickenBehaviour>(chicken).enemyLife);
			Assert.Equal(3, Of<EyeBehaviour>(eye).enemyLife);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void KamikazeAndBarrelBeatenByBlowsGiveScoreAndCoinLikeTheChicken()
		{
			foreach (var prefab in new Func<GameObject>[] { P.KamikazeChicken, P.BarrelChicken })
			{
				Arena();
				var e = Place(prefab(), 1.5f, g => g.GetComponent<EnemyBehaviour>().enemyLife = 2);
				Engine.Step();
				Assert.True(Attack(() => !e, blows: 3));
				Assert.Equal(100, Score);
				Assert.Equal(1, Drops);
				Assert.Equal(10, Life);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void EggMachineKeepsItsLiveChickensToTheMaximumAndGoesWithItsSpriteAfterNine()
		{
			Arena();
			var m = Place(P.EggMachine(), 6, e => { var b = Of<EggsMachineBehaviour>(e); b.timeBetweenChicken = 0.2f; b.maxChickenAlive = 2; });
			var sprite = Of<EggsMachineBehaviour>(m).sprite;
			Assert.True(Until(() => m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Length == 2, 2f), "the sprite child is no chicken");
			Engine.Run(1f);
			Assert.Equal(2, m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Length);

			Arena();
			m = Place(P.EggMachine(), 12, e => { var b = Of<EggsMachineBehaviour>(e); b.timeBetweenChicken = 0.1f; b.chToProduceB4Relocate = 9; b.maxChickenAlive = 9; b.distanceToReact = 20; });
			sprite = Of<EggsMachineBehaviour>(m).sprite;
			Assert.True(Until(() => !m, 3f));
			Assert.False(sprite, "its sprite goes with it");
			Assert.Equal(9, Object.FindObjectsOfType(typeof(ChickenKamikaseBehaviour)).Length);
			Assert.Equal(0, Score);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MiniBarnHitTwiceWithinItsHurtTimeTakesOneHitAndGoesOnAttacking()
		{
			Arena();
			var barn = Place(P.MiniBarn(), 6, e => { e.name = "MiniMachine"; Of<MinibarnMachine>(e).lifeButton = 6; });
			var mini = Of<MinibarnMachine>(barn);
			Assert.True(Until(() => Clip(barn) == "scare_basic_idle"));
			for (int i = 0; i < 2; i++)
			{
				var shot = new GameObject("Bullet(Clone)") { tag = "Bullet" };
				shot.AddComponent<SphereCollider>().isTrigger = true;
				shot.AddComponent<Rigidbody>().isKinematic = true;
				shot.transform.position = mini.button.transform.position;
				Engine.RunFrames(2);
			}
			Assert.Equal(4, mini.lifeButton);
			Assert.True(Until(() => Clip(barn) == "scare_basic_attack", 4f), "not stuck hurt");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoleApproachedDigsAwayToBesideTheFarWallAndShootsFromThere()
		{
			Arena();
			Wall("AreaWall(Clone)1", -8); Wall("AreaWall(Clone)2", 14);
			var mole = Place(P.Mole(), 5);
			Input.SetAxis("Horizontal", 1);
			Until(() => player.transform.position.x > 2f);
			Input.SetAxis("Horizontal", 0);
			Assert.True(Until(() => !mole.collider.enabled, 4f), "digs in once the player is within reach");
			Assert.True(Until(() => Clip(mole) == "topo_basic_attack"), "surfaces");
			Assert.InRange(mole.transform.position.x, -6.1f, -3.9f);
			Assert.True(mole.collider.enabled);
			Assert.True(Until(() => GameObject.Find("TopoBullet"), 3f));
			Assert.Empty(Engine.Errors);
		}
	}
}
