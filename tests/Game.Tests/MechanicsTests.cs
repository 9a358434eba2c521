using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>J41-J46 on "Level 1.1" (player, camera with GameManager/GameCamera, ground on layer 8), its chickens
	/// removed, plus the objects each job's scene holds.</summary>
	public class MechanicsTests
	{
		static GameObject Level()
		{
			World.Fresh();
			ActivePortal.active = false;
			Engine.LoadNow("Level 1.1");
			Engine.RunFrames(3);
			foreach (Object e in Object.FindObjectsOfType(typeof(EnemyBehaviour))) Object.Destroy(((Component)e).gameObject);
			foreach (var n in new[] { "goSignalR", "goSignalL", "grito" }) Engine.RegisterResource("GuiLevel/" + n, new Texture2D { name = n });
			Engine.Step();
			return GameObject.FindWithTag("Player");
		}

		static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false, GameObject parent = null)
		{
			var g = new GameObject(name);
			if (parent) g.transform.parent = parent.transform;
			g.transform.position = at;
			g.AddComponent<MeshRenderer>();
			var c = g.AddComponent<BoxCollider>();
			c.size = size;
			c.isTrigger = trigger;
			return g;
		}

		static GameObject Fx(string name) => Engine.Prefab(name, f => f.AddComponent<MeshRenderer>());
		static GameObject Text() => Engine.Prefab("text", t => { t.AddComponent<MeshRenderer>(); t.AddComponent<TextMesh>(); });
		static GameObject Wall(string name) => Engine.Prefab(name, w => w.AddComponent<BoxCollider>().size = new Vector3(1, 10, 8));
		static T[] All<T>() where T : Component => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		static GameObject Clone(GameObject prefab, Vector3 at) => (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);

		static void Hold(KeyCode key, int frames)
		{
			Input.SetKey(key, true);
			Engine.RunFrames(frames);
			Input.SetKey(key, false);
			Engine.Step();
		}

		/// <summary>An arena: InvisibleAreaBehaviour (walls from the prefab "AreaWall") with its trigger child at triggerX.</summary>
		static InvisibleAreaBehaviour Arena(float triggerX, float areaY = 1)
		{
			var a = new GameObject("Arena");
			a.transform.position = new Vector3(triggerX + 4, areaY, 0.9f);
			var area = a.AddComponent<InvisibleAreaBehaviour>();
			area.wallToInstate = Wall("AreaWall");
			area.wallTrigger = Box("WallTrigger", new Vector3(triggerX, 1, 0.9f), new Vector3(1, 4, 8), true, a);
			area.wallTrigger.AddComponent<TriggerWallBehaviour>();
			return area;
		}

		static GoSignal GoSignalGui()
		{
			var g = new GameObject("GoSignal");
			g.transform.position = new Vector3(0.5f, 0.5f, 5);
			g.AddComponent<GUITexture>();
			g.AddComponent<AudioSource>();
			var s = g.AddComponent<GoSignal>();
			s.sizePercentX = s.sizePercentY = 10;
			return s;
		}

		static string Shown(GoSignal s) => s.guiTexture.texture ? s.guiTexture.texture.name : null;

		// ---------------------------------------------------------------- J41 arenas and waves

		[Fact]
		public void ArenaClosesAtTheScreenEdgesAndSignalsGoOnceCleared()
		{
			Level();
			InvisibleAreaBehaviour area = null; GameObject enemy = null; GoSignal go = null;
			Engine.Build(() => { area = Arena(2f); enemy = Box("enemy", new Vector3(8, 1, 0.9f), Vector3.one, false, area.gameObject); go = GoSignalGui(); });
			Hold(KeyCode.RightArrow, 40);

			Camera cam = Camera.main;
			GameObject left = GameObject.Find("AreaWall(Clone)1"), right = GameObject.Find("AreaWall(Clone)2");
			Assert.True(left && right);
			Assert.Equal(cam.ViewportToWorldPoint(Vector3.zero).x, left.transform.position.x, 2);
			Assert.Equal(cam.ViewportToWorldPoint(Vector3.right).x, right.transform.position.x, 2);
			Assert.False(cam.GetComponent<GameCamera>().enabled);
			Assert.Null(GameObject.Find("Cube"));

			Object.Destroy(enemy);
			Engine.RunFrames(2);
			Assert.False(area.enabled);
			Assert.True(left == null && right == null);
			Assert.True(cam.GetComponent<GameCamera>().enabled);
			Assert.Equal("grito(Clone)", Shown(go));
			Engine.Run(1.6f);
			Assert.Equal("goSignalR(Clone)", Shown(go));
		}

		[Fact]
		public void GoSignalPulsesUntilThePlayerMoves()
		{
			Level();
			GoSignal go = null;
			Engine.Build(() => go = GoSignalGui());
			go.ActivateTexture(true);
			Engine.Run(1.6f);
			Assert.Equal("goSignalL(Clone)", Shown(go));
			Engine.Run(3f);
			Assert.Equal("goSignalL(Clone)", Shown(go));
			Hold(KeyCode.RightArrow, 3);
			Assert.Null(Shown(go));
			Assert.True(go.transform.localScale.x == 0 && go.transform.localScale.y == 0);
		}

		[Fact]
		public void WavesSpawnWhenTheArenaHoldsOnlyItsMarkers()
		{
			var player = Level();
			InvisibleAreaBehaviour area = null; GameObject m1 = null, m2 = null;
			Engine.Build(() =>
			{
				area = Arena(2f);
				var g = area.gameObject.AddComponent<GroupSurprise>();
				g.rounds = new[] { 1, 1 };
				g.instanceEnemy = new[] { Example.Prefabs.Chicken(), Example.Prefabs.Chicken() };
				m1 = Box("m1", new Vector3(7, 0.5f, 0.9f), Vector3.one * 0.1f, true, area.gameObject);
				m2 = Box("m2", new Vector3(9, 0.5f, 0.9f), Vector3.one * 0.1f, true, area.gameObject);
				g.positionToInstantiate = new[] { m1, m2 };
			});
			Engine.Run(0.2f);
			Assert.Empty(All<ChickenBehaviour>());

			Hold(KeyCode.RightArrow, 25);
			var first = area.GetComponentsInChildren<ChickenBehaviour>();
			Assert.Single(first);
			Assert.Same(player, first[0].objective);
			Assert.Equal(50f, first[0].distanceToReact);
			Assert.True(m1 && m2);

			Object.Destroy(first[0].gameObject);
			Engine.RunFrames(2);
			var second = area.GetComponentsInChildren<ChickenBehaviour>();
			Assert.Single(second);
			Assert.NotSame(first[0], second[0]);
			Assert.False(m1 || m2);
			Object.Destroy(second[0].gameObject);
			Engine.RunFrames(2);
			Assert.False(area.enabled);
		}

		[Fact]
		public void ASurpriseEnemySpawnsItsGroupWhenItDies()
		{
			var player = Level();
			ChickenBehaviour host = null, guard = null; GameObject ally = null, mark = null, mark2 = null;
			Engine.Build(() =>
			{
				ally = new GameObject("Partner");
				ChickenBehaviour Host(float x, GameObject at)
				{
					var h = Clone(Example.Prefabs.Chicken(), new Vector3(x, 0.5f, 0.9f)).GetComponent<ChickenBehaviour>();
					h.objective = player;
					var s = h.gameObject.AddComponent<EnemySurprise>();
					s.instanceEnemy = new[] { Example.Prefabs.Chicken() };
					s.positionToInstantiate = new[] { at };
					s.alternativePlayer = ally;
					return h;
				}
				host = Host(10, mark = new GameObject("mark"));
				guard = Host(14, mark2 = new GameObject("mark2"));
				guard.startObjAttack = true;
			});
			Engine.Step();
			Assert.Equal(2, All<ChickenBehaviour>().Length);

			host.enemyLife = 0;
			guard.enemyLife = 0;
			Engine.Step();
			var spawned = All<ChickenBehaviour>().Where(c => c != host && c != guard).ToList();
			Assert.Equal(2, spawned.Count);
			Assert.Contains(spawned, c => c.objective == player && !c.startObjAttack);
			Assert.Contains(spawned, c => c.objective == ally && c.startObjAttack);
			Assert.False(mark || mark2);
		}

		[Fact]
		public void HaySectionFreezesThePlayerRotatesTheCameraAndDropsHay()
		{
			var player = Level();
			var rot = Camera.main.gameObject.AddComponent<Animation>();
			rot.AddClip(new AnimationClip { name = "RotCam", length = 1f }, "RotCam");
			InvisibleAreaBehaviour area = null; FallObj fall = null;
			Engine.Build(() =>
			{
				area = Arena(2f, 6);
				area.isHeno = true;
				area.gameObject.AddComponent<AudioSource>();
				var f = new GameObject("FallObj");
				f.transform.parent = area.transform;
				f.transform.position = area.transform.position;
				fall = f.AddComponent<FallObj>();
				fall.numObj = 2;
				fall.enabled = false;
				fall.objeto = Engine.Prefab("heno", h =>
				{
					h.AddComponent<BoxCollider>(); h.AddComponent<Rigidbody>();
					var ht = h.AddComponent<HenoTime>(); ht.tiempo = 2; ht.particles = Fx("paja");
				});
			});
			Hold(KeyCode.RightArrow, 25);
			var pi = player.GetComponent<PlayerInputs>();
			Assert.False(pi.enabled);
			Assert.True(rot.IsPlaying("RotCam"));

			Engine.Run(3f);
			var first = Assert.Single(All<HenoTime>());
			Assert.Equal(player.transform.position.x + 5, first.transform.position.x, 1);
			Engine.Run(2f);
			Assert.True(pi.enabled && fall.enabled);
			Engine.Run(2f);
			Assert.True(All<HenoTime>().Length >= 2);
			Engine.Run(14f);
			Assert.True(area == null);
			Assert.True(Camera.main.GetComponent<GameCamera>().enabled);
		}

		// ---------------------------------------------------------------- J42 runner sections

		static GameObject RunnerTrigger(string name, float x, GameObject plat, bool start)
		{
			var t = Box(name, new Vector3(x, 2, 0.9f), new Vector3(1, 6, 8), true);
			var r = t.AddComponent<Runner>();
			r.runnerPlayerAndCameraMoves = true;
			if (start) r.plataform = plat; else r.plataformToDestroy = plat;
			return t;
		}

		static GameObject Plataform()
		{
			var plat = Box("Plataform", new Vector3(5, -0.4f, 0.9f), new Vector3(6, 1, 4));
			plat.AddComponent<PlataformRun>().wall = Wall("Wall");
			return plat;
		}

		[Fact]
		public void RunnerCarriesThePlayerAtItsSpeedUntilTheStopTrigger()
		{
			var player = Level();
			var pi = player.GetComponent<PlayerInputs>();
			var cam = Camera.main.GetComponent<GameCamera>();
			GameObject plat = null;
			Engine.Build(() =>
			{
				plat = Plataform();
				RunnerTrigger("RunnerStart", 4, plat, true);
				RunnerTrigger("RunnerStop", 22, plat, false);
			});
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 60 && !pi.activateRunner; i++) Engine.Step();
			Input.SetKey(KeyCode.RightArrow, false);
			Engine.Step();
			Assert.True(pi.activateRunner && cam.runner);
			Assert.Same(plat.transform, player.transform.parent);
			Assert.True(GameObject.Find("Wall(Clone)") && GameObject.Find("Wall(Clone)2"));

			float camX = cam.transform.position.x, platX = plat.transform.position.x, playerX = player.transform.position.x;
			Engine.Run(1f);
			Assert.Equal(camX + 10f, cam.transform.position.x, 1);
			Assert.Equal(platX + 10f, plat.transform.position.x, 1);
			Assert.Equal(playerX + 10f, player.transform.position.x, 0);

			Engine.Run(1.5f);
			Assert.False(pi.activateRunner || cam.runner);
			Assert.Null(player.transform.parent);
			Assert.True(plat == null && GameObject.Find("Wall(Clone)") == null);
			Hold(KeyCode.LeftArrow, 20);
			Engine.Run(1f);
			Assert.Equal(player.transform.position.x, cam.transform.position.x, 1);
		}

		[Fact]
		public void RunnerEnteredInTheAirStartsOnLanding()
		{
			var player = Level();
			var pi = player.GetComponent<PlayerInputs>();
			GameObject plat = null, start = null;
			Engine.Build(() => { plat = Plataform(); start = RunnerTrigger("RunnerStart", 2, plat, true); start.GetComponent<Runner>().speedRunner = 3; });
			player.transform.position = new Vector3(2, 6, 0.9f);
			for (int i = 0; i < 100 && player.transform.position.y > 2f; i++) Engine.Step();
			Assert.False(pi.activateRunner);
			Assert.True(start);
			Engine.Run(1f);
			Assert.True(pi.activateRunner);
			Assert.Equal(3f, Camera.main.GetComponent<GameCamera>().vel);
			Assert.Equal(3f, plat.GetComponent<PlataformRun>().vel);
		}

		[Fact]
		public void StripsLoopAheadAndTheMineCheckpointSendsTheWaterBack()
		{
			var player = Level();
			GameObject root = null, tira = null, loop = null, mitad = null, loop2 = null, water = null, wall = null;
			Engine.Build(() =>
			{
				foreach (var n in new[] { "ZWall", "ZWall2", "FondoRojo" }) new GameObject(n).transform.position = new Vector3(0, 0, 5);
				new GameObject("BOOM").AddComponent<AudioSource>();
				root = Box("Tira", new Vector3(5, 0.5f, 0.9f), Vector3.one, true);
				root.transform.localScale = new Vector3(10, 1, 1);
				root.AddComponent<TirillasT>();
				tira = Box("activaTira", new Vector3(3, 0.5f, 0.9f), Vector3.one, true, root);
				tira.transform.localScale = new Vector3(0.05f, 1, 1);
				var tr = tira.AddComponent<TirillasRunner>();
				tr.come = true;
				tr.tirillaloop = loop = Box("loop", new Vector3(-20, 3, 0.9f), Vector3.one);
				loop.transform.localScale = new Vector3(8, 1, 1);
				tr.tiraMitad = mitad = Box("mitad", new Vector3(-30, 0, 0.9f), Vector3.one);
				mitad.transform.localScale = new Vector3(4, 2, 1);
				tr.tirillaloop2 = loop2 = Box("loop2", new Vector3(-40, 0, 0.9f), Vector3.one);
				loop2.transform.localScale = new Vector3(6, 1, 1);
				wall = Clone(Wall("Wall"), new Vector3(-4, 0.5f, 0.9f));
				tr.water = water = Box("agua", new Vector3(-10, 3, 0.9f), Vector3.one);
				water.GetComponent<BoxCollider>().enabled = false;
				water.AddComponent<WaterRunner>().plataform = new GameObject("Plataform");
				var mine = Box("MinaRunner", new Vector3(6, 0.5f, 0.9f), Vector3.one, true, root);
				mine.transform.localScale = new Vector3(0.1f, 1, 1);
				mine.AddComponent<MineBehaviour>().explosion = Fx("explosion");
			});
			Engine.Run(1f);
			Assert.Equal(new Vector3(-2, 3, 0.9f), water.transform.position);
			Assert.True(water.GetComponent<BoxCollider>().enabled);

			Hold(KeyCode.RightArrow, 40);
			Assert.Equal(new Vector3(14, 0.5f, 0.9f), loop.transform.position);
			Assert.Equal(new Vector3(14, 0.5f, 5), GameObject.Find("FondoRojo").transform.position);
			Hold(KeyCode.RightArrow, 20);
			Assert.False(tira);
			Assert.Equal(new Vector3(12, 0, 0.9f), mitad.transform.position);
			Assert.Equal(new Vector3(17, -0.5f, 0.9f), loop2.transform.position);
			Assert.True(water.GetComponent<WaterRunner>().desactivate);
			Assert.False(water.GetComponent<BoxCollider>().enabled);
			Engine.Run(1.2f);
			Assert.False(water);
		}

		[Fact]
		public void DroneFollowsThePlayerAndFreedPrisonersRunOff()
		{
			var player = Level();
			GameObject drone = null, prisoner = null, debris = null;
			Engine.Build(() =>
			{
				drone = new GameObject("dron");
				drone.AddComponent<dron>();
				prisoner = new GameObject("prisoner");
				prisoner.AddComponent<Prisoner>().runFactor = 0.1f;
				debris = new GameObject("debris");
				debris.AddComponent<DestroyAfterRunner>();
			});
			Engine.RunFrames(2);
			Assert.Same(player.transform, drone.transform.parent);
			Assert.Null(drone.GetComponent<dron>());
			Hold(KeyCode.RightArrow, 10);
			Assert.True(Vector3.Distance(player.transform.position + new Vector3(-3, -1.1f, 0), drone.transform.position) < 0.01f);

			Assert.True(prisoner.transform.position.x > 1f);
			debris.SendMessage("DestroyMe");
			Engine.Run(3f);
			Assert.False(prisoner || debris);
		}

		// ---------------------------------------------------------------- J43 teleporters

		[Fact]
		public void TeleporterFadesOutMovesThePlayerToItsPairAndFadesIn()
		{
			var player = Level();
			var pi = player.GetComponent<PlayerInputs>();
			var fade = Camera.main.gameObject.AddComponent<CameraFade>();
			GameObject a = null, b = null;
			Engine.Build(() =>
			{
				a = Box("PortalA", new Vector3(0, 1, 3), new Vector3(1, 4, 2), true);
				b = Box("PortalB", new Vector3(20, 1, 3), new Vector3(1, 4, 2), true);
				a.AddComponent<Teleporter>().objDestination = b;
				b.AddComponent<Teleporter>().objDestination = a;
			});
			Input.SetKey(KeyCode.UpArrow, true);
			for (int i = 0; i < 30 && pi.enabled; i++) Engine.Step();
			Input.SetKey(KeyCode.UpArrow, false);
			Assert.True(ActivePortal.active);
			Assert.False(b.collider.enabled);
			Engine.Step();
			Assert.True(fade.alpha > 0f && fade.alpha < 1f);
			Assert.Contains(GUI.Drawn, d => d.StartsWith("texture"));

			Engine.Run(0.5f);
			Assert.Equal(1f, fade.alpha);
			Assert.Equal(20f, player.transform.position.x);
			Assert.Equal(0f, player.transform.position.z);
			Assert.False(pi.enabled);
			Engine.Run(0.55f);
			Assert.True(pi.enabled);
			Assert.True(ActivePortal.active);
			Engine.Run(1.05f);
			Assert.False(ActivePortal.active);
			Assert.True(b.collider.enabled);
			Assert.Equal(20f, Camera.main.transform.position.x, 1);
			Assert.True(fade.alpha < 1f);
			Engine.Run(0.6f);
			Assert.Equal(0f, fade.alpha);
			Assert.DoesNotContain(GUI.Drawn, d => d.StartsWith("texture"));
			Assert.Equal(20f, player.transform.position.x);
		}

		[Fact]
		public void SimpleTeleportIgnoresEverySecondEntry()
		{
			var player = Level();
			GameObject door = null, receiver = null;
			Engine.Build(() =>
			{
				receiver = new GameObject("receiver");
				receiver.transform.position = new Vector3(10, 1, 0.9f);
				door = Box("door", new Vector3(-5, 1, 0.9f), new Vector3(1, 4, 4), true);
				door.AddComponent<Teletransport>().receiver = receiver;
			});
			Vector3 inDoor = new Vector3(-5, 1, 0.9f);
			player.transform.position = inDoor;
			Engine.Step();
			Assert.Equal(10f, player.transform.position.x);
			Engine.Step();
			player.transform.position = inDoor;
			Engine.Step();
			Assert.Equal(-5f, player.transform.position.x);
			player.transform.position = new Vector3(-9, 1, 0.9f);
			Engine.Step();
			player.transform.position = inDoor;
			Engine.Step();
			Assert.Equal(10f, player.transform.position.x);
		}

		// ---------------------------------------------------------------- J44 hazards

		static GameObject Globe(float y, bool touch, float timer = 0)
		{
			var globe = new GameObject("Globe");
			globe.transform.position = new Vector3(6, y, 0.9f);
			globe.AddComponent<SphereCollider>();
			globe.AddComponent<Rigidbody>();
			var g = globe.AddComponent<GlobeFall>();
			g.gravity = 3; g.isEnemyTouchBomb = touch; g.isEnemyTimerBomb = !touch; g.timer = timer;
			g.objBox = Engine.Prefab("EnemyBox", b =>
			{
				b.AddComponent<BoxCollider>().isTrigger = true;
				var eb = b.AddComponent<EnemyBomb>();
				eb.EnemyChilds = new[] { Example.Prefabs.Chicken(), Example.Prefabs.Chicken() };
				eb.exp = Fx("exp"); eb.text = Text();
				Box("area", Vector3.zero, Vector3.one * 4, true, b).AddComponent<TriggerWallBehaviour>();
			});
			return globe;
		}

		[Fact]
		public void FallingBombLandsAndReleasesItsEnemies()
		{
			var player = Level();
			GameObject globe = null;
			Engine.Build(() => globe = Globe(2.5f, true));
			Engine.Run(0.5f);
			Assert.True(globe && All<ChickenBehaviour>().Length == 0);
			Assert.True(globe.rigidbody.velocity.y < 0f);
			Engine.Run(2f);
			Assert.False(globe);
			var enemies = All<ChickenBehaviour>();
			Assert.Equal(2, enemies.Length);
			Assert.All(enemies, e => { Assert.Same(player, e.objective); Assert.Equal(15f, e.distanceToReact); });
			Assert.NotNull(GameObject.Find("exp(Clone)"));
			Assert.Null(GameObject.Find("EnemyBox(Clone)"));
		}

		[Fact]
		public void BombsExplodeByTimerOrWhenTheirEnemiesAreGone()
		{
			Level();
			GameObject globe = null, guard = null; EnemyBomb held = null;
			Engine.Build(() =>
			{
				globe = Globe(0.8f, false, 2);
				guard = new GameObject("guard");
				held = new GameObject("HeldBox").AddComponent<EnemyBomb>();
				held.isEnemyBomb = true; held.enemys = new[] { guard }; held.exp = Fx("exp2");
				held.EnemyChilds = new[] { Example.Prefabs.Chicken() };
			});
			GameObject box = null;
			for (int i = 0; i < 100 && !box; i++) { Engine.Step(); box = GameObject.Find("EnemyBox(Clone)"); }
			Engine.Step();
			Assert.True(globe && box.transform.childCount == 0);
			Engine.Run(0.5f);
			Assert.False(globe);
			Engine.Run(0.9f);
			Assert.True(box);
			Engine.Run(1.2f);
			Assert.False(box);
			Assert.Equal(2, All<ChickenBehaviour>().Length);

			Assert.True(held);
			Object.Destroy(guard);
			Engine.RunFrames(2);
			Assert.False(held);
			Assert.Equal(3, All<ChickenBehaviour>().Length);
		}

		[Fact]
		public void MinesFlyOffWhenTouchedAndRunnerMinesExplode()
		{
			var player = Level();
			GameObject mine = null, runnerMine = null, spiderMine = null, boom = null;
			Engine.Build(() =>
			{
				boom = new GameObject("BOOM");
				boom.AddComponent<AudioSource>().clip = new AudioClip { name = "boom", length = 1f };
				GameObject Mine(string name, Vector3 at, GameObject parent = null)
				{
					var m = Box(name, at, Vector3.one, true, parent);
					m.AddComponent<MineBehaviour>().explosion = Fx("explosion");
					return m;
				}
				mine = Mine("Mina", new Vector3(2, 0.5f, 0.9f));
				var strip = new GameObject("Tira");
				strip.AddComponent<TirillasT>();
				runnerMine = Mine("MinaRunner", new Vector3(3, 0.5f, 0.9f), strip);
				spiderMine = Mine("Mina", new Vector3(-8, 0.5f, 0.9f));
				Box("ninaSpider", new Vector3(-8, 0.5f, 0.9f), Vector3.one).AddComponent<Rigidbody>().isKinematic = true;
			});
			Engine.Step();
			Assert.False(spiderMine);
			Assert.NotNull(GameObject.Find("explosion(Clone)"));

			Vector3 start = mine.transform.position;
			Hold(KeyCode.RightArrow, 35);
			Engine.Run(0.5f);
			Assert.True(mine.transform.position.x < start.x && mine.transform.position.y < start.y);
			Engine.Run(4.8f);
			Assert.True(mine && !runnerMine);
			Assert.True(boom.audio.isPlaying);
		}

		[Fact]
		public void PeriodicSpawnerDropsShotsThatCastAShadowAndExplode()
		{
			Level();
			Engine.Build(() =>
			{
				var spawner = new GameObject("antiplayer");
				spawner.transform.position = new Vector3(5, 3, 0.9f);
				var ap = spawner.AddComponent<antiplayer>();
				ap.timeToAttack = 1f;
				ap.objeto = Engine.Prefab("balita", b =>
				{
					b.AddComponent<SphereCollider>(); b.AddComponent<Rigidbody>();
					var s = b.AddComponent<balita>();
					s.tiempo = 5; s.shadow = Fx("shadow");
					s.explosion = Engine.Prefab("boom", e => e.AddComponent<SwLifeEffect>().time = 0.3f);
				});
			});
			Engine.Run(1.1f);
			var shot = Assert.Single(All<balita>());
			var shadow = GameObject.Find("shadow(Clone)");
			Assert.Equal(5f, shadow.transform.position.x, 3);
			Assert.Equal(0.01f, shadow.transform.position.y, 3);
			Engine.Run(0.8f);
			Assert.False(shot || shadow);
			Assert.NotNull(GameObject.Find("boom(Clone)"));
			Engine.Run(0.4f);
			Assert.Null(GameObject.Find("boom(Clone)"));
			Assert.Single(All<balita>());
		}

		// ---------------------------------------------------------------- J45 boxes, jails, box count, conveyors

		static GameObject Jail(string name) => Engine.Prefab(name, j =>
		{
			j.AddComponent<MeshRenderer>(); j.AddComponent<BoxCollider>(); j.AddComponent<Rigidbody>();
			j.AddComponent<AudioSource>(); j.AddComponent<SoundManager>();
			var d = j.AddComponent<DestructibleObj>();
			d.life = 1; d.punchPrfab = Fx("punch"); d.exp = Fx("exp"); d.text = Text(); d.isJail = true; d.scorePoints = 30;
			d.prisoner = new[] { Engine.Prefab("prisoner", q => q.AddComponent<Prisoner>().runFactor = 0.05f) };
		});

		/// <summary>"BoxManager" (BoxCount with its counter GUI, hidden) and a conveyor line (belt trigger x 9..15).</summary>
		static BoxCount Puzzle(out TransporLine line, int stage, float beltY)
		{
			var count = new GameObject("BoxManager").AddComponent<BoxCount>();
			count.img = new GameObject("boxImg").AddComponent<GUITexture>();
			count.x = new GameObject("boxX").AddComponent<GUIText>();
			count.num = new GameObject("boxNum").AddComponent<GUIText>();
			count.GUIEnable(false);
			var belt = Box("Linea1", new Vector3(12, beltY, 0.9f), new Vector3(6, 1, 1), true);
			line = belt.AddComponent<TransporLine>();
			line.setObj = new GameObject("set");
			line.setObj.transform.position = new Vector3(9.5f, beltY + 0.7f, 0.9f);
			line.getObj = new GameObject("get");
			line.getObj.transform.position = new Vector3(14.5f, beltY + 2f, 0.9f);
			line.speed = 0.05f; line.delayProduce = 1f; line.isSecuence = true; line.secuence = 0; line.distanceActive = 20;
			line.objects = new[] { Engine.Prefab("Caja", c => { c.AddComponent<BoxCollider>(); c.AddComponent<Rigidbody>(); }) };
			line.target = new[] { Jail("JaulaDestruible") };
			line.sprites = new GameObject("bandas");
			line.sprites.AddComponent<tk2dSpriteAnimator>();
			count.stages = new[] { stage };
			count.boxWalls = new[] { Box("BoxWall", new Vector3(18, 2, 0.9f), new Vector3(1, 4, 8)) };
			count.productionLines = new[] { belt };
			var act = Box("ActiveBox", new Vector3(3, 1, 0.9f), new Vector3(1, 4, 8), true);
			var a = act.AddComponent<ActiveBoxCount>();
			a.isOn = true;
			a.manager = count.gameObject;
			return count;
		}

		[Fact]
		public void JailsOnTheLineAreBrokenAndCountedUntilTheWallOpens()
		{
			var player = Level();
			BoxCount count = null; TransporLine line = null;
			Engine.Build(() => count = Puzzle(out line, 1, -0.2f));
			line.speed = 0.01f;
			line.delayProduce = 5f;
			GameObject wall = count.boxWalls[0];
			Assert.False(line.on || count.num.enabled);
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 200 && player.transform.position.x < 8.2f; i++) Engine.Step();
			Input.SetKey(KeyCode.RightArrow, false);
			Assert.True(line.on && count.num.enabled);
			Assert.Equal("1", count.num.text);

			GameObject jail = null;
			for (int i = 0; i < 300 && !jail; i++) { Engine.Step(); jail = GameObject.Find("JaulaDestruible(Clone)"); }
			Assert.Equal("LineaProduccion", jail.tag);
			for (int i = 0; i < 100 && jail; i++)
			{
				Input.SetButton("Fire1", i % 10 == 0);
				Engine.Step();
			}
			Input.SetButton("Fire1", false);
			Assert.False(jail);
			Assert.NotNull(GameObject.Find("prisoner(Clone)"));
			Assert.Equal(10, player.GetComponent<PlayerPhysics>().actualPL);
			Engine.Step();
			Assert.False(wall);
			Assert.False(line.produce2);
			Assert.False(count.num.enabled);
			Assert.Equal(1, count.index);
		}

		[Fact]
		public void ABoxTakesHitsByWeaponDamageAndDropsItsWeapon()
		{
			var player = Level();
			DestructibleObj box = null;
			int damage = player.GetComponent<PlayerInputs>().getWeaponDamage();
			Engine.Build(() =>
			{
				var b = Box("Caja", new Vector3(1.5f, 0.5f, 0.9f), Vector3.one);
				b.AddComponent<AudioSource>();
				b.AddComponent<SoundManager>().sonidos = new[] { new AudioClip { name = "wall_hit" } };
				box = b.AddComponent<DestructibleObj>();
				box.life = 2 * damage + 1; box.punchPrfab = Fx("punch"); box.exp = Fx("exp"); box.text = Text(); box.scorePoints = 50;
				box.isWeapon = true; box.weapon = Fx("Machete");
			});
			Engine.Run(0.5f);
			Input.SetButton("Fire1", true); Engine.Step(); Input.SetButton("Fire1", false);
			for (int i = 0; i < 30 && box.life > damage + 1; i++) Engine.Step();
			Assert.Equal(damage + 1, box.life);
			Assert.Equal(Color.red, box.renderer.material.color);
			Assert.Equal(damage.ToString(), All<TextMesh>().Single().text);
			Engine.Run(0.1f);
			Assert.Equal(Color.white, box.renderer.material.color);

			for (int i = 0; i < 200 && box; i++)
			{
				Input.SetButton("Fire1", i % 15 == 0);
				Engine.Step();
			}
			Assert.False(box);
			var weapon = GameObject.Find("Machete");
			Assert.True(Vector3.Distance(new Vector3(1.5f, -0.2f, 1.4f), weapon.transform.position) < 0.001f);
			Assert.Equal(50, player.GetComponent<PlayerPhysics>().ammountOfScore);
		}

		[Fact]
		public void AJailReachingTheEndOfTheLineCostsTwoAndCounts()
		{
			var player = Level();
			BoxCount count = null; TransporLine line = null;
			Engine.Build(() => count = Puzzle(out line, 2, 0.5f));
			line.on = true;
			line.secuence = 1;
			count.GUIEnable(true);
			var pp = player.GetComponent<PlayerPhysics>();
			Engine.Step();
			var crate = GameObject.Find("Caja(Clone)");
			Engine.Run(2f);
			Assert.False(crate);
			Assert.Equal(10, pp.actualPL);
			for (int i = 0; i < 200 && pp.actualPL == 10; i++) Engine.Step();
			Assert.Equal(8, pp.actualPL);
			Engine.Step();
			Assert.Equal("1", count.num.text);

			// A jail off the middle of the collector, under its third ray only.
			var jail = Clone(line.target[0], new Vector3(14.5f, 1.2f, 0.9f - 0.55f));
			jail.tag = "LineaProduccion";
			Engine.RunFrames(2);
			Assert.False(jail);
			Assert.Equal(6, pp.actualPL);
			Assert.True(count.boxWalls[0] == null);
		}

		[Fact]
		public void LinesSwitchOffThroughTheMotherLineAndTheCrateCountOpensTheWay()
		{
			var player = Level();
			TransporLine mom = null, line = null; BoxCount crates = null; GameObject rabbit = null, marker = null, box = null;
			Engine.Build(() =>
			{
				var count = Puzzle(out line, 5, 0.5f);
				mom = new GameObject("LineaMadre").AddComponent<TransporLine>();
				mom.isMom = true; mom.lines = new[] { line.gameObject };
				count.productionLines = new[] { mom.gameObject };
				line.on = true;
				count.GUIEnable(true);
				var off = Box("ActiveBoxOff", new Vector3(-3, 1, 0.9f), new Vector3(1, 4, 8), true).AddComponent<ActiveBoxCount>();
				off.manager = count.gameObject;

				crates = new GameObject("Crates").AddComponent<BoxCount>();
				crates.is21 = true;
				crates.img = new GameObject("img").AddComponent<GUITexture>();
				crates.x = new GameObject("x").AddComponent<GUIText>();
				crates.num = new GameObject("num").AddComponent<GUIText>();
				crates.boxWall = Box("CrateWall", new Vector3(30, 2, 0.9f), Vector3.one);
				box = Box("crate", new Vector3(30, 0.5f, 0.9f), Vector3.one, false, crates.gameObject);
				marker = new GameObject("Temporal regaña");
				marker.transform.position = new Vector3(31, 0.5f, 0.9f);
				crates.newPrivateRabbit = rabbit = new GameObject("PrivateRabbit");
			});
			Engine.Step();
			Assert.Equal("1", crates.num.text);
			Hold(KeyCode.LeftArrow, 40);
			Assert.False(line.on);
			Assert.Null(GameObject.Find("ActiveBoxOff"));
			Assert.False(GameObject.Find("BoxManager").GetComponent<BoxCount>().num.enabled);
			var items = GameObject.FindGameObjectsWithTag("LineaProduccion");
			float x = items[0].transform.position.x;
			Engine.Run(2f);
			Assert.Equal(items.Length, GameObject.FindGameObjectsWithTag("LineaProduccion").Length);
			Assert.Equal(x, items[0].transform.position.x);

			Object.Destroy(box);
			Engine.RunFrames(2);
			Assert.Equal("0", crates.num.text);
			Assert.Equal(marker.transform.position, rabbit.transform.position);
			Assert.False(marker.activeSelf || crates.num.enabled);
			Assert.True(crates.boxWall == null);
		}

		// ---------------------------------------------------------------- J46 ally partner

		static PartnerLife Partner(Vector3 at, int life)
		{
			var a = Box("Partner", at, new Vector3(1, 2, 1));
			var rb = a.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
			var p = a.AddComponent<PartnerLife>();
			p.haveLife = true; p.life = life; p.text = Text(); p.exp = Fx("exp");
			return p;
		}

		[Fact]
		public void PartnerLosesLifeToEnemyHitsAndExplodesAtZero()
		{
			Level();
			PartnerLife ally = null;
			Engine.Build(() =>
			{
				ally = Partner(new Vector3(-3, 0.5f, 0.9f), 2);
				var prefab = Example.Prefabs.Chicken();
				prefab.GetComponent<ChickenBehaviour>().hit.name = "EnemyHit";
				var c = Clone(prefab, new Vector3(-6, 0.5f, 0.9f)).GetComponent<ChickenBehaviour>();
				c.startObjAttack = true;
				c.objective = ally.gameObject;
			});
			for (int i = 0; i < 400 && ally.life == 2; i++) Engine.Step();
			Assert.Equal(1, ally.life);
			Assert.Equal("1", All<TextMesh>().Single().text);
			for (int i = 0; i < 400 && ally; i++) Engine.Step();
			Assert.False(ally);
			Assert.NotNull(GameObject.Find("exp(Clone)"));
		}

		[Fact]
		public void PartnerTakesShotsAndWavesOnlyWhileItHasLife()
		{
			Level();
			PartnerLife ally = null; GameObject pig = null;
			Engine.Build(() =>
			{
				ally = Partner(new Vector3(-10, 0.5f, 0.9f), 20);
				pig = new GameObject("pig");
				pig.transform.position = new Vector3(-20, 0.5f, 0.9f);
				pig.AddComponent<EnemyBehaviour>().damagePower = 3;
			});
			GameObject Shot(string name, string tag, System.Action<GameObject> arm, GameObject parent = null)
			{
				var s = Clone(Engine.Prefab(name, p => { p.tag = tag; p.AddComponent<BoxCollider>().isTrigger = true; arm(p); }), pig.transform.position);
				if (parent) s.transform.parent = parent.transform;
				Engine.Step();
				s.transform.position = ally.transform.position;
				Engine.Step();
				return s;
			}
			var bullet = Shot("EnemyBullet", "EnemyHurt", p => { var b = p.AddComponent<BulletShootPlayer>(); b.damagePower = 2; b.enabled = false; });
			Assert.Equal(18, ally.life);
			Assert.False(bullet);
			var wave = Shot("wave", "DamageAll", p => { var w = p.AddComponent<PigWave>(); w.damagePower = 4; w.enabled = false; });
			Assert.Equal(14, ally.life);
			Assert.False(wave);
			var hit = Shot("pigHit", "EnemyHurt", p => { }, pig);
			Assert.Equal(11, ally.life);
			Assert.True(hit);
			Assert.Empty(Engine.Errors);
			Shot("rock", "Untagged", p => { });
			Assert.Equal(11, ally.life);
			ally.haveLife = false;
			Assert.True(Shot("EnemyBullet", "EnemyHurt", p => p.AddComponent<BulletShootPlayer>().enabled = false));
			Assert.Equal(11, ally.life);
		}
	}
}
