using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests
	{
		static void Click(GameObject g)
		{
			Vector3 p;
			var gt = g.GetComponent<GUITexture>();
			if (gt != null) { Rect r = gt.GetScreenRect(); p = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0); }
			else p = Camera.main.WorldToScreenPoint(g.transform.position);
			Input.SetMouse(new Vector2(p.x, p.y), true); Engine.Step();
			Input.SetMouse(new Vector2(p.x, p.y), false); Engine.Step();
		}

		static void Touch(Vector2 from, Vector2 to)
		{
			Input.SetTouches(new Touch(0, from, TouchPhase.Began)); Engine.Step();
			Input.SetTouches(new Touch(0, to, TouchPhase.Moved)); Engine.Step();
			Input.SetTouches(new Touch(0, to, TouchPhase.Ended)); Engine.Step();
			Input.SetTouches(); Engine.Step();
		}

		static Vector2 At(string name) { Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position); return new Vector2(p.x, p.y); }

		static Texture2D[] Texs(string name, int n) => Enumerable.Range(0, n).Select(i => new Texture2D { name = name + i }).ToArray();

		static GameObject Gui(string name, float x, float y, float z = 1f)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y, z);
			g.transform.localScale = Vector3.zero;
			g.AddComponent<GUITexture>();
			return g;
		}

		static T Img<T>(GameObject g) where T : ImgStore
		{
			var s = g.AddComponent<T>();
			s.sizePercentX = 10f; s.sizePercentY = 10f;
			return s;
		}

		/// <summary>The tab store: tabs weapon/carrot/slots over item groups (ManagerIDObjects), arrows, three upgrade buttons, buy.</summary>
		static void BuildTabStore()
		{
			Engine.Build(() =>
			{
				var cam = new GameObject("CAMERA STORE");
				cam.AddComponent<SaveStoreUpgrade>(); cam.AddComponent<Shopping>(); cam.AddComponent<storeicon>();
				var master = cam.AddComponent<StoreMaster>();
				master.userCoins = new GameObject("userCoins").AddComponent<TextMesh>();
				Img<ImgStore>(Gui("item", 0.3f, 0.6f));
				Img<ImgStore>(Gui("itemName", 0.3f, 0.4f));
				Gui("description", 0.85f, 0.5f);
				var ok = Img<OkCancleStore>(Gui("comprar", 0.85f, 0.2f));
				ok.isOk = true; ok.disp = new Texture2D { name = "disp" }; ok.onPress = new Texture2D(); ok.noDisp = new Texture2D { name = "noDisp" };
				for (int u = 1; u <= 3; u++)
				{
					var b = Gui("upgrade" + u, 0.6f, 0.9f - 0.2f * u);
					Img<Upgrade>(b).upgradeId = u == 3 ? 4 : u;
					Gui("icon", 0f, 0f).transform.parent = b.transform;
				}
				var contenedor = Gui("contenedor", 0.5f, 0.5f, 0f);
				int[] counts = { 5, 1, 2 };
				var groups = new GameObject[3];
				for (int k = 0; k < 3; k++)
				{
					groups[k] = new GameObject(new[] { "Weapons", "Carrots", "Slots" }[k]);
					var m = groups[k].AddComponent<ManagerIDObjects>();
					int n = counts[k];
					m.idObject = k == 2 ? 3 : k;
					m.images = Texs("image" + k, n); m.textos = Texs("name" + k, n);
					m._0upImg = Texs("up0img", n); m._0upDes = Texs("up0des", n); m._0upMoney = Enumerable.Range(0, n).Select(i => 100 + i).ToArray();
					m._1upImg = Texs("up1img", n); m._1upDes = Texs("up1des", n); m._1upMoney = Enumerable.Range(0, n).Select(i => 200 + i).ToArray();
					m._2upImg = Texs("up2img", n); m._2upDes = Texs("up2des", n); m._2upMoney = Enumerable.Range(0, n).Select(i => 400 + i).ToArray();
					m.normalUpg = new Texture2D { name = "normalUpg" }; m.overUpg = new Texture2D { name = "overUpg" }; m.vendido = new Texture2D { name = "vendido" };
				}
				var arrows = new GameObject[2];
				for (int a = 0; a < 2; a++)
				{
					arrows[a] = Gui(a == 0 ? "izq" : "der", a == 0 ? 0.1f : 0.45f, 0.5f);
					var f = Img<FlechaIzDer>(arrows[a]);
					f.isDer = a == 1; f.weapons = groups[0]; f.carrot = groups[1]; f.slots = groups[2];
				}
				var tabs = new[] { "weapon", "carrot", "slots" }.Select((t, i) => Gui(t, 0.2f + 0.2f * i, 0.9f)).ToArray();
				foreach (var t in tabs)
				{
					var p = Img<storePrincipalButtons>(t);
					p.weapons = groups[0]; p.carrot = groups[1]; p.slots = groups[2];
					p.contenedor = contenedor; p.w = tabs[0]; p.c = tabs[1]; p.s = tabs[2];
					p.izq = arrows[0]; p.der = arrows[1];
					p.normal = new Texture2D { name = "tab" }; p.Over = new Texture2D { name = "tabOver" }; p.fondoPestaña = new Texture2D { name = "fondo" };
				}
			});
			Engine.Step();
		}

		static Texture Tex(string name) => GameObject.Find(name).GetComponent<GUITexture>().texture;
		static Texture Icon(int u) => GameObject.Find("upgrade" + u).transform.GetChild(0).GetComponent<GUITexture>().texture;

		[Fact]
		public void TabStoreBrowsesAWeaponBuysItsUpgradeWithCoinsAndShowsItSold()
		{
			World.Fresh();
			PlayerPrefs.SetInt("coins", 500);
			BuildTabStore();
			Assert.Equal("image00", Tex("item").name);
			Click(GameObject.Find("der"));
			Assert.Equal("image01", Tex("item").name);
			Assert.Equal("up1img1", Icon(2).name);

			Click(GameObject.Find("upgrade2"));
			Assert.Equal("up1des1", Tex("description").name);
			Assert.Equal("disp", Tex("comprar").name);
			Click(GameObject.Find("comprar"));

			Assert.Equal(500 - 201, PlayerPrefs.GetInt("coins"));
			Assert.Equal(2, PlayerPrefs.GetInt("upgradeW1"));
			Assert.Equal("vendido", Icon(2).name);
			Assert.Equal("up0img1", Icon(1).name);
			Assert.Empty(Engine.Errors);
		}
		static int Glass(int k) => GameObject.Find("glass" + k).GetComponent<tk2dSprite>().spriteId;
		static string Shown(string item) => GameObject.Find(item).renderer.material.mainTexture.name;
		static string Cost() => GameObject.Find("costCoins").GetComponent<TextMesh>().text;

		static void OpenGlassStore(int coins)
		{
			World.Fresh();
			PlayerPrefs.SetInt("coins", coins);
			Engine.LoadNow("Store2");
			Engine.RunFrames(2);
		}

		[Fact]
		public void GlassStorePagesToAnUpgradeShowsItsPriceBuysItWithCoinsAndShowsItSoldAfterReload()
		{
			OpenGlassStore(500);
			Click(GameObject.Find("downArrow"));
			Assert.Equal("weapon1", Shown("ItemGeneral1"));
			Assert.Equal("weapon2", Shown("ItemGeneral2"));

			Click(GameObject.Find("upgrade2Item2"));
			Assert.True(GameObject.Find("description022").GetComponent<GUITexture>().enabled);
			Assert.Equal("$ 300", Cost());
			Assert.Equal(1, Glass(5));
			Assert.Equal("buyDisp", Tex("buyCoins").name);
			Click(GameObject.Find("buyCoins"));

			Assert.Equal(200, PlayerPrefs.GetInt("coins"));
			Assert.Equal(2, PlayerPrefs.GetInt("upgradeW2"));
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
			Click(GameObject.Find("PestañaSlots"));
			Assert.Equal("slots1", Shown("ItemGeneral2"));
			Click(GameObject.Find("upgrade2Item3"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(500 - 450, PlayerPrefs.GetInt("coins"));
			Assert.Equal(4, PlayerPrefs.GetInt("upgradeBox1"));

			Vector2 row2 = At("upgrade2Item1");
			Click(GameObject.Find("PestañaZanahorias"));
			Assert.Null(GameObject.Find("upgrade2Item1"));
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
			Click(GameObject.Find("upgrade1Item3"));
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(0, PlayerPrefs.GetInt("upgradeW0"));

			Click(GameObject.Find("upgrade1Item1"));
			Click(GameObject.Find("downArrow"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(220, PlayerPrefs.GetInt("coins"));

			Click(GameObject.Find("upArrow"));
			Click(GameObject.Find("upgrade1Item1"));
			Click(GameObject.Find("buyCoins"));
			Click(GameObject.Find("buyCoins"));
			Assert.Equal(120, PlayerPrefs.GetInt("coins"));
			Assert.Equal(1, PlayerPrefs.GetInt("upgradeW0"));
			Click(GameObject.Find("upgrade1Item1"));
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);
		}

		[Fact]
		public void GlassPagingStopsAtEachTabsLastPairAndFollowsSwipesWhileATapOnlyPicks()
		{
			OpenGlassStore(500);
			for (int k = 0; k < 5; k++) Click(GameObject.Find("downArrow"));
			Assert.Equal("weapon4", Shown("ItemGeneral2"));
			Touch(At("upgrade1Item1"), At("upgrade1Item1") + new Vector2(0, -120));
			Assert.Equal("weapon2", Shown("ItemGeneral1"));
			Touch(At("upgrade1Item1"), At("upgrade1Item1") + new Vector2(0, 120));
			Assert.Equal("weapon3", Shown("ItemGeneral1"));

			Touch(At("upgrade2Item1"), At("upgrade2Item1"));
			Assert.Equal(1, Glass(4));
			Assert.True(GameObject.Find("description041").GetComponent<GUITexture>().enabled);
			Assert.Equal("buyNoDisp", Tex("buyCoins").name);

			Click(GameObject.Find("PestañaSlots"));
			Click(GameObject.Find("downArrow"));
			Assert.Equal("slots0", Shown("ItemGeneral1"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ExitLeavesForTheMenuOrForTheLevelBeingLoaded()
		{
			OpenGlassStore(0);
			Engine.RegisterScene("MainMenu", () => {});
			Engine.RegisterScene("intermedio", () => {});
			LoadScene.SetScene(null);
			Click(GameObject.Find("exit"));
			Assert.Equal("MainMenu", Application.loadedLevelName);

			Engine.LoadNow("Store2");
			Engine.Step();
			LoadScene.SetScene("Level 1.2");
			Click(GameObject.Find("exit"));
			Assert.Equal("intermedio", Application.loadedLevelName);
			LoadScene.SetScene(null);
		}

		[Fact]
		public void InAppPurchaseOfACoinPackOnTheCoinsTabIsAnsweredUnpaidAndGivesNoCoins()
		{
			OpenGlassStore(10);
			Assert.Contains("onBillerReady:SUCCESS", Engine.Log);
			Click(GameObject.Find("PestañaRojo"));
			Assert.False(GameObject.Find("MonedasBuy").GetComponent<GUITexture>().enabled);
			Click(GameObject.Find("upgrade1Item2"));
			Assert.Equal("$2USD", Cost());
			Click(GameObject.Find("buyCoins"));
			Assert.Contains("Vamos a comprar coins_pack_2", Engine.Log);
			Assert.Contains("Purchase failed: coins_pack_2", Engine.Log);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Purchase OK"));
			Assert.Equal(10, PlayerPrefs.GetInt("coins"));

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
			PlayerPrefs.SetInt("coins", 1000);
			PlayerPrefs.SetInt("upgradeW4", 5);
			PlayerPrefs.SetInt("upgradeBox1", 2);
			BuildTabStore();
			Click(GameObject.Find("izq"));
			Assert.Equal("image04", Tex("item").name);
			Assert.Equal(new[] { "vendido", "up1img4", "vendido" }, new[] { 1, 2, 3 }.Select(u => Icon(u).name));
			Click(GameObject.Find("upgrade3"));
			Assert.Equal("noDisp", Tex("comprar").name);

			Click(GameObject.Find("slots"));
			Click(GameObject.Find("der"));
			Assert.Equal("image21", Tex("item").name);
			Assert.Equal(new[] { "up0img1", "vendido", "up2img1" }, new[] { 1, 2, 3 }.Select(u => Icon(u).name));
			Click(GameObject.Find("der"));
			Assert.Equal("image20", Tex("item").name);
		}

		[Fact]
		public void TabSwitchCancelsAPendingChoiceAndTheCarrotTabHidesTheArrows()
		{
			World.Fresh();
			PlayerPrefs.SetInt("coins", 1000);
			BuildTabStore();
			Click(GameObject.Find("upgrade1"));
			Assert.Equal("upgradeClick", GameObject.Find("upgrade1").tag);
			Assert.Equal("disp", Tex("comprar").name);

			Click(GameObject.Find("carrot"));
			Assert.Equal("Untagged", GameObject.Find("upgrade1").tag);
			Assert.Equal("noDisp", Tex("comprar").name);
			Assert.Null(GameObject.Find("izq"));
			Assert.Null(GameObject.Find("Weapons"));
			Assert.Equal("image10", Tex("item").name);
			Assert.Equal(new[] { "tab", "tabOver", "tab" }, new[] { "weapon", "carrot", "slots" }.Select(t => Tex(t).name));

			Click(GameObject.Find("upgrade3"));
			Click(GameObject.Find("comprar"));
			Assert.Equal(4, PlayerPrefs.GetInt("upgradeC0"));
			Assert.Equal(600, PlayerPrefs.GetInt("coins"));
			Assert.Equal("$ 1000", GameObject.Find("userCoins").GetComponent<TextMesh>().text);
		}

		/// <summary>The scroll store: tabs (SelectFrame) over two frames of items (ScrollItems), up/down controls, a mask (SetItemRender).</summary>
		static GameObject[] BuildScrollStore()
		{
			var items = new GameObject[2];
			Engine.Build(() =>
			{
				var cam = new GameObject("Main Camera") { tag = "MainCamera" };
				cam.AddComponent<Camera>();
				cam.transform.position = new Vector3(0, 0, -10);
				new GameObject("PosicionFrame");
				var mask = new GameObject("Mask");
				mask.AddComponent<SetItemRender>();
				var box = mask.AddComponent<BoxCollider>();
				box.isTrigger = true; box.size = new Vector3(4, 3, 1);
				var manager = new GameObject("Controls");
				for (int f = 0; f < 2; f++)
				{
					var frame = new GameObject("Frame" + f);
					frame.transform.position = new Vector3(f * 30, 0, 0);
					items[f] = new GameObject("Items" + f);
					items[f].transform.parent = frame.transform;
					items[f].transform.localPosition = Vector3.zero;
					var rb = items[f].AddComponent<Rigidbody>();
					rb.useGravity = false;
					var scroll = items[f].AddComponent<ScrollItems>();
					scroll.y = 5f;
					scroll.points = new GameObject[3];
					for (int k = 0; k < 3; k++)
					{
						scroll.points[k] = new GameObject("point" + k);
						scroll.points[k].transform.parent = frame.transform;
						scroll.points[k].transform.localPosition = new Vector3(0, 2 * k, 0);
						var it = new GameObject(k == 0 ? "ItemGeneral" : "ItemRegular");
						it.transform.parent = items[f].transform;
						it.transform.localPosition = new Vector3(0, -2 * k, 0);
						it.AddComponent<MeshRenderer>().enabled = k == 0;
						it.AddComponent<BoxCollider>().size = Vector3.one * 0.8f;
					}
					if (f == 1) frame.SetActive(false);
					var tab = new GameObject("tab" + f);
					tab.transform.position = new Vector3(-6, 4 - 2 * f, 0);
					tab.AddComponent<BoxCollider>();
					var sf = tab.AddComponent<SelectFrame>();
					sf.id = f; sf.manager = manager;
				}
				for (int c = 0; c < 2; c++)
				{
					var arrow = new GameObject(c == 0 ? "up" : "down");
					arrow.transform.parent = manager.transform;
					arrow.transform.position = new Vector3(6, c == 0 ? 2 : -2, 0);
					arrow.AddComponent<BoxCollider>();
					var sc = arrow.AddComponent<StoreControls>();
					sc.isUp = c == 0;
					sc.frames = items;
					if (c == 0) arrow.AddComponent<SwipeRecognizer>();
				}
			});
			Engine.Step();
			return items;
		}

		static bool[] Rendered(GameObject items) => items.transform.Cast<Transform>().Select(t => t.renderer.enabled).ToArray();

		[Fact]
		public void ScrollStoreArrowsScrollTheFrameToItsNextPointAndTheMaskShowsOnlyTheItemsInside()
		{
			World.Fresh();
			var items = BuildScrollStore();
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(2f, items[0].transform.position.y);
			Assert.Equal(Vector3.zero, items[0].rigidbody.velocity);
			Assert.Equal(new[] { false, true, false }, Rendered(items[0]));

			Click(GameObject.Find("tab1"));
			Assert.False(items[0].activeInHierarchy);
			Assert.Equal(Vector3.zero, items[1].transform.parent.position);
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
			World.Fresh();
			var items = BuildScrollStore();
			Click(GameObject.Find("down"));
			Engine.Run(1f);
			Assert.Equal(0f, items[0].transform.position.y);
			Click(GameObject.Find("up"));
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(2f, items[0].transform.position.y);
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Click(GameObject.Find("up"));
			Engine.Run(1f);
			Assert.Equal(4f, items[0].transform.position.y);
			Assert.Equal(new[] { false, false, true }, Rendered(items[0]));
		}
	}
}
