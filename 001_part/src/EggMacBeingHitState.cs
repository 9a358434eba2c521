/*
 * Applies one hit to the egg machine, then returns the machine to the state it was in before the
 * hit. On entry it plays the hurt animation and picks the damage: the player's weapon damage, or
 * the amount a damage-all hit stored on the machine. It shows that number as floating text,
 * subtracts it from the shared enemyLife, and kills the machine at zero or below. Reason then
 * waits for the sprite animator to stop. It goes back using previousState, which the machine
 * records before switching here.
 */
using UnityEngine;

public class EggMacBeingHitState : FSMState {
	
	GameObject thisCharacter;
	GameObject thePlayer;
	PlayerInputs pla;
	bool damageAll;
	int otherDamage;
	GameObject tex;                     //text of the damange caused
	public EggMacBeingHitState(GameObject _thisCharacter, GameObject _thePlayer, GameObject texto)
	{
		thisCharacter = _thisCharacter;
		thePlayer = _thePlayer;
		stateID = StateID.BeingHit;
		tex = texto;
		
	}
	
	public override void Reason (GameObject player, GameObject character)
	{

		// The state is held until the hurt animation stops playing; Act does nothing meanwhile.
		if(!character.GetComponentInChildren<tk2dSpriteAnimator>().Playing)
		{
			// Idle, Produce and Relocate map to From3to0, From3to1 and From3to2; any other value
			// makes no transition.
			switch(character.GetComponent<EnemyBehaviour>().previousState)
			{
			case StateID.Idle:
				character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From3to0);
				break;
				
			case StateID.Produce:
                character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From3to1);
				break;
				
			case StateID.Relocate:
                character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From3to2);
				break;
				
			}
		}
	}
	
	public override void Act (GameObject player, GameObject character)
	{
	}
	
	public override void DoBeforeEntering ()
	{
		Debug.Log ("start BEING HIT");
		int damageTaken = 0;
		int actualLife = thisCharacter.GetComponent<EnemyBehaviour>().enemyLife;
		//Get and decrease the chiken life in the value of player's weapon damage
        thisCharacter.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_hurt");
		
		damageAll = thisCharacter.GetComponent<EggsMachineBehaviour>().all;
		otherDamage = thisCharacter.GetComponent<EggsMachineBehaviour>().otherDamage;
		
		// Clearing all after use means the stored otherDamage applies to this one hit only.
		if(damageAll == false){
			pla = GameObject.FindWithTag ("Player").GetComponent<PlayerInputs>();
			damageTaken = pla.getWeaponDamage();
		}
		else
		{
			damageTaken = otherDamage;
			thisCharacter.GetComponent<EggsMachineBehaviour>().all = false;
		}
		//Idk why, but I need to do this.
		Vector3 textpos = new Vector3(-Screen.width*0.00005f, Screen.width * 0.0015f, -0.000000001f);
		
		//Show Text of damage
		GameObject a_text = Object.Instantiate(tex, thisCharacter.transform.position + textpos,Quaternion.identity) as GameObject;
        a_text.GetComponent<TextMesh>().text =  damageTaken.ToString();
        float font = Screen.width * 0.01f;
        a_text.GetComponent<TextMesh>().fontSize = (int)font;
		// Life may go negative, e.g. 2 life and 5 damage gives -3, which still calls
		// killCharacter.
		actualLife -= damageTaken;
		Debug.Log ("actual life " + actualLife);
		if(actualLife <= 0)
		{
			thisCharacter.GetComponent<EggsMachineBehaviour>().killCharacter();
		}
		
		thisCharacter.GetComponent<EnemyBehaviour>().enemyLife = actualLife;
	}
	
	public override void DoBeforeLeaving ()
	{
		Debug.Log ("exit BEING HIT");
	}
}
