/*
 * Runs a boss enemy through a five-state machine (Idle, Chase, Attack, Exposed, BeingHit) built in
 * InitiateFMS; each physics step calls Reason and then Act on the current state. Timing is done by
 * coroutines on this behaviour that wait a set number of seconds and then raise a public flag (ch,
 * m, med, obs, at1, at2, ambush) or lower exp. The nested states start these coroutines by name on
 * entry and poll the flags in Reason, clearing each flag once they act on it. OnTriggerEnter
 * pushes the player back, forces Exposed when a mine touches the boss, and while exp is true
 * records the hit damage and enters BeingHit. BeingHit lowers enemyLife and updates the bar, then
 * returns to Exposed or calls killNina. which1or2 selects the tentacle attack (false) or the
 * water-mine attack (true), and Exposed flips it.
 */
using UnityEngine;
using System.Collections;

public class NinaSpiderBehaviour : EnemyBehaviour
{

	/*VARIABLES*/
	//Public variables
	public GameObject hurtParticle;
	/// <summary>
	/// Attack reads elements 0 and 1 directly and Exposed walks the whole array, so at least two
	/// entries are needed, each with a Tentaculo component.
	/// </summary>
	public GameObject[] tentaculos;
	/// <summary>
	/// Each element must carry a SpawnerMine; the mine attack activates all of them together, and
	/// they are deactivated when that attack ends or when Exposed is entered.
	/// </summary>
	public GameObject[] waterMine;
	/// <summary>
	/// Chase spawns goodMine here or at spawnerGoodMine2 with equal chance; killNina also moves
	/// "puntofinal" to this spawner's position.
	/// </summary>
	public GameObject spawnerGoodMine;
	public GameObject spawnerGoodMine2;
	public GameObject spawnerObstacle;
	public GameObject spawnerMedKit;
	public GameObject MedKit;
	public GameObject goodMine;
	public GameObject obstacle;
	public GameObject text;
	public float height2React = 3;
	/// <summary>
	/// Seconds from entering Chase until the Cha coroutine raises ch and Chase switches to Attack.
	/// </summary>
	public int timeBeforeAttack = 2;
	public int timeInAttack1 = 4;
	public int timeInAttack2 = 4;
	public int timeToAmbush = 6;
	/// <summary>
	/// Copied into each SpawnerMine.spawnerTime when the mine attack starts; below half life it is
	/// scaled by 0.6, so 3 becomes 1.8.
	/// </summary>
	public int timeBetweenMine = 3;
	/// <summary>
	/// Length in seconds of the Exp window during which hits count; Idle and the first exposure
	/// force it to 1, and referenceExposed restores it.
	/// </summary>
	public int exposedTime = 6;
	public float timeToSpawnerMine = 20f;
	public float timeBetweenObstacle = 3f;
	public float timeToSpawnerMedKit = 20f;

	//Hide Inspector
	[HideInInspector] public GameObject Final;
	/// <summary>
	/// enemyLife as read in Start; half of it is the threshold for the harder patterns, and
	/// BeingHit receives it as the 100% base of the bar.
	/// </summary>
	[HideInInspector] public float reference;
	/// <summary>
	/// Inspector value of exposedTime kept so it can be restored after states shorten it to 1.
	/// </summary>
	[HideInInspector] public int referenceExposed;
	/// <summary>
	/// Raised by SpawnerMine after timeToSpawnerMine; Chase then spawns one goodMine and lowers it.
	/// </summary>
	[HideInInspector] public bool m;
	/// <summary>
	/// Raised by Cha; Chase lowers it and moves to Attack.
	/// </summary>
	[HideInInspector] public bool ch;
	/// <summary>
	/// Raised by Att1 when the tentacle attack times out; Attack then retracts the tentacles and
	/// returns to Chase.
	/// </summary>
	[HideInInspector] public bool at1;
	[HideInInspector] public bool at2;
	/// <summary>
	/// False picks the tentacle attack and true picks the water-mine attack on the next Attack
	/// entry.
	/// </summary>
	[HideInInspector] public bool which1or2;
	/// <summary>
	/// True only while Exp is waiting; OnTriggerEnter accepts bullet damage only while it is set.
	/// </summary>
	[HideInInspector] public bool exp;
	/// <summary>
	/// Set with otherDamage on a DamageAll hit; BeingHit uses otherDamage instead of the weapon
	/// damage and then clears this flag.
	/// </summary>
	[HideInInspector] public bool all;
	/// <summary>
	/// Raised by Amb; Attack then pulls the boss away from the wall until it is more than 10 units
	/// from it.
	/// </summary>
	[HideInInspector] public bool ambush;
	[HideInInspector] public bool obs;
	[HideInInspector] public bool med;
	[HideInInspector] public int otherDamage;
	[HideInInspector] public int id;
	/// <summary>
	/// Keeps the looping breakdown sound from being restarted on every step of one exposure.
	/// </summary>
	[HideInInspector] public bool playSound;

	//Game Objects
	private GameObject lifebar;
	private GameObject pla;

