/*
 * Fights each enemy of Levels 2.1 to 2.3 through the player's real controls, using the shared
 * Encounter helpers. Meet reloads the level with the player a set distance before the enemy. Loops
 * then call Fight, Walk or Until one frame at a time and read the enemy's state through State and
 * Clip. Every loop has a frame cap and stops early once the enemy is destroyed, because Unity's
 * implicit bool reports a destroyed object as false. These tests treat 10 as full life, so Life <
 * 10 means the enemy landed a blow. Killed checks the score, a single dropped coin and the
 * explosion.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Encounter;

namespace Game.Tests
{
	/// <summary>The rooster and the ninja rooster of Level 2.1, the scarecrows and the saw of Level 2.2, the
	/// salamander of Level 2.3, met in their levels and fought with the player's own punch (Fire1).</summary>
	public class Enemy2Tests
	{
		[Fact]
		public void RoosterPecksThePlayerShowsHisPunchesAndDiesOfThemWithScoreAndCoin()
		{
			var rooster = Meet("Level 2.1", "rooster", 4f);
			bool hurt = false;
			for (int i = 0; i < 1500 && rooster; i++)
			{
				StateID s = State(rooster);
				// The player goes in only once he has been hurt, and only while the rooster rests
				// or chases, so its pecks land first.
				Fight(rooster, Life < 10 && (s == StateID.Rest || s == StateID.Chase));
				// The left operand keeps Clip from being called on a destroyed rooster.
				hurt |= rooster && Clip(rooster) == "rooster_basic_hurt";
			}
			Assert.Empty(Engine.Errors);
			Assert.True(Life < 10);
			Assert.True(hurt);
			Killed(rooster, 150);
		}

		[Fact]
		public void NinjaRoosterDashesAheadOfTheComingPlayerStrikesAndDiesOfHisPunches()
		{
			var ninja = Meet("Level 2.1", "roosterNinja", 9f);
			bool hurt = false;
			for (int i = 0; i < 600 && ninja; i++)
			{
				Fight(ninja, Life < 10);
				hurt |= ninja && Clip(ninja) == "rooster_basic_hurt";
			}
			Assert.Empty(Engine.Errors);
			Assert.True(Life < 10);
			Assert.True(hurt);
			Killed(ninja, 200);
		}

		[Fact]
		public void ScarecrowInItsArenaShootsThePlayerAndDiesOfHisPunches()
		{
			var scarecrow = Meet("Level 2.2", "scarecrow", 12f);
			// Stopping 7 units short of the scarecrow is enough to close its arena, which spawns
			// the second AreaWall clone.
			Walk(scarecrow.transform.position.x - 7f);
			Assert.True(Until(() => GameObject.Find("AreaWall(Clone)2"), 1f), "the arena closes");
			bool shot = false;
			for (int i = 0; i < 900 && scarecrow; i++)
			{
				Fight(scarecrow, Life < 10);
				// Any enemy bullet present on some frame counts as a shot.
				shot |= GameObject.Find("EnemyBullet(Clone)");
			}
			Assert.Empty(Engine.Errors);
			Assert.True(shot && Life < 10);
			Killed(scarecrow, 150);
		}

		[Fact]
		public void WhipScarecrowPopsUpFromItsSpawnerWhipsThePlayerAndDiesOfHisPunches()
		{
			var spawner = Meet("Level 2.2", "scareSpawn", 9f);
			// At 38 frames no scarecrow is up yet; 20 frames later the spawner has destroyed
			// itself and its scarecrowL clone exists and is enabled.
			Engine.RunFrames(38);
			Assert.Null(GameObject.Find("scarecrowL(Clone)"));
			Engine.RunFrames(20);
			Assert.False(spawner);
			var scarecrow = GameObject.Find("scarecrowL(Clone)");
			Assert.True(scarecrow.GetComponent<ScareCrow2Behaviour>().enabled);
			Assert.Equal(15f, scarecrow.GetComponent<ScareCrow2Behaviour>().distanceToReact);
			bool whipped = false;
			for (int i = 0; i < 900 && scarecrow; i++)
			{
				Fight(scarecrow, Life < 10);
				whipped |= GameObject.Find("EnemyHit(Clone)");
			}
			Assert.Empty(Engine.Errors);
			Assert.True(whipped && Life < 10);
			Killed(scarecrow, 150);
		}

		[Fact]
		public void SalamanderFadesOutInItsDarkArenaPatrolsItsLightAndDiesOfPunchesFromTheDark()
		{
			var salamander = Meet("Level 2.3", "salamander", 10f);
			var light = salamander.GetComponent<SalamanderBehaviour>().lights[0];
			var look = player.GetComponentInChildren<tk2dSprite>();
			var sprite = salamander.GetComponentInChildren<tk2dSprite>();
			Walk(light.transform.position.x - 3f);
			// The player is black in the dark before the light.
			Assert.Equal(Color.black, look.color);
			Assert.True(sprite.color.a <= 0f, "it faded out on seeing him");
			bool white = false;
			Input.SetAxis("Horizontal", 1);
			// With Horizontal held, 40 steps carry him through the light; white records whether
			// his sprite turned white on any of those frames before Walk brings him back.
			for (int i = 0; i < 40; i++) { Engine.Step(); white |= look.color.Equals(Color.white); }
			Walk(light.transform.position.x - 3f);
			Assert.True(white, "he shows in the light");
			Assert.Equal(Color.black, look.color);
			// Every frame either fights or stands, so the loop also waits out the salamander's
			// hidden phases; the cap is 600 frames.
			for (int i = 0; i < 600 && salamander; i++) Fight(salamander, salamander.collider.enabled && State(salamander) == StateID.Patrol);   // only a patrolling salamander takes blows
			Assert.Empty(Engine.Errors);
			Killed(salamander, 250);
			// Its light is destroyed along with it.
			Assert.False(light);
			Assert.True(Until(() => look.color.Equals(Color.white), 1f), "the arena lights up again");
		}

		[Fact]
		public void SawRisesToItsStartHeightAndRunsBetweenItsMarksThroughThePlayer()
		{
			// A negative distance puts the player 4 units past the saw.
			var saw = Meet("Level 2.2", "Saw", -4f);
			var blade = saw.transform.GetChild(0);
			Engine.RunFrames(40);
			Assert.Equal(StateID.Attack, State(saw));
			// After 40 frames the saw attacks at a height between 0.4 and 0.5.
			Assert.InRange(saw.transform.position.y, 0.4f, 0.5f);
			var sb = saw.GetComponent<SawBehaviour>();
			float from = sb.posInicial.transform.position.x, to = sb.posFinal.transform.position.x;
			bool there = false, back = false;
			for (int i = 0; i < 300; i++)
			{
				Engine.Step();
				// there turns true at posFinal, within 0.05. back only counts a return to
				// posInicial after that, so both together mean one full run out and back.
				there |= saw.transform.position.x >= to - 0.05f;
				back |= there && saw.transform.position.x <= from + 0.05f;
			}
			Assert.True(there && back);
			// At least 2 life lost: the run passed through him more than once or hit harder than
			// 1.
			Assert.True(Life <= 8);
			Assert.NotEqual(Quaternion.identity, blade.localRotation);
			Assert.Empty(Engine.Errors);
		}

		// ------------------------------------------------------------------ rules

		[Fact]
		public void RoosterAlignsAndDashesAtAPlayerBeyondItsLimitThenRests()
		{
			var rooster = Meet("Level 2.1", "rooster", 7.5f);
			var rb = rooster.GetComponent<RoosterBehaviour>();
			var agent = rooster.GetComponent<NavMeshAgent>();
			bool aligned = false, dashed = false;
			// The loop ends as soon as the rooster rests, capped at 200 frames.
			for (int i = 0; i < 200 && State(rooster) != StateID.Rest; i++)
			{
				Engine.Step();
				aligned |= State(rooster) == StateID.Align && rb.immune;
				var box = GameObject.Find("EnemyHitRange(Clone)");
				// A dash is recognised by attack id 2, a hit-range box parented to the rooster,
				// and agent speed 10.
				dashed |= State(rooster) == StateID.Attack && rb.idAttack == 2 && box && box.transform.parent == rooster.transform && agent.speed == 10f;
			}
			Assert.True(aligned && dashed);
			Assert.Equal(StateID.Rest, State(rooster));
			Assert.Null(GameObject.Find("EnemyHitRange(Clone)"));
			// Once it rests, the hit box is gone and its speed is back to 3.
			Assert.Equal(3f, agent.speed);
			// The dash's blow pushes the player on (HitForceBehaviour), so he ends beyond the rooster's stop.
			Assert.InRange(rooster.transform.position.x - player.transform.position.x, 1f, 2f);
			// The z difference within ±0.12 shows the align step brought it into the player's
			// lane.
			Assert.InRange(rooster.transform.position.z - player.transform.position.z, -0.12f, 0.12f);
			Assert.True(Life < 10);
		}

		[Fact]
		public void RoosterTurnsYellowAndUnbreakableOnlyLateInEachWindUp()
		{
			var rooster = Meet("Level 2.1", "rooster", 7.5f);
			var rb = rooster.GetComponent<RoosterBehaviour>();
			var look = rooster.GetComponentInChildren<tk2dSprite>();
			for (int windUp = 0; windUp < 2; windUp++)
			{
				Assert.True(Until(() => State(rooster) == StateID.Anticipation, 15f));
				Engine.Step();
				Assert.False(rb.preAnti);
				Assert.Equal(Color.white, look.color);
				Assert.True(Until(() => rb.preAnti, 1.1f));
				Engine.Step();
				Assert.Equal(Color.yellow, look.color);
				Assert.True(Until(() => State(rooster) == StateID.Attack, 1f));
			}
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RoosterPunchedInAWindUpWaitsTheFullTimeBeforeTurningUnbreakableInTheNext()
		{
			var rooster = Meet("Level 2.1", "rooster", 2.5f);
			var rb = rooster.GetComponent<RoosterBehaviour>();
			Assert.True(Until(() => State(rooster) == StateID.Anticipation, 15f));
			// Punching while the rooster is in Anticipation, before preAnti is set, puts it in
			// BeingHit.
			for (int i = 0; i < 40 && State(rooster) == StateID.Anticipation; i++) Fight(rooster);
			Assert.Equal(StateID.BeingHit, State(rooster));
			Assert.True(Until(() => State(rooster) == StateID.Anticipation, 15f));
			// Runs 0.25 s of frames, truncated to whole frames; with a 1/60 s frame that is 15
			// frames.
			Engine.RunFrames((int)(0.25f / Engine.FrameTime));
			Assert.False(rb.preAnti);
			Assert.Equal(Color.white, rooster.GetComponentInChildren<tk2dSprite>().color);
			for (int i = 0; i < 25 && State(rooster) == StateID.Anticipation; i++) Fight(rooster);
			Assert.Equal(StateID.BeingHit, State(rooster));   // a punch early in the next wind-up lands
		}

		[Fact]
		public void RoosterStaysHurtHalfASecondThenGoesBackToItsRestOrDies()
		{
			var rooster = Meet("Level 2.1", "rooster", 2.5f);
			// spells stores the length of every run of consecutive BeingHit frames.
			var spells = new System.Collections.Generic.List<int>();
			int hurt = 0;
			for (int i = 0; i < 1500 && rooster; i++)
			{
				bool resting = State(rooster) == StateID.Rest;
				// Punches only while the rooster rests and no punch of his is still going, so each
				// press lands.
				if (resting && !player.GetComponent<PlayerInputs>().isAttack) Press("Fire1"); else Engine.Step();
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
			// Three runs of 24 to 27 frames: it dies at the end of the third hurt.
			Assert.All(spells, n => Assert.InRange(n, 24, 27));
		}

		[Fact]
		public void NinjaRoosterRestsSixClipsAfterItsStrikeThenRunsOnToItsMarkAndSnapsBackToItsStart()
		{
			float start = 0f;
			// The callback runs before any frame, so start is the ninja's placed x.
			var ninja = Meet("Level 2.1", "roosterNinja", 9f, e => start = e.transform.position.x);
			Assert.True(Until(() => Clip(ninja) == "rooster_basic_rest", 5f));
			float rested = Time.time;
			Walk(start + 2f);   // on past it, out of the way of its run
			Assert.True(Until(() => State(ninja) != StateID.Attack, 5f));
			// From the first rest clip to leaving Attack takes 2.37 to 2.45 s.
			Assert.InRange(Time.time - rested, 2.37f, 2.45f);
			// Exact equality: it snaps back to its start rather than easing toward it.
			Assert.True(Until(() => ninja.transform.position.x == start, 5f));
			Assert.Equal(StateID.Idle, State(ninja));
			Assert.False(ninja.GetComponent<RoosterNinjaBehaviour>().rest);
			// Life 9 means the strike before its rest was the only one.
			Assert.Equal(9, Life);
		}

		[Fact]
		public void NinjaRoosterDashesAtAPlayerAFewStepsLeftAndGetsOverTheCornsBurstLandingInItsHurt()
		{
			float x = 0f;
			var ninja = Meet("Level 2.1", "roosterNinja", 4f, e =>
			{
				x = e.transform.position.x;
				// These prefs are written before the first frames, so the player starts the level
				// with them.
				foreach (var key in new[] { "NumberListWeapons", "SP", "NumberListWeapons2", "SSC" }) PlayerPrefs.SetInt(key, 1);
				PlayerPrefs.SetInt("ammoSC", 3);
			});
			Assert.True(Until(() => Life < 10, 3f), "it strikes him");
			Assert.True(ninja.transform.position.x < x);
			Assert.True(Until(Ready, 3f));
			Press("Fire2");
			// The Fire2 shot puts the ninja in BeingHit, which passes within a second and leaves
			// enemyLife at 3.
			Assert.True(Until(() => State(ninja) == StateID.BeingHit, 1f));
			Assert.True(Until(() => State(ninja) != StateID.BeingHit, 1f));
			Assert.Equal(3, ninja.GetComponent<RoosterNinjaBehaviour>().enemyLife);
		}

		[Fact]
		public void ScarecrowShootsUpCloseTwiceThenRelocatesNineAlongXWithinItsArena()
		{
			var scarecrow = Meet("Level 2.2", "scarecrow", 12f);
			Walk(scarecrow.transform.position.x - 2f);
			int shots = 0;
			for (int i = 0; i < 500 && State(scarecrow) != StateID.Relocate; i++)
			{
				// A shot counts on a step that takes the scene from no enemy bullet to one, so a
				// bullet lingering across frames counts once.
				bool was = GameObject.Find("EnemyBullet(Clone)");
				Engine.Step();
				if (!was && GameObject.Find("EnemyBullet(Clone)")) shots++;
			}
			Assert.Equal(2, shots);
			float x = scarecrow.transform.position.x;
			Assert.True(Until(() => State(scarecrow) == StateID.Attack, 6f));
			// The move is 9 along x, to 3 decimals, and ends between the two arena walls.
			Assert.Equal(9f, Mathf.Abs(scarecrow.transform.position.x - x), 3);
			Assert.InRange(scarecrow.transform.position.x, GameObject.Find("AreaWall(Clone)1").transform.position.x, GameObject.Find("AreaWall(Clone)2").transform.position.x);
		}

		[Fact]
		public void ScarecrowThatShotTwiceFromAfarStillShootsTwiceUpCloseBeforeItRelocates()
		{
			var scarecrow = Meet("Level 2.2", "scarecrow", 12f);
			Walk(scarecrow.transform.position.x - 6f);
			Assert.True(Until(() => Life == 8, 8f), "two shots from afar");
			Walk(scarecrow.transform.position.x - 2f);
			Assert.True(Until(() => State(scarecrow) == StateID.Relocate, 10f));
			// Two more life lost up close, 8 to 6, before it relocates.
			Assert.Equal(6, Life);
		}

		[Fact]
		public void SalamanderAmbushesAPlayerInItsLightAndTurnsOnOneLongInTheDark()
		{
			// The same meeting runs twice: first stopping 5 units before the light, then standing
			// at it.
			foreach (bool lit in new[] { false, true })
			{
				var salamander = Meet("Level 2.3", "salamander", 10f);
				var sb = salamander.GetComponent<SalamanderBehaviour>();
				Walk(sb.lights[0].transform.position.x - (lit ? 0f : 5f));
				bool ran = false, beside = false;
				for (int i = 0; i < 3000 && Life == 10; i++)
				{
					Engine.Step();
					// ran: a run clip while tagged EnemyHurt. beside: attacking with att set,
					// exactly 1 unit from the player in x.
					ran |= salamander.tag == "EnemyHurt" && Clip(salamander) == "salamander_basic_run";
					beside |= State(salamander) == StateID.Attack && sb.att && Mathf.Abs(salamander.transform.position.x - player.transform.position.x) == 1f;
				}
				Assert.True(Life < 10);
				Assert.True(lit ? ran : beside);
				Assert.Empty(Engine.Errors);
			}
		}
	}
}
