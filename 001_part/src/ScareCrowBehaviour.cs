/*
 * Drives a scarecrow enemy with a four-state machine (idle, attack, relocate, being hit) that
 * InitiateFMS builds from the nested state classes. Each frame Update asks the current state to
 * Reason, which may switch states through SetTransition, and then to Act. OnTriggerEnter turns a
 * bullet or area hit into a move to the being-hit state, first recording previousState and, for
 * area damage, the all and otherDamage fields that BeingHitState reads on entry. The states share
 * the scarecrow's GameObject, NavMeshAgent, SoundManager and sprite animator, and BeingHitState
 * ends by returning to the recorded state or calling killScareCrow.
 */
using UnityEngine;
using System.Collections;

public class ScareCrowBehaviour : EnemyBehaviour
{
	/// <summary>
	/// Largest absolute y gap at which the idle, attack and relocate states still treat the player
	/// as reachable.
	/// </summary>
	public float height2React = 3.0f;
	/// <summary>
	/// Initial facing handed to AttackState, which keeps its own copy and rewrites it every frame
	/// from the player's side.
	/// </summary>
	public string dir = "right";
	public float shootingDelay = 3f;
	/// <summary>
	/// Both floats are passed by value to AttackState inside InitiateFMS, so changes made to them
	/// afterwards, including the assignment in Start, are not seen by the state.
	/// </summary>
	public float timePassed4LastBullet;
	public float timeP;
	public GameObject enemyBullet;
	public GameObject text;
	public GameObject hurtParticle;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	[HideInInspector]
	public bool playSound;
	
	/// <summary>
	/// States call this on the scarecrow's component instead of holding the FSMSystem themselves.
	/// </summary>
	public void SetTransition(Transition t) 
	{
		fsm.PerformTransition(t);
	}
	
	void Start () 
	{
		// Must come before InitiateFMS, because AttackState and RelocateState store this agent
		// reference when they are constructed.
		aIAgent = GetComponent<NavMeshAgent>();
		InitiateFMS();
		timePassed4LastBullet = Time.time;
	}
	
	void Update ()
	{
		// With startObjAttack set, the player is looked up by tag on every frame in which
		// objective is still empty.
		if(startObjAttack)
		{
			if(!objective)
			{
				objective = GameObject.FindGameObjectWithTag("Player");
			}
		}
				
		// CurrentState is read again for Act, so when Reason performs a transition, Act runs on
		// the state that is current afterwards.
		fsm.CurrentState.Reason(objective, gameObject);
		fsm.CurrentState.Act(objective, gameObject);
	}
	
	/// <summary>
	/// Each state registers transitions to the other three; the transition names pair with StateIDs
	/// as 0 idle, 1 attack, 2 relocate and 3 being hit.
	/// </summary>
	public void InitiateFMS()
	{
		//create idle state
		IdleState idle = new IdleState(distanceToReact, height2React, gameObject);
		idle.AddTransition(Transition.From0to1, StateID.Attack);
		idle.AddTransition(Transition.From0to2, StateID.Relocate);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		AttackState attack = new AttackState(distanceToReact, height2React, gameObject, enemyBullet, dir, shootingDelay, timeP, timePassed4LastBullet, aIAgent);
		attack.AddTransition(Transition.From1to0, StateID.Idle);
		attack.AddTransition(Transition.From1to2, StateID.Relocate);
		attack.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		RelocateState relocate = new RelocateState(objective, gameObject, height2React, aIAgent);
		relocate.AddTransition(Transition.From2to0, StateID.Idle);
		relocate.AddTransition(Transition.From2to1, StateID.Attack);
		relocate.AddTransition(Transition.From2to3, StateID.BeingHit);
		
		BeingHitState beingHit = new BeingHitState(objective, gameObject, text);
		beingHit.AddTransition(Transition.From3to0, StateID.Idle);
		beingHit.AddTransition(Transition.From3to1, StateID.Attack);
		beingHit.AddTransition(Transition.From3to2, StateID.Relocate);
		
		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(attack);
		fsm.AddState(relocate);
		fsm.AddState(beingHit);
	}
	
