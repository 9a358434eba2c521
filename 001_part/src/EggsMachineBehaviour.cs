using UnityEngine;
using System.Collections;

/// <summary>
/// Machine that sits idle until the player comes near, then produces kamikase chickens as its
/// children, relocates after a batch and explodes when hit to death or out of stock.
/// </summary>
public class EggsMachineBehaviour : EnemyBehaviour {
	
	/*********Variables**********/
	
	public GameObject chickenToInstate;	//Kamikase Chicken
	
	//Time before instate again a Kamikase
	public float timeBetweenChicken = 3f;
	
	//Cantidad de pollos a producir en el mismo lugar
	public int chToProduceB4Relocate = 3;
	
	//Maximo de pollos que produce al mismo tiempo
	public int maxChickenAlive = 4 ;
                   
    //Maximo de pollos que puede hacer
    public int maxMachineCanMake = 9;
	
	//Animation
	public GameObject sprite;
    [HideInInspector]
	public tk2dSpriteAnimator mySprite;
	
	//Distance to change to relocate State
	public float height2React = 3;
	public GameObject text;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	
	
	/***************Methods****************/
	//**starts the machine**//
	void Start () {
		
        mySprite = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		aIAgent = GetComponent<NavMeshAgent>();
		InitiateFMS();
		actualLife = enemyLife;
 
	}
	
	//**Do stuff in each frame**//
	void Update () {
        //realice animation that won't be affected by the fms
        fsm.CurrentState.Reason(objective, gameObject);
        fsm.CurrentState.Act(objective, gameObject);
	}
	
	//**All states and transitions are in here**//
	public override void InitiateFMS ()
	{
		//Avoid useless error
		FSMState idleState = new EggMacIdleState(distanceToReact, height2React, gameObject);
		idleState.AddTransition(Transition.From0to1, StateID.Produce);
		idleState.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		FSMState produceState = new EggMacProduceState(distanceToReact, height2React,gameObject, chickenToInstate, 
													  timeBetweenChicken, chToProduceB4Relocate,
													  maxChickenAlive, maxMachineCanMake);
		produceState.AddTransition(Transition.From1to0, StateID.Idle);
		produceState.AddTransition(Transition.From1to2, StateID.Relocate);
		produceState.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		FSMState relocateState = new EggMacRelocateState(distanceToReact, height2React, aIAgent);
		relocateState.AddTransition(Transition.From2to0, StateID.Idle);
		relocateState.AddTransition(Transition.From2to1, StateID.Produce);
		relocateState.AddTransition(Transition.From2to3, StateID.BeingHit);
		
		// objective is passed as read here in Start, so a later SetObjective does not reach this
		// state.
		FSMState beingHitState = new EggMacBeingHitState(gameObject, objective, text);
		beingHitState.AddTransition(Transition.From3to0, StateID.Idle);
		beingHitState.AddTransition(Transition.From3to1, StateID.Produce);
		beingHitState.AddTransition(Transition.From3to2, StateID.Relocate);
		
		//Add all the Status
		fsm = new FSMSystem();
		fsm.AddState(idleState);
		fsm.AddState(produceState);
		fsm.AddState(relocateState);
		fsm.AddState(beingHitState);
	}
    /// <summary>
    /// Children are unparented first so chickens already made survive the Destroy of the machine.
    /// </summary>
    public void killCharacter()
    {
        //Release all the childs
		foreach (Transform child in gameObject.transform)
		{
				child.parent = null;
		}
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		// Ends any air freeze from the hit, since the Unfreeze coroutine dies with this object.
		player.SendMessage("UnFreeze");
        GameObject thisCoin;
        PlayerPhysics p = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerPhysics>();
        p.regScore(scorePoints); //Add score   
        Destroy(sprite);
        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so the position is still readable here and
        // below.
        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        
        
        //Create Coin & destroy me
        //Idk why y is with minus
        Quaternion q = new Quaternion(0, -90, 45, 0);
        // The eulerAngles assignment replaces the rotation built on the line above.
        q.eulerAngles = new Vector3(90,180,0);
        Vector3 position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - coinDistance, gameObject.transform.position.z);
        thisCoin = Instantiate(coin,position , q) as GameObject;
        GameObject carriotBar = GameObject.Find("carriotBar");
        if (carriotBar) {
            carriotBar.SendMessage("addCarriotValue");
        }
        
    }

    /// <summary>
    /// Removes the machine without score or coin once it has made its full number of chickens.
    /// </summary>
    public void NoMoney()
    {
        //Release all the childs
        foreach (Transform child in gameObject.transform)
        {
            child.parent = null;
        }
        Destroy(sprite);
        Destroy(gameObject);
        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
    }
	IEnumerator Unfreeze(){
        yield return new WaitForSeconds(0.2f);
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		player.SendMessage("UnFreeze");
	}
	public void OnTriggerEnter(Collider obj)
	{
        if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
		{
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			PlayerPhysics p = player.GetComponent<PlayerPhysics>();
			// The player is only frozen in mid-air; Unfreeze lifts it after 0.2 seconds.
			if(p.grounded == false)
			{
				player.SendMessage("Freeze");
			}
			StartCoroutine("Unfreeze");
			// DamageAll damage comes from BulletBehaviour if present, otherwise from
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
			
			// Repeated hits while already in BeingHit keep the state from before the first hit, so
			// the machine can still return there.
			if(fsm.CurrentStateID != StateID.BeingHit)
			{
				previousState = fsm.CurrentStateID;
			}
			
			// When already in BeingHit no transition is made, so that hit's damage is not applied,
			// nor kept for a later hit.
			if(fsm.CurrentStateID == StateID.Produce)
				SetTransition(Transition.From1to3);
			else if(fsm.CurrentStateID == StateID.Relocate)
				SetTransition(Transition.From2to3);
			else if(fsm.CurrentStateID == StateID.Idle)
				SetTransition(Transition.From0to3);
			else
				all = false;
            SoundManager audios = gameObject.GetComponent<SoundManager>();
            audios.soundPlay("atacada sin helice", 1, false);
		}
	}
}
