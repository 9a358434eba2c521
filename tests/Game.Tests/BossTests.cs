using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using P = Example.Prefabs;

namespace Game.Tests
{
	/// <summary>The bosses, each in the last room of its level (example/LevelBosses.cs), fought with the
	/// player's own controls.</summary>
	public class BossTests
	{
		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();
		static PlayerInputs Inputs => player.GetComponent<PlayerInputs>();

		/// <summary>The level, its player starting (as from a checkpoint saved there) the given way before the named
		/// object of the boss's room (and what a rule test sets before its first frame); returns the boss's life bar.</summary>
		static GUITexture Level(string level, string near, float before, System.Action set = null)
		{
			World.Fresh();
			Engine.LoadNow(level);
			PlayerPrefs.SetFloat("positionplayerx", GameObject.Find(near).transform.position.x - before);
			PlayerPrefs.SetFloat("positionplayery", 1f);
			Engine.LoadNow(level);
			set?.Invoke();
			Engine.RunFrames(30);
			player = GameObject.Find("Player (Clone)");
			return GameObject.Find("enemyLife").guiTexture;
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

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

		/// <summary>Presses and releases the mouse on a GUITexture (a button of the talk).</summary>
		static void Click(string name)
		{
			Rect r = GameObject.Find(name).guiTexture.GetScreenRect();
			Input.SetMouse(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0), true);
			Engine.Step();
			Input.SetMouse(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0), false);
			Engine.RunFrames(2);
		}

		// ------------------------------------------------------------------ each in its level

