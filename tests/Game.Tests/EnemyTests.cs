/*
 * Encounter is the shared harness. Meet resets the world, loads a level, moves the start marker a
 * set distance before the named enemy and lets the test adjust things. It then runs two frames, so
 * the player spawns and is stored in the static player field that every other helper reads; no
 * helper works before Meet. Until, Press, Walk, Attack and Fight advance the Engine frame by frame
 * while feeding input, and State reads an enemy's private fsm through reflection. EnemyTests meets
 * each enemy of Levels 1.1 to 2.1 and checks its attacks, its rewards on death and
 * single-behaviour rules.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Game.Tests.Encounter;

namespace Game.Tests
{
	/// <summary>The player of a level meeting one of its enemies, fought with his real controls (keys and buttons).</summary>
	static class Encounter
	{
		/// <summary>
		/// Set by Meet; Body, Life, Score and the fight helpers all read it.
		/// </summary>
		public static GameObject player;
		public static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();
		public static int Life => Body.actualPL;
		public static int Score => Body.ammountOfScore;
		/// <summary>
		/// The current frame index of the carriotBar animator; tests only check that it rose above
		/// 0.
		/// </summary>
		public static int Bar => GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index;
		/// <summary>
		/// Level coins lying when Meet ran. With 5 placed coins, 2 of them picked up, 1 dropped
		/// coin picked up and 1 still lying, Drops = 1 + 3 − (5 − 3) = 2.
		/// </summary>
		static int levelCoins;
		/// <summary>
		/// Only exact names count: "Coin" is a placed coin and "Coin(Clone)" a spawned one.
		/// </summary>
		static int Lying(string name) => Object.FindObjectsOfType(typeof(CoinBehaviour)).Count(c => ((CoinBehaviour)c).name == name);
		/// <summary>Coins enemies dropped: lying on the ground or picked up (less the level's own coins picked up).</summary>
		public static int Drops => Lying("Coin(Clone)") + Body.ammountOfCoins - (levelCoins - Lying("Coin"));

		/// <summary>Loads the level with the player starting `before` short of its enemy named so (the level's start
		/// point moved there, as a checkpoint would), set as the test needs before it starts; returns the enemy.</summary>
		public static GameObject Meet(string level, string name, float before, Action<GameObject> set = null)
		{
			World.Fresh();
			Engine.LoadNow(level);
			// Found before any frame runs, so this is the level's placed instance.
			var e = GameObject.Find(name);
			levelCoins = Lying("Coin");
			// A negative before puts the start past the enemy; y is always 1 and z always 0.
			GameObject.Find("PuntoInicio").transform.position = new Vector3(e.transform.position.x - before, 1f, 0f);
			// The callback runs before the first frames, so changes to the enemy or to prefs apply
			// from its first update.
			set?.Invoke(e);
			Engine.RunFrames(2);
			player = GameObject.Find("Player (Clone)");
			return e;
		}

		/// <summary>Steps until the condition holds (true) or the seconds run out (false).</summary>
		public static bool Until(Func<bool> done, float seconds = 10f)
		{
			// At most seconds / FrameTime steps, checked before each step; with a 0.02 s frame, 1
			// second allows 50 steps.
			for (int i = 0; i < seconds / Engine.FrameTime; i++) { if (done()) return true; Engine.Step(); }
			// One last check covers the final step.
			return done();
		}

		/// <summary>
		/// Held one step and released one, so consecutive calls are distinct presses.
		/// </summary>
		public static void Press(string button) { Input.SetButton(button, true); Engine.Step(); Input.SetButton(button, false); Engine.Step(); }

		/// <summary>On the ground, not hurt and done with his last blow or shot: the controls answer.</summary>
		public static bool Ready()
		{
			var pi = player.GetComponent<PlayerInputs>();
			return Body.grounded && !pi.isAttack && !pi.isRangeAttack && !pi.isHurt;
		}

		/// <summary>Punches (Fire1) or shoots (Fire2), from a jump if so, until the condition holds.</summary>
		public static bool Attack(Func<bool> done, string button = "Fire1", int blows = 40, bool jump = false)
		{
			for (int i = 0; i < blows && !done(); i++)
			{
				// Waits up to 2 s for the controls to answer, so a press is not lost mid-blow;
				// with jump, Jump is pressed and 10 frames pass in the air first.
				Until(() => Ready() || done(), 2f);
				if (jump) { Press("Jump"); Engine.RunFrames(10); }
				Press(button);
			}
			// A final second covers a death that lands after the last press.
			return Until(done, 1f);
		}

		/// <summary>Holds the arrow toward x until the player is there.</summary>
		public static void Walk(float x)
		{
			// way is −1, 0 or 1; at 0 the Until below holds at once and the axis stays at 0.
			int way = Math.Sign(x - player.transform.position.x);
			Input.SetAxis("Horizontal", way);
			// The product turns non-positive once x is reached or passed from either side.
			Until(() => (x - player.transform.position.x) * way <= 0, 5f);
			Input.SetAxis("Horizontal", 0);
		}

		/// <summary>One frame of a player who, if go, goes into the enemy's lane to where his blow lands on it (1 before it
		/// facing right, 2 past it facing left) and punches there; else stands.</summary>
		public static void Fight(GameObject enemy, bool go = true)
		{
			var pi = player.GetComponent<PlayerInputs>();
			// A destroyed enemy gives d = 0, so face is right, gap is −1 and a going player steps
			// left.
			Vector3 d = enemy ? enemy.transform.position - player.transform.position : Vector3.zero;
			int face = d.x >= 0 ? 1 : -1;
			// For an enemy 3.2 to the right, gap 2.2: walk right. For one 1.5 to the left, gap
			// −1.5 + 2 = 0.5: walk right, away, to stand 2 past it.
			float gap = d.x - (face > 0 ? 1f : -2f);
			bool there = Math.Abs(gap) <= 0.4f, lane = Math.Abs(d.z) <= 0.3f, facing = pi.lookingDirection == (face > 0 ? "right" : "left");
			// When not there he walks toward the spot. Once there, the arrow toward the enemy is
			// held only until he faces it.
			Input.SetAxis("Horizontal", !go ? 0 : !there ? Math.Sign(gap) : facing ? 0 : face);
			Input.SetAxis("Vertical", go && !lane ? Math.Sign(d.z) : 0);
			// Each call advances at least one frame, or two when it presses.
			if (go && there && lane && facing && Ready()) Press("Fire1");
			else Engine.Step();
		}

		public static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		/// <summary>A player's shot ("Bullet(Clone)") reaching the point.</summary>
		public static void Shot(Vector3 at)
		{
			// A trigger sphere tagged Bullet with a kinematic rigidbody, so enemy trigger handlers
			// register a player shot at that point on the next physics step.
			var shot = new GameObject("Bullet(Clone)") { tag = "Bullet" };
			shot.AddComponent<SphereCollider>().isTrigger = true;
			shot.AddComponent<Rigidbody>().isKinematic = true;
			shot.transform.position = at;
		}

		public static string Clip(GameObject g) => g.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		/// <summary>Gone, with its score, its explosion and its coin.</summary>
		public static void Killed(GameObject enemy, int score)
		{
			Assert.False(enemy);
			Assert.Equal(score, Score);
			Assert.Equal(1, Drops);
			Assert.NotNull(GameObject.Find("explosion(Clone)"));
		}
	}

	/// <summary>The chicken of Level 1.1, the enemies of Levels 1.2 (kamikaze, barrel, armadillo, egg machine),
	/// 1.3 (worm, mole, eye, log door, mini barn) and 2.1 (flying rooster), met in their levels.</summary>
	public class EnemyTests
	{
		/// <summary>
		/// Shorthand for GetComponent on an enemy.
		/// </summary>
		static T Of<T>(GameObject e) where T : Component => e.GetComponent<T>();

		// ------------------------------------------------------------------ each in its level

		[Fact]
		public void TheLevelsChickenChasesBitesAndDiesToPunchesGivingScoreCoinAndBarTick()
		{
			var chicken = Meet("Level 1.1", "chicken", 7f);
			Assert.True(Until(() => Clip(chicken) == "chicken_basic_walk"));
			Assert.True(Until(() => Life < 10), "the chicken's hit box bites");
			// y 0.5 to 3 decimals.
			Assert.Equal(0.5f, chicken.transform.position.y, 3);   // it chased on its ground
			Assert.True(Attack(() => !chicken));
			Assert.Equal(100, Score);
			Assert.Equal(1, Drops);
			Assert.True(Bar > 0);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void KamikazeChasesTurnsRedAndExplodesOnThePlayerWithoutScore()
		{
			var k = Meet("Level 1.2", "kamikase", 7f);
			Assert.True(Until(() => Clip(k) == "kamikase_basic_lrun"));
			Assert.True(Until(() => Clip(k) == "kamikase_basic_hidle", 5f), "two seconds before the blast it looks ready");
			Assert.True(Until(() => !k, 5f));
			Assert.Equal(9, Life);
			Assert.Equal(0, Score);
			// Blowing itself up leaves no coin.
			Assert.Equal(0, Drops);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void BarrelRollsAtThePlayerAndBurstsOnTouch()
		{
			var barrel = Meet("Level 1.2", "barril", 7f);
			float x = barrel.transform.position.x;
			// It has rolled more than 1 unit to the left, toward the player.
			Assert.True(Until(() => barrel.transform.position.x < x - 1f));
			Assert.True(Until(() => Clip(barrel) == "barril_basic_explode"));
			Assert.True(Until(() => !barrel));
			Assert.Equal(9, Life);
			Assert.Equal(0, Score);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ArmadilloShrugsOffBlowsWhileImmuneAndDiesToThemOtherwise()
		{
			var a = Meet("Level 1.2", "armadillo", 5f);
			var shield = Of<AnimalShieldBehaviour>(a);
			Assert.True(Until(() => Life < 10), "it rams the player");
			Assert.True(Until(() => shield.muajaja, 8f));
			Assert.Equal(Color.yellow, a.GetComponentInChildren<tk2dSprite>().color);
			// A punch while muajaja is set leaves enemyLife at 8.
			Press("Fire1");
			Assert.Equal(8, shield.enemyLife);
			Assert.True(Until(() => !shield.muajaja, 4f));
			Assert.True(Attack(() => !a));
			Killed(a, 200);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void WormDigsToThePlayerSurfacesHurtingAndDiesToPunches()
		{
			var worm = Meet("Level 1.3", "oruga", 5f);
			Assert.True(Until(() => !worm.collider.enabled), "underground");
			Assert.True(Until(() => worm.tag == "EnemyHurt"), "surfaced");
			Assert.True(Math.Abs(worm.transform.position.x - player.transform.position.x) < 2f);
			Assert.True(Until(() => Life < 10));
			// The player moves 4 units right so the worm has to dig and follow.
			Walk(player.transform.position.x + 4f);
			int life = Life;
			Assert.True(Until(() => !worm.collider.enabled), "digs in again");
			Assert.True(Until(() => worm.tag == "EnemyHurt" && Math.Abs(worm.transform.position.x - player.transform.position.x) < 2f), "to the player who walked on");
			Assert.True(Until(() => Life < life), "and bites again");
			// If it surfaced to his left, one step of left input turns him to face it.
			if (worm.transform.position.x < player.transform.position.x) { Input.SetAxis("Horizontal", -1); Engine.Step(); Input.SetAxis("Horizontal", 0); }
			Assert.True(Attack(() => !worm));
			Killed(worm, 100);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoleInItsArenaSurfacesAtMiddleRangeAndLobsABulletThatBurstsOnThePlayer()
		{
			var mole = Meet("Level 1.3", "topo", 12f);
			// Stopping 7 units short closes the arena.
			Walk(mole.transform.position.x - 7f);
			Assert.True(Until(() => GameObject.Find("AreaWall(Clone)2")), "the arena closes");
			Assert.True(Until(() => Clip(mole) == "topo_basic_sAttack"));
			Assert.True(Until(() => GameObject.Find("TopoBullet")));
			Assert.True(Until(() => Life < 10), "the burst hurts");
			Assert.True(Attack(() => !mole, "Fire2"));
			Killed(mole, 100);
			Assert.True(Until(() => !GameObject.Find("AreaWall(Clone)2"), 1f), "and opens");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EggMachineHatchesKamikazesRelocatesAndReleasesThemWhenShotDown()
		{
			var m = Meet("Level 1.2", "EggsMachine", 6f);
			Assert.True(Until(() => m.transform.position.z != 0, 15f), "relocates after a batch of three");
			Assert.True(Until(() => State(m) == StateID.Produce));
			float z = m.transform.position.z;
			Assert.True(Until(() => m.transform.position.z != z, 15f), "and again after the next batch");
			// Chickens still parented to the machine, each targeting the player.
			var chicks = m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Select(c => c.gameObject).ToList();
			Assert.NotEmpty(chicks);
			Assert.All(chicks, c => Assert.Same(player, Of<ChickenKamikaseBehaviour>(c).objective));
			Assert.True(Attack(() => !m, "Fire2"));
			// For example, with 3 drops the expected score is 300 + 200 = 500: the machine's 300
			// and coin, plus 100 and a coin per kamikaze shot.
			Assert.Equal(300 + 100 * (Drops - 1), Score); // shot down (a coin and 300), not gone for good after nine: 100 a kamikaze shot
			// Surviving chickens are unparented when the machine goes.
			Assert.All(chicks.Where(c => c), c => Assert.Null(c.transform.parent));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EyeRisesShowsTheBossBarShootsAndDiesToShotsFromAJumpDroppingItsCoinOnTheGround()
		{
			var eye = Meet("Level 1.3", "eye", 6f);
			var bar = GameObject.Find("enemyLife").guiTexture;
			// The EyeBehaviour's cajon, expected to be destroyed along with the eye.
			var box = Of<EyeBehaviour>(eye).cajon;
			Assert.Equal("eye_basic_idle", Clip(eye));
			Assert.True(Until(() => eye.transform.eulerAngles.z < 350f && eye.transform.eulerAngles.z > 340f), "rises and tilts down");
			Assert.True(Until(() => bar.enabled), "the boss bar shows");
			Assert.True(Until(() => Life < 10), "its shot hits");
			Assert.True(Attack(() => !eye, "Fire2", jump: true));
			Assert.Equal(300, Score);
			Assert.False(bar.enabled);
			Assert.False(box);
			// Walking to the dropped coin picks it up, which proves it lies on the ground.
			Walk(GameObject.Find("Coin(Clone)").transform.position.x);
			Assert.Equal(1, Body.ammountOfCoins);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LogDoorOpensAndThrowsALogEveryFewSeconds()
		{
			var door = Meet("Level 1.3", "LogMachine", 9f);
			Assert.Equal("door_basic_close", Clip(door));
			Walk(door.transform.position.x - 6f);
			Assert.True(Until(() => Clip(door) == "door_basic_open"));
			Assert.True(Until(() => Life == 8), "the first log rolls into the player");
			Assert.True(Until(() => Life == 6, 4f), "and another after TimeBeforeAttack");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MiniBarnsShieldButtonGivesWayToItsEyeWhichTakesTheShots()
		{
			var barn = Meet("Level 1.3", "MiniMachine", 6f);
			var mini = Of<MinibarnMachine>(barn);
			Assert.True(Until(() => Clip(barn) == "scare_basic_attack"), "its opening throw");
			Assert.True(Until(() => Clip(barn) == "scare_basic_idle"));
			Assert.True(mini.button.activeSelf);
			Assert.False(mini.eye.activeSelf);
			Assert.True(Attack(() => mini.eye.activeSelf, "Fire2"));
			// Once the button is shot through and the eye shows, enemyLife reads 4.
			Assert.Equal(4, mini.enemyLife);
			Assert.True(Attack(() => !barn, "Fire2"));
			Killed(barn, 0);   // the mini barn gives no score
			Assert.True(Bar > 0);
			Assert.True(Life < 10, "its logs hit the player");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void FlyRoosterLaunchesPlanesThatDiveAtThePlayerAndTakesItsDoorsWithIt()
		{
			var rooster = Meet("Level 2.1", "FlyRooster", 6f);
			var doors = Of<FlyRooster>(rooster).doors;
			// Each door's sprite is drawn at the door's own position.
			Assert.All(doors, d => Assert.Equal(d.transform.position, Of<FlyDoor>(d).sprite.transform.position));   // each drawn at its door
			Assert.True(Until(() => Object.FindObjectsOfType(typeof(AirPlane)).Length > 0));
			Assert.True(Until(() => Life < 10), "a plane dives into the player");
			Assert.True(Attack(() => !rooster, "Fire2"));
			Assert.True(Score >= 500, "the rooster's score, and a plane's for each shot down");
			Assert.All(doors, d => Assert.False(d));
			Assert.Empty(Engine.Errors);
		}

		// ------------------------------------------------------------------ rules

		[Fact]
		public void AnAirbornePlayerWhoseBlowLandsIsHeldForAFifthOfASecond()
		{
			var rooster = Of<EnemyBehaviour>(Meet("Level 2.1", "rooster", 1.2f));
			Assert.True(Until(Ready, 1f));
			int life = rooster.enemyLife;
			Press("Jump");
			Press("Fire1");
			// The blow lands within 0.6 s while he is above 0.5 and kinematic; 0.1 s later his y
			// is unchanged, and he is released within 0.2 s.
			Assert.True(Until(() => rooster.enemyLife < life, 0.6f));
			float y = player.transform.position.y;
			Assert.True(y > 0.5f && player.rigidbody.isKinematic, "Freeze");
			Engine.Run(0.1f);
			Assert.Equal(y, player.transform.position.y);
			Assert.True(Until(() => !player.rigidbody.isKinematic, 0.2f), "UnFreeze 0.2 s after the hit");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ALogDealsItsOwnDamageNotTheWeaponsToTheEye()
		{
			var eye = Meet("Level 1.3", "eye", 6f);
			Assert.True(Until(() => GameObject.Find("enemyLife").guiTexture.enabled), "the eye is up");
			// A log from the LogMachine's prefab, 1 unit right of the eye and turned 180° about y.
			var log = (GameObject)Object.Instantiate(GameObject.Find("LogMachine").GetComponent<LogMachine>().log, eye.transform.position + Vector3.right, Quaternion.Euler(0, 180, 0));
			log.GetComponent<BulletBehaviour>().damagePower = 3;
			Assert.True(Until(() => GameObject.Find("text(Clone)"), 1f));
			// The damage text shows 3, the log's own value.
			Assert.Equal("3", GameObject.Find("text(Clone)").GetComponent<TextMesh>().text);
			Assert.Equal(3, Of<EyeBehaviour>(eye).enemyLife);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EggMachineKeepsItsLiveChickensToTheMaximumAndGoesWithItsSpriteAfterNine()
		{
			var m = Meet("Level 1.2", "EggsMachine", 6f, e => { var b = Of<EggsMachineBehaviour>(e); b.timeBetweenChicken = 0.2f; b.maxChickenAlive = 2; });
			Assert.True(Until(() => m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Length == 2, 2f), "the sprite child is no chicken");
			// A second later there are still only 2, so the cap holds.
			Engine.Run(1f);
			Assert.Equal(2, m.GetComponentsInChildren<ChickenKamikaseBehaviour>().Length);

			// Fast production, 9 per batch, 9 alive at most and a 20-unit reaction distance, from
			// 12 units away.
			m = Meet("Level 1.2", "EggsMachine", 12f, e => { var b = Of<EggsMachineBehaviour>(e); b.timeBetweenChicken = 0.1f; b.chToProduceB4Relocate = 9; b.maxChickenAlive = 9; b.distanceToReact = 20; });
			var sprite = Of<EggsMachineBehaviour>(m).sprite;
			Assert.True(Until(() => !m, 3f));
			Assert.False(sprite, "its sprite goes with it");
			// The nine kamikaze clones outlive the machine, and no score comes from it leaving.
			Assert.Equal(9, Object.FindObjectsOfType(typeof(ChickenKamikaseBehaviour)).Count(c => ((Component)c).name == "kamikase(Clone)"));
			Assert.Equal(0, Score);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MiniBarnHitTwiceWithinItsHurtTimeTakesOneHitAndGoesOnAttacking()
		{
			var barn = Meet("Level 1.3", "MiniMachine", 6f, e => Of<MinibarnMachine>(e).lifeButton = 6);
			var mini = Of<MinibarnMachine>(barn);
			Assert.True(Until(() => Clip(barn) == "scare_basic_idle" && mini.button.activeSelf));
			// Two shots two frames apart, both inside its hurt time, leave lifeButton at 4.
			for (int i = 0; i < 2; i++) { Shot(mini.button.transform.position); Engine.RunFrames(2); }
			Assert.Equal(4, mini.lifeButton);
			Assert.True(Until(() => Clip(barn) == "scare_basic_attack", 4f), "not stuck hurt");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MiniBarnHitBeforeItOpensGoesOnToItsFirstThrow()
		{
			var barn = Meet("Level 1.3", "MiniMachine", 13f);
			// Sent from 13 units away, before it has opened.
			barn.SendMessage("Hit", 1);   // as its button (MinibarnDamage) tells it
			Assert.Equal(StateID.BeingHit, State(barn));
			Assert.True(Until(() => State(barn) == StateID.Idle, 2f), "back to its opening, which goes on at once");
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ArmadilloSoundsItsBlowOnceASwingAndSwingsAgainOnlyAfterTheBlowsTime()
		{
			var a = Meet("Level 1.2", "armadillo", 5f);
			// Counts one-shot sounds with that name played on its audio source.
			Func<int> blows = () => a.audio.oneShots.Count(s => s.name == "armadillo golpe");
			Assert.True(Until(() => blows() == 1));
			float t = Time.time;
			Assert.True(Until(() => blows() == 2, 3f));
			// The second blow sound comes more than a second after the first.
			Assert.True(Time.time - t > 1f, "not again at the next wait");
			Assert.Equal(0, a.GetComponentInChildren<tk2dSpriteAnimator>().CurrentFrame);   // with a new swing
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheBarnsShotFiredLevelWithThePlayerFliesIntoHim()
		{
			Meet("Level 1.3", "BossBarnMachine", 9f);
			// The barn's bullet prefab, 4 units right of the player at his height.
			var shot = (GameObject)Object.Instantiate(GameObject.Find("BossBarnMachine").GetComponent<BossBarnMachine>().bullet, player.transform.position + new Vector3(4f, 0f, 0f), Quaternion.identity);
			shot.SendMessage("DeleteScript");   // as the barn fires it
			shot.AddComponent("BulletShootPlayer");
			// Damage 3 takes him from 10 to 7.
			shot.GetComponent<BulletShootPlayer>().damagePower = 3;
			Assert.True(Until(() => Life < 10, 2f));
			Assert.Equal(7, Life);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void KamikazePunchedDownDropsItsCoinTurnedByItsAngles()
		{
			var k = Meet("Level 1.2", "kamikase", 3f);
			Assert.True(Attack(() => !k));
			// Comparing only where up points ignores any spin about that axis and checks just the
			// coin's tilt.
			Assert.True(GameObject.Find("Coin(Clone)").transform.rotation * Vector3.up == Quaternion.Euler(0, -90, 45) * Vector3.up);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void FlyRoosterShotTwiceInItsLastStepDiesOnce()
		{
			var rooster = Meet("Level 2.1", "FlyRooster", 6f, e => Of<FlyRooster>(e).enemyLife = 1);
			// Two shots at the same point before any frame: Killed's single coin and 500 score
			// show only one death.
			Shot(rooster.transform.position);
			Shot(rooster.transform.position);
			Engine.RunFrames(2);
			Killed(rooster, 500);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoleApproachedDigsAwayToBesideTheFarWallAndShootsFromThere()
		{
			var mole = Meet("Level 1.3", "topo", 12f);
			// 3 units short is within its reach.
			Walk(mole.transform.position.x - 3f);
			Assert.True(Until(() => !mole.collider.enabled, 4f), "digs in once the player is within reach");
			Assert.True(Until(() => Clip(mole) == "topo_basic_attack"), "surfaces");
			float x = mole.transform.position.x, wall1 = GameObject.Find("AreaWall(Clone)1").transform.position.x, wall2 = GameObject.Find("AreaWall(Clone)2").transform.position.x;
			// Its x is 1.9 to 4.1 units from either arena wall.
			Assert.True(x - wall1 >= 1.9f && x - wall1 <= 4.1f || wall2 - x >= 1.9f && wall2 - x <= 4.1f, "beside a wall");
			Assert.True(mole.collider.enabled);
			Assert.True(Until(() => GameObject.Find("TopoBullet"), 3f));
			Assert.Empty(Engine.Errors);
		}
	}
}
