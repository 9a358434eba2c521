using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>J30-J36: the rooster family, the scarecrows, the salamander and the saw, each placed in a level beside the
	/// player the level's GameManager spawned, and fought with the player's own punch (Fire1).</summary>
	public class Enemy2Tests
	{
		readonly ITestOutputHelper o;
		public Enemy2Tests(ITestOutputHelper o) { this.o = o; }

		/// <summary>Level 1.1 without its own enemies: the player, "Player (Clone)", stands at the start.</summary>
		static GameObject Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			foreach (var n in new[] { "Enemies1", "Enemies2" }) Object.Destroy(GameObject.Find(n));
			Engine.RunFrames(30);
			return GameObject.FindWithTag("Player");
		}

		static GameObject Place(GameObject prefab, GameObject player, float dx, float dz = 0f, bool target = true)
		{
			var g = (GameObject)Object.Instantiate(prefab, player.transform.position + new Vector3(dx, 0, dz), Quaternion.identity);
			if (target) g.GetComponent<EnemyBehaviour>().startObjAttack = true;
			return g;
		}

		static void Punch()
		{
			Input.SetButton("Fire1", true); Engine.Step();
			Input.SetButton("Fire1", false); Engine.Step();
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		static string Clip(GameObject g) => g.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		void Dump() { foreach (var e in Engine.Errors) o.WriteLine(e); }

		[Fact]
		public void J30_RoosterPecksThePlayerAndDiesOfHisPunchesWithScoreAndCoin()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var rooster = Place(Example.Prefabs.Rooster(), player, 4f);
			bool hurt = false;
			for (int i = 0; i < 1500 && rooster; i++)
			{
				StateID s = State(rooster);
				if (body.actualPL < 10 && (s == StateID.Rest || s == StateID.Chase) && !player.GetComponent<PlayerInputs>().isAttack) Punch();
				else Engine.Step();
				hurt |= rooster && Clip(rooster) == "rooster_basic_hurt";
				if (rooster) o.WriteLine(i + " " + State(rooster) + " " + Clip(rooster) + " " + rooster.GetComponent<EnemyBehaviour>().enemyLife + " " + body.actualPL);
			}
			Dump();
			Assert.True(body.actualPL < 10);
			Assert.True(hurt);
			Assert.False(rooster);
			Assert.Equal(150, body.ammountOfScore);
			Assert.NotNull(GameObject.Find("Coin(Clone)"));
		}
	
		[Fact]
		public void J31_MineRoosterRidesThePlatformBetweenItsLanesAndDropsItsMineWhenPunched()
		{
			var player = Level();
			Vector3 p = player.transform.position;
			var section = new GameObject("RunnerSection");
			var platform = new GameObject("Plataform 2");
			new GameObject("ZWall").transform.position = p + new Vector3(0, 0, 2f);
			new GameObject("ZWall2").transform.position = p + new Vector3(0, 0, -4f);
			new GameObject("Wall(Clone)").transform.position = p + new Vector3(-8f, 0, 0);
			var rooster = Place(Example.Prefabs.MineRooster(), player, 5f);
			rooster.transform.parent = section.transform;
			var body = player.GetComponent<PlayerPhysics>();
			bool rode = false, back = false;
			for (int i = 0; i < 1000 && rooster; i++)
			{
				float dx = rooster.transform.position.x - player.transform.position.x;
				if (back && dx > 0 && dx < 3f && !player.GetComponent<PlayerInputs>().isAttack) Punch();
				else Engine.Step();
				if (!rooster) break;
				o.WriteLine(i + " " + State(rooster) + " " + Clip(rooster) + " " + rooster.transform.position + " " + rooster.transform.parent.gameObject.name + " " + rooster.GetComponent<EnemyBehaviour>().enemyLife);
				rode |= rooster.transform.parent == platform.transform;
				back |= rode && rooster.transform.parent == section.transform;
			}
			Dump();
			Assert.True(rode && back);
			Assert.False(rooster);
			var mine = GameObject.Find("mine(Clone)");
			Assert.Same(section.transform, mine.transform.parent);
			Assert.True(mine.GetComponent<MineBehaviour>().boom);
			Assert.Equal(150, body.ammountOfScore);
		}

		[Fact]
		public void J32_NinjaRoosterDashesAheadOfTheComingPlayerStrikesAndDiesOfHisPunches()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			var ninja = Place(Example.Prefabs.NinjaRooster(), player, 9f);
			float start = ninja.transform.position.x;
			bool hurt = false;
			for (int i = 0; i < 600 && ninja; i++)
			{
				Input.SetAxis("Horizontal", player.transform.position.x < ninja.transform.position.x - 1.1f ? 1 : 0);
				if (body.actualPL < 10 && ninja.transform.position.x - player.transform.position.x < 1.5f && !player.GetComponent<PlayerInputs>().isAttack) Punch();
				else Engine.Step();
				hurt |= ninja && Clip(ninja) == "rooster_basic_hurt";
				if (ninja) o.WriteLine(i + " " + State(ninja) + " " + Clip(ninja) + " " + ninja.transform.position + " p " + player.transform.position + " " + body.actualPL + " " + ninja.GetComponent<EnemyBehaviour>().enemyLife);
			}
			Dump();
			Assert.True(body.actualPL < 10);
			Assert.True(hurt);
			Assert.False(ninja);
			Assert.Equal(200, body.ammountOfScore);
			Assert.NotNull(GameObject.Find("Coin(Clone)"));
		}
	
		[Fact]
		public void Scratch33()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			Vector3 p = player.transform.position;
			new GameObject("AreaWall(Clone)1").transform.position = p + new Vector3(-10, 0, 0);
			new GameObject("AreaWall(Clone)2").transform.position = p + new Vector3(20, 0, 0);
			var r = Place(Example.Prefabs.ScareCrow(), player, 6f);
			for (int i = 0; i < 900 && r; i++)
			{
				bool go = i > 250 && r.transform.position.x - player.transform.position.x > 1.2f;
				Input.SetAxis("Horizontal", go ? 1 : 0);
				if (i > 250 && !go && !player.GetComponent<PlayerInputs>().isAttack) Punch(); else
				Engine.Step();
				if (r) o.WriteLine(i + " " + State(r) + " " + Clip(r) + " " + body.actualPL + " " + r.GetComponent<EnemyBehaviour>().enemyLife + " " + (GameObject.Find("EnemyBullet(Clone)") != null) + " " + r.transform.position.x.ToString("F1") + " " + r.transform.position.z.ToString("F1") + " p " + player.transform.position.x.ToString("F1"));
			}
			Dump();
		}
	
		[Fact]
		public void Scratch34()
		{
			var player = Level();
			var body = player.GetComponent<PlayerPhysics>();
			Vector3 p = player.transform.position;
			new GameObject("AreaWall(Clone)1").transform.position = p + new Vector3(-10, 0, 0);
			new GameObject("AreaWall(Clone)2").transform.position = p + new Vector3(20, 0, 0);
			var sp = (GameObject)Object.Instantiate(Example.Prefabs.WhipScareCrowSpawner(), p + new Vector3(9, 0, 0), Quaternion.identity);
			GameObject r = null;
			for (int i = 0; i < 900; i++)
			{
				if (!r) r = GameObject.Find("scarecrowL(Clone)");
				bool go = i > 450 && r && r.transform.position.x - player.transform.position.x > 1.2f;
				Input.SetAxis("Horizontal", go ? 1 : 0);
				if (i > 450 && r && !go && !player.GetComponent<PlayerInputs>().isAttack) Punch(); else
				Engine.Step();
				if (r) o.WriteLine(i + " " + State(r) + " " + Clip(r) + " " + body.actualPL + " " + r.GetComponent<EnemyBehaviour>().enemyLife + " " + (GameObject.Find("latigo(Clone)") != null) + " " + r.transform.position.x.ToString("F1") + " " + r.transform.position.z.ToString("F1") + " p " + player.transform.position.x.ToString("F1") + " sp " + (sp != null));
				else o.WriteLine(i + " none sp " + (sp != null));
			}
			Dump();
		}
	}
}
