using UnityEngine;

/// <summary>
/// Hurt state: applies one hit of damage on entry, shows a number and tint, then after a short
/// delay either kills the chicken or returns to the state it came from.
/// </summary>
public class BeingHitState : FSMState 
{
	bool isAnimationRunning;
	bool isDead;
	float timeRunningAnimation = 0.5f;//Indicates how long the enemy is going to be in Being Hit state by default
	
	GameObject theChicken;
	GameObject thePlayer;
	MonoBehaviour mb;
	NavMeshAgent aIAgent;
	GameObject tex;
	float timeAnimationStarted;
	PlayerInputs pla;
	bool damageAll;
	int otherDamage;
	
	public BeingHitState( GameObject aPlayer, GameObject aChicken, NavMeshAgent anAgent, GameObject texto ) 
	{
		theChicken 		= aChicken;
		thePlayer 		= aPlayer;
		// This 2.0 is overwritten by 0.2 each time DoBeforeEntering runs, so the effective hurt
		// time is 0.2 s.
		timeRunningAnimation = 2.0f;
		aIAgent         = anAgent;
		stateID 		= StateID.BeingHit;
		tex = texto;
	}

	//Moethod to kwon if the enemy can or not transition to another state
	public override void Reason( GameObject player, GameObject chicken )
	{	
		if(!isAnimationRunning )
		{
			if(isDead)
			{
				chicken.GetComponent<ChickenBehaviour>().killChicken();
			}
			else
			{
				// previousState must be Idle, Attack or Chase; any other value leaves the chicken
				// stuck in BeingHit.
				switch( chicken.GetComponent<ChickenBehaviour>().previousState )
				{
				case StateID.Idle:
					chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_Return2IdleFrBH );
					break;
				
				case StateID.Attack:
					chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_Return2AttackFrBH );
					break;
					
				case StateID.Chase:
					chicken.GetComponent<ChickenBehaviour>().SetTransition( Transition.CK_Return2ChaseFrBH );
					break;
				}
				
			}
		}
	}

	public override void Act( GameObject player, GameObject chicken )
	{
		//Animación
		if(( Time.time - timeAnimationStarted) >= timeRunningAnimation)
		{
			isAnimationRunning = false;
		}
		else
		{	
			if( isDead)
			{
				tk2dSpriteAnimator animator = theChicken.GetComponentInChildren<tk2dSpriteAnimator>();
				animator.Play("chicken_basic_dead");
			}
			else
			{
				tk2dSpriteAnimator animator = theChicken.GetComponentInChildren<tk2dSpriteAnimator>();
				animator.Play("chicken_basic_hurt");
			}

		}
	}
	
	//Although we return to a previous state we do the default process
	public override void DoBeforeEntering()
	{
		int damage;
		//Getting enemy life and damage received, 
		int life			 				= theChicken.GetComponent<ChickenBehaviour>().enemyLife;
		AnimDirection playerDirection		= new AnimDirection();
		playerDirection 					= AnimDirection.right;
		
		//Stop the chicken movement here
		aIAgent.velocity 	= new Vector3(0, 0, 0);
		aIAgent.Stop();  
		
		// A DamageAll hit supplies its own damage through otherDamage; the flag is cleared after
		// use so the next bullet reads the player's weapon damage again.
		damageAll			= theChicken.GetComponent<ChickenBehaviour>().all;
		otherDamage			= theChicken.GetComponent<ChickenBehaviour>().otherDamage;
		//Checks if we have to get the damage from the player shoots 
		if(!damageAll)
		{
			GameObject player = GameObject.FindWithTag("Player");
			pla = player.GetComponent<PlayerInputs>();
			damage = pla.getWeaponDamage();
		}
		else
		{
			damage = otherDamage;
			theChicken.GetComponent<ChickenBehaviour>().all = false;
		}
		life							    = life - damage;
		
		//Animator stuff
		tk2dSpriteAnimator animator 		= theChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		animator.Play("chicken_basic_hurt");
		
		theChicken.SendMessage("particleGenerate");
		
		//Changin sprite color
		tk2dSprite sprite			= theChicken.GetComponentInChildren<tk2dSprite>();
		sprite.color                = Color.red;
		
		// The popup offset scales with screen width; at 1000 px wide it sits 0.05 left and 1.5 up
		// from the chicken.
		Vector3 vec = new Vector3( ((-(Screen.width)) * 0.00005f),  (Screen.width) * 0.0015f, -( 0.000000001f ) );
		
		GameObject text = Object.Instantiate( tex, theChicken.transform.position + vec, Quaternion.identity) as GameObject;
		text.GetComponent<TextMesh>().text = damage.ToString();
		 
		float finalFontSize = Screen.width * 0.01f;
		
		text.GetComponent<TextMesh>().fontSize = (int) finalFontSize;
		// Disabling the collider on death stops further hits from re-entering this state while the
		// dead animation plays.
		if( life <= 0 )
		{
			isDead					= true;
			theChicken.GetComponent<CapsuleCollider>().enabled 	= false;
		}
		//Time to exit this state
		isAnimationRunning					= true;
		
		// Life is written back only after damage is applied; 5 life minus 2 damage stores 3.
		theChicken.GetComponent<ChickenBehaviour>().enemyLife = life;
		timeRunningAnimation				 = 0.2f;
		timeAnimationStarted				 = Time.time;
	}
	
	public override void DoBeforeLeaving()
	{
		aIAgent.speed                            = 3f;
	}
}
