/*
 * Carries out the attack chosen earlier in RoosterBehaviour.idAttack: 2 is a flying dash to the
 * player's x position, 1 is a close strike. For a dash, entry plays the far-attack clip, spawns
 * the ranged hit object as a child of the rooster, drops a pivot marker at the target and raises
 * agent speed and acceleration to 10. Reason moves to Rest once under 0.9 units remain. Leaving
 * then removes the hit and pivot, restores the speed and clears idAttack. For a close strike, Act
 * times a wait, the strike clip and a spawned hit object before moving to Rest.
 */
using UnityEngine;

public class RoosterAttackState : FSMState
{
	public GameObject thisRooster;
	public GameObject thisPlayer;
	private RoosterBehaviour rb;
	private NavMeshAgent aIAgent;
	private tk2dSprite sprite;
	public float d2React;
	public Vector3 pos;
	public GameObject rhit;
	public GameObject newHit;
	public float d2Attack;
	public float height2React;
	public float movementSpeed;
	public GameObject hit;
	/// <summary>
	/// Time.time when the current wait before a close strike began; the strike clip starts
	/// time2Wait2Attack (0.5 s) after it.
	/// </summary>
	private float timeRemaining;
	private bool stop;
	private Vector3 z = Vector3.zero;
	/// <summary>
	/// Time.time when the close strike's hit object was spawned, or 0 when none has been spawned
	/// since entry or the last restart of the wait.
	/// </summary>
	private float timeAttackRemains;
	private float time2Wait2Attack = .5f;
	private float timeTheAttackLast = 1.0f;
	/// <summary>
	/// Set when the strike clip starts and cleared once its hit object is spawned, so frame 8
	/// spawns one hit even if it spans several updates.
	/// </summary>
	private bool attack;
	private bool hasAttackAnimationStarted;
	private GameObject pivot;


	
	public RoosterAttackState(GameObject _thisRooster, GameObject _player, NavMeshAgent _aIAgent,
	                          GameObject _hit, GameObject _rHit,
	                          float _d2Attack, float _height2React, float _moveSpeed, float _d2React)
	{
		thisRooster = _thisRooster;
		thisPlayer = _player;
		aIAgent = _aIAgent;
		d2React = _d2React;
		rhit = _rHit;
		hit = _hit;
		d2Attack = _d2Attack;
		height2React = _height2React;
		movementSpeed = _moveSpeed;
		stateID = StateID.Attack;
	}

