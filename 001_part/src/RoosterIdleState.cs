/*
 * Keeps the rooster idle and not immune until the player comes near. Reason uses the same plane
 * distance |dx| + |dz| as the chase state. It switches to Chase only when that distance is under
 * distance2React and the height gap is under height2React. Both bounds are strict, so a player
 * exactly at either limit is ignored.
 */
using UnityEngine;

public class RoosterIdleState : FSMState
{
	public float distance2React;
	public float height2React;
	public GameObject thisRooster;

	public RoosterBehaviour rb;

	public RoosterIdleState(float _distance2React, float _height2React, GameObject _thisRooster)
	{
		distance2React = _distance2React;
		height2React = _height2React;
		thisRooster = _thisRooster;
		stateID = StateID.Idle;
	}
	
	public override void Reason(GameObject player, GameObject rooster)
	{
		float heightD = Mathf.Abs (player.transform.position.y - rooster.transform.position.y);
		float distanceD = Mathf.Abs (player.transform.position.x - 
		                            rooster.transform.position.x) + Mathf.Abs(player.transform.position.z - 
		                     rooster.transform.position.z);
		// Example with height2React 3: a player 2 units higher and 1 unit away on the plane
		// triggers the chase whenever distance2React is above 1.
		if(distanceD < distance2React && heightD < height2React)
		{
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From0to1);
		}
	}

	public override void Act(GameObject player, GameObject npc)
	{
	}


	public override void DoBeforeEntering()
	{
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		rb.immune = false;
		tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
		animator.GetClipByName("rooster_basic_idle");
		animator.Play("rooster_basic_idle");
	}
	public override void DoBeforeLeaving()
	{
	}

}
