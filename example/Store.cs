using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>"Store2": the glass-case store (tabs weapons, carrots, coins, slots; two rows of an item and its three
		/// upgrades behind glass; description and price; buy with coins, coin packs through the billing service; exit), as StoreManager
		/// and its helpers look it up.</summary>
		static void RegisterStore()
		{
			Engine.RegisterScene("Store2", BuildStore2);
		}

		static Texture2D Tex(string name) => new Texture2D { name = name };

		static Texture2D[] Texs(string name, int n)
		{
			var t = new Texture2D[n];
			for (int i = 0; i < n; i++) t[i] = Tex(name + i);
			return t;
		}

		/// <summary>A screen image (GUITexture) at a viewport point; ImgStore scripts size it from their percent fields.</summary>
		static GameObject StoreGui(string name, float x, float y, float z = 1f)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y, z);
			g.transform.localScale = Vector3.zero;
			g.AddComponent<GUITexture>();
			return g;
		}

		/// <summary>A 3D object of the store seen by "CAMERA STORE": a renderer and a collider for the mouse.</summary>
		static GameObject StoreQuad(string name, float x, float y, float z = 0f)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y, z);
			g.AddComponent<MeshRenderer>();
			g.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.2f);
			return g;
		}

		static T Img<T>(GameObject g, float px, float py) where T : ImgStore
		{
			var s = g.AddComponent<T>();
			s.sizePercentX = px;
			s.sizePercentY = py;
			return s;
		}

		static TextMesh Text(string name, float x, float y)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, y, 0f);
			return g.AddComponent<TextMesh>();
		}

		/// <summary>A store's camera "CAMERA STORE" with the saved upgrades, the coins (Shopping) and storeicon's buttons.</summary>
		static GameObject StoreCamera()
		{
			var cam = new GameObject("CAMERA STORE");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<Camera>();
			cam.AddComponent<SaveStoreUpgrade>();
			cam.AddComponent<Shopping>();
			cam.AddComponent<storeicon>();
			return cam;
		}

		static void BuildStore2()
		{
			StoreCamera();

			var mg = new GameObject("StoreManager");
			var sm = mg.AddComponent<StoreManager>();
			sm.weaponsGen = Texs("weapon", 5); sm.wUpgrade1 = Texs("weaponUp1_", 5); sm.wUpgrade2 = Texs("weaponUp2_", 5); sm.wUpgrade3 = Texs("weaponUp3_", 5);
			sm.carrotsGen = Texs("carrot", 1); sm.cUpgrade1 = Texs("carrotUp1_", 1); sm.cUpgrade2 = Texs("carrotUp2_", 1); sm.cUpgrade3 = Texs("carrotUp3_", 1);
			sm.coinsGen = Texs("coins", 1); sm.coUpgrade1 = Texs("coinsUp1_", 1); sm.coUpgrade2 = Texs("coinsUp2_", 1); sm.coUpgrade3 = Texs("coinsUp3_", 1);
			sm.slotsGen = Texs("slots", 2); sm.sUpgrade1 = Texs("slotsUp1_", 2); sm.sUpgrade2 = Texs("slotsUp2_", 2); sm.sUpgrade3 = Texs("slotsUp3_", 2);

			// Descriptions and prices: one DescriptionId per (tab, item, upgrade); frames 0 weapons, 1 carrots, 2 coins, 3 slots.
			var dg = new GameObject("descriptions");
			var dm = dg.AddComponent<DescriptionManager>();
			int[] items = { 5, 1, 1, 2 };
			for (int f = 0; f < 4; f++)
				for (int o = 0; o < items[f]; o++)
					foreach (int u in new[] { 1, 2, 4 })
					{
						var d = StoreGui("description" + f + o + u, 0.5f, 0.12f);
						d.transform.parent = dg.transform;
						d.GetComponent<GUITexture>().pixelInset = new Rect(-300f, -40f, 600f, 80f);
						d.GetComponent<GUITexture>().texture = Tex(d.name);
						d.GetComponent<GUITexture>().enabled = false;
						var id = d.AddComponent<DescriptionId>();
						id.frame = f; id.obj = o; id.upgrade = u;
						id.priceCoins = f == 2 ? u : 100 * u + 50 * o;
						id.priceBills = u;
					}

			sm.userC = Text("userCoinsLabel", -8f, 5f);
			sm.userB = Text("userBillsLabel", -8f, 4.2f);
			sm.costC = Text("costCoins", -7f, -4f);
			sm.costB = Text("costBills", -5f, -4f);
			sm.userCoins = sm.userC;

			sm.generalItem1 = StoreQuad("ItemGeneral1", -6f, 2f);
			sm.generalItem2 = StoreQuad("ItemGeneral2", -6f, -1.5f);
			var ups = new GameObject[6];
			sm.glass = new GameObject[6];
			var glassRoot = new GameObject("Glass");
			for (int i = 0; i < 6; i++)
			{
				bool up = i < 3;
				ups[i] = StoreQuad("upgrade" + (up ? 1 : 2) + "Item" + (i % 3 + 1), -2.5f + 3f * (i % 3), up ? 2f : -1.5f);
				var gl = new GameObject("glass" + (i + 1));
				gl.transform.parent = glassRoot.transform;
				gl.transform.position = ups[i].transform.position + new Vector3(0f, 0f, -0.5f);
				gl.AddComponent<tk2dSprite>();
				sm.glass[i] = gl;
				var sb = ups[i].AddComponent<StoreButton>();
				sb.glass = gl;
				sb.manager = mg;
				sb.animNormal = 0; sb.animFrag = 1; sb.animBrok = 2;
				sb.up = up;
				sb.upgradeId = new[] { 1, 2, 4 }[i % 3];
				sb.dm = dm;
				sb.texMonedas = sm.costC;
				sb.texBilletes = sm.costB;
			}
			sm.upgrade1Item1 = ups[0]; sm.upgrade1Item2 = ups[1]; sm.upgrade1Item3 = ups[2];
			sm.upgrade2Item1 = ups[3]; sm.upgrade2Item2 = ups[4]; sm.upgrade2Item3 = ups[5];

			// The tabs (Flanges); the selected one comes forward (z .4).
			string[] tabs = { "weapons", "carrots", "coins", "slots" };
			string[] tabNames = { "PestañaArmas", "PestañaZanahorias", "PestañaRojo", "PestañaSlots" };
			sm.marcos = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				var t = StoreQuad(tabNames[i], -3f + 3f * i, 4.5f, 0.3f);
				t.GetComponent<BoxCollider>().size = new Vector3(2.5f, 1f, 0.2f);
				var fl = t.AddComponent<Flanges>();
				fl.manager = mg;
				fl.id = tabs[i];
				sm.marcos[i] = t;
			}

			for (int i = 0; i < 2; i++)
			{
				var a = StoreQuad(i == 0 ? "upArrow" : "downArrow", -9f, i == 0 ? 2f : -1.5f);
				var b = a.AddComponent<ButtonUpDown>();
				b.isUp = i == 0;
				b.on = Tex("arrowOn");
				b.off = Tex("arrowOff");
				b.manager = mg;
				if (i == 0) sm.upArrow = a; else sm.downArrow = a;
			}

			var coinIcon = StoreGui("MonedasBuy", 0.6f, 0.06f);
			coinIcon.GetComponent<GUITexture>().pixelInset = new Rect(-20f, -20f, 40f, 40f);
			coinIcon.GetComponent<GUITexture>().texture = Tex("MonedasBuy");
			for (int i = 0; i < 2; i++)
			{
				var b = StoreGui(i == 0 ? "buyCoins" : "buyBills", i == 0 ? 0.7f : 0.85f, 0.06f);
				var ok = Img<OkCancleStore>(b, 10f, 8f);
				ok.isOk = true;
				ok.disp = Tex("buyDisp"); ok.onPress = Tex("buyPress"); ok.noDisp = Tex("buyNoDisp");
				if (i == 0) sm.buyCoins = b.GetComponent<GUITexture>(); else sm.buyBills = b.GetComponent<GUITexture>();
			}

			var exit = StoreGui("exit", 0.95f, 0.92f);
			var ex = Img<ExitButton>(exit, 6f, 8f);
			ex.on = Tex("exitOn");
			ex.off = Tex("exitOff");

			// Swipes up/down page the rows; a tap on a glass case picks it (FingerGestures recognizers on the manager).
			var im = new GameObject("IndexManager");
			im.AddComponent<IndexManager>().manager = mg;
			im.AddComponent<ScreenRaycaster>();
			im.AddComponent<SwipeRecognizer>();
			im.AddComponent<TapRecognizer>();

			new GameObject("Unibill").AddComponent<UnibillNiceStore>();
		}
	}
}
