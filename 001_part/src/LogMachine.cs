/*
 * Drives a log-throwing machine with three states. Anticipation waits until the player is near on
 * the ground plane and within height2React vertically, plays the opening animation, and once it
 * stops throws the first log and moves to Idle. Idle plays the closing animation, waits
 * TimeBeforeAttack seconds and moves to Attack. Attack reopens, throws a log when the animation
 * ends and returns to Idle. Update runs the current state's Reason and then Act against objective,
 * which SetObjective assigns.
 */
using UnityEngine;

public class LogMachine : EnemyBehaviour {

	public GameObject log;
	public float TimeBeforeAttack = 5;
	public float height2React = 3;

	public void SetTransition(Transition t)
	{
		fsm.PerformTransition (t);
	}
	
	// Use this for initialization
	void Start () {
		InitiateFMS ();
	}
	
	// Update is called once per frame
	void Update () {
		fsm.CurrentState.Reason (objective, this.gameObject);
		fsm.CurrentState.Act (objective, this.gameObject);
	}
	
	//the afsm creation
	public void InitiateFMS()
	{
		//states
		AnticipationLog anticipation = new AnticipationLog (distanceToReact,height2React,this.gameObject, log, damagePower);
		// Anticipation is left once and never re-entered; after it the machine cycles between Idle
		// and Attack.
		anticipation.AddTransition (Transition.From0to1, StateID.Idle);
		
		IdleLog idle = new IdleLog (TimeBeforeAttack, this.gameObject);
		idle.AddTransition (Transition.From1to2, StateID.Attack);
		
		AttackLog attack = new AttackLog (log,this.gameObject,damagePower);
		attack.AddTransition (Transition.From2to1, StateID.Idle);
		
		//fsm creation
		fsm = new FSMSystem ();
		fsm.AddState (anticipation);
		fsm.AddState (idle);
		fsm.AddState (attack);
	}
	
	//Sets the objective
	public void SetObjective(GameObject obj)
	{
		objective = obj;
	}


	public void OnTriggerEnter(Collider obj)
	{

	}
	
	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}

	public void killMachine()
	{
		// Destroy takes effect at the end of the frame, so the transform is still readable for the
		// explosion that follows.
		Destroy (this.gameObject);
		Instantiate(explosion,this.gameObject.transform.position,Quaternion.identity);
	}

	//state to decide whether can shoot player
	public class AnticipationLog : FSMState
	{

		GameObject thisMachine;
		public tk2dSpriteAnimator animator;
		public GameObject thelog;
		int damage;
		float dist2React = 8;
		float height2React = 3;

		public AnticipationLog(float distancia, float _height2React,GameObject theMachine, GameObject log,int _damage)
		{
			dist2React = distancia;
			height2React = _height2React;
			thisMachine = theMachine;
			thelog = log;
			damage = _damage;
			stateID = StateID.Anticipation;
		}
		
		public override void Reason(GameObject player, GameObject theMachine)
		{
			// Example: a player 2 away in x and 3 in z is 5 away. With dist2React at 8 and a
			// height gap of 2 under 3, a log is thrown once the door animation has stopped.
			float distance = Mathf.Abs(player.transform.position.x - theMachine.transform.position.x)+
				Mathf.Abs(player.transform.position.z - theMachine.transform.position.z);

			float height = Mathf.Abs(player.transform.position.y - theMachine.transform.position.y);

			if(animator == null && distance <= dist2React)
			{


				animator = theMachine.GetComponentInChildren<tk2dSpriteAnimator>();
				animator.Play("door_basic_open");
			}
				// animator is read only after the distance test passes, the same test that
				// assigned it above, so it is never read while still null.
				if( distance <= dist2React && height < height2React && !animator.Playing)
				{
					GameObject inst = Instantiate(thelog,thisMachine.transform.position,thisMachine.transform.rotation) as GameObject;
					// The log's damage comes from the damagePower captured when the state was
					// built.
					inst.GetComponent<BulletBehaviour>().damagePower = damage;
					theMachine.GetComponent<LogMachine>().SetTransition(Transition.From0to1);
				}
		}
		
		public override void Act(GameObject player, GameObject theMachine)
		{
			Renderer sr = thisMachine.GetComponentInChildren<Renderer>();
			if(sr.isVisible)
			{
			}
		}
		
		public override void DoBeforeEntering()
		{
			thisMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From0to1);
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
	
	public class IdleLog : FSMState
	{
		float time;
		public float t   = 0;
		public  float tlog = 0;
		bool resetTlog;
		
		GameObject thisMachine;
		public IdleLog( float t ,GameObject machine)
		{
			time = t;
			thisMachine = machine;
			stateID = StateID.Idle;
		}
		
		public override void Reason(GameObject player, GameObject theMachine)
		{	
			
			if(!resetTlog)
			{
				tlog = Time.time;
				resetTlog = true;
			}
			
			// Example: with TimeBeforeAttack at 5 and the first Reason at time 10, t passes 5 just
			// after time 15 and the attack begins.
			t = Time.time-tlog;
			if(t > time)
			{
				// The timer restarts on the next idle's first Reason, so later waits also last the
				// full TimeBeforeAttack after the throw.
				resetTlog=false;
				theMachine.GetComponent<LogMachine>().SetTransition(Transition.From1to2);
			}
		}
		
		public override void Act(GameObject player, GameObject theMachine)
		{
			
		}
		
		public override void DoBeforeEntering()
		{
			tk2dSpriteAnimator animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.Play("door_basic_close");
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
	
	public class AttackLog : FSMState
	{
		GameObject log;
		GameObject thisMachine;
		public tk2dSpriteAnimator animator;
		int damage;
		
		public AttackLog(GameObject l, GameObject themach, int _damage)
		{
			log = l;
			thisMachine = themach;
			damage = _damage;
			stateID = StateID.Attack;
		}
		
		public override void Reason(GameObject player, GameObject theMachine)
		{	
			// The log is thrown only after the opening animation started in DoBeforeEntering has
			// finished; until then Reason does nothing each frame.
			if(!animator.Playing)
			{
				GameObject inst = Instantiate(log,thisMachine.transform.position,thisMachine.transform.rotation) as GameObject;
				inst.GetComponent<BulletBehaviour>().damagePower = damage;
			
				theMachine.GetComponent<LogMachine>().SetTransition(Transition.From2to1);
			}
		}
		
		public override void Act(GameObject player, GameObject theMachine)
		{
			
		}
		
		public override void DoBeforeEntering()
		{
			animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.Play("door_basic_open");
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
}
