/*
 * Drives a saw enemy with a three-state machine built in Start. Up raises the saw to its start
 * marker's height and then hands over to Attack. Attack sends the NavMeshAgent to posFinal, and
 * Relocate brings it back to posInicial; the two alternate. The shared active flag is cleared on
 * entering either leg and set by Wait after timeToWait. A leg ends only when active is true and
 * the saw is within 0.1 of its target in x and z. Update runs the current state's Reason and Act
 * every frame and spins the saw's children.
 */
using System.Collections;
using UnityEngine;

public class SawBehaviour : EnemyBehaviour
{
	[HideInInspector]
	public bool horizontal;
	/// <summary>
	/// Start marker; on the first Attack frame its y is overwritten with the saw's height.
	/// </summary>
	public GameObject posInicial;
	public GameObject posFinal;

	public GameObject hurtParticle;

	/// <summary>
	/// Seconds the saw pauses after entering Attack or Relocate before that leg may end.
	/// </summary>
	public float timeToWait = 1;

	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;

	/// <summary>
	/// Gate shared by the states: false while a pause runs, true once Wait finishes.
	/// </summary>
	[HideInInspector]
	public bool active;

	public float speed = 5;

	Transform trans;

	public string dir = "right";
	///////////////////////////////FMS//////////////////////////////////////////////

	//Constructor del estado UpSierraState
	public class UpSierraState : FSMState
	{
		GameObject thisMachine;
		
		GameObject inicio;
		
		bool isHorizontal;
		float speed;
		float sum;

		bool one;
		
		UnityEngine.NavMeshAgent aIAgent;
		
		/// <summary>
		/// This state never uses a NavMeshAgent; it moves the transform directly.
		/// </summary>
		public UpSierraState(float _s, bool _h, GameObject ini, GameObject theMachine)
		{
			speed = _s;
			isHorizontal = _h;
			inicio = ini;
			
			thisMachine = theMachine;
			
			stateID = StateID.Anticipation;
		}
		
		//Compruebo si la Saw esta en su posición inicial
		public override void Reason(GameObject player, GameObject theMachine)
		{
			if(!one) {
				// Runs once: snaps x and z onto the start marker and keeps y, so only the vertical
				// approach remains.
				theMachine.transform.position = new Vector3(inicio.transform.position.x, theMachine.transform.position.y, inicio.transform.position.z);
				one = true;
			}
			
			// The vertical step is a part of the gap to the start point's height, so the approach
			// slows as the gap closes.
			theMachine.transform.position+=new Vector3(0,(inicio.transform.position.y-theMachine.transform.position.y)*Time.deltaTime*speed,0);
			
			// Example at speed 5 and 50 fps: each frame removes 10% of the gap, so a 2-unit gap
			// falls below 0.1 after 29 frames (2·0.9^29 ≈ 0.094).
			sum = Mathf.Abs(theMachine.transform.position.y-inicio.transform.position.y);
			
			if(sum < 0.1f) {
				// Up has only this transition, to Attack, so it is never re-entered from the other
				// states.
				theMachine.GetComponent<SawBehaviour>().SetTransition(Transition.From0to1);
			}
		}

		//Comportamiento de la sierra en su posición inicial
		public override void Act(GameObject player, GameObject theMachine)
		{
			
		}
		
		public override void DoBeforeEntering()
		{

		}
		
		public override void DoBeforeLeaving()
		{
			
		}
	}
	
	//Constructor del estado AttackSierraState
	public class AttackSierraState : FSMState
	{
		GameObject thisMachine;
		
		GameObject inicio;
		GameObject fin;
		
		bool isHorizontal;
		float speed;
		float sum;

		bool one;

		float moveX;
		
		UnityEngine.NavMeshAgent aIAgent;
		
		/// <summary>
		/// Null until DoBeforeEntering runs, so Reason relies on the state having been entered
		/// first.
		/// </summary>
		SawBehaviour saw;
		
		public AttackSierraState(float _s, bool _h, GameObject ini, GameObject _fi, GameObject theMachine, UnityEngine.NavMeshAgent agent)
		{
			speed = _s;
			isHorizontal = _h;
			inicio = ini;
			fin = _fi;
			
			thisMachine = theMachine;
			aIAgent = agent;
			
			stateID = StateID.Attack;
		}
		
		//Compruebo si la Saw ha llegado a su posición final
		public override void Reason(GameObject player, GameObject theMachine)
		{
			if(!one) {
				// Runs once: levels both markers to the saw's height, so later destinations and
				// distance checks lie in the saw's own plane.
				inicio.transform.position = new Vector3(inicio.transform.position.x, thisMachine.transform.position.y, inicio.transform.position.z);
				fin.transform.position = new Vector3(fin.transform.position.x, thisMachine.transform.position.y, fin.transform.position.z);
				one = true;
			}
		
			// Manhattan distance over x and z only; height is ignored.
			float sumX = Mathf.Abs(fin.transform.position.x - thisMachine.transform.position.x) + Mathf.Abs(fin.transform.position.z - thisMachine.transform.position.z);
			
			aIAgent.SetDestination(fin.transform.position);

			// Reaching the end is not enough; the pause started on entry must also be over.
			if(sumX < 0.1 && saw.active) {
				theMachine.GetComponent<SawBehaviour>().SetTransition(Transition.From1to2);
			}
		}

