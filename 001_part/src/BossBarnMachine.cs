/*
 * Runs a barn boss as a four-state machine (Idle, Attack, Exposed, BeingHit), and each frame the
 * current state's Reason and then its Act are run. Hit is the damage entry point: ids 1 and 2 wear
 * down two pulley life pools, and id 3 sends the boss to BeingHit, which subtracts weapon damage
 * from enemyLife and returns to the state saved in previousState. When both pulleys are down, Idle
 * turns their colliders off and switches to Exposed. Exposed raises the eye until a coroutine sets
 * ready, then refills both pulleys and goes back to Idle. The nested states share the boss's
 * public fields, reading and writing them through GetComponent on the machine object.
 */
using UnityEngine;
using System.Collections;

public class BossBarnMachine : EnemyBehaviour {

	/// <summary>
	/// Copy of enemyLife taken in Start that serves as the 100% reference for the attack threshold,
	/// the timing formulas and the life bar.
	/// </summary>
	[HideInInspector]
	public int referenceLife;
	public int lifePulley;
	[HideInInspector]
	public int lifePulley2;
	[HideInInspector]
	public int lifebuttonAssing;
	public float maximunIdleTimeBeforeAttack;
	public float minimunIdleTimeBeforeAttack;
	public float maximunTimeExposedEye;
	public float minimunTimeExposedEye;
	public float recuperationPulley;
	public GameObject eye;
	public GameObject pulley1;
	public GameObject pulley2;
	public GameObject bullet;
	public GameObject texto;
	public bool ready;
	/// <summary>
	/// Set while a RecuperationPulley coroutine is pending, so further hits on a downed pulley
	/// don't start another one.
	/// </summary>
	private bool resetPulley;
	private GameObject lifeBar;
	private int count;

	/// <summary>
	/// Vertical range, passed to the Idle state, within which the player makes the life bar appear.
	/// </summary>
	public float height2React=3f;

	// Use this for initialization
	void Start () 
	{
		lifeBar = GameObject.Find("enemyLife");
		lifebuttonAssing = lifePulley;
		lifePulley2 = lifePulley;
		// These ints are passed by value to the state constructors, so they must be set before
		// InitiateFMS; later changes reach a state only where it reads the machine's fields again.
		referenceLife = enemyLife;
		InitiateFMS();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reason runs before Act, so values that Act copies in, such as the pulley lives in Idle,
		// are seen by Reason only on the next frame.
		fsm.CurrentState.Reason(this.objective, this.gameObject);
		fsm.CurrentState.Act(this.objective, this.gameObject);
	}

	public void InitiateFMS()
	{
		// Transition names number the states 0 Idle, 1 Attack, 2 Exposed, 3 BeingHit, and every
		// state gets a transition to each of the other three.
		IdleBarnState idle = new IdleBarnState(lifeBar, enemyLife, referenceLife, this.gameObject, lifePulley, lifePulley2, maximunIdleTimeBeforeAttack, minimunIdleTimeBeforeAttack,height2React,distanceToReact);
		idle.AddTransition(Transition.From0to1, StateID.Attack);
		idle.AddTransition(Transition.From0to2, StateID.Exposed);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		AttackBarnState attack = new AttackBarnState( bullet, this.gameObject, eye, damagePower);
		attack.AddTransition(Transition.From1to0, StateID.Idle);
		attack.AddTransition(Transition.From1to2, StateID.Exposed);
		attack.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		ExposedBarnState exposed = new ExposedBarnState(eye, this.gameObject, objective, referenceLife, maximunTimeExposedEye, minimunTimeExposedEye);
		exposed.AddTransition(Transition.From2to0, StateID.Idle);
		exposed.AddTransition(Transition.From2to1, StateID.Attack);
		exposed.AddTransition(Transition.From2to3, StateID.BeingHit);

		BeingHitBarnState beingHit = new BeingHitBarnState(enemyLife, referenceLife, this.gameObject, texto, lifeBar);
		beingHit.AddTransition(Transition.From3to0, StateID.Idle);
		beingHit.AddTransition(Transition.From3to1, StateID.Attack);
		beingHit.AddTransition(Transition.From3to2, StateID.Exposed);

		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(attack);
		fsm.AddState(exposed);
		fsm.AddState(beingHit);
		
	}

