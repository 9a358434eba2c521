using UnityEngine;
using System.Collections;

public class AnimalShieldBehaviour : EnemyBehaviour
{

	public GameObject text;
	public GameObject hit;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	[HideInInspector]
	public int referenceLife;
	[HideInInspector]
	public bool muajaja;
	[HideInInspector]
	public bool control;
	public GameObject shadow;

	public float movementSpeed = 0.05f, distanceToAttack = 2f, height2React = 3f;
	public float immuneTime = 3f, normalTime = 5f;

	/// <summary>
	/// Fetches the NavMeshAgent before InitiateFMS because the Chase, Attack and BeingHit states
	/// receive it in their constructors. referenceLife keeps the starting life so the animation
	/// states can compare enemyLife against fixed 75, 50 and 25 percent bands.
	/// </summary>
	void Start ()
	{
		aIAgent = GetComponent<NavMeshAgent> ();
		InitiateFMS ();
		actualLife = enemyLife;
		referenceLife = actualLife;	
	}

	/// <summary>
	/// Each frame Reason may switch state, then Act runs. fsm.CurrentState is read again for Act,
	/// so if Reason switched state, Act runs on the new state.
	/// </summary>
	void Update ()
	{
		fsm.CurrentState.Reason (objective, this.gameObject);
		fsm.CurrentState.Act (objective, this.gameObject);
	}

	/// <summary>
	/// Builds four states and wires their transitions. Every state can go to BeingHit, and BeingHit
	/// can return to any of the other three. BeingHitAnimalState gets objective as it is at this
	/// moment, so objective must already be set when Start runs.
	/// </summary>
	public override void InitiateFMS ()
	{
		IdleAnimalState auxIdle = new IdleAnimalState (distanceToReact, height2React, this.gameObject);
		auxIdle.AddTransition (Transition.From0to1, StateID.Chase);
		auxIdle.AddTransition (Transition.From0to3, StateID.BeingHit);

		ChaseAnimalState auxChase = new ChaseAnimalState (distanceToReact, distanceToAttack, height2React, movementSpeed, aIAgent, this.gameObject);
		auxChase.AddTransition (Transition.From1to0, StateID.Idle);
		auxChase.AddTransition (Transition.From1to2, StateID.Attack);
		auxChase.AddTransition (Transition.From1to3, StateID.BeingHit);

		AttackAnimalState auxAttack = new AttackAnimalState (distanceToAttack, height2React, movementSpeed, this.gameObject, aIAgent, hit);
		auxAttack.AddTransition (Transition.From2to1, StateID.Chase);
		auxAttack.AddTransition (Transition.From2to0, StateID.Idle);
		auxAttack.AddTransition (Transition.From2to3, StateID.BeingHit);

		BeingHitAnimalState auxBeingHit = new BeingHitAnimalState (objective, this.gameObject, aIAgent, text);
		auxBeingHit.AddTransition (Transition.From3to0, StateID.Idle);
		auxBeingHit.AddTransition (Transition.From3to1, StateID.Chase);
		auxBeingHit.AddTransition (Transition.From3to2, StateID.Attack);



		fsm = new FSMSystem ();

		fsm.AddState (auxIdle);
		fsm.AddState (auxChase);
		fsm.AddState (auxAttack);
		fsm.AddState (auxBeingHit);
	}

