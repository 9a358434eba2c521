/*
 * Runs the dialogue system end to end through simulated input. Load and ClearGuard bring Level 2.4
 * to the point where a talk trigger exists. Enter walks the player into that trigger and returns
 * the Conversation found on "CameraText". Click and Fire1 press a button and then step frames, so
 * the component has reacted before the asserts run. The static player and cam fields are shared by
 * every rabbit helper and only hold live objects after Load runs, so each of those tests starts
 * with World.Fresh and then Level or Load. The two farmer tests load Level 1.2 themselves and use
 * local transforms instead.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rabbit's talk in Level 2.4 (the "Dialogue" scene) and the farmer who talks in Level 1.2.</summary>
	public class ConversationTests
	{
		/// <summary>
		/// Set by Load and read by Enter, AssertEnded and the tests; after a World.Fresh they point
		/// at destroyed objects until Load runs again.
		/// </summary>
		static GameObject player, cam;

		static void Load()
		{
			Engine.LoadNow("Level 2.4");
			// One step lets the loaded scene spawn its player clone before it is looked up by
			// name.
			Engine.Step();
			player = GameObject.Find("Player (Clone)");
			cam = GameObject.Find("Main Camera");
		}

		/// <summary>The player walks into the arena before the talk and punches its chicken until it opens the talk.</summary>
		static InstanceSceneTalk ClearGuard()
		{
			var guard = GameObject.Find("RabbitGuard").GetComponentInChildren<InvisibleAreaBehaviour>();
			// HoldUntil asserts after at most 300 steps, so the test fails here if wallTrigger
			// never turns false.
			HoldUntil(KeyCode.RightArrow, () => !guard.wallTrigger);
			// Each round holds Fire1 for one step and releases it for five frames, so every round
			// is a separate press. The loop stops as soon as the guard disables itself and is
			// capped at 100 rounds, so a guard that never yields fails the assert below instead of
			// hanging.
			for (int i = 0; i < 100 && guard.enabled; i++)
			{
				Input.SetButton("Fire1", true); Engine.Step();
				Input.SetButton("Fire1", false); Engine.RunFrames(5);
			}
			Assert.False(guard.enabled);
			Assert.Equal("grito(Clone)", GameObject.Find("GoSignal").guiTexture.texture.name);   // the go signal
			// The trigger is looked up only after the guard is cleared; the arena test shows that
			// none exists before.
			return Object.FindObjectOfType<InstanceSceneTalk>();
		}

		/// <summary>Level 2.4 with its talk trigger ahead of the player, the arena before it cleared.</summary>
		static InstanceSceneTalk Level()
		{
			Load();
			return ClearGuard();
		}

		/// <summary>Holds the key until the condition holds.</summary>
		static void HoldUntil(KeyCode key, System.Func<bool> done)
		{
			Input.SetKey(key, true);
			// The condition is checked before every step, so one that already holds costs no
			// frame; after 300 steps the key is released anyway and the assert reports the
			// failure.
			for (int i = 0; i < 300 && !done(); i++) Engine.Step();
			Input.SetKey(key, false);
			Assert.True(done());
		}

		/// <summary>The player walks right to the rabbit and steps up into the trigger; the dialogue scene comes up, is
		/// found, then filled.</summary>
		static Conversation Enter()
		{
			// The trigger's x is read first because the player must be at or past it before
			// stepping up triggers the talk.
			float x = Object.FindObjectOfType<InstanceSceneTalk>().transform.position.x;
			HoldUntil(KeyCode.RightArrow, () => player.transform.position.x >= x);
			// A found GameObject converts to true through Unity's implicit bool, so Up is held
			// only until the dialogue object appears.
			HoldUntil(KeyCode.UpArrow, () => GameObject.Find("CameraText"));
			// Two extra frames pass before the component is returned, so its texts, portraits and
			// limit are already set when the test reads them.
			Engine.RunFrames(2);
			return GameObject.Find("CameraText").GetComponent<Conversation>();
		}

		/// <summary>Presses and releases a dialogue button; the Conversation acts on the following step.</summary>
		static void Click(string button)
		{
			// The press lands at the centre of the button's screen rect; for example, a rect at x
			// 100 with width 50 is clicked at x 125.
			Rect r = GameObject.Find(button).guiTexture.GetScreenRect();
			var at = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
			Input.SetMouse(at, true);
			Engine.Step();
			Input.SetMouse(at, false);
			// Two frames after the release make the Conversation's reaction on the following step
			// visible to the asserts.
			Engine.RunFrames(2);
		}

		/// <summary>
		/// A button counts as active whenever its texture is not its SkipAndNext inactive texture,
		/// so the hover texture "next_over" counts as active too.
		/// </summary>
		static bool Active(string button)
		{
			GameObject b = GameObject.Find(button);
			return b.guiTexture.texture.name != b.GetComponent<SkipAndNext>().inactive.name;
		}

		/// <summary>
		/// The end must remove the dialogue and its buttons, give input back to the player, clear
		/// the camera's inDialogue flag and log no errors.
		/// </summary>
		static void AssertEnded()
		{
			Assert.Null(GameObject.Find("CameraText"));
			Assert.Null(GameObject.Find("next"));
			Assert.True(player.GetComponent<PlayerInputs>().enabled);
			Assert.False(cam.GetComponent<GUIBehaviour>().inDialogue);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void WalkingIntoTheTalkOpensTheDialogueTypesItsLinesAndItsButtonsLeadThroughToTheEnd()
		{
			World.Fresh();
			Level();
			Conversation talk = Enter();
			Assert.False(player.GetComponent<PlayerInputs>().enabled);
			Assert.True(cam.GetComponent<GUIBehaviour>().inDialogue);
			// Index 1 of names and characters holds the rabbit's name plate and portrait.
			Assert.Equal("Rabbit", talk.names[1].texture.name);
			Assert.Equal("rabbitPortrait", talk.characters[1].texture.name);
			Assert.Equal("talkBackground_wide", talk.textBackground.texture.name);
			Assert.Equal(40, talk.limit);
			Assert.False(talk.mini.enabled);
			// Typing starts from a single letter on the frame the dialogue is filled.
			Assert.Equal("N", talk.talkText.text);
			Engine.Run(0.5f);
			Assert.Equal("Nice, ", talk.talkText.text);
			Engine.Run(6f);
			// The row limit is 40: "Nice, the pig took the farm and all the " ends at character
			// 40, and "carrots" starts at 41. The word that crosses the limit stays on the first
			// row, and the rest goes to talkText2.
			Assert.Equal("Nice, the pig took the farm and all the carrots ", talk.talkText.text);
			Assert.Equal("with him.", talk.talkText2.text);

			Click("next");
			Assert.Equal(1, talk.positionLine);
			Assert.True(talk.mini.enabled);
			Assert.Equal("carrot", talk.mini.texture.name);
			// The worked value: 1280 × 17 / 100 = 217.6. The carrot mini is a 217.6-pixel square
			// centred on its anchor.
			float side = 1280 * (20 - 3) / 100f;
			Assert.Equal(new Rect(-side / 2, -side / 2, side, side), talk.mini.pixelInset);
			Click("before");   // used up: the wrapped line before moved its break (eva)
			Assert.Equal(1, talk.positionLine);
			Assert.NotEqual("Take this carrot.", talk.talkText.text);
			Click("before");
			Assert.Equal("Take this carrot.", talk.talkText.text);   // filled at once
			Engine.Run(0.2f);
			Click("before");
			Assert.Equal(0, talk.positionLine);
			Assert.Equal("N", talk.talkText.text);
			Engine.Run(0.5f);
			Assert.Equal("Nice, ", talk.talkText.text);

			// Skip ends the talk from a line that is still typing.
			Click("skip");
			AssertEnded();
			// Because delete is left unset, the trigger named "talk" is gone once the talk ends;
			// the delete test below shows the opposite.
			Assert.Null(GameObject.Find("talk"));
		}

		[Fact]
		public void AOneLineTalkEndsByReadingItThroughWithNext()
		{
			World.Fresh();
			// Replacing theText before entering gives a one-line talk: the first next fills the
			// line and the second ends the talk.
			Level().theText = new[] { "Good luck." };
			Conversation talk = Enter();
			Assert.True(Active("next"));
			Click("next");
			Assert.Equal("Good luck.", talk.talkText.text);
			Click("next");
			AssertEnded();
		}

		[Fact]
		public void BeforeIsInactiveOnTheFirstLineAndNextOnTheLastPressedOnlyWhenActive()
		{
			World.Fresh();
			Level();
			Conversation talk = Enter();
			Assert.False(Active("before"));
			Assert.True(Active("next"));
			Rect r = GameObject.Find("next").guiTexture.GetScreenRect();
			// One pixel inside the rect's corner is still over the button, so holding the mouse
			// there switches it to its hover texture.
			Input.SetMouse(new Vector3(r.x + 1, r.y + 1, 0), true);
			Engine.Step();
			Assert.Equal("next_over", GameObject.Find("next").guiTexture.texture.name);
			Input.SetMouse(new Vector3(r.x + 1, r.y + 1, 0), false);
			Engine.RunFrames(2);
			Engine.Run(0.5f);
			Click("next");
			Assert.Equal(1, talk.positionLine);
			Assert.True(Active("before") && Active("next"));
			Engine.Run(2f);
			Click("next");
			Assert.Equal(2, talk.positionLine);
			Assert.True(Active("before"));
			// On the last line (index 2), next shows as inactive.
			Assert.False(Active("next"));
			Engine.Run(2f);
			Click("next");
			// Clicking the inactive next does not close the dialogue.
			Assert.NotNull(GameObject.Find("CameraText"));
			Assert.Equal("Good luck.", talk.talkText.text);
		}

		[Fact]
		public void NextWhileALongLineIsTypedShowsItInTwoRowsBrokenAfterTheWordThatCrossesTheLimit()
		{
			World.Fresh();
			Level();
			Conversation talk = Enter();
			Engine.Run(0.5f);
			// Next during typing fills the line at once and splits it at the space before "with",
			// so the second row keeps that leading space, unlike the typed version.
			Click("next");
			Assert.Equal("Nice, the pig took the farm and all the carrots", talk.talkText.text);
			Assert.Equal(" with him.", talk.talkText2.text);
			Assert.True(talk.talkText2.enabled);

			Click("next");
			Assert.Equal("T", talk.talkText.text);
			// Next on a finished line starts the next line from its first letter and hides the
			// second row.
			Assert.False(talk.talkText2.enabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheClearedArenaMakesTheRabbitTurnToThePlayerUntilHisTalkEndsAndSwitchesTheConveyorOn()
		{
			World.Fresh();
			Load();
			GameObject rabbit = GameObject.Find("Rabbit");
			var sprite = rabbit.GetComponent<tk2dSprite>();
			var animator = rabbit.GetComponent<tk2dSpriteAnimator>();
			Engine.Step();
			Assert.Equal("rabbit_idle", animator.CurrentClip.name);
			// Before the arena is cleared the rabbit idles and no talk trigger exists.
			Assert.Null(Object.FindObjectOfType<InstanceSceneTalk>());
			ClearGuard();
			Engine.Step();
			Assert.Equal("rabbit_talk", animator.CurrentClip.name);
			// A scale.x of −1 mirrors the sprite.
			Assert.Equal(-1f, sprite.scale.x);
			var counter = GameObject.Find("BoxManagerImg").guiTexture;
			Assert.False(counter.enabled);
			Enter();
			Click("skip");
			Assert.True(counter.enabled, "the talk's end switches the conveyor's lines and counter on");
			// Putting the player one unit to the rabbit's right after the talk leaves the sprite
			// mirrored the same way.
			player.transform.position = rabbit.transform.position + Vector3.right;
			Engine.Step();
			Assert.Equal(-1f, sprite.scale.x);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ATriggerMarkedDeleteStaysAndStartsTheTalkAgain()
		{
			World.Fresh();
			Level().delete = true;
			Enter();
			Click("skip");
			Assert.NotNull(GameObject.Find("talk"));
			Engine.Run(0.6f);   // the click on skip was also a punch (Fire1)
			// Walking down until z drops below zero takes the player out of the trigger, so
			// entering again starts the talk anew.
			HoldUntil(KeyCode.DownArrow, () => player.transform.position.z < 0f);
			Assert.Equal(0, Enter().positionLine);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// The farmer in Level 1.2: the player steps up into the right end of his trigger, facing away from it (any
		/// collider entering starts his talk over, the player's punch too), and Fire1 leads through the lines.
		/// </summary>
		[Fact]
		public void WalkingIntoTheFarmerTypesHisLinesAndFire1LeadsThrough()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.2");
			Engine.Step();
			GUIText text = GameObject.Find("farmerText").guiText;
			// The farmer's text sits 24 pixels across and 24 up from its anchor.
			Assert.Equal(new Vector2(24, 24), text.pixelOffset);
			Transform player = GameObject.Find("Player (Clone)").transform;
			// Reaching x 13 puts the player at the right end of the farmer's trigger.
			HoldUntil(KeyCode.RightArrow, () => player.position.x >= 13f);
			HoldUntil(KeyCode.UpArrow, () => text.text != "");
			Assert.Equal("G", text.text);
			Engine.Run(0.3f);
			Assert.Equal("Good", text.text);

			// Fire1 while a line is typing fills it at once.
			Fire1();
			Assert.Equal("Good morning, Nice.", text.text);
			// Fire1 on a finished line starts the next one from its first letter.
			Fire1();
			Assert.Equal("M", text.text);
			Engine.Run(0.35f);
			Assert.Equal("Mind", text.text);
			Engine.Run(4f);
			Assert.Equal("Mind the chickens down the road.", text.text);
			Fire1();
			// Fire1 after the last line clears the text, and later presses leave it empty.
			Assert.Equal("", text.text);
			Fire1();
			Assert.Equal("", text.text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TwoQuickFire1PressesTypeTheFarmersShorterNextLineToItsEnd()
		{
			World.Fresh();
			Engine.LoadNow("Level 1.2");
			Engine.Step();
			var talk = GameObject.Find("Granjero").GetComponent<conversa>();
			// Lines and speedText are replaced before the player arrives, so the trigger types
			// these.
			talk.lines = new[] { "Good morning, Nice.", "Go." };
			talk.speedText = 2;
			Transform player = GameObject.Find("Player (Clone)").transform;
			HoldUntil(KeyCode.RightArrow, () => player.position.x >= 13f);
			HoldUntil(KeyCode.UpArrow, () => talk.talkText.text != "");
			Engine.Run(2.2f);
			Fire1();
			// Two presses one step apart.
			Fire1();   // the first line's typing still waits on its next letter
			Engine.Run(2f);
			Assert.Equal("Go.", talk.talkText.text);
			Assert.Empty(Engine.Errors);
		}

		static void Fire1()
		{
			// The button is held for one step and released for one, so back-to-back calls count as
			// separate presses.
			Input.SetButton("Fire1", true);
			Engine.Step();
			Input.SetButton("Fire1", false);
			Engine.Step();
		}
	}
}
