/*
 * Drives a scarecrow enemy through a four-state machine that Update steps each frame by calling
 * Reason and then Act on the current state. Idle waits for the player to come near. Relocate picks
 * a point on the x axis, level with the player's z, and walks there with the NavMeshAgent. Attack
 * plays a whip clip and spawns the bullet prefab on one frame, then returns to Relocate.
 * OnTriggerEnter saves the current state into previousState and switches to BeingHit, which
 * applies damage and then returns to that state or kills the scarecrow. The behaviour shares
 * ataoSca, all and otherDamage with the states.
 */
using UnityEngine;
using System.Collections;

public class ScareCrow2Behaviour : EnemyBehaviour 
{
	/// <summary>
	/// Waits until the player is close enough in both ground distance and height, then hands over
	/// to Relocate.
	/// </summary>
	public class IdleScareState : FSMState
	{
		/// <summary>
		/// Hides an inherited member of the same name with its own field, which this state never
		/// assigns.
		/// </summary>
		new private Transform objective;
		private GameObject thisscarecrow;
		
		
		private float dist2React = 8f;
		private float height2React = 3f; 
		
		public IdleScareState(float distancia, float _height2React, GameObject thescarecrow)
		{
			dist2React = distancia;
			height2React = _height2React;
			
			stateID = StateID.Idle;
			thisscarecrow = thescarecrow;
			
		}
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			
			float disty = Mathf.Abs(player.transform.position.y - scarecrow.transform.position.y);
			
