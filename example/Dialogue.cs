using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// "Dialogue", loaded additively by InstanceSceneTalk: "CameraText" with the Conversation and, under it
		/// (so the end of the talk removes them all), the two text rows, the background, two name plates, two
		/// portraits, the mini image and the buttons "before", "next", "skip" (SkipAndNext), in front of (z) the
		/// level's HUD. The trigger fills in the lines, names and portraits.
		/// </summary>
		static void RegisterDialogue()
		{
			Engine.RegisterScene("Dialogue", () =>
			{
				var root = new GameObject("CameraText");
				var talk = root.AddComponent<Conversation>();
				talk.limit = 35;
				talk.talkText = Ui(root, "talkText", 0.05f, 0.25f, 0, 0, 21f).AddComponent<GUIText>();
				talk.talkText2 = Ui(root, "talkText2", 0.05f, 0.18f, 0, 0, 21f).AddComponent<GUIText>();
				talk.textBackground = Picture(root, "textBackground", 0.5f, 0.15f, 1f, 0.3f, 20f);
				talk.names = new[] { Picture(root, "name1", 0.2f, 0.33f, 0.2f, 0.06f, 21f), Picture(root, "name2", 0.8f, 0.33f, 0.2f, 0.06f, 21f) };
				talk.characters = new[] { Picture(root, "character1", 0.15f, 0.6f, 0.25f, 0.45f, 21f), Picture(root, "character2", 0.85f, 0.6f, 0.25f, 0.45f, 21f) };
				talk.mini = Picture(root, "mini", 0.5f, 0.6f, 0f, 0f, 21f);
				talk.befo = Button(root, "before", 0.76f, 0.07f);
				talk.nex = Button(root, "next", 0.88f, 0.07f);
				Button(root, "skip", 0.93f, 0.92f);
			});

			GameObject Ui(GameObject root, string name, float x, float y, float w, float h, float z)
			{
				var g = new GameObject(name);
				g.transform.parent = root.transform;
				g.transform.position = new Vector3(x, y, z);
				g.transform.localScale = new Vector3(w, h, 1f);
				return g;
			}

			GUITexture Picture(GameObject root, string name, float x, float y, float w, float h, float z)
			{
				var t = Ui(root, name, x, y, w, h, z).AddComponent<GUITexture>();
				t.texture = new Texture2D { name = name };
				return t;
			}

			GUITexture Button(GameObject root, string name, float x, float y)
			{
				GUITexture t = Picture(root, name, x, y, 0.1f, 0.1f, 22f);
				var b = t.gameObject.AddComponent<SkipAndNext>();
				b.normal = t.texture as Texture2D;
				b.over = new Texture2D { name = name + "_over" };
				b.inactive = new Texture2D { name = name + "_inactive" };
				return t;
			}
		}
	}
}