	public void SetObjective(GameObject obj)
	{
		objective = obj;
	}
	
	/// <summary>
	/// Bullet and DamageAll hits route through here into BeingHitState; the sound at the end is
	/// chosen by object name for any collider.
	/// </summary>
	public void OnTriggerEnter(Collider obj)
	{
		if(obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			
			if(startObjAttack)
			{
				objective = player;
			}
			
			PlayerPhysics physics = player.GetComponent<PlayerPhysics>();
			// An airborne player is frozen, and the Unfreeze coroutine below sends UnFreeze 0.2
			// seconds later either way.
			if(!physics.grounded)
			{
				player.SendMessage("Freeze");	
			}
			StartCoroutine("Unfreeze");
			// The agent is halted on every hit; RelocateState.DoBeforeEntering reissues an
			// unfinished destination.
			aIAgent.Stop();
			// Area damage comes from a BulletBehaviour when the collider has one, otherwise from
			// an EnemyBehaviour, and is left in otherDamage for BeingHitState.
			if(  obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;			
			}
			if(  obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<EnemyBehaviour>().damagePower;			
			}
			// Recorded before the transition so BeingHitState knows which state to return to; a
			// hit during BeingHit records BeingHit, which BeingHitState maps to Relocate.
			previousState = fsm.CurrentStateID;
			
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Object.Destroy(obj.gameObject);
			}
			
			if(fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.From0to3);
			}
			
			else if(fsm.CurrentStateID == StateID.Attack)
			{
				SetTransition(Transition.From1to3);
			}
			
			else if(fsm.CurrentStateID == StateID.Relocate)
			{
				SetTransition(Transition.From2to3);
			}
			// A hit while still hurt takes no damage, so its area damage is dropped too.
			else
			{
				all = false;
			}
			
			// colorEffect resets the tint to white 0.1 seconds later, undoing the red that
			// BeingHitState sets on entry.
			StartCoroutine("colorEffect");
			StartCoroutine("colorEffect");
			
			// The hurt particle appears on this scarecrow's collider bounds at the point nearest
			// the projectile, moved 0.2 along negative z, and is removed after 0.15 seconds.
			Vector3 pos = collider.ClosestPointOnBounds(obj.transform.position);
			pos.z = pos.z - 0.2f;
			GameObject particula = Instantiate(hurtParticle, pos, Quaternion.identity) as GameObject;
			
