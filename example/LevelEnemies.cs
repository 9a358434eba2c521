using UnityEngine;

namespace Example
{
	/// <summary>The enemies of Levels 1.2-2.3, each in its own room along x and in an ERSpawner group
	/// listed in GameManager.enemy (the game hands them the player), with what their scripts look up by name. An arena's
	/// walls close at the screen's edges around the player at its trigger: its enemies stand within 8 of the trigger.</summary>
	public static partial class Scenes
	{
		static partial void Enemies(int levelnumber)
		{
			static Vector3 At(float x, float y = 0.5f, float z = 0f) => new Vector3(x, y, z);
			float x;
			switch (levelnumber)
			{
			case 1:   // Level 1.2: kamikaze chicken, barrel chicken, armadillo, egg machine
				x = Room(20f); Group("Kamikazes", (Prefabs.KamikazeChicken(), At(x + 10f)));
				x = Room(22f); Group("Barrels", (Prefabs.BarrelChicken(), At(x + 12f)));
				x = Room(20f); Group("Armadillos", (Prefabs.Armadillo(), At(x + 10f)));
				x = Room(22f); Group("EggMachines", (Prefabs.EggMachine(), At(x + 12f)));
				break;
			case 2:   // Level 1.3: worm, mole (in an arena: it digs to beside its walls), eye turret, log door, mini barn
				x = Room(20f); Group("Worms", (Prefabs.Worm(), At(x + 10f)));
				x = Room(24f); Arena("Moles", x + 4f, (Prefabs.Mole(), At(x + 12f)));
				// The eye sits 2.8 up (its coin drops 2.8, to the ground); the boss bar "enemyLife" shows its life.
				x = Room(20f); Group("Eyes", (Prefabs.Eye(), At(x + 10f, 2.8f)));
				// The door and the barn face the player coming from -x.
				x = Room(20f); Group("LogDoors", (Prefabs.LogDoor(), At(x + 10f))).transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
				x = Room(22f); Group("MiniBarns", (Prefabs.MiniBarn(), At(x + 12f))).transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
				break;
			case 3:   // Level 2.1: rooster, ninja rooster, flying rooster
				x = Room(20f); Group("Roosters", (Prefabs.Rooster(), At(x + 10f)));
				x = Room(22f); Group("Ninjas", (Prefabs.NinjaRooster(), At(x + 12f)));
				x = Room(30f); Group("FlyRoosters", (Prefabs.FlyRooster(), At(x + 12f)));   // its planes come for a player within 10
				break;
			case 4:   // Level 2.2: the shooting scarecrow in an arena, the saw running between its marks, the whip scarecrow's pop-up
				x = Room(24f); Arena("Scarecrows", x + 4f, (Prefabs.ScareCrow(), At(x + 12f)));
				x = Room(20f);
				var saw = Group("Saws", (Prefabs.Saw(), At(x + 6f, -0.5f))).GetComponentInChildren<SawBehaviour>();   // rises out of the floor
				saw.posInicial = Marker("posInicial", At(x + 6f));
				saw.posFinal = Marker("posFinal", At(x + 14f));
				// In no group: it makes the scarecrow (at once: its clip plays from the start) and hands it the player.
				x = Room(24f); Enemy(Prefabs.WhipScareCrowSpawner(), At(x + 14f));
				break;
			case 5:   // Level 2.3: the salamander in a dark arena, with its light spot and the lane's z bounds
				x = Room(24f);
				var area = Arena("Salamanders", x + 4f, (Prefabs.Salamander(), At(x + 8f)));
				var spot = Enemy(Prefabs.LightSpot(), At(x + 10f));
				spot.transform.localScale = new Vector3(3f, 1f, 3f);
				area.GetComponentInChildren<SalamanderBehaviour>().lights = new[] { spot };
				Marker("ZWall", At(x + 8f, 0.5f, -3f));
				Marker("ZWall2", At(x + 8f, 0.5f, 3f));
				area.salamanderModule = true;
				area.module = Thing("DarkRoom", At(x + 8f, 2f, 2f));
				area.sceneColor = area.playerColor = Color.white;
				break;
			}
		}
	}
}
