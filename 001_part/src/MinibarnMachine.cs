/*
 * Drives an enemy through a four-state machine (anticipation, idle, attack, being hit) built from
 * nested FSMState classes, with Update running the current state's Reason then Act against the
 * objective every frame. States change only through SetTransition, and each state reaches back to
 * the MinibarnMachine component for shared values such as enemyLife, lifeButton and ready. Damage
 * first drains the button's life; once that reaches zero the eye is exposed and hits drain body
 * life. The eye then stays open for exposedEyeTime before the button is restored. Idle waits
 * shorten as body life falls, and at zero life the machine explodes and drops a coin.
 */
using UnityEngine;
using System.Collections;

public class MinibarnMachine : EnemyBehaviour
{
	#region Generalization
	public void SetTransition(Transition t) { fsm.PerformTransition(t); }
	#endregion

	#region MinibarnMachine

	#region Variables
	/// <summary>
	/// Starting body life, saved in Start; IdleStateMini compares current enemyLife against it to
	/// decide whether to shorten idle waits.
	/// </summary>
	[HideInInspector]public int referenceLife;
	public int lifeButton;
	/// <summary>
	/// Starting button life, saved in Start so IdleStateMini can refill lifeButton after the
	/// eye-exposure window ends.
	/// </summary>
	[HideInInspector]public int lifebAssing;
	public GameObject button;
	public GameObject eye;
	public GameObject log;
	public GameObject pointInstatiate;
	public GameObject texto;
	public float maximumidleTimeBeforeAttack;
	public float minimunIdleTimeBeforeAttack;
	/// <summary>
	/// Only seeds IdleStateMini's timer fields; idle's Reason overwrites them from Time.time on its
	/// first call.
	/// </summary>
	[HideInInspector] public float timePassed;
	[HideInInspector] public float timeP;
	public float exposedEyeTime;
	/// <summary>
	/// Set by TestCoroutine after exposedEyeTime; IdleStateMini consumes and clears it to swap the
	/// eye back to the button.
	/// </summary>
	[HideInInspector] public bool ready;
	public float height2React=3.0f;
	#endregion
	
	#region Start
	void Start()
	{
		// Both snapshots must be taken before any hit lowers lifeButton or enemyLife.
		lifebAssing=lifeButton;
		referenceLife=enemyLife;
		InitiateFMS();
		// Eye and button both start with Desactivate; anticipation later calls Activate on the
		// button.
		eye.GetComponent<MinibarnDamage>().Desactivate();
		button.GetComponent<MinibarnDamage>().Desactivate();
		
	}
	#endregion
	
	#region Update
	// Update is called once per frame
	void Update ()
	{
		// Reason runs before Act, so a transition requested in Reason means Act runs on the new
		// state in the same frame.
		fsm.CurrentState.Reason(objective, gameObject);
		fsm.CurrentState.Act(objective, gameObject);
	}
	#endregion
	
	#region InitiateFMS
	public void InitiateFMS()
	{
		//anticipacion
		AnticipationStateMini anticipationState = new AnticipationStateMini(distanceToReact,height2React,gameObject,log,pointInstatiate,eye,button,damagePower);
		// Transition names encode state numbers: 0 Anticipation, 1 Idle, 2 Attack, 3 BeingHit.
		anticipationState.AddTransition(Transition.From0to1, StateID.Idle);
		anticipationState.AddTransition(Transition.From0to3, StateID.BeingHit);

		//idle
		IdleStateMini idleState = new IdleStateMini(timeP,timePassed,maximumidleTimeBeforeAttack,gameObject,lifeButton);
		idleState.AddTransition(Transition.From1to2, StateID.Attack);
		idleState.AddTransition(Transition.From1to3, StateID.BeingHit);
		
		//attack
		AttackStateMini attackState= new AttackStateMini(log,pointInstatiate,gameObject,maximumidleTimeBeforeAttack,damagePower);
		attackState.AddTransition(Transition.From2to1, StateID.Idle);
		attackState.AddTransition(Transition.From2to3, StateID.BeingHit);
		
		//HitORDIED
		BeingHitStateMini hitOrDiedState= new BeingHitStateMini(gameObject,texto);
		// BeingHit can return to any of the other three states, chosen from previousState.
		hitOrDiedState.AddTransition(Transition.From3to0, StateID.Anticipation);
		hitOrDiedState.AddTransition(Transition.From3to1, StateID.Idle);
		hitOrDiedState.AddTransition(Transition.From3to2, StateID.Attack);
		
		// preparando la máquina de estados: la pongo en marcha con el primer estado 
		fsm = new FSMSystem();
		fsm.AddState(anticipationState);
		fsm.AddState(idleState);
		fsm.AddState(attackState);
		fsm.AddState(hitOrDiedState);
	}
	#endregion
	
