/*
 * Drives a basic chicken's melee attack. Reason leaves the state when the player is beyond
 * dist2Attack in x+z distance while within height2React vertically. Act first lines the chicken up
 * with the player on z, then faces the player and loops a timed swing. The loop uses
 * timeRemaining, timeAttackRemains and the attack, hasAttackAnimationStarted and stop flags, which
 * entering and leaving the state reset.
 */
using UnityEngine;

public class AttackState : FSMState 
{
	float dist2Attack = 2.0f;
	float height2React = 1.0f;
	float movementSpeed;
	float timeRemaining;
	bool hasAttackAnimationStarted;
	float timeAttackRemains;
	float time2Wait2Attack = 0.1f;
	float timeTheAttackLast = 1.0f;
	GameObject theChicken;
	GameObject theBait;
	GameObject chickenHit;
	bool attack;
	Vector3 sideOffset = Vector3.zero;
	bool stop;
	NavMeshAgent aIAgent;
	
	public AttackState( float d2Attack, float _height2React, float chickenSpeed, GameObject aChicken, GameObject aBait, NavMeshAgent chicAgent, GameObject hit ) 
	{
		dist2Attack 	 = d2Attack;
		height2React	 = _height2React;
		movementSpeed	 = chickenSpeed;
		theChicken		 = aChicken;
		theBait			 = aBait;
		aIAgent			 = chicAgent;
		chickenHit		 = hit;
		stateID 		 = StateID.Attack;
	}
	
	//We change to idle or run
	public override void Reason( GameObject player, GameObject chicken )
    {	
		float playerHeight = Mathf.Abs (player.transform.position.y - chicken.transform.position.y);
		// Distance is |dx|+|dz|: a player 1.5 away in x and 1 in z gives 2.5, which leaves the
		// default 2.0 range.
		float distance	   = Mathf.Abs (player.transform.position.x - chicken.transform.position.x) +
							 Mathf.Abs (player.transform.position.z - chicken.transform.position.z);
		if( distance > dist2Attack && playerHeight < height2React )
		{
			chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_PlayerOutOfAttackR ); 
		}

	}
	
	public override void Act( GameObject player, GameObject chicken )
	{
		tk2dSpriteAnimator animator = chicken.GetComponentInChildren<tk2dSpriteAnimator>();
		SoundManager sound = chicken.GetComponent<SoundManager>();
		
		if(animator.CurrentClip.name == "chicken_basic_attack"){
			if(animator.CurrentFrame == 1){
				// The attack sound plays on frame 1 only while the audio source is idle, so a
				// frame shown over several updates does not restart it.
				if(chicken.audio.isPlaying == false){
					sound.soundPlay("Sonido efecto gallina ataque", 0.5f, false);
				}
			}
		}
		
		float distance	   = Mathf.Abs (player.transform.position.x - chicken.transform.position.x) +
							 Mathf.Abs (player.transform.position.z - chicken.transform.position.z);

		float distanceAx   = player.transform.position.x - chicken.transform.position.x;
		
		float distanceAz   = player.transform.position.z - chicken.transform.position.z;

		float distanceZ	   = Mathf.Abs (player.transform.position.z - chicken.transform.position.z);
		
		// The attack flag is set when a swing starts, so frame 13 spawns a single hit.
		// timeAttackRemains then moves to the hit time.
		if( animator.CurrentFrame == 13 && animator.CurrentClip.name == "chicken_basic_attack" && attack )
		{
			GameObject hit = Object.Instantiate( chickenHit, theChicken.transform.position, Quaternion.identity) as GameObject;
			hit.transform.parent = theChicken.transform;
			timeAttackRemains = Time.time;
			attack = false;
		
		}

		//compara si tenemos que atacar o movernos
		if(distanceZ < 0.4f)
		{
			//Esto es para que deje de correr y haga las otras animaciones
			if(stop)
			{
			    aIAgent.velocity = new Vector3(0, 0, 0);
			}
		
			if(animator.CurrentClip.name == "chicken_basic_walk" && stop){
				animator.GetClipByName("chicken_basic_idleAttack");
				animator.Play("chicken_basic_idleAttack");
			}
		
			//Checks the direction the player's in
			if( distanceAx <= 0f )//Right
			{
				AnimDirection playerDirection = AnimDirection.right;
				if(chicken.transform.localScale.x > 0 )
				{
					chicken.transform.localScale = 
					new Vector3( -chicken.transform.localScale.x, chicken.transform.localScale.y, chicken.transform.localScale.z ); 
				}
			}
			else if( distanceAx > 0f ) //Left
			{
				AnimDirection playerDirection = AnimDirection.left;
				if(chicken.transform.localScale.x < 0 )
				{
					chicken.transform.localScale = new Vector3( -chicken.transform.localScale.x, chicken.transform.localScale.y, chicken.transform.localScale.z ); 
				}
			}
	
			// The wait is timed from entry or from the last cycle's end. With the default 0.1 s, a
			// swing starts 0.1 s after the chicken aligns.
			if(Time.time - timeRemaining >= time2Wait2Attack)
			{
				if(!hasAttackAnimationStarted)
				{	
					hasAttackAnimationStarted = true;
					timeAttackRemains = Time.time;
					attack = true;
					animator.GetClipByName("chicken_basic_attack");
					animator.Play("chicken_basic_attack"); 

					stop = false;
				}
				// timeAttackRemains is the swing's start until the hit spawns, then the hit's time,
				// so the cycle resets timeTheAttackLast after the hit.
				if(Time.time - timeAttackRemains >= timeTheAttackLast)
				{
					timeRemaining = Time.time;
					aIAgent.Stop();
					stop = true;
					timeAttackRemains = 0f;
					hasAttackAnimationStarted = false;
				}
				
			}
		}//Si tenemos que movernos (segun el eje z) a la par del player
		else if (distanceZ >= 0.4f)
		{
			Vector3 destinationPos			= Vector3.zero;
			
			// Beyond 1.49 in x+z distance the chicken walks straight at the player; closer, it
			// aims 0.9 units to one side in x.
			if(1.49 < distance)
			{
				aIAgent.SetDestination( player.transform.position );
				animator.GetClipByName("chicken_basic_walk");
				animator.Play("chicken_basic_walk");
			}
			else
			{
				if( distanceAz > 0)
				{
					sideOffset = new Vector3(0.9f, 0.0f, 0.0f);
				}
				else
				{
					sideOffset = new Vector3(-0.9f, 0.0f, 0.0f);
				}
				
				// The target always lands on the chicken's own side. With distanceAx 1 and
				// distanceAz 0.5, the offset is +0.9 and the product is positive, so the target is
				// player.x - 0.9. With distanceAx -1, the product is negative and the target is
				// player.x + 0.9.
				if( distanceAx * distanceAz < 0f )
				{
					destinationPos = player.transform.position + sideOffset ;
				}
				else
				{
					destinationPos = player.transform.position - sideOffset ;
				}
				aIAgent.SetDestination( destinationPos);
				animator.Play("chicken_basic_walk");
			}
		}
	}
	
	public override void DoBeforeEntering()
	{
	    // Entering restarts the wait and sets stop, so a walking clip is swapped for idleAttack
	    // once the chicken is aligned.
	    timeRemaining = Time.time;
        timeAttackRemains = 0f;
		aIAgent.Stop();
		stop = true;
	}
	
	public override void DoBeforeLeaving()
	{
	    aIAgent.Stop();
        timeRemaining = 0f;
        timeAttackRemains = 0f;
	}
}
