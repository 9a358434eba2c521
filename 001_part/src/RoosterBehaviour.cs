/*
 * Drives one rooster enemy: it builds the state machine, feeds the objective and the rooster to
 * the current state's Reason and Act every frame, and reacts to hits. The states share data
 * through public fields here: flags set by the think, preAnticipate and rest coroutines
 * (startDecision, preAnti, startRest), the chosen attack kind in idAttack (1 close, 2 dash, 0
 * none), and immune. On a hit, OnTriggerEnter decides by the current state whether the rooster
 * goes to BeingHit, restarts the state, or absorbs the hit. It then plays effects and sounds.
 */
using UnityEngine;
using System.Collections;

public class RoosterBehaviour : EnemyBehaviour 
{	
	public GameObject theBait;
	public GameObject text;
	public GameObject hit;
	public GameObject RangeHit;
	public GameObject hurtParticle;
	public float movementSpeed = 0.05f;
	public float distanceToAttack = 2f;
	public float height2React = 3f;
	public float distanceLimitAttack = 5f;
	[HideInInspector]
	public bool startDecision = false;
	[HideInInspector]
	public int  idAttack = 0;
	[HideInInspector]
	public bool startRest = false;
	[HideInInspector]
	public bool immune = false;
	public float tPreAnticip = 1;
	[HideInInspector]
	public bool preAnti = false;
	public float tRest = 1.5f;
	public float tThink = 1f;
	[HideInInspector]
	public bool hitRooster = false;
	[HideInInspector]
	public bool all = false;
	[HideInInspector]
	public int otherDamage = 0;


	void Start ()
	{
		aIAgent = GetComponent <NavMeshAgent>();
		InitiateFMS ();
		actualLife = enemyLife;
		// An enemyDamage of 0 becomes 1; other values stay as set.
		if (enemyDamage == 0) 
		{
			enemyDamage = 1;
		}
	}

	void Update () 
	{
		// With startObjAttack set, a missing objective is looked up by the Player tag each frame
		// until one is found.
		if(startObjAttack && objective == null)
		{
			objective =  GameObject.FindGameObjectWithTag ("Player");
		}
		fsm.CurrentState.Reason (objective, gameObject);
		fsm.CurrentState.Act (objective, gameObject);
	}

