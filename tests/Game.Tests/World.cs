using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh engine world with the example's scenes registered and a clean preference store.</summary>
	public static class World
	{
		public static void Fresh()
		{
			Engine.Echo = false;
			Engine.Reset();
			Random.InitState(1);
			// The game's statics start as in a new run.
			GameManager.pausegame = false;
			levelGUI.pauselevel = false;
			LoadScene.SetScene(null);
			ActivePortal.active = false;
			staticGesture.pressButtonTouch = false;
			JoyPad.currTouch = 0;
			Example.Scenes.RegisterAll();
			PlayerPrefs.SetInt("cut", 1);   // as for a player who has seen the levels' intro comics
		}
	}
}
