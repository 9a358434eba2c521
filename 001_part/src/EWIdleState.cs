/*
 * Waits for the player to come near and then starts the worm's chase. Reason fires From0to1 when
 * the player's x plus z distance is under distance2React and the height gap is under height2React.
 * Act keeps the idle clip playing and enables the worm's audio only while its renderer is visible.
 */
using UnityEngine;

public class EWIdleState : FSMState {

	public float distance2React;
	public float height2React;
	public GameObject worm;


	public EWIdleState(float _distance2React, float _height2React, GameObject thisWorm)
	{
		distance2React = _distance2React;
		height2React = _height2React;
		worm = thisWorm;

		stateID = StateID.Idle;
	}

	public override void Reason(GameObject player, GameObject character)
	{

		float vertDistanceToPlayer = Mathf.Abs(player.transform.position.y - character.transform.position.y);
		float distanceToPlayer = Mathf.Abs(player.transform.position.x - character.transform.position.x) + Mathf.Abs(player.transform.position.z - character.transform.position.z);

		if(distanceToPlayer < distance2React && vertDistanceToPlayer < height2React)
		{
			character.GetComponent<WormBehaviour>().SetTransition(Transition.From0to1);
		}
		
	}

	public override void Act(GameObject player, GameObject character)
	{
		tk2dSpriteAnimator animator = character.GetComponentInChildren<tk2dSpriteAnimator>();
		tk2dSpriteAnimationClip idleAnimClip = animator.GetClipByName("topo_basic_idle");
		animator.Play("topo_basic_idle");

		Renderer renderer = character.GetComponentInChildren<Renderer>();
		// isVisible is true while any camera renders the worm, so worms off screen have their
		// audio disabled.
		if(renderer.isVisible == true)
		{
			character.audio.enabled = true;
			if(animator.CurrentFrame == 21 && animator.CurrentClip.name == "topo_basic_idle")
			{
				SoundManager soundManager = worm.GetComponent<SoundManager>();
			}
		}
		else{ character.audio.enabled = false;}



	}

	public override void DoBeforeEntering()
	{
		
	}

	public override void DoBeforeLeaving()
	{
	
	}

}
