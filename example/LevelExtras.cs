using UnityEngine;
using Wrap = tk2dSpriteAnimationClip.WrapMode;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The rest of each level's scripts, first after Level 1.1's chickens: the intro comic in every level; Level 1.1
		/// the farm's scenery (bobbing pickups, the windmill's sound at the effects volume, the lit barn), the two
		/// tutorials and the developer's spawner; Level 1.2 the farmer who talks; Level 2.4 the rabbit's talk; Level 3.1
		/// the stairs up to a stop; Level 3.2 the debug helpers (the box that logs its collision, the step log, the
		/// prototype store overlay). The farmer, the rabbit and the stairs stand back (z) from the way: the player steps
		/// up (UpArrow) to them.
		/// </summary>
		static partial void Extras(int levelnumber)
		{
			Comic(levelnumber);
			float x;
			switch (levelnumber)
			{
				case 0:
					x = Room(44f);
					Farm(x);
					GUITexture screen = Gui("panningBackground", 0.5f, 0.5f, 0f, 0f, 11f);
					screen.gameObject.SetActive(false);
					Tutorial(x + 6f, "tutorialMove", true, screen);
					Tutorial(x + 16f, "tutorialAttack", false, screen);
					Spawner(x + 34f, "chicken", Prefabs.Chicken());
					break;
				case 1:
					Farmer(Room(20f) + 6f);
					break;
				case 6:
					Talk(Room(34f) + 14f);
					break;
				case 7:
					Steps(Room(20f) + 3f, "right");
					break;
				case 8:
					Debugging(Room(12f));
					break;
			}
		}

		/// <summary>The level's intro comic: instancePanning opens "paneo" with these pages, pan types and speeds.</summary>
		static void Comic(int levelnumber)
		{
			var intro = new GameObject("Intro").AddComponent<instancePanning>();
			string name = "comic" + LevelNames[levelnumber].Substring(6) + "_";
			intro.images = new[] { Blank(name + 1), Blank(name + 2), Blank(name + 3) };
			intro.panningType = new[] { 0, 1 + levelnumber % 4, 0 };
			intro.panningSpeed = new[] { 0f, 0.5f, 0f };
		}

		/// <summary>
		/// The child "ActiveGO" of the player: a trigger ahead of him that turns on the sound of the enemies (layer 9)
		/// it reaches; E logs the memory use.
		/// </summary>
		static void Sense(GameObject player)
		{
			var sense = new GameObject("ActiveGO");
			sense.transform.parent = player.transform;
			sense.transform.localPosition = new Vector3(9f, 1f, 0f);
			var box = sense.AddComponent<BoxCollider>();
			box.size = new Vector3(6f, 4f, 8f);
			box.isTrigger = true;
			sense.AddComponent<ActiveGO>();
		}

		/// <summary>The windmill whose sound plays at the effects volume, carrots that bob, and the barn lit by ShaderManager.</summary>
		static void Farm(float x)
		{
			var mill = Thing("Molino", new Vector3(x + 2f, 2f, 3f));
			var sound = mill.AddComponent<AudioSource>();
			sound.clip = new AudioClip { name = "Sonido molino", length = 4f };
			sound.loop = true;
			sound.Play();
			mill.AddComponent<FxSoundVolume>();
			for (int i = 0; i < 2; i++)
			{
				var bob = Thing("CarrotPickup", new Vector3(x + 3f + i, 1.5f, 0f)).AddComponent<AnimationWeapons>();
				bob.amplitude = 0.25f;
				bob.speed = 0.5f;
			}
			var barn = Thing("Granero", new Vector3(x + 12f, 2f, 4f));
			var sprite = Thing("sprite", barn.transform.position, parent: barn);
			sprite.AddComponent<tk2dSprite>();
			var lit = barn.AddComponent<ShaderManager>();
			lit.mat = new[] { sprite.renderer.material };
			lit.s = Shader.Find("Sprite/Lit");
			lit.NormalShader = Shader.Find("Sprite/Normal");
		}

		/// <summary>A tutorial trigger "Tuturial" (tag iconplay) showing its screen on the inactive overlay "panningBackground".</summary>
		static void Tutorial(float x, string image, bool first, GUITexture screen)
		{
			var trigger = Thing("Tuturial", new Vector3(x, 1f, 0f), new Vector3(1f, 4f, 8f), true);
			trigger.tag = "iconplay";
			var t = trigger.AddComponent<tutorial>();
			t.guitexture = screen;
			t.iphoneImage = Blank(image);
			t.ipadImage = Blank(image + "_ipad");
			t.isTheFirst = first;
		}

		/// <summary>The farmer: walking into him types his lines (conversa) on the text "farmerText"; Fire1 leads through.</summary>
		static void Farmer(float x)
		{
			var farmer = Thing("Granjero", new Vector3(x, 1f, 2.5f), new Vector3(2f, 4f, 2f), true);
			var text = new GameObject("farmerText");
			text.transform.position = new Vector3(0.3f, 0.8f, 1f);
			text.transform.localScale = Vector3.zero;
			var talk = farmer.AddComponent<conversa>();
			talk.talkText = text.AddComponent<GUIText>();
			talk.lines = new[] { "Good morning, Nice.", "Mind the chickens down the road." };
			talk.speedText = 10;
			talk.percentage = 2;
		}

		/// <summary>
		/// The rabbit's talk: walking into the trigger loads "Dialogue" with the lines, the name plates and portraits
		/// of Nice and the rabbit, the carrot picture on the second line and the wide background (a row of 40). The arena
		/// before it ("RabbitGuard", a chicken) opens the talk once cleared and makes the rabbit ready: he turns to the player.
		/// </summary>
		static void Talk(float x)
		{
			var rabbit = Thing("Rabbit", new Vector3(x + 1f, 1f, 3f));
			rabbit.AddComponent<tk2dSprite>();
			rabbit.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation(
				new tk2dSpriteAnimationClip("rabbit_idle", 6, 10, Wrap.Loop), new tk2dSpriteAnimationClip("rabbit_talk", 6, 10, Wrap.Loop));
			rabbit.AddComponent<PrivateRabbit>().animaciones = new[] { "rabbit_idle", "rabbit_talk" };

			var talk = Thing("talk", new Vector3(x, 1f, 2.5f), new Vector3(2f, 4f, 2f), true).AddComponent<InstanceSceneTalk>();
			talk.theText = new[] { "Nice, the pig took the farm and all the carrots with him.", "Take this carrot.", "Good luck." };
			talk.names = new[] { Blank("Nice"), Blank("Rabbit") };
			talk.characters = new[] { Blank("nicePortrait"), Blank("rabbitPortrait") };
			talk.miniImage = new[] { null, Blank("carrot"), null };
			talk.miniImageIsSquare = true;
			talk.ipadBackground = Blank("talkBackground_ipad");
			talk.iphoneBackground2 = Blank("talkBackground_wide");
			talk.character = rabbit;
			var guard = Arena("RabbitGuard", x - 8f, (Prefabs.Chicken(), new Vector3(x - 3f, 0.5f, 0f)));
			guard.conversationSend = true;
			guard.conversationTarget = rabbit;
			guard.dialogue = talk.gameObject;
			talk.gameObject.SetActive(false);
		}

		/// <summary>Stairs of 12 low steps going back (z) from the way up to a landing, in the trigger Stairs that keeps the
		/// hero facing their side; on the landing the trigger "StopPoint" (stop) holds him 3 seconds.</summary>
		static void Steps(float x, string side)
		{
			var stairs = Thing("Stairs", new Vector3(x + 1.5f, 2f, 2.4f), new Vector3(3f, 4f, 3.2f), true);
			stairs.AddComponent<Stairs>().side = side;
			for (int i = 0; i < 12; i++)
			{
				float h = 0.08f * (i + 1);
				Thing("Step", new Vector3(x + 1.5f, h / 2f, 0.9f + 0.2f * i), new Vector3(3f, h, 0.2f), parent: stairs);
			}
			Thing("Landing", new Vector3(x + 1.5f, 0.48f, 3.6f), new Vector3(3f, 0.96f, 0.8f), parent: stairs);   // on the ground, within its bounds
			Thing("StopPoint", new Vector3(x + 1.5f, 2f, 3.7f), new Vector3(3f, 2f, 0.2f), true).AddComponent<stop>();
		}

		/// <summary>The debug helpers: the box "caja" (back from the way) that logs what it hits and logs a step message,
		/// and the prototype store overlay with its close button.</summary>
		static void Debugging(float x)
		{
			var box = Thing("caja", new Vector3(x + 3f, 1.5f, 2f), Vector3.one);
			box.AddComponent<Rigidbody>();
			box.AddComponent<GetCollision>();
			box.AddComponent<Estadisticas>().msg = "paso";
			new GameObject("Store").AddComponent<Store>();
		}

		/// <summary>The developer's spawner: it loads "Enemys/" + the name and spawns it at its reference under "spawned".</summary>
		static void Spawner(float x, string enemy, GameObject prefab)
		{
			Engine.RegisterResource("Enemys/" + enemy, prefab);
			var spot = new GameObject("spawnPoint");
			spot.transform.position = new Vector3(x, 0.5f, 0f);
			var spawner = new GameObject("PruebaCargar").AddComponent<PruebaCargar>();
			spawner.enemyName = enemy;
			spawner.referencia = spot.transform;
			spawner.mom = new GameObject("spawned");
		}
	}
}
