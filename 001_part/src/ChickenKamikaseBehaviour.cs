/*
 * Controls the kamikaze chicken. Start builds its four-state machine and Update runs the current
 * state's Reason, then Act, against the player. Two coroutines form a fuse: Prepare starts Boom
 * and sets pre after casi seconds, and Boom sets ready after BOOM seconds. The states read these
 * flags to change clips and set off the explosion. OnTriggerEnter turns bullet hits into the
 * being-hit state, and killChicken and Kamikase remove the chicken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChickenKamikaseBehaviour : EnemyBehaviour 
{	
	public GameObject text;
	public GameObject hit;
	public int BOOM;
	public GameObject hurtParticle;
	public float distanceToAttack 			= 2.0f;	 //Distance from the chicken to Player when it can attack
	public float height2React				= 3.0f;  //Height to react
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;

	private int casi;
	[HideInInspector]
	public bool ready;
	[HideInInspector]
	public bool pre;


	//aqui iniciamos las variables que nos diran cuando
	//es que el ataque de kamikase pasa de ser colored a explotar
	
	void Start () 
	{
		// casi is BOOM minus 2, so pre comes two seconds before ready. With BOOM 5, pre is set at
		// 3 s and ready at 5 s after Prepare starts.
		casi = BOOM - 2;
		aIAgent	= GetComponent<NavMeshAgent>();
		InitiateFMS();
		actualLife	= enemyLife;
		//stops on the 0 damage bug
		if( enemyDamage == 0 )
		{
			enemyDamage = 1;
		}
	}
	
	void Update () 
	{
		if(startObjAttack && objective == null)
		{
			objective = GameObject.FindGameObjectWithTag("Player");
		}
		fsm.CurrentState.Reason( objective, gameObject);
		fsm.CurrentState.Act   ( objective, gameObject);
	}

	public override void InitiateFMS()
	{
		IdleKamikaseState idle = new IdleKamikaseState (distanceToReact,height2React,gameObject);
		idle.AddTransition (Transition.From0to1, StateID.Chase);
		idle.AddTransition (Transition.From0to2, StateID.Attack);
		idle.AddTransition (Transition.From0to3, StateID.BeingHit);
	
		
		ChaseKamikaseState chase = new ChaseKamikaseState (distanceToReact,distanceToAttack, height2React, aIAgent, gameObject);
		chase.AddTransition (Transition.From1to0, StateID.Idle);
		chase.AddTransition (Transition.From1to2, StateID.Attack);
		chase.AddTransition (Transition.From1to3, StateID.BeingHit);
		
		AttackKamikaseState attack = new AttackKamikaseState ( gameObject, aIAgent, hit);
		attack.AddTransition (Transition.From2to1, StateID.Chase);
		attack.AddTransition (Transition.From2to0, StateID.Idle);
		attack.AddTransition (Transition.From2to3, StateID.BeingHit);
		attack.AddTransition (Transition.From1to2, StateID.Attack);
		
		BeingHitKamikaseState beingHitState = new BeingHitKamikaseState ( objective,  gameObject, 
																					   aIAgent, text);
		beingHitState.AddTransition( Transition.From3to0, StateID.Idle );
		beingHitState.AddTransition( Transition.From3to1, StateID.Chase );
		beingHitState.AddTransition( Transition.From3to2, StateID.Attack );
		
		// Add the states to the FSM
		
		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
		fsm.AddState(attack);
		fsm.AddState(beingHitState);
	}

	public void OnTriggerEnter( Collider obj )
	{
		if ( (obj.gameObject.tag == "Bullet") || (obj.gameObject.tag == "DamageAll") )
		{
			GameObject player;
			player = GameObject.FindGameObjectWithTag("Player");
			
			
			//If this is the first time getting hit it will attack the player!
			if(startObjAttack)
			{
				objective = player;
			}
				
			PlayerPhysics p = player.GetComponent<PlayerPhysics>();
			
			// An airborne player is frozen. Unfreeze is started on every hit and sends UnFreeze
			// 0.2 s later.
			if( p.grounded == false )
			{
				player.SendMessage("Freeze");
			}
			StartCoroutine( "Unfreeze" );
			//stopping the chicken movement here
			
			aIAgent.Stop(); 
			// For DamageAll hits, all and otherDamage take the damage from the projectile's
			// BulletBehaviour, or from its BulletShootPlayer when that is absent.
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
			}
			//Destroying the bullet
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy( obj.gameObject);
			}
			//Setting the transition thingy
			
			if(fsm.CurrentStateID != StateID.BeingHit)
			{
				previousState = fsm.CurrentStateID;
			}
			
			// Only Chase and Idle switch to BeingHit; in Attack no transition is requested. When
			// the chicken is already BeingHit, DoBeforeEntering reruns so the new hit is
			// processed.
			if( fsm.CurrentStateID == StateID.Chase) 
			{
				SetTransition( Transition.From1to3 );
			}
			else if( fsm.CurrentStateID == StateID.Idle) 
			{
				SetTransition( Transition.From0to3 );
			}
			else if( fsm.CurrentStateID == StateID.BeingHit ) 
			{
				fsm.CurrentState.DoBeforeEntering();
			}
			
			//Color effect for when gets hit
			StartCoroutine( "colorEffect");
			
			// The hurt particle is placed at the point on this chicken's collider closest to the
			// projectile, moved 0.2 toward -z, and removed after 0.15 s.
			Vector3 closestPos = collider.ClosestPointOnBounds(obj.transform.position);

			closestPos.z = closestPos.z - 0.2f;
			GameObject hurt = Instantiate( hurtParticle, closestPos, Quaternion.identity) as GameObject;
			Destroy( hurt, 0.15f);
		}
		
		// This part runs for any trigger, not only bullets. It stops the audio source and picks a
		// hit sound by the other object's name, louder for Hit.
		tk2dSpriteAnimator animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		SoundManager sound = gameObject.GetComponent<SoundManager>();
		gameObject.audio.Stop();
		
		if( obj.name == "Hit(Clone)"){
		sound.soundPlay("gallina atacada sp", 0.5f, false);
		}else if(obj.name == "HitMachete(Clone)"){
		sound.soundPlay("gallina atacada sp", 0.3f, false);
		}else if(obj.name == "Bullet(Clone)"){
		sound.soundPlay("gallina atacada sp", 0.3f, false);
		}
		
	}
	
	IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds( 0.2f );
		GameObject plr = GameObject.FindGameObjectWithTag("Player");
		plr.SendMessage("UnFreeze");
	}


	IEnumerator colorEffect()
	{
		yield return new WaitForSeconds( 0.1f );
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
		
	}
	//metodos de preparacion de kamikases
	//espera para el color rojo y luego para la explosion

	public IEnumerator Boom()
	{
		
		// The guard is checked only when the coroutine starts, so it skips a fuse that has already
		// finished.
		if(!ready)
		{
		yield return new WaitForSeconds( BOOM );
		ready = true;
		Debug.Log(BOOM);
		}
	}

//explosion en un momento
	
	public IEnumerator Prepare()
	{
		if(!pre)
		{
		StartCoroutine("Boom");
		yield return new WaitForSeconds( casi );
		pre = true;
		Debug.Log(casi);
		}
	}

	//This enemy doesn't need to react when it hits the player
	public override void ReactionWhenHitsPlayer()
	{
	}

	public void killChicken()
	{
		GameObject plr = GameObject.FindGameObjectWithTag("Player");
		plr.SendMessage("UnFreeze");
		PlayerPhysics p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		p.regScore( scorePoints );
		
		// Unity defers Destroy to the end of the frame, so the position is still readable for the
		// explosion and coin spawned after it.
		Quaternion rot = Quaternion.Euler(0f, -90f, 45f);
		Destroy( gameObject );
		Instantiate( explosion, gameObject.transform.position, Quaternion.identity );
		GameObject coinIns = Instantiate(coin,gameObject.transform.position,rot) as GameObject;
		GameObject CBar = GameObject.Find("carriotBar");
		if(CBar != false)
			CBar.SendMessage("addCarriotValue");
	}
	/// <summary>
	/// Unlike killChicken, this releases the player's freeze and removes the chicken without
	/// awarding score or spawning an explosion or coin.
	/// </summary>
	public void Kamikase()
	{
	GameObject plr = GameObject.FindGameObjectWithTag("Player");
		plr.SendMessage("UnFreeze");
Destroy( gameObject );
	}
}
