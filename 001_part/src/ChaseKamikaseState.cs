/*
 * Chases the player for the kamikaze chicken while its fuse runs. Act mirrors the sprite toward
 * the player and sends the agent to the player's position every frame. Reason reads the
 * behaviour's pre and ready flags: it plays the hrun clip once after pre is set, and moves to
 * Attack when ready is set. c and animator are assigned only in DoBeforeEntering, so the state
 * must be entered before Reason runs.
 */
using UnityEngine;
				
public class ChaseKamikaseState : FSMState 
{
	float dist2React = 10.0f;
	float dist2Attack = 3.0f;
	float height2React = 3.0f; 
	GameObject thisChicken;
	NavMeshAgent aIAgent;
	bool once;
	ChickenKamikaseBehaviour c;
	tk2dSpriteAnimator animator;
	public ChaseKamikaseState( float d2React, float d2Attack, float _height2React, NavMeshAgent chicAgent, GameObject aChicken ) 
	{
		dist2React 		 = d2React;
		dist2Attack		 = d2Attack;
		height2React 	 = _height2React;
		thisChicken 	 = aChicken;
		aIAgent			 = chicAgent;
		stateID 		 = StateID.Chase;
	}
	
	//From this state you can transition to Attack or Idle states
	public override void Reason( GameObject player, GameObject chicken )
	{
		float playerHeight = Mathf.Abs (player.transform.position.y - chicken.transform.position.y);
		float distance	   = Mathf.Abs (player.transform.position.x - chicken.transform.position.x) +
							 Mathf.Abs (player.transform.position.z - chicken.transform.position.z);
		// Both range checks apply only while the vertical gap is under height2React, and both
		// request From1to0, which is registered to lead to Idle.
		if( playerHeight < height2React )
		{
			if(distance > dist2React)
			{
				chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition( Transition.From1to0 );
			}
			else if(distance <= dist2Attack)
			{
				chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition( Transition.From1to0 );
			}
		}
		// The once flag keeps hrun from restarting every frame after pre turns true.
		if(c.pre && !once)
		{
		Debug.Log("aaaaaaaaaaaa");
			animator.GetClipByName("kamikase_basic_hrun");
			animator.Play("kamikase_basic_hrun");
			once = true;
		}
		// Once the Boom coroutine sets ready, life is zeroed and the chicken moves to Attack,
		// which plays the explosion.
		if(c.ready)
		{
			c.enemyLife	 = 0;
			chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition( Transition.From1to2 );
		}
	}
	
	//The chicken will chase the player if it is close enough
	public override void Act( GameObject player, GameObject chicken )
	{
		//Checks the direction the player's in
		float distanceA;
		float distanceZ;
		distanceA			= 0;
		distanceZ			= 0;
		Vector3 zmove		= new Vector3(0, 0, 0);
		AnimDirection playerDirection		    = new AnimDirection();
		playerDirection 						= AnimDirection.right;
		
		//Checks the direction where the player is
		//Right
		if( player.transform.position.x != chicken.transform.position.x )
		{
			// An equal x leaves the scale unchanged. Otherwise localScale.x is made positive when
			// the player has the greater x, and negative when it has the smaller.
			if( player.transform.position.x > chicken.transform.position.x )
			{
				playerDirection = AnimDirection.right;
				//Se voltea
				if(chicken.transform.localScale.x < 0 )
				{
					chicken.transform.localScale = 
					new Vector3( -chicken.transform.localScale.x, chicken.transform.localScale.y, chicken.transform.localScale.z ); 
				}
				playerDirection = AnimDirection.right;
			}
			else
			{
				playerDirection = AnimDirection.left;
				//Se voltea
				if(chicken.transform.localScale.x > 0 )
				{
					chicken.transform.localScale = new Vector3( -chicken.transform.localScale.x, chicken.transform.localScale.y, chicken.transform.localScale.z ); 
				}
				
			}
		}
		aIAgent.SetDestination( player.transform.position );
	}	
	
	public override void DoBeforeEntering()
	{
		if(c == null)
		{
			c			 = thisChicken.GetComponent<ChickenKamikaseBehaviour>();
		}
		animator 			= thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		// If pre is already set, lrun is not played, and the current clip is left running.
		if(!c.pre)
		{
			animator.GetClipByName("kamikase_basic_lrun");
			animator.Play("kamikase_basic_lrun");
		}
		aIAgent.Resume();
	}
	
	public override void DoBeforeLeaving()
	{
		// Leaving clears the agent's velocity and stops it, undoing the Resume done on entry.
		aIAgent.velocity 				= Vector3.zero;
		aIAgent.Stop();
	}
}
