using UnityEngine;
using Loop = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The bosses, each in the last room of its level with the scene objects its scripts look up
		/// by name: the barn machine ends Level 1.3, the pig Level 2.4, Nina chases the player through the runner
		/// section that ends Level 3.2, Jake (his talk, intro and Miss Nice) ends Level 3.3.</summary>
		static partial void Bosses(int levelnumber)
		{
			if (levelnumber == 2) BarnRoom();
			else if (levelnumber == 6) PigRoom();
			else if (levelnumber == 7) PigRoom(lineal: true);
			else if (levelnumber == 8) NinaRunner();
			else if (levelnumber == 9) JakeRoom();
		}

		/// <summary>A seen object playing a clip its script asks for by name.</summary>
		static GameObject BossSprite(string name, Vector3 at, string clip, int frames, GameObject parent = null)
		{
			GameObject g = Thing(name, at, parent: parent);
			g.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(new tk2dSpriteAnimationClip(clip, frames, 10, Loop.Once));
			return g;
		}

		/// <summary>Level 1.3: the barn machine "BossBarnMachine" in its group, its pulleys toward the way in.</summary>
		static void BarnRoom()
		{
			float x = Room(12f);
			Group("BarnBoss", (Prefabs.BarnBoss(), new Vector3(x + 7f, 0.5f, 0f)));
		}

		/// <summary>Level 2.4: the pig in its group, pacing between its lanes "refA" and "refB"; Level 3.1 ends with its
		/// twin, whose waves run along the ground the player's way (PigWaveLineal).</summary>
		static void PigRoom(bool lineal = false)
		{
			float x = Room(16f);
			Marker("refA", new Vector3(x + 8f, 0f, 1.5f));
			Marker("refB", new Vector3(x + 8f, 0f, -1.5f));
			Group("PigBoss", (Prefabs.PigBoss(lineal), new Vector3(x + 8f, 0.5f, 0f)));
		}

		/// <summary>
		/// Level 3.2's runner section with Nina: the platform "Plataform" (PlataformRun; its walls "Wall(Clone)" and
		/// "Wall(Clone)2" come up at the screen's edges), flush with the ground and wider than the screen, that the start
		/// trigger "RunnerStart" (Runner) sets moving with the player on it; a good mine "Mina" on the way, the mines'
		/// sound "BOOM", and Nina "ninaSpider" in her group (the carrot bar counts the groups she adds to), waiting off
		/// the path (behind in z) with the effects she shows ("Min", "chispas", "rayos"), who comes after the player
		/// once the walls are up. The section runs far: the level's end comes up ahead of the player where she falls.
		/// </summary>
		static void NinaRunner()
		{
			float x = Room(700f);
			RunnerPlatform("Plataform", new Vector3(x + 24f, -0.5f, 0f), 24f, x + 24f).speedRunner = 1f;
			Enemy(Prefabs.GoodMine(), new Vector3(x + 36f, 0.6f, 0f));
			Marker("BOOM", new Vector3(x, 1f, 0f)).AddComponent<AudioSource>();
			GameObject nina = Group("NinaBoss", (Prefabs.NinaSpider(), new Vector3(x + 10f, 1f, 3f))).transform.GetChild(0).gameObject;
			BossSprite("Min", nina.transform.position + new Vector3(0f, 2f, 0f), "nina_basic_granadas", 6, nina);
			foreach (string n in new[] { "chispas", "rayos" })
				BossSprite(n, nina.transform.position + new Vector3(1f, 1f, -0.5f), "nina_ninaAtacada_rayos", 6, nina).renderer.enabled = false;
		}

		/// <summary>
		/// Level 3.3: Jake's room. The talk before him (InstanceSceneTalk, the "Dialogue" scene) by the way in, his intro
		/// "sillajake" by where it leaves the player and its lever "palanca", Jake "jake" up high in his group (which
		/// hands him the player: his Start comes before the player's spawn) with his escape "jakeVanish" (jakeScape),
		/// the points he flies to ("f1" high, "f2", "f3"), Miss Nice "mssNice" in her tube "Tubo Ms Nice(des)" that the
		/// player breaks once Jake is gone, her container "contenedorMsNice" (MissNice, which loads "final"), and the
		/// obstacle "1Obstaculo" that bars the way on while they fight.
		/// </summary>
		static void JakeRoom()
		{
			float x = Room(32f);
			GameObject trigger = Marker("talkJake", new Vector3(x + 2f, 1f, 0f));
			var box = trigger.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 4f, 8f);
			box.isTrigger = true;
			var talk = trigger.AddComponent<InstanceSceneTalk>();
			talk.theText = new[] { "Jake! Let Miss Nice go.", "She stays in her tube. Come and take her, rabbit!" };
			talk.names = new[] { Blank("nameNice"), Blank("nameJake") };
			talk.characters = new[] { Blank("portraitNice"), Blank("portraitJake") };

			Enemy(Prefabs.JakeIntro(), new Vector3(x + 3f, 0f, 0.5f));
			BossSprite("palanca", new Vector3(x + 2.5f, 1f, 1f), "jake_palanca", 6);
			Marker("f1", new Vector3(x + 12f, 3f, 0f));
			Marker("f2", new Vector3(x + 17f, 1f, 0f));
			Marker("f3", new Vector3(x + 7f, 1f, 0f));
			Thing("1Obstaculo", new Vector3(x + 26f, 2f, 0f), new Vector3(1f, 4f, 8f));
			GameObject tube = Enemy(Prefabs.Tube(), new Vector3(x + 22f, 1f, 0f));
			BossSprite("mssNice", new Vector3(x + 22f, 1f, 0.2f), "msnice_free", 10);
			var container = Marker("contenedorMsNice", new Vector3(x + 28f, 1f, 0f)).AddComponent<MissNice>();
			container.cuboGrande = Thing("cuboGrande", new Vector3(x + 30f, 1f, 0f));
			container.cuboPeke = Thing("cuboPeke", new Vector3(x + 29f, 1f, 0f));
			container.tubo = tube;

			GameObject vanish = Thing("jakeVanish", Vector3.zero);
			vanish.AddComponent<jakeScape>();
			vanish.SetActive(false);
			GameObject group = Group("JakeBoss", (Prefabs.Jake(), new Vector3(x + 12f, 8f, 0f)));
			group.transform.GetChild(0).GetComponent<BossJake>().vanish = vanish;
		}
	}
}
