using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	/// <summary>The enemies' prefabs, built as a level holds them: only the components, fields, clips and
	/// sounds their scripts read. Enemies have no target of their own: a level puts them under an ERSpawner (or
	/// sets startObjAttack). Kamikaze, barrel and armadillo sounds play on the level's "sound"-tagged AudioSource.</summary>
	public static partial class Prefabs
	{
		/// <summary>A chicken enemy as a level holds it.</summary>
		public static GameObject Chicken()
		{
			return Engine.Prefab("chicken", c =>
			{
				EnemyKit.Body(c, true, "gallina atacada sp", "Sonido efecto gallina ataque");
				var b = c.AddComponent<ChickenBehaviour>();
				EnemyKit.Common(b, 5, 100);
				b.text = EnemyKit.Text(); b.hit = EnemyKit.HitBox("EnemyHit", 0.3f, 4.5f); b.hurtParticle = EnemyKit.Hurt();
				EnemyKit.Sprite(c, EnemyKit.Clip("chicken_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("chicken_basic_walk", 8, 12, Loop.Loop),
					EnemyKit.Clip("chicken_basic_attack", 16, 20, Loop.Once), EnemyKit.Clip("chicken_basic_idleAttack", 6, 10, Loop.Loop),
					EnemyKit.Clip("chicken_basic_hurt", 3, 15, Loop.Once), EnemyKit.Clip("chicken_basic_dead", 4, 15, Loop.Once));
			});
		}

		/// <summary>The kamikaze chicken: it explodes BOOM seconds after it first sees the player.</summary>
		public static GameObject KamikazeChicken()
		{
			return Engine.Prefab("kamikase", c =>
			{
				EnemyKit.Body(c, true, "gallina k explosion", "gallina atacada sp");
				var b = c.AddComponent<ChickenKamikaseBehaviour>();
				EnemyKit.Common(b, 3, 100);
				b.BOOM = 4; b.text = EnemyKit.Text(); b.hit = EnemyKit.HitBox("EnemyHit", 0.3f, 1.7f); b.hurtParticle = EnemyKit.Hurt();
				EnemyKit.Sprite(c, EnemyKit.Clip("kamikase_basic_lidle", 6, 10, Loop.Loop), EnemyKit.Clip("kamikase_basic_hidle", 6, 10, Loop.Loop),
					EnemyKit.Clip("kamikase_basic_lrun", 8, 12, Loop.Loop), EnemyKit.Clip("kamikase_basic_hrun", 8, 12, Loop.Loop),
					EnemyKit.Clip("kamikase_basic_explode", 8, 15, Loop.Once), EnemyKit.Clip("kamikase_basic_hurt", 3, 15, Loop.Once));
			});
		}

		/// <summary>The barrel chicken: it rolls distanceToDestroy along x (to -x, or +x when left: one that comes from the
		/// player's left) and explodes.</summary>
		public static GameObject BarrelChicken(bool left = false)
		{
			return Engine.Prefab("barril", c =>
			{
				EnemyKit.Body(c, true, "gallina barril explota");
				var b = c.AddComponent<chickenBarrel>();
				EnemyKit.Common(b, 3, 100);
				b.distanceToDestroy = 12f; b.left = left; b.text = EnemyKit.Text(); b.hit = EnemyKit.HitBox("EnemyHit", 0.3f); b.hurtParticle = EnemyKit.Hurt();
				EnemyKit.Sprite(c, EnemyKit.Clip("barril_basic_run", 8, 12, Loop.Loop), EnemyKit.Clip("barril_basic_explode", 8, 15, Loop.Once));
			});
		}

		/// <summary>The armadillo: immune (yellow) for immuneTime out of every normalTime + immuneTime once it saw the player.</summary>
		public static GameObject Armadillo()
		{
			return Engine.Prefab("armadillo", c =>
			{
				EnemyKit.Body(c, true, "motor", "armadillo andando", "armadillo golpe", "armadillo armadura atacado sin motor", "armadillo atacado");
				var b = c.AddComponent<AnimalShieldBehaviour>();
				EnemyKit.Common(b, 8, 200);
				b.text = EnemyKit.Text(); b.hit = EnemyKit.HitBox("EnemyHit", 0.3f);
				var clips = new System.Collections.Generic.List<tk2dSpriteAnimationClip>();
				foreach (string k in new[] { "1", "2", "3" })
					clips.AddRange(new[] { EnemyKit.Clip("armadillo_basic_idle" + k, 6, 10, Loop.Loop), EnemyKit.Clip("armadillo_basic_run" + k, 8, 12, Loop.Loop),
						EnemyKit.Clip("armadillo_basic_attack" + k, 8, 15, Loop.Once), EnemyKit.Clip("armadillo_basic_hurt" + k, 3, 15, Loop.Once) });
				clips.AddRange(new[] { EnemyKit.Clip("armadillo_basic_nIdle", 6, 10, Loop.Loop), EnemyKit.Clip("armadillo_basic_nRun", 8, 12, Loop.Loop),
					EnemyKit.Clip("armadillo_basic_nAttack", 10, 15, Loop.Once), EnemyKit.Clip("armadillo_basic_nHurt", 3, 15, Loop.Once) });
				EnemyKit.Sprite(c, clips.ToArray());
				b.shadow = c.GetComponentInChildren<Projector>().gameObject;
			});
		}

		/// <summary>The worm: digs toward the player, surfaces hurting (tag EnemyHurt) for timeOutOfEarth, digs again.</summary>
		public static GameObject Worm()
		{
			return Engine.Prefab("oruga", c =>
			{
				EnemyKit.Body(c, false, "mole atacado", "mole salta a la tierra", "mole sale tierra", "tierra mole", "worm_hurt");
				var b = c.AddComponent<WormBehaviour>();
				EnemyKit.Common(b, 3, 100);
				b.height2React = 3f; b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				EnemyKit.MoleClips(c);
			});
		}

		/// <summary>The mole: from middle range (between distanceToReact and distanceToAttack) it surfaces and throws a
		/// TopoBullet; closer, it digs to a spot beside one of the area walls "AreaWall(Clone)1"/"AreaWall(Clone)2".</summary>
		public static GameObject Mole()
		{
			return Engine.Prefab("topo", c =>
			{
				EnemyKit.Body(c, false, "mole atacado", "mole salta a la tierra", "mole sale tierra", "mole tierra", "worm_hurt", "Sonido Scarecrow disparo");
				var b = c.AddComponent<TopoRangeBehaviour>();
				EnemyKit.Common(b, 3, 100);
				b.distanceToReact = 4f; b.distanceToAttack = 12f; b.height2React = 3f;
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				var reference = new GameObject("reference");
				reference.transform.parent = c.transform;
				reference.transform.localPosition = new Vector3(0, 1.5f, 0);
				b.reference = reference.transform;
				b.topoBullet = Engine.Prefab("TopoBullet", t =>
				{
					t.tag = "EnemyHurt";
					t.AddComponent<SphereCollider>().radius = 0.2f;
					t.AddComponent<Rigidbody>();
					t.AddComponent<EnemyBehaviour>().damagePower = 1;
					var tb = t.AddComponent<TopoBullet>();
					tb.exp = EnemyKit.HitBox("topoExp", 0.3f, 2f, 1);
					tb.frame = new GameObject("frame");
					tb.frame.AddComponent<MeshRenderer>();
					tb.frame.transform.parent = t.transform;
				});
				EnemyKit.MoleClips(c, EnemyKit.Clip("topo_basic_sAttack", 8, 15, Loop.Once));
			});
		}

		/// <summary>The egg machine: produces kamikaze chickens as its children while the player is near, relocates
		/// after each batch, goes when killed or when it has made nine.</summary>
		public static GameObject EggMachine()
		{
			return Engine.Prefab("EggsMachine", c =>
			{
				EnemyKit.Body(c, true, "atacada sin helice", "saca pollo sin helice");
				var b = c.AddComponent<EggsMachineBehaviour>();
				EnemyKit.Common(b, 6, 300);
				b.chickenToInstate = KamikazeChicken(); b.text = EnemyKit.Text();
				b.sprite = EnemyKit.Sprite(c, EnemyKit.Clip("machine_basic_move", 6, 10, Loop.Loop), EnemyKit.Clip("machine_basic_prod", 6, 10, Loop.Loop),
					EnemyKit.Clip("machine_basic_hurt", 3, 15, Loop.Once)).gameObject;
			});
		}

		/// <summary>The eye turret: it rises when the grounded player comes near, shows the boss bar "enemyLife" and
		/// shoots (its bullet turns into a BulletShootPlayer); a shove pushes a player closer than 2.8.</summary>
		public static GameObject Eye()
		{
			return Engine.Prefab("eye", c =>
			{
				EnemyKit.Body(c, true, "cubierta ojo", "ojo saliendo", "disparo ojo");
				var b = c.AddComponent<EyeBehaviour>();
				EnemyKit.Common(b, 6, 300);
				b.timeBeforeAttack = 1f;
				b.texto = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				b.cajon = EnemyKit.Child(c, "cajon", Vector3.zero);
				b.spa = EnemyKit.Child(c, "spa", new Vector3(-1f, 2f, 0));
				b.bullet = Engine.Prefab("eyeBullet", t =>
				{
					t.tag = "DamageAll";
					var ball = t.AddComponent<SphereCollider>();
					ball.radius = 0.2f; ball.isTrigger = true;
					t.AddComponent<Rigidbody>().useGravity = false;
					t.AddComponent<BulletBehaviour>();
					EnemyKit.Child(t, "bala", Vector3.zero).AddComponent<MeshRenderer>();
				});
				EnemyKit.Sprite(c, EnemyKit.Clip("eye_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("eye_basic_surprise", 6, 12, Loop.Once),
					EnemyKit.Clip("eye_basic_attack", 6, 12, Loop.Once));
			});
		}

		/// <summary>The log door: opens when the player is near and throws a log (a DamageAll BulletBehaviour along the
		/// door's local x) every TimeBeforeAttack seconds.</summary>
		public static GameObject LogDoor()
		{
			return Engine.Prefab("LogMachine", c =>
			{
				var b = c.AddComponent<LogMachine>();
				b.distanceToReact = 8f; b.TimeBeforeAttack = 2f; b.damagePower = 2;
				b.explosion = EnemyKit.Explosion();
				b.log = EnemyKit.Log();
				EnemyKit.Sprite(c, EnemyKit.Clip("door_basic_close", 6, 12, Loop.Once), EnemyKit.Clip("door_basic_open", 6, 12, Loop.Once));
			});
		}

		/// <summary>The mini barn "MiniMachine" (MinibarnDamage finds it by that name: a level holds one, not a clone).
		/// Its shield button takes lifeButton hits, then the eye is exposed for exposedEyeTime. It throws its logs along +x:
		/// a level turns it 180° about y to face -x.</summary>
		public static GameObject MiniBarn()
		{
			return Engine.Prefab("MiniMachine", c =>
			{
				EnemyKit.Body(c, true, "scare_attack");
				var b = c.AddComponent<MinibarnMachine>();
				EnemyKit.Common(b, 4, 500);
				b.distanceToReact = 8f; b.lifeButton = 2; b.damagePower = 2;
				b.maximumidleTimeBeforeAttack = 3f; b.minimunIdleTimeBeforeAttack = 1f; b.exposedEyeTime = 3f;
				b.texto = EnemyKit.Text(); b.log = EnemyKit.Log();
				b.pointInstatiate = EnemyKit.Child(c, "point", new Vector3(1.5f, 0, 0));
				b.button = EnemyKit.Target(c, "boton", 1, new Vector3(1f, 0, 0));
				b.eye = EnemyKit.Target(c, "ojo", 3, new Vector3(1f, 0, 0));
				EnemyKit.Sprite(c, EnemyKit.Clip("scare_basic_idle", 6, 10, Loop.Loop), EnemyKit.Clip("scare_basic_attack", 12, 15, Loop.Once));
			});
		}

		/// <summary>The flying rooster with its two FlyDoor doors and fly references (children): planes (AirPlane) come
		/// out of a random door every timeInstance seconds, circle a reference, then dive at the player.</summary>
		public static GameObject FlyRooster()
		{
			return Engine.Prefab("FlyRooster", c =>
			{
				EnemyKit.Body(c, true);
				var b = c.AddComponent<FlyRooster>();
				EnemyKit.Common(b, 6, 500);
				b.distance2React = 10f; b.timeInstance = 1f;
				b.text = EnemyKit.Text(); b.hurtParticle = EnemyKit.Hurt();
				b.bHit = EnemyKit.Child(c, "rays", Vector3.zero);
				b.bHit.AddComponent<MeshRenderer>().enabled = false;
				b.referenceToFly = EnemyKit.Child(c, "referenceToFly", new Vector3(-4f, 3f, 0));
				b.referenceToFly2 = EnemyKit.Child(c, "referenceToFly2", new Vector3(4f, 3f, 0));
				b.doors = new[] { EnemyKit.Door(c, "door1", new Vector3(-2f, 2f, 0.5f)), EnemyKit.Door(c, "door2", new Vector3(2f, 2f, 0.5f)) };
				b.plane = Engine.Prefab("plane", p =>
				{
					p.AddComponent<BoxCollider>().isTrigger = true;
					p.AddComponent<Rigidbody>().isKinematic = true;
					var a = p.AddComponent<AirPlane>();
					a.speed = 90f; a.startTime = 0.3f; a.startAttack = 1.5f;
					a.exp = EnemyKit.HitBox("planeExp", 0.3f, 3f, 1, 6f); a.text = EnemyKit.Text();
					a.sprite = EnemyKit.Child(p, "sprite", Vector3.zero);
					a.sprite.AddComponent<MeshRenderer>();
				});
				EnemyKit.Sprite(c, EnemyKit.Clip("rooster_fly", 6, 10, Loop.Loop));
			});
		}
	}

	/// <summary>Parts the enemies' prefabs share.</summary>
	static class EnemyKit
	{
		public static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, Loop wrap) => new tk2dSpriteAnimationClip(name, frames, fps, wrap);

		/// <summary>The body of an enemy: layer 9 (ActiveGO wakes its audio), a kinematic Rigidbody so hits reach its
		/// trigger collider (capsule or box), a NavMeshAgent, its sounds and blood particles.</summary>
		public static void Body(GameObject c, bool capsule, params string[] sounds)
		{
			c.layer = 9;
			if (capsule) { var k = c.AddComponent<CapsuleCollider>(); k.isTrigger = true; k.height = 1f; }
			else c.AddComponent<BoxCollider>().isTrigger = true;
			var rb = c.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.useGravity = false;
			c.AddComponent<NavMeshAgent>().speed = 3f;
			c.AddComponent<AudioSource>();
			var sm = c.AddComponent<SoundManager>();
			sm.sonidos = System.Array.ConvertAll(sounds, s => new AudioClip { name = s, length = 0.5f });
			var rp = c.AddComponent<RandomParticles>();
			rp.particles = new[] { Engine.Prefab("blood", p => p.AddComponent<ParticleEmitter>()) };
			rp.numParticles = 2; rp.timeDestroy = 0.3f;
		}

		/// <summary>Life, score, the explosion and coin every enemy leaves, and its reach.</summary>
		public static void Common(EnemyBehaviour b, int life, int score)
		{
			b.enemyLife = life; b.scorePoints = score; b.distanceToReact = 8f; b.damagePower = 1;
			b.explosion = Explosion(); b.coin = Coin(); b.coinDistance = 0.3f;
		}

		/// <summary>The child "sprite" (the first child: the worm shows it again on surfacing) with the enemy's clips,
		/// the first of which (the one its first state shows) plays on start, and its child "shadow" (a Projector).</summary>
		public static tk2dSpriteAnimator Sprite(GameObject c, params tk2dSpriteAnimationClip[] clips)
		{
			var s = Child(c, "sprite", Vector3.zero);
			s.AddComponent<MeshRenderer>();
			s.AddComponent<tk2dSprite>();
			var a = s.AddComponent<tk2dSpriteAnimator>();
			a.Library = new tk2dSpriteAnimation(clips);
			a.playAutomatically = true;
			Child(s, "shadow", new Vector3(0, -0.5f, 0)).AddComponent<Projector>();
			return a;
		}

		public static void MoleClips(GameObject c, params tk2dSpriteAnimationClip[] more)
		{
			var clips = new System.Collections.Generic.List<tk2dSpriteAnimationClip> {
				Clip("topo_basic_idle", 24, 12, Loop.Loop), Clip("topo_basic_chase", 6, 12, Loop.Once), Clip("topo_basic_move", 8, 12, Loop.Loop),
				Clip("topo_basic_attack", 48, 24, Loop.Once), Clip("topo_basic_hurt", 3, 15, Loop.Once), Clip("topo_basic_dead", 6, 15, Loop.Once) };
			clips.AddRange(more);
			Sprite(c, clips.ToArray());
		}

		public static GameObject Child(GameObject parent, string name, Vector3 local)
		{
			var g = new GameObject(name);
			g.transform.parent = parent.transform;
			g.transform.localPosition = local;
			return g;
		}

		/// <summary>The floating damage number.</summary>
		public static GameObject Text() => Engine.Prefab("text", t =>
		{
			t.AddComponent<MeshRenderer>();
			t.AddComponent<TextMesh>();
			t.AddComponent<CombatScript>();
		});

		public static GameObject Hurt() => Engine.Prefab("hurtParticle", h => h.AddComponent<ParticleEmitter>());

		public static GameObject Explosion() => Engine.Prefab("explosion", e =>
		{
			e.AddComponent<ParticleEmitter>();
			e.AddComponent<DeadParticle>().timeParticle = 0.5f;
		});

		/// <summary>The coin an enemy drops.</summary>
		public static GameObject Coin() => Engine.Prefab("Coin", k =>
		{
			k.AddComponent<SphereCollider>().isTrigger = true;
			k.AddComponent<MeshRenderer>();
			k.AddComponent<CoinBehaviour>().particle = Engine.Prefab("CoinParticle", p => p.AddComponent<DeadParticle>().timeParticle = 0.5f);
		});

		/// <summary>An enemy's hit box (tag EnemyHurt) for lifeTime seconds: spawned as the enemy's child ("EnemyHit", the name
		/// PartnerLife knows a blow by) it hurts the player with the enemy's damagePower, else with its own.</summary>
		public static GameObject HitBox(string name, float lifeTime, float width = 1f, int ownDamage = 0, float height = 1.5f) => Engine.Prefab(name, h =>
		{
			h.tag = "EnemyHurt";
			var box = h.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(width, height, 1.5f);
			if (ownDamage > 0) h.AddComponent<EnemyBehaviour>().damagePower = ownDamage;
			h.AddComponent<HitBehaviour>().lifeTime = lifeTime;
		});

		/// <summary>A thrown log: a DamageAll BulletBehaviour that rolls along its local x.</summary>
		public static GameObject Log() => Engine.Prefab("log", l =>
		{
			l.tag = "DamageAll";
			l.AddComponent<BoxCollider>().isTrigger = true;
			var r = l.AddComponent<Rigidbody>(); r.isKinematic = true; r.useGravity = false;
			var bb = l.AddComponent<BulletBehaviour>();
			bb.bulletSpeed = 5f; bb.distanceBullet = 10;
			Child(l, "tronco", Vector3.zero).AddComponent<MeshRenderer>();
		});

		/// <summary>A hit point of the mini barn (shield button or eye): a bullet on it calls MiniMachine's Hit.</summary>
		public static GameObject Target(GameObject c, string name, int id, Vector3 local)
		{
			var t = Child(c, name, local);
			t.AddComponent<BoxCollider>().isTrigger = true;
			t.AddComponent<MinibarnDamage>().Id = id;
			return t;
		}

		/// <summary>A moving door planes come out of (off until the rooster starts producing).</summary>
		public static GameObject Door(GameObject c, string name, Vector3 local)
		{
			var d = Child(c, name, local);
			var fd = d.AddComponent<FlyDoor>();
			fd.distance = 0.5f; fd.speed = 0.02f; fd.exp = Explosion();
			fd.enabled = false;
			fd.sprite = Sprite(d, Clip("abrir_puerta", 4, 12, Loop.Once), Clip("cerrar_puerta", 4, 12, Loop.Once));
			fd.sprite.playAutomatically = false;
			return d;
		}
	}
}
