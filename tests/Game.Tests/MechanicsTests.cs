/*
 * Plays the levels' set pieces (arenas, hay, surprise enemies, bombs, teleporters, conveyors,
 * boxes, the partner and the runner) through the player's real inputs, starting just before each
 * part. Level resets the world, loads the scene and stores the player in a static field that every
 * other helper reads, so Level must come first in each fact. Near drops the player at a spot and
 * waits for the camera and a landing. Until, Walk and Fight then step the engine until a condition
 * holds, and Fight acts as a small bot that closes in on the nearest foe and punches it. Each fact
 * then checks spawns, timings, flags and errors along the way.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The levels' mechanics and the mine rooster in the levels that hold them, played with the player's real controls
	/// from just before each part (the levels' enemies come first).</summary>
	public class MechanicsTests
	{
		/// <summary>
		/// Reset by every Level call; xUnit runs the facts of one class one at a time, so they
		/// never share it at the same moment.
		/// </summary>
		static GameObject player;
		/// <summary>
		/// Read again on each use, so it always follows the current player.
		/// </summary>
		static PlayerInputs Inputs => player.GetComponent<PlayerInputs>();
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();
		static Camera Cam => Camera.main;

		static void Level(string name)
		{
			World.Fresh();
			Engine.LoadNow(name);
			// Two frames let the scene spawn the player before it is looked up by tag.
			Engine.RunFrames(2);
			player = GameObject.FindWithTag("Player");
		}

		/// <summary>Puts the player down at x, lets the camera catch up and him land.</summary>
		static void Near(float x)
		{
			// Puts the player at height 0.5 and depth 0, then waits for him to land.
			player.transform.position = new Vector3(x, 0.5f, 0f);
			// The camera must be within 0.01 of x, so later screen-edge checks see a camera at
			// rest; it waits up to 30 s.
			Assert.True(Until(() => Mathf.Abs(Cam.transform.position.x - x) < 0.01f && Body.grounded, 30f));
		}

		static T Find<T>() where T : Component => (T)Object.FindObjectOfType(typeof(T));
		/// <summary>
		/// FindObjectsOfType returns only active objects, so disabled ones are never counted.
		/// </summary>
		static T[] All<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		/// <summary>Steps until the condition holds (true) or the seconds run out (false).</summary>
		static bool Until(Func<bool> done, float seconds = 10f)
		{
			// Runs seconds / FrameTime steps, checking before each one; it returns true without
			// stepping if the condition already holds, and checks once more after the last step.
			for (int i = 0; i < seconds / Engine.FrameTime; i++) { if (done()) return true; Engine.Step(); }
			return done();
		}

		static void Hold(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			Engine.RunFrames(frames);
			Input.SetKey(key, false);
			Engine.Step();
		}

		/// <summary>Holds a key until the condition holds.</summary>
		static bool Walk(KeyCode key, Func<bool> done, float seconds = 5f)
		{
			Input.SetKey(key, true);
			bool ok = Until(done, seconds);
			// The key is released even when the time runs out, so a failed walk does not leave it
			// held for the next step.
			Input.SetKey(key, false);
			return ok;
		}

		/// <summary>Plays until done: goes for the nearest foe (along x, then in z until it is zReach away) and punches it in reach.</summary>
		static bool Fight(Func<GameObject[]> foes, Func<bool> done, float seconds = 60f, float zReach = 0.4f)
		{
			for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++)
			{
				// Skips foes already destroyed (Unity objects test false) and picks the closest by
				// full 3D distance.
				GameObject foe = foes().Where(f => f).OrderBy(f => Vector3.Distance(f.transform.position, player.transform.position)).FirstOrDefault();
				// With no foe, d is zero, and every input below turns out 0 or false.
				Vector3 d = foe ? foe.transform.position - player.transform.position : Vector3.zero;
				// d.x of exactly 0 counts as "to the left", so the player then has to face left to
				// count as facing.
				bool facing = (d.x > 0) == (Inputs.lookingDirection == "right");
				bool reach = Mathf.Abs(d.x) < 1.8f && Mathf.Abs(d.z) < zReach;
				// Walks toward the foe until it is in reach and faced; a foe in reach but behind
				// him makes him step and turn.
				Input.SetAxis("Horizontal", foe && (!reach || !facing) ? Mathf.Sign(d.x) : 0);
				// With zReach 0.4, he moves in depth while |dz| is above 0.2, while reach needs
				// |dz| below 0.4; the overlap lets him stop inside reach instead of swinging back
				// and forth.
				Input.SetAxis("Vertical", foe && Mathf.Abs(d.x) < 3f && Mathf.Abs(d.z) > zReach - 0.2f ? Mathf.Sign(d.z) : 0);
				// Pressing on only one frame in four, and never during an attack, gives clean
				// press edges, since Fire1 is false on the other frames.
				Input.SetButton("Fire1", foe && reach && facing && !Inputs.isAttack && i % 4 == 0);
				Engine.Step();
			}
			// Clears all inputs, so the next steps after the fight start with nothing pressed.
			Input.SetAxis("Horizontal", 0);
			Input.SetAxis("Vertical", 0);
			Input.SetButton("Fire1", false);
			return done();
		}

		static GameObject[] Chickens() => All<ChickenBehaviour>().Select(c => c.gameObject).ToArray();

		// ---------------------------------------------------------------- arenas, waves, go signal, hay

		[Fact]
		public void TheArenaClosesAtTheScreenEdgesSendsItsWavesAndSignalsGoOnceCleared()
		{
			Level("Level 1.2");
			var area = Find<GroupSurprise>().GetComponent<InvisibleAreaBehaviour>();
			// Starting three units before the wall trigger and walking right makes the arena close
			// as soon as its second wall appears.
			Near(area.wallTrigger.transform.position.x - 3f);
			Assert.True(Walk(KeyCode.RightArrow, () => GameObject.Find("AreaWall(Clone)2")));
			GameObject left = GameObject.Find("AreaWall(Clone)1"), right = GameObject.Find("AreaWall(Clone)2");
			// The walls sit on the camera's left and right viewport edges, and camera following
			// stops while the arena is closed.
			Assert.Equal(Cam.ViewportToWorldPoint(Vector3.zero).x, left.transform.position.x, 2);
			Assert.Equal(Cam.ViewportToWorldPoint(Vector3.right).x, right.transform.position.x, 2);
			Assert.False(Cam.GetComponent<GameCamera>().enabled);

			var seen = new System.Collections.Generic.HashSet<ChickenBehaviour>();
			var rolled = new System.Collections.Generic.List<float>();
			Assert.True(Fight(() =>
			{
				// Waves come and go, so distinct chickens are collected over the whole fight; the
				// barrel's x is recorded each frame while one exists.
				seen.UnionWith(area.GetComponentsInChildren<ChickenBehaviour>());
				var barrel = area.GetComponentInChildren<chickenBarrel>();
				if (barrel) rolled.Add(barrel.transform.position.x);
				return Chickens();
			}, () => !area.enabled));
			Assert.Equal(3, seen.Count);
			// A barrel that moves more than 1 unit to the right rolled in from the left.
			Assert.True(rolled.Count > 1 && rolled.Last() > rolled.First() + 1f, "the last wave's barrel rolls in from the player's left");
			Assert.True(left == null && right == null);
			Assert.True(Cam.GetComponent<GameCamera>().enabled);
			var go = GameObject.Find("GoSignal").guiTexture;
			Assert.Equal("grito(Clone)", go.texture.name);
			// The go signal first shows at screen x 0.868, switches its image after 1.6 s, and
			// loses it once the player moves on.
			Assert.Equal(0.868f, go.transform.position.x, 2);
			Engine.Run(1.6f);
			Assert.Equal("goSignalR(Clone)", go.texture.name);
			Engine.Run(3f);
			Hold(KeyCode.RightArrow, 3);
			Assert.Null(go.texture);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HaySectionHoldsThePlayerTurnsTheCameraAndDropsHurtingHayForFifteenSeconds()
		{
			Level("Level 2.1");
			// Picks the single area flagged isHeno out of the level's invisible areas.
			var area = All<InvisibleAreaBehaviour>().Single(a => a.isHeno);
			var hay = area.GetComponentInChildren<FallObj>();
			Near(area.wallTrigger.transform.position.x - 3f);
			// Entering the area takes control away from the player and starts the RotCam camera
			// animation.
			Assert.True(Walk(KeyCode.RightArrow, () => !Inputs.enabled));
			Assert.True(Cam.animation.IsPlaying("RotCam"));
			Engine.Run(3.1f);
			var first = Assert.Single(All<HenoTime>());
			// About 3.1 s later the first HenoTime appears 5 units ahead of the player.
			Assert.Equal(player.transform.position.x + 5, first.transform.position.x, 1);
			Assert.True(Until(() => GameObject.Find("paja(Clone)")));
			Engine.Run(2f);
			// Control returns and the falling hay starts.
			Assert.True(Inputs.enabled && hay.enabled);
			Engine.Run(2f);
			Assert.True(All<HenoTime>().Length >= 2);
			// The drops run on, and after about 20 s in all the area has destroyed itself and the
			// camera follows again.
			Engine.Run(13f);
			Assert.True(player.GetComponent<PlayerPhysics>().actualPL < 10, "the bales that fell on him hurt");
			Assert.True(area == null);
			Assert.True(Cam.GetComponent<GameCamera>().enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ASurpriseEnemyLetsItsGroupOutForThePlayerWhenItDies()
		{
			Level("Level 2.2");
			var host = Find<EnemySurprise>();
			var area = host.transform.parent.GetComponent<InvisibleAreaBehaviour>();
			Near(area.wallTrigger.transform.position.x - 3f);
			// Only the surprise host is fought; its death lets out its group.
			Assert.True(Fight(() => new[] { host.gameObject }, () => !host));
			var spawned = area.GetComponentsInChildren<ChickenBehaviour>();
			Assert.Equal(2, spawned.Length);
			// The released chickens target the player, do not start an attack on the target, and
			// react from 50 units away.
			Assert.All(spawned, c => { Assert.Same(player, c.objective); Assert.False(c.startObjAttack); Assert.Equal(50f, c.distanceToReact); });
			Assert.True(Fight(Chickens, () => !area.enabled));
			Assert.Empty(Engine.Errors);
		}

		// ---------------------------------------------------------------- hazards

		[Fact]
		public void ABombFallsIntoTheArenaLandsAndBurstsIntoItsEnemies()
		{
			Level("Level 1.3");
			var area = Find<GroupSurprise>().GetComponent<InvisibleAreaBehaviour>();
			Near(area.wallTrigger.transform.position.x - 3f);
			// Walking into the arena brings in a Globo, which is falling half a second later.
			Assert.True(Walk(KeyCode.RightArrow, () => GameObject.Find("Globo(Clone)")));
			var globe = GameObject.Find("Globo(Clone)");
			Engine.Run(0.5f);
			Assert.True(globe.rigidbody.velocity.y < 0f);
			Assert.True(Until(() => !globe));
			var box = GameObject.Find("EnemyBox(Clone)");
			Engine.Run(1f);
			Assert.True(box, "a touch bomb waits for the player's touch");
			// Walks toward the landed box, on whichever side it lies, until touching it makes it
			// burst.
			Assert.True(Walk(box.transform.position.x > player.transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow, () => !box));
			Engine.Step();
			// Burst chickens are left without a parent, which sets them apart from the one still
			// under the area.
			var released = All<ChickenBehaviour>().Where(c => c.transform.parent == null).ToArray();
			Assert.Equal(2, released.Length);
			// They react from 15 units away.
			Assert.All(released, c => { Assert.Same(player, c.objective); Assert.Equal(15f, c.distanceToReact); });
			Assert.NotNull(GameObject.Find("explosion(Clone)"));
			Assert.Single(area.GetComponentsInChildren<ChickenBehaviour>());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EnemyBoxesBurstByTheirTimerOrWhenTheirGuardFalls()
		{
			Level("Level 2.2");
			// Sorting the boxes by x makes the first one the one the player meets first.
			var boxes = All<EnemyBomb>().OrderBy(b => b.transform.position.x).ToArray();
			Near(boxes[0].transform.position.x - 5f);
			// The first box loses its children as the player approaches, and a text appears within
			// 1.5 s.
			Assert.True(Walk(KeyCode.RightArrow, () => boxes[0].transform.childCount == 0));
			Assert.True(Until(() => GameObject.Find("text(Clone)"), 1.5f));
			Assert.True(boxes[0]);
			// The box bursts by its timer within 3.5 s and lets out two chickens.
			Assert.True(Until(() => !boxes[0], 3.5f));
			Assert.Equal(2, All<ChickenBehaviour>().Count(c => c.transform.parent == null));

			GameObject guard = boxes[1].enemys[0];
			// The box's position is saved first, because the box is destroyed when its guard
			// falls.
			Vector3 at = boxes[1].transform.position;
			Assert.True(Fight(Chickens, () => !guard, 90f));
			Engine.RunFrames(2);
			Assert.False(boxes[1]);
			// Two chickens come out within 1 unit of where the second box stood.
			Assert.Equal(2, All<ChickenBehaviour>().Count(c => Mathf.Abs(c.transform.position.x - at.x) < 1f));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ThePeriodicSpawnersShotsCastAShadowAndBurstOnTheGround()
		{
			Level("Level 2.2");
			balita shot = null;
			// The condition stores the shot as it is found, so it can be used afterwards.
			Assert.True(Until(() => shot = Find<balita>(), 3f));
			Engine.Step();
			var shadow = GameObject.Find("sombra(Clone)");
			Assert.Equal(shot.transform.position.x, shadow.transform.position.x, 3);
			// The shadow follows the shot's x at ground height 0.01, and it goes when the shot
			// bursts.
			Assert.Equal(0.01f, shadow.transform.position.y, 3);
			Assert.True(Until(() => !shot, 2f));
			Assert.False(shadow);
			Assert.NotNull(GameObject.Find("estallido(Clone)"));
			// The burst effect lasts less than 0.4 s.
			Engine.Run(0.4f);
			Assert.Null(GameObject.Find("estallido(Clone)"));
		}

		// ---------------------------------------------------------------- teleporters

		[Fact]
		public void ATeleporterFadesOutMovesThePlayerToItsPairAndFadesInAndTheDoorMovesEverySecondEntry()
		{
			Level("Level 2.3");
			var fade = Cam.GetComponent<CameraFade>();
			GameObject a = GameObject.Find("PortalA"), b = GameObject.Find("PortalB");
			Near(a.transform.position.x);
			// Pressing up at portal A takes control away; while the move runs, the static
			// ActivePortal.active is set and B's collider is off.
			Assert.True(Walk(KeyCode.UpArrow, () => !Inputs.enabled));
			Assert.True(ActivePortal.active);
			Assert.False(b.collider.enabled);
			Engine.Step();
			// One step in, the fade is partly done and its texture is drawn over the screen.
			Assert.True(fade.alpha > 0f && fade.alpha < 1f);
			Assert.Contains(GUI.Drawn, d => d.StartsWith("texture"));
			Engine.Run(0.5f);
			// Half a second in, the screen is fully faded and the player is at B's x and depth 0,
			// still without control.
			Assert.Equal(1f, fade.alpha);
			Assert.Equal(b.transform.position.x, player.transform.position.x);
			Assert.Equal(0f, player.transform.position.z);
			Assert.False(Inputs.enabled);
			Engine.Run(0.55f);
			// Control returns 0.55 s later; the portal stays active for another 1.05 s, and then
			// B's collider comes back.
			Assert.True(Inputs.enabled && ActivePortal.active);
			Engine.Run(1.05f);
			Assert.False(ActivePortal.active);
			Assert.True(b.collider.enabled);
			Assert.Equal(b.transform.position.x, Cam.transform.position.x, 1);
			Engine.Run(0.6f);
			// Another 0.6 s fades the screen back in, and the fade texture is no longer drawn.
			Assert.Equal(0f, fade.alpha);
			Assert.DoesNotContain(GUI.Drawn, d => d.StartsWith("texture"));

			var door = Find<Teletransport>();
			float receiver = door.receiver.transform.position.x;
			// Exact equality: the door puts the player at the receiver's x. Walking back past the
			// door and in again has to place him there a second time.
			Assert.True(Walk(KeyCode.RightArrow, () => player.transform.position.x == receiver));
			Assert.True(Walk(KeyCode.LeftArrow, () => player.transform.position.x < door.transform.position.x - 1f));
			Assert.True(Walk(KeyCode.RightArrow, () => player.transform.position.x == receiver));
			Assert.Empty(Engine.Errors);
		}

		// ---------------------------------------------------------------- boxes, jails, box count, conveyors

		/// <summary>Level 2.4 with the player walked in past the switch of its conveyor line.</summary>
		static (BoxCount count, TransporLine line) Conveyor()
		{
			Level("Level 2.4");
			var count = GameObject.Find("BoxManager").GetComponent<BoxCount>();
			var line = Find<TransporLine>();
			// Starts nine units before the line's switch, with the line off and the counter
			// hidden.
			Near(line.setObj.transform.position.x - 9f);
			Assert.False(line.on || count.num.enabled);
			Assert.True(Walk(KeyCode.RightArrow, () => line.on));
			Assert.True(count.num.enabled);
			return (count, line);
		}

		[Fact]
		public void JailsOnTheConveyorAreBrokenFreeingTheirPrisonersAndCountedUntilTheWallOpens()
		{
			var (count, line) = Conveyor();
			GameObject wall = count.boxWalls[0];
			// The counter starts at "2", the number of jails to break.
			Assert.Equal("2", count.num.text);
			for (int broken = 0; broken < 2; broken++)
			{
				GameObject jail = null;
				// Each jail takes up to 8 s to come down the line and carries the LineaProduccion
				// tag.
				Assert.True(Until(() => jail = GameObject.Find("JaulaDestruible(Clone)"), 8f));
				Assert.Equal("LineaProduccion", jail.tag);
				// A zReach of 1 widens the depth tolerance so that blows can land on the jail.
				Assert.True(Fight(() => new[] { jail }, () => !jail, 8f, 1f));
				Assert.NotNull(GameObject.Find("prisionero(Clone)"));
			}
			// Jails broken in time cost the player no life.
			Assert.Equal(10, Body.actualPL);
			Engine.Step();
			// After one more step the second break has opened the wall and turned production off.
			Assert.False(wall);
			Assert.False(line.produce2);
			Assert.True(Until(() => !GameObject.Find("prisionero(Clone)"), 3f));
			// The freed prisoners leave within 3 s, and walking on turns the line off and hides
			// the counter.
			Assert.True(Walk(KeyCode.RightArrow, () => !line.on, 10f));
			Assert.False(count.num.enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AJailReachingTheEndOfTheLineCostsTwoCountsAndCanEndTheHero()
		{
			var (count, line) = Conveyor();
			Assert.True(Until(() => Body.actualPL < 10, 20f));
			// A jail left alone reaches the end of the line and takes 2 life, 10 to 8; one step
			// later the counter reads "1".
			Assert.Equal(8, Body.actualPL);
			Engine.Step();
			Assert.Equal("1", count.num.text);
			// Lowering life to 2 means the next jail that gets through kills the player.
			Body.actualPL = 2;
			Assert.True(Until(() => Inputs.isDie, 10f));
			Assert.True(count.boxWalls[0] == null);
		}

		[Fact]
		public void BoxesTakeBlowsAndShotsDropTheirWeaponAndOpenTheWayWhenNoneIsLeft()
		{
			Level("Level 2.1");
			var crates = GameObject.Find("Cajas").GetComponent<BoxCount>();
			var boxes = crates.GetComponentsInChildren<DestructibleObj>().OrderBy(b => b.transform.position.x).ToArray();
			// The weapon box's position is kept, because the box is gone by the time the drop is
			// checked.
			Vector3 at = boxes.Single(b => b.isWeapon).transform.position;
			Near(boxes[0].transform.position.x - 4f);
			Assert.True(crates.num.enabled);
			Assert.Equal("3", crates.num.text);
			int life = boxes[0].life;
			// A single shot: Fire2 is down for one step, and the box's life must drop within 2 s.
			Input.SetButton("Fire2", true); Engine.Step(); Input.SetButton("Fire2", false);
			Assert.True(Until(() => boxes[0].life < life, 2f));
			Assert.Null(GameObject.Find("Bullet(Clone)"));
			// Destroyed boxes are mapped to null so Fight drops them; the fight ends when all
			// three are gone.
			Assert.True(Fight(() => boxes.Select(b => b ? b.gameObject : null).ToArray(), () => boxes.All(b => !b), 30f));
			// The weapon drops at the box's place, offset by (0, -0.7, 0.5).
			Assert.True(Vector3.Distance(at + new Vector3(0, -0.7f, 0.5f), GameObject.Find("Machete").transform.position) < 0.001f);
			// Each box is worth 50, so three give 150.
			Assert.Equal(150, Body.ammountOfScore);
			Engine.Step();
			Assert.Equal("0", crates.num.text);
			Assert.False(crates.num.enabled);
			Assert.True(crates.boxWall == null);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void BlowsLandingOnABoxInTheSameStepBreakItOnce()
		{
			Level("Level 2.1");
			var crates = GameObject.Find("Cajas").GetComponent<BoxCount>();
			var box = crates.GetComponentsInChildren<DestructibleObj>().First();
			// Three punch hit areas appear on the same box in the same frame.
			for (int i = 0; i < 3; i++) Object.Instantiate(Inputs.weapons[0].GetComponent<PunchBehaviour>().hitArea, box.transform.position, Quaternion.identity);
			Engine.RunFrames(2);
			Assert.False(box);
			// The box breaks only once: 50 score, not 150, and the counter goes from 3 to 2.
			Assert.Equal(50, Body.ammountOfScore);
			Assert.Equal("2", crates.num.text);
			Assert.Empty(Engine.Errors);
		}

		// ---------------------------------------------------------------- partner

		[Fact]
		public void WhenThePartnersGuardFallsItsGroupComesOutForThePartnerWhoLosesLifeToTheirBlowsAndBursts()
		{
			Level("Level 2.4");
			var partner = Find<PartnerLife>();
			var guard = Find<EnemySurprise>();
			Near(guard.transform.position.x - 6f);
			Assert.True(Fight(() => new[] { guard.gameObject }, () => !guard));
			// Once the guard is down, the two chickens it lets out target the partner, not the
			// player, and attack at once.
			var spawned = All<ChickenBehaviour>().Where(c => c.objective == partner.gameObject).ToArray();
			Assert.Equal(2, spawned.Length);
			Assert.All(spawned, c => Assert.True(c.startObjAttack));
			Assert.True(Until(() => partner.life < 6, 20f));
			// The partner's life goes from 6 to 5, and a text showing "1" appears.
			Assert.Equal(5, partner.life);
			Assert.Contains(All<TextMesh>(), t => t.text == "1");
			// The partner's blows keep coming until it bursts, within 60 s.
			Assert.True(Until(() => !partner, 60f));
			Assert.NotNull(GameObject.Find("explosion(Clone)"));
			Assert.Empty(Engine.Errors);
		}

		// ---------------------------------------------------------------- runner section, mine rooster

		[Fact]
		public void TheRunnerCarriesThePlayerPastItsStripsWaterAndMineCheckpointUntilItsStop()
		{
			Level("Level 3.1");
			GameObject plat = GameObject.Find("Plataform 2"), strip = GameObject.Find("Tira"), water = GameObject.Find("agua");
			var cam = Cam.GetComponent<GameCamera>();
			// The dron is the player's child before the run begins.
			Assert.Same(player.transform, GameObject.Find("dron").transform.parent);
			Near(GameObject.Find("RunnerStart").transform.position.x - 2f);
			Assert.True(Walk(KeyCode.RightArrow, () => Inputs.activateRunner));
			Engine.Step();
			Assert.True(cam.runner);
			// Once the run starts, the player rides as a child of the platform and two walls
			// appear.
			Assert.Same(plat.transform, player.transform.parent);
			Assert.True(GameObject.Find("Wall(Clone)") && GameObject.Find("Wall(Clone)2"));
			float camX = cam.transform.position.x, platX = plat.transform.position.x, playerX = player.transform.position.x;
			Engine.Run(1f);
			// The camera, platform and player each move 10 units in the first second, 10 units per
			// second.
			Assert.Equal(camX + 10f, cam.transform.position.x, 1);
			Assert.Equal(platX + 10f, plat.transform.position.x, 1);
			Assert.Equal(playerX + 10f, player.transform.position.x, 1);
			// The strips are placed at fixed offsets from Tira: TiraLoop at +30 with ZWall at the
			// same x, then TiraMitad at +25 and TiraLoop2 at +40.
			Assert.Equal(strip.transform.position.x + 30f, GameObject.Find("TiraLoop").transform.position.x);
			Assert.Equal(GameObject.Find("TiraLoop").transform.position.x, GameObject.Find("ZWall").transform.position.x);
			Assert.True(Until(() => water.collider.enabled, 0.5f));
			// The water's collider switches on within half a second and the water rides with the
			// platform.
			Assert.Same(plat.transform, water.transform.parent);

			Assert.True(Until(() => water.GetComponent<WaterRunner>().desactivate, 3f));
			Assert.Equal(strip.transform.position.x + 25f, GameObject.Find("TiraMitad").transform.position.x);
			Assert.Equal(strip.transform.position.x + 40f, GameObject.Find("TiraLoop2").transform.position.x);
			Assert.Null(GameObject.Find("activaTira"));
			// The water is removed, then debris appears, the BOOM audio plays, and the debris is
			// gone within 1.1 s.
			Assert.True(Until(() => !water, 2f));
			GameObject debris = null;
			Assert.True(Until(() => debris = GameObject.Find("escombros(Clone)"), 5f));
			Assert.True(GameObject.Find("BOOM").audio.isPlaying);
			Assert.True(Until(() => !debris, 1.1f));

			// The run ends when the platform is destroyed: the runner flags are cleared, the
			// player is unparented and the walls are removed.
			Assert.True(Until(() => !plat, 10f));
			Assert.False(Inputs.activateRunner || cam.runner);
			Assert.Null(player.transform.parent);
			Assert.Null(GameObject.Find("Wall(Clone)"));
			Hold(KeyCode.LeftArrow, 20);
			Engine.Run(1f);
			// After a short walk, the camera follows the player's x again.
			Assert.Equal(player.transform.position.x, cam.transform.position.x, 1);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheMineRoosterRidesThePlatformBetweenItsLanesAndDiesLeavingItsRunnerMineToBurst()
		{
			Level("Level 3.1");
			var rooster = Find<RoosterMineBehaviour>();
			GameObject plat = GameObject.Find("Plataform 2"), strip = GameObject.Find("Tira");
			Near(GameObject.Find("RunnerStart").transform.position.x - 2f);
			Assert.True(Walk(KeyCode.RightArrow, () => Inputs.activateRunner));
			bool rode = false, lanes = false;
			Assert.True(Fight(() =>
			{
				// The rooster is fought only after it has been seen riding the platform; until
				// then the bot gets no foe and stands still.
				if (rooster && rooster.transform.parent == plat.transform) rode = true;
				// Exact z equality marks the rooster in the lane one unit behind ZWall2.
				lanes |= rooster && rooster.transform.position.z == GameObject.Find("ZWall2").transform.position.z + 1f;
				return rode ? new[] { rooster.gameObject } : new GameObject[0];
			}, () => !rooster, 10f));
			Assert.True(rode && lanes);
			// Killing the rooster gives 150 score and leaves a MinaRunner as the strip's child.
			Assert.Equal(150, Body.ammountOfScore);
			var mine = GameObject.Find("MinaRunner(Clone)");
			Assert.Same(strip.transform, mine.transform.parent);
			Vector3 at = mine.transform.position;
			Engine.RunFrames(10);
			// Ten frames later the mine has moved left and down along its arc.
			Assert.True(mine.transform.position.x < at.x && mine.transform.position.y < at.y);
			at = mine.transform.position;
			player.transform.position = at;   // touched in its arc, it flies on
			Engine.RunFrames(2);
			// With the player put on the mine, it keeps dropping instead of stopping.
			Assert.True(mine.transform.position.y < at.y);
			Assert.True(Until(() => !mine, 5f));
			Assert.True(GameObject.Find("BOOM").audio.isPlaying);
			Assert.NotNull(GameObject.Find("escombros(Clone)"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheRunnerEnteredInTheAirStartsWhenThePlayerLands()
		{
			Level("Level 3.1");
			var start = GameObject.Find("RunnerStart");
			Near(start.transform.position.x - 1.5f);
			// A one-step jump, then walking right, carries the player over the start point while
			// still in the air.
			Input.SetButton("Jump", true); Engine.Step(); Input.SetButton("Jump", false);
			Assert.True(Walk(KeyCode.RightArrow, () => player.transform.position.x > start.transform.position.x + 0.5f));
			// The start stays in place and the runner does not begin while the player is in the
			// air.
			Assert.False(Body.grounded || Inputs.activateRunner);
			Assert.True(start);
			Assert.True(Until(() => Inputs.activateRunner, 2f));
			Assert.True(Body.grounded);
			// The runner starts on landing, and the camera runs at vel 2.
			Assert.Equal(2f, Cam.GetComponent<GameCamera>().vel);
		}
	}
}
