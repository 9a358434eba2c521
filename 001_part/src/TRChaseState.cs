using UnityEngine;

/// <summary>
/// Chase state for the mole. It burrows, walks to a random point near a wall, then surfaces into
/// Attack.
/// </summary>
public class TRChaseState : FSMState
{
	//Variable that measure the distance to react to the player position, start the chase state
	public float distance2React;
	//Variable that measure the height to react to the player position, start the chase state
	public float height2React;
	public float d2Attack;
	
	NavMeshAgent aIAgent;
	
	//Bool to know if the wolf has a random position to move around
	bool hasGoal;
	//Save the random position
	Vector3 goalPosition;
	
	GameObject thisCharacter;
	
	bool sound;
	//Constructor, the state id is set to chase in the constructor
	public TRChaseState(GameObject _thisCharacter,float _distance2React,float _height2React,NavMeshAgent _aIAgent,float _d2Attack)
	{
		thisCharacter=_thisCharacter;
		distance2React=_distance2React;
		height2React=_height2React;
		d2Attack=_d2Attack;
		aIAgent=_aIAgent;
		hasGoal=false;
		stateID=StateID.Chase;
	}
	
	//Method that check if we need stay in idle or change to other state, CheckTransition is the concrete implementation
	public override void Reason(GameObject player, GameObject character)
	{
		// Stays false unless a complete path is found this frame.
		bool movement=false;
		//Get the two dimensional distance form target to the character, only want to measure the height
		float height=Mathf.Abs(player.transform.position.y-character.transform.position.y);
				
		//Get the two dimensional distance from target to the character, only want to measure distance
		float distance=Mathf.Abs(player.transform.position.x-character.transform.position.x)+Mathf.Abs(player.transform.position.z-character.transform.position.z);	
		
		//If the distance and the height measured is less than the height2React and distance2React
		if(height<height2React){			
		
		
			//If the distance is higher than the react distance, we need to turn to idle
			if(distance>=distance2React && hasGoal==false)
			{
				// The mole returns to Idle only when no goal is pending, so a walk already started
				// is always finished.
				character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From1to0);
			}

			//If the distance is minor, the worm need to chase
			else if(hasGoal==false)
			{
				//Get both wall objects, we need this objects to know the limited walls of the scene, the worm don't want to get out from this walls
				GameObject wall =GameObject.Find("AreaWall(Clone)1");
				// The walls are found by exact object name; both must exist in the scene.
				GameObject wall2 =GameObject.Find("AreaWall(Clone)2");				
				
				float dist=Vector3.Distance(character.transform.position,wall.transform.position);
				float dist2=Vector3.Distance(character.transform.position,wall2.transform.position);
				
				//Set three float with the value of the worm position X Y Z (before only have a value x and z, the trick is to add more randomness when the worm chase)
				float newPosX=0f;
				float newPosZ=0f;
				// This holds the character's y, and it becomes the y of goalPosition below.
				// goalPosition is (wall x ± 2..4, own y, random z in -1..1).
				float newPosY=character.transform.position.y;
				
				//Calculus to know if the distance between the worm and the rightWall are too short, in this case get a random x number between right and left wall
				if(dist>dist2)
				{
					// if the distance between wall and worm are short, the worm will take the left position of the right wall
					newPosX=wall.transform.position.x+Random.Range(2f, 4f);
					//Now setting the new position Z of the worm between the a certain distance
					
					newPosZ=Random.Range(-1f, 1f);
				}
				else
				{
					//if the distance between wall and worm are short, the worm will take the right position of the left wall
					newPosX=wall2.transform.position.x-Random.Range(2f, 4f);
				
					//Now setting the new position Z of the worm between the a certain distance
					newPosZ=Random.Range(-1f, 1f);
				}
				
				//Set it to join toguether
				goalPosition=new Vector3(newPosX,newPosY,newPosZ);
				
				tk2dSpriteAnimator animator = character.GetComponentInChildren<tk2dSpriteAnimator>();
				// A path is only calculated while the move clip is not playing. During the move
				// clip movement stays false, so no new goal is set.
				if(animator.CurrentClip.name!="topo_basic_move"){
					if (goalPosition.x<character.transform.position.x){
						// The scale flip makes the sprite face the goal: x scale 1 when the goal
						// lies to the left, -1 when it lies to the right.
						character.transform.localScale= new Vector3(1,1,1);
					} else {
						character.transform.localScale= new Vector3(-1,1,1);
					}		
					NavMeshPath path = new NavMeshPath();
					aIAgent.CalculatePath(goalPosition,path);
					// Only a complete path is accepted. A partial or invalid one leaves hasGoal
					// false, and the next frame picks a new random goal.
					movement=(path.status==NavMeshPathStatus.PathComplete);
				}
				//Check if the path is complete, if is the hasGoal bool became true
				if (movement) {
					aIAgent.SetDestination(goalPosition);
					hasGoal=true;
				}
				
			}
			//Check if the remaining distance is less than 0.9, use 0.9 because some glitch cause by the navmesh, in this case, generares to other state
			else if (aIAgent.remainingDistance<=0.9)
			{		
				//Generate the transition to the attack state
				hasGoal=false;
				// The 0.9 tolerance lets the goal count as reached even if the agent stops short
				// of it.
				character.GetComponent<TopoRangeBehaviour>().SetTransition(Transition.From1to2);				
				
				return;
			}
		}
	}
	
	public override void Act(GameObject player, GameObject character)
	{
		
		//If the worm has an random objetive to go, stop the animation move, and play chase animation (this make the worm chase walking), if not the worm will play the move animation
		tk2dSpriteAnimator animator=character.GetComponentInChildren<tk2dSpriteAnimator>();
		
		// The agent waits while the burrowing chase clip plays and moves only once the move clip
		// starts.
		if(hasGoal){
			if(animator.CurrentClip.name=="topo_basic_chase"){
				aIAgent.Stop();
			}			
			else if(animator.CurrentClip.name=="topo_basic_move"){
				aIAgent.Resume();
			}
		} 
		
		
		// The ground sound plays once per visit, after the first clip ends. The flag is reset in
		// DoBeforeLeaving.
		if (!animator.Playing && !sound){
			SoundManager soundManager= thisCharacter.GetComponent<SoundManager>();
			soundManager.soundPlay("mole tierra",1f, false);
			sound=true;
		}
		
		if(animator.Playing==false && animator.CurrentClip.name=="topo_basic_chase"){
			animator.Play("topo_basic_move");
		}
	}	

	
	public override void DoBeforeEntering()
	{
		// The collider stays off while underground and is re-enabled in DoBeforeLeaving.
		thisCharacter.GetComponent<BoxCollider>().enabled=false;
		
		tk2dSpriteAnimator animator = thisCharacter.GetComponentInChildren<tk2dSpriteAnimator>();
		animator.GetClipByName("topo_basic_chase");
		animator.Play("topo_basic_chase");
		SoundManager soundManager= thisCharacter.GetComponent<SoundManager>();
		thisCharacter.audio.Stop();
		soundManager.soundPlay("mole salta a la tierra",0.5f, false);			
	}

	public override void DoBeforeLeaving()
	{
		thisCharacter.audio.Stop();
		SoundManager soundManager= thisCharacter.GetComponent<SoundManager>();
		soundManager.soundPlay("mole sale tierra",1f, false);
		
		// Clearing velocity and hasGoal makes the next Chase entry start without a target.
		aIAgent.velocity = Vector3.zero;
		aIAgent.Stop ();	
		hasGoal=false;
		sound=false;
		thisCharacter.GetComponent<BoxCollider>().enabled=true;
		tk2dSprite sprite= thisCharacter.GetComponentInChildren<tk2dSprite>();
		sprite.gameObject.renderer.enabled=true;
	}
}
