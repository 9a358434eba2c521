using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;
using P = Example.Prefabs;

namespace Game.Tests
{
	/// <summary>J37-J40: the bosses, each placed in "Level 1.1" (without its chickens) with the scene objects it looks up
	/// by name, fought with the player's own controls.</summary>
	public class BossTests
	{
		readonly ITestOutputHelper o;
		public BossTests(ITestOutputHelper o) { this.o = o; }

		static GameObject player;
		static PlayerPhysics Body => player.GetComponent<PlayerPhysics>();

		static void Level()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.1");
			GameObject.Find("JoyProtected").transform.position = new Vector3(0, 0, -8);
			Object.Destroy(GameObject.Find("Enemies1")); Object.Destroy(GameObject.Find("Enemies2"));
			Engine.RunFrames(30);
			player = GameObject.Find("Player (Clone)");
		}

		/// <summary>The boss as a level holds it: under an ERSpawner told the player's name.</summary>
		static GameObject Place(GameObject prefab, Vector3 at)
		{
			var group = new GameObject("Boss");
			group.AddComponent<ERSpawner>();
			var e = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
			e.name = prefab.name;
			e.transform.parent = group.transform;
			group.SendMessage("SetSpawnObjective", player);
			return e;
		}

		static GUITexture BossBar()
		{
			var g = new GameObject("enemyLife");
			var t = g.AddComponent<GUITexture>();
			t.enabled = false;
			g.AddComponent<BarSpriteAnimator>().img = Enumerable.Range(0, 100).Select(i => new Texture2D { name = "enemyLife" + i }).ToArray();
			return t;
		}

		static StateID State(GameObject g) =>
			((FSMSystem)typeof(EnemyBehaviour).GetField("fsm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(g.GetComponent<EnemyBehaviour>()))?.CurrentStateID ?? StateID.NullStateID;

		static void Press(string button) { Input.SetButton(button, true); Engine.Step(); Input.SetButton(button, false); Engine.Step(); }

		/// <summary>Walks (x, z) toward a point; true when within reach in x and 0.2 in z.</summary>
		static bool Walk(Vector3 to, float reach, int face = 1)
		{
			Vector3 d = to - player.transform.position;
			bool there = Math.Abs(d.x) <= reach && Math.Abs(d.z) <= 0.2f, facing = player.GetComponent<PlayerInputs>().lookingDirection == (face > 0 ? "right" : "left");
			Input.SetAxis("Horizontal", Math.Abs(d.x) > reach ? Math.Sign(d.x) : there && !facing ? face : 0);
			Input.SetAxis("Vertical", Math.Abs(d.z) > 0.2f ? Math.Sign(d.z) : 0);
			return there && facing;
		}

		void Dump() { foreach (var e in Engine.Errors) o.WriteLine(e); }

		// ------------------------------------------------------------------ one test a job

		[Fact]
		public void J37_BarnBossBreaksOnItsPulleysThenTakesBlowsOnItsEyeAndShootsBack()
		{
			Level();
			var bar = BossBar();
			var boss = Place(P.BarnBoss(), new Vector3(5, 0.5f, 0));
			var barn = boss.GetComponent<BossBarnMachine>();
			var eye = barn.eye;
			bool exposed = false, shot = false;
			for (int i = 0; i < 4000 && boss; i++)
			{
				exposed |= State(boss) == StateID.Exposed;
				shot |= GameObject.Find("barnBullet(Clone)");
				if (i % 50 == 0) o.WriteLine(i + " s=" + State(boss) + " l=" + barn.enemyLife + " p=" + barn.lifePulley + "/" + barn.lifePulley2 + " eye=" + eye.transform.position + " pl=" + player.transform.position + " life=" + Body.actualPL + " c=" + barn.pulley1.GetComponent<BoxCollider>().enabled + " atk=" + player.GetComponent<PlayerInputs>().isAttack + " hurt=" + player.GetComponent<PlayerInputs>().isHurt + " look=" + player.GetComponent<PlayerInputs>().lookingDirection);
				if (State(boss) == StateID.Exposed || State(boss) == StateID.BeingHit)
				{
					if (Walk(eye.transform.position + new Vector3(-1f, 0, 0), 0.3f) && Body.grounded)
					{ Press("Jump"); Engine.RunFrames(6); Press("Fire1"); }
					else Engine.Step();
				}
				else if (Walk(barn.pulley1.transform.position + new Vector3(-1f, 0, 0.3f), 0.3f)) Press("Fire1");
				else Engine.Step();
			}
			Dump();
			Assert.True(exposed && shot);
			Assert.False(boss);
			Assert.False(bar.enabled);
			Assert.Empty(Engine.Errors);
		}
	}
}