	/// <summary>
	/// Only objects tagged Bullet or DamageAll count as hits. A DamageAll hit sets all and copies
	/// damagePower from BulletBehaviour, or from BulletShootPlayer when there is no
	/// BulletBehaviour.
	/// </summary>
	public void OnTriggerEnter (Collider obj)
	{




		if ((obj.gameObject.tag == "Bullet" || obj.gameObject.tag =="DamageAll")) {
			
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
			{
				all=true;
				otherDamage=obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
			{
				all=true;
				otherDamage=obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
			}

			// While muajaja is true, the hit does not destroy the bullet and does not move the
			// animal to BeingHit. In that case all is cleared again, so a DamageAll hit in this
			// phase ends with all false.
			if(muajaja==false)
{				
if (obj.gameObject.name == "Bullet(Clone)") {
				Destroy (obj.gameObject);
			}

			// previousState is only recorded from a non-BeingHit state, so repeated hits keep the
			// state to return to.
			if (fsm.CurrentStateID != StateID.BeingHit) {
				previousState = fsm.CurrentStateID;
			}
			
			if (fsm.CurrentStateID == StateID.Chase) {
				SetTransition (Transition.From1to3);
			} else if (fsm.CurrentStateID == StateID.Idle) {
				SetTransition (Transition.From0to3);
			} else if (fsm.CurrentStateID == StateID.Attack) {
				SetTransition (Transition.From2to3);
			} else if (fsm.CurrentStateID == StateID.BeingHit) {
				fsm.CurrentState.DoBeforeEntering ();
			}
}
			else
				all=false;
			// Runs on every counted hit, whether or not muajaja is set.
			StartCoroutine("colorEffect");
		}
		tk2dSpriteAnimator spriteAnimator = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
	}


	/// <summary>
	/// After 0.1 s the sprite tint is reset to white, unless muajaja is set, in which case the
	/// yellow tint from Inmune stays.
	/// </summary>
	IEnumerator  colorEffect()
	{
		yield return new WaitForSeconds(0.1f);
		if(muajaja==false)
{
		tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color=Color.white;
}
	}

public IEnumerator  BreakShield()
	{
		yield return new WaitForSeconds(0.1f);


	}
/// <summary>
/// Inmune and Normal start each other in turn, making an endless cycle. Inmune waits normalTime,
/// tints the sprite yellow and sets muajaja. Normal then waits immuneTime, restores white and
/// clears muajaja. With the defaults this gives 5 s unset and 3 s set. control guards each step, so
/// a second start during a phase does nothing.
/// </summary>
public IEnumerator  Inmune()
	{

			
		if(muajaja==false && control==false)
{
control=true;

			yield return new WaitForSeconds(normalTime);
			tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
			sprite.color=Color.yellow;
			muajaja=true;
		StartCoroutine("Normal");
		Debug.Log ("inmune");
}
	}
public IEnumerator  Normal()
	{
		if(muajaja==true && control==true)
		{
control = false;
		yield return new WaitForSeconds(immuneTime);
		tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color=Color.white;
		muajaja=false;
		StartCoroutine("Inmune");
		Debug.Log ("normal");
		}
	}

	public override void ReactionWhenHitsPlayer ()
	{

	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the transform is still valid for
	/// spawning the explosion and the coin afterwards. The coin appears 0.2 units above the animal.
	/// </summary>
	public void killAnimal ()
	{
		PlayerPhysics score = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		score.regScore(scorePoints);
		Destroy(gameObject);
		Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
		Quaternion rotation = Quaternion.Euler (0, -90, 45);
		
		Vector3 offset = new Vector3 (0.0f, 0.2f, 0.0f);
		Instantiate (coin, gameObject.transform.position + offset, rotation);
		
		GameObject carriotBar = GameObject.Find ("carriotBar");
		
		// The bar is optional, and the message is sent only if an object with that name exists.
		if (carriotBar) {
			carriotBar.SendMessage ("addCarriotValue");
		}
	}

	public class IdleAnimalState : FSMState
	{
		private Ray ray;
		private GameObject thisAnimal;

		private float dist2React = 10f;
		private float height2React =3f;

		private AnimalShieldBehaviour shieldBehaviour;

		private bool once;

		/// <summary>
		/// Takes the shared dist2React and height2React limits. The owning AnimalShieldBehaviour is
		/// looked up lazily from animal.
		/// </summary>
		public IdleAnimalState (float distancia,float _height2React,  GameObject animal)
		{
			dist2React = distancia;
			height2React = _height2React;
			stateID = StateID.Idle;
			thisAnimal = animal;
		}

		/// <summary>
		/// Distance is measured on the ground plane as |dx| + |dz|. For example, a player at
		/// (3,0,4) and an animal at (0,0,0) gives 7, which is within the default 10. The vertical
		/// gap must also be below height2React.
		/// </summary>
		public override void Reason (GameObject player, GameObject animal)
		{
			if(shieldBehaviour == null)
			{
				shieldBehaviour = thisAnimal.GetComponent<AnimalShieldBehaviour>() ;
			}
			float distY = Mathf.Abs(player.transform.position.y - animal.transform.position.y);
			float distToPlayer = Mathf.Abs(player.transform.position.x - animal.transform.position.x)+Mathf.Abs(player.transform.position.z - animal.transform.position.z);
			if (distToPlayer < dist2React && distY < height2React)
			{	if(shieldBehaviour.muajaja==false && shieldBehaviour.control==false && once==false)
				{

					shieldBehaviour.StartCoroutine("Inmune");
					once=true;
				}

				animal.GetComponent<AnimalShieldBehaviour> ().SetTransition (Transition.From0to1);
			}
		}

		public override void Act (GameObject player, GameObject animal)
		{

		}

		public override void DoBeforeEntering ()
		{
			tk2dSpriteAnimator spriteAnimator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
			if(shieldBehaviour == null)
			{
				shieldBehaviour = thisAnimal.GetComponent<AnimalShieldBehaviour>() ;
			}
			
			// Example with referenceLife 100: a life of 80 plays idle1, 75 or 50 play idle2, 40
			// plays idle3, and 25 or less plays nIdle.
			float life75 = shieldBehaviour.referenceLife * 0.75f;
			float life50 = shieldBehaviour.referenceLife * 0.5f;
			float life25 = shieldBehaviour.referenceLife * 0.25f;

			if(shieldBehaviour.enemyLife > life75)
			{
				spriteAnimator.GetClipByName("armadillo_basic_idle1");
				spriteAnimator.Play("armadillo_basic_idle1");
			}else if(shieldBehaviour.enemyLife <= life75 && shieldBehaviour.enemyLife>= life50){
				spriteAnimator.GetClipByName("armadillo_basic_idle2");
				spriteAnimator.Play("armadillo_basic_idle2");
			}else if(shieldBehaviour.enemyLife < life50 && shieldBehaviour.enemyLife> life25 ){
				spriteAnimator.GetClipByName("armadillo_basic_idle3");
				spriteAnimator.Play("armadillo_basic_idle3");
			}else if(shieldBehaviour.enemyLife <= life25 ){
				spriteAnimator.GetClipByName("armadillo_basic_nIdle");
				spriteAnimator.Play("armadillo_basic_nIdle");		
				// In the lowest band the shadow is set to a fixed scale.
				GameObject goSombra = thisAnimal.GetComponent<AnimalShieldBehaviour>().shadow;
				goSombra.transform.localScale = new Vector3(0.1311096f,0.1311096f,0.06379223f);
			}



		}

		public override void DoBeforeLeaving ()
		{

		}
	}
}

public class ChaseAnimalState : FSMState
{
	private float dist2React = 10.0f;
	private float dist2Attack =3.0f;
	private float height2React =3.0f;
	private float movementSpeed;

	private AnimalShieldBehaviour shieldBehaviour;

	private GameObject thisAnimal;

	private NavMeshAgent aIAgent;

	public ChaseAnimalState (float d2React, float d2Attack,float _height2React, float chickenSpeed, NavMeshAgent chicAgent, GameObject Animal)
	{
		dist2React = d2React;
		dist2Attack = d2Attack;
		height2React = _height2React;
		movementSpeed = chickenSpeed;
		thisAnimal = Animal;
		aIAgent = chicAgent;
		stateID = StateID.Chase;
	}

	/// <summary>
	/// Nothing changes while the vertical gap is height2React or more. Otherwise the animal returns
	/// to Idle beyond dist2React and switches to Attack within dist2Attack. Between the two it
	/// keeps chasing.
	/// </summary>
	public override void Reason (GameObject player, GameObject animal)
	{		
		float distY= Mathf.Abs(player.transform.position.y - animal.transform.position.y);
		float distToPlayer = Mathf.Abs(player.transform.position.x - animal.transform.position.x)+Mathf.Abs(player.transform.position.z - animal.transform.position.z);
		if (distY < height2React)
		{	if (distToPlayer > dist2React) {
				animal.GetComponent<AnimalShieldBehaviour> ().SetTransition (Transition.From1to0);
			} else if (distToPlayer <= dist2Attack) {
				animal.GetComponent<AnimalShieldBehaviour> ().SetTransition (Transition.From1to2);
			} 
		}
	
	}

	/// <summary>
	/// The animal is turned to face the player by flipping the sign of localScale.x, and only when
	/// the sign is wrong, so its magnitude is kept. No flip happens when both share the same x.
	/// </summary>
	public override void Act (GameObject player, GameObject animal)
	{
		AnimDirection re = AnimDirection.right;
		//conseguir que orientacion mirar cuando la chica cambie de lado de la pantall
		if (player.transform.position.x != animal.transform.position.x) {
			if (player.transform.position.x > animal.transform.position.x) {
				re = AnimDirection.right;
				if (animal.transform.localScale.x < 0) { animal.transform.localScale = new Vector3(-animal.transform.localScale.x, animal.transform.localScale.y, animal.transform.localScale.z); }
			} else {
				re = AnimDirection.left;
				if (animal.transform.localScale.x > 0) { animal.transform.localScale = new Vector3(-animal.transform.localScale.x, animal.transform.localScale.y, animal.transform.localScale.z); }
			}
		}
		
		// The destination is refreshed every frame so the agent follows a moving player.
		aIAgent.SetDestination (player.transform.position);
		
	}

	/// <summary>
	/// Picks the run clip from the same life bands as Idle, and loops a sound through SoundManager.
	/// </summary>
	public override void DoBeforeEntering()
	{
		tk2dSpriteAnimator spriteAnimator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
 		SoundManager soundManager = thisAnimal.GetComponent<SoundManager>();


		if(shieldBehaviour == null)
		{
			shieldBehaviour = thisAnimal.GetComponent<AnimalShieldBehaviour>() ;
		}
		
		float life75 = shieldBehaviour.referenceLife * 0.75f;
		float life50 = shieldBehaviour.referenceLife * 0.5f;
		float life25 = shieldBehaviour.referenceLife * 0.25f;
		
		if(shieldBehaviour.enemyLife > life75)
		{
			spriteAnimator.GetClipByName("armadillo_basic_run1");
			spriteAnimator.Play("armadillo_basic_run1");
			soundManager.soundFixedPlay("motor",1f, true);
		}else if(shieldBehaviour.enemyLife <= life75 && shieldBehaviour.enemyLife>= life50){
			spriteAnimator.GetClipByName("armadillo_basic_run2");
			spriteAnimator.Play("armadillo_basic_run2");
			soundManager.soundFixedPlay("motor",1f, true);

		}else if(shieldBehaviour.enemyLife < life50 && shieldBehaviour.enemyLife> life25 ){
			spriteAnimator.GetClipByName("armadillo_basic_run3");
			spriteAnimator.Play("armadillo_basic_run3");
			soundManager.soundFixedPlay("motor",1f, true);

		}else if(shieldBehaviour.enemyLife <= life25 ){

			// In the lowest band the agent's acceleration and speed are raised, and the shadow
			// gets the same fixed scale as in Idle.
			aIAgent.acceleration=8;
			aIAgent.speed=15;
			spriteAnimator.GetClipByName("armadillo_basic_nRun");
			spriteAnimator.Play("armadillo_basic_nRun");
			soundManager.soundFixedPlay("armadillo andando",1f, true);
			GameObject goSombra = thisAnimal.GetComponent<AnimalShieldBehaviour>().shadow;
			goSombra.transform.localScale = new Vector3(0.1311096f,0.1311096f,0.06379223f);
		}



		// Resumes the agent so it starts moving again when Chase is entered.
		aIAgent.Resume();
	}
	
	public override void DoBeforeLeaving()
	{

	}
}
