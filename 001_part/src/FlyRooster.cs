/*
 * Runs an enemy that, once the player comes close, keeps launching planes from randomly chosen
 * doors and takes damage from bullets. Start builds a three-state machine (idle, produce,
 * being-hit), and Update runs the current state's Reason and then Act against objective every
 * frame. The produce state and this component share the newPlane flag. The SetPlane coroutine
 * raises it after timeInstance seconds, and Act lowers it after spawning a plane through
 * InstPlane. Bullet triggers subtract the player's weapon damage from enemyLife and spawn feedback
 * effects, and killFlyRooster runs when the life runs out and tells every door to remove itself.
 */
using UnityEngine;
using System.Collections;

public class FlyRooster : EnemyBehaviour
{
	public GameObject plane;
	public GameObject referenceToFly;
	public GameObject referenceToFly2;
	public GameObject[] doors;
	public float timeInstance;
	public float distance2React;
	public GameObject text;
	public GameObject hit;
	public GameObject hurtParticle;
	public GameObject bHit;
	public bool newPlane;

	// Use this for initialization
	void Start () {
		InitiateFMS ();
	}
	
	// Update is called once per frame
	void Update () {
		fsm.CurrentState.Reason (objective, this.gameObject);
		fsm.CurrentState.Act (objective, this.gameObject);
	}

	IEnumerator SetPlane(){
		yield return new WaitForSeconds(timeInstance);
		newPlane = true;
	}

