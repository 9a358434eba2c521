/*
 * Drives the hero's weapons in Level 1.1 with keys, buttons and mouse clicks sent through the
 * Input host, and checks the separate "Animations" scene. Spawn writes the given PlayerPrefs
 * before loading, moves the start marker, runs 0.6 s and stores the hero's PlayerInputs and
 * animator in statics that the helpers and assertions read. Button, Turn and Click press and
 * release across engine steps. StepUntil, Found and Blast poll once per frame up to a limit and
 * fail the test if their condition never holds. Saved is a base set of prefs for a restored game,
 * which tests extend with their own weapon and ammo keys. NoErrors fails with all the engine's
 * logged errors in its message.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Melee, ranged, weapon slots, carrot powers, store upgrades in the level (the hero of
	/// Level 1.1 and his weapon prefabs); the sprite sheets and Nice's clips of the "Animations" scene.</summary>
	public class WeaponTests
	{
		/// <summary>
		/// Both statics are replaced by every Spawn, so they describe only the hero of the most
		/// recent load.
		/// </summary>
		static PlayerInputs pi;
		static tk2dSpriteAnimator anim;

		/// <summary>Level 1.1 and its hero, started 3 on (as a checkpoint would), where the first chicken sees him.</summary>
		static GameObject Spawn(params (string key, int value)[] prefs)
		{
			// Prefs go in before LoadNow so the level starts with them. With no pairs, nothing is
			// written.
			foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
			Engine.LoadNow("Level 1.1");
			// The marker moves before the 0.6 s run, so the hero appears at x 3.
			GameObject.Find("PuntoInicio").transform.position = new Vector3(3f, 1f, 0f);
			Engine.Run(0.6f);
			GameObject p = GameObject.Find("Player (Clone)");
			pi = p.GetComponent<PlayerInputs>();
			anim = p.GetComponentInChildren<tk2dSpriteAnimator>();
			return p;
		}

		/// <summary>A saved game (GameManager's slot and ammo keys): the punch, the fire carrot, and the given ranged weapons.</summary>
		static readonly (string, int)[] Saved = { ("NumberListWeapons", 1), ("SP", 1), ("NumberListCarrots", 1), ("SFireCarrot", 1) };

		/// <summary>
		/// Held for one step and released for one, so every call costs two frames.
		/// </summary>
		static void Button(string name)
		{
			Input.SetButton(name, true);
			Engine.Step();
			Input.SetButton(name, false);
			Engine.Step();
		}

		static void Turn(KeyCode key)
		{
			Input.SetKey(key, true);
			Engine.Step();
			Input.SetKey(key, false);
			Engine.Step();
		}

		/// <summary>
		/// Clicks the centre of the rect. The leading released step makes the press begin from an
		/// up state, and the final release completes the click: three steps in all.
		/// </summary>
		static void Click(GUITexture t)
		{
			Rect r = t.GetScreenRect();
			var at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			Input.SetMouse(at, false); Engine.Step();
			Input.SetMouse(at, true); Engine.Step();
			Input.SetMouse(at, false); Engine.Step();
		}

		/// <summary>
		/// Checks before each step, so a condition that is already true costs no frame. After at
		/// most the given number of steps, the final assert fails the test if the condition is
		/// still false.
		/// </summary>
		static void StepUntil(System.Func<bool> done, int frames = 300)
		{
			for (int i = 0; i < frames && !done(); i++) Engine.Step();
			Assert.True(done());
		}

		/// <summary>
		/// A GameObject converts to bool, so this waits until the named object exists and then
		/// returns it.
		/// </summary>
		static GameObject Found(string name, int frames = 40)
		{
			StepUntil(() => GameObject.Find(name), frames);
			return GameObject.Find(name);
		}

		/// <summary>
		/// Waits for any onda component and returns the object it sits on.
		/// </summary>
		static GameObject Blast(int frames = 40)
		{
			StepUntil(() => Object.FindObjectOfType(typeof(onda)), frames);
			return ((onda)Object.FindObjectOfType(typeof(onda))).gameObject;
		}

		static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));

		/// <summary>
		/// Only the first chicken under the group "Enemies" + group.
		/// </summary>
		static ChickenBehaviour Chicken(int group) => GameObject.Find("Enemies" + group).GetComponentInChildren<ChickenBehaviour>();
		/// <summary>
		/// The i-th entry of the ranged weapon list, 0 being the one in hand.
		/// </summary>
		static BasicWeaponBehaviour Gun(int i = 0) => pi.weapons2[i].GetComponent<BasicWeaponBehaviour>();
		static GUIBehaviour Hud() => Camera.main.GetComponent<GUIBehaviour>();

		[Fact]
		public void ThePunchSpawnsItsHitBoxOnAnAttackFrameAndTheBlowHurtsTheChicken()
		{
			World.Fresh();
			GameObject p = Spawn();
			ChickenBehaviour chicken = Chicken(1);
			// Waits up to 300 frames for the chicken to come within reach of the hero at x 3.
			StepUntil(() => chicken.transform.position.x < 5f);

			Button("Fire1");
			Assert.Equal("nice_basic_attack0", anim.CurrentClip.name);
			// The hit box appears on the attack clip's frame 3, as a child of the punch, one unit
			// ahead of the hero.
			GameObject hit = Found("Hit(Clone)");
			Assert.Equal(3, anim.CurrentFrame);
			Assert.Equal("Bullet", hit.tag);
			Assert.Equal(pi.weapons[0].transform, hit.transform.parent);
			Assert.Equal(p.transform.position.x + 1f, hit.transform.position.x, 2);
			Engine.Run(0.1f);
			// Life 5 less the punch's 2 damage leaves 3.
			Assert.Equal(5 - 2, chicken.enemyLife);
			Engine.Run(0.2f);
			// Unity's == null is true for a destroyed object, so this checks that the hit box was
			// removed.
			Assert.True(hit == null);
			NoErrors();
		}

		[Fact]
		public void MeleeBlowsLandBehindAHeroFacingLeftAndOnlyTheMacheteOrAnUpgradedPunchChainsCombos()
		{
			World.Fresh();
			Spawn();
			GameObject.Find("Enemies1").SetActive(false);
			Turn(KeyCode.LeftArrow);
			Button("Fire1");
			// Facing left, the hit box sits on the negative side of the weapon.
			Assert.Equal(-2f, Found("Hit(Clone)").transform.localPosition.x, 2);
			// Once the first blow has ended, a second press replays attack0, showing that the
			// plain punch does not combo.
			Engine.Run(0.55f);
			Assert.False(pi.isAttack);
			Button("Fire1");
			Assert.Equal("nice_basic_attack0", anim.CurrentClip.name);
			Engine.Run(1f);

			// Reversing the melee list and reassigning puts the machete in hand.
			pi.weapons.Reverse();
			pi.AssingWeapon();
			Button("Fire1");
			GameObject hit = Found("HitMachete(Clone)");
			// The machete's hit is invisible, reaches further and deals 3.
			Assert.False(hit.renderer.enabled);
			Assert.Equal(-3.3f, hit.transform.localPosition.x, 2);
			Assert.Equal(3, pi.getWeaponDamage());
			Engine.Run(0.5f);
			// Pressed 0.5 s after the first blow, the machete chains into attack1, whose hit
			// appears on frame 4.
			Button("Fire1");
			Assert.Equal("nice_basic_attack1", anim.CurrentClip.name);
			Found("HitMachete(Clone)");
			Assert.Equal(4, anim.CurrentFrame);
			NoErrors();
		}

		[Fact]
		public void TheCarrotGunShootsOnItsFrameSpendsAmmoAndTheBulletHitsTheChicken()
		{
			World.Fresh();
			Spawn();
			ChickenBehaviour chicken = Chicken(1);
			StepUntil(() => chicken.transform.position.x < 6f);
			Button("Fire2");
			GameObject bullet = Found("Bullet(Clone)");
			// The carrot bullet appears on frame 4 and costs one round.
			Assert.Equal(4, anim.CurrentFrame);
			Assert.Equal("proyectil_0001", bullet.GetComponentInChildren<Renderer>().material.mainTexture.name);
			Assert.Equal(49, Gun().weaponAmmo);
			Assert.Equal(49, Hud().weaponAmmoGUI);
			var gm = Camera.main.GetComponent<GameManager>();
			// Hiding and showing the range icon rebuilds it from the gun in hand.
			gm.ShowRange(false);
			Engine.Step();
			gm.ShowRange(true);
			Engine.Step();
			Assert.Equal("Carrot Gun(Clone)", Hud().gunRangeIcon.texture.name);
			// Waits up to 30 frames for the bullet to be destroyed on impact, then checks the same
			// 2 damage as the punch.
			StepUntil(() => bullet == null, 30);
			Engine.Run(0.1f);
			Assert.Equal(5 - 2, chicken.enemyLife);
			NoErrors();
		}

		[Fact]
		public void TheRocketShootsOnItsLastFrameAndBurstsIntoABlastWhereItHits()
		{
			World.Fresh();
			// The Saved base plus one ranged weapon with 3 rockets.
			Spawn(Saved.Concat(new[] { ("NumberListWeapons2", 1), ("SR", 1), ("ammoR", 3) }).ToArray());
			ChickenBehaviour chicken = Chicken(1);
			StepUntil(() => chicken.transform.position.x < 7f);
			Button("Fire2");
			Found("Bullet(Clone)");
			// The rocket leaves on frame 11 and spends 1 of its 3 rounds.
			Assert.Equal(11, anim.CurrentFrame);
			Assert.Equal(2, Gun().weaponAmmo);
			// The blast is an onda object that keeps the bullet's name and tag, at scale 2 without
			// the store upgrade.
			GameObject blast = Blast();
			Assert.Equal("Bullet(Clone)", blast.name);
			Assert.Equal("Bullet", blast.tag);
			Assert.Equal(2f, blast.transform.localScale.x, 2);
			Engine.Run(0.1f);
			// At least 4 damage: a life of 1 or less.
			Assert.True(chicken.enemyLife <= 5 - 4);
			Engine.Run(0.5f);
			Assert.True(blast == null);
			NoErrors();
		}

		[Fact]
		public void ShotsToTheLeftFlyTheirDistanceTheCornShootsABurstOfTwoAndAnEmptyGunDoesNotShoot()
		{
			World.Fresh();
			// Three corn rounds, enough for one burst of two and a single last shot.
			GameObject p = Spawn(Saved.Concat(new[] { ("NumberListWeapons2", 1), ("SSC", 1), ("ammoSC", 3) }).ToArray());
			GameObject.Find("Enemies1").SetActive(false);
			Turn(KeyCode.LeftArrow);
			float x = p.transform.position.x;
			Button("Fire2");
			// Only 3 frames are allowed for the first bullet, so it must leave at once.
			GameObject first = Found("Bullet(Clone)", 3);
			Engine.Run(0.12f);
			// One press gives two bullets and spends two rounds: 3 − 2 = 1.
			Assert.Equal(2, Object.FindObjectsOfType(typeof(BulletBehaviour)).Length);
			Assert.Equal(1, Gun().weaponAmmo);
			// Shots to the left get a negative speed and a mirrored sprite.
			Assert.True(first.GetComponent<BulletBehaviour>().bulletSpeed < 0);
			Assert.True(first.GetComponentInChildren<Renderer>().transform.localScale.x < 0);
			Engine.Run(0.8f);
			// Precision 0 makes xUnit round both values, so the bullet only has to land near the
			// expected point. It is destroyed within the next 0.1 s.
			Assert.Equal(x - 3.5f - 8f, first.transform.position.x, 0);
			Engine.Run(0.1f);
			Assert.True(first == null);

			Engine.Run(0.5f);
			// This press spends the last round. The press after it, with 0 ammo, must start no
			// ranged attack.
			Button("Fire2");
			Engine.Run(0.6f);
			Assert.Equal(0, Gun().weaponAmmo);
			Button("Fire2");
			Assert.False(pi.isRangeAttack);
			NoErrors();
		}

		[Fact]
		public void AHudSlotOpensTheCarriedWeaponsAndPutsTheChosenOneInHand()
		{
			World.Fresh();
			// Only the melee slot upgrade 1 and ranged slot upgrade 3 are set, with no saved list.
			Spawn(("upgradeBox0", 1), ("upgradeBox1", 3));
			GUITexture slot = GameObject.Find("Casilla").guiTexture;
			Click(slot);
			// The click builds Lista: entry 1 is a copy showing the machete, placed at a lower
			// screen y than the slot.
			GUITexture copy = slot.GetComponent<Casillas>().Lista[1];
			Assert.Equal("Machete(Clone)", copy.texture.name);
			Assert.True(copy.GetScreenRect().y < slot.GetScreenRect().y);
			// Choosing the copy puts the machete at index 0 and activates it, hides the other
			// melee weapon, shows the machete on the slot and destroys the copy.
			Click(copy);
			Assert.Equal("Machete(Clone)", pi.weapons[0].name);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.False(pi.weapons[1].activeSelf);
			Assert.Equal("Machete(Clone)", slot.texture.name);
			Assert.True(copy == null);

			GUITexture range = GameObject.Find("CasillaRange").guiTexture;
			Click(range);
			GUITexture[] copies = range.GetComponent<Casillas>().Lista;
			// Entry 0 is skipped; entries 1 and 2 show the two other ranged weapons, and by now
			// their ammo prefs read 40 and 10.
			Assert.Equal(new[] { "Submachine Corn(Clone)", "Rocket(Clone)" }, copies.Skip(1).Select(c => c.texture.name));
			Assert.Equal(new[] { 40, 10 }, new[] { "ammoSC", "ammoR" }.Select(k => PlayerPrefs.GetInt(k, -1)));
			// The rocket moves to index 0, the carrot gun ends up at index 2 and the HUD shows the
			// rocket's 10 rounds.
			Click(copies[2]);
			Assert.Equal("Rocket(Clone)", pi.weapons2[0].name);
			Assert.Equal("Carrot Gun(Clone)", pi.weapons2[2].name);
			Assert.Equal(10, Hud().weaponAmmoGUI);
			Assert.True(copies[1] == null);
			NoErrors();
		}

		[Fact]
		public void SlotsOpenOnlyWithTheirStoreUpgradeCloseOnASecondClickAndRefuseAGunShotEmpty()
		{
			World.Fresh();
			// Two saved ranged weapons, the carrot gun with 1 round and the rocket, and only the
			// ranged slot upgrade.
			Spawn(Saved.Concat(new[] { ("NumberListWeapons2", 2), ("SCG", 1), ("ammoCG", 1), ("SR", 2), ("ammoR", 3),
				("upgradeBox1", 1) }).ToArray());
			GameObject.Find("Enemies1").SetActive(false);
			// Without its upgrade the melee slot builds no copy.
			Click(GameObject.Find("Casilla").guiTexture);
			Assert.Null(GameObject.Find("Casilla(Clone)"));
			GUITexture range = GameObject.Find("CasillaRange").guiTexture;
			Click(range);
			GameObject copy = GameObject.Find("CasillaRange(Clone)");
			Assert.Equal("Rocket(Clone)", copy.guiTexture.texture.name);
			// A second click on the slot destroys its open copy.
			Click(range);
			Assert.True(copy == null);

			Engine.Run(0.6f); // a tap (GestureManager) also swings
			Button("Fire2");
			Engine.Run(0.6f);
			// The gun's only round is spent, so it is now empty.
			Assert.True(Gun().isEmpty);
			// The rocket is chosen from the list, which then offers the empty carrot gun. Choosing
			// that copy leaves the rocket in hand and still closes the list.
			Click(range);
			Click(GameObject.Find("CasillaRange(Clone)").guiTexture);
			Assert.Equal("Rocket(Clone)", pi.weapons2[0].name);
			Click(range);
			copy = GameObject.Find("CasillaRange(Clone)");
			Assert.Equal("Carrot Gun(Clone)", copy.guiTexture.texture.name);
			Click(copy.guiTexture);
			Assert.Equal("Rocket(Clone)", pi.weapons2[0].name);
			Assert.True(copy == null);
			NoErrors();
		}

		[Fact]
		public void TwoKillsFillTheCarrotBarAndATapOnTheIconGivesTheHeroTheFireCarrotForItsTime()
		{
			World.Fresh();
			GameObject p = Spawn();
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			foreach (int g in new[] { 1, 2 })
			{
				// Each chicken is set to life 1, the hero walks right until it is within 6 units,
				// and Fire1 is pressed every 0.3 s, at most 40 times, until the chicken is
				// destroyed.
				ChickenBehaviour c = Chicken(g);
				c.enemyLife = 1;
				Input.SetKey(KeyCode.RightArrow, true);
				StepUntil(() => c.transform.position.x - p.transform.position.x < 6f, 600);
				Input.SetKey(KeyCode.RightArrow, false);
				for (int i = 0; i < 40 && c; i++) { Button("Fire1"); Engine.Run(0.3f); }
				Assert.True(c == null);
			}
			// Two kills bring the bar to its full index 19. After 1.5 s the looping carrot
			// animation shows.
			Assert.Equal(19, bar.index);
			Engine.Run(1.5f);
			Assert.True(GameObject.Find("carrotAnimLoop").guiTexture.enabled);

			Click(GameObject.Find("carrotIcon").guiTexture);
			// The click gives exactly one secondary carrot, the fire one, leaves three in the
			// carrot list and hides the punch.
			Assert.Equal("Fire Carrot(Clone)", Assert.Single(pi.secundaryCarrots).name);
			Assert.Equal(3, pi.carrots.Count);
			Assert.False(pi.weapons[0].activeSelf);
			Button("Fire1");
			GameObject hit = GameObject.Find("FireCarrotHit(Clone)");
			// The blow's hit belongs to the fire carrot and deals 5, at scale 1.
			Assert.Equal(pi.secundaryCarrots[0].transform, hit.transform.parent);
			Assert.Equal(5, pi.getWeaponDamage());
			Engine.Run(0.6f);
			Assert.Equal(1f, hit.transform.localScale.x, 1);

			// After 10 s the power has ended: the punch is back, the bar is empty but visible, and
			// the HUD shows the carrot again.
			Engine.Run(10f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.Equal(0, bar.index);
			Assert.True(bar.guiTexture.enabled);
			Assert.True(Hud().showCarrot);
			NoErrors();
		}

		[Fact]
		public void AHeldBlowSpreadsTheSuperNovaOfTheUpgradedFireCarrotWhichEndsThePowerEarlyForTheNextCarrot()
		{
			World.Fresh();
			// A superNova fire carrot, with the first group's chicken out of the way.
			Spawn(("upgradeC0", 4));
			GameObject.Find("Enemies1").SetActive(false);
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			bar.index = 19;
			Engine.Run(1.5f);
			Click(GameObject.Find("carrotIcon").guiTexture);
			Input.SetKey(KeyCode.RightArrow, true);
			Engine.Run(0.6f);
			Input.SetKey(KeyCode.RightArrow, false);
			// After walking for 0.6 s with the power, the fire effect object is tagged
			// FireParticles.
			Assert.Equal("FireParticles", GameObject.Find("zNiceFire").tag);

			// A 2.2 s hold grows the hit above 1.2 within 0.5 s and doubles the blow's damage to
			// 10.
			Input.SetButton("Fire1", true);
			Engine.Run(2.2f);
			Input.SetButton("Fire1", false);
			Engine.Step();
			GameObject hit = GameObject.Find("FireCarrotHit(Clone)");
			Engine.Run(0.5f);
			Assert.True(hit.transform.localScale.x > 1.2f);
			Assert.Equal(10, pi.getWeaponDamage());
			// 0.4 s later the power has ended early: the fire effect is gone, the bar is empty,
			// and the Hulk carrot is first and active.
			Engine.Run(0.4f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.Null(GameObject.Find("zNiceFire"));
			Assert.Equal(0, bar.index);
			Assert.Equal("Hulk Carrot(Clone)", pi.carrots[0].name);
			Assert.True(pi.carrots[0].activeSelf);
			Assert.True(bar.guiTexture.enabled);
			Assert.Equal(new Color(0.09f, 0.278f, 0.015f, 1f), bar.guiTexture.color);
			Engine.Step();
			Assert.Equal("Hulk Carrot(Clone)", GameObject.Find("carrotIcon").guiTexture.texture.name);
			bar.index = 19;   // the ended power's time runs out: the bar filled since stays full
			Engine.Run(10f);
			Assert.Equal(19, bar.index);
			Assert.Equal("Hulk Carrot(Clone)", pi.carrots[0].name);
			NoErrors();
		}

		[Fact]
		public void TheHulkIceAndElectricPowersEndAtOnceLeavingTheEnemyStandingAndALevelAfterTheLastCarrotStartsWithoutOne()
		{
			World.Fresh();
			string[] carrots = { "Fire Carrot(Clone)", "Hulk Carrot(Clone)", "Ice Carrot(Clone)", "Electric Carrot(Clone)" };
			// No World.Fresh inside the loop, so carrots carry over: on each level's Spawn the
			// list has lost one more carrot from the front. The pass after the last level has none
			// left and stops after that check.
			for (int level = 0; level <= carrots.Length; level++)
			{
				Spawn(("cut", 1));   // each level's intro comic seen
				Assert.Equal(carrots.Skip(level), pi.carrots.Select(c => c.name));
				if (level == carrots.Length) break;
				ChickenBehaviour chicken = Chicken(1);
				// The bar is filled and the hero waits until the chicken is within reach, so the
				// click's blow can land.
				GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index = 19;
				Engine.Run(1.5f);
				StepUntil(() => chicken.transform.position.x < 5f);
				Click(GameObject.Find("carrotIcon").guiTexture);   // the mouse button is also Fire1: a blow with the power
				if (level > 0)
				{
					// No attack, damage or time of their own: the blow leaves the chicken whole, then the punch is back
					Assert.Empty(pi.secundaryCarrots);
					Assert.True(pi.weapons[0].activeSelf);
					Engine.Run(0.6f);
					Assert.Equal(5, chicken.enemyLife);
					for (int i = 0; i < 20 && chicken.enemyLife == 5; i++) { Button("Fire1"); Engine.Run(0.3f); }
					Assert.Equal(5 - 2, chicken.enemyLife);
				}
				// Moving the hero onto the level end loads Store2 within 10 frames, and the next
				// pass loads the level again.
				pi.transform.position = GameObject.Find("puntofinal").transform.position;
				StepUntil(() => Application.loadedLevelName == "Store2", 10);
			}
			// With no carrot left, the icon has no texture and the bar is hidden.
			Assert.Null(GameObject.Find("carrotIcon").guiTexture.texture);
			Assert.False(GameObject.Find("carriotBar").guiTexture.enabled);
			NoErrors();
		}

		[Fact]
		public void WithMoreEnemiesThanImagesTheBarStepsEveryFewKillsAndTheLastKillFillsIt()
		{
			World.Fresh();
			Spawn();
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			// With 50 enemies the bar steps only every few kills: 4 kills give index 2 and 49 give
			// 18. The 50th, the last, fills it to 19.
			bar.enemys = 50;
			// SendMessage calls addCarriotValue on the bar's components, as one kill would.
			for (int i = 0; i < 4; i++) bar.SendMessage("addCarriotValue");
			Assert.Equal(2, bar.index);
			for (int i = 4; i < 49; i++) bar.SendMessage("addCarriotValue");
			Assert.Equal(18, bar.index);
			bar.SendMessage("addCarriotValue");
			Assert.Equal(19, bar.index);
		}

		[Fact]
		public void UpgradesBoughtInTheStoreChangeTheWeaponsAndTheCarrotInTheNextLevel()
		{
			World.Fresh();
			// Every weapon upgrade at 3 and the carrot upgrade at 7, written before the load.
			var flags = Enumerable.Range(0, 5).Select(i => ("upgradeW" + i, 3)).Append(("upgradeC0", 7));
			Spawn(flags.ToArray());
			// Melee first, then ranged: punch and machete, then three guns with the rocket last.
			var w = pi.weapons.Concat(pi.weapons2).Select(x => x.GetComponent<BasicWeaponBehaviour>()).ToList();
			Assert.Equal(new[] { 3, 3, 4, 2, 4 }, w.Select(x => x.ammountOfDamage));
			Assert.True(((PunchBehaviour)w[0]).combos);
			Assert.Equal(new[] { 100, 80, 15 }, w.Skip(2).Select(x => x.amountMunition));
			Assert.Equal(100, Gun().weaponAmmo);
			Assert.Equal(100, Hud().weaponAmmoGUI);
			Assert.True(((RocketBehaviour)w[4]).expansiva);
			var fire = pi.carrots[0].GetComponent<FireCarrotBehaviour>();
			Assert.Equal(15f, fire.ammountOfTime);
			Assert.True(fire.superNova);

			// With combos on, a second blow 0.55 s later chains into attack1. Without the upgrade
			// this gap replayed attack0.
			Button("Fire1");
			Engine.Run(0.55f);
			Button("Fire1");
			Assert.Equal("nice_basic_attack1", anim.CurrentClip.name);

			World.Fresh();   // the gun's capacity bought after a level was saved
			// A restored carrot gun with 7 saved rounds and capacity upgrade 2 reports a capacity
			// of 100, and the HUD shows 100.
			Spawn(Saved.Concat(new[] { ("NumberListWeapons2", 1), ("SCG", 1), ("ammoCG", 7), ("upgradeW2", 2) }).ToArray());
			Assert.Equal(100, Gun().amountMunition);
			Assert.Equal(100, Hud().weaponAmmoGUI);
			NoErrors();
		}

		[Fact]
		public void ARestoredGameKeepsItsSavedAmmoTakesItsOtherUpgradesAndTheRocketBlastIsWider()
		{
			World.Fresh();
			var flags = Enumerable.Range(0, 5).Select(i => ("upgradeW" + i, 1));
			// Upgrade level 1 for every weapon, over a restored game with 3 rockets and 7 carrot
			// gun rounds.
			Spawn(Saved.Concat(new[] { ("NumberListWeapons2", 2), ("SR", 1), ("ammoR", 3), ("SCG", 2), ("ammoCG", 7) })
				.Concat(flags).ToArray());
			// Saved ammo is kept as is, while capacity and damage come from the upgrades.
			Assert.Equal(new[] { 3, 7 }, pi.weapons2.Select(x => x.GetComponent<BasicWeaponBehaviour>().weaponAmmo));
			Assert.Equal(new[] { 10, 50 }, pi.weapons2.Select(x => x.GetComponent<BasicWeaponBehaviour>().amountMunition));
			Assert.Equal(4, Gun(1).ammountOfDamage);
			ChickenBehaviour chicken = Chicken(1);
			StepUntil(() => chicken.transform.position.x < 7f);
			Button("Fire2");
			// With the upgrade the blast reaches scale 3, against 2 without it.
			Assert.Equal(3f, Blast().transform.localScale.x, 2);
			NoErrors();
		}

		[Fact]
		public void TheSheetsOfTheAnimationsSceneRunByThemselvesAndNicePlaysHerClipsByKeys()
		{
			World.Fresh();
			Engine.LoadNow("Animations");
			Material character = GameObject.Find("character").renderer.material, tiled = GameObject.Find("tiled").renderer.material;
			var cells = new System.Collections.Generic.HashSet<Vector2>();
			var loop = new System.Collections.Generic.HashSet<Vector2>();
			// Records every distinct texture offset over 60 frames: the character sheet shows 6
			// cells, 2 of them on the 0.25 row, and the tiled one loops through four x offsets.
			for (int i = 0; i < 60; i++) { Engine.Step(); cells.Add(character.mainTextureOffset); loop.Add(tiled.mainTextureOffset); }
			Assert.Equal(6, cells.Count);
			Assert.Equal(2, cells.Count(c => Mathf.Abs(c.y - 0.25f) < 1e-3f));
			Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, loop.Select(c => c.x).OrderBy(x => x));
			// Five cells: the fourth turns the row once a pass, from rows 1 to EndRow 2 and back (never the top row)
			GameObject.Find("character").GetComponent<CharacterTiled>().totalCells = 5;
			var seen = new System.Collections.Generic.List<Vector2>();
			// Over 150 frames the offset changes between 30 and 37 times.
			for (int i = 0; i < 150; i++) { Engine.Step(); seen.Add(character.mainTextureOffset); }
			Assert.DoesNotContain(seen, c => c.y > 0.6f);
			Assert.Contains(seen, c => c.y < 0.1f);
			Assert.InRange(seen.Zip(seen.Skip(1), (a, b) => !a.Equals(b)).Count(t => t), 30, 37);
			Material still = GameObject.Find("still").renderer.material;
			// The still sheet is set once, to one cell of the strip.
			Assert.Equal(new Vector2(0.166f, 1f), still.mainTextureScale);
			Assert.Equal(0.664f, still.mainTextureOffset.x);

			var nice = GameObject.Find("Nice").GetComponent<tk2dSpriteAnimator>();
			Assert.Equal("nice_basic_idle", nice.CurrentClip.name);
			// B held for two frames plays attack1, which returns to idle within 0.4 s. M switches
			// to the dead clip in one step.
			Input.SetKey(KeyCode.B, true);
			Engine.RunFrames(2);
			Input.SetKey(KeyCode.B, false);
			Assert.Equal("nice_basic_attack1", nice.CurrentClip.name);
			Engine.Run(0.4f);
			Assert.Equal("nice_basic_idle", nice.CurrentClip.name);
			Input.SetKey(KeyCode.M, true);
			Engine.Step();
			Input.SetKey(KeyCode.M, false);
			Assert.Equal("nice_basic_dead", nice.CurrentClip.name);
			NoErrors();
		}
	}
}
