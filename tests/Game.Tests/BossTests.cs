using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using P = Example.Prefabs;

namespace Game.Tests
{
	/// <summary>J37-J40: the bosses (Example.Prefabs, example/Bosses.cs), each placed in "Level 1.1" (without its
	/// chickens) with the scene objects it looks up by name, and fought with the player's own controls.</summary>
	public class BossTests
	{
		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();
		static PlayerInputs Inputs => player.GetComponent<PlayerInputs>();

		static GUITexture Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			GameObject.Find("JoyProtected").transform.position = new Vector3(0, 0, -8);
			Object.Destroy(GameObject.Find("Enemies1")); Object.Destroy(GameObject.Find("Enemies2"));
			Engine.RunFrames(30);
			player = GameObject.Find("Player (Clone)");
			var bar = new GameObject("enemyLife"); // the boss bar: 100 images
			var t = bar.AddComponent<GUITexture>();
			t.enabled = false;
			bar.AddComponent<BarSpriteAnimator>().img = Enumerable.Range(0, 100).Select(i => new Texture2D { name = "enemyLife" + i }).ToArray();
			return t;
		}

		/// <summary>The boss as a level holds it (by its prefab's name), under an ERSpawner told the player's name.</summary>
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

		static GameObject Marker(string name, Vector3 at) { var g = new GameObject(name); g.transform.position = at; return g; }

