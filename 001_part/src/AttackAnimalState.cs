/*
 * Drives an enemy animal's attack state in a finite-state machine. Each frame Reason decides
 * whether to fall back to chasing. Act either steers the animal into line with the player or, once
 * lined up on z, faces the player, waits, plays an attack clip and spawns a hit object on a set
 * frame of that clip. Timing lives in shared fields: timeRemaining marks when the last swing cycle
 * ended, timeAttackRemains when the current swing began or landed, and the attack flag limits each
 * swing to one hit. Which clip plays depends on the shield behaviour's current life measured
 * against its reference life.
 */
using UnityEngine;

public class AttackAnimalState : FSMState
{

	private float movementSpeed;
	private float timeRemaining;
	private bool hasAttackAnimationStarted;

	private float timeAttackRemains;

	private GameObject thisAnimal;
	
	private GameObject animalHit;
		
	private bool attack;

	private bool stop;
		
	/// <summary>
	/// Manhattan distance on x and z past which Reason hands control back; the constructor
	/// overwrites this default.
	/// </summary>
	private float dist2Attack = 2f;
	
	private float height2React = 1f;
	
	/// <summary>
	/// Seconds after a cycle ends before the next swing starts; AnimaAttack drops it to 0.2 once
	/// life reaches the lowest band.
	/// </summary>
	private float time2Wait2Attack = 0.5f;
	
	/// <summary>
	/// Seconds a swing lasts before the cycle resets, counted from timeAttackRemains; it is also
	/// lowered to 0.2 in the lowest life band.
	/// </summary>
	private float timeTheAttackLast = 1.0f;
	
	private NavMeshAgent aIAgent;
	
	private AnimalShieldBehaviour shieldBehaviour;	
	
	private Vector3 offset = Vector3.zero;
	
	private bool shieldB; 
	
	private tk2dSpriteAnimator animator;
	
	private bool run;
		

	public AttackAnimalState(float d2Attack , float _height2React, float animalSpeed, GameObject animal,NavMeshAgent chicAgent, GameObject hit){
		dist2Attack = d2Attack;
		height2React = _height2React;
		movementSpeed = animalSpeed;
		thisAnimal = animal;
		aIAgent = chicAgent;
		animalHit = hit;
		stateID = StateID.Attack;
	}
	
	// it calculates the distance between the animal and the player to determinate if the animal should do something or not do nothing.
	public override void Reason(GameObject player, GameObject animal){
		float h = Mathf.Abs( player.transform.position.y - animal.transform.position.y);
		//Check the distance to the player
		float dist = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
		
		// Both tests must hold: the player is beyond dist2Attack on the ground plane and within
		// height2React vertically, so a player far above or below never triggers the switch.
		// Example: with dist2Attack 2, a player 1.5 away on x and 1 on z gives 2.5, which leaves
		// if h is under height2React.
		if (dist > dist2Attack && h < height2React ){			
			animal.GetComponent<AnimalShieldBehaviour>().SetTransition(Transition.From2to1);
		}		
	}

