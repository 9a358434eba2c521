/*
 * Moves the egg machine to a random z on the nav mesh, then sends it back to producing. Act keeps
 * a goal only when the agent can compute a complete path there; otherwise it draws a new point on
 * the next frame. Arrival sets isRelocated, which Reason turns into From2to1. Reason also returns
 * to Idle when the player is out of reach.
 */
using UnityEngine;

public class EggMacRelocateState : FSMState
{


	float distance2React;
	float height2React;
	bool isRelocated;
	bool hasGoal;
	Vector3 goalPosition;
	NavMeshAgent aIAgent;

	public EggMacRelocateState(float _distance2React, float _height2React, NavMeshAgent _aIAgent)
	{
		distance2React = _distance2React;
		height2React = _height2React;		
		aIAgent = _aIAgent;
		stateID = StateID.Relocate;
	}




	public override void Reason(GameObject player, GameObject character)
	{
		
		float dtl = 0;
		float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
		dtl = Mathf.Abs(player.transform.position.x-character.transform.position.x) +
										Mathf.Abs(player.transform.position.z-character.transform.position.z);
		
		if(dtl >= distance2React && height<height2React)
            character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From2to0);
		
		if(isRelocated)
            character.GetComponent<EggsMachineBehaviour>().SetTransition(Transition.From2to1);
	}
	
	public override void Act(GameObject player , GameObject character)
	{
		if(isRelocated == false)
		{
			if(hasGoal == false)
			{
				bool isValid = false;
				float newX = character.transform.position.x;
				// Only z changes; x and y stay at the current position.
				float newZ = Random.Range(-0.5f,3f);
				float y = character.transform.position.y;
				goalPosition = new Vector3(newX, y, newZ);             
				NavMeshPath path = new NavMeshPath();
				aIAgent.CalculatePath(goalPosition, path);
				
				isValid = path.status == NavMeshPathStatus.PathComplete;
				
				if(isValid)
				{
					aIAgent.SetDestination(goalPosition);
					hasGoal = true;
				}
			}
			else
			{
				// Within 0.2 units counts as arrived; hasGoal is cleared for the next relocation.
				if(aIAgent.remainingDistance <= 0.2)
				{
					
					isRelocated = true;
					hasGoal = false;
					return;
				}
			}
		}

	}
	
	public override void DoBeforeEntering()
	{
		// Reset on each entry so every relocation picks a fresh goal.
		isRelocated = false;
		hasGoal = false;
	}
	
	public override void DoBeforeLeaving()
	{
		// Stopping and zeroing velocity keeps the agent from sliding on into the next state.
		aIAgent.Stop();
		aIAgent.velocity = Vector3.zero;
	}
}
