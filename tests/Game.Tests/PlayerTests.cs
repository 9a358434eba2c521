/*
 * Plays the hero by simulated keys and buttons in Level 1.1, and in Level 3.1 for the stairs,
 * stepping the engine between inputs. Each test checks the PlayerInputs state flags, PlayerPhysics
 * grounding, life and score, the current sprite animation clip and the HUD values on the camera's
 * GUIBehaviour. Spawn moves the start point before GameManager spawns the hero, so a test can
 * begin next to an enemy. Press and Button hold an input for some frames and release it with one
 * more step, so the release is seen before the next assert.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The hero by keyboard (PlayerInputs, PlayerPhysics, InputManager), spawned by GameManager in Level 1.1.</summary>
	public class PlayerTests
	{
		/// <summary>Level 1.1's hero, started `at` (as a checkpoint would: 3 on, the first chicken sees him).</summary>
		static GameObject Spawn(float at = 0f)
		{
			Engine.LoadNow("Level 1.1");
			// The start point must move before the 0.6 seconds run, since the hero spawns at it
			// during that time.
			GameObject.Find("PuntoInicio").transform.position = new Vector3(at, 1f, 0f);
			Engine.Run(0.6f);
			// Returns null if the hero has not spawned by then.
			return GameObject.Find("Player (Clone)");
		}

		static void Press(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			Engine.RunFrames(frames);
			Input.SetKey(key, false);
			Engine.Step();
		}

		static void Button(string name)
		{
			Input.SetButton(name, true);
			Engine.Step();
			Input.SetButton(name, false);
			Engine.Step();
		}

		/// <summary>
		/// Reads the current clip of the first sprite animator found among the hero's children.
		/// </summary>
		static string Clip(GameObject p) => p.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		[Fact]
		public void TheHeroWalksTurnsJumpsAndLandsOnTheGround()
		{
			World.Fresh();
			GameObject p = Spawn();
			var pi = p.GetComponent<PlayerInputs>();
			var pp = p.GetComponent<PlayerPhysics>();
			Assert.True(pp.grounded);
			Assert.Equal(0f, p.transform.position.y, 2);
			Assert.True(pi.isIdle);

			Input.SetKey(KeyCode.LeftArrow, true);
			// Twenty-five frames of left plus the release step bring him to about x −2.5, and
			// facing left flips the sprite's scale.x negative.
			Engine.RunFrames(25);
			Assert.Equal("nice_basic_run", Clip(p));
			Input.SetKey(KeyCode.LeftArrow, false);
			Engine.Step();
			Assert.Equal(-2.5f, p.transform.position.x, 1);
			Assert.Equal("left", pi.lookingDirection);
			Assert.True(p.GetComponentInChildren<tk2dSprite>().scale.x < 0);
			// A single frame of right is enough to turn him.
			Press(KeyCode.RightArrow, 1);
			Assert.Equal("right", pi.lookingDirection);

			// Twenty frames after the jump he is above 1.5 and airborne; 1.3 more seconds let him
			// land back at y 0, idle.
			Press(KeyCode.Space, 1);
			Engine.RunFrames(20);
			Assert.True(p.transform.position.y > 1.5f);
			Assert.False(pp.grounded);
			Assert.True(pi.isJump);
			Assert.Equal("nice_basic_jump", Clip(p));
			Engine.Run(1.3f);
			Assert.True(pp.grounded);
			Assert.Equal(0f, p.transform.position.y, 2);
			Assert.False(pi.isJump);
			Assert.Equal("nice_basic_idle", Clip(p));

			foreach (KeyCode way in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow })
			{
				Press(way, 200);   // the way's bounds hold him on its ground
				Assert.True(pp.grounded);
				Assert.Equal(0f, p.transform.position.y, 2);
			}
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PunchesKillTheChickenForScoreAndAShotSpendsAmmoOnTheHud()
		{
			World.Fresh();
			// Starting at 3 puts the hero where the first chicken sees him.
			GameObject p = Spawn(3f);
			var chicken = GameObject.Find("chicken").GetComponent<ChickenBehaviour>();
			while (chicken.transform.position.x > 5f) Engine.Step();
			Button("Fire1");
			Assert.True(p.GetComponent<PlayerInputs>().isAttack);
			Assert.Equal("nice_basic_attack0", Clip(p));
			Engine.Run(0.2f);
			// One punch takes 2 of the chicken's 5 life.
			Assert.Equal(5 - 2, chicken.enemyLife);

			// Punches every 0.3 seconds, at most 40 times; a destroyed object compares as false,
			// which ends the loop.
			for (int i = 0; i < 40 && chicken; i++) { Button("Fire1"); Engine.Run(0.3f); }
			Assert.True(chicken == null);
			// The kill adds 100 to the hero's score and to the HUD's copy.
			Assert.Equal(100, p.GetComponent<PlayerPhysics>().ammountOfScore);
			Assert.Equal(100, Camera.main.GetComponent<GUIBehaviour>().ammountOfScore);

			// Fire2 fires the first weapons2 entry, the Carrot Gun, spending one shot: 50 becomes
			// 49 on the weapon and on the HUD.
			Button("Fire2");
			Engine.Run(0.2f);
			BasicWeaponBehaviour gun = p.GetComponent<PlayerInputs>().weapons2[0].GetComponent<BasicWeaponBehaviour>();
			Assert.Equal("Carrot Gun", gun.weaponName);
			Assert.Equal(49, gun.weaponAmmo);
			Assert.Equal(49, Camera.main.GetComponent<GUIBehaviour>().weaponAmmoGUI);
		}

		[Fact]
		public void AChickensHitLowersLifeAndTheHudAndDeathRestartsTheLevel()
		{
			World.Fresh();
			GameObject p = Spawn(3f);
			var pp = p.GetComponent<PlayerPhysics>();
			while (pp.actualPL == 10) Engine.Step();
			Assert.Equal(9, pp.actualPL);
			Assert.Equal(9, Camera.main.GetComponent<GUIBehaviour>().ammountOfLifes);
			// The life bar sprite catches up one step later, at index 8.
			Engine.Step();
			Assert.Equal(8, GameObject.Find("LifeBar").GetComponent<BarSpriteAnimator>().index);
			Assert.True(p.GetComponent<PlayerInputs>().isHurt);
			Assert.Equal("nice_basic_hurt", Clip(p));
			Engine.Run(0.5f);
			Assert.False(p.GetComponent<PlayerInputs>().isHurt);

			// With life at 1 the next hit kills; 2.1 seconds later the old hero is gone and a new
			// one with full life is in the same level.
			pp.actualPL = 1;
			while (pp.actualPL == 1) Engine.Step();
			Assert.True(p.GetComponent<PlayerInputs>().isDie);
			Assert.Equal("nice_basic_dead", Clip(p));
			Engine.Run(2.1f);
			Assert.True(p == null);
			GameObject again = GameObject.Find("Player (Clone)");
			Assert.Equal(10, again.GetComponent<PlayerPhysics>().actualPL);
			Assert.Equal("Level 1.1", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Holds the key until the condition holds.</summary>
		static void HoldUntil(KeyCode key, System.Func<bool> done)
		{
			Input.SetKey(key, true);
			// Steps at most 300 times; the assert after release fails the test if the condition
			// never held.
			for (int i = 0; i < 300 && !done(); i++) Engine.Step();
			Input.SetKey(key, false);
			Assert.True(done());
		}

		[Fact]
		public void TheHeroClimbsTheStairsFacingTheirWayAndTheStopAtTheTopHoldsHimThreeSeconds()
		{
			World.Fresh();
			Engine.LoadNow("Level 3.1");
			Engine.Run(0.6f);
			GameObject p = GameObject.Find("Player (Clone)");
			var pi = p.GetComponent<PlayerInputs>();
			// Walks to x 10.5, then climbs until z passes 1.6, which puts him on the stairs.
			HoldUntil(KeyCode.RightArrow, () => p.transform.position.x >= 10.5f);
			HoldUntil(KeyCode.UpArrow, () => p.transform.position.z > 1.6f);
			Assert.True(pi.inStairs);
			Assert.Equal("right", pi.stairOri);
			Assert.InRange(p.transform.position.y, 0.3f, 0.7f);
			Assert.Equal("nice_basic_walk", Clip(p));
			// On the stairs a left press must not turn him.
			Press(KeyCode.LeftArrow, 3);
			Assert.Equal("right", pi.lookingDirection);

			// Climbs until the stop at the top turns his controls off, leaving him grounded at y
			// 0.96.
			HoldUntil(KeyCode.UpArrow, () => !pi.enabled);
			Assert.True(p.GetComponent<PlayerPhysics>().grounded);
			Assert.Equal(0.96f, p.transform.position.y, 2);
			Vector3 at = p.transform.position;
			Input.SetKey(KeyCode.UpArrow, true);
			// For 2.9 seconds a held Up moves neither x nor z; by 3.1 seconds the controls are on
			// again.
			Engine.Run(2.9f);
			Assert.Equal(at.x, p.transform.position.x, 3);
			Assert.Equal(at.z, p.transform.position.z, 3);
			Assert.Equal("nice_basic_idle", Clip(p));
			Engine.Run(0.2f);
			Input.SetKey(KeyCode.UpArrow, false);
			Assert.True(pi.enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void FreezeHoldsTheHeroInTheAirAndUnFreezeLetsHimFall()
		{
			World.Fresh();
			GameObject p = Spawn();
			Press(KeyCode.Space, 1);
			Engine.RunFrames(10);
			// Freeze is sent ten frames into the jump, while he is still in the air.
			p.SendMessage("Freeze");
			float y = p.transform.position.y;
			Engine.Run(0.5f);
			Assert.Equal(y, p.transform.position.y);
			p.SendMessage("UnFreeze");
			Engine.Run(1f);
			Assert.True(p.GetComponent<PlayerPhysics>().grounded);
			Assert.Equal(0f, p.transform.position.y, 2);
		}

		[Fact]
		public void ASavedGameRestoresTheSlotsAndAmmoItHad()
		{
			World.Fresh();
			// The saved keys give two melee slots, one ranged slot holding 3 ammo and one carrot
			// slot.
			PlayerPrefs.SetInt("NumberListWeapons", 2);
			PlayerPrefs.SetInt("SM", 1);
			PlayerPrefs.SetInt("SP", 2);
			PlayerPrefs.SetInt("NumberListWeapons2", 1);
			PlayerPrefs.SetInt("SR", 1);
			PlayerPrefs.SetInt("ammoR", 3);
			PlayerPrefs.SetInt("NumberListCarrots", 1);
			PlayerPrefs.SetInt("SFireCarrot", 1);
			var pi = Spawn().GetComponent<PlayerInputs>();
			// The list order matches the saved slots; only the first melee weapon is active.
			Assert.Equal(new[] { "Machete(Clone)", "Punch(Clone)" }, pi.weapons.ConvertAll(w => w.name));
			Assert.True(pi.weapons[0].activeSelf);
			Assert.False(pi.weapons[1].activeSelf);
			Assert.Equal("Rocket(Clone)", Assert.Single(pi.weapons2).name);
			Assert.Equal(3, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			Assert.Equal("Fire Carrot(Clone)", Assert.Single(pi.carrots).name);
			// getWeaponDamage reports 3 with this loadout.
			Assert.Equal(3, pi.getWeaponDamage());
		}
	}
}
