/*
 * Holds the player still for three seconds the first time it enters this trigger grounded.
 * OnTriggerEnter checks for the object named Player (Clone), plays the idle clip, disables its
 * input and starts ToDestroy, which after the wait plays the run clip, re-enables input and
 * removes this component.
 */
using UnityEngine;
using System.Collections;

public class stop : MonoBehaviour {
	PlayerInputs player;
	tk2dSpriteAnimator animator;
	bool once;
	
	void Start () {
		animator= gameObject.GetComponentInChildren<tk2dSpriteAnimator>();		
	}
	
	void Update () {
		
	}
	void OnTriggerEnter (Collider obj)
	{
		if(obj.gameObject.name == "Player (Clone)") {
			Debug.Log("Entro aqui");
			player= obj.GetComponent<PlayerInputs>();
			if (obj.GetComponent<PlayerPhysics>().grounded && !once){
				player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_idle");
				obj.GetComponent<PlayerInputs>().enabled = false;
				StartCoroutine("ToDestroy");
				// once keeps later entries during the wait from starting the hold again.
				once=true;
			}			
		}
	}
	IEnumerator ToDestroy()
	{	 
		yield return new WaitForSeconds(3f);
		player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
		player.GetComponent<PlayerInputs>().enabled = true;
		Destroy(this);
	}
}
