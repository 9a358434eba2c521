/*
 * Holds the barrel enemy until the player comes within reach, then moves it to Chase. Reason
 * compares the x plus z distance with dist2React and the vertical gap with height2React, and both
 * tests are strict. Entering plays the run clip, and Act does nothing.
 */
using UnityEngine;

public class IdleBarrelState : FSMState {

	/// <summary>
	/// ray para vision
	/// </summary>
	private Ray ray;
	private GameObject thisChicken;
	private float dist2React = 10.0f;
	private float height2React = 3.0f;
	private bool come;

	public IdleBarrelState(float distancia, float _height2React, GameObject aChicken)
	{
		dist2React = distancia;
		height2React = _height2React;
		stateID = StateID.Idle;
		thisChicken = aChicken;
	}

	public override void Reason(GameObject player, GameObject chicken)
	{
		float vertDistanceToPlayer = Mathf.Abs(player.transform.position.y - chicken.transform.position.y);
		float distanceToPlayer = Mathf.Abs(player.transform.position.x - chicken.transform.position.x) + Mathf.Abs(player.transform.position.z - chicken.transform.position.z);
			
		// Both limits are strict: with dist2React at 10, a player 6 units away on x and 4 on z
		// sums to exactly 10 and does not trigger.
		if(distanceToPlayer < dist2React && vertDistanceToPlayer < height2React)
		{
			chicken.GetComponent<chickenBarrel>().SetTransition(Transition.From0to1);
		}

	}

	public override void Act(GameObject player, GameObject chicken)
	{

	}

	public override void DoBeforeEntering()
	{
		tk2dSpriteAnimator chickenAnimation = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		tk2dSpriteAnimationClip idleAnimClip = chickenAnimation.GetClipByName("barril_basic_run");
		chickenAnimation.Play("barril_basic_run");
	}

	public override void DoBeforeLeaving()
	{
		
	}

}