	#region SetObjective
	public void SetObjective(GameObject obj)
	{
		objective = obj;
	}
	#endregion
	
	#region OnTriggerEnter
	public void OnTriggerEnter(Collider obj)
	{
		
	}
	#endregion
	
	#region Hit
	/// <summary>
	/// Remembers where to return after the hit and switches to BeingHit from whichever state is
	/// active. While already in BeingHit, previousState is left alone, so a second hit still
	/// returns to the state before the first one. The eye check uses lifeButton before this hit's
	/// damage is applied.
	/// </summary>
	public void Hit(int id)
	{
		if(lifeButton<=0)
		{
			ActivateEye();
		}
		if(fsm.CurrentStateID!=StateID.BeingHit)
			previousState=fsm.CurrentStateID;
		
		if(fsm.CurrentStateID==StateID.Anticipation)
		{
			SetTransition(Transition.From0to3);
		}
		else if(fsm.CurrentStateID==StateID.Idle)
		{
			SetTransition(Transition.From1to3);
		}
		else if(fsm.CurrentStateID==StateID.Attack)
		{ 
			SetTransition(Transition.From2to3);
		}
		// colorEffect undoes, after 0.1 s, the red tint that BeingHitStateMini applies.
		StartCoroutine("colorEffect");
		StartCoroutine("colorEffect");
	}
	#endregion
	
	#region ReactionWhenHitsPlayer
	public void ReactionWhenHitsPlayer()
	{
		Debug.Log("Test");
	}
	#endregion
	
	#region Coroutines & Courrutine funcs
	IEnumerator colorEffect()
	{
		yield return new WaitForSeconds(0.1f);
		tk2dSprite sprite= gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color=Color.white;
	}
	/// <summary>
	/// Waits exposedEyeTime only if ready is not already set, then raises ready for IdleStateMini
	/// to pick up.
	/// </summary>
	public IEnumerator TestCoroutine()
	{
		if(!ready)
		{
			yield return new WaitForSeconds(exposedEyeTime);
			ready=true;
		}		
	}
	#endregion 
	
	#region ActivateButton
	public void ActivateButton()
	{
		eye.GetComponent<MinibarnDamage>().Desactivate();
		button.GetComponent<MinibarnDamage>().Activate();
	}
	#endregion
	
	#region ActivateEye
	public void ActivateEye()
	{
		eye.GetComponent<MinibarnDamage>().Activate();
		button.GetComponent<MinibarnDamage>().Desactivate();
	}
	#endregion
	
	#region KillMachine
	public void killMachine()
	{
        // Unity defers Destroy until the end of the frame, so the transform reads below still see
        // the live object.
        Destroy(gameObject);
		
		Instantiate(explosion,gameObject.transform.position,Quaternion.identity);
		
		Quaternion rot = new Quaternion(0f,-90f,45f,0f);
		// Setting eulerAngles replaces the constructor values, so the coin ends up rotated
		// (90,180,0).
		rot.eulerAngles=new Vector3(90,180,0);
		// The coin spawns coinDistance below the machine's position.
		Vector3 pos = new Vector3(gameObject.transform.position.x,
						      	  gameObject.transform.position.y-coinDistance, 
						      	  gameObject.transform.position.z);
					
		GameObject intantiatedC = Instantiate(coin, pos,rot) as GameObject;
		
		//Actualizar barra de puntos
		GameObject cbar = GameObject.Find("carriotBar");
        // GameObject.Find returns null when no such object exists, so the message is sent only
        // when the bar is in the scene.
        if(cbar)
        {
            cbar.SendMessage("addCarriotValue");
        }
	}
	#endregion
	
	#endregion
	
	#region AnticipationStateMini
	/// <summary>
	/// Opening state: waits for the player to come within range, plays the attack clip once, then
	/// fires a log and hands over to Idle.
	/// </summary>
	public class AnticipationStateMini :  FSMState
	{	
		#region Variables
		GameObject thisMachine;
		bool ready;
		public tk2dSpriteAnimator animator;
		public GameObject thelog;
		public GameObject point;
		public GameObject e;
		public GameObject b;
		int damage;

