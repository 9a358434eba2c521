/*
 * Moves the rooster along its own depth axis to roughly the player's depth, then hands over to
 * anticipation. On entry it takes the target from RoosterBehaviour.objective and marks the rooster
 * immune. It then picks a z within 0.12 of the player's, places a marker object there and sends
 * the NavMeshAgent to it. Reason waits for the agent to report no remaining distance, then stops
 * it and takes From5to4.
 */
using UnityEngine;

public class RoosterAlignState : FSMState
{
	public GameObject thisRooster;
	public GameObject thePlayer;
	public Vector3 pos;
	public Transform reference;
	public NavMeshAgent aIAgent;
	private RoosterBehaviour rb;
	
	public RoosterAlignState(GameObject _thisRooster, GameObject _player, NavMeshAgent _aIAgent)
	{
		thisRooster = _thisRooster;
		thePlayer = _player;
		aIAgent = _aIAgent;
		stateID = StateID.Align;
	}

	public override void Reason(GameObject player, GameObject rooster)
	{
		if(aIAgent.remainingDistance == 0)
		{
			aIAgent.SetDestination(thePlayer.transform.position);
			aIAgent.Stop();
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From5to4);
		}

	}
	public override void Act(GameObject player, GameObject rooster)
	{
	}
	
	public override void DoBeforeEntering()
	{
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		thePlayer = rb.objective;
		rb.immune = true;
		// Example: a player at z = 3.0 gives a target z anywhere from 2.88 to 3.12; x and y stay
		// the rooster's own, so only depth changes.
		float aleatorio = Random.Range(thePlayer.transform.position.z - 0.12f,
		               thePlayer.transform.position.z + 0.12f);
		pos = new Vector3 (thisRooster.transform.position.x, 
		                   thisRooster.transform.position.y,
		                   aleatorio);
		// One marker object stands at the target while aligning; the last one goes on re-entry
		// and on leaving.
		if(reference)
		{
			Object.Destroy(reference.gameObject);
		}
		GameObject marker = new GameObject();
		marker.transform.position = pos;
		marker.name = "RoosterObj Align";
		reference = marker.transform;
		aIAgent.SetDestination(pos);
		aIAgent.Resume();
	}
	public override void DoBeforeLeaving()
	{
		Object.Destroy(reference.gameObject);
	}
}
