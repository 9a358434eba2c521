/*
 * Drives the barrel enemy through a four-state machine of Idle, Chase, Attack and BeingHit,
 * letting the current state Reason and then Act on each physics step. OnTriggerEnter turns bullet
 * or DamageAll hits into BeingHit, recording previousState and the damage source. Contact with the
 * player turns Chase or Idle into Attack. The states end the enemy through killChicken, Boom or
 * Boom2, and each of these sends UnFreeze to the player and destroys the object.
 */
using System.Collections;
using UnityEngine;


public class chickenBarrel : EnemyBehaviour
{

	/// <summary>
	/// Set together with otherDamage by a DamageAll hit, and cleared by BeingHitBarrelState after
	/// it applies that damage once.
	/// </summary>
	[UnityEngine.HideInInspector]
	public bool all;
	[UnityEngine.HideInInspector]
	public int otherDamage;
	public bool left;
	public GameObject text;//objeto al que se asigna el prefab para instanciarlo y modificar el valor del daño que da el jugador, al objeto le asigno un script que solo pone el float en la posicion escogida
	public GameObject hit;
	public GameObject hurtParticle;
	/// <summary>
	/// This is how far ChaseBarrelState rolls along x before Boom; left makes the roll go
	/// rightward.
	/// </summary>
	public float distanceToDestroy = 20.0f;
	public float distanceToAttack = 2.0f;
	//distancia en vertical
	public float height2React = 3.0f;
	[HideInInspector]
	public bool ready;
	
	
	
	
	void  Start (){
		
		aIAgent = GetComponent<NavMeshAgent>();
		
		InitiateFMS();	
		actualLife = enemyLife;
		if(enemyDamage == 0)
			enemyDamage = 1;
	}
	
	// Each physics step..
	void  FixedUpdate (){
		
		
		// objective is looked up by the Player tag only while startObjAttack is set and objective
		// is still empty.
		if(startObjAttack && !objective)
		{
			objective = GameObject.FindGameObjectWithTag("Player");
		}
		
		
		// fsm.CurrentState is read again for Act, so if Reason's transition has switched the
		// state, Act runs on the new one.
		fsm.CurrentState.Reason(objective, gameObject);
		fsm.CurrentState.Act (objective, gameObject);
		
	}
	