	public override void InitiateFMS()
	{
		// Objective is passed to the being-hit, align and attack states as it is now; align and
		// attack reread it from objective on every entry.
		RoosterIdleState idle = new RoosterIdleState (distanceToReact, height2React, this.gameObject);
		idle.AddTransition (Transition.From0to1, StateID.Chase);
		idle.AddTransition (Transition.From0to8, StateID.BeingHit);
		idle.AddTransition (Transition.From0to7, StateID.Rest);

		RoosterChaseState chase = new RoosterChaseState (distanceToReact, distanceToAttack, height2React, movementSpeed, aIAgent, gameObject, distanceLimitAttack);
		chase.AddTransition (Transition.From1to0, StateID.Idle);
		chase.AddTransition (Transition.From1to2, StateID.Think);
		chase.AddTransition (Transition.From1to8, StateID.BeingHit);
		chase.AddTransition (Transition.From1to4, StateID.Anticipation);
		chase.AddTransition (Transition.From1to5, StateID.Align);
		
		RoosterThinkState think = new RoosterThinkState (distanceToReact, height2React, this.gameObject, distanceLimitAttack, distanceToAttack);
		think.AddTransition (Transition.From2to0, StateID.Idle);
		think.AddTransition (Transition.From2to8, StateID.BeingHit);
		think.AddTransition (Transition.From2to1, StateID.Chase);
		
		RoosterBeingHitState hit = new RoosterBeingHitState (objective, this.gameObject, aIAgent, text);
		// BeingHit can return to each of the seven other states, while align and rest have only
		// two exits each.
		hit.AddTransition (Transition.From8to0, StateID.Idle);
		hit.AddTransition (Transition.From8to1, StateID.Chase);
		hit.AddTransition (Transition.From8to2, StateID.Think);
		hit.AddTransition (Transition.From8to7, StateID.Rest);
		hit.AddTransition (Transition.From8to5, StateID.Align);
		hit.AddTransition(Transition.From8to6, StateID.Attack);
		hit.AddTransition(Transition.From8to4, StateID.Anticipation);

		RoosterAnticipationState anticipation = new RoosterAnticipationState  (this.gameObject);
		anticipation.AddTransition (Transition.From4to0, StateID.Idle);
		anticipation.AddTransition (Transition.From4to5, StateID.Align);
		anticipation.AddTransition (Transition.From4to6, StateID.Attack);
		anticipation.AddTransition(Transition.From4to8, StateID.BeingHit);

		RoosterAlignState align = new RoosterAlignState (this.gameObject, objective, aIAgent);
		align.AddTransition(Transition.From5to0, StateID.Idle);
		align.AddTransition(Transition.From5to4, StateID.Anticipation);

		RoosterAttackState attack = new RoosterAttackState (this.gameObject, objective,	aIAgent,this.hit,RangeHit,distanceToAttack, height2React, movementSpeed,distanceToReact);
		attack.AddTransition (Transition.From6to7, StateID.Rest);
		attack.AddTransition (Transition.From6to8, StateID.BeingHit);
		attack.AddTransition (Transition.From6to0, StateID.Idle);
		attack.AddTransition (Transition.From6to1, StateID.Chase);

		RoosterRestState rest = new RoosterRestState (this.gameObject);
		rest.AddTransition(Transition.From7to0, StateID.Idle);
		rest.AddTransition(Transition.From7to8,StateID.BeingHit);

		fsm = new FSMSystem ();
		fsm.AddState (idle);
		fsm.AddState (chase);
		fsm.AddState (think);
		fsm.AddState (anticipation);
		fsm.AddState (align);
		fsm.AddState (attack);
		fsm.AddState (rest);
		fsm.AddState (hit);

	}
	
