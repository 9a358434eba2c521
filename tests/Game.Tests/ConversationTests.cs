using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ConversationTests
	{
		static GameObject player, rabbit, boxes, cam;

		/// <summary>
		/// The example's first level with a talk placed in it as a scene sets one: the rabbit whose talk starts the
		/// conveyor (momLine) that shows the box counter, and the talk trigger 2.5 units right of the start.
		/// </summary>
		static InstanceSceneTalk Arrange(params string[] text)
		{
			Engine.LoadNow("Level 1.1");
			Engine.Step();
			player = GameObject.Find("Player (Clone)");
			cam = GameObject.Find("Main Camera");
			InstanceSceneTalk talk = null;
			Engine.Build(() =>
			{
				boxes = new GameObject("BoxManager");
				var count = boxes.AddComponent<BoxCount>();
				count.stages = new[] { 3 };
				count.img = boxes.AddComponent<GUITexture>();
				count.img.enabled = false;
				count.x = new GameObject("x").AddComponent<GUIText>();
				count.num = new GameObject("num").AddComponent<GUIText>();
				var mom = new GameObject("lines").AddComponent<TransporLine>();
				mom.isMom = true;
				mom.boxManager = boxes;
				count.boxWalls = new[] { new GameObject("boxWall") };
				count.productionLines = new[] { mom.gameObject };
				rabbit = new GameObject("rabbit");
				rabbit.transform.position = new Vector3(4, 1, 0);
				rabbit.AddComponent<tk2dSprite>();
				rabbit.AddComponent<tk2dSpriteAnimator>();
				var pr = rabbit.AddComponent<PrivateRabbit>();
				pr.animaciones = new[] { "rabbit_idle", "rabbit_talk" };
				pr.activeLines = true;
				pr.momLine = mom.gameObject;
				var trigger = new GameObject("talk");
				trigger.transform.position = new Vector3(2.5f, 1, 0);
				trigger.AddComponent<BoxCollider>().isTrigger = true;
				talk = trigger.AddComponent<InstanceSceneTalk>();
				talk.theText = text;
				talk.names = new[] { new Texture2D { name = "Nice" }, new Texture2D { name = "Rabbit" } };
				talk.characters = new[] { new Texture2D { name = "nicePortrait" }, new Texture2D { name = "rabbitPortrait" } };
				talk.character = rabbit;
			});
			return talk;
		}

		/// <summary>The player walks right into the trigger; the dialogue scene comes up, is found, then filled.</summary>
		static Conversation Enter()
		{
			Input.SetKey(KeyCode.RightArrow, true);
			for (int i = 0; i < 200 && !GameObject.Find("CameraText"); i++) Engine.Step();
			Input.SetKey(KeyCode.RightArrow, false);
			Engine.RunFrames(2);
			return GameObject.Find("CameraText").GetComponent<Conversation>();
		}

		/// <summary>Presses and releases a dialogue button; the Conversation acts on the following step.</summary>
		static void Click(string button)
		{
			Rect r = GameObject.Find(button).guiTexture.GetScreenRect();
			var at = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
			Input.SetMouse(at, true);
			Engine.Step();
			Input.SetMouse(at, false);
			Engine.RunFrames(2);
		}

		static bool Active(string button)
		{
			GameObject b = GameObject.Find(button);
			return b.guiTexture.texture.name != b.GetComponent<SkipAndNext>().inactive.name;
		}

		[Fact]
		public void WalkingIntoTheTalkOpensTheDialogueAndItsButtonsLeadThroughToTheEnd()
		{
			World.Fresh();
			Arrange("Hello there, friend.", "The conveyor is yours now.");
			Conversation talk = Enter();
			Assert.False(player.GetComponent<PlayerInputs>().enabled);
			Assert.True(cam.GetComponent<GUIBehaviour>().inDialogue);
			Assert.Equal("Rabbit", talk.names[1].texture.name);
			Assert.Equal("rabbitPortrait", talk.characters[1].texture.name);
			Assert.Equal("H", talk.talkText.text);
			Engine.Run(0.5f);
			Assert.Equal("Hello", talk.talkText.text);

			Click("next");
			Assert.Equal("Hello there, friend.", talk.talkText.text);
			Engine.Run(0.5f);
			Click("next");
			Assert.Equal(1, talk.positionLine);
			Engine.Run(1f);
			Assert.StartsWith("The conv", talk.talkText.text);
			Click("before");
			Assert.Equal("The conveyor is yours now.", talk.talkText.text);
			Click("before");
			Assert.Equal(0, talk.positionLine);

			Click("skip");
			Assert.Null(GameObject.Find("CameraText"));
			Assert.Null(GameObject.Find("next"));
			Assert.True(player.GetComponent<PlayerInputs>().enabled);
			Assert.False(cam.GetComponent<GUIBehaviour>().inDialogue);
			Assert.True(boxes.GetComponent<GUITexture>().enabled);
			Assert.Null(GameObject.Find("talk"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Both ways a talk ends (reading the one line through with next, or skip) do the same, also in Jake's level.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ReadingToTheEndAndSkippingEndTheTalkAlike(bool skip)
		{
			World.Fresh();
			Arrange("Let us go, the boss is waiting.");
			ini intro = null;
			GameObject obstacle = null;
			Engine.Build(() =>
			{
				new GameObject("jake").transform.position = new Vector3(40, 1, 0);
				obstacle = new GameObject("1Obstaculo");
				var chair = new GameObject("sillajake");
				chair.transform.position = new Vector3(40, 1, 0);
				intro = chair.AddComponent<ini>();
			});
			Conversation talk = Enter();
			if (skip) Click("skip");
			else { Click("next"); Assert.Equal("Let us go, the boss is waiting.", talk.talkText.text); Click("next"); }

			Assert.Null(GameObject.Find("CameraText"));
			Assert.True(player.GetComponent<PlayerInputs>().enabled);
			Assert.False(cam.GetComponent<GUIBehaviour>().inDialogue);
			Assert.True(boxes.GetComponent<GUITexture>().enabled);
			Assert.True(intro.activateAnimation);
			Assert.Equal(10f, obstacle.transform.position.y);
			Assert.Equal(2.6f, cam.transform.position.z);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void BeforeIsInactiveOnTheFirstLineAndNextOnTheLastPressedOnlyWhenActive()
		{
			World.Fresh();
			Arrange("First line.", "Last line of this talk.");
			Conversation talk = Enter();
			Assert.False(Active("before"));
			Assert.True(Active("next"));
			Rect r = GameObject.Find("next").guiTexture.GetScreenRect();
			Input.SetMouse(new Vector3(r.x + 1, r.y + 1, 0), true);
			Engine.Step();
			Assert.Equal("next_over", GameObject.Find("next").guiTexture.texture.name);
			Input.SetMouse(new Vector3(r.x + 1, r.y + 1, 0), false);
			Engine.RunFrames(2);
			Assert.Equal("First line.", talk.talkText.text);
			Engine.Run(0.5f);
			Click("next");
			Assert.Equal(1, talk.positionLine);
			Assert.True(Active("before"));
			Assert.False(Active("next"));
			Click("next");
			Assert.Equal("L", talk.talkText.text);
			Engine.Run(3f);
			Click("next");
			Assert.NotNull(GameObject.Find("CameraText"));
			Assert.Equal("Last line of this talk.", talk.talkText.text);
		}

		[Fact]
		public void ALineLongerThanTheRowGoesOnInTheSecondRowAfterTheWordThatCrossesTheLimit()
		{
			World.Fresh();
			Arrange("The conveyor line starts when we are done talking.", "Count the boxes as they come down the line to you.",
				"Twelve boxes come down the line now", "Bye.");
			Conversation talk = Enter();
			Engine.Run(6f);
			Assert.Equal("The conveyor line starts when we are ", talk.talkText.text);
			Assert.Equal("done talking.", talk.talkText2.text);
			Assert.True(talk.talkText2.enabled);

			Click("next");
			Assert.False(talk.talkText2.enabled);
			Engine.Run(0.5f);
			Click("next");
			Click("next");
			Assert.Equal("Count the boxes as they come down the", talk.talkText.text);
			Assert.Equal(" line to you.", talk.talkText2.text);
			Assert.True(talk.talkText2.enabled);

			Engine.Run(0.5f);
			Click("next");
			Engine.Run(0.5f);
			Click("next");
			Assert.Equal("Twelve boxes come down the line now", talk.talkText.text);
			Engine.Run(0.5f);
			Click("next");
			Engine.Run(1f);
			Click("before");
			Engine.Run(0.5f);
			Click("before");
			Assert.Equal("Twelve boxes come down the line now", talk.talkText.text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheTriggerGivesTheMiniImageItsSizeAndShapeAndATabletItsRowLimit()
		{
			World.Fresh();
			InstanceSceneTalk trigger = Arrange("With a picture.", "Without one.");
			var picture = new Texture2D { name = "box" };
			trigger.miniImage = new[] { picture, null };
			trigger.miniImageIsSquare = true;
			trigger.ipadBackground = new Texture2D { name = "ipad" };
			trigger.iphoneBackground2 = new Texture2D { name = "wide" };
			Conversation talk = Enter();
			Engine.Step();
			Assert.True(talk.mini.enabled);
			Assert.Same(picture, talk.mini.texture);
			float side = 1280 * (20 - 3) / 100f;
			Assert.Equal(new Rect(-side / 2, -side / 2, side, side), talk.mini.pixelInset);
			Assert.Equal(40, talk.limit);
			Assert.Equal("wide", talk.textBackground.texture.name);
			Engine.Run(2f);
			Click("next");
			Assert.False(talk.mini.enabled);
		}

		[Fact]
		public void TheRabbitTurnsToThePlayerOnlyWhileItsTalkIsReady()
		{
			World.Fresh();
			Arrange("Hi.");
			var sprite = rabbit.GetComponent<tk2dSprite>();
			var animator = rabbit.GetComponent<tk2dSpriteAnimator>();
			Engine.Step();
			Assert.Equal("rabbit_idle", animator.CurrentClip.name);
			Assert.Equal(1f, sprite.scale.x);
			rabbit.SendMessage("ReadyToConversation");
			Engine.Step();
			Assert.Equal("rabbit_talk", animator.CurrentClip.name);
			Assert.Equal(-1f, sprite.scale.x);
			rabbit.SendMessage("EndConversation");
			player.transform.position = new Vector3(6, 1, 0);
			Engine.Step();
			Assert.Equal(-1f, sprite.scale.x);
		}

		[Fact]
		public void ATriggerMarkedDeleteStaysAndStartsTheTalkAgain()
		{
			World.Fresh();
			Arrange("Again?").delete = true;
			Enter();
			Click("skip");
			Assert.NotNull(GameObject.Find("talk"));
			player.transform.position = new Vector3(0, 1, 0);
			Engine.RunFrames(2);
			Assert.Equal("Again?", Enter().lines[0]);
		}

		/// <summary>
		/// A character with conversa placed where only the player comes (any collider entering starts its talk over: in
		/// a level with enemies about, or when the player's punch reaches into it, the talk starts again at line 0).
		/// </summary>
		[Fact]
		public void WalkingIntoACharacterTypesItsLinesAndFire1LeadsThrough()
		{
			World.Fresh();
			GUIText text = null;
			Rigidbody walker = null;
			Engine.Build(() =>
			{
				var farmer = new GameObject("farmer");
				farmer.transform.position = new Vector3(2.5f, 1, 0);
				farmer.AddComponent<BoxCollider>().isTrigger = true;
				var talk = farmer.AddComponent<conversa>();
				talk.talkText = text = new GameObject("talkText").AddComponent<GUIText>();
				talk.lines = new[] { "Good morning.", "Mind the chickens." };
				talk.speedText = 10;
				talk.percentage = 2;
				var player = new GameObject("Player (Clone)") { tag = "Player" };
				player.transform.position = new Vector3(0, 1, 0);
				player.AddComponent<CapsuleCollider>();
				walker = player.AddComponent<Rigidbody>();
				walker.useGravity = false;
			});
			Engine.Step();
			Assert.Equal(new Vector2(24, 24), text.pixelOffset);
			walker.velocity = new Vector3(3, 0, 0);
			for (int i = 0; i < 100 && text.text == ""; i++) Engine.Step();
			walker.velocity = Vector3.zero;
			Assert.Equal("G", text.text);
			Engine.Run(0.35f);
			Assert.Equal("Good", text.text);

			Fire1();
			Assert.Equal("Good morning.", text.text);
			Fire1();
			Assert.Equal("M", text.text);
			Engine.Run(0.35f);
			Assert.Equal("Mind", text.text);
			Engine.Run(2f);
			Assert.Equal("Mind the chickens.", text.text);
			Fire1();
			Assert.Equal("", text.text);
			Fire1();
			Assert.Equal("", text.text);
		}

		static void Fire1()
		{
			Input.SetButton("Fire1", true);
			Engine.Step();
			Input.SetButton("Fire1", false);
			Engine.Step();
		}
	}
}
