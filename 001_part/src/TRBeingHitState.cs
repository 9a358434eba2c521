using UnityEngine;

/// <summary>
/// Hurt state for the mole. It applies one hit's damage on entry, then returns to the previous
/// state or finishes the death.
/// </summary>
public class TRBeingHitState : FSMState
{
	private GameObject thisCharacter;
	private GameObject thePlayer;
	GameObject tex;
	
	bool isDead;	
	float actualTimeOfAnimation;
	float timeTheAnimationLast=0.5f;
	PlayerInputs playerInputs;
	
	bool damageAll;
	int otherDamage;
	
	//Constructor, the state id is set to beingHit and the other
	//Reference of the player ant the chicken in the constructor
	public TRBeingHitState (GameObject _thisCharacter,GameObject _thePlayer,GameObject texto)
	{
		thisCharacter=_thisCharacter;
		thePlayer=_thePlayer;
		stateID=StateID.BeingHit;
		tex=texto;
	}
	
	//Method that check if we need stay in beinghit or change to other state, CheckTransition is the concrete implementation
	public override void Reason(GameObject player, GameObject character)
	{
		//If the time of the animation (hurt, hit) last, the worm will reason where comes the next state. normally this states are 
		//attack and idle
		if (Time.time-actualTimeOfAnimation >= timeTheAnimationLast)
		{
			// Only Idle and Attack are handled. Any other previousState leaves the mole in this
			// state.
			if(isDead==false)
			{
				//Depend of the previousState, the worm reason if is idle or attack
				switch(character.GetComponent<EnemyBehaviour>().previousState)
				{
				case StateID.Idle:
					character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From3to0);
					break;
				case StateID.Attack:
					
					character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From3to2);
					break;
				}
			}
			else
			{
				//if the worm is dead, we activate the killCharacter method
				character.GetComponent<TopoRangeBehaviour>().killCharacter();
			}
		}
	}
	
	//nothing do in this state
	public override void Act(GameObject player, GameObject character)
	{
	}
	
	//At the beginig, we reason if the worm is dead or not
	public override void DoBeforeEntering()
	{
		int weaponDamage;
		
		//Get the enemyLife
		int actualEnemyLife=thisCharacter.GetComponent<EnemyBehaviour>().enemyLife;
		
		//Get if the bullets attack the entity, this make the atack of all the bullets in the scene
		damageAll=thisCharacter.GetComponent<TopoRangeBehaviour>().all;
		// A DamageAll hit uses the stored damage and clears the flag, so the next hit reads the
		// player's weapon again.
		otherDamage=thisCharacter.GetComponent<TopoRangeBehaviour>().otherDamage;
		if(damageAll==false)
		{
			// A plain bullet or melee hit takes the damage from the player's current weapon.
			playerInputs=GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			//Calculate the damage to make
			weaponDamage=playerInputs.getWeaponDamage();
		}
		else
		{
			weaponDamage=otherDamage;
			thisCharacter.GetComponent<TopoRangeBehaviour>().all=false;
		}
		//Generate a displacement value
		Vector3 pos=new Vector3((-(Screen.width*0.00005f)), (Screen.width*0.0015f), -0.000000001f);
		
		//Generate the cloud that rest life to the enemy
		GameObject texObject=Instantiate(tex, thisCharacter.transform.position+pos, Quaternion.identity) as GameObject;
		texObject.GetComponent<TextMesh>().text =weaponDamage.ToString();
		// The font is 1% of the screen width, so 1000 px gives size 10.
		float fontSize=Screen.width*0.01f;
		texObject.GetComponent<TextMesh>().fontSize =(int)fontSize;
		//Get the reference of the animator
		tk2dSpriteAnimator animator= thisCharacter.GetComponentInChildren< tk2dSpriteAnimator>();
		
		thisCharacter.audio.Stop();
		
		//Play the hurt animation
		animator.GetClipByName("topo_basic_hurt");
		animator.Play("topo_basic_hurt");
		tk2dSprite sprite =thisCharacter.GetComponentInChildren<tk2dSprite>();
		sprite.color=Color.red;
		//Discount the life
		actualEnemyLife-=weaponDamage;
		thisCharacter.SendMessage("particleGenerate");
		if (actualEnemyLife<=0)
		{
			//If the life is minor or equal to 0, start the dead animation and play the hurt sound
			isDead=true;
			SoundManager fxs=thisCharacter.GetComponent<SoundManager>();
			fxs.soundPlay("worm_hurt",0.1f, false);
			animator.GetClipByName("topo_basic_dead");
			// The death clip replaces the hurt clip. killCharacter waits for it to finish.
			animator.Play("topo_basic_dead");
		}
		//Set the life of the enemy, this value is the result of the actual life minus the damage
		thisCharacter.GetComponent<EnemyBehaviour>().enemyLife=actualEnemyLife;
		
		//Deactivate the colider
		thisCharacter.GetComponent<BoxCollider>().enabled=false;
		
		//Set the time momnt where starts the animation
		actualTimeOfAnimation=Time.time;		
		
	}
	
	/// <summary>
	/// Resetting the start time keeps a later entry from reusing an old timestamp.
	/// </summary>
	public override void DoBeforeLeaving()
	{
		//Reactivate the colider
		thisCharacter.GetComponent<BoxCollider>().enabled=true;
		//Set the time to 0
		actualTimeOfAnimation=0;
	}
}
