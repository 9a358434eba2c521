/*
 * Runs the rooster's wind-up before an attack. Entry plays the anticipation clip and starts
 * RoosterBehaviour's preAnticipate coroutine, which sets preAnti after tPreAnticip seconds. While
 * preAnti holds, the rooster is tinted yellow. Once the anticipation clip has stopped playing,
 * Reason takes From4to6 to Attack.
 */
using UnityEngine;

public class RoosterAnticipationState : FSMState
{
	public GameObject thisRooster;
	public float d2Attack;
	public float height2React;
	public float movementSpeed;
	private NavMeshAgent aIAgent;
	public GameObject hit;
	private RoosterBehaviour rb;
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animator;

	
	public RoosterAnticipationState(GameObject _thisRooster)
	{
		thisRooster = _thisRooster;
		stateID = StateID.Anticipation;
	}

	public override void Reason(GameObject player, GameObject rooster)
	{
		animator = rooster.GetComponentInChildren<tk2dSpriteAnimator>();
		sprite = thisRooster.GetComponentInChildren<tk2dSprite>();
		// After preAnti is set, this replays the wind-up if another clip has taken over, and makes
		// the rooster immune from then on.
		if(rb.preAnti && animator.CurrentClip.name != "rooster_basic_anti")
		{
			rb.immune = true;
			animator.Play("rooster_basic_anti");
		}
		if(!animator.Playing && animator.CurrentClip.name == "rooster_basic_anti")
		{
			rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From4to6);
		}
	
	}
	public override void Act(GameObject player, GameObject rooster)
	{
		if(rb.preAnti)
		{
			sprite.color = Color.yellow;
		}
		else 
		{
			sprite.color = Color.white;
		}
		
	}
	
	public override void DoBeforeEntering()
	{
		tk2dSpriteAnimator animator = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();
		rb = thisRooster.GetComponent<RoosterBehaviour>();
		animator.Play("rooster_basic_anti");
		rb.StartCoroutine("preAnticipate");

		sprite = thisRooster.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
		
	}
	public override void DoBeforeLeaving()
	{
		// Stopped and cleared on leave so the next wind-up waits the full tPreAnticip again.
		rb.StopCoroutine("preAnticipate");
		rb.preAnti = false;
	}
}
