/*
 * Keeps the worm enemy above ground for timeOutOfEarth seconds and then sends it back to Chase
 * with From2to1. DoBeforeEntering stamps the entry time and tags the worm EnemyHurt unless
 * activate is set. It plays the attack clip after the move clip, or the idle clip after the hurt
 * clip. Act retags the worm Untagged when the animation reaches frame 3.
 */
using UnityEngine;

public class EWAttackState : FSMState {
	
	private GameObject thisCharacter;
	private float timeOutOfEarth;
	private float timeEntered;
	bool wormAlreadyOut;
	bool activate;

	public EWAttackState( GameObject _thisCharacter, float _timeOutOfEarth)
	{
		thisCharacter = _thisCharacter;
		timeOutOfEarth = _timeOutOfEarth;
		wormAlreadyOut = false;
		
		stateID = StateID.Attack;
	}
	
	public override void Reason(GameObject player, GameObject character)
	{
		// timeEntered holds the time of entry, set in DoBeforeEntering, so this measures time spent
		// above ground.
		if((Time.time - timeEntered) >= timeOutOfEarth)
		{	
			activate = false;
			character.GetComponent<WormBehaviour>().SetTransition(Transition.From2to1);
		}
	}
	
	public override void Act(GameObject player, GameObject character)
	{
		tk2dSpriteAnimator chickenAnimation = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		if(chickenAnimation.CurrentFrame == 3)
		{
			// activate makes the retag happen once per stay. Reason clears it on the way out, so
			// the next entry tags EnemyHurt again.
			if(!activate)
			{
				thisCharacter.tag = "Untagged";
				activate = true;
			}

			SoundManager soundManager = thisCharacter.GetComponent<SoundManager>();
		}
		float timeNow = Time.time - timeEntered;
	}
	
	public override void DoBeforeEntering()
	{
		timeEntered = Time.time;
		if(!activate)
		{
			thisCharacter.tag = "EnemyHurt";
		}
		tk2dSpriteAnimator chickenAnimation = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		if(chickenAnimation.CurrentClip.name == "topo_basic_move")
		{
			tk2dSpriteAnimationClip attackAnimClip = chickenAnimation.GetClipByName("topo_basic_attack");
			chickenAnimation.Play("topo_basic_attack");
		}
		else if(chickenAnimation.CurrentClip.name == "topo_basic_hurt")
		{
			chickenAnimation.GetClipByName("topo_basic_idle");
			chickenAnimation.Play("topo_basic_idle");
		}
	}
	
	public override void DoBeforeLeaving()
	{
		
	}
}
