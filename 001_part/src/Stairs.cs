using UnityEngine;

/// <summary>
/// Turns the player toward this stair's side every frame it stays inside, by flipping the sprite's
/// x scale.
/// </summary>
public class Stairs : MonoBehaviour 
{
	public string side;
	
	void OnTriggerStay(Collider obj) 
	{
		//Si toca el player
		if(obj.gameObject.tag == "Player") 
		{
			tk2dSprite sr =  obj.GetComponentInChildren<tk2dSprite>();
			
			//Cambiamos el sentido del player segun el lado en el que esta la escalera y dependiendo 
			//de el lado en el que esta la escalera el player mira hacía la izquierda o a la derecha
			if(side == "right") {
				obj.GetComponent<PlayerInputs>().lookingDirection = "right";
				obj.GetComponent<PlayerInputs>().stairOri = "right";
				// A scale of 0.7 is used on both sides; only the sign of x changes.
				sr.scale = new Vector3(0.7f,0.7f,1);
			}
			else if(side == "left") {
				obj.GetComponent<PlayerInputs>().lookingDirection = "left";
				obj.GetComponent<PlayerInputs>().stairOri = "left";
				sr.scale = new Vector3(-0.7f,0.7f,1);
			}
		}
	}
}
