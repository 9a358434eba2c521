using UnityEngine;
using System.Collections;

/// <summary>
/// Chicken enemy with idle, chase, attack and hit states; being hit freezes an airborne player
/// briefly.
/// </summary>
public class ChickenBehaviour : EnemyBehaviour
{

	public GameObject theBait;
	public float movementSpeed = 0.05f;
	public float distanceToAttack = 2f;
	public float height2React = 3f;
	public GameObject text;
    public GameObject hit;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;

	public GameObject hurtParticle;

	void Start ()
	{
		aIAgent = GetComponent<NavMeshAgent>();
		InitiateFMS();
		actualLife = enemyLife;
		
		// A zero damage setting is raised to 1 so the chicken always hurts.
		if(enemyDamage == 0)
		{
			enemyDamage = 1;
		}
	}

	void Update ()
	{
		// With startObjAttack set, a lost target is found again by the Player tag.
		if ((startObjAttack == true) && (!objective))
		{
			objective = GameObject.FindGameObjectWithTag("Player");
		}

		fsm.CurrentState.Reason(objective, this.gameObject);
		fsm.CurrentState.Act(objective, this.gameObject);
	}

	public override void InitiateFMS()
	{

		//Handles the "idle" state and transitions.
		IdleState idle = new IdleState(distanceToReact, height2React, this.gameObject);
		idle.AddTransition(Transition.CK_SawPlayerAvailable, StateID.Chase); //If the Idle state sees the Player in some concrete conditions, it changes to the Chase state.
		idle.AddTransition(Transition.CK_PlayerHitsWhAttack, StateID.BeingHit); //If the Player pulls the trigger hitting the Chicken when it's in Idle state, it changes to the BeingHit state.
		
		//The following code does the same as above, except it's for the chicken's other states: Chase, Attack, and BeingHit.
		ChaseState chase = new ChaseState(distanceToReact, distanceToAttack, height2React, movementSpeed, aIAgent, this.gameObject);
		chase.AddTransition(Transition.CK_PlayerOutOFView, StateID.Idle);  
		chase.AddTransition(Transition.CK_PlayerCloseEnough, StateID.Attack);  
		chase.AddTransition(Transition.CK_PlayerHitsWhChase, StateID.BeingHit);
		
		AttackState attack = new AttackState(distanceToAttack, height2React, movementSpeed, this.gameObject, theBait, aIAgent, hit);
		attack.AddTransition(Transition.CK_PlayerOutOfAttackR, StateID.Chase); 
		attack.AddTransition(Transition.CK_PlayerIsDead, StateID.Idle); 
		attack.AddTransition(Transition.CK_PlayerHitsWhAttack, StateID.BeingHit);
		
		BeingHitState being = new BeingHitState(objective, this.gameObject, aIAgent, text);
		being.AddTransition(Transition.CK_Return2IdleFrBH, StateID.Idle);
		being.AddTransition(Transition.CK_Return2ChaseFrBH, StateID.Chase);
		being.AddTransition(Transition.CK_Return2AttackFrBH, StateID.Attack);
		
		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
		fsm.AddState(attack);
		fsm.AddState(being);
	}
	
	//En esta parte esta la colision del enemigo con las balas
	public void OnTriggerEnter (Collider obj)
	{

		//This function handles the bullet-chicken collision. If the player is not on the ground
		//when he hits the chicken, freeze him in the air and deactivate controls until a short time
		//period has passed so the player can finish the Frog-like jump on the chicken
		if ((obj.gameObject.tag == "Bullet")||(obj.gameObject.tag == "DamageAll"))
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (startObjAttack == true)
			{
				objective = player;
			}
			
			PlayerPhysics physic = player.GetComponent<PlayerPhysics>();
			
			if (physic.grounded == false)
			{
				player.SendMessage("Freeze");
			}
			
			// Unfreeze runs even for a grounded player; sending UnFreeze to a player who was not
			// frozen is expected.
			StartCoroutine ("Unfreeze");
			aIAgent.Stop();

			//if this is a different attack has a different damage
		
			if((obj.gameObject.tag == "DamageAll") && (obj.GetComponent<BulletBehaviour>() != null))
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}
			
