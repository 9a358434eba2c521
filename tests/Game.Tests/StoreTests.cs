/*
 * Exercises the three store scenes, StoreTabs, Store2 and StoreScroll, by clicking their controls
 * and reading back textures, sprite ids, cost text and the coin and upgrade values in PlayerPrefs.
 * Click aims at the centre of a GUITexture's screen rect when the object has one, otherwise at its
 * world position projected through Camera.main. Touch sends a one-finger swipe through the example
 * program's command line, so scroll and paging code sees touch input. Each test sets the coin
 * count before loading the store. As the saved values show, an upgrade flag key holds one bit per
 * upgrade: buying upgrade 3 writes 4, and 5 marks upgrades 1 and 3 sold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Covers the two browsing stores, the coin purchase flow and the scroll store.
	/// </summary>
	public class StoreTests
	{
		static void Click(GameObject g)
		{
			Vector3 p;
			var gt = g.GetComponent<GUITexture>();
			if (gt != null) { Rect r = gt.GetScreenRect(); p = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0); }
			else p = Camera.main.WorldToScreenPoint(g.transform.position);
			// Presses and releases one step each, with no leading release and no extra frames,
			// unlike the menu tests' Click.
			Input.SetMouse(new Vector2(p.x, p.y), true); Engine.Step();
			Input.SetMouse(new Vector2(p.x, p.y), false); Engine.Step();
		}

		/// <summary>A finger from one point to another (the example's swipe command).</summary>
		static void Touch(Vector2 from, Vector2 to) =>
			Example.Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3} 1", from.x, from.y, to.x, to.y).Split(' '));

		static Vector2 At(string name) { Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position); return new Vector2(p.x, p.y); }

		static void OpenTabStore(int coins)
		{
			PlayerPrefs.SetInt("coins", coins);
			Engine.LoadNow("StoreTabs");
			Engine.Step();
		}

		static Texture Tex(string name) => GameObject.Find(name).GetComponent<GUITexture>().texture;
		/// <summary>
		/// The upgrade's icon is the texture on the first child of the upgrade object.
		/// </summary>
		static Texture Icon(int u) => GameObject.Find("upgrade" + u).transform.GetChild(0).GetComponent<GUITexture>().texture;

		[Fact]
		public void TabStoreBrowsesAWeaponBuysItsUpgradeWithCoinsShowsItSoldAndRefusesOneItCannotPay()
		{
			World.Fresh();
			// With 300 coins, der moves from weapon0 to weapon1, whose second upgrade costs 250,
			// leaving 50 after the buy.
			OpenTabStore(300);
			Assert.Equal("weapon0", Tex("item").name);
			Click(GameObject.Find("der"));
			Assert.Equal("weapon1", Tex("item").name);
			Assert.Equal("weaponUp2_1", Icon(2).name);

			Click(GameObject.Find("upgrade2"));
			Assert.Equal("weaponDes2_1", Tex("description").name);
			Assert.Equal("buyDisp", Tex("comprar").name);
			Click(GameObject.Find("comprar"));

			Assert.Equal(300 - 250, PlayerPrefs.GetInt("coins"));
			// Upgrade 2 is bit 2, so the flag becomes 2 and its icon turns to vendido while
			// upgrade 1 keeps its own.
			Assert.Equal(2, PlayerPrefs.GetInt("upgradeW1"));
			Assert.Equal("vendido", Icon(2).name);
			Assert.Equal("weaponUp1_1", Icon(1).name);

			// Upgrade 3 costs more than the 50 left, so the buy button is off and a click changes
			// nothing.
			Click(GameObject.Find("upgrade3"));
			Assert.Equal("buyNoDisp", Tex("comprar").name);
			Click(GameObject.Find("comprar"));
			Assert.Equal(50, PlayerPrefs.GetInt("coins"));
			Assert.Equal(2, PlayerPrefs.GetInt("upgradeW1"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// The glass markers show each upgrade slot's state through its sprite id.
		/// </summary>
		static int Glass(int k) => GameObject.Find("glass" + k).GetComponent<tk2dSprite>().spriteId;
		static string Shown(string item) => GameObject.Find(item).renderer.material.mainTexture.name;
		static string Cost() => GameObject.Find("costCoins").GetComponent<TextMesh>().text;

		static void OpenGlassStore(int coins)
		{
			World.Fresh();
			PlayerPrefs.SetInt("coins", coins);
			Engine.LoadNow("Store2");
			// Two frames let the store read the coins and lay out its first page.
			Engine.RunFrames(2);
		}

		[Fact]
		public void GlassStorePagesToAnUpgradeShowsItsPriceBuysItWithCoinsAndShowsItSoldAfterReload()
		{
			OpenGlassStore(500);
			// One page down shows weapon1 and weapon2 as the two items.
			Click(GameObject.Find("downArrow"));
			Assert.Equal("weapon1", Shown("ItemGeneral1"));
			Assert.Equal("weapon2", Shown("ItemGeneral2"));

			Click(GameObject.Find("upgrade2Item2"));
			Assert.True(GameObject.Find("description022").GetComponent<GUITexture>().enabled);
			// Choosing weapon2's second upgrade shows its description and 300 price and marks
			// glass 5 with sprite 1.
			Assert.Equal("$ 300", Cost());
			Assert.Equal(1, Glass(5));
			Assert.Equal("buyDisp", Tex("buyCoins").name);
			Click(GameObject.Find("buyCoins"));

			Assert.Equal(200, PlayerPrefs.GetInt("coins"));
			Assert.Equal(2, PlayerPrefs.GetInt("upgradeW2"));
			// After a reload and the same page turn, only glass 5 shows the owned sprite 2.
			Engine.LoadNow("Store2");
			Engine.RunFrames(2);
			Click(GameObject.Find("downArrow"));
			Assert.Equal(new[] { 0, 0, 0, 0, 2, 0 }, Enumerable.Range(1, 6).Select(Glass));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GlassTabsNumberSlotsThreeSoSlotUpgradesSaveAndTheOneItemCarrotTabSellsNoSecondRow()
		{
			OpenGlassStore(500);
			// The slots tab's second item is slots1; its third upgrade costs 450 and saves 4 in
			// upgradeBox1.
			Click(GameObject.Find("PestañaSlots"));
			Assert.Equal("slots1", Shown("ItemGeneral2"));
			Click(GameObject.Find("upgrade2Item3"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(500 - 450, PlayerPrefs.GetInt("coins"));
			Assert.Equal(4, PlayerPrefs.GetInt("upgradeBox1"));

			// The second row's screen point is kept, since the carrot tab has one item and no
			// second row to find by name.
			Vector2 row2 = At("upgrade2Item1");
			Click(GameObject.Find("PestañaZanahorias"));
			Assert.Null(GameObject.Find("upgrade2Item1"));
			// Pressing where that row was must leave the buy button off, and buying then spends
			// nothing and writes no flag.
			Input.SetMouse(row2, true); Engine.Step();
			Input.SetMouse(row2, false); Engine.Step();
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(50, PlayerPrefs.GetInt("coins"));
			Assert.Equal(0, PlayerPrefs.GetInt("upgradeC0"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GlassBuyButtonStaysOffWhenCoinsFallShortOrTheUpgradeIsOwnedAndGoesOffAfterABuyOrAPageTurn()
		{
			OpenGlassStore(220);
			// With 220 coins the third upgrade is off, so the buy click leaves upgradeW0 at 0.
			Click(GameObject.Find("upgrade1Item3"));
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(0, PlayerPrefs.GetInt("upgradeW0"));

			Click(GameObject.Find("upgrade1Item1"));
			// Turning the page drops the pending choice, so the buy click spends nothing.
			Click(GameObject.Find("downArrow"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(220, PlayerPrefs.GetInt("coins"));

			Click(GameObject.Find("upArrow"));
			Click(GameObject.Find("upgrade1Item1"));
			// The second buy click is ignored, so coins fall by 100 just once.
			Click(GameObject.Find("buyCoins"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(120, PlayerPrefs.GetInt("coins"));
			Assert.Equal(1, PlayerPrefs.GetInt("upgradeW0"));
			// Re-choosing an owned upgrade keeps the buy button off.
			Click(GameObject.Find("upgrade1Item1"));
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);
		}

		[Fact]
		public void GlassPagingStopsAtEachTabsLastPairAndFollowsSwipesWhileATapOnlyPicks()
		{
			OpenGlassStore(500);
			// Five page turns stop at the weapon tab's last pair, weapon3 and weapon4.
			for (int k = 0; k < 5; k++) Click(GameObject.Find("downArrow"));
			Assert.Equal("weapon4", Shown("ItemGeneral2"));
			// A swipe down 120 pixels pages back to weapon2; one back up pages forward to weapon3.
			Touch(At("upgrade1Item1"), At("upgrade1Item1") + new Vector2(0, -120));
			Assert.Equal("weapon2", Shown("ItemGeneral1"));
			Touch(At("upgrade1Item1"), At("upgrade1Item1") + new Vector2(0, 120));
			Assert.Equal("weapon3", Shown("ItemGeneral1"));

			// A touch that starts and ends at one point picks an upgrade rather than paging,
			// lighting glass 4 and its description.
			Touch(At("upgrade2Item1"), At("upgrade2Item1"));
			Assert.Equal(1, Glass(4));
			Assert.True(GameObject.Find("description041").GetComponent<GUITexture>().enabled);
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);

			// The slots tab has a single pair, so a page down stays on slots0.
			Click(GameObject.Find("PestañaSlots"));
			Click(GameObject.Find("downArrow"));
			Assert.Equal("slots0", Shown("ItemGeneral1"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ExitLeavesForTheMenuOrForTheLevelBeingLoaded()
		{
			OpenGlassStore(0);
			// Both exit targets are registered as empty scenes so the exit can load them here.
			Engine.RegisterScene("MainMenu", () => {});
			Engine.RegisterScene("intermedio", () => {});
			// With no pending level, exit goes to the menu; with one set, it goes to the loading
			// scene.
			LoadScene.SetScene(null);
			Click(GameObject.Find("exit"));
			Assert.Equal("MainMenu", Application.loadedLevelName);

			Engine.LoadNow("Store2");
			Engine.Step();
			LoadScene.SetScene("Level 1.2");
			Click(GameObject.Find("exit"));
			Assert.Equal("intermedio", Application.loadedLevelName);
			// The pending level is static, so it is cleared again before other tests run.
			LoadScene.SetScene(null);
		}

		[Fact]
		public void InAppPurchaseOfACoinPackOnTheCoinsTabIsAnsweredUnpaidAndGivesNoCoins()
		{
			OpenGlassStore(10);
			Assert.Contains("onBillerReady:SUCCESS", Engine.Log);
			// On the coin tab, choosing a pack shows its price in dollars and the buy starts a
			// purchase instead of spending coins.
			Click(GameObject.Find("PestañaRojo"));
			Assert.False(GameObject.Find("MonedasBuy").GetComponent<GUITexture>().enabled);
			Click(GameObject.Find("upgrade1Item2"));
			Assert.Equal("$2USD", Cost());
			Click(GameObject.Find("buyCoins"));
			Assert.Contains("Vamos a comprar coins_pack_2", Engine.Log);
			// An unapproved purchase is logged as failed and adds no coins.
			Assert.Contains("Purchase failed: coins_pack_2", Engine.Log);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Purchase OK"));
			Assert.Equal(10, PlayerPrefs.GetInt("coins"));

			// The billing test hook approves only the next purchase; even a purchase that succeeds
			// leaves coins at 10.
			Unibiller.ApproveNextPurchaseForTest();
			Click(GameObject.Find("upgrade1Item3"));
			Click(GameObject.Find("buyCoins"));
			Assert.Contains("Purchase OK: coins_pack_3", Engine.Log);
			Assert.Contains("Coin pack 3 has now been purchased 1 times.", Engine.Log);
			Assert.Equal(10, PlayerPrefs.GetInt("coins"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TabStoreShowsSavedFlagsAsSoldAndWrapsItsArrows()
		{
			World.Fresh();
			// upgradeW4 at 5 marks upgrades 1 and 3 of weapon4 sold; upgradeBox1 at 2 marks
			// upgrade 2 of slots1.
			PlayerPrefs.SetInt("upgradeW4", 5);
			PlayerPrefs.SetInt("upgradeBox1", 2);
			OpenTabStore(1000);
			// izq from the first weapon wraps round to weapon4.
			Click(GameObject.Find("izq"));
			Assert.Equal("weapon4", Tex("item").name);
			Assert.Equal(new[] { "vendido", "weaponUp2_4", "vendido" }, new[] { 1, 2, 3 }.Select(u => Icon(u).name));
			Click(GameObject.Find("upgrade3"));
			// An owned upgrade cannot be bought again, so choosing it leaves the buy button off.
			Assert.Equal("buyNoDisp", Tex("comprar").name);

			Click(GameObject.Find("slots"));
			Click(GameObject.Find("der"));
			Assert.Equal("slots1", Tex("item").name);
			Assert.Equal(new[] { "slotsUp1_1", "vendido", "slotsUp3_1" }, new[] { 1, 2, 3 }.Select(u => Icon(u).name));
			// der past slots1 wraps back to slots0.
			Click(GameObject.Find("der"));
			Assert.Equal("slots0", Tex("item").name);
		}

		[Fact]
		public void TabSwitchCancelsAPendingChoiceAndTheCarrotTabHidesTheArrows()
		{
			World.Fresh();
			OpenTabStore(1000);
			// Choosing an upgrade tags it upgradeClick and turns the buy button on.
			Click(GameObject.Find("upgrade1"));
			Assert.Equal("upgradeClick", GameObject.Find("upgrade1").tag);
			Assert.Equal("buyDisp", Tex("comprar").name);

			// Switching to the carrot tab clears that tag and the buy button, removes the arrows
			// and the Weapons object and marks only its own tab as tabOver.
			Click(GameObject.Find("carrot"));
			Assert.Equal("Untagged", GameObject.Find("upgrade1").tag);
			Assert.Equal("buyNoDisp", Tex("comprar").name);
			Assert.Null(GameObject.Find("izq"));
			Assert.Null(GameObject.Find("Weapons"));
			Assert.Equal("carrot0", Tex("item").name);
			Assert.Equal(new[] { "tab", "tabOver", "tab" }, new[] { "weapon", "carrot", "slots" }.Select(t => Tex(t).name));

			// Carrot upgrade 3 costs 400 and writes 4 to upgradeC0.
			Click(GameObject.Find("upgrade3"));
			Click(GameObject.Find("comprar"));
			Assert.Equal(4, PlayerPrefs.GetInt("upgradeC0"));
			Assert.Equal(600, PlayerPrefs.GetInt("coins"));
			Assert.Equal("$ 1000", GameObject.Find("userCoins").GetComponent<TextMesh>().text);
		}

		/// <summary>The scroll store; its two frames of items, as its controls hold them.</summary>
		static GameObject[] OpenScrollStore()
		{
			// The controls on the up arrow hold the frames of items, one per tab.
			World.Fresh();
			Engine.LoadNow("StoreScroll");
			Engine.Step();
			return GameObject.Find("up").GetComponent<StoreControls>().frames;
		}

		/// <summary>
		/// Lists whether each child of the frame is drawn, in child order.
		/// </summary>
		static bool[] Rendered(GameObject items) => items.transform.Cast<Transform>().Select(t => t.renderer.enabled).ToArray();

		[Fact]
		public void ScrollStoreArrowsScrollTheFrameToItsNextPointAndTheMaskShowsOnlyTheItemsInside()
		{
			var items = OpenScrollStore();
			// One up press moves the frame to the next point at y 2, where it stops dead and only
			// the middle item is drawn.
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(2f, items[0].transform.position.y);
			Assert.Equal(Vector3.zero, items[0].rigidbody.velocity);
			Assert.Equal(new[] { false, true, false }, Rendered(items[0]));

			// Switching to tab1 turns frame 0 off and puts frame 1 at the origin.
			Click(GameObject.Find("tab1"));
			Assert.False(items[0].activeInHierarchy);
			Assert.Equal(Vector3.zero, items[1].transform.parent.position);
			// A swipe upward of 200 pixels scrolls like the up arrow; down returns to y 0 with the
			// first item drawn.
			Touch(new Vector2(640, 300), new Vector2(640, 500));
			Engine.Run(1f);
			Assert.Equal(2f, items[1].transform.position.y);
			Assert.Equal(new[] { false, true, false }, Rendered(items[1]));
			Click(GameObject.Find("down"));
			Engine.Run(1f);
			Assert.Equal(0f, items[1].transform.position.y);
			Assert.Equal(new[] { true, false, false }, Rendered(items[1]));
		}

		[Fact]
		public void ScrollStopsAtTheEndPointsAndIgnoresPressesWhileMoving()
		{
			var items = OpenScrollStore();
			// Down at y 0 is already at the low end, so the frame stays put.
			Click(GameObject.Find("down"));
			Engine.Run(1f);
			Assert.Equal(0f, items[0].transform.position.y);
			// The second up press arrives while the frame is moving and is ignored, so it stops at
			// y 2, not 4.
			Click(GameObject.Find("up"));
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(2f, items[0].transform.position.y);
			// From 2 one press reaches 4, the top end, where a further press leaves it with only
			// the third item drawn.
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(4f, items[0].transform.position.y);
			Assert.Equal(new[] { false, false, true }, Rendered(items[0]));
		}
	}
}
