/*
 * Moves the worm underground to a point near the player and switches to Attack on arrival. Reason
 * works only while the height gap is under height2React. In that range it drops back to Idle when
 * the ground distance reaches distance2React. Otherwise it picks a goal near the player if none is
 * set, or fires From1to2 once the agent is within 0.9 of the goal. Act keeps sending the goal,
 * starts the looping dig sound once, and swaps the chase clip for the move clip when it ends.
 */
using UnityEngine;

public class EWChaseState : FSMState {

	public float distance2React;
	public float height2React;
	private NavMeshAgent aIAgent;
	private GameObject thisCharacter;
	private Vector3 goalPosition;
	private bool hasGoal;
	private bool sound;

	public EWChaseState(GameObject _thisCharacter, float _distance2React, float _height2React, NavMeshAgent _aIAgent)
	{
		thisCharacter = _thisCharacter;
		distance2React = _distance2React;
		height2React = _height2React;
		bool sound = false;
		aIAgent = _aIAgent;
		hasGoal = false;

		stateID = StateID.Chase;
	}

	public override void Reason(GameObject player, GameObject character)
	{
		bool isValid = false;
		float vertDistanceToPlayer = Mathf.Abs(player.transform.position.y - character.transform.position.y);
		// This is the x plus z distance on the ground plane, with height judged separately. A
		// player offset of 3 on x and -4 on z gives 7.
		float distanceToPlayer = Mathf.Abs(player.transform.position.x - character.transform.position.x) + Mathf.Abs(player.transform.position.z - character.transform.position.z);

		if(vertDistanceToPlayer < height2React)
		{
			if(distanceToPlayer >= distance2React)
			{
				character.GetComponent<WormBehaviour>().SetTransition(Transition.From1to0);
			}
			else if(!hasGoal)
			{
				
				// The goal lands within one unit of the player on x and z, at the worm's own
				// height.
				float ranX = Random.Range(-1.0f,1.0f);
				float ranZ = Random.Range(-1.0f,1.0f);
				
				float currentY = character.transform.position.y;
				goalPosition =  new Vector3(player.transform.position.x + ranX, currentY, player.transform.position.z + ranZ);
				tk2dSpriteAnimator chickenAnimation = character.GetComponentInChildren<tk2dSpriteAnimator>();
				// The path test runs only when the chase clip is not current. While it is current,
				// isValid stays false and no goal is set, so the worm moves only after Act
				// switches to the move clip.
				if(chickenAnimation.CurrentClip.name != "topo_basic_chase")
				{
					// Faces the worm toward the player: x scale 1 when the player is to its left,
					// -1 otherwise.
					if (player.transform.position.x < character.transform.position.x) {
						character.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
					else
					{
						character.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
					}

					NavMeshPath path = new NavMeshPath();
					aIAgent.CalculatePath(goalPosition, path);
					isValid = (path.status == NavMeshPathStatus.PathComplete);
				}
				
				if(isValid)
				{
					aIAgent.SetDestination(goalPosition);
					hasGoal = true;
				}
			}
			else if(aIAgent.remainingDistance <=0.9)
			{
				hasGoal = false;
				character.GetComponent<WormBehaviour>().SetTransition(Transition.From1to2);
				return;
			}


		}
	}


	public override void Act(GameObject player, GameObject character)
	{
		tk2dSpriteAnimator chickenAnimation = character.GetComponentInChildren<tk2dSpriteAnimator>();
		if(hasGoal)
		{

			if(chickenAnimation.CurrentClip.name != "topo_basic_chase")
			{
			}
			aIAgent.SetDestination(goalPosition);
		}
		// sound is reset in DoBeforeLeaving, so the looping dig sound starts once on each chase.
		if(!chickenAnimation.Playing && !sound)
		{
			SoundManager soundManager = thisCharacter.GetComponent<SoundManager>();
			thisCharacter.audio.loop = true;
			soundManager.soundFixedPlay("tierra mole", 1.0f, false);
			sound = true;
		}
		if(!chickenAnimation.Playing && chickenAnimation.CurrentClip.name == "topo_basic_chase" )
		{
			Debug.Log ("fin de animacion chase");
			chickenAnimation.Play("topo_basic_move");
		}
	}

	public override void DoBeforeEntering()
	{
		// The box collider is off while underground and is restored in DoBeforeLeaving.
		thisCharacter.GetComponent<BoxCollider>().enabled = false;
		tk2dSpriteAnimator chickenAnimation = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		tk2dSpriteAnimationClip chaseAnim = chickenAnimation.GetClipByName("topo_basic_chase");
		chickenAnimation.Play("topo_basic_chase");

		SoundManager soundManager = thisCharacter.GetComponent<SoundManager>();
		thisCharacter.audio.Stop();
		soundManager.soundPlay("mole salta a la tierra", 0.5f, false);
	}

	public override void DoBeforeLeaving()
	{
		thisCharacter.audio.Stop();
		SoundManager soundManager = thisCharacter.GetComponent<SoundManager>();
		thisCharacter.audio.loop = false;
		soundManager.soundPlay("mole sale tierra", 1.0f, false);
		aIAgent.velocity = Vector3.zero;
		aIAgent.Stop ();
		hasGoal = false;
		sound = false;
		thisCharacter.GetComponent<BoxCollider>().enabled = true;
		Transform son = thisCharacter.transform.GetChild(0);
		// Child 0's renderer is enabled again as the worm surfaces.
		son.renderer.enabled = true;
	}

}
