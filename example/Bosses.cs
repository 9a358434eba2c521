using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;
using K = Example.EnemyKit;

namespace Example
{
	/// <summary>The bosses' prefabs, built as a level holds them: only the components, fields, clips and
	/// sounds their scripts read. The scene objects they look up by name ("enemyLife", markers, the runner's wall)
	/// belong to the level that holds the boss.</summary>
	public static partial class Prefabs
	{
		/// <summary>The barn boss "BossBarnMachine" (its hit points find it by that name): the body sprite first, then
		/// the pulleys "polea1"/"polea2" (Id 1/2, side by side in z at punch height) and the "eye" (Id 3, up high, out of
		/// reach of a shot from the top of a jump, until both pulleys break and it comes down). Its shot turns into a
		/// BulletShootPlayer aimed where the player stood.</summary>
		public static GameObject BarnBoss()
		{
			return Engine.Prefab("BossBarnMachine", c =>
			{
				K.Body(c, false, "scare_attack");
				c.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
				K.Sprite(c, K.Clip("bossBarn_basic_idle", 8, 8, Loop.Once), K.Clip("bossBarn_basic_exposed", 6, 10, Loop.Loop));
				var b = c.AddComponent<BossBarnMachine>();
				K.Common(b, 10, 0);
				b.damagePower = 1; b.lifePulley = 4; b.recuperationPulley = 6f;
				b.maximunIdleTimeBeforeAttack = 2f; b.minimunIdleTimeBeforeAttack = 1f;
				b.maximunTimeExposedEye = 3f; b.minimunTimeExposedEye = 2f;
				b.texto = K.Text();
				b.pulley1 = HitPoint(c, "polea1", 1, new Vector3(-2.5f, 0.5f, -0.3f), "polea1_basic_idle", "polea1_basic_hurt", "polea1_basic_up");
				b.pulley2 = HitPoint(c, "polea2", 2, new Vector3(-2.5f, 0.5f, 0.3f), "polea1_basic_idle", "polea1_basic_hurt", "polea1_basic_up");
				b.eye = HitPoint(c, "eye", 3, new Vector3(-1f, 6f, 0f), "bossBarn_basic_idle", "bossBarn_basic_exposed");
				b.bullet = Engine.Prefab("barnBullet", t =>
				{
					t.tag = "DamageAll";
					var ball = t.AddComponent<SphereCollider>();
					ball.radius = 0.2f; ball.isTrigger = true;
					t.AddComponent<BulletBehaviour>();
					K.Child(t, "bala", Vector3.zero).AddComponent<MeshRenderer>();
				});
			});
		}

