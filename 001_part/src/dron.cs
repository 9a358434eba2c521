/*
 * Attaches itself to the player once: each physics step it searches for the object named Player
 * (Clone), and when found moves 3 left and 1.1 below it, becomes its child and removes this
 * component.
 */
using UnityEngine;

public class dron : MonoBehaviour {
	
	GameObject player;
	bool once;
	void FixedUpdate()
	{
		if (player==null){
			player= GameObject.Find("Player (Clone)");
			
		}
		else if (!once){
			transform.position =new Vector3(player.transform.position.x-3,player.transform.position.y-1.1f,player.transform.position.z);
			transform.parent= player.transform;			 
			Destroy(this);
		}
		
	}

}
