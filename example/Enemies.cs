using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>A chicken enemy as a level holds it.</summary>
		public static GameObject Chicken()
		{
			return Engine.Prefab("chicken", c => { });
		}
	}
}