		/// <summary>Jake "jake" (the intro, the hand and the conversation find him by that name): a trigger box with a
		/// kinematic body, his clips, the rockets "r" and the two bullet spawners (children, off until the rocket
		/// attack: antiplayer dropping bottles), his shot (jakeBulletBehaviour), the hug's hit box and the hand. He finds
		/// the player himself.</summary>
		public static GameObject Jake()
		{
			return Engine.Prefab("jake", c =>
			{
				K.Body(c, false, "jake volando", "patada jake", "jake palmada", "disparo jake", "pasos jake", "jke puno dispara",
					"jake dispara misiles", "jake apuntando misiles", "jake abrazo", "jake atacado");
				c.GetComponent<BoxCollider>().size = new Vector3(1.5f, 2.5f, 1f);
				K.Sprite(c, K.Clip("jake_basic_afterFly", 6, 12, Loop.Once), K.Clip("jake_basic_idle", 6, 10, Loop.Once),
					K.Clip("jake_basic_beforeFly", 6, 12, Loop.Once), K.Clip("jake_basic_attack1", 6, 12, Loop.Once),
					K.Clip("jake_basic_walk", 16, 16, Loop.Loop), K.Clip("jake_basic_fly", 6, 10, Loop.Loop),
					K.Clip("jake_basic_hand", 10, 10, Loop.Once), K.Clip("jake_basic_prepareRockets", 6, 12, Loop.Once),
					K.Clip("jake_basic_hug", 10, 12, Loop.Once), K.Clip("jake_basic_beingHit", 3, 15, Loop.Once)).playAutomatically = false;
				var b = c.AddComponent<BossJake>();
				K.Common(b, 20, 1000);
				b.damagePower = 1; b.startObjAttack = true;
				b.timeInAttack1 = 4f; b.shootingDelayInAtt1 = 1.5f; b.timeInAttack2 = 4f; b.timeToHand = 1f;
				b.texto = K.Text(); b.hurtParticle = K.Hurt();
				b.hit = K.HitBox("EnemyHit", 0.3f, 2.2f); // spawned 0.5 ahead of him, it reaches the 1.6 he hugs from
				b.bullet = Engine.Prefab("jakeBullet", t =>
				{
					t.tag = "EnemyHurt";
					var ball = t.AddComponent<SphereCollider>();
					ball.radius = 0.3f; ball.isTrigger = true;
					var jb = t.AddComponent<jakeBulletBehaviour>();
					jb.bulletSpeed = 6f; jb.distanceBullet = 10;
					K.Child(t, "bala", Vector3.zero).AddComponent<MeshRenderer>();
				});
				b.hand = Engine.Prefab("hand", h =>
				{
					h.tag = "EnemyHurt";
					h.AddComponent<BoxCollider>().isTrigger = true;
					var rb = h.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.useGravity = false;
					h.AddComponent<hand>().explosion = K.Explosion();
					K.Child(h, "mano", Vector3.zero).AddComponent<MeshRenderer>();
				});
				b.r = K.Child(c, "rockets", new Vector3(0, 2f, 0));
				b.r.AddComponent<MeshRenderer>();
				b.r.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(K.Clip("jake_rockets", 5, 10, Loop.Once));
				b.r.SetActive(false);
				b.spawnerBullets = Spawner(c, "spawnerBullets", new Vector3(-3f, 4f, 0));
				b.spawnerBullets2 = Spawner(c, "spawnerBullets2", new Vector3(3f, 4f, 0));
				b.spawnerBullets.SetActive(false); b.spawnerBullets2.SetActive(false);
			});
		}

		/// <summary>A spawner of Jake's rocket attack (antiplayer): while it is on, a shot (balita) drops from it every
		/// 0.4 s, casts its shadow on the ground and bursts where it lands into a blast that hurts 1.</summary>
		static GameObject Spawner(GameObject jake, string name, Vector3 local)
		{
			var a = K.Child(jake, name, local).AddComponent<antiplayer>();
			a.timeToAttack = 0.4f;
			a.objeto = Shot();
			return a.gameObject;
		}

		/// <summary>Jake's intro "sillajake" (ini): its child sprite plays "jake_ini" (66 frames: 35-59 slide, 63 pulls
		/// the lever "palanca" of the room), then Jake comes in.</summary>
		public static GameObject JakeIntro() => Engine.Prefab("sillajake", c =>
		{
			c.AddComponent<ini>();
			var s = K.Child(c, "silla", Vector3.zero);
			s.AddComponent<MeshRenderer>();
			s.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(K.Clip("jake_ini", 66, 30, Loop.Once));
		});

		/// <summary>Miss Nice's tube "Tubo Ms Nice(des)": a DestructibleObj whose collider stays off until Jake is gone.</summary>
		public static GameObject Tube() => Engine.Prefab("Tubo Ms Nice(des)", c =>
		{
			c.AddComponent<BoxCollider>().enabled = false;
			c.AddComponent<MeshRenderer>();
			c.AddComponent<AudioSource>();
			c.AddComponent<SoundManager>().sonidos = new[] { new AudioClip { name = "wall_hit", length = 0.3f } };
			var d = c.AddComponent<DestructibleObj>();
			d.life = 4; d.exp = K.Explosion(); d.text = K.Text();
			d.punchPrfab = Engine.Prefab("golpe", g => g.AddComponent<DeadParticle>().timeParticle = 0.2f);
		});

