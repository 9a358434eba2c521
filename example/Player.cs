using System.Collections.Generic;
using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	/// <summary>Prefabs the scenes instantiate, built in code (the engine's prefab files are not written).</summary>
	public static partial class Prefabs
	{
		/// <summary>
		/// The player prefab "Player " (tag Player): its clone is "Player (Clone)". A capsule body (2 high, origin at
		/// its feet) with a Rigidbody, InputManager, PlayerInputs, PlayerPhysics; the child "niceSprite" (tk2dSprite
		/// scaled 0.7, tk2dSpriteAnimator with the hero's clips). PlayerInputs' lists hold the weapon and carrot
		/// prefabs the hero carries clones of: Punch, Machete; Carrot Gun, Submachine Corn, Rocket; the carrots in the order
		/// GameManager saves them: Fire, Hulk, Ice, Electric Carrot.
		/// </summary>
		public static GameObject Player()
		{
			return Engine.Prefab("Player ", p =>
			{
				p.tag = "Player";
				var body = p.AddComponent<CapsuleCollider>();
				body.radius = 0.4f;
				body.height = 2f;
				body.center = new Vector3(0, 1f, 0);
				p.AddComponent<Rigidbody>().freezeRotation = true;
				p.AddComponent<InputManager>();
				var pi = p.AddComponent<PlayerInputs>();
				p.AddComponent<PlayerPhysics>();

				var nice = new GameObject("niceSprite");
				nice.transform.parent = p.transform;
				nice.transform.localPosition = new Vector3(0, 1f, 0);
				nice.AddComponent<MeshRenderer>();
				nice.AddComponent<tk2dSprite>().scale = new Vector3(0.7f, 0.7f, 1f);
				var animator = nice.AddComponent<tk2dSpriteAnimator>();
				// The weapons hit on frames of the attack clips: attack0 up to 11 (rocket), attack1 4, attack2 9, attack3 9.
				animator.Library = new tk2dSpriteAnimation(
					Clip("nice_basic_idle", 8, 10, Wrap.Loop), Clip("nice_basic_run", 8, 16, Wrap.Loop),
					Clip("nice_basic_walk", 8, 10, Wrap.Loop), Clip("nice_basic_jump", 6, 12, Wrap.Once),
					Clip("nice_basic_attack0", 12, 24, Wrap.Once), Clip("nice_basic_attack1", 8, 24, Wrap.Once),
					Clip("nice_basic_attack2", 10, 24, Wrap.Once), Clip("nice_basic_attack3", 12, 24, Wrap.Once),
					Clip("nice_basic_hurt", 4, 10, Wrap.Once), Clip("nice_basic_dead", 8, 10, Wrap.Once));
				animator.playAutomatically = true;

				pi.weapons = new List<GameObject> { Punch(), Machete() };
				pi.weapons2 = new List<GameObject> { Gun<CarrotGunBehaviour>("Carrot Gun", "proyectil_0001"),
					Gun<SubmachineCornBehaviour>("Submachine Corn", "proyectil_0003"), Gun<RocketBehaviour>("Rocket", "proyectil_0005") };
				pi.carrots = new List<GameObject> { FireCarrot(), Carrot<HulkCarrotBehaviour>("Hulk Carrot"),
					Carrot<IceCarrotBehaviour>("Ice Carrot"), Carrot<ElectricCarrotBehaviour>("Electric Carrot") };
			});
		}

		static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, Wrap wrap) => new tk2dSpriteAnimationClip(name, frames, fps, wrap);

		/// <summary>A blow's hit box: tag Bullet (what enemies test), a trigger, gone after lifeTime.</summary>
		static GameObject HitArea(string name, float lifeTime, bool sphere = false) => Engine.Prefab(name, h =>
		{
			h.tag = "Bullet";
			if (sphere) h.AddComponent<SphereCollider>().isTrigger = true;
			else h.AddComponent<BoxCollider>().isTrigger = true;
			h.AddComponent<MeshRenderer>();
			h.AddComponent<HitBehaviour>().lifeTime = lifeTime;
		});

		/// <summary>Where the hero holds a weapon or carrot (the prefab's position, from his feet).</summary>
		static readonly Vector3 Hand = new Vector3(0, 0.5f, 0);

		public static GameObject Punch() => Engine.Prefab("Punch", w =>
		{
			w.transform.position = Hand;
			w.AddComponent<PunchBehaviour>().hitArea = HitArea("Hit", 0.2f);
		});

		public static GameObject Machete() => Engine.Prefab("Machete", w =>
		{
			w.transform.position = Hand;
			w.AddComponent<MacheteBehaviour>().hitArea = HitArea("HitMachete", 0.2f);
		});

		/// <summary>A ranged weapon: its bullet (BulletBehaviour with a renderer child) and the bullet texture whose
		/// name tells the shot apart (the rocket's "proyectil_0005" bursts into the blast "onda").</summary>
		static GameObject Gun<T>(string name, string texture) where T : BasicWeaponBehaviour => Engine.Prefab(name, w =>
		{
			w.transform.position = Hand;
			var gun = w.AddComponent<T>();
			var bullet = Engine.Prefab("Bullet", b =>
			{
				b.tag = "Bullet";
				var reach = b.AddComponent<SphereCollider>();
				reach.isTrigger = true;
				reach.radius = 0.8f; // from the hand (the rocket 0.8 above it) down to a chicken's back
				var bb = b.AddComponent<BulletBehaviour>();
				bb.bulletSpeed = 10f;
				bb.distanceBullet = 8;
				if (texture == "proyectil_0005")
				{
					bb.onda = HitArea("onda", 0.6f, true);
					bb.onda.transform.localScale = Vector3.one * 2f;
					bb.onda.AddComponent<onda>();
				}
				var look = new GameObject("bala");
				look.transform.parent = b.transform;
				look.AddComponent<MeshRenderer>();
			});
			var tex = new Texture2D { name = texture };
			if (gun is CarrotGunBehaviour c) { c.weaponBullet = bullet; c.bulletTex = tex; }
			if (gun is SubmachineCornBehaviour s) { s.weaponBullet = bullet; s.bulletTex = tex; }
			if (gun is RocketBehaviour r) { r.weaponBullet = bullet; r.bulletTex = tex; }
		});

		/// <summary>The fire carrot: its hit area starts small and grows (to scale 1, or 3.8 for the super nova).</summary>
		public static GameObject FireCarrot() => Engine.Prefab("Fire Carrot", c =>
		{
			var hit = HitArea("FireCarrotHit", 1.5f, true);
			hit.transform.localScale = Vector3.one * 0.3f;
			c.transform.position = Hand;
			c.AddComponent<FireCarrotBehaviour>().hitArea = hit;
		});

		/// <summary>A carrot whose script reads nothing from its prefab (hulk, ice, electric: no attack of their own).</summary>
		static GameObject Carrot<T>(string name) where T : BasicCarrotBehaviour => Engine.Prefab(name, c =>
		{
			c.transform.position = Hand;
			c.AddComponent<T>();
		});
	}
}
