/*
 * Keeps the egg machine idle, playing its move animation, until the player comes within reach;
 * then it switches to producing.
 */
using UnityEngine;

public class EggMacIdleState : FSMState{

	public float distance2React;
	public float height2React;
	public bool isAnimate = false;
	public GameObject thisCharacter;
	
	public EggMacIdleState(float _distance2React, float _height2React, GameObject character)
	{
		distance2React = _distance2React;
		height2React = _height2React;
		thisCharacter = character;
		stateID = StateID.Idle;
	}
	
	
	
	
	//Change to other state(TO Produce)
	public override void Reason(GameObject player, GameObject character)
	{
	
		float dtl = 0;
		float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
		dtl = Mathf.Abs(player.transform.position.x-character.transform.position.x) +
										Mathf.Abs(player.transform.position.z-character.transform.position.z);
		
		// Both limits must hold, and x and z are summed; e.g. with limits 8 and 3, a player 5 away
		// in x, 2 in z and 1 above gives 7 and 1, so From0to1 fires.
		if(dtl < distance2React && height<height2React)
            character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From0to1);//From0to1
	}

	public override void Act(GameObject player , GameObject character)
	{
		
		// isAnimate is never reset, so later entries rely on DoBeforeEntering to restart the
		// animation.
		if(isAnimate == false)
		{
			character.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_move");
			isAnimate = true;
		}
	}
	public override void DoBeforeEntering()
	{
		thisCharacter.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_move");
	}

	public override void DoBeforeLeaving()
	{
	}
	
}
