/*
 * Plays the barrel's explode animation once and then removes the enemy. The first Reason call
 * caches the animator and starts the clip. Frame 3 spawns the hit object as a child of the enemy.
 * Boom2 is called once the clip stops, and Act does nothing.
 */
using UnityEngine;

public class AttackBarrelState : FSMState {

	private float distance2Attack = 2.0f;
	private float height2React = 1.0f;
	NavMeshAgent aIAgent;
	private GameObject thisChicken;
	private float time2Wait2Attack = 1.5f;
	private float timeTheAttackLast = 1.0f;
	private float timeRemaining;
	private bool hasAttackAnimationStarted;
	private float timeAttackRemains;
	public tk2dSpriteAnimator animator;
	private GameObject chickenHit;
	private bool attack;
	Vector3 z = Vector3.zero;
	bool oneTime;

	public AttackBarrelState(GameObject aChicken, NavMeshAgent chicAgent, GameObject hit)
	{
		thisChicken = aChicken;
		aIAgent = chicAgent;
		chickenHit = hit;
		stateID = StateID.Attack;
	}
	
	public override void Reason(GameObject player, GameObject chicken)
	{

		
		// The animator is cached on the first Reason call, so the explode clip is started here
		// only once for each state instance.
		if(animator == null)
		{
			animator = chicken.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.Play("barril_basic_explode");
		}

			// oneTime limits the hit object to a single spawn, even while frame 3 stays on screen
			// across several physics steps.
			if(!oneTime && animator.CurrentFrame == 3)
			{
				GameObject hitted = Object.Instantiate(chickenHit, thisChicken.transform.position, Quaternion.identity) as GameObject;
				// The spawned hit object is scaled and parented to the enemy, so it follows the
				// barrel until the object is destroyed.
				hitted.transform.localScale = new Vector3(3.0f, 4.0f, 2.5f);
				hitted.transform.parent = thisChicken.transform;
				oneTime = true;
			}
			if(animator.Playing == false)
			{
				chicken.GetComponent<chickenBarrel>().Boom2();
			}
			
	}
	
	public override void Act(GameObject player, GameObject chicken)
	{
		
	}
	
	public override void DoBeforeEntering()
	{
		timeRemaining = Time.time;
		timeAttackRemains = 0.0f;
		aIAgent.Stop();
		
	}
	
	public override void DoBeforeLeaving()
	{
		aIAgent.Stop();
		timeRemaining = 0.0f;
		timeAttackRemains = 0.0f;
		
	}


}