	/*FUNCIONES*/
	void Start()
	{
		// Found by name in the scene and shared with the Idle and BeingHit states, which toggle
		// and fill it.
		lifebar = GameObject.Find("enemyLife");
		// Must be captured before any damage, because the half-life threshold and the bar
		// percentages both divide by it.
		reference = enemyLife;
		referenceExposed = exposedTime;
		// Looks up the player only when startObjAttack is set and no objective was assigned in the
		// inspector.
		if(startObjAttack && !objective){
			objective =  GameObject.FindGameObjectWithTag("Player");
		}

		aIAgent = GetComponent<NavMeshAgent>();
		
		InitiateFMS();
	}
	
	void FixedUpdate()
	{
		// CurrentState is read again for Act, so if Reason performs a transition, Act runs on the
		// newly entered state in the same step.
		fsm.CurrentState.Reason(objective,gameObject);
		fsm.CurrentState.Act(objective, gameObject);
	}

	//Creacion de las transiciones entre estados y los estados aqui
	public override void InitiateFMS() 
	{
		// Exposed can be reached from Idle, Chase and Attack; BeingHit only leads back to Exposed.
		IdleNinaState idle = new IdleNinaState(aIAgent, distanceToReact, height2React,gameObject,lifebar);
		idle.AddTransition(Transition.From0to3, StateID.Exposed);
		idle.AddTransition(Transition.From0to1, StateID.Chase);

		ChaseNinaState chase = new ChaseNinaState(aIAgent,gameObject);
		chase.AddTransition(Transition.From1to2, StateID.Attack);
		chase.AddTransition(Transition.From1to3, StateID.Exposed);
		chase.AddTransition(Transition.From1to4, StateID.BeingHit);

		AttackNinaState attack = new AttackNinaState(aIAgent,gameObject);
		attack.AddTransition(Transition.From2to1, StateID.Chase);
		attack.AddTransition(Transition.From2to3, StateID.Exposed);

		ExposedNinaState exposed = new ExposedNinaState(gameObject);
		exposed.AddTransition(Transition.From3to1, StateID.Chase);
		exposed.AddTransition(Transition.From3to4, StateID.BeingHit);

		// reference is a float passed by value here, so BeingHit keeps the starting life that was
		// read in Start.
		NinaBeingHitState beingHit = new NinaBeingHitState(gameObject,text,lifebar,reference);
		beingHit.AddTransition(Transition.From4to3, StateID.Exposed);

		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
		fsm.AddState(attack);
		fsm.AddState(exposed);
		fsm.AddState(beingHit);
		
	}
	
	public void SetObjective(GameObject obj){
		objective = obj;
	}

	public void OnTriggerEnter(Collider obj)
	{
		SoundManager sound=gameObject.GetComponent<SoundManager>();

		// A "Player (Clone)" is always pushed, while the plain "Player" is pushed only when the
		// boss is not Exposed. MoveTowards caps the step at 1.6 toward a point 5 units ahead in
		// +x, so a player at x=10 ends at x=11.6.
		if (obj.gameObject.name == "Player (Clone)" ||
		    (obj.gameObject.name == "Player" &&
				fsm.CurrentStateID != StateID.Exposed)) {
			Vector3 pos = new Vector3(
					obj.gameObject.transform.position.x + 5,
					obj.gameObject.transform.position.y,
					obj.gameObject.transform.position.z);
			
			obj.gameObject.transform.position = (Vector3.MoveTowards(
							obj.gameObject.transform.position, pos, 1.6f));
		}

		// A mine contact forces Exposed from Idle, Attack or Chase; in Exposed or BeingHit it has
		// no effect.
		if(obj.gameObject.name == "Mina(Clone)" || obj.gameObject.name == "Mina") 
		{
			if(fsm.CurrentStateID == StateID.Idle){
				SetTransition(Transition.From0to3);
			}
			else if(fsm.CurrentStateID == StateID.Attack){
				SetTransition(Transition.From2to3);
			}
			else if(fsm.CurrentStateID == StateID.Chase){
				SetTransition(Transition.From1to3);
			}
	
		}
		// Damage counts only during the Exp window; outside it a bullet still plays the hit sound
		// but changes nothing.
		if (exp) {
			if (	obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll") {
					//se obtiene a el jugador
					GameObject player = GameObject.FindGameObjectWithTag ("Player"); 
					
					if(startObjAttack){
						objective = player;
					}
					PlayerPhysics physics = player.GetComponent<PlayerPhysics> ();
					
					// Only an airborne player is frozen, but Unfreeze is started in every case and
					// sends UnFreeze 0.2 seconds later.
					if (!physics.grounded) {
						player.SendMessage ("Freeze");
					}
						
					StartCoroutine ("Unfreeze");

					// DamageAll projectiles carry their own damage; the BeingHit entry of this hit uses
					// otherDamage and then clears all, instead of the player weapon damage.
					all = false;
					if (	obj.gameObject.tag == "DamageAll" &&
							obj.GetComponent<BulletBehaviour> () != null) {
						all =true;
						otherDamage = obj.gameObject.GetComponent<BulletBehaviour> ().damagePower;
					}
					// Without a BulletBehaviour, a DamageAll object is expected to carry
					// BulletShootPlayer, and its damagePower is read from that instead.
					if (	obj.gameObject.tag == "DamageAll" && 
							obj.GetComponent<BulletBehaviour>() == null ) {
						all =true;
						otherDamage = obj.gameObject.GetComponent<BulletShootPlayer> ().damagePower;
					}
					
				// Saved before the transition so BeingHit can decide where to return; a hit that
				// arrives during BeingHit records BeingHit here.
				previousState = fsm.CurrentStateID;
				if (obj.gameObject.name == "Bullet(Clone)") {
						Destroy (obj.gameObject);
				}
				
				// Only Exposed moves to BeingHit here; a hit during BeingHit does not start
				// another BeingHit entry.
				if (fsm.CurrentStateID == StateID.Exposed) {
					SetTransition (Transition.From3to4);
				}

				StartCoroutine ("colorEffect");
				StartCoroutine ("colorEffect");
				
				// The particle appears at the point of the boss's own bounds nearest the
				// projectile, moved 0.2 units in −z, and is destroyed after 0.15 seconds.
				Vector3 p = (collider.ClosestPointOnBounds(obj.transform.position));
				p.z = p.z - 0.2f;
					
				GameObject hurt = (GameObject)Instantiate (hurtParticle, p, Quaternion.identity);
				Destroy(hurt,0.15f);	
				
				
			}
		}
		//Sonidos scarecrow
		if (obj.name == "Hit(Clone)") {
			// These three hit objects play the damage sound whether or not exp is set.
			sound.soundPlay("Sonido Scarecrow dañado",.5f,false);
		}
		else if(obj.name == "HitMachete(Clone)"){
			sound.soundPlay("Sonido Scarecrow dañado",.5f,false);
			
		}
		else if(obj.name == "Bullet(Clone)"){
			sound.soundPlay("Sonido Scarecrow dañado",.5f,false);
			
		}

		

	}
	