	/// <summary>
	/// Each state accepts only the transitions added to it, so every SetTransition call in the
	/// states and in OnTriggerEnter must match these names.
	/// </summary>
	public override void InitiateFMS()
	{
		IdleBarrelState idle= new IdleBarrelState(distanceToReact , height2React, gameObject);
		idle.AddTransition(Transition.From0to1, StateID.Chase);
		idle.AddTransition(Transition.From0to2, StateID.Attack);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		ChaseBarrelState chaseState = new ChaseBarrelState(distanceToReact, distanceToAttack, height2React, aIAgent, gameObject);
		
		chaseState.AddTransition(Transition.From1to0, StateID.Idle);
		chaseState.AddTransition(Transition.From1to2, StateID.Attack);
		chaseState.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		AttackBarrelState attackState = new AttackBarrelState(gameObject, aIAgent, hit);
		attackState.AddTransition(Transition.From2to1, StateID.Chase);
		attackState.AddTransition(Transition.From2to0, StateID.Idle);
		attackState.AddTransition(Transition.From2to3, StateID.BeingHit);

		BeingHitBarrelState hitState = new BeingHitBarrelState(objective, gameObject, aIAgent, text);
		
		hitState.AddTransition(Transition.From3to0, StateID.Idle);
		hitState.AddTransition(Transition.From3to1, StateID.Chase);
		hitState.AddTransition(Transition.From3to2, StateID.Attack);


		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chaseState);
		fsm.AddState(attackState);
		fsm.AddState(hitState);	
		
		
	}
	
	public void OnTriggerEnter ( Collider obj   )
	{
		if(obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
		{
			
			GameObject thePlayer = GameObject.FindGameObjectWithTag("Player");
			
			if(startObjAttack)
				objective = thePlayer;
			
			PlayerPhysics thePlayerPhy = thePlayer.GetComponent<PlayerPhysics>();
			// The player is frozen only when airborne, but Unfreeze starts on every hit and
			// releases the player after 0.2 s.
			if(!thePlayerPhy.grounded)
			{
				thePlayer.SendMessage("Freeze");
			} 
			
			StartCoroutine("Unfreeze");
			aIAgent.Stop ();
			// A DamageAll object carries its damage on BulletBehaviour, or on BulletShootPlayer
			// when BulletBehaviour is absent.
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour> () != null){
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}
			
			if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour> () == null) {
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletShootPlayer >().damagePower;
			}
			
			
			if(obj.gameObject.name == "Bullet(Clone)")//si es bala la hago desaparecer, de otra manera daño es daño
				Destroy(obj.gameObject);
			
			
			
			// previousState is not overwritten while already in BeingHit, so a chain of hits still
			// returns to the state held before the first one.
			if(fsm.CurrentStateID != StateID.BeingHit)
			{
				previousState = fsm.CurrentStateID;
			}
			
			// A hit while in Attack fires no transition, although previousState is still recorded.
			if(fsm.CurrentStateID == StateID.Chase)
			{
				SetTransition(Transition.From1to3);
			}   
			else if(fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.From0to3);
			}
			
			else if(fsm.CurrentStateID == StateID.BeingHit)
			{
				// With no BeingHit-to-BeingHit transition, a further hit calls DoBeforeEntering
				// directly to apply the new damage and restart the timer.
				fsm.CurrentState.DoBeforeEntering();
			}
			
			StartCoroutine("colorEffect");
			
			// collider is this enemy's own collider, so the particle appears on its surface
			// nearest the hitting object, moved 0.2 along -z and removed after 0.15 s.
			Vector3 hurtPosition = collider.ClosestPointOnBounds(obj.transform.position);
			hurtPosition.z -= 0.2f;
			GameObject particle = Instantiate(hurtParticle,hurtPosition,Quaternion.identity) as GameObject;
			Destroy(particle, 0.15f);
			
		}
		
		else if(obj.gameObject.tag == "Player")
			
		{
			
			SoundManager soundManager = gameObject.GetComponent<SoundManager>();
			soundManager.soundPlay("gallina barril explota", 1.0f, true);
			
			if(fsm.CurrentStateID != StateID.BeingHit)//el mismo estado que en el que estoy, no tengo en cuenta cuando me han dado
			{
				previousState = fsm.CurrentStateID;
			}
			
			// Player contact sends Chase or Idle into Attack, where the explode clip runs and ends
			// in Boom2.
			if(fsm.CurrentStateID == StateID.Chase)
			{
				SetTransition(Transition.From1to2);
			}   
			else if(fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.From0to2);
			}
			
			else if(fsm.CurrentStateID == StateID.BeingHit)
			{
				fsm.CurrentState.DoBeforeEntering();
			}
		}
		
	}
	
	
	
	IEnumerator Unfreeze() {
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
	}
	
	/// <summary>
	/// The red tint set by the hit states is turned back to white after 0.1 s.
	/// </summary>
	IEnumerator colorEffect() {
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	public override void ReactionWhenHitsPlayer()
	{
	}
	public void killChicken()
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
		GameObject coinObj;
		
		PlayerPhysics thePlayerPhy = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		thePlayerPhy.regScore(scorePoints);
		
		// Destroy takes effect at the end of the frame, so the position read below for the
		// explosion and the coin is still valid.
		Destroy (gameObject);
		Instantiate(explosion,gameObject.transform.position,Quaternion.identity);
		
		// Setting eulerAngles replaces the rotation built by the constructor, so the coin is
		// placed at 90, 180, 0 degrees.
		Quaternion coinRotation = new Quaternion(0.0f, -90.0f, 45.0f, 0);
		coinRotation.eulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
		
		// The coin is dropped coinDistance below the enemy on y.
		Vector3 coinPosition = new Vector3(gameObject.transform.position.x,
		                                   gameObject.transform.position.y - coinDistance,
		                                   gameObject.transform.position.z);
		
		coinObj = Instantiate(coin,coinPosition,coinRotation) as GameObject;
		
		//Buscamos el objeto carriotBar
		GameObject carriotBar = GameObject.Find("carriotBar");
		if(carriotBar)
		{
			carriotBar.SendMessage("addCarriotValue");
		}

		
		
	}
	
	/// <summary>
	/// Boom leaves an explosion and Boom2 does not; neither adds score or a coin, unlike
	/// killChicken.
	/// </summary>
	public void Boom(){
		
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
		Instantiate(explosion,gameObject.transform.position,Quaternion.identity);
		Destroy (gameObject);
		
	}
	
	public void Boom2(){
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
		Destroy(gameObject);
		
	}
	
	
	
}