	//How the animal behaves in this state.
	public override void Act(GameObject player, GameObject animal){	
		tk2dSpriteAnimator animatorA = animal.GetComponentInChildren<tk2dSpriteAnimator>();
		float dist = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
		float x = player.transform.position.x - animal.transform.position.x;
		float dz = player.transform.position.z - animal.transform.position.z;
		
		//si esta atacando
		float absDz = Mathf.Abs(player.transform.position.z - animal.transform.position.z);
		// The hit is spawned on a fixed frame of the playing clip: frame 8 for the low-life clip,
		// 3 for the others. Clearing attack stops later calls on that same frame from spawning a
		// second one.
		if (animatorA.CurrentClip.name == "armadillo_basic_nAttack" && attack){
			if (animatorA.CurrentFrame == 8 &&  attack){	
				GameObject hitObject = Object.Instantiate(animalHit, thisAnimal.transform.position,Quaternion.identity) as GameObject;
				// Parenting makes the hit move with the animal; it is widened by 7 on x, and its y
				// grows by 3 here and by 1 for the other clips.
				hitObject.transform.parent = thisAnimal.transform;
				hitObject.transform.localScale = new Vector3( hitObject.transform.localScale.x + 7f, hitObject.transform.localScale.y + 3f, hitObject.transform.localScale.z);				
				timeAttackRemains = Time.time;
				attack = false;
							}
	
		} else if (animatorA.CurrentClip.name == "armadillo_basic_attack1" || animatorA.CurrentClip.name == "armadillo_basic_attack2" 
		    || animatorA.CurrentClip.name == "armadillo_basic_attack3"){
			if (attack && attack && animatorA.CurrentFrame == 3 && attack){		
				GameObject hitObject = Object.Instantiate(animalHit, thisAnimal.transform.position,Quaternion.identity) as GameObject;
				hitObject.transform.parent = thisAnimal.transform;
				hitObject.transform.localScale = new Vector3( hitObject.transform.localScale.x + 7f, hitObject.transform.localScale.y + 1f, hitObject.transform.localScale.z);
				timeAttackRemains = Time.time;
				attack = false;
			} 
			
		}
		
		
		// The animal only stands and attacks while within 0.4 of the player on z; otherwise the
		// else branch steers it into line.
		if (absDz < 0.4f){		
			if ( stop ){
				aIAgent.velocity = new Vector3(0f,0f,0f);
			};
			
			// Facing is kept by the sign of localScale.x: negative when the player is left or
			// level on x, positive when right, flipped only when the sign is wrong.
			if ( x <= 0){
				if (animal.transform.localScale.x >0){
					animal.transform.localScale =new Vector3(-animal.transform.localScale.x, animal.transform.localScale.y, animal.transform.localScale.z);
				}
				
			} else if (x > 0){
				if (animal.transform.localScale.x <0){
					animal.transform.localScale =new Vector3(-animal.transform.localScale.x, animal.transform.localScale.y, animal.transform.localScale.z);
				}
			}
				
			
			// A cycle is: wait time2Wait2Attack since timeRemaining, start one swing, then reset
			// once timeTheAttackLast has passed since timeAttackRemains.
			if ((Time.time - timeRemaining) >= time2Wait2Attack){ 
				if (!hasAttackAnimationStarted){
					hasAttackAnimationStarted = true;
					// The blow's time counts from the swing's start, and again from its hit.
					timeAttackRemains = Time.time;
					attack = true;
					AnimaAttack();
					stop = false;
					
					
					
				} 			
				
					//dar tiempo a la animacion a terminar, por lo tanto a pegar el golpe.
				if ((Time.time - timeAttackRemains ) >= timeTheAttackLast){					
					// Resetting restarts the wait from now, halts the agent, and clears
					// hasAttackAnimationStarted so the next swing can start.
					timeRemaining = Time.time;		
					aIAgent.Stop();
					stop = true;
					timeAttackRemains = 0f;		
					hasAttackAnimationStarted = false;
					
				}
				
				
			}
			
		}else if (absDz >= 0.4f){
			
			Vector3 nPos = Vector3.zero;
			// Beyond 1.49 the agent heads straight for the player; closer in, it aims at a point
			// 0.9 from the player on x.
			if (1.49 < dist){
				aIAgent.SetDestination (player.transform.position);
				AnimalRun();
			} else {
				
				if (dz > 0){
					offset = new Vector3(0.9f, 0f, 0f);			
				} else {
					offset = new Vector3(-0.9f, 0f, 0f);
				}
				
				// The target always lands on the animal's own side of the player. Example: dz > 0
				// and x > 0 give offset +0.9 and a positive product, so nPos is the player's x
				// minus 0.9, toward the animal on the left. With dz < 0 and x < 0, the offset is
				// -0.9 and the product is positive, so nPos is the player's x plus 0.9.
				if (x * dz < 0){
					nPos = player.transform.position + offset;
				} else {
					nPos = player.transform.position - offset;
				}
				
				aIAgent.SetDestination (nPos);
				AnimalRun();
			}
			
		}
	}
	
