using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J14 melee, J15 ranged, J16 weapon slots, J17 carrot powers, J52 store upgrades in the level,
	/// J55 the sprite-sheet animation: the hero of Level 1.1 and his weapon prefabs.</summary>
	public class WeaponTests
	{
		static PlayerInputs pi;
		static tk2dSpriteAnimator anim;

		/// <summary>Level 1.1 and its hero. TODO(level): the touch guard "JoyProtected" at the origin pushes the hero
		/// aside; the HUD slots "Casilla"/"CasillaRange" need a parent (Casillas.TheGrand parents the copies to it);
		/// "carrotAnim"/"carrotAnimLoop" (z 4) cover the tap on "carrotIcon" (z 3): moved here as the scene would set them.</summary>
		static GameObject Spawn()
		{
			Engine.LoadNow("Level 1.1");
			GameObject.Find("JoyProtected").transform.position = new Vector3(0, 0, -9f);
			var hud = new GameObject("HUD");
			foreach (string n in new[] { "Casilla", "CasillaRange" })
				GameObject.Find(n).transform.parent = hud.transform;
			foreach (string n in new[] { "carrotAnim", "carrotAnimLoop" })
				GameObject.Find(n).transform.position += new Vector3(0, 0, -2f);
			Engine.Run(0.6f);
			GameObject p = GameObject.Find("Player (Clone)");
			pi = p.GetComponent<PlayerInputs>();
			anim = p.GetComponentInChildren<tk2dSpriteAnimator>();
			return p;
		}

		static void Button(string name)
		{
			Input.SetButton(name, true);
			Engine.Step();
			Input.SetButton(name, false);
			Engine.Step();
		}

		static void Hold(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			Engine.RunFrames(frames);
			Input.SetKey(key, false);
			Engine.Step();
		}

		static void Click(GUITexture t)
		{
			Rect r = t.GetScreenRect();
			var at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			Input.SetMouse(at, false); Engine.Step();
			Input.SetMouse(at, true); Engine.Step();
			Input.SetMouse(at, false); Engine.Step();
		}

		static GameObject StepUntilFound(string name, int frames = 40)
		{
			for (int i = 0; i < frames; i++)
			{
				Engine.Step();
				GameObject g = GameObject.Find(name);
				if (g) return g;
			}
			return null;
		}

		static ChickenBehaviour Chicken(int group) => GameObject.Find("Enemies" + group).GetComponentInChildren<ChickenBehaviour>();

		[Fact]
		public void J14_PunchAndMacheteSpawnTheirHitBoxesOnAttackFramesAndHurtTheChicken()
		{
			World.Fresh();
			GameObject p = Spawn();
			ChickenBehaviour chicken = Chicken(1);
			while (chicken.transform.position.x > 1.8f) Engine.Step();

			Button("Fire1");
			Assert.Equal("nice_basic_attack0", anim.CurrentClip.name);
			GameObject hit = StepUntilFound("Hit(Clone)");
			Assert.Equal(3, anim.CurrentFrame);
			Assert.Equal("Bullet", hit.tag);
			Assert.Equal(pi.weapons[0].transform, hit.transform.parent);
			Assert.Equal(p.transform.position.x + 1f, hit.transform.position.x, 2);
			Engine.Run(0.1f);
			Assert.Equal(5 - 2, chicken.enemyLife);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J15_TheCarrotGunShootsOnItsFrameTheBulletHitsTheChickenAndTheRocketBursts()
		{
			World.Fresh();
			GameObject p = Spawn();
			ChickenBehaviour chicken = Chicken(1);
			while (chicken.transform.position.x > 3f) Engine.Step();
			Button("Fire2");
			GameObject bullet = StepUntilFound("Bullet(Clone)");
			Assert.Equal(4, anim.CurrentFrame);
			Assert.Equal("proyectil_0001", bullet.GetComponentInChildren<Renderer>().material.mainTexture.name);
			Assert.Equal(49, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			for (int i = 0; i < 30 && bullet; i++) Engine.Step();
			Assert.True(bullet == null);
			Assert.Equal(5 - 2, chicken.enemyLife);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J15b_Rocket()
		{
			World.Fresh();
			PlayerPrefs.SetInt("NumberListWeapons", 1);
			PlayerPrefs.SetInt("SP", 1);
			PlayerPrefs.SetInt("NumberListWeapons2", 1);
			PlayerPrefs.SetInt("SR", 1);
			PlayerPrefs.SetInt("ammoR", 3);
			GameObject p = Spawn();
			ChickenBehaviour chicken = Chicken(1);
			while (chicken.transform.position.x > 4f) Engine.Step();
			Button("Fire2");
			GameObject bullet = StepUntilFound("Bullet(Clone)");
			Assert.Equal(11, anim.CurrentFrame);
			Assert.Equal(2, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			GameObject blast = null;
			for (int i = 0; i < 30 && !blast; i++) { Engine.Step(); blast = Object.FindObjectOfType(typeof(onda)) is onda o ? o.gameObject : null; }
			Assert.NotNull(blast);
			Assert.Equal("Bullet(Clone)", blast.name);
			Assert.Equal(2f, blast.transform.localScale.x, 2);
			Engine.Run(0.1f);
			Assert.Equal(5 - 4, chicken.enemyLife);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J16_AHudSlotPutsTheChosenWeaponInHand()
		{
			World.Fresh();
			PlayerPrefs.SetInt("upgradeBox0", 1);
			PlayerPrefs.SetInt("upgradeBox1", 3);
			GameObject p = Spawn();
			GUITexture slot = GameObject.Find("Casilla").guiTexture;
			Click(slot);
			System.Console.WriteLine("DBG16 " + string.Join("|", Engine.Errors));
			Assert.Empty(Engine.Errors);
			GUITexture copy = slot.GetComponent<Casillas>().Lista[1];
			Assert.NotNull(copy);
			Engine.Step();
			Assert.Equal("Machete(Clone)", copy.texture.name);
			Click(copy);
			Assert.Empty(Engine.Errors);
			Assert.Equal("Machete(Clone)", pi.weapons[0].name);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.False(pi.weapons[1].activeSelf);
			Assert.Equal("Machete(Clone)", slot.texture.name);
			Engine.Step();
			Assert.True(copy == null);

			GUITexture range = GameObject.Find("CasillaRange").guiTexture;
			Click(range);
			Assert.Empty(Engine.Errors);
			GUITexture second = range.GetComponent<Casillas>().Lista[2];
			Engine.Step();
			Assert.Equal("Rocket(Clone)", second.texture.name);
			Click(second);
			Assert.Equal("Rocket(Clone)", pi.weapons2[0].name);
			Assert.Equal(10, Camera.main.GetComponent<GUIBehaviour>().weaponAmmoGUI);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J17_TwoKillsFillTheCarrotBarAndATapOnTheIconStartsTheFireCarrot()
		{
			World.Fresh();
			GameObject p = Spawn();
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			foreach (int g in new[] { 1, 2 })
			{
				ChickenBehaviour c = Chicken(g);
				c.enemyLife = 1;
				Input.SetKey(KeyCode.RightArrow, true);
				while (c.transform.position.x - p.transform.position.x > 6f) Engine.Step();
				Input.SetKey(KeyCode.RightArrow, false);
				for (int i = 0; i < 40 && c; i++) { Button("Fire1"); Engine.Run(0.3f); }
				Assert.True(c == null);
				System.Console.WriteLine("DBG bar " + bar.index + " " + (bar == GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>()) + " score " + p.GetComponent<PlayerPhysics>().ammountOfScore + " lvl " + Application.loadedLevelName + string.Join("\n", Engine.Log.Where(l => !l.Contains("direction")).TakeLast(15)) + " errs " + string.Join("|", Engine.Errors));
			}
			Assert.Equal(19, bar.index);
			Engine.Run(1.5f);
			Assert.True(GameObject.Find("carrotAnimLoop").guiTexture.enabled);
			Click(GameObject.Find("carrotIcon").guiTexture);
			Assert.Empty(Engine.Errors);
			var carrot = Assert.Single(pi.secundaryCarrots);
			Assert.Equal("Fire Carrot(Clone)", carrot.name);
			Assert.Empty(pi.carrots);
			Assert.False(pi.weapons[0].activeSelf);
			Engine.Run(0.5f);
			Button("Fire1");
			GameObject hit = StepUntilFound("FireCarrotHit(Clone)", 2);
			Assert.NotNull(hit);
			Assert.Equal(5, pi.getWeaponDamage());
			Engine.Run(0.3f);
			Assert.True(hit.transform.localScale.x > 0.5f);
			Engine.Run(10f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.Equal(0, bar.index);
			Assert.False(bar.guiTexture.enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J52_UpgradesBoughtInTheStoreChangeTheWeaponsInTheLevel()
		{
			World.Fresh();
			for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("upgradeW" + i, 3);
			PlayerPrefs.SetInt("upgradeC0", 7);
			GameObject p = Spawn();
			Assert.Empty(Engine.Errors);
			var w = pi.weapons.Concat(pi.weapons2).Select(x => x.GetComponent<BasicWeaponBehaviour>()).ToList();
			Assert.Equal(new[] { 3, 3, 4, 2, 4 }, w.Select(x => x.ammountOfDamage));
			Assert.True(((PunchBehaviour)w[0]).combos);
			Assert.Equal(new[] { 100, 80, 15 }, w.Skip(2).Select(x => x.weaponAmmo));
			Assert.True(((RocketBehaviour)w[4]).expansiva);
			var fire = pi.carrots[0].GetComponent<FireCarrotBehaviour>();
			Assert.Equal(15f, fire.ammountOfTime);
			Assert.True(fire.superNova);
		}

		[Fact]
		public void J55_TheSpriteSheetPlaysAClipByUvOffsetAndEndsTheAttackAtItsLastCell()
		{
			World.Fresh();
			GameObject p = Spawn();
			pi.enabled = false;
			var sheet = new GameObject("sheet");
			sheet.SetActive(false);
			sheet.transform.parent = p.transform;
			sheet.AddComponent<MeshRenderer>();
			sheet.AddComponent<ListSprite>();
			var pa = sheet.AddComponent<PlayerAnimator>();
			pa.img = new[] { new Texture2D { name = "idle" }, new Texture2D { name = "attack" } };
			pa.names = new[] { "idle", "attack" };
			pa.Row = new[] { 0, 2 };
			pa.numImgs = new[] { 4, 4 };
			pa.fps = new[] { 10, 10 };
			pa.endRow = new[] { 0, 2 };
			pa.cols = new[] { 4, 4 };
			pa.rows = new[] { 4, 4 };
			sheet.AddComponent<PlayerSpriteManager>();
			sheet.SetActive(true);
			pa.setAnimationCharacter(sheet, "attack", "right");
			pi.isAttack = true;
			Engine.Step();
			Assert.Equal("attack", sheet.renderer.material.mainTexture.name);
			Assert.Equal(0.25f, sheet.renderer.material.mainTextureScale.x);
			Assert.Equal(0.25f, sheet.renderer.material.mainTextureOffset.y, 3);
			for (int i = 0; i < 25 && pi.isAttack; i++) Engine.Step();
			Assert.False(pi.isAttack);
			Assert.Equal(0.75f, sheet.renderer.material.mainTextureOffset.x, 3);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_Combos()
		{
			World.Fresh();
			GameObject p = Spawn();
			Button("Fire1");
			Engine.Run(0.55f);
			Assert.False(pi.isAttack);
			Button("Fire1");
			Assert.Equal("nice_basic_attack0", anim.CurrentClip.name);
			Engine.Run(0.6f);
			pi.weapons.Reverse();
			pi.AssingWeapon();
			Input.SetKey(KeyCode.LeftArrow, true); Engine.Step(); Input.SetKey(KeyCode.LeftArrow, false); Engine.Run(0.6f);
			Button("Fire1");
			GameObject hit = StepUntilFound("HitMachete(Clone)");
			Assert.False(hit.renderer.enabled);
			Assert.Equal(-3.3f, hit.transform.localPosition.x, 2);
			Engine.Run(0.5f);
			Button("Fire1");
			Assert.Equal("nice_basic_attack1", anim.CurrentClip.name);
			hit = StepUntilFound("HitMachete(Clone)");
			Assert.Equal(4, anim.CurrentFrame);
			Assert.Equal(3, pi.getWeaponDamage());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_RangedRules()
		{
			World.Fresh();
			PlayerPrefs.SetInt("NumberListWeapons", 1);
			PlayerPrefs.SetInt("SP", 1);
			PlayerPrefs.SetInt("NumberListWeapons2", 2);
			PlayerPrefs.SetInt("SSC", 1);
			PlayerPrefs.SetInt("ammoSC", 3);
			PlayerPrefs.SetInt("SCG", 2);
			PlayerPrefs.SetInt("ammoCG", 0);
			GameObject p = Spawn();
			GameObject.Find("Enemies1").SetActive(false);
			Input.SetKey(KeyCode.LeftArrow, true); Engine.Step(); Input.SetKey(KeyCode.LeftArrow, false); Engine.Step();
			float x0 = p.transform.position.x;
			Button("Fire2");
			GameObject b1 = StepUntilFound("Bullet(Clone)", 3);
			Assert.NotNull(b1);
			Engine.Run(0.12f);
			var bullets = Object.FindObjectsOfType(typeof(BulletBehaviour)).Cast<BulletBehaviour>().ToList();
			Assert.Equal(2, bullets.Count);
			Assert.Equal(1, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			Assert.True(bullets[0].bulletSpeed < 0);
			Assert.True(b1.GetComponentInChildren<Renderer>().transform.localScale.x < 0);
			Assert.Equal(x0 - 3.5f, b1.transform.position.x, 1);
			Engine.Run(0.9f);
			Assert.Equal(x0 - 3.5f - 8f, b1.transform.position.x, 0);
			Engine.Run(0.1f);
			Assert.True(b1 == null);
			Engine.Run(0.5f);
			Button("Fire2");
			Engine.Run(0.6f);
			Assert.Equal(0, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			Assert.True(pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().isEmpty);
			Button("Fire2");
			Assert.False(pi.isRangeAttack);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_SlotRules()
		{
			World.Fresh();
			PlayerPrefs.SetInt("NumberListWeapons", 1);
			PlayerPrefs.SetInt("SP", 1);
			PlayerPrefs.SetInt("NumberListWeapons2", 2);
			PlayerPrefs.SetInt("SR", 1);
			PlayerPrefs.SetInt("ammoR", 3);
			PlayerPrefs.SetInt("SCG", 2);
			PlayerPrefs.SetInt("ammoCG", 0);
			PlayerPrefs.SetInt("upgradeBox1", 1);
			GameObject p = Spawn();
			Click(GameObject.Find("Casilla").guiTexture);
			Assert.Null(GameObject.Find("Casilla(Clone)"));
			GUITexture range = GameObject.Find("CasillaRange").guiTexture;
			Click(range);
			GameObject copy = GameObject.Find("CasillaRange(Clone)");
			Assert.NotNull(copy);
			Assert.Equal(0, PlayerPrefs.GetInt("ammoCG", -1));
			Click(range);
			Assert.True(copy == null);
			Click(range);
			copy = GameObject.Find("CasillaRange(Clone)");
			Click(copy.guiTexture);
			Assert.Equal("Rocket(Clone)", pi.weapons2[0].name);
			Assert.True(copy == null);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_SuperNova()
		{
			World.Fresh();
			PlayerPrefs.SetInt("upgradeC0", 4);
			GameObject p = Spawn();
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			bar.index = 19;
			Engine.Run(1.5f);
			Click(GameObject.Find("carrotIcon").guiTexture);
			Assert.Single(pi.secundaryCarrots);
			Input.SetButton("Fire1", true);
			Engine.Run(2.2f);
			System.Console.WriteLine("DBGN0 " + pi.isAttack + pi.isHurt + anim.CurrentClip.name + p.GetComponent<InputManager>().isAnim);
			Input.SetButton("Fire1", false);
			Engine.Step();
			System.Console.WriteLine("DBGN " + pi.isAttack + anim.CurrentClip.name + string.Join("\n", Engine.Log.Where(l => !l.Contains("direction")).TakeLast(10)));
			GameObject hit = GameObject.Find("FireCarrotHit(Clone)");
			Assert.NotNull(hit);
			Engine.Run(0.5f);
			Assert.Equal(10, pi.getWeaponDamage());
			Engine.Run(0.5f);
			Assert.Empty(pi.secundaryCarrots);
			Assert.True(pi.weapons[0].activeSelf);
			Assert.Equal(0, bar.index);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_ManyEnemies()
		{
			World.Fresh();
			GameObject p = Spawn();
			var bar = GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>();
			bar.enemys = 50;
			for (int i = 0; i < 49; i++) bar.SendMessage("addCarriotValue");
			Assert.Equal(18, bar.index);
			bar.SendMessage("addCarriotValue");
			Assert.Equal(19, bar.index);
		}

		[Fact]
		public void X_Restored()
		{
			World.Fresh();
			for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("upgradeW" + i, 3);
			PlayerPrefs.SetInt("NumberListWeapons", 1);
			PlayerPrefs.SetInt("SP", 1);
			PlayerPrefs.SetInt("NumberListWeapons2", 2);
			PlayerPrefs.SetInt("SR", 1);
			PlayerPrefs.SetInt("ammoR", 3);
			PlayerPrefs.SetInt("SCG", 2);
			PlayerPrefs.SetInt("ammoCG", 7);
			GameObject p = Spawn();
			Assert.Equal(3, pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			Assert.Equal(7, pi.weapons2[1].GetComponent<BasicWeaponBehaviour>().weaponAmmo);
			Assert.Equal(4, pi.weapons2[1].GetComponent<BasicWeaponBehaviour>().ammountOfDamage);
			ChickenBehaviour chicken = Chicken(1);
			while (chicken.transform.position.x > 4f) Engine.Step();
			Button("Fire2");
			GameObject blast = null;
			for (int i = 0; i < 50 && !blast; i++) { Engine.Step(); blast = Object.FindObjectOfType(typeof(onda)) is onda o ? o.gameObject : null; System.Console.WriteLine("DBGR " + chicken.enemyLife + " " + pi.isRangeAttack + anim.CurrentClip.name + anim.CurrentFrame + " " + pi.weapons2[0].GetComponent<BasicWeaponBehaviour>().weaponAmmo + " " + GameObject.Find("Bullet(Clone)")?.transform.position + " " + chicken.transform.position); }
			Assert.Equal(3f, blast.transform.localScale.x, 2);
			for (int i = 0; i < 5; i++) { Engine.Step(); System.Console.WriteLine("DBGR " + chicken.enemyLife); }
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void X_Sheets()
		{
			World.Fresh();
			var ch = new GameObject("character");
			ch.SetActive(false);
			ch.AddComponent<MeshRenderer>();
			ch.AddComponent<ListSprite>();
			var ga = ch.AddComponent<GenericAnimator>();
			ga.Sprites = new[] { new Texture2D { name = "walk" } };
			ga.names = new[] { "walk" };
			ga.Row = new[] { 1 };
			ga.numImgs = new[] { 6 };
			ga.fps = new[] { 10 };
			ga.endRow = new[] { 2 };
			ga.cols = new[] { 4 };
			ga.rows = new[] { 4 };
			var ct = ch.AddComponent<CharacterTiled>();
			ch.SetActive(true);
			ga.setAnimation(ch, "walk", AnimDirection.right);
			var offs = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 40; i++) { Engine.Step(); offs.Add(ch.renderer.material.mainTextureOffset.ToString()); }
			System.Console.WriteLine("DBGS " + string.Join(" ", offs.Distinct()));
			Assert.Empty(Engine.Errors);
		}
	}
}
