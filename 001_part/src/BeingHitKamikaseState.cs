using UnityEngine;

/// <summary>
/// Hit reaction for the kamikase chicken: applies one hit's damage on entry, plays the hurt
/// animation for a short timer, then either kills the chicken or returns to the state it was hit
/// in.
/// </summary>
public class BeingHitKamikaseState : FSMState
{
	bool isDead;						//To know if we killed character
	bool isAnimationRunning;			//To start the takedamage animation
	GameObject thisChicken;				//A reference to the Object itself
	GameObject thePlayer;				//To get references to player
	MonoBehaviour mb;					//To get scripts from player
	NavMeshAgent aIAgent;				//A reference to The NavmeshAgent
	GameObject tex;                     //text of the damange caused
	//Timer; null & 0.5 seconds (fast animation)  
	float timeAnimationStarted;
	float timeRunningAnimation = 0.5f;
	PlayerInputs pla;					//To access the player's Input script
	bool damageAll;
	int otherDamage;
	
	public BeingHitKamikaseState(GameObject aPlayer, GameObject aChicken, NavMeshAgent anAgent, GameObject texto)
	{
		thisChicken = aChicken;
		thePlayer = aPlayer;
		// Overwritten with 0.2 seconds each time the state is entered, so this value never governs
		// a hit.
		timeRunningAnimation = 2.0f;
		aIAgent = anAgent;
		stateID = StateID.BeingHit;
        tex = texto;
	}
	
	public override void Reason (GameObject player, GameObject chicken)
	{
		//If the animation has finished, come back to the state in which
		//the character was.
		
		if(isAnimationRunning == false)
		{
			// Death is only acted on after the hurt timer runs out, so the hurt animation and
			// damage text show before killChicken.
			if(isDead == true)
			{
				chicken.GetComponent<ChickenKamikaseBehaviour>().killChicken();
			}
			else
			{
				// Only Idle, Attack and Chase lead back; any other previous state keeps the
				// chicken in this state.
				switch(chicken.GetComponent<ChickenKamikaseBehaviour>().previousState)
				{
				   case StateID.Idle:
					   chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition(Transition.From3to0);
					   break;
					
				   case StateID.Attack:
					   chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition(Transition.From3to2);
					   break;
					
				   case StateID.Chase:
					   chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition(Transition.From3to1);
					   break;
				}
			}
		}
		
	}
	
	public override void Act (GameObject player, GameObject chicken)
	{
		
		// The timer starts in DoBeforeEntering, so with 0.2 seconds the hurt animation is replayed
		// each frame for about 0.2 seconds.
		if((Time.time - timeAnimationStarted) >= timeRunningAnimation)
		{
			isAnimationRunning = false;
		}
		else if(isDead == true)
		{
		}
		else
		{
            tk2dSpriteAnimator anim = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
            anim.Play("kamikase_basic_hurt");
		}
	}
	
	public override void DoBeforeEntering ()
	{
        int damageTaken;
        int actualLife = thisChicken.GetComponent<ChickenKamikaseBehaviour>().enemyLife;
        AnimDirection lastDir = AnimDirection.right;
		//Stop the chicolo
		aIAgent.velocity = new Vector3 (0,0,0);
		aIAgent.Stop();
		damageAll = thisChicken.GetComponent<ChickenKamikaseBehaviour>().all;
		otherDamage = thisChicken.GetComponent<ChickenKamikaseBehaviour>().otherDamage;
		// A "DamageAll" hit uses the damage stored on the chicken and clears the flag, so the next
		// plain hit uses the player's weapon damage again.
		if(damageAll == false)
		{
			//Get and decrease the chiken life in the value of player's weapon damage
			pla = GameObject.FindWithTag ("Player").GetComponent<PlayerInputs>();
			damageTaken = pla.getWeaponDamage();
		}
		else
		{
			damageTaken = otherDamage;
			thisChicken.GetComponent<ChickenKamikaseBehaviour>().all = false;
		}
		// Life can go below zero; a life of 1 hit for 3 becomes -2 and still counts as dead.
		actualLife -= damageTaken;
		
		thisChicken.GetComponentInChildren<tk2dSpriteAnimator>().Play("kamikase_basic_hurt");
		
		//Start the particles of the blood
		thisChicken.SendMessage("particleGenerate");
		
		//put  color red and then will go back to normal in particleAttack
		tk2dSprite thisSprite = thisChicken.GetComponentInChildren<tk2dSprite>();
		thisSprite.color = Color.red;
		
		//Idk why, but I need to do this.
		Vector3 textpos = new Vector3(-Screen.width*0.00005f, Screen.width * 0.0015f, -0.000000001f);
		
		//Show Text of damage
		GameObject a_text = Object.Instantiate(tex, thisChicken.transform.position + textpos ,Quaternion.identity) as GameObject;
        a_text.GetComponent<TextMesh>().text =  damageTaken.ToString();
        float font = Screen.width * 0.01f;
        a_text.GetComponent<TextMesh>().fontSize = (int)font;
		if(actualLife <= 0)
		{
			isDead = true;
			// The collider is turned off at once so no further hits register while the death waits
			// for the timer.
			thisChicken.GetComponent<CapsuleCollider>().enabled = false;
		}
		
		isAnimationRunning = true;
		
		//Save the enemy life
		thisChicken.GetComponent<ChickenKamikaseBehaviour>().enemyLife = actualLife;
		timeRunningAnimation = 0.2f;
		timeAnimationStarted = Time.time;
	}
	
	public override void DoBeforeLeaving ()
	{
	}
	
	
}
