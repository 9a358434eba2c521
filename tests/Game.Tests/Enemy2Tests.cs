using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>J30-J36: the rooster family, the scarecrows, the salamander and the saw, each placed in Level 1.1 (without
	/// its own enemies) beside the player its GameManager spawned, and fought with the player's own punch (Fire1).</summary>
	public class Enemy2Tests
	{
		readonly ITestOutputHelper o;
		public Enemy2Tests(ITestOutputHelper o) { this.o = o; }

		static GameObject Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			foreach (var n in new[] { "Enemies1", "Enemies2" }) Object.Destroy(GameObject.Find(n));
			Engine.RunFrames(30);
			return GameObject.FindWithTag("Player");
		}

		static GameObject Place(GameObject prefab, GameObject player, float dx, float dy = 0f, bool target = true)
		{
			var g = (GameObject)Object.Instantiate(prefab, player.transform.position + new Vector3(dx, dy, 0), Quaternion.identity);
			if (target) g.GetComponent<EnemyBehaviour>().startObjAttack = true;
			return g;
		}

		static GameObject Marker(string name, GameObject player, float dx, float dy = 0f, float dz = 0f)
		{
			var g = new GameObject(name);
			g.transform.position = player.transform.position + new Vector3(dx, dy, dz);
			return g;
		}

		/// <summary>The arena's side walls, as InvisibleAreaBehaviour names them.</summary>
		static void Arena(GameObject player, float left, float right)
		{
			Marker("AreaWall(Clone)1", player, left);
			Marker("AreaWall(Clone)2", player, right);
		}

		static void Punch()
		{
			Input.SetButton("Fire1", true); Engine.Step();
			Input.SetButton("Fire1", false); Engine.Step();
		}

		/// <summary>One frame of a player who walks up to the enemy on his right and punches it when it is in reach.</summary>
		static void Fight(GameObject player, GameObject enemy, bool go = true, float reach = 1.3f, bool walk = true)
		{
			float dx = enemy ? enemy.transform.position.x - player.transform.position.x : 0f;
			Input.SetAxis("Horizontal", walk && go && dx > reach ? 1 : 0);
			if (go && dx > 0 && dx <= reach && !player.GetComponent<PlayerInputs>().isAttack) Punch();
			else Engine.Step();
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		static string Clip(GameObject g) => g.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		static void Killed(GameObject enemy, PlayerPhysics body, int score, bool coin = true)
		{
			Assert.False(enemy);
			Assert.Equal(score, body.ammountOfScore);
			Assert.Equal(coin, GameObject.Find("Coin(Clone)") != null);
			Assert.NotNull(GameObject.Find("explosion(Clone)"));
		}

		void Dump() { foreach (var e in Engine.Errors) o.WriteLine(e); }

		[Fact]
		public void J30_RoosterPecksThePlayerShowsHisPunchesAndDiesOfThemWithScoreAndCoin()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var rooster = Place(Example.Prefabs.Rooster(), player, 4f);
			bool hurt = false;
			for (int i = 0; i < 1500 && rooster; i++)
			{
				StateID s = State(rooster);
				Fight(player, rooster, body.actualPL < 10 && (s == StateID.Rest || s == StateID.Chase), 2.5f);
				hurt |= rooster && Clip(rooster) == "rooster_basic_hurt";
			}
			Dump();
			Assert.True(body.actualPL < 10);
			Assert.True(hurt);
			Killed(rooster, body, 150);
		}

		[Fact]
		public void J31_MineRoosterRidesThePlatformBetweenItsLanesAndLeavesItsMineFlyingWhenPunched()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var section = new GameObject("RunnerSection");
			var platform = Marker("Plataform 2", player, 0f);
			Marker("ZWall", player, 0f, 0f, 2f);
			Marker("ZWall2", player, 0f, 0f, -4f);
			Marker("Wall(Clone)", player, -8f);
			var rooster = Place(Example.Prefabs.MineRooster(), player, 5f);
			rooster.transform.parent = section.transform;
			Vector3 start = rooster.transform.position;
			bool rode = false, back = false, front = false;
			for (int i = 0; i < 1000 && rooster; i++)
			{
				Fight(player, rooster, back, 3f);
				if (!rooster) break;
				rode |= rooster.transform.parent == platform.transform;
				front |= rode && rooster.transform.position.z == player.transform.position.z - 3f;
				back |= front && rooster.transform.parent == section.transform && rooster.transform.position == start;
			}
			Dump();
			Assert.True(back);
			Killed(rooster, body, 150, false);
			var mine = GameObject.Find("mine(Clone)");
			Assert.Same(section.transform, mine.transform.parent);
			Vector3 at = mine.transform.position;
			Engine.RunFrames(10);
			Assert.True(mine.transform.position.x < at.x);
		}

		[Fact]
		public void J32_NinjaRoosterDashesAheadOfTheComingPlayerStrikesAndDiesOfHisPunches()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var ninja = Place(Example.Prefabs.NinjaRooster(), player, 9f);
			bool hurt = false;
			for (int i = 0; i < 600 && ninja; i++)
			{
				Fight(player, ninja);
				hurt |= ninja && Clip(ninja) == "rooster_basic_hurt";
			}
			Dump();
			Assert.True(body.actualPL < 10);
			Assert.True(hurt);
			Killed(ninja, body, 200);
		}

		[Fact]
		public void J33_ScarecrowShootsThePlayerAndDiesOfHisPunches()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			Arena(player, -10f, 20f);
			var scarecrow = Place(Example.Prefabs.ScareCrow(), player, 6f);
			bool shot = false;
			for (int i = 0; i < 900 && scarecrow; i++)
			{
				Fight(player, scarecrow, body.actualPL < 10);
				shot |= GameObject.Find("EnemyBullet(Clone)");
			}
			Dump();
			Assert.True(shot && body.actualPL < 10);
			Killed(scarecrow, body, 150);
		}

		[Fact]
		public void J34_WhipScarecrowPopsUpFromItsSpawnerWhipsThePlayerAndDiesOfHisPunches()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			Arena(player, -10f, 20f);
			var spawner = Object.Instantiate(Example.Prefabs.WhipScareCrowSpawner(), player.transform.position + new Vector3(9, 0, 0), Quaternion.identity);
			Engine.RunFrames(40);
			Assert.Null(GameObject.Find("scarecrowL(Clone)"));
			Engine.RunFrames(20);
			Assert.False(spawner);
			var scarecrow = GameObject.Find("scarecrowL(Clone)");
			Assert.True(scarecrow.GetComponent<ScareCrow2Behaviour>().enabled);
			Assert.Equal(15f, scarecrow.GetComponent<ScareCrow2Behaviour>().distanceToReact);
			bool whipped = false;
			for (int i = 0; i < 900 && scarecrow; i++)
			{
				Fight(player, scarecrow, body.actualPL < 10);
				whipped |= GameObject.Find("latigo(Clone)");
			}
			Dump();
			Assert.True(whipped && body.actualPL < 10);
			Killed(scarecrow, body, 150);
		}

		[Fact]
		public void J35_SalamanderFadesOutPatrolsItsLightAndDiesOfPunchesFromTheDark()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			Arena(player, -10f, 10f);
			Marker("ZWall", player, 0f, 0f, -3f);
			Marker("ZWall2", player, 0f, 0f, 3f);
			var light = (GameObject)Object.Instantiate(Example.Prefabs.LightSpot(), player.transform.position + new Vector3(5, 0, 0), Quaternion.identity);
			light.transform.localScale = new Vector3(3, 1, 3);
			var salamander = Place(Example.Prefabs.Salamander(), player, 3f);
			salamander.GetComponent<SalamanderBehaviour>().lights = new[] { light };
			var look = player.GetComponentInChildren<tk2dSprite>();
			bool white = false;
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 50; i++) { Engine.Step(); white |= look.color.Equals(Color.white); }
			Input.SetAxis("Horizontal", -1);
			Engine.RunFrames(30);
			Assert.Equal(Color.black, look.color);
			Input.SetAxis("Horizontal", 1);
			Engine.Step();
			bool faded = false;
			for (int i = 0; i < 600 && salamander; i++)
			{
				faded |= salamander.GetComponentInChildren<tk2dSprite>().color.a <= 0f;
				Fight(player, salamander, salamander.collider.enabled && State(salamander) == StateID.Patrol, 1.6f, false);
			}
			Dump();
			Assert.True(white && faded);
			Killed(salamander, body, 250);
			Assert.False(light);
		}

		[Fact]
		public void J36_SawRisesToItsStartHeightAndRunsBetweenItsMarksThroughThePlayer()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var saw = Place(Example.Prefabs.Saw(), player, -3f, -1f, false);
			var sb = saw.GetComponent<SawBehaviour>();
			sb.posInicial = Marker("posInicial", player, -3f, 0.5f);
			sb.posFinal = Marker("posFinal", player, 3f, 0.5f);
			var blade = saw.transform.GetChild(0);
			Engine.RunFrames(40);
			Assert.Equal(StateID.Attack, State(saw));
			Assert.InRange(saw.transform.position.y, 0.4f, 0.5f);
			bool there = false, back = false;
			for (int i = 0; i < 300; i++)
			{
				Engine.Step();
				there |= saw.transform.position.x >= 2.95f;
				back |= there && saw.transform.position.x <= -2.95f;
			}
			Assert.True(there && back);
			Assert.True(body.actualPL <= 8);
			Assert.NotEqual(Quaternion.identity, blade.localRotation);
			Dump();
		}
	
		[Fact]
		public void AnAirborneHitHoldsThePlayerInTheAirForAFifthOfASecond()
		{
			foreach (var make in new System.Func<GameObject>[] { Example.Prefabs.Rooster, Example.Prefabs.NinjaRooster, Example.Prefabs.MineRooster,
				Example.Prefabs.ScareCrow })
			{
				var player = Level();
				var enemy = Place(make(), player, 1.2f).GetComponent<EnemyBehaviour>();
				Engine.Step();
				int life = enemy.enemyLife;
				Input.SetButton("Jump", true); Engine.Step(); Input.SetButton("Jump", false);
				Punch();
				for (int i = 0; i < 30 && enemy.enemyLife == life; i++) { Engine.Step(); o.WriteLine(make.Method.Name + " " + i + " " + player.transform.position + " " + player.rigidbody.isKinematic + " " + enemy.enemyLife + " " + State(enemy.gameObject)); }
				o.WriteLine(make.Method.Name + " " + player.transform.position + " " + player.rigidbody.isKinematic + " " + enemy.enemyLife);
				float y = player.transform.position.y;
				Assert.True(y > 0.1f && player.rigidbody.isKinematic, make.Method.Name);
				Engine.RunFrames(8);
				Assert.Equal(y, player.transform.position.y);
				Engine.RunFrames(3);
				Assert.False(player.rigidbody.isKinematic);
				Dump();
			}
		}
	}
}
