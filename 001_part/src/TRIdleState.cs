using UnityEngine;

/// <summary>
/// Idle state for the mole. It hands over to Chase when the player is near, or to Attack when the
/// player is at middle range.
/// </summary>
public class TRIdleState : FSMState
{
	//Variable that measure the distance to react to the player position, start the chase state
	public float distance2React;
	public float distance2Attack;
	
	//Variable that measure the height to react to the player position, start the chase state
	public float height2React;
	public GameObject worm;
	
	//Constructor, the state id is set to idle in the constructor
	public TRIdleState(float _distance2React,float _height2React,GameObject thisWorm,float _distance2Attack)
	{
		distance2React=_distance2React;
		distance2Attack=_distance2Attack;
		height2React=_height2React;
		worm=thisWorm;
		stateID=StateID.Idle;
	}
	
	//Method that check if we need stay in idle or change to other state, CheckTransition is the concrete implementation
	public override void Reason(GameObject player, GameObject character)
	{
		//Get the two dimensional distance form target to the character, only want to measure the height
		float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
				
		//Get the two dimensional distance from target to the character, only want to measure distance
		float distance=Mathf.Abs(player.transform.position.x-character.transform.position.x)+Mathf.Abs(player.transform.position.z-character.transform.position.z);
		
		//If the distance determined less than distance2React, i want make the character chase
		if (distance < distance2React) {
			// Distance is |dx| + |dz|, ignoring y. Player offset (3, 0, 4) gives 7, so with
			// distance2React 8 the mole chases.
			character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From0to1);
		}
		// Middle range is strictly between distance2React and distance2Attack. A distance exactly
		// equal to distance2React fires neither transition.
		if((distance>distance2React)&&(distance<distance2Attack))
			character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From0to2);
	}
	
	//While idle, play the idle animation and enable the audio when the character is visible
	public override void Act(GameObject player, GameObject character)
	{
		tk2dSpriteAnimator animator = character.GetComponentInChildren<tk2dSpriteAnimator>();
		// The idle clip is played again every frame.
		animator.GetClipByName("topo_basic_idle");
		animator.Play("topo_basic_idle");
		
		Renderer rend= character.GetComponentInChildren<Renderer>();
		// Audio is enabled once the sprite is seen by a camera; nothing here disables it again.
		if(rend.isVisible){
			character.audio.enabled=true;
		}
	}
	
	//notrhign on startup
	public override void DoBeforeEntering()
	{
		
	}
	
	//nothing before leaving the state
	public override void DoBeforeLeaving()
	{
		
	}
	
}