		/// <summary>The pig boss: paces between the lanes "refA"/"refB" of its level, slams shock waves (PigWave, or
		/// PigWaveLineal with lineal), rests, and leaves the bacon (PigBaconBehaviour), which holds the player's input
		/// from its first second to timeFreezePlayer and then runs off. It is told the player's name by its group.</summary>
		public static GameObject PigBoss(bool lineal = false)
		{
			return Engine.Prefab("pigBoss", c =>
			{
				K.Body(c, true, "bacon atacado", "bacon al piso (update)");
				K.Sprite(c, K.Clip("pigBoss_basic_idle", 6, 10, Loop.Loop), K.Clip("pigBoss_basic_start", 10, 10, Loop.Once),
					K.Clip("pigBoss_basic_run", 8, 12, Loop.Loop), K.Clip("pigBoss_basic_attack0", 16, 16, Loop.Once),
					K.Clip("pigBoss_basic_hurt", 3, 15, Loop.Once));
				var b = c.AddComponent<PigBossBehaviour>();
				K.Common(b, 16, 2000);
				b.text = K.Text(); b.hurtParticle = K.Hurt(); b.deadParticle = K.Hurt();
				b.timeToStart = 1f; b.vulnerableTime = 3f; b.cyclesToAttack = 2; b.timeToAttack = 0.3f;
				b.waveSpeed = lineal ? 6f : 10f;
				b.wave = Engine.Prefab(lineal ? "WaveLineal" : "wave", w =>
				{
					w.tag = "EnemyHurt";
					// A flat wave model: its box is small against the scale the wave grows to (hundreds).
					var box = w.AddComponent<BoxCollider>();
					box.isTrigger = true;
					box.size = lineal ? new Vector3(1f, 1f, 1f) : new Vector3(0.01f, 0.01f, 0.03f);
					w.AddComponent<MeshRenderer>();
					if (lineal) w.AddComponent<PigWaveLineal>().waveTime = 2f;
					else { var pw = w.AddComponent<PigWave>(); pw.waveTime = 1f; pw.damagePower = 1; }
				});
				b.bacon = Engine.Prefab("bacon", k =>
				{
					var bb = k.AddComponent<PigBaconBehaviour>();
					bb.runFactor = 2.5f; bb.startTime = 1f; bb.timeFreezePlayer = 2f;
					K.Sprite(k, K.Clip("pig_basic_start", 6, 10, Loop.Once), K.Clip("pig_basic_stand", 6, 10, Loop.Once),
						K.Clip("pig_basic_run", 8, 12, Loop.Loop));
				});
			});
		}

		/// <summary>Nina "ninaSpider" (obstacles and mines know her by that name), who follows a runner section at its
		/// wall "Wall(Clone)": her head sprite first, two tentacles (Tentaculo; their arm boxes, tagged EnemyHurt with
		/// damageTentaculo, grow along +x), two water-mine spawners (SpawnerMine, damageMine mines) and the spots
		/// where good mines "Mina" (MineBehaviour: the player kicks them back at her), medkits and obstacles appear
		/// ahead of her. A mine that hits her exposes her; only then do the player's blows hurt.</summary>
		public static GameObject NinaSpider()
		{
			return Engine.Prefab("ninaSpider", c =>
			{
				K.Body(c, false, "nina estira mano", "nina recoge mano", "nina abre mano", "(temporal) efecto breakdown nina",
					"Sonido Scarecrow da\u00f1ado");
				c.tag = "EnemyHurt";
				c.GetComponent<BoxCollider>().size = new Vector3(3f, 4f, 4f);
				K.Sprite(c, K.Clip("nina_avance_cabeza", 8, 10, Loop.Loop), K.Clip("nina_cabezaApagado_ninaGolpea", 8, 12, Loop.Once),
					K.Clip("nina_cabezaApagado_ninaApagado", 6, 10, Loop.Loop));
				var b = c.AddComponent<NinaSpiderBehaviour>();
				K.Common(b, 16, 3000);
				b.startObjAttack = true; b.damagePower = 1;
				b.timeBeforeAttack = 2; b.timeInAttack1 = 3; b.timeInAttack2 = 3; b.timeBetweenMine = 2; b.exposedTime = 3;
				b.timeToSpawnerMine = 3f; b.timeBetweenObstacle = 1f; b.timeToSpawnerMedKit = 20f;
				b.text = K.Text(); b.hurtParticle = K.Hurt();
				b.tentaculos = new[] { Tentacle(c, "tentaculo1", 1f, true), Tentacle(c, "tentaculo2", -1f, false) };
				b.waterMine = new GameObject[2];
				for (int i = 0; i < 2; i++)
				{
					var sm = K.Child(c, "aguaSpawner" + (i + 1), new Vector3(10f + 3f * i, 0.5f, 0f)).AddComponent<SpawnerMine>();
					sm.waterMine = Engine.Prefab("aguaMina", m =>
					{
						m.tag = "EnemyHurt";
						m.AddComponent<BoxCollider>().isTrigger = true;
						m.AddComponent<MeshRenderer>();
						m.AddComponent<damageMine>().damagePower = 1;
					});
					b.waterMine[i] = sm.gameObject;
				}
				b.spawnerGoodMine = K.Child(c, "spawnerGoodMine", new Vector3(12f, 0.6f, 0f));
				b.spawnerGoodMine2 = K.Child(c, "spawnerGoodMine2", new Vector3(14f, 0.6f, 0f));
				b.spawnerMedKit = K.Child(c, "spawnerMedKit", new Vector3(16f, 0.6f, 0f));
				b.spawnerObstacle = K.Child(c, "spawnerObstacle", new Vector3(16f, 0.6f, 0f));
				b.goodMine = GoodMine();
				b.MedKit = Engine.Prefab("MedKit", m => m.AddComponent<MeshRenderer>());
				b.obstacle = Engine.Prefab("obstaculo", o =>
				{
					o.AddComponent<BoxCollider>().isTrigger = true;
					var rb = o.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.useGravity = false;
					o.AddComponent<MeshRenderer>();
					o.AddComponent<obstacle>();
					o.AddComponent<WaveCollisions>();
				});
			});
		}

