using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: the host's scenes and commands take a player from the menu into a level.</summary>
	public class StartTests
	{
		/// <summary>Clicks the middle of a GUITexture as the host's "click X Y" does; returns the scenes loaded meanwhile.</summary>
		static List<string> Click(string guiName, int after = 0)
		{
			Rect r = GameObject.Find(guiName).guiTexture.GetScreenRect();
			var seen = new List<string>();
			Example.Program.Run(new[] { "click", (r.x + r.width / 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
				(r.y + r.height / 2).ToString(System.Globalization.CultureInfo.InvariantCulture) });
			seen.Add(Application.loadedLevelName);
			for (int i = 0; i < after; i++)
			{
				Engine.Step();
				if (seen[seen.Count - 1] != Application.loadedLevelName) seen.Add(Application.loadedLevelName);
			}
			return seen;
		}

		[Fact]
		public void FromTheMainMenuPlayThenLevel11ReachesTheLevelThroughTheLoadingScreenWithThePlayer()
		{
			World.Fresh();
			Engine.LoadNow("MainMenu");
			Engine.Step();
			Assert.Contains("texture play ", Example.Program.Look());

			Assert.Equal("MainMenu", Click("play")[0]); // the level select comes up additively
			Assert.NotNull(GameObject.Find("level1"));
			List<string> scenes = Click("level1", 60);

			Assert.Contains("intermedio", scenes);
			Assert.Equal("Level 1.1", scenes[scenes.Count - 1]);
			GameObject player = GameObject.Find("Player (Clone)");
			Assert.NotNull(player);
			Assert.Equal(GameObject.Find("PuntoInicio").transform.position.x, player.transform.position.x, 2);
			Assert.Contains("player Player (Clone) at", Example.Program.Look());
		}
	}
}
