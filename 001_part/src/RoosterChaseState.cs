/*
 * Walks the rooster toward the player with the NavMeshAgent and decides when to attack. Distance
 * is measured on the ground plane as |dx| + |dz|, and the height gap |dy| is checked separately.
 * Entry clears startDecision and starts the think coroutine. Until that sets startDecision, only a
 * close player triggers a strike; afterwards a far player leads to Align and a dash, and a close
 * one to a strike. inDecision allows one attack choice per visit.
 */
using UnityEngine;

public class RoosterChaseState : FSMState
{
	public float distance2React;
	public float distance2Attack;
	public float height2React;
	public float movementSpeed;
	public float distanceLimit;
	public GameObject thisRooster;


	public RoosterBehaviour rb;
	
	private NavMeshAgent aIAgent;
	public bool inDecision;

	
	public RoosterChaseState(float _distance2React, float _distance2Attack, float _height2React, 
	                          float _movementSpeed, NavMeshAgent _aIAgent, GameObject _thisRooster, float _distanceLimitAttack)
	{
		distance2React = _distance2React;
		distance2Attack = _distance2Attack;
		distanceLimit = _distanceLimitAttack;
		height2React = _height2React;
		movementSpeed = _movementSpeed;
		aIAgent = _aIAgent;
		thisRooster = _thisRooster;
		stateID = StateID.Chase;
	}
	
	public override void Reason(GameObject player, GameObject rooster)
	{
		float heightD = Mathf.Abs (player.transform.position.y - rooster.transform.position.y);

		// Example: a player 3 units to the right and 2 deep away gives distanceD = 5, the same as
		// a player 5 units straight to the right.
		float distanceD = Mathf.Abs (player.transform.position.x - 
		                             rooster.transform.position.x) + Mathf.Abs(player.transform.position.z - 
		                                                                       rooster.transform.position.z);
		// Too far on the plane while near in height returns to Idle; a player at a very different
		// height is not dropped here.
		if(heightD < height2React && distanceD > distance2React)
		{
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From1to0);
	
		}
		// A close player is struck at once, before the think timer runs out; startDecision is set
		// so this branch cannot fire again this visit.
		if(distanceD <= distance2Attack && !rb.startDecision)
		{
			Debug.Log ("Attack cercano sin tiempo");
			rb.startDecision = true;
			inDecision = true;
			rb.idAttack = 1;
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From1to4);
		}
		if(!inDecision)
		{
			// Past distanceLimit (5 by default) after the think wait, the rooster aligns for a
			// dash. Between distance2Attack and distanceLimit it keeps chasing.
			if(distanceD > distanceLimit && rb.startDecision)
			{
				inDecision = true;
				rb.startDecision = false;
				rb.idAttack = 2;
				rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From1to5);
				
			}
			else if(distanceD <= distance2Attack && rb.startDecision)
			{
				Debug.Log ("Attack cercano");
				rb.startDecision = false;
				inDecision = true;
				rb.idAttack = 1;
				rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From1to4);
			}
		}
		
	}

	public override void Act(GameObject player, GameObject rooster)
	{
		//ROOSTER FACE PLAYER
		
		if (player.transform.position.x != rooster.transform.position.x)
		{
			if(player.transform.position.x > rooster.transform.position.x)
			{
				if(rooster.transform.localScale.x < 0)
				{
					rooster.transform.localScale = new Vector3(-rooster.transform.localScale.x,rooster.transform.localScale.y,
					                                                   rooster.transform.localScale.z);
				}
			}
			else
			{
				if(rooster.transform.localScale.x > 0)
				{
					rooster.transform.localScale = new Vector3(-rooster.transform.localScale.x,rooster.transform.localScale.y,
					                                                   rooster.transform.localScale.z);
				}
			}
		}
		// The destination is refreshed every frame so the path follows a moving player.
		aIAgent.SetDestination(player.transform.position);
		tk2dSpriteAnimator animator = rooster.GetComponentInChildren<tk2dSpriteAnimator>();
		animator.GetClipByName("rooster_basic_walk");
		animator.Play("rooster_basic_walk");
	}



	public override void DoBeforeEntering()
	{
		tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
		thisRooster.GetComponent<BoxCollider>().enabled = true;
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		rb.immune = false;
		inDecision = false;
		rb.startDecision = false;

		animator.GetClipByName("rooster_basic_walk");
		animator.Play("rooster_basic_walk");
		aIAgent.Resume();
		rb.StartCoroutine("think");
	}
	public override void DoBeforeLeaving()
	{
		aIAgent.velocity = Vector3.zero;
		aIAgent.Stop();
	}
}
