using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void RegisterMenus()
		{
		}
	}
}
