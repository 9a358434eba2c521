using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	/// <summary>The rooster family, the scarecrows, the salamander and the saw, built as a level holds them: only
	/// the components, fields, clips and sounds their scripts read. Like the other enemies they have no target of their
	/// own: a level puts them under an ERSpawner or sets startObjAttack.</summary>
	public static partial class Prefabs
	{
		/// <summary>The rooster: pecks (idAttack 1) a player within distanceToAttack, dashes (idAttack 2, with its
		/// HitForce box) at one farther than distanceLimitAttack once it has thought for tThink.</summary>
		public static GameObject Rooster()
		{
			return Engine.Prefab("rooster", c =>
			{
				EnemyKit.Body(c, false, "HitPunch", "HitSword", "Sonido Gallo golpe", "Sonido efecto Gallo respiración");
				Tall(c);
				c.GetComponent<NavMeshAgent>().speed = 2f;
				var b = c.AddComponent<RoosterBehaviour>();
				EnemyKit.Common(b, 5, 150);
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				// The peck reaches the player it stopped distanceToAttack from.
				b.hit = EnemyKit.HitBox("EnemyHit", 0.3f);
				b.hit.transform.localScale = new Vector3(2f * b.distanceToAttack + 0.5f, 1f, 1f);
				b.RangeHit = Engine.Prefab("EnemyHitRange", h =>
				{
					h.tag = "EnemyHurt";
					h.AddComponent<BoxCollider>().isTrigger = true;
					h.AddComponent<HitForceBehaviour>().lifeTime = 3f;
					h.transform.localScale = new Vector3(2.5f, 1f, 1f);
				});
				// Its wind-up (1.5 s) outlasts tPreAnticip (1 s): it turns yellow and unbreakable late in it, then strikes.
				EnemyKit.Sprite(c, EnemyKit.Clip("rooster_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("rooster_basic_walk", 8, 12, Loop.Loop),
					EnemyKit.Clip("rooster_basic_anti", 18, 12, Loop.Once), EnemyKit.Clip("rooster_basic_attackNear", 12, 15, Loop.Once),
					EnemyKit.Clip("rooster_basic_attackFar", 6, 12, Loop.Loop), EnemyKit.Clip("rooster_basic_rest", 8, 10, Loop.Loop),
					EnemyKit.Clip("rooster_basic_hurt", 4, 10, Loop.Once));
			});
		}

		/// <summary>The mine rooster of a runner section: it rides "Plataform 2" between the lanes of "ZWall" and "ZWall2"
		/// until it reaches "Wall(Clone)"; its helmet ("casco") and mine ("mina") show while it is hurt, and it leaves its
		/// mine, a runner mine "MinaRunner", flying under its root (the strip with TirillasT) when it dies.</summary>
		public static GameObject MineRooster()
		{
			return Engine.Prefab("roosterMine", c =>
			{
				EnemyKit.Body(c, false);
				Tall(c);
				var b = c.AddComponent<RoosterMineBehaviour>();
				EnemyKit.Common(b, 3, 150);
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				EnemyKit.Sprite(c, EnemyKit.Clip("rooster_mina_idle", 6, 10, Loop.Loop), EnemyKit.Clip("rooster_mina_hurt", 4, 10, Loop.Once));
				b.casco = Overlay(c, "casco");
				b.mina = Overlay(c, "mina");
				b.mine = RunnerMine();
			});
		}

		/// <summary>A body as tall as the sprite: 2 high from half a unit under the feet, so a blow from a jump reaches it.</summary>
		static void Tall(GameObject c)
		{
			var box = c.GetComponent<BoxCollider>();
			box.size = new Vector3(1f, 2f, 1f);
			box.center = new Vector3(0f, 0.5f, 0f);
		}

		static GameObject Overlay(GameObject c, string name)
		{
			var o = EnemyKit.Child(c, name, Vector3.zero);
			o.AddComponent<tk2dSprite>();
			o.AddComponent<MeshRenderer>().enabled = false;
			return o;
		}

		/// <summary>The ninja rooster: a player to its left within reach makes it dash 8 past him and strike (hit box on
		/// frame 8), rest six rest clips, run on to its mark and snap back to where it started.</summary>
		public static GameObject NinjaRooster()
		{
			return Engine.Prefab("roosterNinja", c =>
			{
				EnemyKit.Body(c, false);
				Tall(c);
				var b = c.AddComponent<RoosterNinjaBehaviour>();
				EnemyKit.Common(b, 4, 200);
				b.distanceToReact = 10f;
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				b.hit = EnemyKit.HitBox("EnemyHit", 0.5f);
				EnemyKit.Sprite(c, EnemyKit.Clip("rooster_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("rooster_basic_rest", 4, 10, Loop.Once),
					EnemyKit.Clip("rooster_basic_attackNear", 12, 15, Loop.Once), EnemyKit.Clip("rooster_basic_hurt", 4, 10, Loop.Once));
			});
		}

		/// <summary>The shooting scarecrow: shoots an "EnemyBullet" (frame 9 of its attack) every shootingDelay at a
		/// player within reach, steps into his lane, and relocates 9 along x (short of the arena walls) when he is close.</summary>
		public static GameObject ScareCrow()
		{
			return Engine.Prefab("scarecrow", c =>
			{
				EnemyKit.Body(c, false, "scarecrow andando", "scare_robot", "Sonido Scarecrow disparo", "scare_attack", "scarecrow atras",
					"Sonido Scarecrow dañado");
				Tall(c);
				var b = c.AddComponent<ScareCrowBehaviour>();
				EnemyKit.Common(b, 4, 150);
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				b.enemyBullet = Engine.Prefab("EnemyBullet", t =>
				{
					t.tag = "EnemyHurt";
					var ball = t.AddComponent<SphereCollider>();
					ball.radius = 0.2f; ball.isTrigger = true;
					var bb = t.AddComponent<BulletBehaviour>();
					bb.bulletSpeed = 6f; bb.distanceBullet = 10;
					EnemyKit.Child(t, "bala", Vector3.zero).AddComponent<MeshRenderer>();
				});
				EnemyKit.Sprite(c, EnemyKit.Clip("scare_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("scare_basic_attack", 12, 15, Loop.Once),
					EnemyKit.Clip("scare_basic_chase", 8, 12, Loop.Loop), EnemyKit.Clip("scare_basic_scape", 8, 12, Loop.Loop),
					EnemyKit.Clip("scare_basic_hurt", 3, 15, Loop.Once));
			});
		}

		/// <summary>The whip scarecrow as its spawner makes it: its scripts, agent, audio, sprite and shadow are off until
		/// ScareAnim switches them on.</summary>
		public static GameObject WhipScareCrow()
		{
			return Engine.Prefab("scarecrowL", c =>
			{
				EnemyKit.Body(c, false, "scarecrow latigo", "Sonido Scarecrow dañado");
				Tall(c);
				var b = c.AddComponent<ScareCrow2Behaviour>();
				EnemyKit.Common(b, 4, 150);
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				// The whip, made 2.5 before the scarecrow, reaches the player it stands 5.5 from.
				b.enemyBullet = EnemyKit.HitBox("EnemyHit", 0.3f);
				b.enemyBullet.transform.localScale = new Vector3(6f, 1f, 1f);
				EnemyKit.Sprite(c, EnemyKit.Clip("scareL_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("scareL_basic_forward", 8, 12, Loop.Loop),
					EnemyKit.Clip("scareL_basic_back", 8, 12, Loop.Loop), EnemyKit.Clip("scareL_basic_attack", 16, 15, Loop.Once),
					EnemyKit.Clip("scareL_basic_hurt", 3, 15, Loop.Once));
				foreach (MonoBehaviour m in c.GetComponents<MonoBehaviour>()) m.enabled = false;
				c.GetComponent<NavMeshAgent>().enabled = false;
				c.audio.enabled = false;
				c.GetComponentInChildren<Renderer>().enabled = false;
				c.GetComponentInChildren<Projector>().enabled = false;
			});
		}

		/// <summary>The pop-up of the whip scarecrow: "scareSpawn" (a ScareAnim without animation, to receive "destroy")
		/// holding "scareAnim", whose Animation plays for popTime before ScareAnim makes the scarecrow at the parent.</summary>
		public static GameObject WhipScareCrowSpawner(float popTime = 1f)
		{
			return Engine.Prefab("scareSpawn", p =>
			{
				p.AddComponent<ScareAnim>();
				var s = EnemyKit.Child(p, "scareAnim", Vector3.zero);
				var anim = s.AddComponent<Animation>();
				anim.clip = new AnimationClip { name = "scare_sale", length = popTime };
				anim.AddClip(anim.clip, "scare_sale");
				s.AddComponent<ScareAnim>().enemy = WhipScareCrow();
			});
		}

		/// <summary>The salamander of the dark arena: it fades out, patrols one of its lights (set by the level) and
		/// ambushes a player standing in it, or reappears in the dark and bites.</summary>
		public static GameObject Salamander()
		{
			return Engine.Prefab("salamander", c =>
			{
				EnemyKit.Body(c, true, "salamandra atacada", "salamandra quieta 2", "salamandra ataca");
				var b = c.AddComponent<SalamanderBehaviour>();
				EnemyKit.Common(b, 3, 250);
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				b.enemyHit = EnemyKit.HitBox("EnemyHit", 0.3f);
				EnemyKit.Sprite(c, EnemyKit.Clip("salamander_basic_idle0", 6, 10, Loop.Once), EnemyKit.Clip("salamander_basic_see", 6, 10, Loop.Once),
					EnemyKit.Clip("salamander_basic_walk", 8, 12, Loop.Loop), EnemyKit.Clip("salamander_basic_attack", 8, 12, Loop.Once),
					EnemyKit.Clip("salamander_basic_run", 8, 12, Loop.Loop), EnemyKit.Clip("salamander_basic_hurt", 3, 15, Loop.Once));
			});
		}

		/// <summary>A light spot of the dark arena (its x/z scale is the lit area): the player shows white in it.</summary>
		public static GameObject LightSpot()
		{
			return Engine.Prefab("light", l =>
			{
				l.AddComponent<BoxCollider>().isTrigger = true;
				l.AddComponent<MeshRenderer>();
				l.AddComponent<SalamanderSpots>();
			});
		}

		/// <summary>The saw: it settles to the height of posInicial, then runs to posFinal and back on its agent (each run
		/// lasts at least timeToWait), its blade spinning; it hurts the player it touches (tag EnemyHurt).</summary>
		public static GameObject Saw()
		{
			return Engine.Prefab("Saw", s =>
			{
				s.tag = "EnemyHurt";
				s.AddComponent<BoxCollider>().isTrigger = true;
				s.AddComponent<NavMeshAgent>().speed = 4f;
				var b = s.AddComponent<SawBehaviour>();
				b.damagePower = 1; b.speed = 5f; b.timeToWait = 1f;
				EnemyKit.Child(s, "blade", Vector3.zero).AddComponent<MeshRenderer>();
			});
		}
	}
}
