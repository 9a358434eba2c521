using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	/// <summary>The prefabs of the levels' mechanics, built as the levels hold them: only the components,
	/// fields and clips their scripts read. What the engine needs for contacts is there: a box, jail or partner that
	/// blows and shots must reach has a (kinematic) Rigidbody, since trigger events need one on a side.</summary>
	public static partial class Prefabs
	{
		/// <summary>A runner mine "MinaRunner" (tag EnemyHurt): touched by the player it flies off in an arc and tells its
		/// strip (TirillasT on its root) that the checkpoint is passed; 5 s later it bursts ("BOOM") into debris.</summary>
		public static GameObject RunnerMine() => Engine.Prefab("MinaRunner", m =>
		{
			m.tag = "EnemyHurt";
			m.AddComponent<SphereCollider>().isTrigger = true;
			m.AddComponent<MeshRenderer>();
			m.AddComponent<MineBehaviour>().explosion = Debris();
		});

		/// <summary>The burst of a runner mine: debris whose clip calls DestroyAfterRunner.DestroyMe when it ends.</summary>
		public static GameObject Debris() => Engine.Prefab("escombros", d =>
		{
			d.AddComponent<ParticleEmitter>();
			d.AddComponent<DestroyAfterRunner>();
			var clip = new AnimationClip { name = "escombros", length = 1f };
			clip.AddEvent(new AnimationEvent { functionName = "DestroyMe", time = clip.length });
			var a = d.AddComponent<Animation>();
			a.clip = clip;
			a.AddClip(clip, clip.name);
		});

		/// <summary>A falling bomb "Globo" (GlobeFall): it falls at a net 3 and, on the ground (layer 8), leaves its enemy box
		/// as a touch bomb, which bursts into its enemies when the player touches it.</summary>
		public static GameObject Globe() => Engine.Prefab("Globo", g =>
		{
			g.AddComponent<SphereCollider>();
			g.AddComponent<Rigidbody>();
			g.AddComponent<MeshRenderer>();
			var f = g.AddComponent<GlobeFall>();
			f.gravity = 3f; f.isEnemyTouchBomb = true; f.objBox = EnemyBox();
		});

		/// <summary>An enemy box "EnemyBox" (EnemyBomb) holding two chickens. Its first child is its area: the player walking
		/// in starts it (TriggerWallBehaviour); as a timer bomb it then counts down (numbers and its clip) and bursts.</summary>
		public static GameObject EnemyBox() => Engine.Prefab("EnemyBox", b =>
		{
			b.AddComponent<BoxCollider>().isTrigger = true;
			b.AddComponent<MeshRenderer>();
			b.AddComponent<Animation>().AddClip(new AnimationClip { name = "cuentaAtras", length = 1f }, "cuentaAtras");
			var e = b.AddComponent<EnemyBomb>();
			e.EnemyChilds = new[] { Chicken(), Chicken() };
			e.text = EnemyKit.Text(); e.isAnimate = true;
			e.exp = Engine.Prefab("explosion", x =>   // its burst as a sprite: played once, raised, gone when it stops
			{
				x.AddComponent<MeshRenderer>();
				x.AddComponent<tk2dSprite>();
				var a = x.AddComponent<tk2dSpriteAnimator>();
				a.Library = new tk2dSpriteAnimation(EnemyKit.Clip("explosion", 10, 20, Loop.Once));
				a.playAutomatically = true;
				x.AddComponent<ExplosionSprite>();
			});
			var area = EnemyKit.Child(b, "area", Vector3.zero).AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(5f, 4f, 8f);
			area.gameObject.AddComponent<TriggerWallBehaviour>();
		});

		/// <summary>A shot "balita" of the periodic spawner: it falls, casts its shadow on the ground below and bursts on
		/// what it hits into a blast that hurts for a moment.</summary>
		public static GameObject Shot() => Engine.Prefab("balita", s =>
		{
			s.AddComponent<SphereCollider>().radius = 0.3f;
			s.AddComponent<Rigidbody>();
			s.AddComponent<MeshRenderer>();
			var b = s.AddComponent<balita>();
			b.tiempo = 5f;
			b.shadow = Engine.Prefab("sombra", h => h.AddComponent<MeshRenderer>());
			b.explosion = Engine.Prefab("estallido", e =>
			{
				e.tag = "EnemyHurt";
				e.AddComponent<SphereCollider>().isTrigger = true;
				e.AddComponent<EnemyBehaviour>().damagePower = 1;
				e.AddComponent<SwLifeEffect>().time = 0.3f;
			});
		});

		/// <summary>A hay bale "heno" of the hay section: it falls (Rigidbody), scatters straw on what it lands on and goes
		/// after tiempo; its hit area (tag EnemyHurt, a child) hurts the hero it falls on by the bale's damagePower.</summary>
		public static GameObject Hay() => Engine.Prefab("heno", h =>
		{
			h.AddComponent<BoxCollider>();
			h.AddComponent<Rigidbody>();
			h.AddComponent<MeshRenderer>();
			var t = h.AddComponent<HenoTime>();
			t.tiempo = 4f;
			t.particles = Engine.Prefab("paja", p => p.AddComponent<DeadParticle>().timeParticle = 0.5f);
			var hit = EnemyKit.Child(h, "hit", Vector3.zero);
			hit.tag = "EnemyHurt";
			var area = hit.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(1.1f, 1.1f, 1.1f);
		});

		/// <summary>A box "Caja" the player breaks (DestructibleObj, life 4, 50 points); the weapon box drops a machete.</summary>
		public static GameObject Crate(bool weapon = false) => Engine.Prefab("Caja", c =>
		{
			DestructibleObj d = Breakable(c, 4, 50);
			c.GetComponent<Rigidbody>().isKinematic = true;
			if (!weapon) return;
			d.isWeapon = true;
			d.weapon = Engine.Prefab("Machete", w => w.AddComponent<MeshRenderer>());
		});

		/// <summary>A jail "JaulaDestruible" (DestructibleObj, one blow): broken it lets out a prisoner, who runs off. Like what
		/// else a conveyor line makes it is a trigger: the belt holds it, nothing else stops or pushes it.</summary>
		public static GameObject Jail() => Engine.Prefab("JaulaDestruible", j =>
		{
			DestructibleObj d = Breakable(j, 1, 30);
			j.collider.isTrigger = true;
			d.isJail = true;
			d.prisoner = new[] { Engine.Prefab("prisionero", p => { p.AddComponent<MeshRenderer>(); p.AddComponent<Prisoner>().runFactor = 2.5f; }) };
		});

		static DestructibleObj Breakable(GameObject c, int life, int score)
		{
			c.AddComponent<BoxCollider>();
			c.AddComponent<Rigidbody>();
			c.AddComponent<MeshRenderer>();
			c.AddComponent<AudioSource>();
			c.AddComponent<SoundManager>().sonidos = new[] { new AudioClip { name = "wall_hit", length = 0.3f } };
			var d = c.AddComponent<DestructibleObj>();
			d.life = life; d.scorePoints = score; d.exp = EnemyKit.Explosion(); d.text = EnemyKit.Text();
			d.punchPrfab = Engine.Prefab("golpe", g => g.AddComponent<DeadParticle>().timeParticle = 0.2f);
			return d;
		}

		/// <summary>What a conveyor line makes between its jails: a crate that falls onto the belt.</summary>
		public static GameObject ConveyorCrate() => Engine.Prefab("caja", c =>
		{
			c.AddComponent<BoxCollider>().isTrigger = true;
			c.AddComponent<Rigidbody>();
			c.AddComponent<MeshRenderer>();
		});

		/// <summary>The belt's look: a sprite playing the belt clip of the way the line runs.</summary>
		public static GameObject Belt() => Engine.Prefab("bandas", b =>
		{
			b.AddComponent<MeshRenderer>();
			b.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(
				new tk2dSpriteAnimationClip("Banda verde rg", 4, 10, Loop.Loop), new tk2dSpriteAnimationClip("Banda verde lf", 4, 10, Loop.Loop));
		});
	}
}
