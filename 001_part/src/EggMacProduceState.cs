using UnityEngine;

/// <summary>
/// Produces chickens on a timer, limited by the batch per spot, the number alive at once and the
/// total the machine can make.
/// </summary>
public class EggMacProduceState : FSMState {
	
	float distance2React;
	float height2React;
	GameObject thisCharacter;
	GameObject chickenToInstate;
	
	//Time in seconds before instate kamikase from this chicken
	float timeBetweenChicken;
	
	//Cantidad de pollos a producir en el mismo lugar
	int chToProduceB4Relocate;
	
	//Maximo de pollos que produce al mismo tiempo
	int maxChickenAlive ;
	
	//Maximo de pollos que puede producir en total en la maquina
	int maxMachineCanMake;
	float initialTime ;
	
	int chickenShipped;
	int chickenAlive;
	int totalChickenMade;
	
	
	public EggMacProduceState(float _distance2React, float _height2React, GameObject _thisCharacter, GameObject _chickenToInstate,
							 float _timeBetweenChicken, int _chToProduceB4Relocate,
							  int _maxChickenAlive, int _maxMachineCanMake){
		distance2React = _distance2React;
		height2React = _height2React;
		thisCharacter = _thisCharacter;
		chickenToInstate = _chickenToInstate;
		timeBetweenChicken = _timeBetweenChicken;
		chToProduceB4Relocate = _chToProduceB4Relocate;
		maxChickenAlive = _maxChickenAlive;
		maxMachineCanMake = _maxMachineCanMake;
		totalChickenMade = 0;
		stateID = StateID.Produce;
		
	}
	
	
	public override void Reason (GameObject player, GameObject character)
	{
		
		float dtl = 0;
		float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
		dtl = Mathf.Abs(player.transform.position.x-character.transform.position.x) +
										Mathf.Abs(player.transform.position.z-character.transform.position.z);
		// Both checks can fire in one frame; the relocate request then comes after the idle one.
		if(dtl >= distance2React && height<height2React )
            character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From1to0);//from 1 to 0
		
		if(chickenShipped >= chToProduceB4Relocate)
            character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From1to2);
	}
	
	public override void Act (GameObject player, GameObject character)
	{
		//Count children
		chickenAlive = 0;
		
		foreach(Transform child in character.gameObject.transform)
		{
			if(child.GetComponent<EnemyBehaviour>()) chickenAlive++;
		}
		//is necesary this or they still making chicken after relocate
		if((chickenShipped < chToProduceB4Relocate) && (chickenAlive < maxChickenAlive) && (totalChickenMade < maxMachineCanMake))
		{
			
			if((Time.time - initialTime) >= timeBetweenChicken)
			{
				chickenShipped += 1;		//how much this machine has produced until now
				totalChickenMade += 1;		//how much this machine has produced in total
				initialTime = Time.time;
				GameObject chicken = (GameObject)GameObject.Instantiate(
							 chickenToInstate, character.transform.position, Quaternion.identity);
				chicken.GetComponent<EnemyBehaviour>().SetObjective(player); //see what happen with the next update
				// Parenting is what lets the count above track live chickens and lets
				// killCharacter release them.
				chicken.transform.parent = character.transform;
				MonoBehaviour[] mb = chicken.GetComponents<MonoBehaviour>();
				foreach( MonoBehaviour m in mb)
				{
					m.enabled = true;
				}
				chicken.GetComponent<NavMeshAgent>().enabled = true;
				chicken.audio.enabled = true;
				chicken.GetComponentInChildren<Renderer>().enabled = true;
				chicken.GetComponentInChildren<Projector>().enabled = true;
				character.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_move");
			}
			else
			{
                character.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_prod");
			}
			
		}
		else
		{
			// With time 0, the next allowed spawn comes as soon as the limits free up, with no
			// wait.
			initialTime = 0;
			
            character.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_prod");
		}
		// The machine is removed once it has made maxMachineCanMake chickens.
		if(totalChickenMade >= maxMachineCanMake)
        {
            character.GetComponent<EggsMachineBehaviour>().NoMoney();
        }
	}

	public override void DoBeforeEntering ()
	{
        SoundManager audios = thisCharacter.GetComponent<SoundManager>();
        audios.soundPlay("saca pollo sin helice", 1, false);
		// With zero or less per spot the timer and batch count are not reset on entry.
		if(chToProduceB4Relocate > 0)//not inifinite pollos
		{
			initialTime = Time.time;
			chickenShipped = 0;
		}
		
		//play the animation
		thisCharacter.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_prod");
	}
	
	public override void DoBeforeLeaving ()
	{
		if(thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>().Playing == false)
			thisCharacter.GetComponent<EggsMachineBehaviour>().mySprite.Play("machine_basic_move");
		
	}
	
}