	public void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag =="Bullet") 
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			PlayerPhysics playerP = player.GetComponent<PlayerPhysics>();
			// An airborne player is frozen on each hit, and the Unfreeze coroutine releases it 0.2
			// seconds later.
			if(!playerP.grounded)
			{
				player.SendMessage("Freeze");
			}

			StartCoroutine("Unfreeze");
			Debug.Log("trigger "+obj.name+" - "+fsm.CurrentStateID);
			// Only runtime copies named Bullet(Clone) are removed; other Bullet-tagged objects are
			// left in place.
			if(obj.gameObject.name == "Bullet(Clone)")
			{
				Destroy(obj.gameObject);
			}

			// The hurt particle appears at the point on this collider's bounds nearest the bullet,
			// nudged 0.2 units toward negative z, and is removed after 0.15 seconds.
			Vector3 entryPoint = collider.ClosestPointOnBounds(obj.transform.position);
			entryPoint.z = entryPoint.z-.2f;
			GameObject inst = Instantiate(hurtParticle,entryPoint,Quaternion.identity) as GameObject;
			Destroy(inst,.15f);
			Debug.Log(player.name);
			int damage = player.GetComponent<PlayerInputs>().getWeaponDamage();

			enemyLife -=damage;
			StartCoroutine("Rays");
			gameObject.SendMessage("particleGenerate");
			// Offset and font size scale with screen width: at 1000 pixels the text starts 0.05
			// left of and 1.5 above the rooster, with font size 10.
			Vector3 offsetPos = new Vector3(-Screen.width*.00005f,Screen.width*.0015f, -.000000001f);
			GameObject inst2 = Instantiate(text,gameObject.transform.position+ offsetPos,Quaternion.identity) as GameObject;
			inst2.GetComponent<TextMesh>().text = damage.ToString();
			float fontSize = Screen.width*.01f;
			inst2.GetComponent<TextMesh>().fontSize = (int)fontSize;
			// Only the hit that takes its last life kills it; a second one in the same step does not.
			if(enemyLife<=0 && enemyLife+damage>0) 
			{
				killFlyRooster();
			}
		}
	}
	
	public void killFlyRooster()
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		GameObject coinInstan;
		PlayerPhysics player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		player.regScore(scorePoints);
		Instantiate(explosion,this.gameObject.transform.position,Quaternion.identity);
		// The constructor values are replaced by the eulerAngles assignment, so the coin ends up
		// rotated (90, 180, 0) and placed coinDistance below the rooster.
		Quaternion coinRotation = new Quaternion(0,-90,45,0);
		coinRotation.eulerAngles = new Vector3(90,180,0);
		Vector3 coinPosition = new Vector3(this.gameObject.transform.position.x,this.gameObject.transform.position.y-coinDistance,this.gameObject.transform.position.z);
		coinInstan = Instantiate(coin,coinPosition,coinRotation) as GameObject;
		
		GameObject carriotBar = GameObject.Find("carriotBar");
		
		for (int i = 0; i < doors.Length; i++) {
			doors[i].SendMessage("DestroyCom");
		}
		if(carriotBar)
			carriotBar.SendMessage("addCarriotValue");
		Destroy (this.gameObject);
	}
	
	IEnumerator Unfreeze()
	{
		yield return new WaitForSeconds(.2f);
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
	}
	
	IEnumerator colorEffect() 
	{
		yield return new WaitForSeconds(.2f);
		
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	/// <summary>
	/// Shows the bHit renderer for half a second; it is started on each bullet hit and when the
	/// being-hit state is entered.
	/// </summary>
	IEnumerator Rays() {
		Debug.Log("RAys");
		bHit.renderer.enabled = true;
		yield return new WaitForSeconds (.5f);
		bHit.renderer.enabled = false;
	}
	
	IEnumerator SetDelay() {
		yield return new WaitForSeconds(timeInstance);
		newPlane = false;
	}

	/// <summary>
	/// Spawns a plane at the origin and picks its target: a door right of _ref, e.g. x 5 against 2,
	/// gets referenceToFly2, otherwise _ref itself.
	/// </summary>
	public void InstPlane(GameObject _plane,Vector3 _origin,GameObject _ref, int _damage)
	{
		GameObject lastinstance = Instantiate (_plane, _origin, Quaternion.identity) as GameObject;
		if (_origin.x > _ref.transform.position.x) {
			lastinstance.GetComponent<AirPlane>().refPos = referenceToFly2;
			Debug.Log("A la derecha");
		} else {
			lastinstance.GetComponent<AirPlane>().refPos = _ref;
			Debug.Log("A la izquierda");
		}
		lastinstance.GetComponent<AirPlane>().damagePower = _damage;
	}



	/// <summary>
	/// The three transitions are idle to produce, produce to being-hit, and being-hit back to
	/// produce; none leads back to idle.
	/// </summary>
	public override void InitiateFMS()
	{
		//States
		FlyRoosterIdleState idle = new FlyRoosterIdleState (this.gameObject,distance2React);
		idle.AddTransition (Transition.From0to1, StateID.Produce);

		FlyRoosterProduceState produce = new FlyRoosterProduceState (this.gameObject,plane,referenceToFly,doors,damagePower);
		produce.AddTransition (Transition.From1to2, StateID.BeingHit);

		FlyRoosterBeingHit beinghit = new FlyRoosterBeingHit (this.gameObject,distanceToReact);
		beinghit.AddTransition (Transition.From2to1, StateID.Produce);
		
		//fsm Class
		fsm = new FSMSystem ();
		fsm.AddState (idle);
		fsm.AddState (produce);
		fsm.AddState (beinghit);
	}
	
	public class FlyRoosterIdleState : FSMState
	{
		public GameObject rooster;
		public float distance2React;
		public FlyRoosterIdleState(GameObject _rooster,float _d2r)
		{
			rooster = _rooster;
			distance2React = _d2r;
			stateID = StateID.Idle;
		}
		
		public override void Reason(GameObject player, GameObject myRooster)
		{
			// Distance is measured on the ground plane as |dx| + |dz|, so a player 3 away in x and
			// 4 in z is 7 away, which starts production when distance2React is 8.
			float distance = Mathf.Abs(player.transform.position.x - myRooster.transform.position.x)+
				Mathf.Abs(player.transform.position.z - myRooster.transform.position.z);

			if(distance < distance2React)
			{
				myRooster.GetComponent<FlyRooster>().SetTransition(Transition.From0to1);
			}
		}
		
		public override void Act(GameObject player, GameObject myRooster)
		{
		}
		
		public override void DoBeforeEntering()
		{
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
	
	public class FlyRoosterProduceState : FSMState
	{
		public GameObject rooster;
		public GameObject plane;
		public GameObject reference;
		public GameObject[] doors;
		public float damage;
		public FlyRooster fr;
		bool setPl;
		public FlyRoosterProduceState(GameObject _rooster,GameObject _plane,GameObject _ref,GameObject[] _doors,int _damage)
		{
			rooster = _rooster;
			plane = _plane;
			reference = _ref;
			doors = _doors;
			damage = _damage;
			stateID = StateID.Produce;
		}
		
		public override void Reason(GameObject player, GameObject myRooster)
		{
		}
		
		public override void Act(GameObject player, GameObject myRooster)
		{
			// setPl keeps SetPlane from being started again every frame while it waits. Once
			// newPlane is raised, one plane is spawned and both flags reset, giving about one
			// plane per timeInstance seconds. fr comes from DoBeforeEntering, so Act relies on
			// that having run.
			if (!fr.newPlane) {
				if (!setPl)
				{
					fr.StartCoroutine("SetPlane");
					setPl = true;
				}
			} else {
				// The integer Random.Range excludes its upper bound, so every index it returns is
				// valid; doors must not be empty, since index 0 would then be out of range.
				int rand = Random.Range(0,doors.Length);
				doors[rand].SendMessage ("Animate");
				fr.InstPlane (plane,doors[rand].transform.position,reference,(int)damage);
				fr.newPlane = false;
				setPl = false;
			}
		}
		
		public override void DoBeforeEntering()
		{
			fr = rooster.GetComponent<FlyRooster>();
			for (int i = 0; i < doors.Length; i++) {
				doors[i].GetComponent<FlyDoor>().enabled = true;
			}
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
	
	public class FlyRoosterBeingHit : FSMState
	{
		public GameObject rooster;
		public float distance2React;
		public FlyRooster fr;
		public FlyRoosterBeingHit(GameObject _rooster,float _d2r)
		{
			rooster = _rooster;
			distance2React = _d2r;
			stateID = StateID.BeingHit;
		}
		
		public override void Reason(GameObject player, GameObject myRooster)
		{
		}
		
		public override void Act(GameObject player, GameObject myRooster)
		{
		}
		
		public override void DoBeforeEntering()
		{
			Debug.Log("Being Hit");
			fr = rooster.GetComponent<FlyRooster>();
			fr.StartCoroutine ("Rays");
		}
		
		public override void DoBeforeLeaving()
		{
		}
	}
}
