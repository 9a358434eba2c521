/*
 * Drives an enemy through a finite-state machine. Start picks the Player-tagged object as the
 * target only when startObjAttack is set and no objective is already assigned. It then caches the
 * NavMeshAgent and calls InitiateFMS. Every frame, Update lets the current state reason and then
 * act against that target. The two nested state classes store a reaction distance, a reaction
 * height and their owner object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Object = UnityEngine.Object;

public class ABaseEnemigo : EnemyBehaviour
{

	public float height2React = 3.0f;
	
	

	#region FUNCTIONS
	
	// Use this for initialization
	void Start () {
		if(startObjAttack && (objective == null))
		{
			objective = GameObject.FindGameObjectWithTag("Player");
		}
		aIAgent         = this.GetComponent<UnityEngine.NavMeshAgent>();
		InitiateFMS();
	}
	
	// Update is called once per frame
	void Update () {
		// CurrentState is read again for Act, so if Reason moves the machine to another state, Act
		// runs on the new state in the same frame.
		fsm.CurrentState.Reason(objective, gameObject);
		fsm.CurrentState.Act(objective, gameObject);
	}
	
	public override void InitiateFMS()
	{
	}

	public void SetObjective(GameObject obj){
    	objective = obj;
	}

	public void OnTriggerEnter(Collider obj){
	}

	/// <summary>
	/// Waits 0.2 seconds, then sends UnFreeze to the Player-tagged object; it runs only when
	/// started with StartCoroutine.
	/// </summary>
	System.Collections.IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
	}
	
	/// <summary>
	/// Sets the first tk2dSprite found on this object or its children back to white, 0.1 seconds
	/// after being started.
	/// </summary>
	IEnumerator colorEffect(){
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	
	public void ReactionWhenHitsPlayer(){
		Debug.Log("Test");
	}

	public void killNina(){
	}
	
	#region Builders

	public class IdlePruebaState : FSMState
	{
		Ray ray;
		GameObject thisChicken;
		float dist2React = 10.0f;
		float height2React = 3.0f;

		/// <summary>
		/// Keeps the reaction distance, reaction height and owner object for later use by Reason
		/// and Act.
		/// </summary>
		public IdlePruebaState(float distancia,float _height2React, GameObject aChicken)
		{
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisChicken = aChicken;
		}
		
		public override void Reason(GameObject player, GameObject chicken)
		{
			
		}
		
		public override void Act(GameObject player, GameObject chicken)
		{
			
		}

		public override void DoBeforeEntering(){}
		
		public override void DoBeforeLeaving(){}
	}

	public class ChasePruebaState : FSMState
	{
		Ray ray;
		GameObject thisChicken;
		float dist2React = 10.0f;
		float height2React = 3.0f;

		public ChasePruebaState(float distancia,float _height2React, GameObject aChicken)
		{
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisChicken = aChicken;
		}
		public override void Reason(GameObject player, GameObject chicken)
		{

		}
		
		public override void Act(GameObject player, GameObject chicken)
		{
		}
		
		public override void DoBeforeEntering(){}
		
		public override void DoBeforeLeaving(){}
	}
	
	#endregion
	#endregion
}