	public void SetObjective(GameObject obj)
	{
		objective = obj;
	}

	public void OnTriggerEnter(Collider obj)
	{

	}
	public void Hit (int id )
	{

		// Damage is read from the objective's PlayerInputs, so objective must be set through
		// SetObjective before any hit arrives.
		int damage = objective.gameObject.GetComponent<PlayerInputs>().getWeaponDamage();

		// id 1 = pulley1 | id 2 = pulley2 | id 3 = eye
		if(id == 3)
		{
			// Saved before the transition so the hit state can return to the state the boss was
			// in (a hit during the hit reaction keeps it).
			if (fsm.CurrentStateID != StateID.BeingHit) previousState = fsm.CurrentStateID;
			// While already in BeingHit no transition is requested, so this call doesn't reach
			// BeingHitBarnState's entry code, which is where eye damage is applied.
			if (fsm.CurrentStateID == StateID.Idle)
			{
				SetTransition(Transition.From0to3);
			}
			else if (fsm.CurrentStateID == StateID.Attack)
			{
				SetTransition(Transition.From1to3);
			}
			else if (fsm.CurrentStateID == StateID.Exposed)
			{
				SetTransition(Transition.From2to3);
			}
		}
		else if(id ==1 && lifePulley>0)
		{
			// A pulley takes damage only while its life is above zero, and it can drop below zero,
			// e.g. 3 - 5 = -2, which is why the checks below use <= 0.
			lifePulley = lifePulley - damage;
			// The damage-text offset scales with screen width; a width of 1000 gives an offset of
			// (4, 1) and a font size of 10.
			Vector3 pos = new Vector3(Screen.width*0.004f,Screen.width*0.001f, -0.000001f);
			GameObject un = Instantiate(this.texto, transform.position+pos, Quaternion.identity) as GameObject;
			un.GetComponent<TextMesh>().text = damage.ToString();
			
			float fontSize = Screen.width * 0.01f;
			un.GetComponent<TextMesh>().fontSize = (int)fontSize;
		}
		else if (id ==2 && lifePulley2>0)
		{
			lifePulley2 = lifePulley2 - damage;
			Vector3 pos = new Vector3(Screen.width*0.0005f,Screen.width*0.00000005f, -0.000001f);
			GameObject dos = Instantiate(this.texto, transform.position+pos, Quaternion.identity) as GameObject;
			dos.GetComponent<TextMesh>().text = damage.ToString();

			float fontSize = Screen.width * 0.01f;
			dos.GetComponent<TextMesh>().fontSize = (int)fontSize;
		}

		//Reactivo las pulleys despues de un tiempo si no lo he rellenado

		if(lifePulley<=0 || lifePulley2 <=0)
		{
			// Only one recovery timer runs at a time, and the coroutine clears resetPulley when it
			// finishes.
			if(!resetPulley)
			{
				StartCoroutine("RecuperationPulley");
				resetPulley = true;
			}
		}

		tk2dSpriteAnimator animator = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();

		// colorEffect sets the sprite tint back to white 0.1 s later, undoing the red that
		// BeingHitBarnState applies.
		StartCoroutine("colorEffect");

		StartCoroutine("colorEffect");

	}

	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}

	/// <summary>
	/// Waits maximunTimeExposedEye, which ExposedBarnState overwrites just before starting this,
	/// and then sets ready, the flag that ends the exposure.
	/// </summary>
	public IEnumerator TestCoroutine()
	{
		if(ready==false)
		{
			yield return new WaitForSeconds(maximunTimeExposedEye);
			ready = true;
		}
	}

	/// <summary>
	/// After recuperationPulley seconds, a pulley is refilled only if it is down while the other is
	/// still up. When both are down, neither branch runs, and the Exposed state refills both as it
	/// ends.
	/// </summary>
	private IEnumerator RecuperationPulley()
	{
		yield return new WaitForSeconds(recuperationPulley);
		if(lifePulley<=0 && lifePulley2 >0)
		{
			Debug.Log("recuperacion 1");
			lifePulley = lifebuttonAssing;
		}
		if(lifePulley>0 && lifePulley2 <=0)
		{
			Debug.Log("recuperacion 2");
			lifePulley2 = lifebuttonAssing;
		}
		resetPulley = false;
	}

	private IEnumerator colorEffect()
	{
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = Color.white;
	}

	/// <summary>
	/// Idle calls DesactivateColl when both pulleys are down, and Exposed calls ActivateColl when
	/// the eye closes, so the pulley colliders stay off for the whole exposure.
	/// </summary>
	public void ActivateColl()
	{
		pulley1.GetComponent<MinibarnDamage>().ActivateCollider();
		pulley2.GetComponent<MinibarnDamage>().ActivateCollider();
	}
	

	public void DesactivateColl()
	{
		pulley1.GetComponent<MinibarnDamage>().DesactivateCollider();
		pulley2.GetComponent<MinibarnDamage>().DesactivateCollider();
	}

	/// <summary>
	/// Resets and hides the life bar, removes the boss, and leaves an explosion and a coin at its
	/// position; then, if carriotBar is found, it is told to add to its value.
	/// </summary>
	public void killMachine()
	{
		lifeBar.GetComponent<BarSpriteAnimator>().ResetBar();
		lifeBar.GetComponent<GUITexture>().enabled = false;

		// Destroy takes effect at the end of the frame, so the position can still be read for the
		// spawns below.
		Destroy(this.gameObject);
		Instantiate (explosion, this.gameObject.transform.position, Quaternion.identity);

		GameObject instance;
		Quaternion coinangle = Quaternion.Euler(0, -90, 45);
		instance = Instantiate (coin, this.gameObject.transform.position, coinangle) as GameObject;

		GameObject bar = GameObject.Find("carriotBar");
		if(bar)
		{
			bar.SendMessage("addCarriotValue");
		}
	}

	/// <summary>
	/// Waiting state: shows the life bar when the player comes near. Once the boss is below 70% of
	/// its reference life, it fires an attack every newTime seconds, and it hands over to Exposed
	/// when both pulleys are down.
	/// </summary>
	public class IdleBarnState : FSMState
	{
		GameObject thisMachine;
		int lifeEye;
		int referencelive;
		float maxTime;
		float minTime;
		public float a;
		public float t;
		public float tlog;
		private bool resetTlog;
		public float newTime;
		int percentage;
		public int lifePulley1;
		public int lifePulley2;
		public int sumPulley;
		
		public GameObject lifeEnemy;
		public float heigth;
		public float dis;
		public IdleBarnState(GameObject bar,int lif, int reflife, GameObject theMachine, int l1, int l2, float maxT, float minT,float he, float distance)
		{
			lifeEnemy = bar;
			lifeEye = lif;
			referencelive = reflife;
			thisMachine = theMachine;
			lifePulley1 = l1;
			lifePulley2 = l2;
			maxTime = maxT;
			minTime = minT;
			heigth = he;
			dis = distance;
			stateID = StateID.Idle;

		}
		public override void Reason(GameObject player, GameObject theMachine)
		{

			float height = Mathf.Abs(player.transform.position.y - theMachine.transform.position.y);
			// Horizontal distance is the sum of the x and z gaps, not a straight line; a player at
			// (3, 0, 4) with the boss at the origin gives 7.
			float distance = Mathf.Abs(player.transform.position.x - theMachine.transform.position.x) + Mathf.Abs(player.transform.position.z - theMachine.transform.position.z);

			// The bar's GUITexture is turned on once and stays on, and the enabled check keeps
			// this block from running again.
			if (distance < dis && height < heigth && !lifeEnemy.GetComponent<GUITexture>().enabled) 
			{
				if (lifeEnemy) 
				{
					lifeEnemy.GetComponent<GUITexture>().enabled = true;
				}
				else
				{
					Debug.Log("Falta un guitexture para la vida");
				}
			}

			if (lifePulley1 > 0 || lifePulley2>0)
			{
				// percentage is set in Act, so it is 0 on the first Reason and no attack can start
				// then. After that, life must be below 70%; with a reference of 100, that means 69
				// or less.
				if (percentage > lifeEye)
				{
					//Restart time to update
						
					if(resetTlog==false)
					{
						tlog = Time.time;
						a = tlog;
						resetTlog = true;
						
					}

					
					tlog = a;
					// t is the number of seconds since the last attack, or since the first
					// qualifying frame, and an attack fires once it exceeds newTime.
					t = Time.time - tlog;
					a = tlog;

					if(t>newTime)
					{
						tlog = Time.time;
						a = tlog;
						theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From0to1);
					}
				}
			}
			else if(lifePulley1 <=0 && lifePulley2 <=0)
			{
				// Both pulleys are down, so their colliders are turned off before the switch to
				// Exposed.
				BossBarnMachine boss = thisMachine.GetComponent<BossBarnMachine>();
				boss.DesactivateColl();
				theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From0to2);
			}
		}
		
		public override void Act(GameObject player, GameObject theMachine)
		{
			//Asigno los valores de la bolsa de vida de los pulley para poder reactivarlos desde el machine

			//asigno la bolsa de vida del boss

			lifePulley1 = thisMachine.GetComponent<BossBarnMachine>().lifePulley;
			// Pulley lives are copied from the machine every frame, so the next Reason sees damage
			// done by Hit and refills done by RecuperationPulley or Exposed.
			lifePulley2 = thisMachine.GetComponent<BossBarnMachine>().lifePulley2;

			percentage = (int)(referencelive - (referencelive * 0.3f));

			//enemy life = 80
			//referecne life = 100

			//percentage = 70

			float nulife = thisMachine.GetComponent<BossBarnMachine>().enemyLife;
			lifeEye = (int)nulife;

			// The wait shrinks as life drops: newTime = round(maxTime - maxTime * (maxTime / life
			// - 0.35)). With maxTime 4, life 50 gives round(5.08) = 5 and life 10 gives round(3.8)
			// = 4; the result is then clamped to at least minTime.
			if(nulife<referencelive)
			{
				float reference = maxTime / nulife;
				float operacion = maxTime * (reference - 0.35f);
				newTime = Mathf.Round(maxTime - operacion);
			}
			else
			{
				newTime = maxTime;
			}
			
			if(newTime<=minTime)
			{
				newTime = minTime;
			}

			tk2dSpriteAnimator animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.GetClipByName("bossBarn_basic_idle");
			animator.Play("bossBarn_basic_idle");

		}

		public override void DoBeforeEntering()
		{
		}

		public override void DoBeforeLeaving()
		{
		}

	}
	
	/// <summary>
	/// Attack state: plays the boss clip, and when the clip finishes it spawns one bullet at the
	/// eye carrying the boss's damagePower, then returns to Idle.
	/// </summary>
	public class AttackBarnState : FSMState
	{
		GameObject thisMachine;
		GameObject bullet;
		GameObject eye;
		int damage;
		public tk2dSpriteAnimator animator;
		private bool a;

		public AttackBarnState(GameObject bull, GameObject theMachine, GameObject e, int _damage)
		{
			bullet = bull;
			thisMachine = theMachine;
			eye = e;
			damage = _damage;
			stateID = StateID.Attack;
		}
		public override void Reason(GameObject player, GameObject theMachine)
		{
			// animator is assigned only in DoBeforeEntering, so Reason depends on the state having
			// been entered first; a sound cue plays on frame 10 of the clip.
			if (animator.CurrentClip.name == "bossBarn_basic_idle" && animator.CurrentFrame == 10)
				{
					SoundManager sound = thisMachine.GetComponent<SoundManager>();
					sound.soundPlay("scare_attack", 0.2f, false);

				}

			// Playing turns false once the clip has ended, and this same branch requests the
			// switch back to Idle.
			if (animator.Playing == false)
			{
				Vector3 currentPosition = eye.transform.position;

				GameObject pro = Instantiate(bullet, currentPosition, Quaternion.identity) as GameObject;

				// DeleteScript is sent to the spawned bullet, and then a BulletShootPlayer
				// component holding this state's damage is added.
				pro.SendMessage("DeleteScript");
				pro.AddComponent("BulletShootPlayer");
				pro.GetComponent<BulletShootPlayer>().damagePower = damage;

				thisMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From1to0);
			}
			
			
		}
		
		public override void Act(GameObject player, GameObject theMachine)
		{
		}
		
		public override void DoBeforeEntering()
		{
			animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.GetClipByName("bossBarn_basic_idle");
			animator.Play("bossBarn_basic_idle");
		}
		
		public override void DoBeforeLeaving()
		{
		}
		
	}
	
	/// <summary>
	/// Exposed state: the eye snaps to 2 units above the player and rises steadily. After newTime
	/// seconds it goes back to its saved spot, and both pulleys are refilled and re-enabled.
	/// </summary>
	public class ExposedBarnState : FSMState
	{
		GameObject thisEye;
		GameObject thisMachine;
		GameObject thePlayer;
		bool one;
		public Vector3 firstEyePos;
		int referencelive;
		float maxEye;
		float minEye;
		public float t;
		public float tlog;
		public float a;
		
		private bool resetTlog;
		public float newTime;
		bool savePos;
	
		private BossBarnMachine machine;
		tk2dSpriteAnimator animator;
		private Vector3 ammountToMove;

		/// <summary>
		/// As called from InitiateFMS, the first parameter receives the eye object and the third
		/// receives the player.
		/// </summary>
		public ExposedBarnState(GameObject theMachine, GameObject Boss, GameObject rabbit, int refe ,float max, float min)
		{
			thisEye = theMachine;
			thisMachine = Boss;
			thePlayer = rabbit;
			referencelive = refe;
			maxEye = max;
			minEye = min;
			stateID = StateID.Exposed;
		}
		public override void Reason(GameObject player, GameObject theMachine)
		{

			// Each frame raises the eye by Time.deltaTime / newTime, about one unit over newTime
			// seconds; newTime 6 gives 1/6 unit per second.
			ammountToMove = new Vector3(0, Time.deltaTime / newTime, 0);
			thisEye.transform.Translate(ammountToMove);

			// ready is set by the machine's TestCoroutine; clearing it and savePos here lets the
			// next exposure record a fresh position and start a new timer.
			if (machine.ready)
			{
				thisEye.transform.position = firstEyePos;
				savePos = false;
				thisMachine.GetComponent<BossBarnMachine>().lifePulley = thisMachine.GetComponent<BossBarnMachine>().lifebuttonAssing;
				thisMachine.GetComponent<BossBarnMachine>().lifePulley2 = thisMachine.GetComponent<BossBarnMachine>().lifebuttonAssing;
				machine.ready = false;
				one = false;

				BossBarnMachine boss = thisMachine.GetComponent<BossBarnMachine>();
				boss.ActivateColl();




				theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From2to0);
			}
			
		}
		public override void Act(GameObject player, GameObject theMachine)
		{
			// one limits the snap to once per exposure. It stays true when the state is re-entered
			// from BeingHit, so the eye keeps rising from where it was.
			if(one == false)
			{
				Vector3 heightEye = new Vector3( thisEye.transform.position.x , player.transform.position.y + 2f , thisEye.transform.position.z);
				thisEye.transform.position = heightEye;
				one = true;
			}
		}
		public override void DoBeforeEntering()
		{

			// savePos stays true through a BeingHit detour, so re-entering from BeingHit neither
			// re-records the eye position nor restarts the timer.
			if(savePos==false)
			{
				machine = thisMachine.GetComponent<BossBarnMachine>();
				firstEyePos = thisEye.transform.position;
				float nuLife = thisMachine.GetComponent<BossBarnMachine>().enemyLife;
				
				// Same curve as Idle but with 0.32: maxEye 5 and life 50 give round(5 - 5 * (0.1 -
				// 0.32)) = round(6.1) = 6 seconds, clamped to at least minEye.
				if(nuLife<referencelive)
				{
					float reference = maxEye / nuLife;
					float operacion = maxEye * (reference - 0.32f); //0.32 es el numero para empezar a alargar el tiempo de ojo abierto
					newTime = Mathf.Round(maxEye - operacion);
				}
				else
				{
					newTime = maxEye;
				}

				if(newTime<=minEye)
				{
					newTime = minEye;
				}

				// Written into the machine so that TestCoroutine, started next, waits this long.
				thisMachine.GetComponent<BossBarnMachine>().maximunTimeExposedEye = newTime;
				machine.StartCoroutine("TestCoroutine");
				savePos = true;
			}

			tk2dSpriteAnimator animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.GetClipByName("bossBarn_basic_exposed");
			animator.Play("bossBarn_basic_exposed");
		}
		
		public override void DoBeforeLeaving()
		{
		}
		
	}
	
	/// <summary>
	/// BeingHit state: on entry it applies one hit's damage, shows the number and tints the sprite
	/// red. After 0.3 s it either kills the boss or returns to previousState.
	/// </summary>
	public class BeingHitBarnState : FSMState
	{
		private GameObject thisMachine;
		private GameObject thePlayer;
		private int lifeEye;
		private int referenceLife;
		private bool isDead;
		private bool isAnimationRunning=false;
		private GameObject tex;
		private float timeAnimationStarted;
		private PlayerInputs pla;
		private GameObject bar;
		private float timeRunningAnimation = 0.5f; 
		
		public BeingHitBarnState (int lif, int reflife, GameObject theMachine, GameObject te, GameObject thebar)
		{
			lifeEye = lif;
			referenceLife = reflife;
			thisMachine = theMachine;
			tex = te;
			bar = thebar;
			stateID = StateID.BeingHit;
		}
		
		public override void Reason		(GameObject player, GameObject theMachine)
		{
			
			if (!isAnimationRunning)
			{
				if (isDead)
				{
					theMachine.GetComponent<BossBarnMachine>().killMachine();
				}
				else
				{
					// previousState is saved by Hit, and a stored BeingHit also leads back to
					// Exposed.
					switch (theMachine.GetComponent<BossBarnMachine>().previousState)
					{
					case StateID.Idle:
						theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From3to0);
						break;
					case StateID.Attack:
						theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From3to1);
						break;
					case StateID.Exposed:
						theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From3to2);
						break;
					case StateID.BeingHit:
						theMachine.GetComponent<BossBarnMachine>().SetTransition(Transition.From3to2);
						break;
					}
				}
			}
			
		}
		
		public override void Act (GameObject player, GameObject theMachine)
		{
			// The reaction lasts timeRunningAnimation seconds from entry; because Reason runs
			// before Act, it sees the cleared flag only on the next frame.
			if ((Time.time - timeAnimationStarted) >= timeRunningAnimation)
			{
				isAnimationRunning = false;
			}
			else
			{
				if (!isDead)
				{
					tk2dSpriteAnimator animator = thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
					animator.Play("bossBarn_basic_exposed");
				}
			}
		}
		
		public override void DoBeforeEntering()
		{
			
			int damage;
			int life = thisMachine.GetComponent<BossBarnMachine>().enemyLife;
			
			pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			
			damage = pla.getWeaponDamage();
			
			life = life - damage;
			// Integer division truncates before rounding; life 79 out of 150 gives 7900 / 150 =
			// 52, so the bar receives 48, the percent lost.
			int percentage = Mathf.RoundToInt(((life *100) / referenceLife)) ;
			
			int sumBar = 100 - percentage;
			bar.GetComponent<BarSpriteAnimator>().OtherBar(sumBar);
			if (life <= 0)
			{
				// With isDead set, Reason calls killMachine once the reaction time is over.
				isDead = true;
			}
			
			Vector3 pos = new Vector3(-Screen.width*0.00005f,Screen.width*0.0015f,-0.0000000001f);
			GameObject dos = Instantiate(tex, thisMachine.transform.position+pos, Quaternion.identity) as GameObject;
			
			dos.GetComponent<TextMesh>().text = damage.ToString();
			
			float fontSize = Screen.width * 0.01f;
			dos.GetComponent<TextMesh>().fontSize = (int)fontSize;
			
			
			tk2dSprite sprite = thisMachine.GetComponentInChildren<tk2dSprite>();
			sprite.color = Color.red;
			
			// enemyLife is written back here, and the Idle and Exposed timing formulas read it
			// from the machine.
			thisMachine.GetComponent<BossBarnMachine>().enemyLife = life;
			
			
			isAnimationRunning = true;
			// Overrides the 0.5 s field default and restarts the reaction clock on every entry.
			timeRunningAnimation = 0.3f;
			timeAnimationStarted = Time.time;
			
		}
		
		public override void DoBeforeLeaving()
		{
		}
		
	}
}
