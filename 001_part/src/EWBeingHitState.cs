/*
 * Applies one hit to the worm enemy and holds this state for timeTheAnimationLast seconds.
 * DoBeforeEntering subtracts the damage from enemyLife, shows a damage number, plays the hurt or
 * dead clip and disables the box collider. Reason then either returns to Idle or Attack according
 * to previousState, or calls killCharacter. DoBeforeLeaving re-enables the collider.
 */
using UnityEngine;

public class EWBeingHitState : FSMState {
	
	private GameObject thisCharacter;
	private GameObject thePlayer;
	private GameObject tex;
	private bool isDead;
	private float actualTimeOfAnimation;
	private float timeTheAnimationLast = 0.5f;
	private PlayerInputs pla;
	private bool damageAll;
	private int otherDamage;
	

	
	public EWBeingHitState(GameObject _thisCharacter, GameObject _thePlayer, GameObject texto){
		thisCharacter = _thisCharacter;
		thePlayer = _thePlayer;
		stateID = StateID.BeingHit;
		tex = texto;
	}
	
	public override void Reason(GameObject player, GameObject character)
	{	
		// Measured from actualTimeOfAnimation, which is stamped at the end of DoBeforeEntering, so
		// with 0.5 s the exit comes on the first step at least half a second after the hit.
		if((Time.time - actualTimeOfAnimation) >= timeTheAnimationLast)//acaba la animacion
		{

				if (isDead == false)
				{
					// previousState is read through EnemyBehaviour while the transition goes
					// through WormBehaviour. Only Idle and Attack are handled, and any other value
					// fires no transition.
					switch(character.GetComponent<EnemyBehaviour>().previousState) {
						
						case StateID.Idle:
							
							character.GetComponent<WormBehaviour>().SetTransition(Transition.From3to0);
							
							break;
							
						case StateID.Attack:
							character.GetComponent<WormBehaviour>().SetTransition(Transition.From3to2);
							
							break;


						
					}
				}//si esta vivo
				
				
				else{
					character.GetComponent<WormBehaviour>().killCharacter();
					
					}
				}
			

	}
	
	
	public override void Act(GameObject player, GameObject character)
	{
		
	}


	public override void DoBeforeEntering()
	{
		int damage;
		int actualLife = thisCharacter.GetComponent<EnemyBehaviour>().enemyLife;
		
	damageAll = thisCharacter.GetComponent<WormBehaviour>().all;
	otherDamage = thisCharacter.GetComponent<WormBehaviour>().otherDamage;
		
	// When the WormBehaviour all flag is set, the hit uses otherDamage and clears the flag, so the
	// following hit falls back to the player's weapon damage.
	if(!damageAll){
			pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			damage = pla.getWeaponDamage();
		}
		
		else{
			damage = otherDamage;
			thisCharacter.GetComponent<WormBehaviour>().all = false;
		}
		Vector3 texPos = new Vector3(-Screen.width * 0.00005f,Screen.width * 0.0015f,-1.0E-09f);
		
		GameObject theText = Object.Instantiate(tex,thisCharacter.transform.position + texPos, Quaternion.identity) as GameObject;
		theText.GetComponent<TextMesh>().text = damage.ToString();
		float fontSizes = Screen.width * 0.01f;
		theText.GetComponent<TextMesh>().fontSize = (int)fontSizes;
		
		tk2dSpriteAnimator chickenAnimation = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		thisCharacter.audio.Stop();
		chickenAnimation.GetClipByName("topo_basic_hurt");
		chickenAnimation.Play("topo_basic_hurt");

		tk2dSprite sprite = thisCharacter.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.red;

		actualLife = actualLife - damage;
		thisCharacter.SendMessage("particleGenerate");
		// Dying plays the dead clip and the hurt sound, but the kill itself waits for Reason once
		// the timer has passed.
		if(actualLife <= 0)//muertte
		{
			
			isDead = true;
			
			SoundManager soundManager = thisCharacter.GetComponent<SoundManager>();
			soundManager.soundPlay("worm_hurt", 0.1f, false);
			chickenAnimation.GetClipByName("topo_basic_dead");
			chickenAnimation.Play("topo_basic_dead");


		}
		
		else{//no muertte
		}
		thisCharacter.GetComponent<EnemyBehaviour>().enemyLife = actualLife;
		// The collider stays off for the whole stay, so no second hit can land until
		// DoBeforeLeaving turns it back on.
		thisCharacter.GetComponent<BoxCollider>().enabled = false;
		actualTimeOfAnimation = Time.time;
	}
	
	public override void DoBeforeLeaving()
	{
		thisCharacter.GetComponent<BoxCollider>().enabled = true;
		actualTimeOfAnimation = 0.0f;
	}


}