	public override void Reason(GameObject player, GameObject rooster)
	{
		tk2dSpriteAnimator animator = rooster.GetComponentInChildren<tk2dSpriteAnimator>();
		
		if(rb.idAttack == 2)
		{
			// Under 0.9 units from the dash target the agent is halted and its velocity zeroed
			// before going to Rest.
			if(aIAgent.remainingDistance < .9f)
			{
				aIAgent.Stop();

				aIAgent.velocity = new Vector3(0f,0f,0f);
				rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From6to7);
			}
		}
		else if(rb.idAttack == 1)
		{
			if(!animator.Playing && animator.CurrentClip.name == "rooster_basic_attackNear")
			{
				rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From6to7);
			}
		}
	
	}
	public override void Act(GameObject player, GameObject rooster)
	{
		tk2dSpriteAnimator animator = rooster.GetComponentInChildren<tk2dSpriteAnimator>();
		if(animator.CurrentClip.name == "rooster_basic_attackNear" && animator.CurrentFrame == 8)
		{
			SoundManager sMan = rooster.GetComponent<SoundManager>();
			sMan.soundPlay("Sonido Gallo golpe",0.2f,false);
		}
		float alength = player.transform.position.x - 
			rooster.transform.position.x;

		// The rooster is not turned while the strike clip plays, so it keeps the facing it struck
		// with.
		if(animator.CurrentClip.name != "rooster_basic_attackNear" && animator.CurrentClip.name != "chicken_basic_anti")
		{
			if (alength <= 0)
			{
				if(rooster.transform.localScale.x > 0)
				{
					rooster.transform.localScale = new Vector3(-rooster.transform.localScale.x,rooster.transform.localScale.y,
					                                                   rooster.transform.localScale.z);
				}
			}
			else
			{
				if(rooster.transform.localScale.x < 0)
				{
					rooster.transform.localScale = new Vector3(-rooster.transform.localScale.x,rooster.transform.localScale.y,
					                                                   rooster.transform.localScale.z);
				}
			}
		}

		if(rb.idAttack == 1)
		{
			if(animator.CurrentFrame == 8 && (animator.CurrentClip.name == "rooster_basic_attackNear") && 
			   attack == true)
			{
				GameObject objectSpawn = Object.Instantiate(hit, rooster.transform.position, Quaternion.identity) as GameObject;
				objectSpawn.transform.parent = rooster.transform;
				timeAttackRemains = Time.time;
				attack = false;
			}
			if(stop == true)
			{
				aIAgent.velocity = new Vector3(0f,0f,0f);
			}

			if(animator.CurrentClip.name.Equals("rooster_basic_walk") == true && stop == true)
			{
				animator.GetClipByName("chicken_basic_idleAttack");
				animator.Play("chicken_basic_idleAttack");
			}
			// Once 0.5 s have passed since timeRemaining, the strike clip starts if it has not
			// yet. Then a hit spawned less than timeTheAttackLast (1 s) ago sends the state to
			// Rest; otherwise the wait restarts from now. A timeAttackRemains of 0 counts as long
			// ago once the game has run a second.
			if((Time.time - timeRemaining >= time2Wait2Attack) == true)
			{
				if(hasAttackAnimationStarted == false)
				{
					hasAttackAnimationStarted = true;
					attack = true;
					animator.GetClipByName("rooster_basic_attackNear");
					animator.Play("rooster_basic_attackNear");
					stop = false;
				}

				if((Time.time - timeAttackRemains >= timeTheAttackLast) == true)
				{
					timeRemaining = Time.time;
					aIAgent.Stop();
					stop = true;
					timeAttackRemains = 0;
					hasAttackAnimationStarted = false;
				}
				else
				{
					Debug.Log (":P");
					rb.startRest = false;
					rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From6to7);
				}
			}
		}

	}
	
	public override void DoBeforeEntering()
	{
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		thisPlayer = rb.objective;
		rb.immune = true;
		sprite = thisRooster.GetComponentInChildren<tk2dSprite>();

		pos = new Vector3 (thisPlayer.transform.position.x, 
		                   thisRooster.transform.position.y,
		                   thisRooster.transform.position.z);
		// The dash aims only at the player's x; the rooster keeps its own y and z, which on the
		// path through Align were set near the player's depth.
		if(rb.idAttack == 2)
		{
			tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.Play("rooster_basic_attackFar");
			pos = new Vector3 (thisPlayer.transform.position.x, 
			                   thisRooster.transform.position.y,
			                   thisRooster.transform.position.z);

			newHit = (GameObject)Object.Instantiate(rhit,thisRooster.transform.position, Quaternion.identity);
			newHit.transform.parent = thisRooster.transform;

			// A pivot left from an earlier entry is removed first, since OnTriggerEnter can call
			// this method again while the state is active.
			if(pivot)
			{
				Object.Destroy(pivot);
			}
			pivot = new GameObject();
			pivot.transform.position = pos;
			pivot.name = "RoosterObj";
			aIAgent.SetDestination (pos);
			//Hace que el rooster se acerque al tipo volando
			aIAgent.acceleration = 10f;
			aIAgent.speed = 10f;
			aIAgent.Resume ();
		}
		// A close strike starts standing still, with its 0.5 s wait counted from entry.
		if(rb.idAttack == 1)
		{
			Debug.Log ("Attack from Attack cerca");
			timeRemaining = Time.time;
			timeAttackRemains = 0;
			aIAgent.Stop();
			stop = true;
		}
	}
	public override void DoBeforeLeaving()
	{
		// Only the dash changes agent speed and idAttack, so only it restores speed and
		// acceleration to 3 and resets idAttack to 0; after a close strike idAttack stays 1.
		if(rb.idAttack == 2 )
		{
			if(newHit)
			{
				newHit.SendMessage("destruir");
			}
			Object.Destroy(pivot);
			aIAgent.SetDestination(thisPlayer.transform.position);
			aIAgent.speed = 3;
			aIAgent.acceleration = 3;
			aIAgent.Stop();
			rb.idAttack = 0;
			thisRooster.GetComponent<BoxCollider>().enabled = true;
		}
		else if(rb.idAttack == 1)
		{
			aIAgent.Stop();
			timeRemaining = 0f;
			timeAttackRemains = 0;
		}
		rb.immune = false;
	}
}
