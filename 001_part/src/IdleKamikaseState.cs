using UnityEngine;

public class IdleKamikaseState : FSMState 
{
	/// <summary>
	/// Kamikaze idle: waits for the player and starts the countdown the first time they are seen.
	/// </summary>
	private float dist2React 				= 10.0f; //Distance from the chicken to Player, AKA how far the chicken sees the player
	private float height2React				= 3.0f;
	Ray ray;
	bool come;
	GameObject thisChicken;
	ChickenKamikaseBehaviour kamikase;
	bool once;
	tk2dSpriteAnimator animator;
	
	public IdleKamikaseState( float distancia, float _height2React, GameObject aChicken ) 
	{
		dist2React 		 = distancia;
		height2React 	 = _height2React;
		stateID 		 = StateID.Idle;
		thisChicken		 = aChicken;
	}
	
	//Check if the player is visible or Not
	public override void Reason( GameObject player, GameObject chicken)
    {	
		if(kamikase == null)
		{
			kamikase			 = thisChicken.GetComponent<ChickenKamikaseBehaviour>();
		}
		float playerHeight = Mathf.Abs (player.transform.position.y - chicken.transform.position.y);
		float distance	   = Mathf.Abs (player.transform.position.x - chicken.transform.position.x) +
							 Mathf.Abs (player.transform.position.z - chicken.transform.position.z);
		// Within 2.0 the player does not count as seen, so a very close player doesn't start the
		// countdown from idle.
		if( distance < dist2React && distance > 2.0f && playerHeight < height2React )
		{
			if(!kamikase.ready && !come &&!kamikase.pre)
			{
				kamikase.StartCoroutine("Prepare");
				come	 = true;
				
			}
			chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition( Transition.From0to1 );
		}
		// once keeps the "pre" clip from restarting each frame.
		if(kamikase.pre && !once)
		{
			animator.GetClipByName("kamikase_basic_hidle");
			animator.Play("kamikase_basic_hidle");
			once = true;
		}
		// Setting life to 0 before going to Attack means the explosion ends with the chicken
		// counted as dead.
		if(kamikase.ready)
		{
			kamikase.enemyLife	 = 0;
			chicken.GetComponent<ChickenKamikaseBehaviour>().SetTransition( Transition.From0to2 );
		}
	}
	
	//nothing to do here, kinda idle
	public override void Act( GameObject player, GameObject chicken )
	{
	}
	
	//plays the animation
	public override void DoBeforeEntering()
	{
		animator = thisChicken.GetComponentInChildren<tk2dSpriteAnimator>();
		// kamikase is set in Reason, so this needs Reason to have run at least once before Idle is
		// entered again.
		if(!kamikase.pre)
		{	
		animator.GetClipByName("kamikase_basic_lidle");
		animator.Play("kamikase_basic_lidle");
		}
	}
	
	public override void DoBeforeLeaving()
	{
	}
}
