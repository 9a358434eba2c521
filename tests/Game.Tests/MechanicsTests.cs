using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class MechanicsTests
	{
		readonly ITestOutputHelper o;
		public MechanicsTests(ITestOutputHelper o) { this.o = o; }

		static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false, GameObject parent = null)
		{
			var g = new GameObject(name);
			if (parent) g.transform.parent = parent.transform;
			g.transform.position = at;
			g.AddComponent<MeshRenderer>();
			var c = g.AddComponent<BoxCollider>(); c.size = size; c.isTrigger = trigger;
			return g;
		}

		[Fact]
		public void Runner()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			Engine.RunFrames(3);
			var player = GameObject.FindWithTag("Player");
			var cam = Camera.main.GetComponent<GameCamera>();
			GameObject plat = null;
			Engine.Build(() =>
			{
				plat = Box("Plataform", new Vector3(5, -0.4f, 0), new Vector3(6, 1, 4));
				plat.AddComponent<PlataformRun>().wall = Engine.Prefab("Wall", w => w.AddComponent<BoxCollider>().size = new Vector3(1, 10, 8));
				var start = Box("RunnerStart", new Vector3(4, 1, 0), new Vector3(1, 4, 8), true);
				var r = start.AddComponent<Runner>(); r.runnerPlayerAndCameraMoves = true; r.plataform = plat; r.speedRunner = 2;
				var stop = Box("RunnerStop", new Vector3(25, 1, 0), new Vector3(1, 4, 8), true);
				var r2 = stop.AddComponent<Runner>(); r2.runnerPlayerAndCameraMoves = true; r2.plataformToDestroy = plat;
			});
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 200; i++) { Engine.Step(); if (i == 80) Input.SetKey(KeyCode.RightArrow, false); if (i % 5 == 0) o.WriteLine(i + " p=" + player.transform.position + " par=" + player.transform.parent?.name + " g=" + player.GetComponent<PlayerPhysics>().grounded + " run=" + player.GetComponent<PlayerInputs>().activateRunner + " cam=" + Camera.main.transform.position + " camRun=" + cam.runner + " vel=" + cam.vel + " plat=" + (plat ? plat.transform.position.ToString() : "gone") + " walls=" + GameObject.Find("Wall(Clone)")?.transform.position + GameObject.Find("Wall(Clone)2")?.transform.position); }
			foreach (var e in Engine.Errors) o.WriteLine("ERR " + e);
		}

		[Fact]
		public void Arena()
		{
			World.Fresh();
			foreach (var n in new[] { "goSignalR", "goSignalL", "grito" }) Engine.RegisterResource("GuiLevel/" + n, new Texture2D { name = n });
			Engine.LoadNow("Level 1.1");
			Engine.RunFrames(3);
			var player = GameObject.FindWithTag("Player");
			InvisibleAreaBehaviour area = null; GameObject go = null;
			Engine.Build(() =>
			{
				var a = new GameObject("Arena"); a.transform.position = new Vector3(6, 1, 0);
				area = a.AddComponent<InvisibleAreaBehaviour>();
				area.wallToInstate = Engine.Prefab("AreaWall", w => w.AddComponent<BoxCollider>().size = new Vector3(1, 10, 8));
				var t = Box("WallTrigger", new Vector3(2, 1, 0), new Vector3(1, 4, 8), true, a);
				t.AddComponent<TriggerWallBehaviour>();
				area.wallTrigger = t;
				Box("enemy", new Vector3(8, 1, 0), Vector3.one, false, a);
				go = new GameObject("GoSignal"); go.transform.position = new Vector3(0.5f, 0.5f, 5);
				go.AddComponent<GUITexture>(); go.AddComponent<AudioSource>(); var gs = go.AddComponent<GoSignal>(); gs.sizePercentX = 10; gs.sizePercentY = 10;
			});
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 60; i++) { Engine.Step(); if (i % 5 == 0) o.WriteLine(i + " p=" + player.transform.position + " trig=" + (area.wallTrigger != null) + " cam=" + Camera.main.transform.position + " camEn=" + Camera.main.GetComponent<GameCamera>().enabled + " walls=" + GameObject.Find("AreaWall(Clone)1")?.transform.position + GameObject.Find("AreaWall(Clone)2")?.transform.position + " cubes=" + GameObject.Find("Cube")?.transform.position); }
			Input.SetKey(KeyCode.RightArrow, false);
			foreach (Transform c in area.transform) Object.Destroy(c.gameObject);
			for (int i = 0; i < 150; i++) { Engine.Step(); if (i % 10 == 0) o.WriteLine(i + " p=" + player.transform.position + " en=" + area.enabled + " camEn=" + Camera.main.GetComponent<GameCamera>().enabled + " walls=" + GameObject.Find("AreaWall(Clone)1") + " tex=" + go.guiTexture.texture?.name + " a=" + go.guiTexture.color.a + " sc=" + go.transform.localScale); }
			foreach (var e in Engine.Errors) o.WriteLine("ERR " + e);
		}

		static GameObject Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			Engine.RunFrames(3);
			return GameObject.FindWithTag("Player");
		}

		static GameObject Text() => Engine.Prefab("text", t => { t.AddComponent<MeshRenderer>(); t.AddComponent<TextMesh>(); });
		static GameObject Fx(string name) => Engine.Prefab(name, t => t.AddComponent<MeshRenderer>());

		[Fact]
		public void Teleport()
		{
			var player = Level();
			var cam = Camera.main;
			var fade = cam.gameObject.AddComponent<CameraFade>();
			Engine.Build(() =>
			{
				var a = Box("PortalA", new Vector3(3, 1, 3), new Vector3(1, 4, 2), true);
				var b = Box("PortalB", new Vector3(20, 1, 3), new Vector3(1, 4, 2), true);
				a.AddComponent<Teleporter>().objDestination = b;
				b.AddComponent<Teleporter>().objDestination = a;
			});
			player.transform.position = new Vector3(3, 1, 2.5f);
			for (int i = 0; i < 130; i++) { Engine.Step(); if (i % 5 == 0) o.WriteLine(i + " p=" + player.transform.position + " in=" + player.GetComponent<PlayerInputs>().enabled + " act=" + ActivePortal.active + " a=" + fade.alpha + " cam=" + cam.transform.position + " gui=" + string.Join(",", GUI.Drawn.Where(d => d.StartsWith("texture")))); }
			foreach (var e in Engine.Errors) o.WriteLine("ERR " + e);
		}

		[Fact]
		public void Hazards()
		{
			var player = Level();
			GameObject globe = null;
			Engine.Build(() =>
			{
				globe = new GameObject("Globe"); globe.transform.position = new Vector3(6, 6, 0);
				globe.AddComponent<SphereCollider>(); globe.AddComponent<Rigidbody>();
				var g = globe.AddComponent<GlobeFall>(); g.gravity = 3; g.isEnemyTouchBomb = true;
				g.objBox = Engine.Prefab("EnemyBox", b =>
				{
					b.AddComponent<BoxCollider>().isTrigger = true;
					var eb = b.AddComponent<EnemyBomb>(); eb.EnemyChilds = new[] { Example.Prefabs.Chicken(), Example.Prefabs.Chicken() }; eb.exp = Fx("exp"); eb.text = Text();
					var t = new GameObject("area"); t.transform.parent = b.transform; t.AddComponent<BoxCollider>().isTrigger = true; t.AddComponent<TriggerWallBehaviour>();
				});
			});
			for (int i = 0; i < 140; i++) { Engine.Step(); if (i % 5 == 0) o.WriteLine(i + " g=" + (globe ? globe.transform.position.ToString() + globe.rigidbody.velocity : "gone") + " box=" + GameObject.Find("EnemyBox(Clone)") + " chickens=" + GameObject.FindObjectsOfType(typeof(ChickenBehaviour)).Length + " exp=" + GameObject.Find("exp(Clone)")); }
			foreach (var e in Engine.Errors.Take(5)) o.WriteLine("ERR " + e);
		}

		[Fact]
		public void Boxes()
		{
			var player = Level();
			DestructibleObj box = null, jail = null;
			Engine.Build(() =>
			{
				var b = Box("Caja", new Vector3(2, 0.5f, 0.9f), Vector3.one);
				b.AddComponent<AudioSource>(); b.AddComponent<SoundManager>().sonidos = new[] { new AudioClip { name = "wall_hit" } };
				box = b.AddComponent<DestructibleObj>(); box.life = 2; box.punchPrfab = Fx("punch"); box.exp = Fx("exp"); box.text = Text(); box.scorePoints = 50;
				box.isWeapon = true; box.weapon = Fx("Machete");
				var j = Box("Jaula", new Vector3(4, 0.5f, 0.9f), Vector3.one);
				j.AddComponent<AudioSource>(); j.AddComponent<SoundManager>();
				jail = j.AddComponent<DestructibleObj>(); jail.life = 1; jail.punchPrfab = Fx("punch"); jail.exp = Fx("exp"); jail.text = Text(); jail.isJail = true;
				jail.prisoner = new[] { Engine.Prefab("prisoner", q => { q.AddComponent<MeshRenderer>(); q.AddComponent<Prisoner>().runFactor = 0.1f; }) };
			});
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 200; i++) { Engine.Step(); if (i % 10 == 0) { Input.SetButton("Fire1", true); } if (i % 10 == 1) Input.SetButton("Fire1", false); if (i % 5 == 0) o.WriteLine(i + " p=" + player.transform.position + " box=" + (box ? box.life.ToString() : "gone") + " jail=" + (jail ? jail.life.ToString() : "gone") + " score=" + player.GetComponent<PlayerPhysics>().ammountOfScore + " mach=" + GameObject.Find("Machete")?.transform.position + " pris=" + GameObject.Find("prisoner(Clone)")?.transform.position); }
			foreach (var e in Engine.Errors.Take(5)) o.WriteLine("ERR " + e);
		}

		static GameObject Jail(string name) => Engine.Prefab(name, j =>
		{
			j.AddComponent<MeshRenderer>(); j.AddComponent<BoxCollider>(); j.AddComponent<Rigidbody>();
			j.AddComponent<AudioSource>(); j.AddComponent<SoundManager>();
			var d = j.AddComponent<DestructibleObj>(); d.life = 1; d.punchPrfab = Fx("punch"); d.exp = Fx("exp"); d.text = Text(); d.isJail = true;
			d.prisoner = new[] { Engine.Prefab("prisoner", q => { q.AddComponent<MeshRenderer>(); q.AddComponent<Prisoner>().runFactor = 0.1f; }) };
		});

		[Fact]
		public void Conveyor()
		{
			var player = Level();
			TransporLine line = null; BoxCount count = null; GameObject wall = null;
			Engine.Build(() =>
			{
				var bm = new GameObject("BoxManager");
				count = bm.AddComponent<BoxCount>();
				count.img = new GameObject("boxImg").AddComponent<GUITexture>(); count.x = new GameObject("boxX").AddComponent<GUIText>(); count.num = new GameObject("boxNum").AddComponent<GUIText>();
				count.GUIEnable(false);
				wall = Box("BoxWall", new Vector3(18, 2, 0), new Vector3(1, 4, 8));
				var belt = Box("Linea1", new Vector3(12, 0.5f, 0.9f), new Vector3(6, 1, 1), true);
				line = belt.AddComponent<TransporLine>();
				line.setObj = new GameObject("set"); line.setObj.transform.position = new Vector3(9.5f, 1.2f, 0.9f);
				line.getObj = new GameObject("get"); line.getObj.transform.position = new Vector3(14.5f, 2.5f, 0.9f);
				line.speed = 0.05f; line.delayProduce = 1f; line.isSecuence = true; line.secuence = 1; line.distanceActive = 20;
				line.objects = new[] { Engine.Prefab("Caja", c => { c.AddComponent<MeshRenderer>(); c.AddComponent<BoxCollider>(); c.AddComponent<Rigidbody>(); }) };
				line.target = new[] { Jail("JaulaDestruible") };
				line.sprites = new GameObject("bandas"); line.sprites.AddComponent<tk2dSpriteAnimator>();
				count.stages = new[] { 2 }; count.boxWalls = new[] { wall }; count.productionLines = new[] { belt };
				var act = Box("ActiveBox", new Vector3(3, 1, 0.9f), new Vector3(1, 4, 8), true);
				var a = act.AddComponent<ActiveBoxCount>(); a.isOn = true; a.manager = bm;
			});
			Input.SetKey(KeyCode.RightArrow, true);
			GameObject tracked = null;
			for (int i = 0; i < 400; i++) { Engine.Step(); var jj = GameObject.Find("JaulaDestruible(Clone)"); if (jj) tracked = jj; else if (!ReferenceEquals(tracked, null)) { o.WriteLine("  GONE " + ((object)tracked == null) + " " + tracked.transform.position + " log=" + string.Join("|", Engine.Log.Skip(Engine.Log.Count - 5))); tracked = null; } if (jj && jj.transform.position.x > 13.9f) { o.WriteLine("  jail " + jj.transform.position + " k=" + jj.rigidbody.isKinematic); foreach (float dz in new[] { 0f, 0.1f, -0.1f }) { RaycastHit h; Physics.Raycast(line.getObj.transform.position + new Vector3(0, 0, dz), Vector3.down, out h, 10); o.WriteLine("  ray " + h.collider?.name + " " + h.distance + " pl=" + player.GetComponent<PlayerPhysics>().actualPL); } } if (i == 30) Input.SetKey(KeyCode.RightArrow, false); if (i % 10 == 0) o.WriteLine(i + " p=" + player.transform.position + " on=" + line.on + " num=" + count.num.text + "/" + count.num.enabled + " idx=" + count.index + " wall=" + (wall != null) + " pl=" + player.GetComponent<PlayerPhysics>().actualPL + " items=" + string.Join(",", GameObject.FindGameObjectsWithTag("LineaProduccion").Select(g => g.name + g.transform.position))); }
			foreach (var e in Engine.Errors.Take(5)) o.WriteLine("ERR " + e);
		}

		[Fact]
		public void Partner()
		{
			var player = Level();
			PartnerLife ally = null;
			Engine.Build(() =>
			{
				var a = Box("Partner", new Vector3(-3, 0.5f, 0.9f), new Vector3(1, 2, 1));
				var rb = a.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.useGravity = false;
				ally = a.AddComponent<PartnerLife>(); ally.haveLife = true; ally.life = 3; ally.text = Text(); ally.exp = Fx("exp");
				var cp = Example.Prefabs.Chicken(); cp.GetComponent<ChickenBehaviour>().hit.name = "EnemyHit";
				var c = (GameObject)Object.Instantiate(cp, new Vector3(-6, 0.5f, 0.9f), Quaternion.identity);
				c.GetComponent<ChickenBehaviour>().startObjAttack = true;
				c.GetComponent<ChickenBehaviour>().objective = a;
			});
			for (int i = 0; i < 600; i++) { Engine.Step(); if (i % 20 == 0) o.WriteLine(i + " life=" + (ally ? ally.life.ToString() : "dead") + " texts=" + GameObject.FindObjectsOfType(typeof(TextMesh)).Length + " exp=" + GameObject.Find("exp(Clone)")); }
			foreach (var e in Engine.Errors.Take(5)) o.WriteLine("ERR " + e);
		}
	}
}
