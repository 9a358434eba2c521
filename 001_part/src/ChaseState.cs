/*
 * Chases the player for the basic chicken. Act mirrors the sprite toward the player, sends the
 * agent to the player's position and plays the walk clip every frame. Reason asks for Idle when
 * the player is farther than dist2React, and for Attack when the player is within dist2Attack.
 * Entering resumes the agent and leaving stops it.
 */
using UnityEngine;
				
public class ChaseState : FSMState 
{
	float dist2React = 10.0f;
	float dist2Attack = 3.0f;
	float height2React = 3.0f; 
	float movementSpeed;
	GameObject thisChicken;
	NavMeshAgent aIAgent;
	public ChaseState( float d2React, float d2Attack, float _height2React, float chickenSpeed, NavMeshAgent chicAgent, GameObject aChicken ) 
	{
		dist2React 		 = d2React;
		dist2Attack		 = d2Attack;
		height2React 	 = _height2React;
		movementSpeed 	 = chickenSpeed;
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
		// Distance is |dx|+|dz|: a player 4 away in x and 2 in z gives 6, which keeps the chicken
		// chasing under the defaults 10 and 3. Neither transition fires while the height
		// difference is height2React or more.
		if( playerHeight < height2React )
		{
			if(distance > dist2React)
			{
				chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_PlayerOutOFView );
			}
			else if(distance <= dist2Attack)
			{
				chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_PlayerCloseEnough );
			}
		}
	}
	
	//The chicken will chase the player if it is close enough
	public override void Act( GameObject player, GameObject chicken )
	{
		//Checks the direction the player's in
		Vector3 destinationPos			= new Vector3(0, 0, 0);
		//Initialize direction variable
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
		// The destination is refreshed every frame, so the path follows a moving player.
		aIAgent.SetDestination( player.transform.position );
		
		tk2dSpriteAnimator animator = chicken.GetComponentInChildren<tk2dSpriteAnimator>();
		if(animator.CurrentClip.name == "chicken_basic_walk"){
				if(animator.CurrentFrame == 1 || animator.CurrentFrame == 7)
				{
					SoundManager sound = chicken.GetComponent<SoundManager>();
			}
		}
		animator.GetClipByName("chicken_basic_walk");
		animator.Play("chicken_basic_walk");
	}	
	
	public override void DoBeforeEntering()
	{
		AnimDirection playerDirection		    = new AnimDirection();
		playerDirection							= AnimDirection.right;
		tk2dSpriteAnimator animator 			= thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		animator.GetClipByName("chicken_basic_walk");
		animator.Play("chicken_basic_walk");
		// Resume restarts the agent after the Stop issued when leaving a state.
		aIAgent.Resume();

	}
	
	public override void DoBeforeLeaving()
	{
		// Velocity is cleared together with Stop, so the agent is halted when the next state
		// begins.
		aIAgent.velocity 				= Vector3.zero;
		aIAgent.Stop();
	}
}
