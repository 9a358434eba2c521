/*
 * Tints the player's child tk2dSprite white while the player is inside this trigger and black once
 * it leaves. Other colliders are only logged on entry.
 */
using UnityEngine;

public class SalamanderSpots : MonoBehaviour 
{
	void OnTriggerEnter(Collider obj) 
	{
		Debug.Log ("Primer paso");
		if (obj.gameObject.tag == "Player") 
		{		
			Debug.Log("Segundo paso" + obj.gameObject.GetComponentInChildren<tk2dSprite>().name);
			obj.gameObject.GetComponentInChildren<tk2dSprite>().color = Color.white;
		}
	}
	
	void OnTriggerExit(Collider obj) 
	{
		if (obj.gameObject.tag == "Player") 
		{
			obj.gameObject.GetComponentInChildren<tk2dSprite>().color = Color.black;
		}
	}
}
