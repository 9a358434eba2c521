using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;
using K = Example.EnemyKit;

namespace Example
{
	/// <summary>The bosses' prefabs (J37-J40), built as a level holds them: only the components, fields, clips and
	/// sounds their scripts read. The scene objects they look up by name ("enemyLife", markers, the runner's wall)
	/// belong to the level that holds the boss.</summary>
	public static partial class Prefabs
	{
		/// <summary>The barn boss "BossBarnMachine" (its hit points find it by that name): the body sprite first, then
		/// the pulleys "polea1"/"polea2" (Id 1/2, side by side in z at punch height) and the "eye" (Id 3, up high
		/// until both pulleys break). Its shot turns into a BulletShootPlayer aimed where the player stood.</summary>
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
				b.eye = HitPoint(c, "eye", 3, new Vector3(-1f, 4f, 0f), "bossBarn_basic_idle", "bossBarn_basic_exposed");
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
