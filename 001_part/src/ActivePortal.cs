/*
 * Static flag shared by every instance, set by Teleporter while a teleport runs.
 */
using UnityEngine;

public class ActivePortal : MonoBehaviour 
{
	public static bool active = false;
}
