using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Scenes no script loads by name, opened with `load NAME` as the engine's editor opens any scene:
		/// "StoreTabs" (the tab-layout store), "StoreScroll" (the scroll-layout store) and "Animations" (the sprite sheets
		/// and Nice's clips by keys).</summary>
		static void RegisterOwnScenes()
		{
			Engine.RegisterScene("StoreTabs", BuildStoreTabs);
			Engine.RegisterScene("StoreScroll", BuildStoreScroll);
			Engine.RegisterScene("Animations", BuildAnimations);
		}

		/// <summary>"StoreTabs": tabs weapon, carrot and slots over their item groups (ManagerIDObjects: 5 weapons, the fire
		/// carrot, 2 slots), arrows izq/der, the item and its name, three upgrade buttons (1, 2, 4) with their icons, the
		/// description and the buy button "comprar"; the coins under "CAMERA STORE" (storeicon's label, StoreMaster's text).
		/// Screen (1280x720): tabs at (256|448|640, 648), izq (128, 396), der (640, 396), upgrades at (832, 504|360|216),
		/// comprar (1088, 108).</summary>
		static void BuildStoreTabs()
		{
			StoreCamera().AddComponent<StoreMaster>().userCoins = Text("userCoins", -8f, 5f);

			var contenedor = StoreGui("contenedor", 0.5f, 0.5f, 0f);
			Img<ImgStore>(contenedor, 95f, 70f);
			Img<ImgStore>(StoreGui("item", 0.3f, 0.55f), 25f, 35f);
			Img<ImgStore>(StoreGui("itemName", 0.3f, 0.25f), 25f, 8f);
			Img<ImgStore>(StoreGui("description", 0.85f, 0.55f), 25f, 40f);
			var ok = Img<OkCancleStore>(StoreGui("comprar", 0.85f, 0.15f), 12f, 10f);
			ok.isOk = true;
			ok.disp = Tex("buyDisp"); ok.onPress = Tex("buyPress"); ok.noDisp = Tex("buyNoDisp");
			for (int u = 1; u <= 3; u++)
			{
				var b = StoreGui("upgrade" + u, 0.65f, 0.9f - 0.2f * u);
				Img<Upgrade>(b, 12f, 15f).upgradeId = u == 3 ? 4 : u;
				// The icon (the upgrade's picture) has no area of its own, so clicks reach the button it stands on.
				StoreGui("icon" + u, 0f, 0f).transform.parent = b.transform;
			}

			// The groups: idObject is storeicon's frame (0 weapons, 1 carrots, 3 boxes); prices grow by item.
			string[] kinds = { "weapon", "carrot", "slots" };
			int[] counts = { 5, 1, 2 };
			var groups = new GameObject[3];
			for (int k = 0; k < 3; k++)
			{
				groups[k] = new GameObject(new[] { "Weapons", "Carrots", "Slots" }[k]);
				var m = groups[k].AddComponent<ManagerIDObjects>();
				string p = kinds[k];
				int n = counts[k];
				m.idObject = k == 2 ? 3 : k;
				m.images = Texs(p, n); m.textos = Texs(p + "Name", n);
				m._0upImg = Texs(p + "Up1_", n); m._0upDes = Texs(p + "Des1_", n); m._0upMoney = new int[n];
				m._1upImg = Texs(p + "Up2_", n); m._1upDes = Texs(p + "Des2_", n); m._1upMoney = new int[n];
				m._2upImg = Texs(p + "Up3_", n); m._2upDes = Texs(p + "Des3_", n); m._2upMoney = new int[n];
				for (int i = 0; i < n; i++)
				{
					m._0upMoney[i] = 100 + 50 * i; m._1upMoney[i] = 200 + 50 * i; m._2upMoney[i] = 400 + 50 * i;
				}
				m.normalUpg = Tex("upgradeNormal"); m.overUpg = Tex("upgradeOver"); m.vendido = Tex("vendido");
			}

			var arrows = new GameObject[2];
			for (int a = 0; a < 2; a++)
			{
				arrows[a] = StoreGui(a == 0 ? "izq" : "der", a == 0 ? 0.1f : 0.5f, 0.55f);
				var f = Img<FlechaIzDer>(arrows[a], 6f, 10f);
				f.isDer = a == 1;
				f.normal = Tex(arrows[a].name); f.over = Tex(arrows[a].name + "Over");
				arrows[a].GetComponent<GUITexture>().texture = f.normal;
				f.weapons = groups[0]; f.carrot = groups[1]; f.slots = groups[2];
			}

			var tabs = new GameObject[3];
			for (int i = 0; i < 3; i++) tabs[i] = StoreGui(kinds[i], 0.2f + 0.15f * i, 0.9f);
			foreach (var t in tabs)
			{
				var b = Img<storePrincipalButtons>(t, 12f, 10f);
				b.weapons = groups[0]; b.carrot = groups[1]; b.slots = groups[2];
				b.contenedor = contenedor; b.w = tabs[0]; b.c = tabs[1]; b.s = tabs[2];
				b.izq = arrows[0]; b.der = arrows[1];
				b.normal = Tex("tab"); b.Over = Tex("tabOver"); b.fondoPestaña = Tex("fondo_" + t.name);
				t.GetComponent<GUITexture>().texture = b.normal;
			}
		}

		/// <summary>"StoreScroll": tabs tab0/tab1 (SelectFrame) over two frames, each a column of items (ItemGeneral on top,
		/// then ItemRegular) on a Rigidbody that ScrollItems moves 2 up or down between its points; the controls up/down
		/// (StoreControls, the swipe recognizer on up), the mask (SetItemRender) that shows only the item inside it, and
		/// "PosicionFrame" where a chosen frame is shown. Screen (1280x720): tab0 (266, 609), tab1 (266, 485), up (1014, 485),
		/// down (1014, 235).</summary>
		static void BuildStoreScroll()
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<Camera>();
			new GameObject("PosicionFrame");
			var mask = new GameObject("Mask");
			mask.AddComponent<SetItemRender>();
			var box = mask.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(4f, 3f, 1f);

			var controls = new GameObject("Controls");
			var items = new GameObject[2];
			for (int f = 0; f < 2; f++)
			{
				var frame = new GameObject("Frame" + f);
				frame.transform.position = new Vector3(30f * f, 0f, 0f);
				items[f] = new GameObject("Items" + f);
				items[f].transform.parent = frame.transform;
				items[f].transform.localPosition = Vector3.zero;
				items[f].AddComponent<Rigidbody>().useGravity = false;
				var scroll = items[f].AddComponent<ScrollItems>();
				scroll.y = 5f;
				scroll.points = new GameObject[3];
				for (int k = 0; k < 3; k++)
				{
					scroll.points[k] = new GameObject("point" + k);
					scroll.points[k].transform.parent = frame.transform;
					scroll.points[k].transform.localPosition = new Vector3(0f, 2f * k, 0f);
					var it = new GameObject(k == 0 ? "ItemGeneral" : "ItemRegular");
					it.transform.parent = items[f].transform;
					it.transform.localPosition = new Vector3(0f, -2f * k, 0f);
					it.AddComponent<MeshRenderer>().enabled = k == 0;
					it.renderer.material.mainTexture = Tex("item" + f + k);
					it.AddComponent<BoxCollider>().size = Vector3.one * 0.8f;
				}
				if (f == 1) frame.SetActive(false);
				var tab = StoreQuad("tab" + f, -6f, 4f - 2f * f);
				tab.GetComponent<BoxCollider>().size = Vector3.one;
				var sf = tab.AddComponent<SelectFrame>();
				sf.id = f;
				sf.manager = controls;
			}
			for (int c = 0; c < 2; c++)
			{
				var arrow = StoreQuad(c == 0 ? "up" : "down", 6f, c == 0 ? 2f : -2f);
				arrow.transform.parent = controls.transform;
				arrow.GetComponent<BoxCollider>().size = Vector3.one;
				var sc = arrow.AddComponent<StoreControls>();
				sc.isUp = c == 0;
				sc.frames = items;
				if (c == 0) arrow.AddComponent<SwipeRecognizer>();
			}
		}

		/// <summary>"Animations": sprite sheets that run by themselves (a character with CharacterTiled, a loop with
		/// PlayerTiled, a still frame with PlayerAnimations) and Nice with the hero's clips, played by keys (NiceAnimations:
		/// Space walk, B attack1, C attack2, V attack3, N hurt, M dead, X run; idle when a clip ends).</summary>
		static void BuildAnimations()
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 1f, -10f);
			cam.AddComponent<Camera>();

			var character = Sheet("character", -6f);
			var ct = character.AddComponent<CharacterTiled>();
			ct.rowNumber = 1; ct.EndRow = 2; ct.totalCells = 6;
			Sheet("tiled", -2f).AddComponent<PlayerTiled>().rowNumber = 2;
			var still = Sheet("still", 2f);
			still.AddComponent<PlayerAnimations>().cuboTextura = still;

			var nice = new GameObject("Nice");
			nice.transform.position = new Vector3(6f, 0f, 0f);
			nice.AddComponent<MeshRenderer>();
			nice.AddComponent<tk2dSprite>();
			nice.AddComponent<tk2dSpriteAnimator>().Library = Prefabs.Player().GetComponentInChildren<tk2dSpriteAnimator>().Library;
			nice.AddComponent<NiceAnimations>();
		}

		/// <summary>A quad showing a sheet texture (4x4 cells) whose material offset picks the cell.</summary>
		static GameObject Sheet(string name, float x)
		{
			var g = new GameObject(name);
			g.transform.position = new Vector3(x, 0f, 0f);
			g.AddComponent<MeshRenderer>().material.mainTexture = Tex(name + "Sheet");
			return g;
		}
	}
}
