/*
 * Runs a mine as a two-state machine built in Start: Idle until Activate sets boom or the player
 * enters its trigger, then Attack, which moves it along a ballistic arc each frame and has no
 * transition out. Update calls the current state's Reason, then Act, passing objective and this
 * object. Mines named MinaRunner start a five-second KABOOM timer and call Send on their root's
 * TirillasT as they enter Attack. Contact with ninaSpider, by trigger or collision, explodes any
 * mine at once.
 */
using UnityEngine;

public class MineBehaviour : EnemyBehaviour
{
    public bool boom = false;
    public float angle = 45f;
    public float gravity = 9.8f;
    public float speed = 1f;

    /// <summary>
    /// Lets the nested states move the machine; From0to1, Idle to Attack, is the only transition
    /// added.
    /// </summary>
    public void SetTransition(Transition t)
    {
        fsm.PerformTransition(t);
    }

    // Use this for initialization
    private void Start()
    {
        InitiateFMS();
    }
	
    // Update is called once per frame
    private void Update()
    {
        fsm.CurrentState.Reason(objective, this.gameObject);
        fsm.CurrentState.Act(objective, this.gameObject);
    }

    /// <summary>
    /// Only Idle gets a transition, so Attack is final until the mine is destroyed.
    /// </summary>
    public void InitiateFMS()
    {
        IdleMineState idle = new IdleMineState(this.gameObject);
        idle.AddTransition(Transition.From0to1, StateID.Attack);

        AttackMineState attack = new AttackMineState(this.gameObject, speed, gravity, angle);

        fsm = new FSMSystem();
        fsm.AddState(idle);
        fsm.AddState(attack);
    }
	
    /// <summary>
    /// Sets the flag Idle polls; the switch happens on a later Reason call.
    /// </summary>
    public void Activate()
    {
        boom = true;
    }

    public class IdleMineState : FSMState
    {
        private GameObject thisMachine;
        private MineBehaviour m;

        public IdleMineState(GameObject Machine)
        {
            thisMachine = Machine;
            stateID = StateID.Idle;
        }
		
        /// <summary>
        /// The first call only caches the component, so boom is checked from the second frame on.
        /// </summary>
        public override void Reason(GameObject player, GameObject theMachine)
        {
            if (m == null)
            {
                m = theMachine.GetComponent<MineBehaviour>();
            }
            else if (m.boom)
            {
                theMachine.GetComponent<MineBehaviour>().SetTransition(Transition.From0to1);
            }
        }
		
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

    public class AttackMineState : FSMState
    {
        private GameObject thisMachine; 
        private float speed;	//Velocidad inicial del tiro
        private float angle;	//Angulo con respecto x
        private float gravity; 	// Aceleración de la gravedad
        private float elapse_time; //Tiempo transcurrido
        private float Vx;		// Velocidad sobre el eje x inicial.
        private float Vy;		// Velocidad sobre el eje y inicial.
        private MineBehaviour m;
		
        //Constructora del misil - Crea un estado de ataque del misil
        public AttackMineState(GameObject Machine, float _s, float _g, float _a)
        {
            speed = _s;
            gravity = _g;		//Gravedad estandar en la tierra 9.81f;
            angle = _a; 

            stateID = StateID.Attack;
            thisMachine = Machine;
        }

        public override void Reason(GameObject player, GameObject theMachine)
        {
        }

        /// <summary>
        /// Both speeds use the square root of speed, and Translate moves in local space, so the
        /// mine goes along its own negative x. Example: speed 1 and angle 45 give Vx = Vy ≈ 0.707;
        /// at elapse_time 0.1 with gravity 9.8 the vertical rate is 0.707 − 0.98 ≈ −0.27, so it is
        /// already falling.
        /// </summary>
        public override void Act(GameObject player, GameObject theMachine)
        {
            Vx = Mathf.Sqrt(speed) * Mathf.Cos(angle * Mathf.Deg2Rad);    //Velocidad sobre el eje X
            Vy = Mathf.Sqrt(speed) * Mathf.Sin(angle * Mathf.Deg2Rad);

            theMachine.transform.Translate(-Vx * Time.deltaTime, (Vy - gravity * elapse_time) * Time.deltaTime, 0);
            elapse_time += Time.deltaTime;
        }

        /// <summary>
        /// Only MinaRunner mines, matched by name, start KABOOM, and the m check keeps it to one
        /// start. The root must carry TirillasT; without a parent the root is the mine itself.
        /// </summary>
        public override void DoBeforeEntering() {
            if (thisMachine.name == "MinaRunner" || thisMachine.name == "MinaRunner(Clone)")
            {
                if (m == null)
                {
                    m = thisMachine.GetComponent<MineBehaviour>();
                    m.StartCoroutine("KABOOM");
                }

                Transform root = thisMachine.transform.root;
                root.GetComponent<TirillasT>().Send();
            }
        }

        public override void DoBeforeLeaving() { Debug.Log("nunca debe salir"); }
    }

    /// <summary>
    /// After 5 s plays the AudioSource on the object named BOOM, spawns explosion at the mine and
    /// destroys it.
    /// </summary>
    public System.Collections.IEnumerator KABOOM()
    {
        yield return new WaitForSeconds(5f);
        GameObject.Find("BOOM").GetComponent<AudioSource>().Play();
        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void ReactionWhenHitsPlayer()
    {
        Debug.Log("Test");
    }

    public void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Player")
        {
            // Builds the FSM only if Start has not yet; a mine already in its arc keeps its state.
            if (fsm == null) InitiateFMS();
            if (fsm.CurrentStateID == StateID.Idle)
            {
                SetTransition(Transition.From0to1);
            }
        }
        // ninaSpider contact skips the five-second wait and explodes the mine at once.
        if (obj.gameObject.name == "ninaSpider" || obj.gameObject.name == "ninaSpider(Clone)")
        {
            GameObject.Find("BOOM").GetComponent<AudioSource>().Play();
            Instantiate(explosion, gameObject.transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }

    public void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.name == "ninaSpider" || obj.gameObject.name == "ninaSpider(Clone)")
        {
            GameObject.Find("BOOM").GetComponent<AudioSource>().Play();
            Instantiate(explosion, gameObject.transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }
}
