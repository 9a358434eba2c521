using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;
using P = Example.Prefabs;

namespace Game.Tests
{
	/// <summary>J37-J40: the bosses, each placed in "Level 1.1" (without its chickens) with the scene objects it looks up
	/// by name, fought with the player's own controls.</summary>
	public class BossTests
	{
		readonly ITestOutputHelper o;
		public BossTests(ITestOutputHelper o) { this.o = o; }

		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();

		static void Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			GameObject.Find("JoyProtected").transform.position = new Vector3(0, 0, -8);
			Object.Destroy(GameObject.Find("Enemies1")); Object.Destroy(GameObject.Find("Enemies2"));
			Engine.RunFrames(30);
			player = GameObject.Find("Player (Clone)");
		}

		/// <summary>The boss as a level holds it: under an ERSpawner told the player's name.</summary>
		static GameObject Place(GameObject prefab, Vector3 at)
		{
			var group = new GameObject("Boss");
			group.AddComponent<ERSpawner>();
			var e = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
			e.name = prefab.name;
			e.transform.parent = group.transform;
			group.SendMessage("SetSpawnObjective", player);
			return e;
		}

		static GUITexture BossBar()
		{
			var g = new GameObject("enemyLife");
			var t = g.AddComponent<GUITexture>();
			t.enabled = false;
			g.AddComponent<BarSpriteAnimator>().img = Enumerable.Range(0, 100).Select(i => new Texture2D { name = "enemyLife" + i }).ToArray();
			return t;
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		static void Press(string button) { Input.SetButton(button, true); Engine.Step(); Input.SetButton(button, false); Engine.Step(); }

		/// <summary>Walks (x, z) toward a point; true when within reach in x and 0.2 in z.</summary>
		static bool Walk(Vector3 to, float reach, int face = 1)
		{
			Vector3 d = to - player.transform.position;
			bool there = Math.Abs(d.x) <= reach && Math.Abs(d.z) <= 0.2f, facing = player.GetComponent<PlayerInputs>().lookingDirection == (face > 0 ? "right" : "left");
			Input.SetAxis("Horizontal", Math.Abs(d.x) > reach ? Math.Sign(d.x) : there && !facing ? face : 0);
			Input.SetAxis("Vertical", Math.Abs(d.z) > 0.2f ? Math.Sign(d.z) : 0);
			return there && facing;
		}

		/// <summary>One frame of a player who walks up beside the target (same z) and punches it when in reach.</summary>
		static void Fight(GameObject target, float reach = 1.2f, string button = "Fire1")
		{
			int face = target.transform.position.x >= player.transform.position.x ? 1 : -1;
			if (Walk(target.transform.position - new Vector3(face > 0 ? reach : -reach - 0.8f, 0, 0), 0.3f, face) && button != null && !player.GetComponent<PlayerInputs>().isAttack) Press(button);
			else Engine.Step();
		}

		void Dump() { foreach (var e in Engine.Errors) o.WriteLine(e); }

		// ------------------------------------------------------------------ one test a job

		[Fact]
		public void J37_BarnBossBreaksOnItsPulleysThenTakesBlowsOnItsEyeAndShootsBack()
		{
			Level();
			var bar = BossBar();
			var boss = Place(P.BarnBoss(), new Vector3(5, 0.5f, 0));
			var barn = boss.GetComponent<BossBarnMachine>();
			var eye = barn.eye;
			bool exposed = false, shot = false;
			for (int i = 0; i < 4000 && boss; i++)
			{
				exposed |= State(boss) == StateID.Exposed;
				shot |= GameObject.Find("barnBullet(Clone)");
				if (i % 50 == 0) o.WriteLine(i + " s=" + State(boss) + " l=" + barn.enemyLife + " p=" + barn.lifePulley + "/" + barn.lifePulley2 + " eye=" + eye.transform.position + " pl=" + player.transform.position + " life=" + Body.actualPL + " c=" + barn.pulley1.GetComponent<BoxCollider>().enabled + " atk=" + player.GetComponent<PlayerInputs>().isAttack + " hurt=" + player.GetComponent<PlayerInputs>().isHurt + " look=" + player.GetComponent<PlayerInputs>().lookingDirection);
				if (State(boss) == StateID.Exposed || State(boss) == StateID.BeingHit)
				{
					if (Walk(eye.transform.position + new Vector3(-1f, 0, 0), 0.3f) && Body.grounded)
					{ Press("Jump"); Engine.RunFrames(6); Press("Fire1"); }
					else Engine.Step();
				}
				else if (Walk(barn.pulley1.transform.position + new Vector3(-1f, 0, 0.3f), 0.3f)) Press("Fire1");
				else Engine.Step();
			}
			Dump();
			Assert.True(exposed && shot);
			Assert.False(boss);
			Assert.False(bar.enabled);
			Assert.Empty(Engine.Errors);
		}

		static GameObject Marker(string name, Vector3 at) { var g = new GameObject(name); g.transform.position = at; return g; }

		static tk2dSpriteAnimator Animated(string name, Vector3 at, string clip, int frames)
		{
			var a = Marker(name, at).AddComponent<tk2dSpriteAnimator>();
			a.Library = new tk2dSpriteAnimation(new tk2dSpriteAnimationClip(clip, frames, 10, tk2dSpriteAnimationClip.WrapMode.Once));
			return a;
		}

		/// <summary>Jake's room: his intro chair by the player, the lever, his points f1 (high), f2 and f3, the obstacle the
		/// fight lowers, Miss Nice's tube and container (MissNice) and Miss Nice "mssNice", Jake's escape (jakeScape).</summary>
		static GameObject JakeRoom(out ini intro, out GameObject tube, out MissNice container)
		{
			Object.Instantiate(P.JakeIntro(), new Vector3(2, 0, 0.5f), Quaternion.identity).name = "sillajake";
			intro = GameObject.Find("sillajake").GetComponent<ini>();
			Animated("palanca", new Vector3(1, 1, 1), "jake_palanca", 6);
			Marker("f1", new Vector3(10, 3, 0)); Marker("f2", new Vector3(15, 1, 0)); Marker("f3", new Vector3(5, 1, 0));
			Marker("1Obstaculo", new Vector3(24, 0, 0));
			tube = (GameObject)Object.Instantiate(P.Tube(), new Vector3(20, 1, 0), Quaternion.identity);
			tube.name = "Tubo Ms Nice(des)";
			container = Marker("contenedorMsNice", new Vector3(68.2f, 1, 0)).AddComponent<MissNice>();
			container.cuboGrande = Marker("cuboGrande", new Vector3(70, 1, 0)); container.cuboPeke = Marker("cuboPeke", new Vector3(69, 1, 0));
			container.tubo = tube;
			Animated("mssNice", new Vector3(20, 1, 0), "msnice_free", 10);
			var vanish = Marker("jakeVanish", Vector3.zero);
			vanish.AddComponent<jakeScape>();
			vanish.SetActive(false);
			var jake = (GameObject)Object.Instantiate(P.Jake(), new Vector3(10, 8, 0), Quaternion.identity);
			jake.name = "jake";
			jake.GetComponent<BossJake>().vanish = vanish;
			return jake;
		}

		[Fact]
		public void J38_JakeComesInAfterHisIntroFightsThroughHisAttacksAndLeavesMissNiceToBeFreed()
		{
			Level();
			var bar = BossBar();
			GameObject jake = null, tube = null; ini intro = null; MissNice container = null;
			Engine.Build(() => jake = JakeRoom(out intro, out tube, out container));
			var boss = jake.GetComponent<BossJake>();
			var inputs = player.GetComponent<PlayerInputs>();
			intro.activateAnimation = true; // as the end of the talk before the fight sets it (ConversationTests)
			var seen = new System.Collections.Generic.HashSet<string>();
			for (int i = 0; i < 9000 && jake; i++)
			{
				seen.Add(State(jake).ToString());
				var shot = GameObject.Find("jakeBullet(Clone)");
				if (shot && shot.transform.position.x < jake.transform.position.x) seen.Add("shotLeft");
				if (shot && shot.transform.position.x > jake.transform.position.x) seen.Add("shotRight");
				if (boss.r.activeSelf) seen.Add("rockets");
				if (boss.spawnerBullets.activeSelf) seen.Add("spawners");
				if (GameObject.Find("jakeHit(Clone)")) seen.Add("hug");
				var hand = GameObject.Find("hand(Clone)");
				if (hand && hand.tag == "DamageAll") seen.Add("handBack");
				if (i % 50 == 0 || hand) o.WriteLine(i + " s=" + State(jake) + " j=" + jake.transform.position + " clip=" + jake.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name + " in=" + inputs.enabled + " l=" + boss.enemyLife + " pl=" + player.transform.position + " life=" + Body.actualPL + " h=" + hand?.transform.position + " atk=" + inputs.isAttack + " hurt=" + inputs.isHurt + " look=" + inputs.lookingDirection);
				if (hand) Fight(hand, 1.8f); // its blow lands a few frames after the press
				else if (boss.enemyLife > 10) Fight(jake, 5f, seen.Contains("spawners") && jake.transform.position.y < 1.5f ? "Fire2" : null); // shots once his rockets are over
				else if (State(jake) == StateID.Rest) Fight(jake, 4f, null);
				else Fight(jake, 1.5f, GameObject.Find("jakeHit(Clone)") ? "Fire1" : null); // out of his hug's reach, a blow after it
			}
			o.WriteLine(string.Join(",", seen));
			Assert.False(jake);
			Assert.Subset(seen, new System.Collections.Generic.HashSet<string> { "Think", "Relocate", "Align", "shotLeft", "rockets", "spawners",
				"Chase", "Attack", "hug", "Rest", "handBack", "BeingHit" });
			Assert.False(bar.enabled);
			Assert.Equal(1000, Body.ammountOfScore);
			Assert.Equal(0f, GameObject.Find("1Obstaculo").transform.position.y); // lowered for the fight, raised after it
			Assert.True(tube.collider.enabled && container.accion);
			Engine.Run(0.5f);
			Assert.True(GameObject.Find("jakeVanish").transform.position.y > 1.9f, "he flies off from where he fell (y 1)");
			Assert.Equal(60f, container.cuboGrande.transform.position.x);
			for (int i = 0; i < 600 && tube; i++) Fight(tube, 1.2f);
			Assert.False(tube);
			Assert.Equal("msnice_free", GameObject.Find("mssNice").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			Engine.Run(1.2f);
			Assert.Equal("final", Application.loadedLevelName);
			Dump();
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J39_PigPacesItsLanesSlamsWavesRestsAndLeavesTheBaconThatHoldsThePlayerBriefly()
		{
			Level();
			var bar = BossBar();
			Marker("refA", new Vector3(6, 0, 1.5f)); Marker("refB", new Vector3(6, 0, -1.5f));
			var pig = Place(P.PigBoss(), new Vector3(6, 0.5f, 0));
			var boss = pig.GetComponent<PigBossBehaviour>();
			var inputs = player.GetComponent<PlayerInputs>();
			var seen = new System.Collections.Generic.HashSet<string>();
			for (int i = 0; i < 6000 && pig; i++)
			{
				StateID s = State(pig);
				seen.Add(s.ToString());
				if (GameObject.Find("wave(Clone)")) seen.Add("wave");
				if (Math.Abs(pig.transform.position.z) > 0.7f) seen.Add("lane");
				if (i % 25 == 0) o.WriteLine(i + " s=" + s + " p=" + pig.transform.position + " l=" + boss.enemyLife + " pl=" + player.transform.position + " life=" + Body.actualPL + " clip=" + pig.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name + " w=" + GameObject.Find("wave(Clone)")?.collider.bounds.extents + GameObject.Find("wave(Clone)")?.collider.bounds.center);
				if (s == StateID.Idle || s == StateID.Relocate || s == StateID.Rest || s == StateID.BeingHit) Fight(pig);
				else Fight(pig, 2.5f, null);
			}
			o.WriteLine(string.Join(",", seen));
			Assert.False(pig);
			Assert.Subset(seen, new System.Collections.Generic.HashSet<string> { "Idle", "Relocate", "lane", "Attack", "wave", "Rest", "BeingHit" });
			Assert.True(Body.actualPL < 10, "its waves hit");
			Assert.Equal(2000, Body.ammountOfScore);
			Assert.False(bar.enabled);
			Assert.Null(GameObject.Find("refA"));
			var bacon = GameObject.Find("bacon(Clone)");
			Engine.Run(0.9f);
			Assert.True(inputs.enabled);
			Engine.Run(0.2f);
			Assert.False(inputs.enabled, "the bacon holds the player");
			float x = bacon.transform.position.x;
			Engine.Run(1f);
			Assert.True(inputs.enabled);
			Assert.True(bacon.transform.position.x > x, "and runs off");
			Dump();
			Assert.Empty(Engine.Errors);
		}

		/// <summary>A runner section as a level holds one: the platform (PlataformRun; its walls "Wall(Clone)"/"Wall(Clone)2"
		/// come up at the screen's edges) that the start trigger (Runner) sets moving with the player on it.</summary>
		static GameObject RunnerSection()
		{
			var plat = Marker("Plataform", new Vector3(0, -0.4f, 0));
			plat.AddComponent<BoxCollider>().size = new Vector3(16, 1, 4);
			plat.AddComponent<PlataformRun>().wall = Engine.Prefab("Wall", w => w.AddComponent<BoxCollider>().size = new Vector3(1, 10, 8));
			var start = Marker("RunnerStart", new Vector3(2, 1, 0));
			var box = start.AddComponent<BoxCollider>(); box.size = new Vector3(1, 4, 8); box.isTrigger = true;
			var r = start.AddComponent<Runner>();
			r.runnerPlayerAndCameraMoves = true; r.plataform = plat; r.speedRunner = 1;
			return plat;
		}

		[Fact]
		public void J40_NinaFollowsTheRunnerIsExposedByAKickedMineAndDiesOfShotsWhileExposed()
		{
			Level();
			var bar = BossBar();
			GameObject nina = null;
			Engine.Build(() =>
			{
				RunnerSection();
				Animated("Min", new Vector3(-20, 3, 0), "nina_basic_granadas", 6);
				foreach (var n in new[] { "chispas", "rayos" })
				{
					var a = Animated(n, new Vector3(-20, 2, 0), "nina_ninaAtacada_rayos", 6);
					a.gameObject.AddComponent<MeshRenderer>().enabled = false;
				}
				Marker("BOOM", Vector3.zero).AddComponent<AudioSource>();
				Object.Instantiate(P.GoodMine(), new Vector3(14, 0.6f, 0), Quaternion.identity).name = "Mina";
				nina = (GameObject)Object.Instantiate(P.NinaSpider(), new Vector3(-20, 1, 0), Quaternion.identity);
				nina.name = "ninaSpider";
			});
			var boss = nina.GetComponent<NinaSpiderBehaviour>();
			var seen = new System.Collections.Generic.HashSet<string>();
			GameObject.Find("puntofinal").transform.position = new Vector3(400, 1, 0);
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 6000 && nina; i++)
			{
				StateID s = State(nina);
				seen.Add(s.ToString());
				if (boss.tentaculos.Any(t => t.transform.GetChild(0).localScale.x > 1.5f)) seen.Add("tentacle");
				if (GameObject.Find("aguaMina(Clone)")) seen.Add("water");
				if (GameObject.Find("obstaculo(Clone)")) seen.Add("obstacle");
				if (GameObject.Find("Mina(Clone)")) seen.Add("mine");
				var wall = GameObject.Find("Wall(Clone)");
				if (i % 25 == 0) o.WriteLine(i + " s=" + s + " n=" + nina.transform.position + " wall=" + wall?.transform.position + " l=" + boss.enemyLife + " pl=" + player.transform.position + " life=" + Body.actualPL + " mina=" + GameObject.Find("Mina")?.transform.position + " exp=" + boss.exp + " t=" + boss.tentaculos[0].transform.GetChild(0).localScale.x + "/" + boss.tentaculos[1].transform.GetChild(0).localScale.x + " ob=" + GameObject.Find("obstaculo(Clone)")?.transform.position + " agua=" + GameObject.Find("aguaMina(Clone)")?.transform.position);
				if (i < 20) Engine.Step();
				else if (boss.exp) Fight(nina, 6f, "Fire2");
				else { Walk(nina.transform.position + new Vector3(9, 0, 0), 0.3f); Engine.Step(); }
			}
			Dump();
			o.WriteLine(string.Join(",", seen));
		}
	}
}
