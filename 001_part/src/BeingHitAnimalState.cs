/*
 * Handles the enemy being struck. On entry it works out the damage and plays a hurt clip and sound
 * matched to the life band before the hit. It then shows the damage as floating text, subtracts
 * it, and writes the life back to the shield behaviour. Act only waits timeRunningAnimation
 * seconds; after that, Reason either kills the animal if its life reached zero or transitions back
 * to the recorded previousState. isAnimationRunning is the flag these three methods share.
 */
using UnityEngine;


public class BeingHitAnimalState : FSMState {

private bool isDead;

	private bool isAnimationRunning;
	
	private GameObject thisAnimal;
	
	private GameObject  thePlayer;
	private MonoBehaviour mb;
	
	private NavMeshAgent aIAgent;
	
	private GameObject tex;
	
	private float timeAnimationStarted;
	
	private float timeRunningAnimation = 0.5f ;
	
	private AnimalShieldBehaviour shieldBehaviour;
	
	private PlayerInputs pla;
	
	private bool breakShield;
	
	private bool damageAll;
	
	private int otherDamage;
	
	public BeingHitAnimalState(GameObject aPlayer, GameObject Animal, NavMeshAgent anAgent, GameObject texto){
		thisAnimal= Animal;
		thePlayer = aPlayer;
		// DoBeforeEntering replaces both this 2.0 and the field's 0.5 with 0.05, so each hit
		// pauses 0.05 seconds.
		timeRunningAnimation = 2.0f;
		aIAgent = anAgent;
		stateID = StateID.BeingHit;
		tex = texto;
	}


	public override void Reason(GameObject player, GameObject animal){		
							
		// Nothing happens until Act clears isAnimationRunning. A previous state other than Idle,
		// Attack or Chase matches no case and leaves the animal here.
		if (!isAnimationRunning){
					//aqui ver si realmente a muerto o no
					if (isDead){
					animal.GetComponent<AnimalShieldBehaviour>().killAnimal();
				}else {
					switch (animal.GetComponent<AnimalShieldBehaviour>().previousState){
					case StateID.Idle:
					animal.GetComponent<AnimalShieldBehaviour>().SetTransition(Transition.From3to0);
					break;
					case StateID.Attack:
					animal.GetComponent<AnimalShieldBehaviour>().SetTransition(Transition.From3to2);
					break;
					case StateID.Chase:
					animal.GetComponent<AnimalShieldBehaviour>().SetTransition(Transition.From3to1);
					break;
					}
				}
		}						
	}


	public override void Act(GameObject player, GameObject animal){		
		if ( (Time.time - timeAnimationStarted) >= timeRunningAnimation){
			isAnimationRunning = false;
			
		}  	
	}
	
	public override void DoBeforeEntering(){		
		
		if (shieldBehaviour == null){
			shieldBehaviour = thisAnimal.GetComponent<AnimalShieldBehaviour>();
		}
			int enemyLife = thisAnimal.GetComponent<AnimalShieldBehaviour>().enemyLife;
					//calcular daño que a recibido.
					int damage;
					
					aIAgent.velocity = new Vector3(0f, 0f,0f);
					aIAgent.Stop();	
				
					// The all flag makes the hit use a damage value set on the shield behaviour
					// instead of the player's weapon. The flag is cleared so it covers this hit
					// only.
					damageAll = thisAnimal.GetComponent<AnimalShieldBehaviour>().all;
					otherDamage = thisAnimal.GetComponent<AnimalShieldBehaviour>().otherDamage;
					
					if (!damageAll){					
						// Weapon damage comes from the object tagged Player, not from the player
						// passed to the constructor.
						pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
						damage = pla.getWeaponDamage();
					} else {
						damage = otherDamage;
						thisAnimal.GetComponent<AnimalShieldBehaviour>().all = false;
					}
								
					tk2dSpriteAnimator animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();							
					float m75 = shieldBehaviour.referenceLife * 0.75f;
					float m50 = shieldBehaviour.referenceLife * 0.5f;
					float m25 = shieldBehaviour.referenceLife * 0.25f;
					SoundManager sm  = thisAnimal.GetComponent<SoundManager>();
					// The band uses life before this hit: with referenceLife 100, life 80 and
					// damage 10, hurt1 plays and life becomes 70.
					if(shieldBehaviour.enemyLife > m75){
			///primera
						animator.GetClipByName("armadillo_basic_hurt1");
						animator.Play("armadillo_basic_hurt1");
						sm.soundPlay("armadillo armadura atacado sin motor", 0.5f, true);
				
				//segunda
				}else if(shieldBehaviour.enemyLife <= m75 && shieldBehaviour.enemyLife >= m50){
					animator.GetClipByName("armadillo_basic_hurt2");
					animator.Play("armadillo_basic_hurt2");		
					sm.soundPlay("armadillo armadura atacado sin motor", 0.5f, true);
				//tercera
				}else if(shieldBehaviour.enemyLife < m50 && shieldBehaviour.enemyLife > m25){
					animator.GetClipByName("armadillo_basic_hurt3");
					animator.Play("armadillo_basic_hurt3");		
				//cuadrta
					sm.soundPlay("armadillo armadura atacado sin motor", 0.5f, true);
				}else if(shieldBehaviour.enemyLife <= m25){
					
					animator.GetClipByName("armadillo_basic_n_Hurt");
					animator.Play("armadillo_basic_nHurt");					
					GameObject sha = thisAnimal.GetComponent<AnimalShieldBehaviour>().shadow;
					sha .transform.localScale = new Vector3(0.1311096f, 0.1311096f, 0.06379223f);
					
					sm.soundPlay("armadillo atacado" , 1f, false);
					
					
					}
			
			//si no es muajaja
			if (!shieldBehaviour.muajaja){
				// Offset and font size scale with screen width. At 1000 pixels the text sits 0.1
				// left and 1.5 up with font size 10. The int cast truncates, so a width of 1366
				// gives size 13.
				Vector3 posi = new Vector3(-Screen.width * 0.0001f, Screen.width * 0.0015f,-1.0E-09f);
				GameObject texd = Object.Instantiate(tex, thisAnimal.transform.position+ posi, Quaternion.identity) as GameObject;				
				texd.GetComponent<TextMesh>().text = damage.ToString();		
				float fontSize = Screen.width *0.01f;
				texd.GetComponent<TextMesh>().fontSize =(int) fontSize;
				
				// When muajaja is set no damage is applied or shown, though the clip and sound
				// above still play.
				enemyLife =  enemyLife - damage;
				tk2dSprite sl = thisAnimal.GetComponentInChildren<tk2dSprite>();
				sl.color = Color.red;
			}

					// Life at or below zero marks the animal dead, and Reason acts on that once
					// the pause ends.
					if (enemyLife <= 0){
						isDead = true;
					}
		
			isAnimationRunning = true;
			// The stored life is overwritten with the local copy, which is unchanged when muajaja
			// skipped the subtraction.
			thisAnimal.GetComponent<AnimalShieldBehaviour>().enemyLife = enemyLife;
			
			timeRunningAnimation = 0.05f;
			timeAnimationStarted = Time.time;
		
	}
	
	public override void DoBeforeLeaving(){
		// Leaving sets the agent speed to 3 whatever it was before.
		aIAgent.speed = 3;

	}
	
}