		/// <summary>
		/// Default only; the constructor overwrites it with distanceToReact.
		/// </summary>
		float dist2React=8.0f;
		float height2React=3.0f;
		
		#endregion
		
		#region Start
		public AnticipationStateMini (float distancia,float _height2React,GameObject theMachine ,GameObject log,GameObject pointto, GameObject eye,GameObject but,int _damage)
		{
			dist2React = distancia; 
			height2React=_height2React;
			thisMachine = theMachine;
			thelog = log;
			point =  pointto;
			e=eye;
			b=but;
			damage=_damage;
			stateID = StateID.Anticipation;
		}
		#endregion
		
		#region Reason
		public override void Reason(GameObject player, GameObject theMachine)
		{
			// Range is measured on the ground plane as a Manhattan distance, with height checked
			// separately. For example, player (3,0,4) and machine (0,1,0) give 3+4=7, which is
			// within 8, and height 1 is under 3.
			float distanceToTarget = Mathf.Abs (player.transform.position.x-theMachine.transform.position.x) +
				Mathf.Abs(player.transform.position.z-theMachine.transform.position.z);
			float heightToTarget=Mathf.Abs(player.transform.position.y-theMachine.transform.position.y);
			
			// The animator being null marks the first in-range frame, so the clip and sound start
			// only once.
			if(animator==null && distanceToTarget<=dist2React && heightToTarget<height2React)
			{
				animator =theMachine.GetComponentInChildren<tk2dSpriteAnimator>();
				animator.GetClipByName("scare_basic_attack");
				animator.Play("scare_basic_attack");
				e.GetComponent<MinibarnDamage>().Desactivate();
				
				SoundManager thisSoundManager=thisMachine.GetComponent<SoundManager>();
				thisSoundManager.soundPlay("scare_attack",0.5f,false);
			}
			// The in-range test short-circuits before animator.Playing is read, and animator has
			// already been set on any in-range frame. The log spawns 1 unit along x from the
			// point, and the state goes to Idle once the clip has finished.
			if(distanceToTarget<=dist2React && heightToTarget<height2React && !animator.Playing)
			{
				b.GetComponent<MinibarnDamage>().Activate();
				Vector3 offset=new Vector3(1.0f,0.0f,0.0f);
				Vector3 posPoint=point.transform.position+offset;
				GameObject ins = Instantiate(thelog,posPoint,point.transform.rotation) as GameObject;
				ins.GetComponent<BulletBehaviour>().damagePower=damage;
				theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From0to1);
			}
			
		}
		#endregion
		
		#region Act
		public override void Act(GameObject player, GameObject theMachine)
		{

			if(thisMachine.GetComponentInChildren<Renderer>().isVisible)
			{
				theMachine.audio.enabled=true;
			}
		}
		#endregion
		
