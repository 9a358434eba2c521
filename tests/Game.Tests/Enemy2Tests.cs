using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J30-J36: the rooster family, the scarecrows, the salamander and the saw, each placed in Level 1.1 (without
	/// its own enemies) beside the player its GameManager spawned, and fought with the player's own punch (Fire1).</summary>
	public class Enemy2Tests
	{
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
			Assert.Empty(Engine.Errors);
			Assert.True(body.actualPL < 10);
			Assert.True(hurt);
			Killed(rooster, body, 150);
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
			Assert.Empty(Engine.Errors);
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
			Assert.Empty(Engine.Errors);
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
				whipped |= GameObject.Find("EnemyHit(Clone)");
			}
			Assert.Empty(Engine.Errors);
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
			Assert.Empty(Engine.Errors);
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
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AnAirborneHitHoldsThePlayerInTheAirForAFifthOfASecond()
		{
			foreach (var make in new System.Func<GameObject>[] { Example.Prefabs.Rooster, Example.Prefabs.NinjaRooster, Example.Prefabs.ScareCrow })
			{
				var player = Level();
				var enemy = Place(make(), player, 1.2f).GetComponent<EnemyBehaviour>();
				Engine.Step();
				int life = enemy.enemyLife;
				Input.SetButton("Jump", true); Engine.Step(); Input.SetButton("Jump", false);
				Punch();
				for (int i = 0; i < 30 && enemy.enemyLife == life; i++) Engine.Step();
				float y = player.transform.position.y;
				Assert.True(y > 0.5f && player.rigidbody.isKinematic, make.Method.Name);
				Engine.RunFrames(8);
				Assert.Equal(y, player.transform.position.y);
				Engine.RunFrames(3);
				Assert.False(player.rigidbody.isKinematic);
			}
		}

		[Fact]
		public void RoosterAlignsAndDashesAtAPlayerBeyondItsLimitThenRests()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var rooster = Place(Example.Prefabs.Rooster(), player, 7.5f);
			var rb = rooster.GetComponent<RoosterBehaviour>();
			var agent = rooster.GetComponent<NavMeshAgent>();
			bool aligned = false, dashed = false;
			for (int i = 0; i < 200 && State(rooster) != StateID.Rest; i++)
			{
				Engine.Step();
				aligned |= State(rooster) == StateID.Align && rb.immune;
				var box = GameObject.Find("EnemyHitRange(Clone)");
				dashed |= State(rooster) == StateID.Attack && rb.idAttack == 2 && box && box.transform.parent == rooster.transform && agent.speed == 10f;
			}
			Assert.True(aligned && dashed);
			Assert.Equal(StateID.Rest, State(rooster));
			Assert.Null(GameObject.Find("EnemyHitRange(Clone)"));
			Assert.Equal(3f, agent.speed);
			// The dash's blow pushes the player on (HitForceBehaviour), so he ends beyond the rooster's stop.
			Assert.InRange(rooster.transform.position.x - player.transform.position.x, 1f, 2f);
			Assert.InRange(rooster.transform.position.z - player.transform.position.z, -0.12f, 0.12f);
			Assert.True(body.actualPL < 10);
		}

		[Fact]
		public void RoosterStaysHurtHalfASecondThenGoesBackToItsRestOrDies()
		{
			var player = Level();
			var rooster = Place(Example.Prefabs.Rooster(), player, 2.5f);
			var spells = new System.Collections.Generic.List<int>();
			int hurt = 0;
			for (int i = 0; i < 1500 && rooster; i++)
			{
				bool resting = State(rooster) == StateID.Rest;
				if (resting && !player.GetComponent<PlayerInputs>().isAttack) Punch(); else Engine.Step();
				if (rooster && State(rooster) == StateID.BeingHit) hurt++;
				else if (hurt > 0)
				{
					spells.Add(hurt);
					hurt = 0;
					if (rooster) Assert.Equal(StateID.Rest, State(rooster));
				}
			}
			Assert.False(rooster);
			Assert.Equal(3, spells.Count);
			Assert.All(spells, n => Assert.InRange(n, 24, 27));
		}

		[Fact]
		public void ScarecrowShootsUpCloseTwiceThenRelocatesNineAlongXAwayFromANearWall()
		{
			foreach (float wall in new[] { -20f, -5f })
			{
				var player = Level();
				Arena(player, wall, 20f);
				var scarecrow = Place(Example.Prefabs.ScareCrow(), player, 2f);
				int shots = 0;
				for (int i = 0; i < 500 && State(scarecrow) != StateID.Relocate; i++)
				{
					bool was = GameObject.Find("EnemyBullet(Clone)");
					Engine.Step();
					if (!was && GameObject.Find("EnemyBullet(Clone)")) shots++;
				}
				Assert.Equal(2, shots);
				float x = scarecrow.transform.position.x;
				for (int i = 0; i < 300 && State(scarecrow) != StateID.Attack; i++) Engine.Step();
				Assert.Equal(StateID.Attack, State(scarecrow));
				Assert.Equal(wall < -10f ? x - 9f : x + 9f, scarecrow.transform.position.x, 3);
			}
		}

		[Fact]
		public void SalamanderAmbushesAPlayerInItsLightAndTurnsOnOneLongInTheDark()
		{
			foreach (float lit in new[] { 0f, 5f })
			{
				var player = Level();
				var body = player.GetComponent<PlayerPhysics>();
				Arena(player, -10f, 10f);
				Marker("ZWall", player, 0f, 0f, -3f);
				Marker("ZWall2", player, 0f, 0f, 3f);
				var light = (GameObject)Object.Instantiate(Example.Prefabs.LightSpot(), player.transform.position + new Vector3(lit, 0, 0), Quaternion.identity);
				light.transform.localScale = new Vector3(3, 1, 3);
				var salamander = Place(Example.Prefabs.Salamander(), player, 3f);
				var sb = salamander.GetComponent<SalamanderBehaviour>();
				sb.lights = new[] { light };
				bool ran = false, beside = false;
				for (int i = 0; i < 3000 && body.actualPL == 10; i++)
				{
					Engine.Step();
					ran |= salamander.tag == "EnemyHurt" && Clip(salamander) == "salamander_basic_run";
					beside |= State(salamander) == StateID.Attack && sb.att && Mathf.Abs(salamander.transform.position.x - player.transform.position.x) == 1f;
				}
				Assert.True(body.actualPL < 10);
				Assert.True(lit == 0f ? ran : beside);
				Assert.Empty(Engine.Errors);
			}
		}

		[Fact]
		public void SawSettlesDownOntoAMarkOnTheGround()
		{
			var player = Level();
			var saw = Place(Example.Prefabs.Saw(), player, 4f, 2f, false);
			var sb = saw.GetComponent<SawBehaviour>();
			sb.posInicial = Marker("posInicial", player, 4f);
			sb.posFinal = Marker("posFinal", player, 8f);
			Engine.RunFrames(40);
			Assert.Equal(StateID.Attack, State(saw));
			Assert.InRange(saw.transform.position.y - player.transform.position.y, 0f, 0.1f);
		}

		[Fact]
		public void NinjaRoosterRestsSixClipsAfterItsStrikeThenSnapsBackToItsStart()
		{
			var player = Level();
			var ninja = Place(Example.Prefabs.NinjaRooster(), player, 9f);
			float start = ninja.transform.position.x;
			int rested = -1, i = 0;
			for (; i < 300 && (rested < 0 || ninja.transform.position.x != start); i++)
			{
				Engine.Step();
				if (rested < 0 && Clip(ninja) == "rooster_basic_rest") rested = i;
			}
			Assert.Equal(StateID.Idle, State(ninja));
			Assert.False(ninja.GetComponent<RoosterNinjaBehaviour>().rest);
			Assert.InRange(i - rested, 119, 122);
		}

		[Fact]
		public void ADamageAllShotHurtsAnEnemyWithItsOwnPowerInsteadOfTheWeapons()
		{
			foreach (var make in new System.Func<GameObject>[] { Example.Prefabs.Rooster, Example.Prefabs.NinjaRooster, Example.Prefabs.ScareCrow })
			{
				var player = Level();
				var shot = Engine.Prefab("log", l =>
				{
					l.tag = "DamageAll";
					l.AddComponent<BoxCollider>().isTrigger = true;
					l.AddComponent<BulletBehaviour>().damagePower = 3;
					var look = new GameObject("tronco");
					look.transform.parent = l.transform;
					look.AddComponent<MeshRenderer>();
				});
				var enemy = Place(make(), player, 5f).GetComponent<EnemyBehaviour>();
				Engine.Step();
				int life = enemy.enemyLife;
				Object.Instantiate(shot, enemy.transform.position, Quaternion.identity);
				Engine.RunFrames(2);
				Assert.Equal(life - 3, enemy.enemyLife);
				Assert.Equal("3", GameObject.Find("text(Clone)").GetComponent<TextMesh>().text);
			}
		}
	}
}