			Destroy(particula, 0.15f);
		}
		
		SoundManager sonido = gameObject.GetComponent<SoundManager>();
		// Hit(Clone) plays at volume 0.5; HitMachete(Clone) and Bullet(Clone) play at 0.1.
		if(obj.name == "Hit(Clone)")
			sonido.soundPlay("Sonido Scarecrow dañado", 0.5f, false);
		else if(obj.name == "HitMachete(Clone)")
			sonido.soundPlay("Sonido Scarecrow dañado", 0.1f, false);
		else if(obj.name == "Bullet(Clone)")
			sonido.soundPlay("Sonido Scarecrow dañado", 0.1f, false);				
	}

	IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");	
	}
	
	IEnumerator colorEffect ()
	{
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}
	
	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}
	
	/// <summary>
	/// Called by BeingHitState once life reaches zero: releases the player, adds scorePoints,
	/// spawns the explosion and a coin, and notifies carriotBar when one exists.
	/// </summary>
	public void killScareCrow()
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		GameObject coinInstance;
		PlayerPhysics player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		player.regScore(scorePoints);
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so this object's transform can still be
		// read for the explosion and the coin.
		Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
		
		Quaternion rotacion = new Quaternion(0f, -90f, 45f, 0f);
		// Setting eulerAngles replaces the quaternion's components, so the coin is spawned at
		// Euler rotation (90, 180, 0).
		rotacion.eulerAngles = new Vector3(90f, 180f, 0f);

		// The coin appears coinDistance units below the scarecrow on y, with x and z unchanged.
		Vector3 posicion = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - coinDistance, gameObject.transform.position.z);
		coinInstance = Instantiate(coin, posicion, rotacion) as GameObject;	
		GameObject carriotBar = GameObject.Find("carriotBar");
		if(carriotBar)
		{
			carriotBar.SendMessage("addCarriotValue");
		}
	}
	
	public class IdleState : FSMState //This class is used with establish the States on GameObject
	{
		private Transform objective;
		private GameObject thisscarecrow;
		private float dist2React = 8.0f;
		private float height2React = 3.0f;
		
		public IdleState(float distancia, float _height2React, GameObject thescarecrow) //Builder of the Case
		{
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisscarecrow = thescarecrow;
		}
		
		/// <summary>
		/// Distance is the sum of x and z gaps; with the player at x=5, z=1 and the scarecrow at
		/// the origin, distance is 6, so with dist2React 8 and a small y gap it switches to Attack.
		/// </summary>
		public override void Reason(GameObject player, GameObject scarecrow) //How to get out of the State, define the Triggers
		{
			if(!thisscarecrow.GetComponent<ScareCrowBehaviour>().playSound)
			{
				SoundManager sonido = thisscarecrow.GetComponent<SoundManager>();
				sonido.audio.loop = true;
				sonido.soundFixedPlay("scarecrow andando", 0.5f, false);
				thisscarecrow.GetComponent<ScareCrowBehaviour>().playSound = true;
			}
			float vertical = Mathf.Abs(player.transform.position.y - scarecrow.transform.position.y);
			float distance =  Mathf.Abs(player.transform.position.x - scarecrow.transform.position.x) + Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			if(distance <= dist2React && vertical < height2React)
			{
				scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From0to1);	
			}
			
		}
		
		public override void Act(GameObject player, GameObject scarecrow) // What should happen in this state
		{
			// Only enables the scarecrow's audio once its renderer is visible; nothing here
			// disables it again.
			Renderer rend = scarecrow.GetComponentInChildren<Renderer>();
			if(rend.isVisible)
			{
				scarecrow.audio.enabled = true;	
			}
			
		}
		
		/// <summary>
		/// Plays the walk sound once without looping on each return to idle; Reason switches it to
		/// looping on the first frame only.
		/// </summary>
		public override void DoBeforeEntering()
		{
			tk2dSpriteAnimator anim = thisscarecrow.GetComponentInChildren<tk2dSpriteAnimator>();
			anim.Play("scare_basic_idle");
			SoundManager sonido = thisscarecrow.GetComponent<SoundManager>();
			sonido.audio.loop = false;
			sonido.soundFixedPlay("scarecrow andando", 0.5f, false);
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
	
	public class AttackState : FSMState
	{
		private float dist2Attack = 8.0f;
		public float height2React;
		private GameObject thisscarecrow;
		public GameObject bullets;
		private string directions = "right";
		private float delays = 3f;
		private float times;
		private float timeBullets;
		private int count;
		private NavMeshAgent aIAgent;
		private bool attack;
		private bool noAttack;
		public tk2dSpriteAnimator animator;
		private Vector3 pos;
		
		public AttackState(float d2Attack, float _height2React, GameObject thescarecrow, GameObject theBullet, string direction, float delay, float time, float timeBullet, NavMeshAgent Agent) //Builder of the State
		{
			dist2Attack = d2Attack;
			height2React = _height2React;
			thisscarecrow = thescarecrow;
			bullets = theBullet;
			directions = direction;
			delays = delay;
			times = time;
			timeBullets = timeBullet;
			aIAgent = Agent;
			stateID = StateID.Attack;
		}
		
		/// <summary>
		/// Faces the player by the sign of localScale.x: where &lt;= 0 (player left or level) gives
		/// a negative scale and direction left, otherwise positive and right.
		/// </summary>
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			float vertical = Mathf.Abs(player.transform.position.y - scarecrow.transform.position.y);
			float distance =  Mathf.Abs(player.transform.position.x - scarecrow.transform.position.x) + Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			float where = player.transform.position.x - scarecrow.transform.position.x;
			SoundManager sonido = thisscarecrow.GetComponent<SoundManager>();
			bullets.GetComponent<ScareCrowBehaviour>();
			float distz = Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			
			
			if(where <= 0)
			{
				AnimDirection chase = AnimDirection.right;
				directions = "left";
				if(scarecrow.transform.localScale.x > 0)
				{
	        		scarecrow.transform.localScale = new Vector3(-scarecrow.transform.localScale.x,scarecrow.transform.localScale.y,scarecrow.transform.localScale.z);
				}
			} else if (where > 0)
			{
				AnimDirection chase = AnimDirection.left;
				directions = "right";
				if(scarecrow.transform.localScale.x < 0)
				{
	        		scarecrow.transform.localScale = new Vector3(-scarecrow.transform.localScale.x,scarecrow.transform.localScale.y,scarecrow.transform.localScale.z);
				}				
			}
			
			// Within 3 units, the scarecrow fires from where it stands. After more than one shot
			// at that range, it switches to Relocate; a shot from farther starts that count afresh.
			if(distance > 3)
			{
				if(vertical < height2React)
				{	
					if(distance < dist2Attack)
					{
						// Seconds since the last shot; with delays 3 and a shot at t=10, t=12.5
						// gives 2.5 and nothing happens, while t=13.2 gives 3.2 and starts the
						// attack clip.
						times = Time.time - timeBullets;
						
						if(times >= delays)
						{
							animator.Play("scare_basic_attack");
							// Frame 1 of the attack clip plays the wind-up sound and frame 9
							// releases the bullet, so the shot waits for the animation to reach
							// that frame.
							if(animator.CurrentFrame == 1)
							{
								sonido.soundPlay("scare_robot", 0.005f, false);
							}
							
							if(animator.CurrentFrame == 9)
							{
								if(where <= 0)
								{
									AnimDirection chase = AnimDirection.right;
									directions = "left";
									if(scarecrow.transform.localScale.x > 0)
									{
						        		scarecrow.transform.localScale = new Vector3(-scarecrow.transform.localScale.x,scarecrow.transform.localScale.y,scarecrow.transform.localScale.z);
									}
								} else if(where > 0)
								{
									AnimDirection chase = AnimDirection.left;
									directions = "right";
									if(scarecrow.transform.localScale.x < 0)
									{
						        		scarecrow.transform.localScale = new Vector3(-scarecrow.transform.localScale.x,scarecrow.transform.localScale.y,scarecrow.transform.localScale.z);
									}				
								}
							
								// The bullet spawns 1.8 units to the facing side of the scarecrow
								// on x.
								float offsetX = 0f;
								if(directions == "left")
								{
									offsetX = -1.8f;
								}
								else
								{
									offsetX = 1.8f;
								}
								
								Vector3 posBullet = new Vector3(offsetX, 0, 0);
					
								sonido.soundPlay("Sonido Scarecrow disparo", 0.4f, false);
								Vector3 bulletPos = scarecrow.transform.position + posBullet;
								GameObject shoot = Instantiate(bullets, bulletPos, Quaternion.identity) as GameObject;
								count = 0;
								shoot.SendMessage("SetDirection", directions);
								// Resetting the timer right after the shot keeps the following
								// frames, still on frame 9, from firing again.
								timeBullets = Time.time;
								// After a shot, a z gap over 0.5 sends the agent to the player's z
								// while keeping the scarecrow's x and y.
								if(distz > 0.5f)
								{
									noAttack = false;
									if(!noAttack)
									{
										animator.Play("scare_basic_chase");
									}
									pos = new Vector3(scarecrow.transform.position.x, scarecrow.transform.position.y, player.transform.position.z);
									aIAgent.SetDestination(pos);	
								}
							}
						}				
					}
					else
					{
						// Beyond dist2Attack on x plus z it goes back to idle; a y gap at or above
						// height2React leaves it in Attack doing nothing.
						scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From1to0);
					}
				}			
			} else if(count > 1) //Scarecrow realocates after being too close
			{
				count = 0;
				scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From1to2);
			} else
			{
				times = Time.time - timeBullets;
						
				if(times >= delays)
				{
					animator.Play("scare_basic_attack");
					float offsetX = 0f;
					
					if(directions == "left")
					{
						offsetX = -1.8f;
					}
					else
					{
						offsetX = 1.8f;
					}
					if(animator.CurrentFrame == 1)
					{
						sonido.soundPlay("scare_robot", 0.002f, false);
					}
					
					if(animator.CurrentFrame == 9)
					{
										
						Vector3 posBullet = new Vector3(offsetX, 0, 0);
			
						sonido.soundPlay("scare_attack", 0.4f, false);
						Vector3 bulletPos = scarecrow.transform.position + posBullet;
						GameObject shoot = Instantiate(bullets, bulletPos, Quaternion.identity) as GameObject;
						// Close-range shots add to count; once count exceeds 1 the branch above
						// sends the scarecrow to Relocate and resets count.
						count++;
						shoot.SendMessage("SetDirection", directions);
						timeBullets = Time.time;
					}
				}	
			}
			
			// pos holds the last chase destination and starts at the zero vector.
			if(pos == scarecrow.transform.position)
			{
				noAttack = true;
			}
		}
		
		public override void Act(GameObject player, GameObject scarecrow)
		{
		}
		
		/// <summary>
		/// Reason reads animator, which is assigned only here, so Attack must be entered through a
		/// transition before its Reason runs.
		/// </summary>
		public override void DoBeforeEntering()
		{
			if(animator == null)
			{
				animator = thisscarecrow.GetComponentInChildren<tk2dSpriteAnimator>();
			}
		}
		
		/// <summary>
		/// Restores the looping walk sound that the attack clip's sounds play over.
		/// </summary>
		public override void DoBeforeLeaving()
		{
			SoundManager sonido = thisscarecrow.GetComponent<SoundManager>();
			sonido.audio.loop = true;
			sonido.soundFixedPlay("scarecrow andando", 0.4f, false);
		}
	}
	
	public class RelocateState : FSMState
	{
		private GameObject theScareCrow;
		private GameObject thePlayer;
		public float height2React;
		private NavMeshAgent aIAgent;
		private bool inmove;
		private bool active1;
		private bool active2;
		private bool inicial;
		private bool active3;
		private bool active4;
		private bool activeBack;
		private bool activeBack2;
		private Vector3 uniquePos;
		private Vector3 pos;
		private Vector3 move;
		private GameObject wall1;
		private GameObject wall2;
		private float wallClose;
		private PlayerInputs pla;
		public tk2dSpriteAnimator animator;
		public bool chase;
		public bool scape;
		
		public RelocateState(GameObject aPlayer, GameObject aScareCrow, float _height2React, NavMeshAgent Agent) //Builder of the State
		{
			theScareCrow = aScareCrow;
			thePlayer = aPlayer;
			height2React = _height2React;
			aIAgent = Agent;
			stateID = StateID.Relocate;
		}
		
		/// <summary>
		/// Each move goes 9 units along x from the position where the move began; pla must already
		/// be set by DoBeforeEntering.
		/// </summary>
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			float dist =  Mathf.Abs(pla.transform.position.x - scarecrow.transform.position.x) + Mathf.Abs(pla.transform.position.z - scarecrow.transform.position.z);
			float where = pla.transform.position.x - scarecrow.transform.position.x;
			float vertical = Mathf.Abs(pla.transform.position.y - scarecrow.transform.position.y);
			Vector3 forMove = new Vector3(9, 0, 0);
			// Records the move's start once; inmove stays true until the scarecrow reaches move.
			if(!inmove)
			{
				pos = scarecrow.transform.position;
				inmove = true;
			}
			
			if(wall1 != null && wall2 != null)
			{
				float distWall1 = Mathf.Abs(scarecrow.transform.position.x - wall1.transform.position.x);
				float distWall2 = Mathf.Abs(scarecrow.transform.position.x - wall2.transform.position.x);
				
				// wallClose is the nearer wall's x distance, taken only on the first frame of a
				// move because inicial then becomes true; equal distances leave the previous
				// value.
				if(distWall1 < distWall2 && !inicial)
				{
					wallClose = distWall1;
				}
				if(distWall1 > distWall2 && !inicial)
				{
					wallClose = distWall2;
				}
				inicial = true;
				// Within 9.2 units of wall1 the scarecrow moves +9 on x; a player on the -x side
				// makes that an escape (scape), one on the +x side a chase, and activeBack or
				// activeBack2 keeps the first choice.
				if(distWall1 < 9.2f && !active1 && !active2 && !active3)
				{
					active4 = true;
					if(where <= 0 && !activeBack2)
					{
						scape = true;
						activeBack = true;
					} else if(where > 0 && !activeBack)
					{
						chase = true;
						activeBack2 = true;
					}
						
					move = pos + forMove;
					aIAgent.SetDestination(move);
				}
				
				// Within 9.2 units of wall2 it moves -9 on x, chasing a player on the -x side and
				// escaping one on the +x side.
				if(distWall2 < 9.2f && !active1 && !active2 && !active4)
				{
					active3 = true;
					if(where <= 0 && !activeBack2)
					{
						chase = true;
						activeBack = true;
					} else if(where > 0 && !activeBack)
					{
						scape = true;
						activeBack2 = true;
					}
					
					move = pos - forMove;
					aIAgent.SetDestination(move);
				}
				
				// With both walls at least 9.2 units away it moves toward the player's side;
				// active1 and active2 keep the direction fixed for the rest of the move.
				if(wallClose >= 9.2 && where <= 0 && !active1)
				{
					chase = true;
					active2 = true;
					move = pos - forMove;
					aIAgent.SetDestination(move);
				}
								
				if(wallClose >= 9.2 && where > 0 && !active2)
				{
					chase = true;
					active1 = true;
					move = pos + forMove;
					aIAgent.SetDestination(move);
				}
			}			
			else
			{
				// Without both walls, for example pos x=4 and player x=10, where > 0 and the
				// destination becomes x=13.
				if(where <= 0 && !active1)
				{
					chase = true;
					active2 = true;
					move = pos - forMove;
					aIAgent.SetDestination(move);
				}
				if(where > 0 && !active2)
				{
				chase = true;
					active1 = true;
					move = pos + forMove;
					aIAgent.SetDestination(move);
				}
			}
			
			// Arrival clears every direction flag, so the next call starts a fresh move from the
			// current position unless the check below leaves for Attack.
			if(scarecrow.transform.position == move && inmove)
			{
				inicial = false;
				inmove = false;
				active1 = false;
				active2 = false;
				active3 = false;
				active4 = false;
				activeBack = false;
				activeBack2 = false;
				chase = false;
				scape = false;
			}
			
			// Attack is chosen only between moves and only while the player's y gap is under
			// height2React.
			if(vertical < height2React && !inmove)
			{
				scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From2to1);
			}
		}
		
		/// <summary>
		/// If both flags are set, the scape clip is played last in the frame.
		/// </summary>
		public override void Act(GameObject player, GameObject scarecrow)
		{
			if(chase)
			{
			animator.GetClipByName("scare_basic_chase");
			animator.Play("scare_basic_chase");
			}
			
			if(scape)
			{
			animator.GetClipByName("scare_basic_scape");
			animator.Play("scare_basic_scape");
			}
		}
		
		/// <summary>
		/// Wall, player and animator references are looked up on every entry, and a move
		/// interrupted by a hit gets its saved destination again.
		/// </summary>
		public override void DoBeforeEntering()
		{
			SoundManager sonido = theScareCrow.GetComponent<SoundManager>();
			sonido.audio.loop = true;
			sonido.soundFixedPlay("scarecrow andando", 0.2f, false);
			wall1 = GameObject.Find("AreaWall(Clone)1");
			wall2 = GameObject.Find("AreaWall(Clone)2");
			pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			if(animator == null)
			{
				animator = theScareCrow.GetComponentInChildren<tk2dSpriteAnimator>();
			}
			
			if(active1 || active2 || active3 || active4)
			{
				aIAgent.SetDestination(move);
			}
		}
		
		public override void DoBeforeLeaving()
		{
			SoundManager sonido = theScareCrow.GetComponent<SoundManager>();
			sonido.soundPlay("scarecrow atras", 0.1f, false);
		}
	}
	
	public class BeingHitState : FSMState
	{
		private float timeRunningAnimation = 2.0f;
		private bool isDead;
		private bool isAnimationRunning;
		private GameObject theScareCrow;
		private GameObject thePlayer;
		private GameObject tex;
		private float timeAnimationStarted;
		private PlayerInputs pla;
		private bool damageAll;
		private int otherDamage;
		
		public BeingHitState(GameObject aPlayer, GameObject aScareCrow, GameObject texto) //Builder of the State
		{
			theScareCrow = aScareCrow;
			thePlayer = aPlayer;
			timeRunningAnimation = 2.0f;
			stateID = StateID.BeingHit;
			tex = texto;
		}
		
		/// <summary>
		/// Nothing happens until Act clears isAnimationRunning; then the scarecrow dies or returns
		/// to the state that OnTriggerEnter saved in previousState.
		/// </summary>
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			if(!isAnimationRunning)
			{		
				if(isDead)
				{
					scarecrow.GetComponent<ScareCrowBehaviour>().killScareCrow();
				}
				else
				{
					StateID prevState = scarecrow.GetComponent<ScareCrowBehaviour>().previousState;
					
					switch(prevState)
					{		
								case StateID.Attack:
									
									scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From3to1);	
										
									break;
								
								case StateID.Relocate:
									
									scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From3to2);	
										
									break;
									
								case StateID.BeingHit:
								
									scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From3to2);	
										
									break;
								
								case StateID.Idle:
								
									scarecrow.GetComponent<ScareCrowBehaviour>().SetTransition(Transition.From3to0);	
										
									break;
					}	
				}
			}
		}
		
		/// <summary>
		/// Ends the hurt period once timeRunningAnimation seconds have passed since entry; Reason
		/// reacts on the next frame.
		/// </summary>
		public override void Act(GameObject player, GameObject scarecrow)
		{
			
			if(Time.time - timeAnimationStarted >= timeRunningAnimation)
			{
					isAnimationRunning = false;
			}
		}
		
		/// <summary>
		/// Damage comes from the player's weapon, or from otherDamage for area hits; with enemyLife
		/// 10 and damage 4 the stored life becomes 6, and 0 or less marks the scarecrow dead.
		/// </summary>
		public override void DoBeforeEntering()
		{
			int damage;		
			int enemyLife = theScareCrow.GetComponent<ScareCrowBehaviour>().enemyLife;
			damageAll = theScareCrow.GetComponent<ScareCrowBehaviour>().all;
			otherDamage = theScareCrow.GetComponent<ScareCrowBehaviour>().otherDamage;
			
			if(!damageAll)
			{
				pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
				damage = pla.getWeaponDamage();
			} else 
			{
				damage = otherDamage;
				theScareCrow.GetComponent<ScareCrowBehaviour>().all = false;
			}
			
			// The floating number is offset by screen width; at width 800 that is x -0.04 and y
			// 1.2, with font size 8 from the line below.
			Vector3 pos = new Vector3(- Screen.width*0.00005f, Screen.width*0.0015f, -0.000000001f);
			
			GameObject textoPuesto = Instantiate(tex, theScareCrow.transform.position + pos, Quaternion.identity) as GameObject;
			textoPuesto.GetComponent<TextMesh>().text = damage.ToString();
			float myFontSize = Screen.width*0.01f;
			textoPuesto.GetComponent<TextMesh>().fontSize = (int)(myFontSize);
			enemyLife = enemyLife - damage;
			tk2dSprite sprite = theScareCrow.GetComponentInChildren<tk2dSprite>();
			sprite.color = Color.red;
			
			// Sends the particleGenerate message to the scarecrow's own components.
			theScareCrow.SendMessage("particleGenerate");
			
			if(enemyLife <= 0)
			{
				isDead = true;
				
			}
			else
			{	
				tk2dSpriteAnimator anim = theScareCrow.GetComponentInChildren<tk2dSpriteAnimator>();
				anim.Play("scare_basic_hurt");
				
				
			}
			
			isAnimationRunning = true;
			theScareCrow.GetComponent<ScareCrowBehaviour>().enemyLife = enemyLife;

			// Each entry sets the hurt period to 0.3 seconds, replacing the 2.0 set in the
			// constructor.
			timeRunningAnimation = 0.3f;
			timeAnimationStarted = Time.time;
		}
	}
}
