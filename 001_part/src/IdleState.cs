/*
 * Idle behaviour for a chicken. Each frame, Reason compares the player's vertical gap and x-plus-z
 * distance with the constructor's thresholds, and when both are smaller it requests
 * CK_SawPlayerAvailable on the chicken's ChickenBehaviour. Entering the state starts the idle
 * clip.
 */
using UnityEngine;

//First script that is executed when a Chicken is enabled.
public class IdleState : FSMState
{
	Ray ray;
	private GameObject thisChicken;
	private float dist2React = 10.0f;
	private float height2React = 3.0f;
	
	public IdleState (float distancia, float _height2React, GameObject aChicken)
	{
		dist2React = distancia;
		height2React = _height2React;
		stateID = StateID.Idle;
		thisChicken = aChicken;
	}
	public override void Reason (GameObject player, GameObject chicken)
	{

        float height = Mathf.Abs(player.transform.position.y - chicken.transform.position.y);
		// Distance is the sum of the x and z gaps; gaps of 3 and 4 give 7, which triggers a
		// reaction only if dist2React is above 7.
		float distance = Mathf.Abs(player.transform.position.x - chicken.transform.position.x)+Mathf.Abs(player.transform.position.z - chicken.transform.position.z);
		if ((distance < dist2React) && (height < height2React))
		{
			chicken.GetComponent<ChickenBehaviour>().SetTransition(Transition.CK_SawPlayerAvailable);
		}
	}

	public override void Act (GameObject player, GameObject chicken)
	{
		Renderer rend = chicken.GetComponentInChildren<Renderer>();
	}
	
	public override void DoBeforeEntering()
	{

		tk2dSpriteAnimator animator = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();

		animator.GetClipByName("chicken_basic_idle");
		animator.Play("chicken_basic_idle");

		SoundManager soundManager = thisChicken.GetComponent<SoundManager>();
	}
	
	public override void DoBeforeLeaving()
	{
	}
}
