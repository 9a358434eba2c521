/*
 * Plays Level 1.1 as a phone would, sending single touches and swipes through the Input and Engine
 * hosts and reading back the hero's state. Spawn loads the level, deactivates one chicken per
 * enemy group and stores the hero's PlayerInputs in the static pi. Hero, the swipe targets and
 * most assertions read pi, so every test calls World.Fresh and then Spawn before anything else.
 * Screen points come either from a GUI texture's rectangle (At) or from a world position through
 * the main camera (OnScreen). The two super nova tests share FireCarrotInUse, which arms the fire
 * carrot, and Spread, which samples how wide its hit grows.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The hero by touch on a phone (InputManager, JoyPad, DirectionalButtons, GestureManager on
	/// "TapGestures"), and the super nova by a long press or a long hold of fire, in Level 1.1.</summary>
	public class TouchTests
	{
		/// <summary>
		/// Only Spawn sets this, so Hero and every assertion on pi are valid only after Spawn has
		/// run in the same test.
		/// </summary>
		static PlayerInputs pi;

		/// <summary>
		/// The platform is switched before LoadNow so the level loads under Android; with phone
		/// false it is left as it was. The hero is looked up by his clone name only after 0.6 s of
		/// play.
		/// </summary>
		static GameObject Spawn(bool phone = true)
		{
			if (phone) Engine.SetPlatform(RuntimePlatform.Android);
			Engine.LoadNow("Level 1.1");
			Engine.Run(0.6f);
			// The chickens keep out of it
			foreach (string n in new[] { "Enemies1", "Enemies2" })
				GameObject.Find(n).GetComponentInChildren<ChickenBehaviour>().gameObject.SetActive(false);
			GameObject p = GameObject.Find("Player (Clone)");
			pi = p.GetComponent<PlayerInputs>();
			return p;
		}

		/// <summary>
		/// Centre of the texture's screen rectangle: a rect at (100, 40) sized 80 by 60 gives (140,
		/// 70).
		/// </summary>
		static Vector2 At(string gui)
		{
			Rect r = GameObject.Find(gui).guiTexture.GetScreenRect();
			return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}

		static Vector2 OnScreen(Vector3 world)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			return new Vector2(s.x, s.y);
		}

		/// <summary>
		/// Recomputed on every read, one world unit above the hero's position, so it follows him
		/// after he moves.
		/// </summary>
		static Vector2 Hero => OnScreen(pi.transform.position + Vector3.up);

		/// <summary>
		/// Replaces the whole touch list with finger 0 alone and keeps it unchanged for the given
		/// number of frames; any other finger set earlier is dropped.
		/// </summary>
		static void Finger(Vector2 at, TouchPhase phase, int frames = 1)
		{
			Input.SetTouches(new Touch(0, at, phase));
			Engine.RunFrames(frames);
		}

		/// <summary>
		/// Ended gets one frame of its own before the list is emptied and stepped again, so the
		/// next Began starts from no touches.
		/// </summary>
		static void Lift(Vector2 at)
		{
			Finger(at, TouchPhase.Ended);
			Input.SetTouches();
			Engine.Step();
		}

		/// <summary>
		/// A tap spans three engine steps: Began, Ended, then no touch.
		/// </summary>
		static void Tap(Vector2 at)
		{
			Finger(at, TouchPhase.Began);
			Lift(at);
		}

		/// <summary>The host's command "swipe X1 Y1 X2 Y2 FRAMES".</summary>
		static void Swipe(Vector2 from, Vector2 by) =>
			Example.Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3} 2",
				from.x, from.y, from.x + by.x, from.y + by.y).Split(' '));

		static string Clip(GameObject p) => p.GetComponentInChildren<tk2dSpriteAnimator>().CurrentClip.name;

		[Fact]
		public void OnAPhoneTheJoystickWalksATapPunchesAndAnUpDiagonalSwipeJumpsLeavingATrail()
		{
			World.Fresh();
			GameObject p = Spawn();
			Assert.True(p.GetComponent<InputManager>().isAndroid);
			Vector2 joy = At("Joy");
			// The finger lands on the pad's centre, moves 60 px left and stays there, 51 frames in
			// all with the finger down before the lift.
			Finger(joy, TouchPhase.Began);
			Finger(joy + new Vector2(-60, 0), TouchPhase.Moved);
			Finger(joy + new Vector2(-60, 0), TouchPhase.Stationary, 49);
			Assert.Equal("nice_basic_run", Clip(p));
			Assert.Equal("left", pi.lookingDirection);
			Lift(joy + new Vector2(-60, 0));
			Assert.Equal(-5f, p.transform.position.x, 1);
			Engine.Run(0.5f);
			Assert.Equal("nice_basic_idle", Clip(p));

			// The tap's three steps are enough for the attack clip to be playing already.
			Tap(Hero);
			Assert.True(pi.isAttack);
			Assert.Equal("nice_basic_attack0", Clip(p));
			Engine.Run(0.8f);

			// The swipe goes up and to the right, yet the hero keeps facing left. The jump brings
			// exactly one SwLifeEffect, which is gone once he has landed.
			Swipe(Hero, new Vector2(120, 150));
			Assert.True(pi.isJump);
			Assert.Single(Object.FindObjectsOfType(typeof(SwLifeEffect)));
			Engine.RunFrames(15);
			Assert.True(p.transform.position.y > 1f);
			Assert.Equal("left", pi.lookingDirection);
			Engine.Run(1.5f);
			Assert.True(p.GetComponent<PlayerPhysics>().grounded);
			Assert.Empty(Object.FindObjectsOfType(typeof(SwLifeEffect)));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheJoystickKnobIsClampedTheDirectionIsAUnitOneAndAnyFingerOnItSteersUntilItLifts()
		{
			World.Fresh();
			GameObject p = Spawn();
			GameObject joy = GameObject.Find("Joy");
			Vector3 rest = joy.transform.position;
			Vector2 at = At("Joy");
			Finger(at, TouchPhase.Began);
			// A 10 px nudge already gives Inputx 1 and the full speed of 5, because the direction
			// is a unit vector whatever the drag length.
			Finger(at + new Vector2(10, 0), TouchPhase.Moved);
			var pad = joy.GetComponent<JoyPad>();
			Assert.Equal(1f, pad.Inputx);
			Assert.Equal(5f, p.rigidbody.velocity.x);
			// A 70 by 70 px drag moves the knob only 0.05 world units from rest on each axis.
			Finger(at + new Vector2(70, 70), TouchPhase.Moved);
			Assert.Equal(rest.x + 0.05f, joy.transform.position.x, 3);
			Assert.Equal(rest.y + 0.05f, joy.transform.position.y, 3);
			Finger(at + new Vector2(70, 70), TouchPhase.Stationary, 2);
			// On the diagonal the unit direction is about (0.707, 0.707), so a speed of 5 splits
			// into 5 × 0.707 ≈ 3.54 on both x and z.
			Assert.Equal(3.54f, p.rigidbody.velocity.x, 1);
			Assert.Equal(3.54f, p.rigidbody.velocity.z, 1);
			Lift(at + new Vector2(70, 70));
			Assert.Equal(rest, joy.transform.position);
			Assert.Equal(0f, pad.Inputx);
			Assert.Equal(0f, p.rigidbody.velocity.x);

			// The pad's finger slides off and lifts while another finger stays down: the stick goes home
			Vector2 far = new Vector2(900, 500), off = at + new Vector2(300, 0);
			// Finger 0 grabs the pad and slides 300 px off it while finger 1 lands far away.
			// Finger 0 then ends, leaving only finger 1 down.
			Finger(at, TouchPhase.Began);
			Finger(at + new Vector2(10, 0), TouchPhase.Moved);
			Input.SetTouches(new Touch(0, off, TouchPhase.Moved), new Touch(1, far, TouchPhase.Began));
			Engine.Step();
			Input.SetTouches(new Touch(0, off, TouchPhase.Ended), new Touch(1, far, TouchPhase.Stationary));
			Engine.Step();
			Input.SetTouches(new Touch(1, far, TouchPhase.Stationary));
			Engine.Step();
			Assert.Equal(rest, joy.transform.position);
			Assert.Equal(0f, pad.Inputx);

			// A finger already down elsewhere makes the pad's finger the second touch: it steers as well
			Input.SetTouches(new Touch(0, far, TouchPhase.Stationary), new Touch(1, at, TouchPhase.Began));
			Engine.Step();
			Input.SetTouches(new Touch(0, far, TouchPhase.Stationary), new Touch(1, at + new Vector2(40, 0), TouchPhase.Moved));
			Engine.Step();
			Assert.True(joy.transform.position.x > rest.x);
			Assert.Equal(1f, pad.Inputx);
		}

		[Fact]
		public void TheArrowButtonsMoveTheHeroAtEightAndTheFirstOneHeldKeepsTheMoveUntilLifted()
		{
			World.Fresh();
			GameObject p = Spawn();
			Vector2 right = At("RightButton"), left = At("LeftButton");
			Finger(right, TouchPhase.Began);
			Finger(right, TouchPhase.Stationary);
			Assert.Equal(8f, p.rigidbody.velocity.x);
			// Pressing left while right is held changes nothing: speed and facing stay with the
			// first button.
			Input.SetTouches(new Touch(0, right, TouchPhase.Stationary), new Touch(1, left, TouchPhase.Began));
			Engine.Step();
			Assert.Equal(8f, p.rigidbody.velocity.x);
			Assert.Equal("right", pi.lookingDirection);
			// Once the right finger ends, the left button that is still held takes over and gives
			// -8.
			Input.SetTouches(new Touch(0, right, TouchPhase.Ended), new Touch(1, left, TouchPhase.Stationary));
			Engine.Step();
			Assert.Equal(-8f, p.rigidbody.velocity.x);
			Assert.Equal("left", pi.lookingDirection);
			Lift(left);
			Assert.Equal(0f, p.rigidbody.velocity.x);

			// The up and down buttons set z to ±8 on the very frame the finger begins.
			Finger(At("UpButton"), TouchPhase.Began);
			Assert.Equal(8f, p.rigidbody.velocity.z);
			Lift(At("UpButton"));
			Finger(At("DownButton"), TouchPhase.Began);
			Assert.Equal(-8f, p.rigidbody.velocity.z);
		}

		[Fact]
		public void SwipesTurnShootAndPunchButNothingStartsOnTheJoystickGuardOrOnEmptySky()
		{
			World.Fresh();
			GameObject p = Spawn();
			var gun = pi.weapons2[0].GetComponent<BasicWeaponBehaviour>();
			// A left swipe turns the hero, flips the sprite's x scale negative and fires the gun
			// once.
			Swipe(Hero, new Vector2(-150, 0));
			Assert.Equal("left", pi.lookingDirection);
			Assert.True(p.GetComponentInChildren<tk2dSprite>().scale.x < 0);
			Assert.True(pi.isRangeAttack);
			Engine.Run(0.6f);
			Assert.Equal(49, gun.weaponAmmo);
			Swipe(Hero, new Vector2(0, -150));
			Assert.True(pi.isAttack);
			Engine.Run(0.8f);
			Assert.False(pi.isAttack);

			// None of these gestures may start an attack, shot or jump, turn the hero or spend
			// ammo: taps and swipes from JoyProtected's screen point, and a tap at (640, 700).
			Vector2 guard = OnScreen(GameObject.Find("JoyProtected").transform.position);
			Tap(guard);
			Swipe(guard, new Vector2(150, 0));
			Swipe(guard, new Vector2(0, 150));
			Tap(new Vector2(640, 700));
			Assert.False(pi.isAttack || pi.isRangeAttack || pi.isJump);
			Assert.Equal("left", pi.lookingDirection);
			Assert.Equal(49, gun.weaponAmmo);
		}

		/// <summary>The fire carrot in use (a full bar and a tap on its icon; on a phone the finger is the mouse) with
		/// its bought Supernova upgrade.</summary>
		static FireCarrotBehaviour FireCarrotInUse()
		{
			// The bar is forced to full. The 1.5 s before the click and the 1 s after it are
			// waited out before the carrot is read.
			GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index = 19;
			Engine.Run(1.5f);
			Vector2 icon = At("carrotIcon");
			// Elsewhere the mouse goes up, down and up, one step each, so the icon sees a whole
			// click.
			if (Application.platform == RuntimePlatform.Android) Tap(icon);
			else foreach (bool held in new[] { false, true, false })
			{
				Input.SetMouse(icon, held);
				Engine.Step();
			}
			Engine.Run(1f);
			// This presumes the click gave the hero a secondary carrot.
			return pi.secundaryCarrots[0].GetComponent<FireCarrotBehaviour>();
		}

		/// <summary>
		/// Samples before each of the given number of steps and keeps the largest x scale of
		/// FireCarrotHit(Clone). The result stays 0 if no hit exists in any sampled frame, because
		/// a destroyed hit tests false.
		/// </summary>
		static float Spread(FireCarrotBehaviour fire, int frames)
		{
			float most = 0f;
			for (int i = 0; i < frames; i++)
			{
				GameObject hit = GameObject.Find("FireCarrotHit(Clone)");
				if (hit) most = Mathf.Max(most, hit.transform.localScale.x);
				Engine.Step();
			}
			return most;
		}

		[Fact]
		public void ALongPressOnTheHeroGlowsHimAndSpreadsTheSuperNovaThatEndsTheCarrot()
		{
			World.Fresh();
			// The pref is written before Spawn so the fire carrot loads with superNova.
			PlayerPrefs.SetInt("upgradeC0", 4);
			GameObject p = Spawn();
			FireCarrotBehaviour fire = FireCarrotInUse();
			Assert.True(fire.superNova);
			var sprite = p.GetComponentInChildren<tk2dSprite>();
			Vector2 hero = Hero;
			// The sprite turns yellow on the frame the finger begins. 51 more held frames turn the
			// press into a blow.
			Finger(hero, TouchPhase.Began);
			Assert.Equal(Color.yellow, sprite.color);
			Finger(hero, TouchPhase.Stationary, 51);
			Assert.True(pi.isAttack);
			Assert.True(Spread(fire, 60) >= 3.8f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.True(pi.weapons[0].activeSelf);
			Lift(hero);
			Assert.Equal(Color.white, sprite.color);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HoldingFireOverTwoSecondsArmsTheSuperNovaWhileAShorterHoldOnlyBlows()
		{
			World.Fresh();
			PlayerPrefs.SetInt("upgradeC0", 4);
			// Not a phone, so FireCarrotInUse clicks the icon with the mouse and fire comes from
			// the Fire1 button.
			Spawn(phone: false);
			FireCarrotBehaviour fire = FireCarrotInUse();
			// A 1.5 s hold only blows: the hit stays at scale 1 and the carrot remains. The 2.2 s
			// hold below spreads it to 3.8 or more and ends the carrot.
			Input.SetButton("Fire1", true);
			Engine.Run(1.5f);
			Input.SetButton("Fire1", false);
			Engine.Step();
			Assert.Equal(1f, Spread(fire, 60), 1);
			Assert.Single(pi.secundaryCarrots);

			Input.SetButton("Fire1", true);
			Engine.Run(2.2f);
			Input.SetButton("Fire1", false);
			Engine.Step();
			Assert.True(Spread(fire, 60) >= 3.8f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.Empty(Engine.Errors);
		}
	}
}
