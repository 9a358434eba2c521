/*
 * Runs the kamikaze chicken's final explosion inside Reason, since Act is empty. The first call
 * starts the explode clip and sound, frame 2 of the clip spawns one scaled hit object as a child
 * of the chicken, and once the clip stops playing the life is zeroed and Kamikase destroys the
 * chicken.
 */
using UnityEngine;

public class AttackKamikaseState : FSMState 
{
	float dist2Attack 		= 2.0f;
	float height2React		= 1.0f;
	float timeRemaining;
	bool hasAttackAnimationStarted;
	float timeAttackRemains;
	float time2Wait2Attack 	= 1.5f;
	float timeTheAttackLast = 1.0f;
	GameObject thisChicken;
	GameObject chickenHit;
	bool attack;
	Vector3 z = Vector3.zero;
	public tk2dSpriteAnimator animator;
	NavMeshAgent aIAgent;
	bool one;
	ChickenKamikaseBehaviour c;


	public AttackKamikaseState(GameObject aChicken, NavMeshAgent chicAgent, GameObject hit ) 
	{

		thisChicken		 = aChicken;
		aIAgent			 = chicAgent;
		chickenHit		 = hit;
		stateID 		 = StateID.Attack;
	}
	
	//Animación de estallar
	public override void Reason( GameObject player, GameObject chicken )
    {	
		// The animator is fetched lazily, so the sound and the explode clip start only on the
		// first frame spent in this state.
		if(animator == null)
		{
			animator = chicken.GetComponentInChildren<tk2dSpriteAnimator>();
			
			SoundManager sound = thisChicken.GetComponent<SoundManager>();
			sound.soundPlay("gallina k explosion", 1.0f, true);
			animator.Play("kamikase_basic_explode");
			}

		
		// The one flag stops a second hit from spawning while frame 2 stays on screen over several
		// updates.
		if(!one && animator.CurrentFrame == 2)
		{
			GameObject hit = Object.Instantiate( chickenHit, thisChicken.transform.position, Quaternion.identity) as GameObject;
			hit.transform.localScale    = new Vector3(3f, 4f, 2.5f);
			hit.transform.parent = thisChicken.transform;
			one = true;
		}

		if(!animator.Playing)
		{
		// c is assigned only in DoBeforeEntering, so the state must be entered before Reason runs.
		c.enemyLife = 0;
		chicken.GetComponent<ChickenKamikaseBehaviour>().Kamikase();
		}
	}
	
	public override void Act( GameObject player, GameObject chicken )
	{
	}
	
	public override void DoBeforeEntering()
	{
		if(c == null)
		{
			c			 = thisChicken.GetComponent<ChickenKamikaseBehaviour>();
		}
	    timeRemaining = Time.time;
        timeAttackRemains = 0f;
		aIAgent.Stop();
	}
	
	public override void DoBeforeLeaving()
	{
	    aIAgent.Stop();
        timeRemaining = 0f;
        timeAttackRemains = 0f;
	}
}