		static tk2dSpriteAnimator Animated(string name, Vector3 at, string clip, int frames)
		{
			var a = Marker(name, at).AddComponent<tk2dSpriteAnimator>();
			a.Library = new tk2dSpriteAnimation(new tk2dSpriteAnimationClip(clip, frames, 10, tk2dSpriteAnimationClip.WrapMode.Once));
			return a;
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		static string Clip(GameObject g) => g.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		static void Press(string button) { Input.SetButton(button, true); Engine.Step(); Input.SetButton(button, false); Engine.Step(); }

		/// <summary>Sets the axes toward a point (x within reach, z within 0.2), then turns to face; true when there.</summary>
		static bool Walk(Vector3 to, float reach, int face = 1)
		{
			Vector3 d = to - player.transform.position;
			bool there = Math.Abs(d.x) <= reach && Math.Abs(d.z) <= 0.2f, facing = Inputs.lookingDirection == (face > 0 ? "right" : "left");
			Input.SetAxis("Horizontal", Math.Abs(d.x) > reach ? Math.Sign(d.x) : there && !facing ? face : 0);
			Input.SetAxis("Vertical", Math.Abs(d.z) > 0.2f ? Math.Sign(d.z) : 0);
			return there && facing;
		}

		/// <summary>One frame of a player who keeps reach from the target on its side (same z), facing it, and presses the
		/// button when there (a left blow lands 2 units off, a right one 1).</summary>
		static void Fight(GameObject target, float reach = 1.2f, string button = "Fire1")
		{
			int face = target.transform.position.x >= player.transform.position.x ? 1 : -1;
			if (Walk(target.transform.position - new Vector3(face > 0 ? reach : -reach - 0.8f, 0, 0), 0.3f, face) && button != null && !Inputs.isAttack) Press(button);
			else Engine.Step();
		}

		// ------------------------------------------------------------------ one test a job

		[Fact]
		public void J37_BarnBossBreaksOnItsPulleysThenTakesBlowsOnItsEyeAndShootsBack()
		{
			var bar = Level();
			var boss = Place(P.BarnBoss(), new Vector3(5, 0.5f, 0));
			var barn = boss.GetComponent<BossBarnMachine>();
			bool shown = false, exposed = false, shot = false;
			for (int i = 0; i < 4000 && boss; i++)
			{
				shown |= bar.enabled;
				exposed |= State(boss) == StateID.Exposed;
				shot |= GameObject.Find("barnBullet(Clone)");
				if (State(boss) == StateID.Exposed || State(boss) == StateID.BeingHit)
				{
					// The eye comes down to the player's height + 2: a jump and a blow at the top.
					if (Walk(barn.eye.transform.position + new Vector3(-1f, 0, 0), 0.3f) && Body.grounded) { Press("Jump"); Engine.RunFrames(6); Press("Fire1"); }
					else Engine.Step();
				}
				else if (Walk(barn.pulley1.transform.position + new Vector3(-1f, 0, 0.3f), 0.3f)) Press("Fire1");
				else Engine.Step();
			}
			Assert.False(boss);
			Assert.True(shown && exposed && shot);
			Assert.True(Body.actualPL < 10, "its shots hit");
			Assert.False(bar.enabled);
			Assert.NotNull(GameObject.Find("Coin(Clone)"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Jake's room: his intro chair by the player, the lever, his points f1 (high), f2 and f3, the obstacle the
		/// fight lowers, Miss Nice's tube and container (MissNice) and Miss Nice "mssNice", his escape (jakeScape).</summary>
		static GameObject JakeRoom(out ini intro, out GameObject tube, out MissNice container)
		{
			intro = ((GameObject)Object.Instantiate(P.JakeIntro(), new Vector3(2, 0, 0.5f), Quaternion.identity)).GetComponent<ini>();
			intro.name = "sillajake";
			Animated("palanca", new Vector3(1, 1, 1), "jake_palanca", 6);
			Marker("f1", new Vector3(10, 3, 0)); Marker("f2", new Vector3(15, 1, 0)); Marker("f3", new Vector3(5, 1, 0));
			Marker("1Obstaculo", new Vector3(24, 0, 0));
			tube = (GameObject)Object.Instantiate(P.Tube(), new Vector3(20, 1, 0), Quaternion.identity);
			tube.name = "Tubo Ms Nice(des)";
			container = Marker("contenedorMsNice", new Vector3(68.2f, 1, 0)).AddComponent<MissNice>();
			container.cuboGrande = Marker("cuboGrande", new Vector3(70, 1, 0));
			container.cuboPeke = Marker("cuboPeke", new Vector3(69, 1, 0));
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
			var bar = Level();
			GameObject jake = null, tube = null; ini intro = null; MissNice container = null;
			Engine.Build(() => jake = JakeRoom(out intro, out tube, out container));
			var boss = jake.GetComponent<BossJake>();
			var lever = GameObject.Find("palanca").GetComponent<tk2dSpriteAnimator>();
			intro.activateAnimation = true; // as the end of the talk before the fight sets it (ConversationTests)
			var seen = new HashSet<string>();
			for (int i = 0; i < 9000 && jake; i++)
			{
				seen.Add(State(jake).ToString());
				if (!Inputs.enabled && !boss.forTheHonor) seen.Add("held");
				if (lever.CurrentClip.name == "jake_palanca") seen.Add("lever");
				var shot = GameObject.Find("jakeBullet(Clone)");
				if (shot && shot.transform.position.x < jake.transform.position.x) seen.Add("shotLeft");
				if (boss.r.activeSelf) seen.Add("rockets");
				if (boss.spawnerBullets.activeSelf) seen.Add("spawners");
				if (GameObject.Find("EnemyHit(Clone)")) seen.Add("hug");
				var hand = GameObject.Find("hand(Clone)");
				if (hand && hand.tag == "DamageAll") seen.Add("handBack");
				if (hand) Fight(hand, 1.8f); // the blow lands a few frames after the press
				else if (boss.enemyLife > 10) Fight(jake, 5f, seen.Contains("spawners") && jake.transform.position.y < 1.5f ? "Fire2" : null); // shots once his rockets are over
				else if (State(jake) == StateID.Rest) Fight(jake, 4f, null);
				else Fight(jake, 1.5f, GameObject.Find("EnemyHit(Clone)") ? "Fire1" : null); // out of his hug's reach, a blow after it
			}
			Assert.False(jake);
			Assert.Subset(seen, new HashSet<string> { "held", "lever", "Think", "Relocate", "Align", "shotLeft", "rockets", "spawners",
				"Chase", "Attack", "hug", "Rest", "handBack", "BeingHit" });
			Assert.False(bar.enabled);
			Assert.Equal(1000, Body.ammountOfScore);
			Assert.Equal(0f, GameObject.Find("1Obstaculo").transform.position.y); // lowered for the fight, raised after it
			Assert.True(tube.collider.enabled && container.accion);
			Engine.Run(0.5f);
			Assert.True(GameObject.Find("jakeVanish").transform.position.y > 1.9f, "he flies off from where he fell (y 1)");
			Assert.Equal(60f, container.cuboGrande.transform.position.x);
			for (int i = 0; i < 600 && tube; i++) Fight(tube);
			Assert.False(tube);
			Assert.Equal("msnice_free", GameObject.Find("mssNice").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			// Its clip over, the ending loads (stepping no further: the ending's comic pauses levels through a static).
			for (int i = 0; i < 100 && Application.loadedLevelName != "final"; i++) Engine.Step();
			Assert.Equal("final", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J39_PigPacesItsLanesSlamsWavesRestsAndLeavesTheBaconThatHoldsThePlayerBriefly()
		{
			var bar = Level();
			Marker("refA", new Vector3(6, 0, 1.5f)); Marker("refB", new Vector3(6, 0, -1.5f));
			var pig = Place(P.PigBoss(), new Vector3(6, 0.5f, 0));
			var seen = new HashSet<string>();
			for (int i = 0; i < 6000 && pig; i++)
			{
				StateID s = State(pig);
				seen.Add(s.ToString());
				if (GameObject.Find("wave(Clone)")) seen.Add("wave");
				if (Math.Abs(pig.transform.position.z) > 0.7f) seen.Add("lane");
				// Blows count while it relocates or rests; during a slam the player keeps within its waves' reach.
				if (s == StateID.Idle || s == StateID.Relocate || s == StateID.Rest || s == StateID.BeingHit) Fight(pig);
				else Fight(pig, 2.5f, null);
			}
			Assert.False(pig);
			Assert.Subset(seen, new HashSet<string> { "Idle", "Relocate", "lane", "Attack", "wave", "Rest", "BeingHit" });
			Assert.True(Body.actualPL < 10, "its waves hit");
			Assert.Equal(2000, Body.ammountOfScore);
			Assert.False(bar.enabled);
			Assert.Null(GameObject.Find("refA"));
			var bacon = GameObject.Find("bacon(Clone)");
			Engine.Run(0.9f);
			Assert.True(Inputs.enabled);
			Engine.Run(0.2f);
			Assert.False(Inputs.enabled, "the bacon holds the player");
			float x = bacon.transform.position.x;
			Engine.Run(1f);
			Assert.True(Inputs.enabled);
			Assert.True(bacon.transform.position.x > x, "and runs off");
			Assert.Empty(Engine.Errors);
		}

		/// <summary>A runner section as a level holds one: the platform (PlataformRun; its walls "Wall(Clone)"/"Wall(Clone)2"
		/// come up at the screen's edges) that the start trigger (Runner) sets moving with the player on it.</summary>
		static void RunnerSection()
		{
			var plat = Marker("Plataform", new Vector3(0, -0.4f, 0));
			plat.AddComponent<BoxCollider>().size = new Vector3(16, 1, 4);
			plat.AddComponent<PlataformRun>().wall = Engine.Prefab("Wall", w => w.AddComponent<BoxCollider>().size = new Vector3(1, 10, 8));
			var start = Marker("RunnerStart", new Vector3(2, 1, 0));
			var box = start.AddComponent<BoxCollider>(); box.size = new Vector3(1, 4, 8); box.isTrigger = true;
			var r = start.AddComponent<Runner>();
			r.runnerPlayerAndCameraMoves = true; r.plataform = plat; r.speedRunner = 1;
		}

		/// <summary>Nina's section: the runner, the level's end far ahead, the effects she shows ("Min", "chispas",
		/// "rayos"), the mines' sound "BOOM", a good mine "Mina" on the way, and Nina behind, off screen.</summary>
		static GameObject NinaSection()
		{
			GameObject nina = null;
			Engine.Build(() =>
			{
				RunnerSection();
				GameObject.Find("puntofinal").transform.position = new Vector3(400, 1, 0);
				Animated("Min", new Vector3(-20, 3, 0), "nina_basic_granadas", 6);
				foreach (var n in new[] { "chispas", "rayos" })
					Animated(n, new Vector3(-20, 2, 0), "nina_ninaAtacada_rayos", 6).gameObject.AddComponent<MeshRenderer>().enabled = false;
				Marker("BOOM", Vector3.zero).AddComponent<AudioSource>();
				Object.Instantiate(P.GoodMine(), new Vector3(14, 0.6f, 0), Quaternion.identity).name = "Mina";
				nina = (GameObject)Object.Instantiate(P.NinaSpider(), new Vector3(-20, 1, 0), Quaternion.identity);
				nina.name = "ninaSpider";
			});
			return nina;
		}

		[Fact]
		public void J40_NinaFollowsTheRunnerIsExposedByAKickedMineAndDiesOfShotsWhileExposed()
		{
			var bar = Level();
			var nina = NinaSection();
			var boss = nina.GetComponent<NinaSpiderBehaviour>();
			var seen = new HashSet<string>();
			Vector3 end = Vector3.zero;
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 6000 && nina; i++)
			{
				seen.Add(State(nina).ToString());
				if (boss.tentaculos.Any(t => t.transform.GetChild(0).localScale.x > 1.5f)) seen.Add("tentacle");
				foreach (var n in new[] { "aguaMina(Clone)", "obstaculo(Clone)", "Mina(Clone)" }) if (GameObject.Find(n)) seen.Add(n);
				if (bar.enabled) seen.Add("bar");
				end = boss.spawnerGoodMine.transform.position;
				// On the platform 9 ahead of her (where the mines come), facing back to shoot while she is exposed.
				if (i < 20) Engine.Step();
				else if (boss.exp) Fight(nina, 6f, "Fire2");
				else { Walk(nina.transform.position + new Vector3(9, 0, 0), 0.3f); Engine.Step(); }
			}
			Assert.False(nina);
			Assert.Subset(seen, new HashSet<string> { "bar", "Idle", "Exposed", "BeingHit", "Chase", "Attack", "tentacle",
				"aguaMina(Clone)", "obstaculo(Clone)", "Mina(Clone)" });
			Assert.True(Body.actualPL < 10, "her water mines hit");
			Assert.Equal(3000, Body.ammountOfScore);
			Assert.False(bar.enabled);
			Assert.True(Vector3.Distance(end, GameObject.Find("puntofinal").transform.position) < 0.5f, "the level's end comes up ahead of where she fell");
			Assert.Empty(Engine.Errors);
		}

		// ------------------------------------------------------------------ the rules the jobs rest on

		[Fact]
		public void Barn_APulleyAloneGrowsBackBothOpenTheEyeForAWhileAndItShootsOnlyBelow70Percent()
		{
			Level();
			var boss = Place(P.BarnBoss(), new Vector3(5, 0.5f, 0));
			var barn = boss.GetComponent<BossBarnMachine>();
			Vector3 eyeAt = barn.eye.transform.position;
			Engine.RunFrames(2);
			void Hit(int id, int times) { for (int i = 0; i < times; i++) boss.SendMessage("Hit", id); } // as its hit points forward blows (2 each)
			Hit(1, 2);
			Engine.RunFrames(5);
			Assert.Equal(0, barn.lifePulley);
			Assert.Equal(StateID.Idle, State(boss));
			Engine.Run(6.1f);
			Assert.Equal(4, barn.lifePulley);
			Assert.Null(GameObject.Find("barnBullet(Clone)"));
			Hit(1, 2); Hit(2, 2);
			Engine.RunFrames(3);
			Assert.Equal(StateID.Exposed, State(boss));
			Assert.False(barn.pulley1.collider.enabled || barn.pulley2.collider.enabled);
			Assert.Equal(player.transform.position.y + 2f, barn.eye.transform.position.y, 1);
			Hit(3, 1);
			Assert.Equal(StateID.BeingHit, State(boss));
			Engine.RunFrames(20);
			Hit(3, 1);
			Assert.Equal(6, barn.enemyLife);
			Assert.Equal("enemyLife40", GameObject.Find("enemyLife").guiTexture.texture.name);
			Engine.Run(3f);
			Assert.Equal(StateID.Idle, State(boss));
			Assert.Equal(eyeAt, barn.eye.transform.position);
			Assert.True(barn.pulley1.collider.enabled && barn.lifePulley == 4 && barn.lifePulley2 == 4);
			GameObject shot = null;
			for (int i = 0; i < 300 && !shot; i++) { Engine.Step(); shot = GameObject.Find("barnBullet(Clone)"); }
			Assert.Equal(1, shot.GetComponent<BulletShootPlayer>().damagePower);
			Assert.False(shot.GetComponent<BulletBehaviour>());
			Input.SetAxis("Horizontal", -1);
			Engine.RunFrames(10);
			Input.SetAxis("Horizontal", 0);
			for (int i = 0; i < 100 && shot; i++) Engine.Step();
			Assert.False(shot);
			Assert.Equal(10, Body.actualPL); // it flew to where the player stood, and he had left
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Jake_ShootsAndHugsTowardThePlayerOnHisLeftThoughHeFacesThatWayAlready()
		{
			Level();
			GameObject jake = null;
			Engine.Build(() => jake = JakeRoom(out _, out _, out _));
			var boss = jake.GetComponent<BossJake>();
			Engine.Step();
			boss.forTheHonor = true; // as the intro sets it when it is over
			GameObject shot = null;
			for (int i = 0; i < 1000 && !shot; i++) { Engine.Step(); shot = GameObject.Find("jakeBullet(Clone)"); }
			Assert.True(jake.transform.localScale.x > 0 && player.transform.position.x < jake.transform.position.x);
			float x = shot.transform.position.x;
			Assert.True(x < jake.transform.position.x);
			Engine.RunFrames(5);
			Assert.True(shot.transform.position.x < x);
			boss.enemyLife = 9; // below half of 20, as after the player's blows
			GameObject hug = null;
			for (int i = 0; i < 1500 && !hug; i++) { Engine.Step(); hug = GameObject.Find("EnemyHit(Clone)"); }
			Assert.Equal(StateID.Attack, State(jake));
			Assert.True(hug.transform.position.x < jake.transform.position.x);
		}

		[Fact]
		public void Intro_WaitsForTheTalkAndANearGroundedPlayer_AndAnUntouchedHandBurstsOnThePlayerOrWithersAway()
		{
			Level();
			ini intro = null;
			Engine.Build(() => { JakeRoom(out intro, out _, out _); intro.transform.position = new Vector3(5, 0, 0.5f); });
			var chair = intro.GetComponentInChildren<tk2dSpriteAnimator>();
			Engine.Run(1f);
			Assert.False(chair.Playing);
			intro.activateAnimation = true;
			Engine.Run(1f);
			Assert.False(chair.Playing);
			Assert.True(Inputs.enabled);
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 100 && Inputs.enabled; i++) Engine.Step();
			Input.SetAxis("Horizontal", 0);
			Assert.True(chair.Playing);
			Assert.True(Math.Abs(player.transform.position.x - 5f) < 3.1f);

			var near = (GameObject)Object.Instantiate(P.Jake().GetComponent<BossJake>().hand, player.transform.position + new Vector3(3, 1, 0), Quaternion.identity);
			var far = (GameObject)Object.Instantiate(P.Jake().GetComponent<BossJake>().hand, player.transform.position + new Vector3(30, 1, 0), Quaternion.identity);
			for (int i = 0; i < 100 && near; i++) Engine.Step();
			Assert.False(near);
			Assert.NotNull(GameObject.Find("explosion(Clone)"));
			Assert.Equal(9, Body.actualPL);
			Assert.True(far);
			Engine.Run(2.5f);
			Assert.False(far);
		}

		/// <summary>Its lineal waves go toward the side the player was on and hurt 2, or 3 once the pig is aggressive (at
		/// percentageToBeAgresive of its life: here from the start), when it also chases with a slam and rests half as
		/// long; blows do not count while it slams or chases.</summary>
		[Theory]
		[InlineData(false, 2)]
		[InlineData(true, 3)]
		public void Pig_LinealWavesGoThePlayersWayHarderWhenItIsAggressiveAndSlamsShrugOffBlows(bool aggressive, int damage)
		{
			Level();
			Marker("refA", new Vector3(6, 0, 1.5f)); Marker("refB", new Vector3(6, 0, -1.5f));
			var pig = Place(P.PigBoss(lineal: true), new Vector3(6, 0.5f, 0));
			var boss = pig.GetComponent<PigBossBehaviour>();
			if (aggressive) boss.percentageToBeAgresive = 1f;
			GameObject wave = null;
			bool chased = false;
			for (int i = 0; i < 1500 && !wave; i++)
			{
				StateID s = State(pig);
				int life = boss.enemyLife;
				chased |= s == StateID.Chase;
				Fight(pig, s == StateID.Idle ? 1.2f : 2f);
				if ((s == StateID.Attack || s == StateID.Chase) && State(pig) == s) Assert.Equal(life, boss.enemyLife);
				wave = GameObject.Find("WaveLineal(Clone)");
			}
			Assert.Equal(aggressive, chased);
			Assert.Equal(aggressive ? 1.5f : 3f, boss.vulnerableTime);
			Assert.Equal(damage, wave.GetComponent<PigWaveLineal>().damagePower);
			float x = wave.transform.position.x;
			Engine.RunFrames(5);
			Assert.True(wave.transform.position.x < x, "toward the player on its left");
		}

		[Fact]
		public void Nina_BlowsCountOnlyWhileExposed_HerArmsReachFartherBelowHalfLife_ArmsAndWaterMinesHurtWithTheirOwnDamage()
		{
			Level();
			var nina = (GameObject)Object.Instantiate(P.NinaSpider(), new Vector3(-4, 1, 0), Quaternion.identity);
			nina.name = "ninaSpider";
			var boss = nina.GetComponent<NinaSpiderBehaviour>();
			for (int i = 0; i < 100; i++) Fight(nina, 3f, "Fire2");
			Assert.Equal(16, boss.enemyLife);
			var arm = boss.tentaculos[0].transform.GetChild(0);
			var tentacle = boss.tentaculos[0].GetComponent<Tentaculo>();
			tentacle.ActivaTentaculo(false); // as her tentacle attack above half life
			Engine.RunFrames(20);
			Assert.InRange(arm.localScale.x, 4f, 4.8f);
			tentacle.DesactivaTentaculo();
			Assert.Equal(1f, arm.localScale.x);
			Assert.False(arm.collider.enabled);
			Assert.Equal("nina_basic_backA1", boss.tentaculos[0].GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			for (int i = 0; i < 200; i++) { Walk(new Vector3(6, 0, 1), 0.2f); Engine.Step(); } // in line with that tentacle
			tentacle.ActivaTentaculo(true); // and at or below it
			Engine.RunFrames(20);
			Assert.True(arm.localScale.x >= 9f);
			Assert.Equal(6, Body.actualPL); // 2 from each of its two arms
			var water = (GameObject)Object.Instantiate(boss.waterMine[0].GetComponent<SpawnerMine>().waterMine, new Vector3(10, 0.5f, 1), Quaternion.identity);
			Input.SetAxis("Horizontal", 1);
			Engine.Run(1f);
			Input.SetAxis("Horizontal", 0);
			Assert.Equal(5, Body.actualPL);
			Engine.Run(9.2f);
			Assert.False(water);
		}

		[Fact]
		public void Nina_AKickedMineOpensASecondsWindowFromIdle_ObstaclesPushMinesEatShotsAndGoAsSheComes()
		{
			Level();
			Marker("Wall(Clone)", new Vector3(-10, 0, 0));
			foreach (var n in new[] { "chispas", "rayos" }) Animated(n, Vector3.zero, "nina_ninaAtacada_rayos", 6).gameObject.AddComponent<MeshRenderer>();
			Marker("BOOM", Vector3.zero).AddComponent<AudioSource>();
			var nina = (GameObject)Object.Instantiate(P.NinaSpider(), new Vector3(-4, 1, 0), Quaternion.identity);
			nina.name = "ninaSpider";
			var boss = nina.GetComponent<NinaSpiderBehaviour>();
			var block = (GameObject)Object.Instantiate(boss.obstacle, new Vector3(4, 0.6f, 0), Quaternion.identity);
			var gone = (GameObject)Object.Instantiate(boss.obstacle, new Vector3(-1, 0.6f, 0), Quaternion.identity);
			var pushed = (GameObject)Object.Instantiate(P.GoodMine(), new Vector3(4, 0.6f, 0), Quaternion.identity);
			Engine.RunFrames(2);
			Assert.False(gone);
			Assert.Equal(9f, pushed.transform.position.x);
			float reach = 0;
			for (int i = 0; i < 60; i++)
			{
				if (i == 0) Press("Fire2"); else Engine.Step();
				var b = GameObject.Find("Bullet(Clone)");
				if (b) reach = Math.Max(reach, b.transform.position.x);
			}
			Assert.InRange(reach, 1f, 4f);
			Assert.True(block);

			var kicked = (GameObject)Object.Instantiate(P.GoodMine(), player.transform.position + new Vector3(-1, 0.6f, 0), Quaternion.identity);
			kicked.name = "Mina";
			Input.SetAxis("Horizontal", -1);
			for (int i = 0; i < 100 && State(nina) != StateID.Exposed; i++) Engine.Step();
			Input.SetAxis("Horizontal", 0);
			Assert.False(kicked);
			Assert.True(boss.exp);
			Engine.Run(1.1f);
			Assert.False(boss.exp);
			Assert.Equal(StateID.Chase, State(nina));
			Assert.Equal(3, boss.exposedTime); // its own again after the forced one-second window
			Assert.Empty(Engine.Errors);
		}
	}
}