	private void AnimaAttack(){
		run = true;
			// Life bands, with referenceLife 100: above 75 plays attack1, 75 to 50 attack2, below
			// 50 and above 25 attack3, and 25 or less nAttack.
			float m75 = shieldBehaviour.referenceLife * 0.75f;
		float m50 = shieldBehaviour.referenceLife * 0.5f;
		float m25 = shieldBehaviour.referenceLife * 0.25f;
		SoundManager sm  = thisAnimal.GetComponent<SoundManager>();
		sm.soundPlay("armadillo golpe", 1f, false);
		
		if(shieldBehaviour.enemyLife > m75){
		//primera
			animator.GetClipByName("armadillo_basic_attack1");
			animator.Play("armadillo_basic_attack1");					
				
				}else if(shieldBehaviour.enemyLife <= m75 && shieldBehaviour.enemyLife >= m50){
		//segunda
			
			animator.GetClipByName("armadillo_basic_attack2");
			animator.Play("armadillo_basic_attack2");					
			
			}else if(shieldBehaviour.enemyLife < m50 && shieldBehaviour.enemyLife > m25){
		//tercera
			animator.GetClipByName("armadillo_basic_attack3");
			animator.Play("armadillo_basic_attack3");					
			}else if(shieldBehaviour.enemyLife <= m25){
		//cuadrta
		if (!shieldB){
			timeTheAttackLast = 0.200f;	
			time2Wait2Attack = 0.2f;
			shieldB = true;
		}
			animator.GetClipByName("armadillo_basic_nAttack");
			animator.Play("armadillo_basic_nAttack");					
				
				
				
			GameObject sha = thisAnimal.GetComponent<AnimalShieldBehaviour>().shadow;
			sha .transform.localScale = new Vector3(0.1311096f, 0.1311096f, 0.06379223f);
			}

	}
	
	/// <summary>
	/// Uses the same life bands as AnimaAttack to pick a run clip; Act calls it on every frame it
	/// steers, so Play is requested repeatedly.
	/// </summary>
	private void AnimalRun(){
		run = false;
		 float m75 = shieldBehaviour.referenceLife * 0.75f;
		 float m50 = shieldBehaviour.referenceLife * 0.5f;
		 float m25 = shieldBehaviour.referenceLife * 0.25f;
		
		if(shieldBehaviour.enemyLife > m75){
		//primera
			animator.GetClipByName("armadillo_basic_run1");
			animator.Play("armadillo_basic_run1");					
				
				}else if(shieldBehaviour.enemyLife <= m75 && shieldBehaviour.enemyLife >= m50){
		//segunda
			
			animator.GetClipByName("armadillo_basic_run2");
			animator.Play("armadillo_basic_run2");					
			
			}else if(shieldBehaviour.enemyLife < m50 && shieldBehaviour.enemyLife > m25){
		//tercera
			animator.GetClipByName("armadillo_basic_run3");
			animator.Play("armadillo_basic_run3");					
			}else if(shieldBehaviour.enemyLife <= m25){
		//cuadrta
			animator.GetClipByName("armadillo_basic_nRun");
			animator.Play("armadillo_basic_nRun");					
				
				
				
				
			}
	}
	
	public override void DoBeforeEntering(){
		// animator and shieldBehaviour are assigned only here, and AnimaAttack and AnimalRun both
		// use them, so this must run before Act.
		animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
		if (shieldBehaviour == null){
			shieldBehaviour = thisAnimal.GetComponent<AnimalShieldBehaviour>();
		}
		// Setting timeRemaining to now makes the first swing wait time2Wait2Attack after entering.
		// stop = true makes Act zero the agent's velocity while lined up.
		timeRemaining = Time.time;
		timeAttackRemains = 0f;
		aIAgent.Stop();
		stop = true;
	}	


	
	public override void DoBeforeLeaving(){
		aIAgent.Stop();
		// Both timers are cleared so nothing carries over to the next entry.
		timeRemaining = 0;
		timeAttackRemains = 0;
				
	}

}