	IEnumerator Unfreeze() {
		yield return new WaitForSeconds (.2f);
		
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
		
	}
	/// <summary>
	/// Resets the tint to white 0.1 seconds later, which undoes the red tint set on entry to
	/// BeingHit.
	/// </summary>
	IEnumerator colorEffect() {
		yield return new WaitForSeconds(.1f);
		
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	/// <summary>
	/// Each timer coroutine does nothing if its flag is already raised. With the default of 2, ch
	/// becomes true 2 seconds after Chase starts it.
	/// </summary>
	public IEnumerator Cha()
	{
		if(!ch){
			yield return new WaitForSeconds(timeBeforeAttack);
			ch = true;
		}
	}
	public IEnumerator Amb()
	{
		if(!ambush){
			yield return new WaitForSeconds(timeToAmbush);
			ambush = true;
		}
	}
	/// <summary>
	/// at1 is raised only if which1or2 is still false when the wait ends; if the pattern was
	/// flipped meanwhile, at1 is left false.
	/// </summary>
	public IEnumerator Att1()
	{
		if(!at1){
			yield return new WaitForSeconds(timeInAttack1);
			if(!which1or2){
				at1 = true;
			}else{
				at1 = false;
			}
		}
	}
	public IEnumerator Att2()
	{
		if(!at2){
			yield return new WaitForSeconds(timeInAttack2);
			if(which1or2){
				at2 = true;
			}else{
				at2 = false;
			}
		}
	}
	/// <summary>
	/// exp goes up at once and down after exposedTime; with the default of 6 that is a 6-second
	/// window, or 1 second for the first exposure.
	/// </summary>
	public IEnumerator Exp()
	{
		if(!exp){
			exp = true;
			yield return new WaitForSeconds(exposedTime);
			exp = false;
		}
	}
	public IEnumerator SpawnerMine()
	{
		if(!m){
			yield return new WaitForSeconds(timeToSpawnerMine);
			m = true;
		}
	}
	public IEnumerator SpawnerMedkit()
	{
		if(!med){
			yield return new WaitForSeconds(timeToSpawnerMedKit);
			med = true;
		}
	}
		
	public IEnumerator SpawnerObstacle()
	{
		if(!obs){
			yield return new WaitForSeconds(timeBetweenObstacle);
			obs = true;
		}
	}

	/// <summary>
	/// With the BoxCollider off, no more trigger events reach OnTriggerEnter.
	/// </summary>
	public void Desactivate()
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}
	public void Activate()
	{
		if(!gameObject.GetComponentInChildren<tk2dSprite>().renderer.enabled){
		}
	}

	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}

	/// <summary>
	/// Hides and resets the bar, moves "puntofinal", unfreezes the player and awards scorePoints
	/// before removing the boss and spawning the explosion and coin.
	/// </summary>
	public void killNina()
	{

		lifebar.GetComponent<BarSpriteAnimator>().ResetBar();
		lifebar.GetComponent<GUITexture>().enabled = false;
		Final = GameObject.Find ("puntofinal");
		Final.transform.position = spawnerGoodMine.transform.position;
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
		PlayerPhysics playerPhysics = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		playerPhysics.regScore(scorePoints);
		// Unity defers Destroy to the end of the frame, so the transform is still readable by the
		// Instantiate calls below.
		Destroy(gameObject);
		Instantiate(explosion,gameObject.transform.position,Quaternion.identity);
		Quaternion rotation = Quaternion.Euler(0,-90,45);
		// The coin spawns 20 units along x and 1 unit down from the boss.
		Vector3 spawnPositionPickup = new Vector3(20f,-1f, 0);
		Instantiate(coin,gameObject.transform.position + spawnPositionPickup,rotation);
		
		// The carriot bar is optional and is only notified if it exists.
		GameObject barraCarroñas = GameObject.Find ("carriotBar");
		if(barraCarroñas) {
			barraCarroñas.SendMessage("addCarriotValue");
		}
	}
	


	/*CLASES DE LOS ESTADOS*/
	public class IdleNinaState : FSMState 
	{
		private Ray ray;
		private GameObject thisNina;
		private NavMeshAgent aIAgent;
		private NinaSpiderBehaviour n;
		private bool ready = false;
		private bool playerNear = false;
		private float dist2React = 10;
		private float height2React = 3;
		public GameObject wall;
		private Vector3 pos;
		private bool once;
		private GameObject enemyBar;

		
		/// <summary>
		/// Idle waits until "Wall(Clone)" exists and the boss is more than 2 units on the −x side
		/// of it. It then shows the life bar, slides the boss to wall.x + 1 at 0.2 units per step,
		/// and moves to Chase once it gets there.
		/// </summary>
		public IdleNinaState (NavMeshAgent _aIAgent, float distancia, float _height2React, GameObject enemy,GameObject _enemyBar)
		{
			aIAgent = _aIAgent;
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisNina = enemy;
			enemyBar = _enemyBar;

		}
		
		public override void Reason (GameObject player, GameObject nina)
		{
			// The state only holds the GameObject, so the behaviour is fetched the first time
			// Reason runs.
			if(n == null){
				n = nina.GetComponent<NinaSpiderBehaviour>();
			}
			// Keeps exposedTime at 1 while idle; DoBeforeLeaving restores the inspector value.
			if(!once){
				n.exposedTime = 1;
			}
			if(wall == null){
				wall = GameObject.Find("Wall(Clone)");
			}else{
				float distx;
				distx = wall.transform.position.x - nina.transform.position.x;
				// With wall.x = 10 and the boss at x = 7, distx is 3, which is over 2, so the boss
				// becomes ready.
				if(!ready  && (distx > 2)){
					if(!enemyBar.GetComponent<GUITexture>().enabled){
						if(enemyBar){
							enemyBar.GetComponent<GUITexture>().enabled = true;
						}else{
							Debug.Log("falta la guitexture para la vida");
						}
					}
					n.Activate();
					ready = true;
				}
				if(ready){
					// Leaving Idle depends on the boss having reached wall.x + 1, where the step
					// below stops it.
					if(nina.transform.position.x >= wall.transform.position.x + 1){
						GameObject plataform = GameObject.Find("Plataform");
						
						playerNear = true;
						nina.GetComponent<NinaSpiderBehaviour>().SetTransition(Transition.From0to1);
						return;
					}
				}
				if(ready){
					// At 0.2 units per FixedUpdate, going from x = 7 to a target of 11 takes 20
					// steps.
					if(nina.transform.position.x != wall.transform.position.x && !playerNear){
						pos = new Vector3(
							wall.transform.position.x + 1,
							nina.transform.position.y,
							wall.transform.position.z);
						
						nina.transform.position = (Vector3.MoveTowards(nina.transform.position, pos, 0.2f));
					}
				}
			}
		}
		
		public override void Act (GameObject player, GameObject chicken)
		{

		}
		public override void DoBeforeEntering ()
		{
			tk2dSpriteAnimator anim = thisNina.GetComponentInChildren<tk2dSpriteAnimator>();


			tk2dSpriteAnimationClip animInicial = anim.GetClipByName("nina_avance_cabeza");
			anim.Play("nina_avance_cabeza");
		}
		public override void DoBeforeLeaving ()
		{
			n.exposedTime = n.referenceExposed;
		}
	}
	
	public class ChaseNinaState : FSMState 
	{
		private Ray ray;
		private GameObject thisNina;
		private NavMeshAgent aIAgent;


		private GameObject wall;
		private Vector3 pos;
		private NinaSpiderBehaviour n;

		private bool activateInstance;
		private bool activateMedkit;
		
		private float dist2React = 10;
		private float height2React = 3;

		/// <summary>
		/// Chase holds the boss at wall.x + 1 and reacts to the ch, m and med flags. Reason uses
		/// wall and n, which are set in DoBeforeEntering, so the state must be entered before it
		/// reasons.
		/// </summary>
		public ChaseNinaState (NavMeshAgent _AI,GameObject anina)
		{
			aIAgent = _AI;
			stateID = StateID.Chase;
			thisNina = anina;
		}
		
		public override void Reason (GameObject player, GameObject nina)
		{
		
			pos = new Vector3(
				wall.transform.position.x + 1,
				nina.transform.position.y,
				nina.transform.position.z);
			
			nina.transform.position = (Vector3.MoveTowards(nina.transform.position, pos , 0.2f));

			// Attack therefore starts timeBeforeAttack seconds after each entry into Chase.
			if(n.ch){
				n.ch = false;
				nina.GetComponent<NinaSpiderBehaviour>().SetTransition(Transition.From1to2);
			}
			if(n.m){

				// The integer Random.Range excludes its upper bound, so this gives 1 or 2, each
				// with half the chance.
				int probabilidad = Random.Range(1,3);
				if(probabilidad == 1){
					GameObject bomba = (GameObject)Object.Instantiate(n.goodMine, n.spawnerGoodMine.transform.position, Quaternion.identity);
				}else{
					GameObject bomba = (GameObject)Object.Instantiate(n.goodMine, n.spawnerGoodMine2.transform.position, Quaternion.identity);
				}
				// Clearing activateInstance lets the next entry into Chase start a new SpawnerMine
				// timer; a timer keeps running across states, and its mine appears the next time
				// Chase reasons.
				n.m = false;
				activateInstance = false;
			}
			if(n.med){
				GameObject med = (GameObject)Object.Instantiate(n.MedKit, n.spawnerMedKit.transform.position, Quaternion.identity);
				n.med = false;
				activateMedkit = false;
			}
		}
		
		public override void Act (GameObject player, GameObject nina)
		{
		}
		public override void DoBeforeEntering ()
		{
			if(wall == null){
				wall = GameObject.Find("Wall(Clone)");
			}

			
			if(n == null){
				n = thisNina.GetComponent<NinaSpiderBehaviour>();
			}
			n.StartCoroutine("Cha");

			// The guard keeps only one mine timer and one medkit timer pending across entries into
			// Chase.
			if(!activateInstance){
				n.StartCoroutine("SpawnerMine");
				activateInstance = true;
			}
			if(!activateMedkit){
				n.StartCoroutine("SpawnerMedkit");
				activateMedkit = true;
			}
			//Animacion
			tk2dSpriteAnimator anim = thisNina.GetComponentInChildren<tk2dSpriteAnimator>();
			tk2dSpriteAnimationClip animInicial = anim.GetClipByName("nina_avance_cabeza");
			anim.Play("nina_avance_cabeza");
		}
		public override void DoBeforeLeaving ()
		{
		}
	}
	
	public class AttackNinaState : FSMState 
	{
		private Ray ray;
		private GameObject thisNina;
		private NavMeshAgent aIAgent;

		private GameObject wall;
		private Vector3 pos;
		private NinaSpiderBehaviour n;
		private int tentaculos;
		private bool ready;
		private float vel;
		private bool ambush;
		private tk2dSpriteAnimator animator;
		private tk2dSpriteAnimator min;
		private bool timeToObstacles;
		private GameObject m;
		private bool obstacleTimerOn;
		private SoundManager soundmanager;
		
		/// <summary>
		/// Attack runs one of two patterns picked on entry by which1or2: tentacles with timed
		/// obstacles, or water-mine spawners with the "Min" animation. It ends when Att1 or Att2
		/// raises its flag, and then returns to Chase.
		/// </summary>
		public AttackNinaState (NavMeshAgent AI,GameObject anina)
		{
			aIAgent = AI;
			stateID = StateID.Attack;
			thisNina = anina;
		}
		
		public override void Reason (GameObject player, GameObject nina)
		{		
			float distToWall = Mathf.Abs(nina.transform.position.x - wall.transform.position.x);

			// Without ambush the boss holds at wall.x + 1 at speed 0.2. With ambush and less than
			// 10 units to the wall it heads to wall.x + 4 at 0.18; for a wall at x = 10 the target
			// is 14. Farther than 10 units, both ambush flags are cleared and the last target is
			// kept at speed 0.05.
			if(!n.ambush) {
				pos = new Vector3(
					wall.transform.position.x + 1,
					nina.transform.position.y,
					nina.transform.position.z);
				vel = 0.2f;
			}else if(distToWall < 10){
				
				pos = new Vector3(
					wall.transform.position.x + 4,
					nina.transform.position.y,
					nina.transform.position.z);
				vel = 0.18f;
			}else{
				vel = 0.05f;
				n.ambush = false;
				// Clearing the local flag lets the next entry start Amb again if life is still
				// below half.
				ambush = false;
			}


			nina.transform.position = (Vector3.MoveTowards(nina.transform.position, pos, vel));

			// Retracts what the entry extended, as recorded in tentaculos: 1 means element 0, 2
			// means element 1, and 3 means both.
			if(n.at1 && !n.which1or2){

				if(tentaculos == 1){
					if(n.tentaculos[0].GetComponent<Tentaculo>().activate){
						n.tentaculos[0].GetComponent<Tentaculo>().DesactivaTentaculo();
						soundmanager.soundPlay("nina recoge mano",1f,false);
					}
				}else if(tentaculos == 2){
					if(n.tentaculos[1].GetComponent<Tentaculo>().activate){
						n.tentaculos[1].GetComponent<Tentaculo>().DesactivaTentaculo();
						soundmanager.soundPlay("nina recoge mano",1f,false);
					}
				}else{
					if(n.tentaculos[0].GetComponent<Tentaculo>().activate){
						n.tentaculos[0].GetComponent<Tentaculo>().DesactivaTentaculo();
						soundmanager.soundPlay("nina recoge mano",1f,false);
					}					
					if(n.tentaculos[1].GetComponent<Tentaculo>().activate){
						n.tentaculos[1].GetComponent<Tentaculo>().DesactivaTentaculo();
						soundmanager.soundPlay("nina recoge mano",1f,false);
					}

				}
				
				n.at1 = false;
				ready = false;
				nina.GetComponent<NinaSpiderBehaviour>().SetTransition(Transition.From2to1);
			}
			if(n.at2 && n.which1or2){

				// Mine attack ends by switching the water-mine spawners off before returning to
				// Chase.
				for(int i = 0; i < n.waterMine.Length;i++){
					n.waterMine[i].GetComponent<SpawnerMine>().Desactivate();
				}
				
				n.at2 = false;
				ready = false;
				nina.GetComponent<NinaSpiderBehaviour>().SetTransition(Transition.From2to1);
			}
			// The mine pattern restarts the grenade clip on "Min" each time it stops; m is looked
			// up on entry to the mine branch.
			if(n.which1or2){
				if(min == null){
					min = m.GetComponent<tk2dSpriteAnimator>();
				}
				if(!min.Playing){
					min.Play("nina_basic_granadas");
					soundmanager.soundPlay("nina abre mano",1f,false);
				}
			}else{
				// timeToObstacles is set only by the tentacle branch on entry and cleared on
				// leaving, so obstacles appear only during tentacle attacks.
				if(timeToObstacles){

					// obstacleTimerOn keeps only one SpawnerObstacle timer running; each time it fires, one
					// obstacle is made and the timer is re-armed.
					if(!n.obs && !obstacleTimerOn){
						n.StartCoroutine("SpawnerObstacle");
						obstacleTimerOn = true;
					}
					if(n.obs){
						
						GameObject obs = (GameObject)Object.Instantiate(n.obstacle, n.spawnerObstacle.transform.position, Quaternion.identity);
						n.obs = false;
						obstacleTimerOn = false;
					}
				}
			}
			// Falls back to the advance clip once the attack clip has finished.
			if(!animator.Playing && animator.CurrentClip.name != "nina_avance_cabeza")
			{
				animator.GetClipByName("nina_avance_cabeza");
				animator.Play("nina_avance_cabeza");
			}

		}
		
		public override void Act (GameObject player, GameObject nina)
		{
		
		}
		public override void DoBeforeEntering ()
		{
			soundmanager=thisNina.GetComponent<SoundManager>();
			if(wall == null){
				wall = GameObject.Find("Wall(Clone)");
			}
			if(n == null){
				n = thisNina.GetComponent<NinaSpiderBehaviour>();
			}
			if(animator == null){
				animator = thisNina.GetComponentInChildren<tk2dSpriteAnimator>();
			}


			ready = false;
			if(!ready){
				if(!n.which1or2){
					Debug.Log("a ver 1");
					// Above half of the starting life, Random.Range(1,4) gives 1, 2 or 3: either
					// tentacle or both, with modificador false. At or below half, only one
					// tentacle is used and modificador is true. With reference 100 and life 50, 50
					// > 50 is false, so the lower branch runs.
					if(n.enemyLife > n.reference/2){
						tentaculos = Random.Range(1,4);
						bool modificador = false;


						if(tentaculos == 1){
							n.tentaculos[0].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							soundmanager.soundPlay("nina estira mano",1f,false);
						}else if(tentaculos == 2){
							n.tentaculos[1].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							soundmanager.soundPlay("nina estira mano",1f,false);
						}else{
							n.tentaculos[0].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							n.tentaculos[1].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							soundmanager.soundPlay("nina estira mano",1f,false);
						}

				
						//Animacion
						tk2dSpriteAnimationClip anim = animator.GetClipByName("nina_cabezaApagado_ninaGolpea");
						animator.Play("nina_cabezaApagado_ninaGolpea");
					}
					else{
						tentaculos = Random.Range(1,3);
						bool modificador = true;

						if(tentaculos == 1){
							n.tentaculos[0].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							soundmanager.soundPlay("nina estira mano",1f,false);
						}else if(tentaculos == 2){
							n.tentaculos[1].GetComponent<Tentaculo>().ActivaTentaculo(modificador);
							soundmanager.soundPlay("nina estira mano",1f,false);
						}
					}
					timeToObstacles = true;
					n.StartCoroutine("Att1");
				}
				else{
					if(n.enemyLife > n.reference/2){
						// With timeBetweenMine = 3, the spawners fire every 3 seconds above half
						// life and every 1.8 seconds below it.
						for(int i = 0; i < n.waterMine.Length;i++){
							n.waterMine[i].GetComponent<SpawnerMine>().spawnerTime = n.timeBetweenMine;
							n.waterMine[i].GetComponent<SpawnerMine>().Activate();
						}
					}else{

						for(int i = 0; i < n.waterMine.Length;i++){
							n.waterMine[i].GetComponent<SpawnerMine>().spawnerTime = n.timeBetweenMine*0.6f;
							n.waterMine[i].GetComponent<SpawnerMine>().Activate();
						}


					}
					if(m == null){
						m = GameObject.Find("Min");
					}

					tk2dSpriteAnimationClip anim = animator.GetClipByName("nina_cabezaApagado_ninaGolpea");
					animator.Play("nina_cabezaApagado_ninaGolpea");
					n.StartCoroutine("Att2");
				}
				
				// Strictly below half, and only once per arming of the local flag: life 49 of 100
				// starts Amb, but 50 does not.
				if(n.enemyLife < n.reference/2 && !ambush){
					n.StartCoroutine("Amb");
					ambush = true;
				}
				ready = true;
			}

		}
		public override void DoBeforeLeaving ()
		{
			timeToObstacles = false;
		}
	}
	
	public class ExposedNinaState : FSMState 
	{
		private Ray ray;
		private GameObject thisNina;
		private GameObject wall;
		private Vector3 pos;
		private NinaSpiderBehaviour n;
		private int tentaculos;
		private bool ready;
		private bool once;
		private GameObject chispas;
		private tk2dSpriteAnimator chispasAnimator;
		private SoundManager soundmanager;
		
		/// <summary>
		/// Exposed holds the boss at wall.x + 1.2 while n.exp is true, playing sparks and a looping
		/// sound. When exp drops it returns to Chase, and from the second exit on it flips
		/// which1or2 so the next Attack changes pattern.
		/// </summary>
		public ExposedNinaState (GameObject anina)
		{
			stateID = StateID.Exposed;
			thisNina = anina;
		}
		
		public override void Reason (GameObject player, GameObject nina)
		{
			pos = new Vector3(
				wall.transform.position.x + 1.2f,
				nina.transform.position.y,
				nina.transform.position.z);
			nina.transform.position = (Vector3.MoveTowards(nina.transform.position, pos, 0.2f));

			if(n.exp){
				chispasAnimator.Play();
				if(!nina.GetComponent<NinaSpiderBehaviour>().playSound){
					SoundManager sound=nina.GetComponent<SoundManager>();
					sound.audio.loop = true;
					sound.soundFixedPlay("(temporal) efecto breakdown nina",1f,false);
					nina.GetComponent<NinaSpiderBehaviour>().playSound = true;
				}
			}else{
				// Resetting ready here makes the next fresh entry run its setup again.
				ready = false;
				if(once){
					n.which1or2 = !n.which1or2;
				}
				once = true;
				SoundManager sound=nina.GetComponent<SoundManager>();
				sound.audio.loop = false;
				nina.GetComponent<NinaSpiderBehaviour>().playSound = false;
				nina.GetComponent<NinaSpiderBehaviour>().SetTransition(Transition.From3to1);
			}
		}
		
		public override void Act (GameObject player, GameObject nina)
		{
		}
		public override void DoBeforeEntering ()
		{
			soundmanager=thisNina.GetComponent<SoundManager>();
			if(wall == null){
				wall = GameObject.Find("Wall(Clone)");
			}


			if(n == null){
				n = thisNina.GetComponent<NinaSpiderBehaviour>();
			}
			//tomar chispar del tentaculo
			if(chispas == null){
				chispas = GameObject.Find("chispas");
			}
	
				// Re-entering from BeingHit finds ready still true, so tentacles, spawners and the
				// running Exp timer are left alone and the current window continues.
				if(!ready){
					//Animacion
					tk2dSpriteAnimator anim = thisNina.GetComponentInChildren<tk2dSpriteAnimator>();
					tk2dSpriteAnimationClip animInicial = anim.GetClipByName("nina_cabezaApagado_ninaApagado");
					anim.Play("nina_cabezaApagado_ninaApagado");
					for(int i = 0; i < n.tentaculos.Length;i++){
						//desactiva los tentaculos si los tienes activados
						if(n.tentaculos[i].GetComponent<Tentaculo>().activate){
							n.tentaculos[i].GetComponent<Tentaculo>().DesactivaTentaculo();
							soundmanager.soundPlay("nina recoge mano",1f,false);
						}
					}
					//desactiva los spawns de la mina liquida
					for(int i = 0; i < n.waterMine.Length;i++){
						n.waterMine[i].GetComponent<SpawnerMine>().Desactivate();
					}
					if(!once){
						n.exposedTime = 1;
					}
					n.StartCoroutine("Exp");
					// Clears any at1 already raised, so the next Attack does not end on its first
					// Reason.
					n.at1 = false;
					ready = true;
				}
			chispas.GetComponent<MeshRenderer>().enabled = true;
			chispasAnimator= chispas.GetComponent<tk2dSpriteAnimator>();
			chispasAnimator.Play();
			// Untagged while exposed; leaving restores the EnemyHurt tag.
			thisNina.gameObject.tag = "Untagged";
		}
		public override void DoBeforeLeaving ()
		{
			chispas.GetComponent<MeshRenderer>().enabled = false;
			thisNina.gameObject.tag = "EnemyHurt";
			n.at1 = false;
			n.exposedTime = n.referenceExposed;
		}
	}
	
	public class NinaBeingHitState : FSMState 
	{
		private Transform objective;
		private GameObject thisNina;

		private GameObject wall;
		private GameObject tex;
		
		private bool isDead = false;
		private bool isAnimationRunning = false;
		private Vector3 pos;
		
		private float timeAnimationStarted;
		private float dist2React = 8;
		private float height2React = 3;
		private float timeRunningAnimation = 2;
		private PlayerInputs pla;
		private bool damageAll;
		private int otherDamage;
		private GameObject rayos;
		private GameObject enemyBar;
		private float referenceLife;

		/// <summary>
		/// Entered on a hit during Exposed. It computes the damage, lowers enemyLife, shows the
		/// number and fills the bar, then marks the boss dead or plays the lightning. After
		/// timeRunningAnimation it goes back to Exposed or calls killNina.
		/// </summary>
		public NinaBeingHitState (GameObject enemy,GameObject texto,GameObject _enemyBar,float _ref)
		{
			thisNina = enemy;
			tex = texto;
			enemyBar = _enemyBar;
			referenceLife = _ref;
			stateID = StateID.BeingHit;
		}
		
		public override void Reason (GameObject player, GameObject nina)
		{
			pos = new Vector3(
				wall.transform.position.x + 1,
				nina.transform.position.y,
				nina.transform.position.z);
			nina.transform.position = (Vector3.MoveTowards(nina.transform.position, pos, 0.2f));
			if (!isAnimationRunning) {
				if (isDead) {
					nina.GetComponent<NinaSpiderBehaviour> ().killNina ();
				} else {
						//object back to its previous state
				
					if (nina.GetComponent<NinaSpiderBehaviour>().previousState == StateID.Exposed) {
						nina.GetComponent<NinaSpiderBehaviour>().SetTransition (Transition.From4to3);
					}else if(nina.GetComponent<NinaSpiderBehaviour>().previousState == StateID.BeingHit){
						nina.GetComponent<NinaSpiderBehaviour>().SetTransition (Transition.From4to3);
					}
				}
			}

		}
		
		public override void Act (GameObject player, GameObject nina)
		{
			// timeRunningAnimation is set to 0.2 on entry, so the state is left about 0.2 seconds
			// after the hit.
			if (Time.time - timeAnimationStarted >= timeRunningAnimation) {
						isAnimationRunning = false;
			
			}

		}
		public override void DoBeforeEntering ()
		{
			if(wall == null){
				wall = GameObject.Find("Wall(Clone)");
			}
			int dano;
			int vida = thisNina.GetComponent<NinaSpiderBehaviour>().enemyLife;
			if(rayos == null){
				rayos = GameObject.Find("rayos");
			}
			rayos.GetComponent<MeshRenderer>().enabled = true;
			
			damageAll = thisNina.GetComponent<NinaSpiderBehaviour> ().all;
			otherDamage = thisNina.GetComponent<NinaSpiderBehaviour> ().otherDamage;
			
			if (!damageAll) {
				pla = GameObject.FindWithTag ("Player").GetComponent<PlayerInputs> ();
				dano = pla.getWeaponDamage ();
			} else {
				dano = otherDamage;
				thisNina.GetComponent<NinaSpiderBehaviour> ().all = false;
			}

			// With a screen width of 1000, the text sits 7 units along x and 6 along y from the
			// boss, with a font size of 10.
			Vector3 desplazamiento = new Vector3(Screen.width*0.007f,Screen.width*0.006f,-0.000000001f);
			
			GameObject txt = (GameObject)Object.Instantiate(tex,thisNina.transform.position+desplazamiento,Quaternion.identity);
			txt.GetComponent<TextMesh>().text = dano.ToString();
			float fontSize = Screen.width*0.01f;
			txt.GetComponent<TextMesh>().fontSize = (int)fontSize;
			
			vida -= dano;
			
			// With referenceLife 200, life 150 and damage 30, life becomes 120 and 12000/200 gives
			// 60, so lostPercent is 40.
			int resultado = Mathf.RoundToInt((vida*100)/referenceLife);
			int lostPercent = 100 - resultado;
			enemyBar.GetComponent<BarSpriteAnimator>().OtherBar(lostPercent);
			
			//Pintar a inverso para que quede cuando te ilumina en el spritegun
			tk2dSprite sprite = thisNina.GetComponentInChildren<tk2dSprite>();
			sprite.color = Color.red;
			
			thisNina.SendMessage ("particleGenerate", SendMessageOptions.DontRequireReceiver);
			
			// At zero or below, isDead is set and the lightning is skipped; killNina runs on the
			// first Reason after the timer ends.
			if (vida <= 0) {
				isDead = true;
			} else {
				tk2dSpriteAnimator animator = rayos.GetComponent<tk2dSpriteAnimator>();
				animator.Play("nina_ninaAtacada_rayos");
			}
			
			isAnimationRunning = true;
			// The new life is written back after the bar update, so the next hit starts from it.
			thisNina.GetComponent<NinaSpiderBehaviour>().enemyLife = vida;
			timeRunningAnimation = 0.2f;
			timeAnimationStarted = Time.time;


		}
		public override void DoBeforeLeaving ()
		{
			rayos.GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