		/// <summary>A good mine "Mina": touched by the player it flies back (-x) in an arc; it bursts on Nina.</summary>
		public static GameObject GoodMine() => Engine.Prefab("Mina", m =>
		{
			m.AddComponent<SphereCollider>().isTrigger = true;
			var rb = m.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.useGravity = false;
			m.AddComponent<MeshRenderer>();
			var mb = m.AddComponent<MineBehaviour>();
			mb.speed = 60f; mb.explosion = K.Explosion();
		});

		/// <summary>A tentacle of Nina: its animator and two arm boxes that grow along +x from its root.</summary>
		static GameObject Tentacle(GameObject nina, string name, float z, bool near)
		{
			var t = K.Child(nina, name, new Vector3(1f, 0f, z));
			var a = t.AddComponent<tk2dSpriteAnimator>();
			var clips = new System.Collections.Generic.List<tk2dSpriteAnimationClip>();
			foreach (string n in new[] { "attackA1", "attackA2", "attackB1", "attackB2", "backA1", "backA2", "backB1", "backB2" })
				clips.Add(K.Clip("nina_basic_" + n, 6, 12, Loop.Once));
			clips.Add(K.Clip("nina_basic_brazoAvanceA", 6, 10, Loop.Loop)); clips.Add(K.Clip("nina_basic_brazoAvanceB", 6, 10, Loop.Loop));
			a.Library = new tk2dSpriteAnimation(clips.ToArray());
			t.AddComponent<MeshRenderer>();
			t.AddComponent<Tentaculo>().isNear = near;
			for (int i = 0; i < 2; i++)
			{
				var arm = K.Child(t, "brazo" + (i + 1), new Vector3(0.5f, 0.3f * i, 0f));
				arm.tag = "EnemyHurt";
				var box = arm.AddComponent<BoxCollider>();
				box.isTrigger = true; box.enabled = false; box.center = new Vector3(0.5f, 0, 0); box.size = new Vector3(1f, 0.5f, 0.8f);
				arm.AddComponent<damageTentaculo>();
			}
			return t;
		}

		/// <summary>A pulley or the eye of the barn boss: a trigger box with MinibarnDamage and its own clips.</summary>
		static GameObject HitPoint(GameObject boss, string name, int id, Vector3 local, params string[] clips)
		{
			var t = K.Child(boss, name, local);
			t.AddComponent<BoxCollider>().isTrigger = true;
			var d = t.AddComponent<MinibarnDamage>();
			d.Id = id; d.isBoss = true;
			t.AddComponent<MeshRenderer>();
			var a = t.AddComponent<tk2dSpriteAnimator>();
			a.Library = new tk2dSpriteAnimation(System.Array.ConvertAll(clips, n => K.Clip(n, 6, 10, n.EndsWith("hurt") ? Loop.Once : Loop.Loop)));
			return t;
		}
	}
}
