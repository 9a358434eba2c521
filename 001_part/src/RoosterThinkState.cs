/*
 * Lets the rooster stand and weigh an attack when the player is outside strike range. Reason
 * starts one think coroutine per decision. It records in idAttack whether the player is beyond
 * distanceLimit (dash, 2) or between distance2Attack and distanceLimit (close, 1). Once
 * startDecision is set, a close choice goes back to Chase, while a dash choice only clears the
 * flags. A player beyond distance2React before a decision sends the rooster to Idle.
 */
using UnityEngine;

public class RoosterThinkState : FSMState
{
	public float distance2React;
	public float height2React;
	public float distanceLimit;
	public float distance2Attack;
	public GameObject thisRooster;

	private RoosterBehaviour rb;
	private bool thinking;
	
	public RoosterThinkState(float _distance2React, float _height2React, 
	                         GameObject _thisRooster, float _distanceLimitAttack, float _distance2Attack)
	{
		distance2React = _distance2React;
		height2React = _height2React;
		thisRooster = _thisRooster;
		distanceLimit = _distanceLimitAttack;
		distance2Attack = _distance2Attack;
		stateID = StateID.Think;
	}

	public override void Reason(GameObject player, GameObject rooster)
	{
		float heightD = Mathf.Abs (player.transform.position.y - rooster.transform.position.y);
		float distanceD = Mathf.Abs (player.transform.position.x - 
		                             rooster.transform.position.x) + Mathf.Abs(player.transform.position.z - 
		                                                                       rooster.transform.position.z);
		if(distanceD > distance2React && !rb.startDecision)
		{
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From2to0);
		}
		else if(distanceD > distanceLimit && distanceD < distance2React && !rb.startDecision)
		{
			// One think coroutine runs until its decision is taken; it waits tThink and then sets
			// startDecision.
			if(!thinking)
			{
				thinking = true;
				rb.StartCoroutine("think");
			}
			rb.idAttack = 2;
		}
		else if(distanceD < distanceLimit && distanceD > distance2Attack && !rb.startDecision)
		{
			if(!thinking)
			{
				thinking = true;
				rb.StartCoroutine("think");
			}
			rb.idAttack = 1;
		}
		// The dash choice stays in Think; clearing thinking lets a new timer start on the next
		// update.
		if(rb.startDecision && rb.idAttack == 2)
		{
			Debug.Log ("Ataque Rango");
			rb.startDecision = false;
			thinking = false;
		}	
		else if(rb.startDecision && rb.idAttack == 1)
		{
			Debug.Log ("Ataque Cercano");
			rb.startDecision = false;
			thinking = false;
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From2to1);
		}
	}

	public override void Act(GameObject player, GameObject npc)
	{
	}

	public override void DoBeforeEntering()
	{	
		tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		thinking = false;
		animator.Play("rooster_basic_idle");
		
	}
	public override void DoBeforeLeaving()
	{
	}
}
