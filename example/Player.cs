using UnityEngine;

namespace Example
{
	/// <summary>Prefabs the scenes instantiate, built in code (the engine's prefab files are not written).</summary>
	public static partial class Prefabs
	{
		/// <summary>The player prefab "Player " (tag Player): its clone is "Player (Clone)".</summary>
		public static GameObject Player()
		{
			return Engine.Prefab("Player ", p => { p.tag = "Player"; });
		}
	}
}