		[Fact]
		public void BarnBossBreaksOnItsPulleysThenTakesBlowsOnItsEyeAndShootsBack()
		{
			var bar = Level("Level 1.3", "BossBarnMachine", 9);
			var boss = GameObject.Find("BossBarnMachine");
			var barn = boss.GetComponent<BossBarnMachine>();
			// Up high, the eye is out of reach of a shot from the top of a jump.
			while (!Walk(barn.eye.transform.position - new Vector3(3, 0, 0), 0.3f)) Engine.Step();
			Press("Jump"); Engine.RunFrames(24); Press("Fire2"); Engine.Run(1f);
			Assert.Equal(10, barn.enemyLife);
			bool shown = false, exposed = false, shot = false;
			for (int i = 0; i < 4000 && boss; i++)
			{
				shown |= bar.enabled;
				exposed |= State(boss) == StateID.Exposed;
				shot |= GameObject.Find("barnBullet(Clone)");
				if (State(boss) == StateID.Exposed || State(boss) == StateID.BeingHit)
				{
					// The eye comes down to the player's height + 2, within a shot's reach while it is low (below 70%,
					// when it shoots, the player holds his fire until it has hit him).
					Fight(barn.eye, 3f, barn.enemyLife > 6 || Body.actualPL < 10 ? "Fire2" : null);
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

		[Fact]
		public void AfterTheTalkJakeComesInFightsThroughHisAttacksAndLeavesMissNiceToBeFreedWhichEndsTheGame()
		{
			var bar = Level("Level 3.3", "talkJake", 3);
			GameObject jake = GameObject.Find("jake"), tube = GameObject.Find("Tubo Ms Nice(des)"), obstacle = GameObject.Find("1Obstaculo");
			var boss = jake.GetComponent<BossJake>();
			var lever = GameObject.Find("palanca").GetComponent<tk2dSpriteAnimator>();
			var hugging = jake.GetComponentInChildren<tk2dSpriteAnimator>();
			float barred = obstacle.transform.position.y;
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 200 && !GameObject.Find("CameraText"); i++) Engine.Step();
			Input.SetAxis("Horizontal", 0);
			Engine.RunFrames(2);
			Assert.False(Inputs.enabled);
			Click("skip");
			Assert.Null(GameObject.Find("CameraText"));
			Assert.Equal("Level 3.3", Application.loadedLevelName); // a death now reloads the level, not the talk
			var seen = new HashSet<string>();
			int life = Body.actualPL, rockets = 0;
			bool spawning = false, bottles = false;
			for (int i = 0; i < 9000 && jake; i++)
			{
				seen.Add(State(jake).ToString());
				if (!Inputs.enabled && !boss.forTheHonor) seen.Add("held");
				if (lever.CurrentClip.name == "jake_palanca") seen.Add("lever");
				if (obstacle.transform.position.y == barred) seen.Add("barred");
				var shot = GameObject.Find("jakeBullet(Clone)");
				if (shot && shot.transform.position.x < jake.transform.position.x) seen.Add("shotLeft");
				if (boss.r.activeSelf) seen.Add("rockets");
				if (boss.spawnerBullets.activeSelf != spawning) { spawning = !spawning; if (spawning) bottles = false; }
				if (spawning && !bottles && GameObject.Find("balita(Clone)")) { bottles = true; rockets++; }
				if (GameObject.Find("estallido(Clone)")) seen.Add("blast");
				var hug = GameObject.Find("EnemyHit(Clone)");
				if (hug) seen.Add("hug");
				if (hug && Body.actualPL < life) seen.Add("hugged");
				life = Body.actualPL;
				var hand = GameObject.Find("hand(Clone)");
				if (hand && hand.tag == "DamageAll") seen.Add("handBack");
				if (hand) Fight(hand, 1.8f); // the blow lands a few frames after the press
				else if (rockets < 2) Fight(jake, 14f, null); // out of his shots' reach until his rockets have come twice
				else if (boss.enemyLife > 10) Fight(jake, 5f, jake.transform.position.y < 1.5f ? "Fire2" : null); // shots when he is low
				else if (State(jake) == StateID.Rest) Fight(jake, 4f, null);
				else if (seen.Contains("handBack")) Fight(jake, 4f, "Fire2"); // shots once his hand has come back at him
				else if (seen.Contains("hugged") && hugging.CurrentClip.name == "jake_basic_hug" && Body.grounded) Press("Jump"); // over his hugs after the first
				else Fight(jake, 1.5f, null); // within his hug's reach
			}
			Assert.False(jake);
			Assert.Subset(seen, new HashSet<string> { "held", "lever", "barred", "Think", "Relocate", "Align", "shotLeft", "rockets",
				"blast", "Chase", "Attack", "hug", "hugged", "Rest", "handBack", "BeingHit" });
			Assert.True(rockets >= 2, "each rocket attack drops bottles");
			Assert.False(bar.enabled);
			Assert.Equal(1000, Body.ammountOfScore);
			Assert.Equal(barred + 10f, obstacle.transform.position.y); // the way on opens
			Assert.True(tube.collider.enabled && GameObject.Find("contenedorMsNice").GetComponent<MissNice>().accion);
			Engine.Run(0.5f);
			Assert.True(GameObject.Find("jakeVanish").transform.position.y > 1.9f, "he flies off from where he fell (y 1)");
			for (int i = 0; i < 600 && tube; i++) Fight(tube);
			Assert.False(tube);
			Assert.Equal("msnice_free", GameObject.Find("mssNice").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			// Its clip over, the ending loads (stepping no further: the ending's comic pauses levels through a static).
			for (int i = 0; i < 100 && Application.loadedLevelName != "final"; i++) Engine.Step();
			Assert.Equal("final", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PigPacesItsLanesSlamsWavesRestsAndLeavesTheBaconThatHoldsThePlayerBriefly()
		{
			var bar = Level("Level 2.4", "refA", 8);
			var pig = GameObject.Find("pigBoss");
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

		[Fact]
		public void NinaFollowsTheRunnerIsExposedByAKickedMineAndDiesOfShotsWhileExposed()
		{
			var bar = Level("Level 3.2", "RunnerStart", 3);
			var nina = GameObject.Find("ninaSpider");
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
				// On the platform 9 ahead of her at the left wall (where the mines come), facing back to shoot while she is exposed.
				if (!Inputs.activateRunner) Engine.Step();
				else if (boss.exp) Fight(nina, 6f, "Fire2");
				else { Walk(GameObject.Find("Wall(Clone)").transform.position + new Vector3(10, 0, 0), 0.3f); Engine.Step(); }
			}
			Assert.False(nina);
			Assert.Subset(seen, new HashSet<string> { "bar", "Idle", "Exposed", "BeingHit", "Chase", "Attack", "tentacle",
				"aguaMina(Clone)", "obstaculo(Clone)", "Mina(Clone)" });
			Assert.True(Body.actualPL < 10, "her water mines hit");
			Assert.Equal(3000, Body.ammountOfScore);
			Assert.False(bar.enabled);
			var final = GameObject.Find("puntofinal");
			Assert.True(Vector3.Distance(end, final.transform.position) < 0.5f, "the level's end comes up ahead of where she fell");
			for (int i = 0; i < 300 && Application.loadedLevelName == "Level 3.2"; i++) Engine.Step();
			Assert.Equal("Store2", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		// ------------------------------------------------------------------ rules

		[Fact]
		public void Barn_APulleyAloneGrowsBackBothOpenTheEyeForAWhileAndItShootsOnlyBelow70Percent()
		{
			Level("Level 1.3", "BossBarnMachine", 9);
			var boss = GameObject.Find("BossBarnMachine");
			var barn = boss.GetComponent<BossBarnMachine>();
			Vector3 eyeAt = barn.eye.transform.position;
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
			Assert.Equal("enemyLife_40", GameObject.Find("enemyLife").guiTexture.texture.name);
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
			for (int i = 0; i < 300 && shot; i++) Engine.Step();
			Assert.False(shot);
			Assert.Equal(10, Body.actualPL); // it flew to where the player stood, and he had left
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Barn_AnEyeHitDuringItsHitReactionFromIdleSendsItBackToIdle()
		{
			Level("Level 1.3", "BossBarnMachine", 9);
			var boss = GameObject.Find("BossBarnMachine");
			boss.SendMessage("Hit", 3); // as its eye's hit point forwards a blow while it idles
			Engine.RunFrames(5);
			boss.SendMessage("Hit", 3);
			for (int i = 0; i < 100 && State(boss) == StateID.BeingHit; i++) Engine.Step();
			Assert.Equal(StateID.Idle, State(boss));
		}

		[Fact]
		public void Jake_ShootsAndHugsTowardThePlayerOnHisLeftThoughHeFacesThatWayAlready()
		{
			Level("Level 3.3", "talkJake", 1);
			var jake = GameObject.Find("jake");
			var boss = jake.GetComponent<BossJake>();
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
			Level("Level 3.3", "sillajake", 6);
			ini intro = GameObject.Find("sillajake").GetComponent<ini>();
			var chair = intro.GetComponentInChildren<tk2dSpriteAnimator>();
			Engine.Run(1f);
			Assert.False(chair.Playing);
			intro.activateAnimation = true; // as the end of the talk sets it (ConversationTests)
			Engine.Run(1f);
			Assert.False(chair.Playing);
			Assert.True(Inputs.enabled);
			Input.SetAxis("Horizontal", 1);
			for (int i = 0; i < 100 && Inputs.enabled; i++) Engine.Step();
			Input.SetAxis("Horizontal", 0);
			Assert.True(chair.Playing);
			Assert.True(Math.Abs(player.transform.position.x - intro.transform.position.x) < 3.1f);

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
		/// long; blows do not count while it slams or chases. The level's pig, given lineal waves before it starts.</summary>
		[Theory]
		[InlineData(false, 2)]
		[InlineData(true, 3)]
		public void Pig_LinealWavesGoThePlayersWayHarderWhenItIsAggressiveAndSlamsShrugOffBlows(bool aggressive, int damage)
		{
			Level("Level 3.1", "refA", 8, () => { if (aggressive) GameObject.Find("pigBoss").GetComponent<PigBossBehaviour>().percentageToBeAgresive = 1f; });
			var pig = GameObject.Find("pigBoss");
			var boss = pig.GetComponent<PigBossBehaviour>();
			GameObject wave = null;
			bool chased = false;
			for (int i = 0; i < 2500 && !wave; i++)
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

		/// <summary>The level's Nina, brought by the player before her runner starts.</summary>
		static NinaSpiderBehaviour NinaNearby()
		{
			World.Fresh();
			Engine.LoadNow("Level 3.2");
			Engine.RunFrames(30);
			player = GameObject.Find("Player (Clone)");
			var nina = GameObject.Find("ninaSpider");
			nina.transform.position = player.transform.position + new Vector3(-4, 1, 0);
			return nina.GetComponent<NinaSpiderBehaviour>();
		}

		[Fact]
		public void Nina_BlowsCountOnlyWhileExposed_HerArmsReachFartherBelowHalfLife_ArmsAndWaterMinesHurtWithTheirOwnDamage()
		{
			var boss = NinaNearby();
			var nina = boss.gameObject;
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
			Vector3 origin = nina.transform.position - new Vector3(-4, 1, 0);
			for (int i = 0; i < 200; i++) { Walk(origin + new Vector3(6, 0, 1), 0.2f); Engine.Step(); } // in line with that tentacle
			tentacle.ActivaTentaculo(true); // and at or below it
			Engine.RunFrames(20);
			Assert.True(arm.localScale.x >= 9f);
			Assert.Equal(6, Body.actualPL); // 2 from each of its two arms
			var water = (GameObject)Object.Instantiate(boss.waterMine[0].GetComponent<SpawnerMine>().waterMine, origin + new Vector3(10, 0.5f, 1), Quaternion.identity);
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
			var boss = NinaNearby();
			var nina = boss.gameObject;
			Vector3 at = player.transform.position;
			new GameObject("Wall(Clone)").transform.position = at + new Vector3(-10, 0, 0); // as her runner's wall
			var block = (GameObject)Object.Instantiate(boss.obstacle, at + new Vector3(4, 0.6f, 0), Quaternion.identity);
			var gone = (GameObject)Object.Instantiate(boss.obstacle, at + new Vector3(-1, 0.6f, 0), Quaternion.identity);
			var pushed = (GameObject)Object.Instantiate(P.GoodMine(), at + new Vector3(4, 0.6f, 0), Quaternion.identity);
			Engine.RunFrames(2);
			Assert.False(gone);
			Assert.Equal(at.x + 9f, pushed.transform.position.x, 3);
			float reach = 0;
			for (int i = 0; i < 60; i++)
			{
				if (i == 0) Press("Fire2"); else Engine.Step();
				var b = GameObject.Find("Bullet(Clone)");
				if (b) reach = Math.Max(reach, b.transform.position.x - at.x);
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

		[Fact]
		public void Nina_ReachesTheWallAndChases_HerMineAttackSwitchesTheSpawnersOffBackInChase()
		{
			var boss = NinaNearby();
			var nina = boss.gameObject;
			var wall = new GameObject("Wall(Clone)"); // as her runner's wall, standing
			wall.transform.position = player.transform.position - new Vector3(10, 0, 0);
			nina.transform.position = wall.transform.position - new Vector3(3, -1, 0);
			boss.which1or2 = true; // her mine attack first
			Engine.Run(1f);
			Assert.Equal(StateID.Chase, State(nina));
			for (int i = 0; i < 500 && State(nina) != StateID.Attack; i++) Engine.Step();
			for (int i = 0; i < 500 && State(nina) == StateID.Attack; i++) Engine.Step();
			Assert.Equal(StateID.Chase, State(nina));
			var active = typeof(SpawnerMine).GetField("active", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Assert.All(boss.waterMine, w => Assert.False((bool)active.GetValue(w.GetComponent<SpawnerMine>())));
		}
	}
}