			if((obj.gameObject.tag == "DamageAll") && (obj.GetComponent<BulletBehaviour>() == null))
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<EnemyBehaviour>().damagePower;
			}
			
			// Only the standard bullet clone is consumed by the hit; other damage sources stay.
			if (obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy(obj.gameObject);
			}

			//This protects all states from being transitioned to the BeingHit state by another bullet while this chicken is being hit.
			//Without it, the DoBeforeEntering() function gets called several times by an incorrect previousState and the chicken
			//goes between the real previous state and the BeingHit state erratically.
			if (fsm.CurrentStateID != StateID.BeingHit)
			{
				previousState = fsm.CurrentStateID;
			}
			
			if (fsm.CurrentStateID == StateID.Chase) //the chicken has been hit while chasing
			{
				SetTransition(Transition.CK_PlayerHitsWhChase);
			}
			else if (fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.CK_PlayerHitsWhAttack);
			}
			else if (fsm.CurrentStateID == StateID.Attack)
			{
				SetTransition(Transition.CK_PlayerHitsWhAttack); 
			}
			else if (fsm.CurrentStateID == StateID.BeingHit) //If the chicken is being hit at the moment when hit again
			{
				fsm.CurrentState.DoBeforeEntering();
			}

			StartCoroutine("colorEffect");

			//particula de dolor

			Vector3 closestPos = this.collider.ClosestPointOnBounds(obj.transform.position);
			closestPos.z = closestPos.z - 0.2f;

			GameObject hurt = Instantiate(hurtParticle, closestPos, Quaternion.identity) as GameObject;
			Destroy(hurt, 0.15f);
		}
		

		tk2dSpriteAnimator animator = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();


		SoundManager soundManager = this.gameObject.GetComponent<SoundManager>();
		// The sounds below play for any collider, not only the damaging tags.
		this.gameObject.audio.Stop();
        if (obj.name == "Hit(Clone)"  )
        {
			soundManager.soundPlay("gallina atacada sp", 0.23f, false);
        }
        else if (obj.name == "HitMachete(Clone)")
        {
			soundManager.soundPlay("gallina atacada sp", 0.23f, false);
        }
		else if (obj.name == "Bullet(Clone)")
        {
			soundManager.soundPlay("gallina atacada sp", 0.23f, false);
        }

	}
	
	//This coroutine just sends the unfreeze message to the player in order to allow him to move
	IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds(0.2f);
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.SendMessage("UnFreeze");
	}
	
	IEnumerator colorEffect()
	{
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	public override void ReactionWhenHitsPlayer()
	{
	}
	
	//This function handles the chicken's death sequence. First, it unfreezes the player. It then adds
	//the score to the player's score. Then it destroys the chicken, instantiates the explosion from the
	//chicken's inspector, drops a coin and notifies the carriot bar.
	public void killChicken ()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.SendMessage("UnFreeze");
		
		GameObject instance;
		PlayerPhysics physic = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		physic.regScore(scorePoints);
		
        // Destroy waits until the end of the frame, so the position used for the explosion and the
        // coin is still valid.
        Destroy(this.gameObject);
        Instantiate (explosion, this.gameObject.transform.position, Quaternion.identity);



		Quaternion coinangle = new Quaternion(90,-90,45,00);
		// The eulerAngles assignment replaces the rotation built on the line above.
		coinangle.eulerAngles = new Vector3( 90f, 180f, 0f );

		// The coin is dropped coinDistance below the chicken.
		Vector3 coinPosition = new Vector3(this.gameObject.transform.position.x,this.gameObject.transform.position.y - coinDistance,this.gameObject.transform.position.z);

		instance = Instantiate (coin, coinPosition ,coinangle) as GameObject;

		GameObject bar = GameObject.Find("carriotBar");
		if(bar)
		{
			bar.SendMessage("addCarriotValue");
		}

    }
}
