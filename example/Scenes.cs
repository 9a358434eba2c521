using UnityEngine;

namespace Example
{
	/// <summary>The host's scenes: a builder for each scene name the scripts load (engine scene files are not written).</summary>
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			RegisterMenus();
			RegisterLevels();
			RegisterStore();
			RegisterDialogue();
			RegisterOwnScenes();
		}
	}
}
