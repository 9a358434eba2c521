using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class EnemyTests
	{
		readonly ITestOutputHelper o;
		public EnemyTests(ITestOutputHelper o) { this.o = o; }

		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();

		static void Arena(bool keepChickens = false)
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			GameObject.Find("JoyProtected").transform.position = new Vector3(0, 0, -8);
			if (!keepChickens) { Object.Destroy(GameObject.Find("Enemies1")); Object.Destroy(GameObject.Find("Enemies2")); }
			Engine.RunFrames(2);
			player = GameObject.Find("Player (Clone)");
		}

		static GameObject Place(GameObject prefab, float x, float z = 0f)
		{
			var group = new GameObject("Enemies");
			group.AddComponent<ERSpawner>();
			var e = (GameObject)Object.Instantiate(prefab, new Vector3(x, 0.5f, z), Quaternion.identity);
			e.name = prefab.name;
			e.transform.parent = group.transform;
			group.SendMessage("SetSpawnObjective", player);
			return e;
		}

		void Watch(GameObject e, int frames, System.Func<int, bool> fire = null)
		{
			var anim = e.GetComponentInChildren<tk2dSpriteAnimator>();
			var eb = e.GetComponent<EnemyBehaviour>();
			for (int i = 0; i < frames; i++)
			{
				if (fire != null) Input.SetButton("Fire1", fire(i));
				Engine.Step();
				if (i % 10 == 0) o.WriteLine(i + " " + (e ? e.transform.position + " " + anim.CurrentClip.name + ":" + anim.CurrentFrame + " life " + eb.enemyLife + " tag " + e.tag + " ch " + e.transform.childCount + " rot " + e.transform.rotation.eulerAngles : "gone") + " | p " + player.transform.position + " life " + Body.actualPL + " score " + Body.ammountOfScore + " kin " + player.rigidbody.isKinematic);
			}
			o.WriteLine("coins " + Object.FindObjectsOfType(typeof(CoinBehaviour)).Length + " bar " + GameObject.Find("carriotBar").GetComponent<BarSpriteAnimator>().index);
			foreach (var er in Engine.Errors.Take(6)) o.WriteLine(er);
			foreach (var l in Engine.Log.Where(l => l.Contains("receiver") || l.Contains("FSM")).Distinct().Take(6)) o.WriteLine("LOG " + l);
		}

		[Fact] public void ScratchArmadillo() { Arena(); var k = Place(Example.Prefabs.Armadillo(), 5); Watch(k, 700, i => i > 200 && i % 12 == 0); }
		[Fact] public void ScratchWorm() { Arena(); var k = Place(Example.Prefabs.Worm(), 5); Watch(k, 500, i => i > 200 && i % 12 == 0); }
		[Fact] public void ScratchMole() { Arena(); Wall("AreaWall(Clone)1", -8); Wall("AreaWall(Clone)2", 14); var k = Place(Example.Prefabs.Mole(), 6); Watch(k, 500, i => i > 300 && i % 12 == 0); }
		static void Wall(string n, float x) { var w = new GameObject(n); w.transform.position = new Vector3(x, 1, 0); }
		[Fact] public void ScratchEgg() { Arena(); var k = Place(Example.Prefabs.EggMachine(), 6); Watch(k, 900, i => i > 700 && i % 12 == 0); }
		[Fact] public void ScratchEye() { Arena(); var bar = new GameObject("enemyLife"); bar.AddComponent<GUITexture>().enabled = false; var b = bar.AddComponent<BarSpriteAnimator>(); b.img = new Texture2D[100]; var k = Place(Example.Prefabs.Eye(), 5); Watch(k, 600, i => i > 400 && i % 12 == 0); }
		[Fact] public void ScratchLog() { Arena(); var k = Place(Example.Prefabs.LogDoor(), 6); k.transform.rotation = Quaternion.Euler(0, 180, 0); Watch(k, 400); }
		[Fact] public void ScratchMini() { Arena(); var k = Place(Example.Prefabs.MiniBarn(), 6); k.name = "MiniMachine"; Watch(k, 400); }
		[Fact] public void ScratchFly() { Arena(); var k = Place(Example.Prefabs.FlyRooster(), 6); for (int i = 0; i < 300; i++) { Engine.Step(); if (i % 10 == 0) foreach (AirPlane a in Object.FindObjectsOfType(typeof(AirPlane))) o.WriteLine(i + " plane " + a.transform.position + " col " + a.collider.enabled + " life " + Body.actualPL); } Watch(k, 10); }
		[Fact] public void ScratchKamikaze() { Arena(); var k = Place(Example.Prefabs.KamikazeChicken(), -5); Watch(k, 350); }
		[Fact] public void ScratchBarrel() { Arena(); var k = Place(Example.Prefabs.BarrelChicken(), 6); Watch(k, 200); }
	}
}