		#region DoBeforeEntering
		/// <summary>
		/// Requests From0to1 on entry, so coming back here from BeingHit passes straight on to Idle
		/// instead of replaying the anticipation.
		/// </summary>
		public override void DoBeforeEntering()
		{
			thisMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From0to1);
		}
		#endregion
		
		#region DoBeforeLeaving
		public override void DoBeforeLeaving()
		{
		}
		#endregion
			
	}
	#endregion
	
	#region IdleStateMini
	/// <summary>
	/// Waits a life-dependent time before attacking, and manages the eye-exposure cycle once the
	/// button's life is gone.
	/// </summary>
	public class IdleStateMini :  FSMState
	{
		#region Variables
		GameObject thisMachine;
		float time;
		public float t;
		public float tlog;
		public int life;
		public float a;
		MinibarnMachine m;
		public bool active;
		
		bool resetTlog;
		public float newTime;
		#endregion
		
		#region Start
		public IdleStateMini(float ti,float timelog,float timeIdle, GameObject theMachine,int lif)
		{
			stateID = StateID.Idle;
			thisMachine = theMachine;
			time=timeIdle;
			t=ti;
			tlog=timelog;
			life=lif;
		}
		#endregion
		
		#region Reason
		public override void Reason(GameObject player, GameObject theMachine)
		{
			// resetTlog is never cleared, so the start time is stamped only on the first Reason
			// call.
			if(resetTlog==false)
			{
				tlog=Time.time;
				a=tlog;
				resetTlog=true;
			}	
			// The start time lives in a; tlog is restored from it each frame, which undoes the
			// stamp DoBeforeLeaving writes. Because a is reset only when an attack fires, time
			// spent in Attack or BeingHit counts toward the next wait.
			tlog=a;
			t=Time.time-tlog;
			a=tlog;
			
			if(t>newTime)
			{
				tlog=Time.time;
				a=tlog;
				theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From1to2);
			}
			// When the exposure window ends, the button is reactivated and refilled to its
			// starting life, and active is cleared so a later empty button can start a new window.
			if(m.ready)
			{
				m.ActivateButton();
				thisMachine.GetComponent<MinibarnMachine>().lifeButton=thisMachine.GetComponent<MinibarnMachine>().lifebAssing;
				m.ready=false;
				active=false;
			}
		}
		#endregion
		
		#region Act
		public override void Act(GameObject player, GameObject scarecrow)
		{
		}
		#endregion
		
		#region DoBeforeEntering
		/// <summary>
		/// Recomputes the wait from current life on every entry. Below starting life, newTime =
		/// round(time − (time·maxIdle/life − 0.25)). For example, maxIdle 6 and life 40: f = 0.9 −
		/// 0.25 = 0.65, so newTime = 5. Lower life gives a larger f and a shorter wait, never less
		/// than minIdle.
		/// </summary>
		public override void DoBeforeEntering()
		{
			life=thisMachine.GetComponent<MinibarnMachine>().lifeButton;
			m= thisMachine.GetComponent<MinibarnMachine>();
			
			float maxIdle=thisMachine.GetComponent<MinibarnMachine>().maximumidleTimeBeforeAttack;
			float LifeC=thisMachine.GetComponent<MinibarnMachine>().enemyLife;
			float minIdle=thisMachine.GetComponent<MinibarnMachine>().minimunIdleTimeBeforeAttack;
			int refLife=thisMachine.GetComponent<MinibarnMachine>().referenceLife;
			
			if(LifeC<refLife)
			{
				float time2fast=maxIdle/LifeC;
				float f=(time*time2fast)-0.25f;
				newTime=Mathf.Round(time-f);
			 
			}
			else
			{
				newTime=time;
			}
			if(newTime<=minIdle)
			{
				newTime=minIdle;
			}
			// With the button empty, the eye is exposed and a single exposure timer starts; the
			// active flag stops later entries from starting another.
			if (life<=0)
			{
				m.ActivateEye();
				if(active==false)
				{
					m.StartCoroutine("TestCoroutine");
					active=true;	
				}
			}	
			tk2dSpriteAnimator animator =thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.GetClipByName("scare_basic_idle");
			animator.Play("scare_basic_idle");
			
		}
		#endregion
	
		#region DoBeforeLeaving
		public override void DoBeforeLeaving()
		{
			tlog=Time.time;
		}
		#endregion
	}
	#endregion
	
	#region AttackStateMini
	/// <summary>
	/// Plays the attack clip, fires a log when the clip ends, then returns to Idle.
	/// </summary>
	public class AttackStateMini :  FSMState
	{
		#region Variables
		GameObject thelog;
		GameObject point;
		public tk2dSpriteAnimator animator;
		GameObject thisMachine;
		float time;
		int damage;
		#endregion
		
		#region Start
		public AttackStateMini (GameObject log,GameObject pointto,GameObject theMachine,float timeIdle,int _damage)
		{
			thelog = log;
			point=pointto;
			stateID = StateID.Attack;
			thisMachine = theMachine;
			time=timeIdle;
			damage=_damage;
		}
		#endregion

		#region Reason
		public override void Reason(GameObject player, GameObject theMachine)
		{	
			if(animator.CurrentClip.name=="scare_basic_attack")
			{
				// Sound is tied to frame 10 of the attack clip.
				if(animator.CurrentFrame==10)
				{
					SoundManager thisSoundManager=thisMachine.GetComponent<SoundManager>();
					thisSoundManager.soundPlay("scare_attack",0.2f,false);

				}
			}
			if(!animator.Playing)
			{
			 	Vector3 offset=new Vector3(1.0f,0.0f,0.0f);
				Vector3 posPoint=point.transform.position+offset;
				GameObject ins = Instantiate(thelog,posPoint,point.transform.rotation) as GameObject;
				ins.GetComponent<BulletBehaviour>().damagePower=damage;
				
				theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From2to1);
			}
		}
		#endregion
		
		#region Act
		public override void Act(GameObject player, GameObject scarecrow)
		{
		}
		#endregion
		
		#region DoBeforeEntering
		public override void DoBeforeEntering()
		{
			animator =thisMachine.GetComponentInChildren<tk2dSpriteAnimator>();
			animator.GetClipByName("scare_basic_attack");
			animator.Play("scare_basic_attack");
		}
		#endregion
		
		#region DoBeforeLeaving
		public override void DoBeforeLeaving()
		{
		}
		#endregion
	}
	#endregion
	
	#region BeingHitStateMini
	/// <summary>
	/// Applies the player's weapon damage on entry, tints the sprite red for a short window, then
	/// either kills the machine or returns to previousState.
	/// </summary>
	public class BeingHitStateMini :  FSMState
	{
		#region Variables
		GameObject thisMachine;
		bool isDead;
		bool isAnimationRunning;
		float timeRunningAnimation=0.5f;
		GameObject thePlayer;
		GameObject tex;
		float timeAnimationStarted;
		PlayerInputs pla;
		#endregion
		
		#region Start
		public BeingHitStateMini(GameObject theMachine,GameObject t)
		{
			stateID = StateID.BeingHit;
			thisMachine = theMachine;
			this.tex=t;
		}
		#endregion
		
		#region Reason
		public override void Reason(GameObject player, GameObject theMachine)
		{
			if(isAnimationRunning==false)
			{
				// Death is acted on only after the hit window has elapsed.
				if(isDead)
				{
					theMachine.GetComponent<MinibarnMachine>().killMachine();				
				}
				else
				{
					switch (theMachine.GetComponent<MinibarnMachine>().previousState)
					{
					case StateID.Anticipation:
						theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From3to0);
						break;
					case StateID.Idle:
						theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From3to1);
						break;
					case StateID.Attack:
						theMachine.GetComponent<MinibarnMachine>().SetTransition(Transition.From3to2);
						break;
					}
				}
			}
		}
		#endregion
		
		#region Act
		public override void Act(GameObject player, GameObject themachine)
		{
			// The window is measured from timeAnimationStarted; while it is open, a dead machine
			// keeps playing the attack clip.
			if(Time.time-timeAnimationStarted>=timeRunningAnimation)
			{
				isAnimationRunning=false;
			}
			else
			{		
				if(isDead)
				{
					tk2dSpriteAnimator animator= themachine.GetComponentInChildren<tk2dSpriteAnimator>();
					animator.Play("scare_basic_attack");
				}
			}	
		}
		#endregion
		
		#region DoBeforeEntering
		public override void DoBeforeEntering()
		{
			int bodyLife=thisMachine.GetComponent<MinibarnMachine>().enemyLife;
			int buttonLife=thisMachine.GetComponent<MinibarnMachine>().lifeButton;
			int dam;
			// Damage comes from the object tagged Player; a scene without one fails here.
			pla=GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
			dam=pla.getWeaponDamage();
			
			// Body life is damaged only once the button's life is spent; otherwise the button
			// absorbs the hit. Only body damage spawns a damage number.
			if(buttonLife<=0)
			{
				bodyLife-=dam;	
				// The offset and font size scale with screen width. For example, at 800 px wide
				// the text rises 3.6 units and uses font size 8.
				Vector3 offset= new Vector3(-Screen.width*0.00005f,(Screen.width*0.0045f),  -0.000000001f);
			
				GameObject text=Instantiate(tex,(thisMachine.transform.position+offset),Quaternion.identity) as GameObject;
				text.GetComponent<TextMesh>().text=dam.ToString();
				float fontSize=Screen.width*0.01f;
				text.GetComponent<TextMesh>().fontSize=(int)fontSize;
			}
			else
			{
				buttonLife-=dam;
			}
			
			if(bodyLife<=0)
			{
				isDead=true;
			}
			
			tk2dSprite sprite= thisMachine.GetComponentInChildren<tk2dSprite>();
			sprite.color=Color.red;
			// Results are computed on local copies and written back here, which Hit and
			// IdleStateMini read later.
			thisMachine.GetComponent<MinibarnMachine>().enemyLife=bodyLife;
			thisMachine.GetComponent<MinibarnMachine>().lifeButton=buttonLife;
			isAnimationRunning=true;
			// Sets the hit window to 0.1 s on entry, matching colorEffect's delay.
			timeRunningAnimation=0.1f;
			timeAnimationStarted=Time.time;		
			
		}
		#endregion
		
		#region DoBeforeLeaving
		public override void DoBeforeLeaving()
		{
		}
		#endregion
	}	
	#endregion
}
