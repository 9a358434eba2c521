/*
 * An enemy driven by a four-state machine: Idle, Chase, Attack and BeingHit. Each frame Update
 * asks the current state to Reason and then Act against the objective, and a state changes state
 * by calling SetTransition on the behaviour it finds on the animal. A hit from a tagged projectile
 * saves the current state and forces BeingHit. On entering BeingHit the damage is applied, and
 * once the hurt window ends it returns to the saved state or calls killAnimal. The public fields
 * all, otherDamage, rest and ini carry data between the trigger handler and the nested states.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;




public class RoosterNinjaBehaviour : EnemyBehaviour
{
	public GameObject text;
	public GameObject hit;
	public GameObject hurtParticle;
	/// <summary>
	/// Set when a DamageAll projectile hits; BeingHit entry then uses otherDamage instead of the
	/// player's weapon damage and clears the flag.
	/// </summary>
	[HideInInspector] public bool all;
	[HideInInspector] public int otherDamage;
	[HideInInspector] public bool activate;
	/// <summary>
	/// Set by Attack while its rest clip loops. Chase reads it to walk back to its dash target,
	/// snap to its start point and return to Idle.
	/// </summary>
	[HideInInspector] public bool rest;
	/// <summary>
	/// Recorded by Idle's first Reason as the enemy's position at that moment.
	/// </summary>
	[HideInInspector] public Vector3 ini;
	/// <summary>
	/// Largest vertical gap between player and enemy, as |Δy|, at which Idle and Chase still react.
	/// </summary>
	public float height2React = 3.0f;
	public float distanceToAttack = 2.0f;

	/// <summary>
	/// The objective is looked up by the Player tag only when startObjAttack is set and none was
	/// assigned. InitiateFMS must run here, because Update dereferences fsm on every frame.
	/// </summary>
	private void Start ()
	{
		if (startObjAttack && !objective) {
			objective = GameObject.FindGameObjectWithTag ("Player");
		}			
		aIAgent = GetComponent<NavMeshAgent> ();
		InitiateFMS ();
	}

	private void Update ()
	{
		fsm.CurrentState.Reason (objective, gameObject);
		fsm.CurrentState.Act (objective, gameObject);
	}

	/// <summary>
	/// Idle, Chase and Attack each have an edge into BeingHit, and BeingHit has an edge back to
	/// each of them, so a hit can interrupt any of those three states and later resume it.
	/// </summary>
	public override void InitiateFMS ()
	{
		//crear estados
		//crear estado idle
		IdleRNState idle = new IdleRNState (distanceToReact, height2React, gameObject);
		idle.AddTransition (Transition.From0to1, StateID.Chase);
		idle.AddTransition (Transition.From0to3, StateID.BeingHit);

		//crear estado chase
		ChaseRNState chase = new ChaseRNState (distanceToReact, distanceToAttack, height2React, aIAgent, gameObject);
		chase.AddTransition (Transition.From1to0, StateID.Idle);
		chase.AddTransition (Transition.From1to2, StateID.Attack);
		chase.AddTransition (Transition.From1to3, StateID.BeingHit);
		//crear estado attack
		AttackRNState attack = new AttackRNState (gameObject, aIAgent, hit, height2React, distanceToReact);
		attack.AddTransition (Transition.From2to0, StateID.Idle);
		attack.AddTransition (Transition.From2to1, StateID.Chase);
		attack.AddTransition (Transition.From2to3, StateID.BeingHit);

		//crear estado beinghit
		BeingHitRNState beingHit = new BeingHitRNState(text, aIAgent, gameObject);
		beingHit.AddTransition (Transition.From3to0, StateID.Idle);
		beingHit.AddTransition (Transition.From3to1, StateID.Chase);
		beingHit.AddTransition (Transition.From3to2, StateID.Attack);
		//crear FSM
		fsm = new FSMSystem ();
		fsm.AddState (idle);
		fsm.AddState (chase);
		fsm.AddState (attack);
		fsm.AddState (beingHit);
	}

	public void SetObjective (GameObject obj)
	{
		objective = obj;
	}

	public void OnTriggerEnter (Collider obj)
	{
		// The player is looked up by tag on each hit, so a Player-tagged object must exist or the
		// GetComponent below fails.
		if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll") {
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			if (startObjAttack) {
				objective = player;
			}
			
			//reguladores del freeze
			PlayerPhysics pl = player.GetComponent<PlayerPhysics> ();
			// The player is frozen only while airborne. The Unfreeze coroutine starts on every
			// hit, so UnFreeze is sent 0.2 s later either way.
			if (!pl.grounded) {
				player.SendMessage ("Freeze");	
			}
			StartCoroutine ("Unfreeze");
			//reguladores de otro danio
			if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour> () != null) {
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour> ().damagePower;
			}

			if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour> () == null) {
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletShootPlayer> ().damagePower;
			}
			// The current state has to be saved before the transition to BeingHit below, because
			// BeingHit uses previousState to decide where to go back to once the hurt window has
			// passed. A hit while already in BeingHit keeps the state saved before it.
			if (fsm.CurrentStateID != StateID.BeingHit) {
				previousState = fsm.CurrentStateID;
			}
			// Unity names instantiated copies with a "(Clone)" suffix, so only spawned copies of
			// that projectile are destroyed here.
			if (obj.gameObject.name == "Bullet(Clone)") {
				Destroy (obj.gameObject);
			}
			// Only Idle, Attack and Chase have an edge into BeingHit. A second hit that lands
			// while already in BeingHit leaves the state unchanged and does not apply damage
			// again, its area damage included.
			if (fsm.CurrentStateID == StateID.Idle) {
				SetTransition (Transition.From0to3);
			} else if (fsm.CurrentStateID == StateID.Attack) {
				SetTransition (Transition.From2to3);
			} else if (fsm.CurrentStateID == StateID.Chase) {
				SetTransition (Transition.From1to3);
			} else {
				// No BeingHit entry will run to consume the flag, so it is reset here to keep it
				// from affecting a later hit.
				all = false;
			}
			StartCoroutine ("colorEffect");
			StartCoroutine ("colorEffect");
			// The particle goes at the point on this collider nearest the projectile, pulled 0.2
			// units toward -z, and is removed after 0.15 s.
			Vector3 particlePlace = this.collider.ClosestPointOnBounds (obj.transform.position);
			particlePlace.z = particlePlace.z - 0.2f;
			GameObject particle = (GameObject)Instantiate (hurtParticle, particlePlace, Quaternion.identity);
			Destroy (particle, 0.15f);
			
		}

	}

	IEnumerator Unfreeze ()
	{
		yield return new WaitForSeconds (0.2f);
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
		
	}

	/// <summary>
	/// Restores the white tint 0.1 s after a hit, undoing the red that BeingHit entry sets.
	/// </summary>
	IEnumerator colorEffect ()
	{
		yield return new WaitForSeconds (0.1f);
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite> ();
		sprite.color = Color.white;
	}

	public void ReactionWhenHitsPlayer ()
	{
		Debug.Log ("Test");
	}
	//temporizador que genera que no ataque tan seguido
	public IEnumerator Temp ()
	{
		if (!active) {
			yield return new WaitForSeconds (7f);
			active = true;
		}
	}

	/// <summary>
	/// Sends UnFreeze in case the enemy dies while the player is still frozen. Destroy takes effect
	/// at the end of the frame, so this transform is still valid for the explosion and coin spawns
	/// below.
	/// </summary>
	public void killAnimal ()
	{
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");

		PlayerPhysics pp = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerPhysics> ();
		GameObject coinInstance;
		
		pp.regScore (scorePoints);
		Destroy (this.gameObject);
		Instantiate (explosion, this.gameObject.transform.position, Quaternion.identity);
		Quaternion coinRotation = new Quaternion (0, -90, 45, 0);
		// Setting eulerAngles replaces the quaternion built on the line above, so the coin's
		// rotation is (90, 180, 0). The coin spawns coinDistance below the enemy.
		coinRotation.eulerAngles = new Vector3 (90, 180, 0);
		Vector3 coinplace = new Vector3 (this.gameObject.transform.position.x, 
		                                 this.gameObject.transform.position.y - coinDistance, 
		                                 this.gameObject.transform.position.z);
		coinInstance = (GameObject)Instantiate (coin, coinplace, coinRotation);

		// The carriotBar object is optional. When no object has that name, nothing is sent.
		GameObject carriotobj = GameObject.Find ("carriotBar");
		if (carriotobj) {
			carriotobj.SendMessage ("addCarriotValue");
		}
	}

	//estado idle
	public class IdleRNState : FSMState
	{
		private Ray ray;
		private GameObject thisAnimal;
		private tk2dSpriteAnimator animator;
		private bool once;
		RoosterNinjaBehaviour s;
		private float dist2React = 10.0f;
		private float height2React = 3.0f;
		public IdleRNState (float distancia, float _height2React, GameObject animal)
		{
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisAnimal = animal;
			
		}

		public override void Reason (GameObject player, GameObject animal)
		{
			if (!once) {
				s = thisAnimal.GetComponent<RoosterNinjaBehaviour> ();
				s.ini = thisAnimal.transform.position;
				once = true;
				
			}
			// Reach is a Manhattan distance in the x-z plane plus a separate height check. For
			// example, player at (5,0,0) and enemy at (8,1,2) give dist 3+2=5 and dis 1, which is
			// within 10 and 3. The enemy is at larger x, so it starts chasing; a player on the +x
			// side is ignored.
			float dis = Mathf.Abs (player.transform.position.y - animal.transform.position.y);
			float dist = Mathf.Abs (player.transform.position.x - animal.transform.position.x) + Mathf.Abs (player.transform.position.z - animal.transform.position.z);
			if (dist < dist2React && dis < height2React) {
				if (animal.transform.position.x > player.transform.position.x) {
					animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From0to1);
				}
			}
		}

		public override void Act (GameObject player, GameObject animal)
		{
			// Plays the idle clip once if no animator has been fetched yet, covering the frames
			// before any entry into Idle has set it.
			if (animator == null) {
				animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator> ();
				animator.GetClipByName ("rooster_basic_idle");
				animator.Play ("rooster_basic_idle");
			}
			
		}

		public override void DoBeforeEntering ()
		{
			animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator> ();
			animator.GetClipByName ("rooster_basic_idle");
			animator.Play ("rooster_basic_idle");
			
		}

		public override void DoBeforeLeaving ()
		{

		}
	}
	//estado chase
	public class ChaseRNState : FSMState
	{
		private Ray ray;
		private GameObject thisAnimal;
		private NavMeshAgent aIAgent;
		private bool ready;
		private bool anima;
		private Vector3 inipos;
		private float finpos;
		private float posZ;
		public tk2dSpriteAnimator animator;
		private RoosterNinjaBehaviour s;
		private float dist2React = 10.0f;
		private float height2React = 3.0f;
		private float distAtt = 3.0f;
		public ChaseRNState (float distanceToReact, float distanceToAttack, float _height2React, NavMeshAgent _aIAgent, GameObject animal)
		{
			dist2React = distanceToReact;
			height2React = _height2React;
			distAtt = distanceToAttack;
			thisAnimal = animal;
			aIAgent = _aIAgent;
			stateID = StateID.Chase;
		}

		/// <summary>
		/// s and animator are set in DoBeforeEntering, so this relies on Chase having been entered
		/// through a transition.
		/// </summary>
		public override void Reason (GameObject player, GameObject animal)
		{
			float dis = Mathf.Abs (player.transform.position.y - animal.transform.position.y);
			float dist = Mathf.Abs (player.transform.position.x - animal.transform.position.x) 
				+ Mathf.Abs (player.transform.position.z - animal.transform.position.z);

			// The dash target is fixed once per run, 8 units past the player on -x, the side Idle
			// sees him on. While resting the target is not recomputed, so the enemy keeps heading
			// to the old target.
			if (!ready && !s.rest) {
				finpos = player.transform.position.x - 8.0f;
				inipos = animal.transform.position;
				// posZ ends up equal to the player's z in both branches, since the else branch
				// runs only when the two z values match.
				if (player.transform.position.z != thisAnimal.transform.position.z) {
					posZ = player.transform.position.z;
				} else {
					posZ = animal.transform.position.z;
				}

				ready = true;
			}
			// The target keeps the enemy's current height. The enemy moves 0.08 units per frame,
			// so the speed depends on frame rate. Example: player at x=5 and enemy at x=8 give
			// finpos -3, which is 11 units away, or about 138 frames.
			Vector3 fin = new Vector3 (finpos, thisAnimal.transform.position.y, posZ);
			if (!animator.Playing && !anima) {
				animator.GetClipByName ("rooster_basic_idle");
				animator.Play ("rooster_basic_idle");
				anima = true;
			}
			// MoveTowards lands exactly on the target, so this equality is reached once the dash
			// ends.
			if (fin == thisAnimal.transform.position) {
				if (!s.rest) {
					animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From1to2);
				} else {
					animal.transform.position = inipos;
					anima = false;
					ready = false;
					s.rest = false;
					animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From1to0);
				}

			} else {
				animal.transform.position = Vector3.MoveTowards (animal.transform.position, fin, 0.08f);
				// Getting within 1.5 Manhattan units of the player during the dash switches to
				// Attack early.
				if (dist < 1.5f) {
					animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From1to2);
				}
			}
			
		}

		public override void Act (GameObject player, GameObject animal)
		{


			
		}

		public override void DoBeforeEntering ()
		{
			animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator> ();
			s = thisAnimal.GetComponent<RoosterNinjaBehaviour> ();
			if (!s.rest) {
				animator.GetClipByName ("rooster_basic_idle");
				animator.Play ("rooster_basic_idle");
			} else {
				animator.Play ("rooster_basic_rest");
			}
			
		}

		public override void DoBeforeLeaving ()
		{
		}
	}
	//estado attack
	public class AttackRNState : FSMState
	{
		private Ray ray;
		private GameObject thisAnimal;
		private NavMeshAgent aIAgent;
		private GameObject hit;
		private bool ready;
		private bool attack;
		private tk2dSpriteAnimator animator;
		private RoosterNinjaBehaviour n;
		private float dist2React = 10.0f;
		private float height2React = 3.0f;
		private int counter;
		
		public AttackRNState (GameObject Animal, NavMeshAgent _aIAgent, GameObject _hit, float _height2React, float distanceToReact)
		{

			height2React = _height2React;
			hit = _hit;
			stateID = StateID.Attack;
			thisAnimal = Animal;
		}

		/// <summary>
		/// The attack clip plays first. When it stops, the rest clip starts and ready is set.
		/// </summary>
		public override void Reason (GameObject player, GameObject animal)
		{
			if (!animator.Playing && !ready) {
				
				animator.GetClipByName ("rooster_basic_rest");
				animator.Play ("rooster_basic_rest");
				ready = true;
			}
			// Each time the rest clip ends it is replayed and counter grows. It is replayed five
			// times with counter going from 0 to 5, and on the sixth end the state returns to
			// Chase with rest still true.
			if (!animator.Playing && ready) {
				n.rest = true;
				animator.Play ("rooster_basic_rest");
				if (counter >= 5) {
					ready = false;
					attack = false;
					counter = 0;

					animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From2to1);

				} else {
					counter++;
				}
			}
			// Spawns the hit object once per attack, on frame 8 of the attack clip. It is placed 1
			// unit toward -x, enlarged by 2 on x and y, and parented to the enemy so it moves with
			// it. attack stays true until the state hands back to Chase.
			if (!ready && animator.CurrentFrame == 8 && !attack) {
				Vector3 hitPlace = new Vector3 (-1, 0, 0);
				GameObject _hit = (GameObject)GameObject.Instantiate (hit, animal.transform.position + hitPlace, Quaternion.identity);
				_hit.transform.localScale = new Vector3 (_hit.transform.localScale.x + 2, _hit.transform.localScale.y + 2, _hit.transform.localScale.z);
				_hit.transform.parent = animal.transform;
				attack = true;
			}

		}

		public override void Act (GameObject player, GameObject chicken)
		{
			// n and animator are fetched here, which runs after Reason in the same frame.
			if (n == null) {
				n = thisAnimal.GetComponent<RoosterNinjaBehaviour> ();
			}
			// The attack clip is requested on every frame until the rest phase sets ready.
			if (!ready) {
				animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator> ();
				animator.GetClipByName ("rooster_basic_attackNear");
				animator.Play ("rooster_basic_attackNear");
			}
			
		}

		public override void DoBeforeEntering ()
		{


			
		}

		public override void DoBeforeLeaving ()
		{
		}
	}
	//estado beingHit
	public class BeingHitRNState : FSMState
	{
		private Ray ray;
		private GameObject thisAnimal;
		private GameObject tex;
		private NavMeshAgent aIAgent;
		private float timeAnimationStarted;
		private bool isAnimationRunning;
		private bool isDead;
		private bool damageAll;
		private int otherDamage;
		private PlayerInputs pla;
		private float dist2React = 10.0f;
		private float height2React = 3.0f;
		private float timeRunningAnimation = 0.5f;
		public BeingHitRNState (GameObject texto, NavMeshAgent _aIagent, GameObject animal)
		{
			
			aIAgent = _aIagent;
			stateID = StateID.BeingHit;
			tex = texto;
			thisAnimal = animal;
		}

		public override void Reason (GameObject player, GameObject animal)
		{
			if (!isAnimationRunning) {
				// A dead enemy is destroyed through killAnimal; otherwise the state saved by
				// OnTriggerEnter picks the way back.
				if (isDead) {
					
					animal.GetComponent<RoosterNinjaBehaviour> ().killAnimal ();
				} else {
					switch (animal.GetComponent<RoosterNinjaBehaviour> ().previousState) {
					case StateID.Idle:
						animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From3to0);	
						break;
					case StateID.Chase:
						animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From3to1);
						break;
					case StateID.Attack:
						animal.GetComponent<RoosterNinjaBehaviour> ().SetTransition (Transition.From3to2);					
						break;
					default:
						break;
					}
				}
			}
		}

		public override void Act (GameObject player, GameObject animal)
		{

			// timeRunningAnimation is 0.2 s after entry. Reason runs before Act, so the state is
			// left on the frame after this clears the flag.
			if (Time.time - timeAnimationStarted >= timeRunningAnimation) {
				isAnimationRunning = false;
			}
		}

		public override void DoBeforeEntering ()
		{
			// Damage is the player's current weapon damage, or the stored area damage when all is
			// set, and all is cleared here so it applies once.
			int damage;
			int life = thisAnimal.GetComponent<RoosterNinjaBehaviour> ().enemyLife;
			AnimDirection direction = AnimDirection.right;
			damageAll = thisAnimal.GetComponent<RoosterNinjaBehaviour> ().all;
			otherDamage = thisAnimal.GetComponent<RoosterNinjaBehaviour> ().otherDamage;
			if (!damageAll) {
				pla = GameObject.FindWithTag ("Player").GetComponent<PlayerInputs> ();
				damage = pla.getWeaponDamage ();
			} else {
				damage = otherDamage;
				thisAnimal.GetComponent<RoosterNinjaBehaviour> ().all = false;
			}
			life -= damage;
			tk2dSpriteAnimator animation = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator> ();
			animation.Play ("rooster_basic_hurt");
			thisAnimal.SendMessage ("particleGenerate", SendMessageOptions.DontRequireReceiver);
			tk2dSprite sprite = thisAnimal.GetComponentInChildren<tk2dSprite> ();
			sprite.color = Color.red;
			// The damage text's offset and font size scale with screen width. For a 1920 px screen
			// the offset is about (-0.096, 2.88) and the font size is 19.
			Vector3 textPos = new Vector3 ((-Screen.width) * 0.00005f, (Screen.width) * 0.0015f, -1e-9f);
			GameObject damageText = (GameObject)GameObject.Instantiate (tex, thisAnimal.transform.position + textPos, Quaternion.identity);
			damageText.GetComponent<TextMesh> ().text = damage.ToString ();
			float fontSize = (Screen.width) * 0.01f;
			damageText.GetComponent<TextMesh> ().fontSize = (int)fontSize;
			
			
			// The BoxCollider is disabled at zero life so no further trigger hits land before
			// killAnimal runs.
			if (life <= 0) {
				isDead = true;
				thisAnimal.GetComponent<BoxCollider> ().enabled = false;
			}
			isAnimationRunning = true;
			// The reduced life is written back to the behaviour, so later hits subtract from it.
			thisAnimal.GetComponent<RoosterNinjaBehaviour> ().enemyLife = life;
			timeRunningAnimation = 0.2f;
			timeAnimationStarted = Time.time;
			
		}
		
		public override void DoBeforeLeaving ()
		{

		}
		
	}	
}