		//Comportamiento de la sierra en su posición final
		public override void Act(GameObject player, GameObject theMachine)
		{

		}
		
		public override void DoBeforeEntering()
		{
			// Active is cleared just before Wait starts, so Wait always takes the full timeToWait
			// delay.
			saw = thisMachine.GetComponent<SawBehaviour>();
			saw.active = false;
			saw.StartCoroutine("Wait");

			// Replaces the agent passed to the constructor with the one found under the saw, then
			// makes sure it is enabled.
			aIAgent = thisMachine.GetComponentInChildren<UnityEngine.NavMeshAgent>();		
			if(!aIAgent.enabled) aIAgent.enabled = true;
			
			aIAgent.Resume();
		}
		
		public override void DoBeforeLeaving()
		{
			// Zeroing velocity before Stop makes the saw halt at once instead of coasting.
			aIAgent.velocity = Vector3.zero;
			
			aIAgent.Stop();
		}
	}
	
	//Constructor del estado RelocateSierraState
	public class RelocateSierraState : FSMState
	{
		GameObject thisMachine;
		
		GameObject inicio;
		GameObject fin;
		
		bool isHorizontal;
		float speed;
		float sum;
		
		UnityEngine.NavMeshAgent aIAgent;
		
		SawBehaviour saw;
		
		public RelocateSierraState(float _s, bool _h, GameObject ini, GameObject _fi, GameObject theMachine, UnityEngine.NavMeshAgent agent)
		{
			speed = _s;
			isHorizontal = _h;
			inicio = ini;
			fin = _fi;
			
			thisMachine = theMachine;
			aIAgent = agent;
			
			stateID = StateID.Relocate;
		}
		
		//Compruebo si la sierra ha llegado a su posición inicial
		public override void Reason(GameObject player, GameObject theMachine)
		{
			float sumX = Mathf.Abs(inicio.transform.position.x - thisMachine.transform.position.x) + Mathf.Abs(inicio.transform.position.z - thisMachine.transform.position.z);
			
			// A new destination is set only during the pause; once active is true the agent keeps
			// its last path.
			if(!saw.active) {
				aIAgent.SetDestination(inicio.transform.position);
			}

			if(sumX < 0.1 && saw.active)
			{
				theMachine.GetComponent<SawBehaviour>().SetTransition(Transition.From2to1);
			}
		}

		//Comportamiento de la sierra durante la reubicación
		public override void Act(GameObject player, GameObject theMachine)
		{

		}
		
		public override void DoBeforeEntering()
		{
			saw = thisMachine.GetComponent<SawBehaviour>();
			saw.active = false;
			saw.StartCoroutine("Wait");

			aIAgent = thisMachine.GetComponentInChildren<UnityEngine.NavMeshAgent>();
			
			aIAgent.Resume();
		}
		
		public override void DoBeforeLeaving()
		{
			aIAgent.velocity = Vector3.zero;
			
			aIAgent.Stop();

			// Leaves active false, and Attack's DoBeforeEntering clears it again before starting
			// the next Wait.
			saw.active = false;
		}
	}

	/// <summary>
	/// States call this through GetComponent, because the fsm field lives on the MonoBehaviour, not
	/// on the states.
	/// </summary>
	public void SetTransition(Transition t) { fsm.PerformTransition(t); }
	
	// Use this for initialization
	void Start ()
	{		
		InitiateFMS();

		// GetComponentInChildren checks the object itself first, so trans is this transform and
		// the loop in Update visits its direct children.
		trans = transform.GetComponentInChildren<Transform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Ejecutamos cada frame el estado en el que se encuentra

		fsm.CurrentState.Reason(objective, gameObject);
		// Act is empty in all three states, so all behaviour lives in Reason.
		fsm.CurrentState.Act(objective, gameObject);

		// Each child turns 60 degrees about z every frame, so the spin speed depends on frame
		// rate.
		foreach(Transform child_trans in trans) 
		{
			child_trans.transform.Rotate(0,0,60);
		}
	}
	
	//Método que nos inicia la máquina de estados
	public void InitiateFMS()
	{							
		//Creamos estados		
		UpSierraState estado0 = new UpSierraState(speed, horizontal, posInicial, this.gameObject);
		
		estado0.AddTransition(Transition.From0to1, StateID.Attack);		
		
		// Attack and Relocate receive the inherited aIAgent field here, but each replaces it on
		// entry.
		AttackSierraState estado1 = new AttackSierraState(speed, horizontal, posInicial, posFinal, this.gameObject, aIAgent);
		
		estado1.AddTransition(Transition.From1to2, StateID.Relocate);
		
		RelocateSierraState estado2 = new RelocateSierraState(speed, horizontal, posInicial, posFinal, this.gameObject, aIAgent);		
		
		estado2.AddTransition(Transition.From2to1, StateID.Attack);
		
		fsm = new FSMSystem();
		fsm.AddState(estado0);
		fsm.AddState(estado1);
		fsm.AddState(estado2);
	}

	/// <summary>
	/// If active is already true, the coroutine ends at once without any delay.
	/// </summary>
	public IEnumerator Wait() 
	{
		if(!active) {
			yield return new WaitForSeconds(timeToWait);
			active = true;
		}
	}

	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}
}
