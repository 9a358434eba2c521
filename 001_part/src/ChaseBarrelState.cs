/*
 * Rolls the barrel enemy along x for distanceToDestroy units and blows it up on arrival. On the
 * first Act the start and end points are fixed: leftward by default, or rightward when left is
 * set, after flipping a negative x scale. Each later Act sends the same destination again and
 * calls Boom once the whole-unit gap to the end is zero. Reason is empty, so only chickenBarrel's
 * trigger transitions leave this state.
 */
using UnityEngine;

public class ChaseBarrelState : FSMState {

	private GameObject thisChicken;
	private float dist2React= 10.0f;
	private float dist2Attack= 3.0f;
	private float height2React= 3.0f;
	private NavMeshAgent aIAgent;
	
	bool endSet;

	chickenBarrel c;
	Vector3 ini;
	Vector3 fin = new Vector3();
	
	public ChaseBarrelState(float d2React,float d2Attack, float _height2React, NavMeshAgent chicAgent, GameObject aChicken){
		dist2React = d2React;
		dist2Attack = d2Attack;
		height2React = _height2React;
		thisChicken = aChicken;
		aIAgent = chicAgent;
		stateID = StateID.Chase;
	}

	public override void Reason(GameObject player, GameObject chicken)
	{

	}
	
	public override void Act(GameObject player, GameObject chicken)
	{
		
		
		// c is assigned in DoBeforeEntering, which must run before the first Act.
		if(!endSet){
			if(!c.left){
			ini = chicken.transform.position;
			fin = new Vector3(chicken.transform.position.x - c.distanceToDestroy, chicken.transform.position.y, chicken.transform.position.z);
			endSet = true;
			}
			else{
				// A negative x scale is made positive when heading right; a positive scale is left
				// as it is.
				if (chicken.transform.localScale.x < 0)
		{
			chicken.transform.localScale = new Vector3(-chicken.transform.localScale.x, chicken.transform.localScale.y, chicken.transform.localScale.z);
		}
				ini = chicken.transform.position;
				fin = new Vector3(chicken.transform.position.x + c.distanceToDestroy, chicken.transform.position.y, chicken.transform.position.z);
				endSet = true;
			}
		}
		
		AnimDirection direction = AnimDirection.right;
		
		aIAgent.SetDestination(fin);
		
		tk2dSpriteAnimator chickenAnimation = chicken.GetComponentInChildren<tk2dSpriteAnimator>();
		if(chickenAnimation.CurrentClip.name == "barril_basic_run" && chickenAnimation.CurrentFrame != 1 && chickenAnimation.CurrentFrame == 7)
		{
		}


		if(chicken.transform.position.x == fin.x)
		{
			// The int cast truncates, so any gap under one unit counts as arrival. With fin.x =
			// 10, an x of 9.4 gives rest 0 and Boom fires; both branches make this same test.
			int rest = (int)Mathf.Abs(chicken.transform.position.x - fin.x);
			if(rest == 0)
			{
				c.Boom();
			}
		}
		else
		{
			int rest = (int)Mathf.Abs(chicken.transform.position.x - fin.x);
			if(rest == 0)
			{
				c.Boom();
			}
		}

	}
	
	public override void DoBeforeEntering()
	{
		tk2dSpriteAnimator chickenAnimation = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		tk2dSpriteAnimationClip chaseAnim = chickenAnimation.GetClipByName("barril_basic_run");
		chickenAnimation.Play("barril_basic_run");

		c = thisChicken.GetComponent<chickenBarrel>();
		// The agent is resumed here because leaving another state or taking a hit stops it.
		aIAgent.Resume();

	
	}
	
	public override void DoBeforeLeaving()
	{

		aIAgent.velocity = Vector3.zero;
		aIAgent.Stop ();

	}
	
}