	public void OnTriggerEnter(Collider obj)
	{

		// A layer 9 contact only sets hitRooster; it gets no hit reaction unless it also carries
		// one of the tags below.
		if(obj.gameObject.layer == 9)
		{
			hitRooster = true;
		}
		if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(startObjAttack)
			{
				objective = player;
			}
			PlayerPhysics PPhysics = player.GetComponent<PlayerPhysics>();
			// Only an airborne player is frozen, but Unfreeze is started for every hit and sends
			// UnFreeze 0.2 s later.
			if(!PPhysics.grounded)
			{
				player.SendMessage("Freeze");
			}
			StartCoroutine("Unfreeze");
			aIAgent.Stop();
			// A DamageAll object carries its power either on a BulletBehaviour or on an
			// EnemyBehaviour; exactly one of these two branches applies. A hit that makes no hit
			// reaction keeps no area damage for a later one.
			all = false;
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}

			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<EnemyBehaviour>().damagePower;
			}
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy(obj.gameObject);
			}
			// Repeated hits during BeingHit leave previousState alone, so it keeps the state
			// before the first hit of a run.
			if(fsm.CurrentStateID != StateID.BeingHit)
			{
				previousState = fsm.CurrentStateID;
			}
			if(fsm.CurrentStateID == StateID.Chase)
			{
				SetTransition(Transition.From1to8);
			}
			else if(fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.From0to8);
			}
			else if(fsm.CurrentStateID == StateID.Think)
			{
				SetTransition(Transition.From2to8);
			}
			else if(fsm.CurrentStateID == StateID.Attack)
			{
				// The attack state keeps the rooster immune, so in that state the hit only re-runs
				// the state's entry step.
				if(!immune)
				{
					SetTransition(Transition.From6to8);
				}
				else
				{
					fsm.CurrentState.DoBeforeEntering();
				}
			}
			else if(fsm.CurrentStateID == StateID.Align)
			{
				// Align is restarted on every hit: a new z target and marker are chosen.
				fsm.CurrentState.DoBeforeEntering();
			}
			else if(fsm.CurrentStateID == StateID.Anticipation)
			{
				// Once the wind-up has reached preAnti the hit only refreshes the tint; before
				// that it interrupts the wind-up.
				if(preAnti)
				{
					fsm.CurrentState.Act (objective, gameObject);
				}
				else
				{
					SetTransition(Transition.From4to8);
				}
			}
			else if(fsm.CurrentStateID == StateID.Rest)
			{
				// A hit in Rest clears startRest and startDecision even when immune keeps the
				// rooster in Rest.
				startRest = false;
				startDecision = false;
				if(!immune)
				{
					SetTransition(Transition.From7to8);
				}
			}
			else if(fsm.CurrentStateID == StateID.BeingHit)
			{
				Debug.Log("Golpe Being");
				fsm.CurrentState.DoBeforeEntering();
			}
			StartCoroutine("colorEffect");

			//Hurt effect on enemy
			Vector3 explosionPos = collider.ClosestPointOnBounds( obj.transform.position );
			explosionPos.z = explosionPos.z - .2f;
			GameObject hurtParticleFlash = (GameObject)Instantiate(hurtParticle, explosionPos, Quaternion.identity);
			Destroy(hurtParticleFlash, .15f);
		}

		// Sounds are chosen by the other object's name and run for any trigger contact, tagged or
		// not; the current audio is stopped first.
		SoundManager sMan = gameObject.GetComponent<SoundManager>();
		gameObject.audio.Stop();
		if(obj.name == "Hit(Clone)")
		{
			sMan.soundPlay("HitPunch",0.5f,false);
		}
		else if(obj.name == "HitMachete(Clone)")
		{
			sMan.soundPlay("HitSword",0.3f,false);
		}
		else if(obj.name == "Bullet(Clone)")
		{
			sMan.soundPlay("HitSword",0.3f,false);
		}
	}

	IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds(.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
	}

	IEnumerator colorEffect()
	{
		yield return new WaitForSeconds(.2f);
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	/// <summary>
	/// think, preAnticipate and rest share one pattern: if their flag is already set they end at
	/// once, else they wait the matching time and set it (by default 1 s, 1 s and 1.5 s).
	/// </summary>
	public IEnumerator think()
	{
		if(!startDecision)
		{
			yield return new WaitForSeconds(tThink);
			startDecision = true;
		}
	}

	public IEnumerator preAnticipate()
	{
		if(!preAnti)
		{
			yield return new WaitForSeconds(tPreAnticip);
			preAnti = true;
		}
	}
	
	public IEnumerator rest()
	{
		if(!startRest)
		{
			yield return new WaitForSeconds(tRest);
			startRest = true;
		}
	}
	/// <summary>
	/// Releases the player, adds scorePoints, and replaces the rooster with an explosion and a coin
	/// placed coinDistance below it. Unity destroys the object only at the end of the frame, so its
	/// position is still readable afterwards.
	/// </summary>
	public void killRooster()
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		GameObject coinInstance;
		PlayerPhysics playerPhysics = GameObject.FindGameObjectWithTag ("Player").GetComponent <PlayerPhysics>();
		playerPhysics.regScore(scorePoints);
		Destroy (gameObject);
		Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
		Quaternion qua = new Quaternion (0f,-90f,45f,0);//Para que quede la cara hacia arriba
		qua.eulerAngles =  new Vector3 (90,180,0);
		Vector3 coinPosition = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y - coinDistance,gameObject.transform.position.z);
		coinInstance = (GameObject)Instantiate(coin,coinPosition,qua);
		
		// The carriotBar object is optional; it is notified only when found by name.
		GameObject carriotBar  = GameObject.Find("carriotBar");
		if (carriotBar)
		{
			carriotBar.SendMessage("addCarriotValue");
		}
	}

}
