using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The mechanics each level holds, in rooms after its enemies: 1.2 an arena of waves, 1.3 an arena
		/// a bomb falls into, 2.1 the hay section and boxes to break, 2.2 an arena with a surprise enemy and the enemy
		/// boxes and shots, 2.3 the teleporters, 2.4 the conveyor of jails and the partner, 3.1 the runner section. The
		/// levels with arenas show the go signal.</summary>
		static partial void Mechanics(int levelnumber)
		{
			if (levelnumber >= 1 && levelnumber <= 6) GoSignal();
			switch (levelnumber)
			{
				case 1: WaveArena(); break;
				case 2: BombArena(); break;
				case 3: HaySection(); Crates(); break;
				case 4: SurpriseArena(); EnemyBoxes(); break;
				case 5: Portals(); break;
				case 6: Conveyor(); Partner(); break;
				case 7: RunnerSection(); break;
			}
		}

		/// <summary>"GoSignal", the shout and then the arrow an arena shows when it clears. It moves itself to local x 26.53
		/// (right arrow) or 25.80 (left arrow) of its holder, which puts those at the screen's right and left (0.87, 0.13).</summary>
		static void GoSignal()
		{
			var holder = new GameObject("GoSignalHolder");
			holder.transform.position = new Vector3(-25.665f, 0.8147f, -6.41f);
			GUITexture t = Gui("GoSignal", 0.5f, 0.5f, 0f, 0f, 3.5f, holder);
			t.texture = null;
			t.gameObject.AddComponent<AudioSource>();
			var s = t.gameObject.AddComponent<GoSignal>();
			s.isImgSquare = true;
			s.sizePercentX = s.sizePercentY = 10f;
		}

		static GameObject[] Markers(GameObject parent, (GameObject prefab, Vector3 at)[] spawns) =>
			System.Array.ConvertAll(spawns, s => Marker("marca", s.at, parent));

		/// <summary>GroupSurprise on the arena: rounds[k] of the prefabs come out at their markers (the arena's children),
		/// each round once the arena holds only the markers.</summary>
		static void Waves(InvisibleAreaBehaviour area, int[] rounds, params (GameObject prefab, Vector3 at)[] spawns)
		{
			var g = area.gameObject.AddComponent<GroupSurprise>();
			g.rounds = rounds;
			g.instanceEnemy = System.Array.ConvertAll(spawns, s => s.prefab);
			g.positionToInstantiate = Markers(area.gameObject, spawns);
		}

		/// <summary>EnemySurprise on an enemy: when it dies the prefabs come out at their markers (children of parent),
		/// for the player, or for the partner when the enemy had its own objective.</summary>
		static void Surprise(GameObject host, GameObject parent, GameObject partner, params (GameObject prefab, Vector3 at)[] spawns)
		{
			var s = host.AddComponent<EnemySurprise>();
			s.instanceEnemy = System.Array.ConvertAll(spawns, p => p.prefab);
			s.positionToInstantiate = Markers(parent, spawns);
			s.alternativePlayer = partner;
		}

		/// <summary>Level 1.2: an arena of waves (group "Oleadas"): a chicken, then a chicken at each of two markers in turn,
		/// then a barrel that rolls in from behind the player (left).</summary>
		static void WaveArena()
		{
			float x = Room(24f);
			var area = Arena("Oleadas", x + 2f, (Prefabs.Chicken(), new Vector3(x + 8f, 0.5f, 0f)));
			Waves(area, new[] { 1, 1, 1 }, (Prefabs.Chicken(), new Vector3(x + 7f, 0.5f, 0f)), (Prefabs.Chicken(), new Vector3(x + 9f, 0.5f, 0f)),
				(Prefabs.BarrelChicken(left: true), new Vector3(x - 2f, 0.5f, 0f)));
		}

		/// <summary>Level 1.3: an arena with no enemies of its own: a bomb falls into it as the player walks in (the first
		/// wave), and a chicken comes when it has landed.</summary>
		static void BombArena()
		{
			float x = Room(24f);
			var area = Arena(null, x + 2f);
			Waves(area, new[] { 1, 1 }, (Prefabs.Globe(), new Vector3(x + 7f, 8f, 0f)), (Prefabs.Chicken(), new Vector3(x + 9f, 0.5f, 0f)));
		}

		/// <summary>Level 2.1: the hay section, an arena with no enemies (isHeno): it holds the player while the camera turns
		/// ("RotCam" on the camera) and a first bale falls ahead of him, then bales fall (FallObj, from the section's
		/// height) for 15 s.</summary>
		static void HaySection()
		{
			float x = Room(24f);
			var hay = Arena(null, x + 2f);
			hay.isHeno = true;
			hay.transform.position = new Vector3(x + 6f, 7f, 0f);
			hay.wallTrigger.transform.position = new Vector3(x + 2f, 1f, 0f);
			hay.gameObject.AddComponent<AudioSource>();
			var fall = Marker("FallObj", hay.transform.position, hay.gameObject).AddComponent<FallObj>();
			fall.numObj = 2;
			fall.objeto = Prefabs.Hay();
			fall.enabled = false;
			cameraParts += cam => cam.AddComponent<Animation>().AddClip(new AnimationClip { name = "RotCam", length = 1f }, "RotCam");
		}

		/// <summary>A box counter (BoxCount, its HUD hidden: icon, "x", number) and, at x, the ActiveBoxCount that shows it
		/// and switches its lines on.</summary>
		static BoxCount Counter(string name, float x)
		{
			var count = new GameObject(name).AddComponent<BoxCount>();
			count.img = Gui(name + "Img", 0.84f, 0.68f, 48f, 48f);
			count.x = Label(name + "X", 0.87f, "x");
			count.num = Label(name + "Num", 0.9f, "");
			count.GUIEnable(false);
			var on = Thing("ActiveBox", new Vector3(x, 1f, 0f), new Vector3(1f, 4f, 8f), true).AddComponent<ActiveBoxCount>();
			on.isOn = true;
			on.manager = count.gameObject;
			return count;
		}

		static GUIText Label(string name, float x, string text)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, 0.68f, 2f);
			g.transform.localScale = Vector3.zero;
			var t = g.AddComponent<GUIText>();
			t.text = text;
			return t;
		}

		/// <summary>Level 2.1: boxes to break ("Cajas", a BoxCount counting its children), the middle one holding a machete;
		/// when none is left the wall "CrateWall" goes.</summary>
		static void Crates()
		{
			float x = Room(20f);
			BoxCount count = Counter("Cajas", x + 1f);
			count.is21 = true;
			for (int i = 0; i < 3; i++) Enemy(Prefabs.Crate(i == 1), new Vector3(x + 5f + 3f * i, 0.5f, 0f), count.gameObject);
			count.boxWall = Thing("CrateWall", new Vector3(x + 15f, 2f, 0f), new Vector3(1f, 4f, 8f));
		}

		/// <summary>Level 2.2: an arena (group "Sorpresa") whose chicken, when it dies, lets two chickens out (EnemySurprise).</summary>
		static void SurpriseArena()
		{
			float x = Room(24f);
			var area = Arena("Sorpresa", x + 2f, (Prefabs.Chicken(), new Vector3(x + 8f, 0.5f, 0f)));
			Surprise(area.GetComponentInChildren<ChickenBehaviour>().gameObject, area.gameObject, null,
				(Prefabs.Chicken(), new Vector3(x + 6f, 0.5f, 0f)), (Prefabs.Chicken(), new Vector3(x + 9f, 0.5f, 1f)));
		}

		/// <summary>Level 2.2: an enemy box that counts down from when the player walks into its area and bursts into
		/// chickens; a box a chicken guards (group "Guardia"), which bursts when its guard is gone; a periodic spawner
		/// "antiplayer" that drops a shot every 2 s.</summary>
		static void EnemyBoxes()
		{
			float x = Room(30f);
			var timer = Enemy(Prefabs.EnemyBox(), new Vector3(x + 6f, 0.5f, 0f)).GetComponent<EnemyBomb>();
			timer.isTimerBomb = true;
			timer.timer = 3f;
			GameObject guards = Group("Guardia", (Prefabs.Chicken(), new Vector3(x + 16f, 0.5f, 0f)));
			var held = Enemy(Prefabs.EnemyBox(), new Vector3(x + 19f, 0.5f, 0f)).GetComponent<EnemyBomb>();
			held.isEnemyBomb = true;
			held.enemys = new[] { guards.transform.GetChild(0).gameObject };
			var spawner = Marker("antiplayer", new Vector3(x + 25f, 6f, 0f)).AddComponent<antiplayer>();
			spawner.objeto = Prefabs.Shot();
		}

		/// <summary>Level 2.3: two teleporters under "Portales" (an arena of the level switches them off while it fights):
		/// walking up into one (the back lane) fades the screen out (CameraFade on the camera), puts the player in front
		/// of the other and fades in. Then a door (Teletransport) moves whoever walks in to its receiver, every second time.</summary>
		static void Portals()
		{
			float x = Room(36f);
			var portals = new GameObject("Portales");
			var a = Thing("PortalA", new Vector3(x + 4f, 1f, 3f), new Vector3(1f, 4f, 2f), true, portals);
			var b = Thing("PortalB", new Vector3(x + 18f, 1f, 3f), new Vector3(1f, 4f, 2f), true, portals);
			a.AddComponent<Teleporter>().objDestination = b;
			b.AddComponent<Teleporter>().objDestination = a;
			cameraParts += cam => cam.AddComponent<CameraFade>();
			var door = Thing("Puerta", new Vector3(x + 24f, 1f, 0f), new Vector3(1f, 4f, 4f), true).AddComponent<Teletransport>();
			door.receiver = Marker("receptor", new Vector3(x + 32f, 1f, 0f));
		}

		/// <summary>Level 2.4: a conveyor line "Linea1" (TransporLine) in the back lane, railed off so that the player, whom the
		/// belt would carry and hold like what it carries, reaches it only with his blows: once the
		/// player walks in (ActiveBoxCount) it makes a crate, then a jail "JaulaDestruible", in turn. The player steps up
		/// to break the jails (their prisoners run off); a jail reaching the line's end costs him 2. "BoxManager" counts
		/// the jails (BoxCount stages): at two its wall goes and the line stops; past it the counter and line switch off.</summary>
		static void Conveyor()
		{
			float x = Room(30f);
			BoxCount count = Counter("BoxManager", x + 1f);
			count.stages = new[] { 2 };
			var belt = Thing("Linea1", new Vector3(x + 12f, 0.5f, 1.5f), new Vector3(10f, 1f, 0.6f), true);
			var line = belt.AddComponent<TransporLine>();
			line.setObj = Marker("set", new Vector3(x + 7.5f, 1.2f, 1.5f), belt);
			line.getObj = Marker("get", new Vector3(x + 16.5f, 2.5f, 1.5f), belt);
			line.speed = 0.03f; line.delayProduce = 2f; line.isSecuence = true; line.secuence = 1; line.distanceActive = 10f;
			line.objects = new[] { Prefabs.ConveyorCrate() };
			line.target = new[] { Prefabs.Jail() };
			line.sprites = Enemy(Prefabs.Belt(), belt.transform.position, belt);
			Thing("Baranda", new Vector3(x + 12f, 3f, 1.1f), new Vector3(16f, 6f, 0.2f));
			foreach (float end in new[] { x + 4f, x + 20f }) Thing("Baranda", new Vector3(end, 3f, 2.6f), new Vector3(0.2f, 6f, 3f));
			count.productionLines = new[] { belt };
			count.boxWalls = new[] { Thing("BoxWall", new Vector3(x + 20f, 2f, 0f), new Vector3(1f, 4f, 8f)) };
			Thing("ActiveBoxOff", new Vector3(x + 24f, 1f, 0f), new Vector3(1f, 4f, 8f), true).AddComponent<ActiveBoxCount>().manager = count.gameObject;
			// The mother line: the rabbit's talk before it, once over, switches the lines and the counter on through it.
			var mom = Marker("LineaMadre", belt.transform.position).AddComponent<TransporLine>();
			mom.isMom = true;
			mom.lines = new[] { belt };
			mom.boxManager = count.gameObject;
			var rabbit = Object.FindObjectOfType<PrivateRabbit>();
			if (rabbit) { rabbit.activeLines = true; rabbit.momLine = mom.gameObject; }
		}

		/// <summary>Level 2.4: the partner "Partner" in the back lane (PartnerLife: enemy blows and shots cost him life, he
		/// bursts at 0), guarded by a chicken (group "Guardian") that goes for the player; when it dies two chickens
		/// come out for the partner (EnemySurprise).</summary>
		static void Partner()
		{
			float x = Room(20f);
			var partner = Thing("Partner", new Vector3(x + 14f, 1f, 2f), new Vector3(1f, 2f, 1f));
			var body = partner.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			var life = partner.AddComponent<PartnerLife>();
			life.haveLife = true; life.life = 6; life.text = EnemyKit.Text(); life.exp = EnemyKit.Explosion();
			GameObject guard = Group("Guardian", (Prefabs.Chicken(), new Vector3(x + 8f, 0.5f, 0f)));
			GameObject chicken = guard.transform.GetChild(0).gameObject;
			chicken.GetComponent<EnemyBehaviour>().startObjAttack = true;
			Surprise(chicken, guard, partner, (Prefabs.Chicken(), new Vector3(x + 17f, 0.5f, 2f)), (Prefabs.Chicken(), new Vector3(x + 18f, 0.5f, 2f)));
		}

		/// <summary>A runner section's platform (PlataformRun: its walls "Wall(Clone)" and "Wall(Clone)2" come up at the
		/// screen's edges) and the start trigger "RunnerStart" (Runner) at startX that sets it moving with the player on it.</summary>
		static Runner RunnerPlatform(string name, Vector3 at, float width, float startX, GameObject parent = null)
		{
			var plat = Thing(name, at, new Vector3(width, 1f, 4f), false, parent);
			plat.AddComponent<PlataformRun>().wall = Engine.Prefab("Wall", w => w.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 8f));
			var r = Thing("RunnerStart", new Vector3(startX, 2f, 0f), new Vector3(1f, 6f, 8f), true).AddComponent<Runner>();
			r.runnerPlayerAndCameraMoves = true;
			r.plataform = plat;
			return r;
		}

		/// <summary>Level 3.1: a runner section. Walking onto the platform "Plataform 2" past "RunnerStart" (Runner) makes it
		/// carry the player and the camera (walls "Wall(Clone)"/"Wall(Clone)2" at the screen's edges) until "RunnerStop".
		/// The section's root is the strip "Tira" (TirillasT; an ERSpawner group, which hands its rooster the player): the
		/// player passing its "activaTira" (TirillasRunner) brings the next strip "TiraLoop" ahead, with the lanes
		/// "ZWall"/"ZWall2" and the background "FondoRojo"; the water "agua" (WaterRunner) rides behind him; the first mine
		/// "MinaRunner" he touches is the checkpoint: the water goes back and the strips "TiraMitad", "TiraLoop2" follow.
		/// The mine rooster rides the platform between the lanes; a jail holds a prisoner; the drone "dron" follows the
		/// player.</summary>
		static void RunnerSection()
		{
			float x = Room(76f);
			GameObject strip = Group("Tira");
			strip.transform.position = new Vector3(x + 26f, -0.5f, 0f);
			strip.transform.localScale = new Vector3(40f, 1f, 1f);
			var area = strip.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(1f, 8f, 8f);
			strip.AddComponent<MeshRenderer>();
			strip.AddComponent<TirillasT>();

			GameObject plat = RunnerPlatform("Plataform 2", new Vector3(x + 4f, -0.5f, 0f), 6f, x + 3f, strip).plataform;
			var stop = Thing("RunnerStop", new Vector3(x + 70f, 2f, 0f), new Vector3(1f, 6f, 8f), true).AddComponent<Runner>();
			stop.runnerPlayerAndCameraMoves = true;
			stop.plataformToDestroy = plat;

			var tira = Thing("activaTira", new Vector3(x + 9f, 1f, 0f), new Vector3(1f, 8f, 8f), true, strip).AddComponent<TirillasRunner>();
			tira.come = true;
			tira.tirillaloop = Strip("TiraLoop", x + 26f, 20f);
			tira.tiraMitad = Strip("TiraMitad", x + 26f, 10f);
			tira.tirillaloop2 = Strip("TiraLoop2", x + 26f, 20f);
			Thing("ZWall", new Vector3(x + 26f, 1f, 2f), new Vector3(40f, 4f, 1f));
			Thing("ZWall2", new Vector3(x + 26f, 1f, -4f), new Vector3(40f, 4f, 1f));
			Thing("FondoRojo", new Vector3(x + 26f, 3f, 6f));
			Marker("BOOM", new Vector3(x, 0f, 0f)).AddComponent<AudioSource>().clip = new AudioClip { name = "explosion mina", length = 1f };

			var water = Thing("agua", new Vector3(x + 0.5f, 1f, 0f), new Vector3(1f, 3f, 4f), true, strip);
			water.tag = "EnemyHurt";
			water.GetComponent<BoxCollider>().enabled = false;
			water.AddComponent<EnemyBehaviour>().damagePower = 1;
			tira.water = water;
			water.AddComponent<WaterRunner>().plataform = plat;

			Enemy(Prefabs.RunnerMine(), new Vector3(x + 20f, 0.5f, 0f), strip);
			Enemy(Prefabs.RunnerMine(), new Vector3(x + 40f, 0.5f, -2f), strip);
			Enemy(Prefabs.MineRooster(), new Vector3(x + 32f, 0.5f, 0f), strip);
			Enemy(Prefabs.Jail(), new Vector3(x + 44f, 0.5f, -1.3f), strip).rigidbody.isKinematic = true;
			Thing("dron", new Vector3(x, 2f, 0f)).AddComponent<dron>();

			// A strip as long as its x scale, out of sight until TirillasRunner puts it ahead.
			GameObject Strip(string name, float at, float length)
			{
				GameObject s = Thing(name, new Vector3(at, -20f, 0f));
				s.transform.localScale = new Vector3(length, 1f, 1f);
				return s;
			}
		}
	}
}