			// Ground distance is |dx| + |dz| rather than a straight line: dx 3 and dz 4 give 7,
			// which is within the default 8 as long as the height gap is under 3.
			float dist = Mathf.Abs(player.transform.position.x - scarecrow.transform.position.x) + 
				Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			if(dist <= dist2React && disty < height2React)
			{
				scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From0to1);
			}
			
		}
		
		public override void Act(GameObject player, GameObject scarecrow)
		{
			
		}
		
		/// <summary>
		/// Looks up the animator on every entry instead of caching it.
		/// </summary>
		public override void DoBeforeEntering()
		{
			tk2dSpriteAnimator animator = thisscarecrow.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.Play("scareL_basic_idle");
		}
		
		public override void DoBeforeLeaving()
		{
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// Chooses one target point per relocation and walks to it. When ataoSca is false the scarecrow
	/// closes on the player, or steps along x. When it is true it moves relative to the nearer of
	/// two named walls, or backs away. Every target takes the player's z from the moment the move
	/// began.
	/// </summary>
	public class RelocateScareState : FSMState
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
		private bool y;
		private bool n;
		/// <summary>
		/// move is the current target. When a relocation ends, the arrival check compares the
		/// position with it.
		/// </summary>
		private Vector3 uniquePos;
		private Vector3 pos;
		private Vector3 posPla;
		private Vector3 move;
		private ScareCrow2Behaviour s;
		private GameObject wall1;
		private GameObject wall2;
		private float wallClose;
		private PlayerInputs pla;
		
		public tk2dSpriteAnimator animator;
		public bool chase;
		public bool scape;
		private string directions;
		
		public RelocateScareState(GameObject aPlayer, GameObject aScareCrow, float _height2React, NavMeshAgent Agent, string dir)
		{
			theScareCrow = aScareCrow;
			thePlayer = aPlayer;
			height2React = _height2React;
			aIAgent = Agent;
			directions = dir;
			stateID = StateID.Relocate;
			
		}
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			// Distances are taken from the cached PlayerInputs transform, while the start position
			// of the player comes from the player argument.
			float dist = Mathf.Abs(pla.transform.position.x - scarecrow.transform.position.x) + Mathf.Abs(pla.transform.position.z - scarecrow.transform.position.z);
			float distaX = pla.transform.position.x - scarecrow.transform.position.x;
			float distx = Mathf.Abs(pla.transform.position.x - scarecrow.transform.position.x);
			float disty = Mathf.Abs(pla.transform.position.y - scarecrow.transform.position.y);
			// Saves the start positions once per relocation. inmove is cleared again on arrival.
			if(!inmove){
				pos = scarecrow.transform.position; 
				posPla = player.transform.position;
				inmove = true;
			}
			if(!s.ataoSca )
			{
				// y and n mark which branch, with walls or without, began this relocation, so a
				// wall lookup that changes midway cannot switch branches.
				if(wall1!=null && !n && !active1 && !active2 ) 						//PARED1
				{
					y =true;
					float wall_1_x = Mathf.Abs(scarecrow.transform.position.x - wall1.transform.position.x);
					float wall_2_x = Mathf.Abs(scarecrow.transform.position.x - wall2.transform.position.x);
					
					if(disty < 3 && !active1 && !active2)
					{
					// Far case: moves along x until 5.5 short of the player. Scarecrow x 0 and
					// player x 10 give distx 10, a step of 4.5 and a target x of 4.5.
					if(distx>5)
					{
						if(distaX > 0 && !active2)
						{
							active1 = true;
							dist = distx-5.5f;
							uniquePos = new Vector3(dist,0f,0f);
							move = pos+uniquePos;
							move = new Vector3(move.x,move.y,posPla.z);
						}
						else if(distaX <= 0 && !active1)
						{
							active2 = true;
							dist = distx-5.5f;
							uniquePos = new Vector3(dist,0f,0f);
							move = pos-uniquePos;
							move = new Vector3(move.x,move.y,posPla.z);
						}
						chase = true;
					}
					else
					{
						// Near case: steps 5.5 toward the player's side, but no more than half the
						// gap to the wall on that side. A wall 4 units away limits the step to 2.
						if(distaX>0 && !active2)
						{
							active1 = true;
							float step = 1;
							if(wall_2_x>5.5)
							{
								step = 5.5f;
							}
							else{
								step = wall_2_x/2;
							}
							uniquePos = new Vector3(step,0f,0f);
							move = pos+uniquePos;
							
							move = new Vector3(move.x,move.y,posPla.z);
						}
						else if(distaX<=0 && !active1)
						{
							active2= true;
							float step = 1;
							if(wall_1_x>5.5)
							{
								step = 5.5f;
							}
							else{
								step = wall_1_x/2;
							}
							uniquePos = new Vector3(step,0f,0f);
							move = pos-uniquePos;
							
							move = new Vector3(move.x,move.y,posPla.z);
						}
						chase = true;
					}
						
					}
				}
				else if(wall1==null && !y && !active1 && !active2 )																//SIN PARED 	
				{
					n = true;
						
					if(disty < 3)
					{
					if(distx>5)
					{
						if(distaX > 0 && !active2)
						{
							active1 = true;
							// Without walls the far target is set directly 5.5 beside the player's
							// current x, and the height comes from the saved start position.
							uniquePos = new Vector3(player.transform.position.x-5.5f, 0f,0f);
							move = uniquePos;
							move = new Vector3(move.x,pos.y,posPla.z);
							// Setting both flags ends the choice for this relocation, so the
							// target is not chosen again on later frames.
							active2 = true;
						}
						else if(distaX <= 0 && !active1)
						{
							active2= true;
							uniquePos = new Vector3(player.transform.position.x+5.5f, 0f,0f);
							move = uniquePos;
							move = new Vector3(move.x,pos.y,posPla.z);
							active1 = true;
						}
					
						chase = true;
					}
					else
					{
						// Near case without walls: steps 5.5 away from the player's side.
						if(distaX>0 && !active2)
						{
							active1 = true;
							float step = 5.5f;
							uniquePos = new Vector3(step,0f,0f);
							move = pos-uniquePos;
							
							move = new Vector3(move.x,move.y,posPla.z);
						}
						else if(distaX<=0 && !active1)
						{
							active2= true;
							float step = 5.5f;
							uniquePos = new Vector3(step,0f,0f);
							move = pos+uniquePos;
							
							move = new Vector3(move.x,move.y,posPla.z);
						}
						chase = true;
					}
					}

				}
				

			}
			else
			{
			
				// Second mode: measures the player's distance to each wall and uses the nearer
				// one. With the player 3 from wall2 and 10 from wall1, the gap of 3 is not above
				// 4, so the scarecrow backs 5 away and sets scape. Larger gaps move it that far
				// toward the player's side.
				if(wall1!=null && !active2 )
				{
					active1 = true;
					
					float wall_1_lejos_x = Mathf.Abs(player.transform.position.x - wall1.transform.position.x);
					float wall_2_lejos_x = Mathf.Abs(player.transform.position.x - wall2.transform.position.x);
					
					if(wall_1_lejos_x > wall_2_lejos_x)
					{
						if(wall_2_lejos_x > 4)
						{
							if(distaX>0)
							{
								uniquePos = new Vector3(wall_2_lejos_x,0f,0f);
								move = pos+uniquePos;
								
								move = new Vector3(move.x,move.y,posPla.z);
							}
							else
							{
								uniquePos = new Vector3(wall_2_lejos_x,0f,0f);
								move = pos-uniquePos;
								
								move = new Vector3(move.x,move.y,posPla.z);
							}
							chase = true;
						}
						else
						{
							scape = true;
							uniquePos = new Vector3(5f,0f,0f);
							move = pos-uniquePos;
					
							move = new Vector3(move.x,move.y,posPla.z);
						}
					}
					else
					{
						if(wall_1_lejos_x > 4)
						{
							if(distaX>0)
							{
								uniquePos = new Vector3(wall_1_lejos_x,0f,0f);
								move = pos+uniquePos;
								
								move = new Vector3(move.x,move.y,posPla.z);
							}
							else
							{
								uniquePos = new Vector3(wall_1_lejos_x,0f,0f);
								move = pos-uniquePos;
								
								move = new Vector3(move.x,move.y,posPla.z);
							}
							chase = true;
						}
						else
						{
							scape = true;
							uniquePos = new Vector3(5f,0f,0f);
							move = pos+uniquePos;
							Debug.Log("2"+uniquePos);
							move = new Vector3(move.x,move.y,posPla.z);
						}
						
					}
					// Marks the target as chosen so later frames skip this block until arrival.
					active2= true;
				}
				else if(wall1 == null && !active1 )
				{
					active2 = true;
					
					
					
						// Without walls the target is 5 beside the player's current x, on the
						// scarecrow's side.
						if(distaX > 0)
						{
							uniquePos = new Vector3(player.transform.position.x - 5,0f,0f);
							move = uniquePos;
							move = new Vector3(move.x,pos.y,posPla.z);
						}
						else
						{
							uniquePos = new Vector3(player.transform.position.x + 5, 0f,0f);
							move = uniquePos;
							
							move = new Vector3(move.x,pos.y,posPla.z);
						}
						chase = true;
						
					
					active1= true;
				}
			}
			
			if((active1 || active2))
			{
				// Sets the destination again on every frame while a target is active.
				aIAgent.SetDestination(move);
				if(wall1!=null && s.ataoSca) 
				{
					float dist2scarecrow_wall_1x = Mathf.Abs(scarecrow.transform.position.x - wall1.transform.position.x);
					float dist2scarecrow_wall_2x = Mathf.Abs(scarecrow.transform.position.x - wall2.transform.position.x);
					// In the wall mode, coming within 3 of the nearer wall stops the agent and
					// makes the current spot the target, so the arrival check that follows ends
					// the move.
					if(dist2scarecrow_wall_1x < dist2scarecrow_wall_2x)
					{
						if(dist2scarecrow_wall_1x <3)
						{
							Debug.Log("solo una vez1");
							aIAgent.Stop();
							move = scarecrow.transform.position;
							
						}
						
					}
					else 
					{
						if(dist2scarecrow_wall_2x <3)
						{
							Debug.Log("solo una vez2");
							aIAgent.Stop();
							move = scarecrow.transform.position;
						}
					}
				}
				
			}
			// Arrival needs exact equality. It clears every flag, flips ataoSca so the next
			// relocation uses the other mode, and goes to Attack.
			if(scarecrow.transform.position == move)
			{
				Debug.Log("llegooo");
				scape = false;
				chase = false;
				inmove = false;
				y = false;
				n = false;
				active1 = false;
				active2 = false;
				s.ataoSca = !s.ataoSca; 
				
				scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From1to2);
				
			}
			else
			{
				
				float distance2move_x = Mathf.Abs(scarecrow.transform.position.x - move.x);
				float distance2move_z = Mathf.Abs(scarecrow.transform.position.z - move.z);
				// When the scarecrow is within 0.0005 of the target on both x and z, the target
				// becomes the current position, so the next frame can pass the exact-equality
				// check.
				if(distance2move_x <= 0.0005f &&  distance2move_z <= 0.0005f)
				{
					move = scarecrow.transform.position;
				}
				
			}
			
		}
		
		public override void Act(GameObject player, GameObject scarecrow)
		{
			
			// chase and scape choose the clip, and each is cleared only on arrival.
			if(chase)
			{
				
				animator.GetClipByName("scare_basic_chase");
				animator.Play("scareL_basic_forward");
				
			}
			if(scape)
			{
				animator.GetClipByName("scareL_basic_back");
				animator.Play("scareL_basic_back");
			}
			
		}
		
		
		
		/// <summary>
		/// Resumes the agent that DoBeforeLeaving stopped. It caches the behaviour, walls, player
		/// and animator once, and finds the walls by object name.
		/// </summary>
		public override void DoBeforeEntering()
		{
			aIAgent.Resume();
			if(s == null)
			{
				s = theScareCrow.GetComponent<ScareCrow2Behaviour>();
			}
			if(wall1 == null)
			{
				wall1 = GameObject.Find("AreaWall(Clone)1");
				wall2 = GameObject.Find("AreaWall(Clone)2");
				
			}
			if(pla == null)
			{
				pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			}
			if(animator == null)
			{
				animator = theScareCrow.GetComponentInChildren<tk2dSpriteAnimator>();
			}
			float dist = pla.transform.position.x - theScareCrow.transform.position.x;
			// Makes localScale.x positive when the player is at or left of the scarecrow, and
			// negative when the player is to the right.
			if(dist <= 0)
			{
				if(theScareCrow.transform.localScale.x <0)
				{
					theScareCrow.transform.localScale =new Vector3(-theScareCrow.transform.localScale.x, theScareCrow.transform.localScale.y, theScareCrow.transform.localScale.z);
				}
			}
			else if(dist > 0)
			{
				
				if(theScareCrow.transform.localScale.x > 0)
				{
					theScareCrow.transform.localScale =new Vector3(-theScareCrow.transform.localScale.x, theScareCrow.transform.localScale.y, theScareCrow.transform.localScale.z);
				}
				
			}
			
			
		}
		
		
		public override void DoBeforeLeaving()
		{
			aIAgent.Stop();
		}
		
		
		
		
	}
	
	/// <summary>
	/// Plays one attack clip per entry, facing the player, and releases the whip bullet once on
	/// frame 12. When the clip ends it returns to Relocate.
	/// </summary>
	public class AttackScareState : FSMState
	{
		public float height2React;
		
		
		private GameObject thisscarecrow;
		
		
		public GameObject bullets;
		private float times;
		private float timeBullets;
		private int count;
		
		
		private NavMeshAgent aIAgent;
		
		
		private bool attack;
		
		public tk2dSpriteAnimator animator;
		
		private bool noAttack;
		
		private Vector3 pos;
		private bool once;
		
		
		
		
		private float dist2Attack = 8f;
		private string directions = "right";
		private float delays = 3f;
		
		public AttackScareState(float d2Attack, float _height2React, 
			GameObject thescarecrow, GameObject theBullet, string direction, 
			float delay, float time, float timeBullet, NavMeshAgent Agent)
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
		
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			float disty = Mathf.Abs(player.transform.position.y - scarecrow.transform.position.y);
			
			float dist = Mathf.Abs(player.transform.position.x - scarecrow.transform.position.x) 
				+ Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			float distaX = player.transform.position.x - scarecrow.transform.position.x;
			float distz = Mathf.Abs(player.transform.position.z - scarecrow.transform.position.z);
			
			// attack starts each cycle only once. It plays the clip and sets directions and facing
			// with the same sign rule as Relocate.
			if(!attack)
			{
				animator.Play("scareL_basic_attack");
				if(distaX <= 0)
				{
					directions = "right";
					if(scarecrow.transform.localScale.x <0)
					{
						scarecrow.transform.localScale =new Vector3(-scarecrow.transform.localScale.x, scarecrow.transform.localScale.y, scarecrow.transform.localScale.z);
					}
				}
				else if(distaX > 0)
				{
					directions = "left";
					
					if(scarecrow.transform.localScale.x > 0)
					{
						scarecrow.transform.localScale =new Vector3(-scarecrow.transform.localScale.x, scarecrow.transform.localScale.y, scarecrow.transform.localScale.z);
					}
					
				}
				attack = true;
			}
			// Frame 12 can last several updates, so once keeps the spawn to a single time per
			// clip.
			if(animator.CurrentFrame == 12)
			{
				if(!once)
				{
					float x=0;
					if(directions == "left")
					{
						// "left" is set when the player is to the right, so +2.5 puts the bullet
						// on the player's side.
						x = 2.5f;	
					}
					else
					{
						x = -2.5f;
					}
					Vector3 vectorLatigo = new Vector3(x,0f,0f);
					SoundManager soundManager = thisscarecrow.GetComponent<SoundManager>();
					soundManager.soundPlay("scarecrow latigo", 0.4f,false);
					Vector3 posic = scarecrow.transform.position + vectorLatigo;
					GameObject bulletInst = (GameObject)Instantiate(bullets, posic, Quaternion.identity);
					// Parenting makes the bullet move with the scarecrow.
					bulletInst.transform.parent = scarecrow.transform;
					once = true;
				}
			}
			// Once the clip finishes, the flags are reset for the next entry and control goes back
			// to Relocate.
			if(!animator.Playing)
			{
				attack = false;
				once = false;
				scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From2to1);
			}
		}
		
		public override void Act(GameObject player, GameObject scarecrow)
		{
			
		}
		
		public override void DoBeforeEntering()
		{
			if(animator == null)
			{
				animator = thisscarecrow.GetComponentInChildren<tk2dSpriteAnimator>();
			}
			
		}
		
		public override void DoBeforeLeaving()
		{
		}
		
	}
	
	/// <summary>
	/// Applies one hit on entry, waits a short time, then either kills the scarecrow or returns
	/// according to previousState. Both Idle and BeingHit lead back to Idle.
	/// </summary>
	public class BeingHitScareState : FSMState
	{
		private bool isDead;
		private bool isAnimationRunning;
		private GameObject theScareCrow;
		private GameObject thePlayer;
		private GameObject tex;
		private float timeAnimationStarted;
		private float timeRunningAnimation = 2f;
		
		private PlayerInputs pla;
		private bool damageAll;
		private int otherDamage;
		
		public BeingHitScareState(GameObject aPlayer, GameObject aScareCrow, GameObject texto)
		{
			theScareCrow = aScareCrow;
			thePlayer = aPlayer;
			timeRunningAnimation = 2f;
			stateID = StateID.BeingHit;
			tex = texto;
		}
		
		public override void Reason(GameObject player, GameObject scarecrow)
		{
			// isAnimationRunning is cleared by Act once the wait has passed, so the decision waits
			// for that.
			if(!isAnimationRunning)
			{
				if(isDead)
				{
					scarecrow.GetComponent<ScareCrow2Behaviour>().killScareCrow();
				}
				else
				{
					switch(scarecrow.GetComponent<ScareCrow2Behaviour>().previousState)
					{
						
					case StateID.Attack:
					{
						scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From3to2);
						break;
					}
					case StateID.Relocate:
					{
						scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From3to1);
						break;
					}
					case StateID.BeingHit:
					{
						scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From3to0);
						break;
					}
					case StateID.Idle:
					{
						scarecrow.GetComponent<ScareCrow2Behaviour>().SetTransition(Transition.From3to0);
						break;
					}
						
					}
				}
			}
			
		}
		
		public override void Act(GameObject player, GameObject scarecrow)
		{
			
			// The wait is timeRunningAnimation, which DoBeforeEntering sets to 0.3 seconds.
			if(Time.time - timeAnimationStarted >= timeRunningAnimation)
			{
				isAnimationRunning = false;
				
			}
			
		}
		
		public override void DoBeforeEntering()
		{
			int damage;
			int scareLife = theScareCrow.GetComponent<ScareCrow2Behaviour>().enemyLife;
			damageAll = theScareCrow.GetComponent<ScareCrow2Behaviour>().all;
			otherDamage = theScareCrow.GetComponent<ScareCrow2Behaviour>().otherDamage;
			
			
			
			// Normal hits use the player's weapon damage. Area hits use otherDamage and clear the
			// flag so the next hit is normal again.
			if(!damageAll)
			{
				pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
				damage = pla.getWeaponDamage();
			}
			else
			{
				damage = otherDamage;
				theScareCrow.GetComponent<ScareCrow2Behaviour>().all = false;
			}
			
			// Offset and font size grow with screen width: at 1920 the text sits 2.88 up and 0.096
			// left, with font size 19.
			Vector3 texPos = new Vector3(-(Screen.width * 0.00005f),Screen.width * 0.0015f,-0.000000001f);
			GameObject damageText = (GameObject)Instantiate(tex,theScareCrow.transform.position+texPos,Quaternion.identity);
			damageText.GetComponent<TextMesh>().text = damage.ToString();
			float tam = Screen.width * 0.01f;
			damageText.GetComponent<TextMesh>().fontSize = (int)tam;
			
			
			
			scareLife = scareLife - damage;
			
			
			tk2dSprite sprite = theScareCrow.GetComponentInChildren<tk2dSprite>();
			// Red tint; the colorEffect coroutine started in OnTriggerEnter sets it back to white
			// after 0.1 seconds.
			sprite.color = Color.red;
			
			theScareCrow.SendMessage("particleGenerate", SendMessageOptions.DontRequireReceiver);
			
			// At zero or less life the scarecrow is marked dead, and Reason calls killScareCrow
			// once the wait is over.
			if(scareLife <= 0)
			{
				isDead = true;
			}
			else
			{
				tk2dSpriteAnimator animator = theScareCrow.GetComponentInChildren<tk2dSpriteAnimator>();
				animator.Play("scareL_basic_hurt");
			}
			isAnimationRunning = true;
			// The new life is written back to the behaviour, since scareLife is a local copy.
			theScareCrow.GetComponent<ScareCrow2Behaviour>().enemyLife = scareLife;
			
			timeRunningAnimation = 0.3f;
			timeAnimationStarted = Time.time;
			
			
		}
	}
	/// <summary>
	/// Assigned in Start after InitiateFMS, so the attack state is built with the value held before
	/// that assignment.
	/// </summary>
	public float timePassed4LastBullet;
	public float timeP;
	
	
	public string dir = "right";
	public float height2React = 3f;
	public GameObject enemyBullet;
	public float shootingDelay = 3f;
	public GameObject text;
	public GameObject hurtParticle;
	
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	
	[HideInInspector]
	public bool ataoSca;
	
	/// <summary>
	/// The states call this through GetComponent to move the shared machine on.
	/// </summary>
	public void SetTransition(Transition t)
	{
		fsm.PerformTransition(t);
	}
	// Use this for initialization
	void Start () 
	{
		// InitiateFMS passes aIAgent into the states, so it has to be set first.
		aIAgent = GetComponent<NavMeshAgent>();
		InitiateFMS();
		timePassed4LastBullet = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Fills in the target from the Player tag when startObjAttack is set and no target is
		// held.
		if(startObjAttack && !objective)
		{
			objective = GameObject.FindGameObjectWithTag("Player");
		}
		
		fsm.CurrentState.Reason(objective, gameObject);
		fsm.CurrentState.Act(objective, gameObject);	
	}
	
	public void InitiateFMS()
	{
		IdleScareState idle = new IdleScareState(distanceToReact, height2React, gameObject);
		idle.AddTransition(Transition.From0to1, StateID.Relocate);
		idle.AddTransition(Transition.From0to2, StateID.Attack);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		// Relocate and BeingHit keep the objective known at build time; their Reason methods use
		// the player passed in each frame.
		RelocateScareState rel = new RelocateScareState(objective, gameObject, height2React, aIAgent, dir);
		rel.AddTransition(Transition.From1to0, StateID.Idle);
		rel.AddTransition(Transition.From1to2, StateID.Attack);
		rel.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		AttackScareState att = new AttackScareState(distanceToReact, height2React, gameObject, 
			enemyBullet, dir, shootingDelay, timeP, timePassed4LastBullet, aIAgent);
		att.AddTransition(Transition.From2to0, StateID.Idle);
		att.AddTransition(Transition.From2to1, StateID.Relocate);
		att.AddTransition(Transition.From2to3, StateID.BeingHit);
		
		// BeingHit gets no transition out of Idle, so Reason's Idle and BeingHit cases both use
		// From3to0.
		BeingHitScareState hit = new BeingHitScareState(objective, gameObject, text);
		hit.AddTransition(Transition.From3to0, StateID.Idle);
		
		hit.AddTransition(Transition.From3to1, StateID.Relocate);
		hit.AddTransition(Transition.From3to2, StateID.Attack);
		
		
		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(rel);
		fsm.AddState(att);
		fsm.AddState(hit);
		
	}
	
	public void SetObjective(GameObject obj)
	{
		objective = obj;
	}
	
	public void OnTriggerEnter(Collider obj)
	{
		// Only Bullet and DamageAll tags deal damage. The sound choice below runs for any trigger.
		if(obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(startObjAttack)
			{
				objective = player;
			}
			PlayerPhysics playerP = player.GetComponent<PlayerPhysics>();
			// An airborne player is frozen, and Unfreeze sends UnFreeze to the player 0.2 seconds
			// later in any case.
			if(!playerP.grounded)
			{
				player.SendMessage("Freeze");
			}
			StartCoroutine("Unfreeze");
			aIAgent.Stop();
			// Area damage comes from BulletBehaviour when present, otherwise from
			// BulletShootPlayer.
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
			
			
			// Saved before the transition so BeingHit knows which state to go back to.
			previousState = fsm.CurrentStateID;
			
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy(obj.gameObject);
			}
			
			if(fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition (Transition.From0to3);
				
			}
			else if(fsm.CurrentStateID == StateID.Attack)
			{
				SetTransition(Transition.From2to3);
			}
			else if(fsm.CurrentStateID  == StateID.Relocate)
			{
				SetTransition(Transition.From1to3);
			}
			// A hit during BeingHit takes no damage, so its area damage is dropped too.
			else
			{
				all = false;
			}
			
			StartCoroutine("colorEffect");
			StartCoroutine("colorEffect");
			// Puts the hurt particle on this collider at the point closest to the hitting object,
			// moves it 0.2 lower on z, and removes it after 0.15 seconds.
			Vector3 posicion = collider.ClosestPointOnBounds(obj.transform.position);
			posicion.z = posicion.z -0.2f;
			GameObject hurtParticleInst = (GameObject)Instantiate(hurtParticle, posicion, Quaternion.identity);
			Destroy(hurtParticleInst,0.15f);
			
		}
		
		SoundManager soundManager = gameObject.GetComponent<SoundManager>();
		// The volume depends on the name of the hitting object.
		if(obj.name == "Hit(Clone)")
		{
			soundManager.soundPlay("Sonido Scarecrow dañado", 0.5f,false);
		}
		else if(obj.name == "HitMachete(Clone)")
		{
			soundManager.soundPlay("Sonido Scarecrow dañado", 0.1f, false);
		}
		else if(obj.name == "Bullet(Clone)")
		{
			soundManager.soundPlay("Sonido Scarecrow dañado", 0.1f, false);
		}
	}
	
	IEnumerator Unfreeze() 
	{
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
	}
	
	IEnumerator colorEffect()
	{
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}
	
	public override void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}
	
	public void killScareCrow()
	{
		// Unfreezes the player in case a hit left it frozen, then adds scorePoints.
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		GameObject coinInstance;
		PlayerPhysics playerPhysics= GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		playerPhysics.regScore(scorePoints);
		// Unity runs Destroy at the end of the frame, so the lines after it can still read this
		// transform.
		Destroy(this.gameObject);
		Instantiate(explosion,gameObject.transform.position, Quaternion.identity);
		
		Quaternion rot = new Quaternion(0f,-90f ,45f,0f);
		// Setting eulerAngles replaces the value built on the line above, so the coin uses the
		// rotation (90, 180, 0).
		rot.eulerAngles = new Vector3(90f,180f,0f);
		// The coin appears coinDistance below the scarecrow.
		Vector3 fallPoint = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - coinDistance, gameObject.transform.position.z);
		coinInstance = (GameObject)Instantiate(coin,fallPoint,rot); 
		GameObject carriotBar = GameObject.Find("carriotBar");
		// Tells carriotBar to add to its value, but only if an object with that name exists.
		if(carriotBar)
		{
			carriotBar.SendMessage("addCarriotValue");    
		}
	}
}
