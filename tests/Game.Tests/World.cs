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
			Example.Scenes.RegisterAll();
		}
	}
}
