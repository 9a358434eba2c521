/*
 * Holds the rooster still after an attack or hit until the rest coroutine ends the pause, then
 * returns to Idle. Entry plays the breathing sound and the rest clip, re-enables the box collider,
 * and clears immune and the tint.
 */
using UnityEngine;

public class RoosterRestState : FSMState
{
	public GameObject thisRooster;

	private RoosterBehaviour rb;
	
	public RoosterRestState(GameObject _thisRooster)
	{
		thisRooster = _thisRooster;
		stateID = StateID.Rest;

	}
	
	public override void Reason(GameObject player, GameObject rooster)
	{
		if(rb.startRest)
		{
			Debug.Log ("DEje de descansar");
			rooster.GetComponent<RoosterBehaviour> ().SetTransition (Transition.From7to0);
			// startRest is cleared on leaving so the next Rest waits the full tRest again.
			rb.startRest = false;
		}
	}
	
	public override void Act(GameObject player, GameObject rooster)
	{
	}
	
	public override void DoBeforeEntering()
	{
		SoundManager sMan = thisRooster.GetComponent<SoundManager>();
		sMan.soundPlay("Sonido efecto Gallo respiración", 0.2f,false);
		thisRooster.GetComponent<BoxCollider>().enabled = true;
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		rb.immune = false;
		tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
		tk2dSprite sprite = thisRooster.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
		animator.GetClipByName("rooster_basic_rest");
		animator.Play("rooster_basic_rest");


		// If startRest is already set, the coroutine is not restarted and Reason leaves on its
		// first update.
		if(!rb.startRest)
		{
			rb.StartCoroutine("rest");
		}
		
	}
	public override void DoBeforeLeaving()
	{

	}
}
