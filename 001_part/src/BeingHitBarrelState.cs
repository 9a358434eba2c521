/*
 * Applies one hit to the barrel enemy and then sends it back to the state it was in before.
 * DoBeforeEntering subtracts the damage from enemyLife on chickenBarrel, shows a floating damage
 * number and starts a short timer. Act clears isAnimationRunning once that timer runs out. Reason
 * then either calls killChicken or fires the transition that matches previousState.
 */
using UnityEngine;

public class BeingHitBarrelState : FSMState {
	
	private GameObject thisChicken;
	private GameObject thePlayer;
	private GameObject tex;
	private bool isDead;
	private bool isAnimationRunning;
	private float timeAnimationStarted;
	private float timeRunningAnimation = 0.5f;
	private MonoBehaviour mb;
	private NavMeshAgent aIAgent;
	private PlayerInputs pla;
	private bool damageAll;
	private int otherDamage;
	
	public BeingHitBarrelState(GameObject aPlayer, GameObject aChicken, NavMeshAgent anAgent, GameObject texto){
		thisChicken = aChicken;
		thePlayer = aPlayer;
		// This value is replaced by 0.2 in DoBeforeEntering before Act first compares against it.
		timeRunningAnimation = 2.0f;
		
		aIAgent = anAgent;
		stateID = StateID.BeingHit;
		
		tex = texto;
		
	}
	
	public override void Reason(GameObject player, GameObject chicken)
	{
		if(isAnimationRunning == false)
		{
			if(isDead == true){
				chicken.GetComponent<chickenBarrel>().killChicken();
			}
			else{
				// Only Idle, Attack and Chase have a transition back; any other previousState
				// fires nothing.
				switch(chicken.GetComponent<chickenBarrel>().previousState) {
					
				case StateID.Idle:
					chicken.GetComponent<chickenBarrel>().SetTransition(Transition.From3to0);
					break;
					
				case StateID.Attack:
					chicken.GetComponent<chickenBarrel>().SetTransition(Transition.From3to2);
					break;
					
				case StateID.Chase:
					chicken.GetComponent<chickenBarrel>().SetTransition(Transition.From3to1);
					break;
				}
			}
			
		}
	}
	
	public override void Act(GameObject player, GameObject chicken)
	{
		if((Time.time - timeAnimationStarted) >= timeRunningAnimation)
		{
			isAnimationRunning = false;
		}
		else{
			if(isDead) 
			{
				tk2dSpriteAnimator chickenAnimation = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
				
				
			}
			else{
				tk2dSpriteAnimator chickenAnimation = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
				
				
			}
		}
		
	}
	
	
	public override void DoBeforeEntering()
	{
		int damage;
		int actualLife = thisChicken.GetComponent<chickenBarrel>().enemyLife;
		AnimDirection direction = AnimDirection.right;
		aIAgent.velocity = new Vector3(0,0,0);
		aIAgent.Stop();
		
		// When all is set, the damage comes from otherDamage, which OnTriggerEnter fills for
		// DamageAll hits. The flag is then cleared so the next hit reads the player's weapon
		// damage again.
		damageAll = thisChicken.GetComponent<chickenBarrel>().all;
		otherDamage = thisChicken.GetComponent<chickenBarrel>().otherDamage;
		
		if(!damageAll){
			pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			damage = pla.getWeaponDamage();
		}
		
		else{
			damage = otherDamage;
			thisChicken.GetComponent<chickenBarrel>().all = false;
		}
		
		actualLife = actualLife - damage;
		
		tk2dSpriteAnimator chickenAnimation = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		chickenAnimation.Play("barril_basic_explode");
		thisChicken.SendMessage("particleGenerate");
		tk2dSprite sprite = thisChicken.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.red;
		
		// The offset scales with screen width. At 1000 px the text sits 0.05 units left of the
		// enemy and 1.5 units up, and the font size below works out to 10.
		Vector3 texPos = new Vector3(-Screen.width * 0.00005f,Screen.width * 0.0015f,-1.0E-09f);
		
		GameObject theText = Object.Instantiate(tex,thisChicken.transform.position + texPos, Quaternion.identity) as GameObject;
		theText.GetComponent<TextMesh>().text = damage.ToString();
		float fontSizes = Screen.width * 0.01f;
		theText.GetComponent<TextMesh>().fontSize = (int)fontSizes;
		// Turning off the capsule collider at zero life stops OnTriggerEnter from taking further
		// hits while Reason waits to call killChicken.
		if(actualLife <= 0)
		{
			
			isDead = true;
			thisChicken.GetComponent<CapsuleCollider>().enabled = false;
		}
		
		isAnimationRunning = true;
		thisChicken.GetComponent<chickenBarrel>().enemyLife = actualLife;
		timeRunningAnimation = 0.2f;
		// Act measures from this stamp, so with 0.2 s Reason acts on the first step after 0.2 s
		// have passed.
		timeAnimationStarted = Time.time;
	}
	
	public override void DoBeforeLeaving()
	{
	}
	
	
}
