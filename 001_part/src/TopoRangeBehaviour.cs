using UnityEngine;
using System.Collections;

/*Esta es la clase que manejara el comportamiento del enemigo topo*/
public class TopoRangeBehaviour : EnemyBehaviour {
	
	public GameObject topoBullet;
	public Transform reference;
	public float height2React;
	public float distanceToAttack;
	public GameObject text;
	public GameObject hurtParticle;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	public float timeOutOfEarth=3f;
	
	//metodo que al inicio del juego se fija cual es la inteligencia artificial que tendra el personaje, y le da un tiempo de vida inicial a la variable actualLife, igual a maximax cantidad de vida
	void Start () {			
		// The agent must be fetched before InitiateFMS, because the chase state receives this
		// reference in its constructor.
		aIAgent=GetComponent<NavMeshAgent>();
		InitiateFMS();
		actualLife=enemyLife;
		
		// A prefab left at zero enemyDamage is raised to 1, so contact with the player still deals
		// one point.
		if(enemyDamage==0)
			enemyDamage=1;
	}
	
	//Metodo que se refresca o es llamado cada frame, el estado actual de la maquina este reacciona y actua en base al objetivo y el objeto que maneja la maquina
	void Update () {
		//This routine examines the player position and other world objects every frame and makes a
		//decision what to do.
		fsm.CurrentState.Reason(objective, gameObject);
		// Reason runs before Act, so Act works on whatever state Reason left current this frame.
		fsm.CurrentState.Act(objective,gameObject);
	}
	
	//Metodo que inicializa los estados: "Idle", "Chase", "Attack", "BeingHit"; con sus respectivos estados y estado al cual transforma
	//a la vez que define si necesita un estado previo o algun estado siguiente.
	public override void InitiateFMS() 
	{
		// Idle can go to Chase, Attack or BeingHit. Chase gets no BeingHit transition, which
		// matches OnTriggerEnter ignoring hits while chasing.
		TRIdleState idle=new TRIdleState(distanceToReact,height2React,this.gameObject,distanceToAttack);
		idle.AddTransition(Transition.From0to1, StateID.Chase);
		idle.AddTransition(Transition.From0to2, StateID.Attack);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		TRChaseState chase=new TRChaseState(this.gameObject,distanceToReact, height2React,aIAgent,distanceToAttack);
		chase.AddTransition(Transition.From1to0, StateID.Idle);
		chase.AddTransition(Transition.From1to2, StateID.Attack);
		
		TRAttackState attack=new TRAttackState(this.gameObject,timeOutOfEarth,topoBullet,reference,objective,distanceToReact,distanceToAttack);
		attack.AddTransition(Transition.From2to1, StateID.Chase);
		attack.AddTransition(Transition.From2to3, StateID.BeingHit);
		attack.AddTransition(Transition.From2to0, StateID.Idle);
		
		// BeingHit returns only to Idle or Attack; TRBeingHitState picks between them from
		// previousState.
		TRBeingHitState beingHit2=new TRBeingHitState(this.gameObject,objective,text);
		beingHit2.AddTransition(Transition.From3to0, StateID.Idle);
		beingHit2.AddTransition(Transition.From3to2, StateID.Attack);
		
		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
		fsm.AddState(attack);
		fsm.AddState(beingHit2);
	}
	
	//metodo que al detectar un trigger, dependiendo su tag hace diferentes acciones
	public void OnTriggerEnter (Collider obj){
		
		// cuando toca un attack (golpe con machete) o bullet, empieza la animacion "BeingHit" del gusano.						
		if(fsm.CurrentStateID!=StateID.Chase){
			// Hits are handled only outside Chase, so a burrowed mole takes no damage. The sounds
			// further down still play in any state.
			if ((obj.gameObject.tag=="Bullet")||(obj.gameObject.tag=="DamageAll")){
				// A DamageAll object carries its damage either in BulletBehaviour or in
				// BulletShootPlayer. The all flag and otherDamage are read, and all is cleared, by
				// TRBeingHitState.DoBeforeEntering.
				if((obj.gameObject.tag=="DamageAll")&&(obj.GetComponent<BulletBehaviour>()!=null)){
					all=true;
					otherDamage=obj.gameObject.GetComponent<BulletBehaviour>().damagePower;	
				}
				
				if((obj.gameObject.tag=="DamageAll")&&(obj.GetComponent<BulletBehaviour>()==null)){
					all=true;
					otherDamage=obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
					
				}
				
				//Destroy the bullets
				if(obj.gameObject.name=="Bullet(Clone)")
					Destroy(obj.gameObject);
				
				GameObject targetPlayer = GameObject.FindGameObjectWithTag ("Player");
			
				//if the worm startObjAttack to true, the worm start attack
				if (startObjAttack) 
				{
					objective=targetPlayer;
				}

				PlayerPhysics ppScript = targetPlayer.GetComponent<PlayerPhysics>();
				// The player is frozen only while airborne, but Unfreeze is started on every hit
				// and sends UnFreeze 0.2 s later anyway.
				if (!ppScript.grounded) {
					targetPlayer.SendMessage("Freeze");
				}
			
				StartCoroutine("Unfreeze");
			
				//Stop velocity and stop the agent
				aIAgent.Stop ();
			
				//Set the previousState to the actualState, if its the beginig, we leave this instance in null 
				if(fsm.CurrentStateID!=StateID.BeingHit)
					previousState=fsm.CurrentStateID;
			
				//Generate the correct transition, consider if the actual state is chase we cant doit
				if(fsm.CurrentStateID==StateID.Idle)
				{
					// Only Idle and Attack have a transition into BeingHit.
					SetTransition(Transition.From0to3);
				}
				else if(fsm.CurrentStateID==StateID.Attack)
				{
					SetTransition(Transition.From2to3);
				}
				else
				{
					all=false;
				}
				//Start the corrutina color effect
				StartCoroutine("colorEffect");
			
				//Get the first contact point
				Vector3 v3Center = collider.ClosestPointOnBounds(obj.transform.position);
				// The hurt particle is shifted 0.2 units along -z from the closest bounds point
				// and lives for 0.15 s.
				v3Center.z -= 0.2f;
			
				//Instantiate the particle effect to remark the contact
				GameObject particles = Instantiate(hurtParticle, v3Center, Quaternion.identity) as GameObject;
				Destroy(particles,0.15f);
			}
		}
		
		tk2dSpriteAnimator animator = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		SoundManager sound= this.gameObject.GetComponent<SoundManager>();	
		
		// The volume depends on the hitting object's name: 0.5 for Hit(Clone), 0.1 for machete
		// hits and bullets.
		if(obj.name=="Hit(Clone)"){
			sound.soundPlay("mole atacado",0.5f, false);
		}
		else if(obj.name=="HitMachete(Clone)"){
			sound.soundPlay("mole atacado",0.1f, false);
		}
		else if(obj.name=="Bullet(Clone)"){
			sound.soundPlay("mole atacado",0.1f, false);
		}
	}
	
	//metodo que activa la corrutina de Unfreeze
	IEnumerator Unfreeze()
	{
		// Sends UnFreeze 0.2 s after the hit, whether or not Freeze was sent.
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
	}
	
	//metodo que activa la corrutina de colorEffect
	IEnumerator colorEffect()
	{
		// Undoes the red tint set by TRBeingHitState 0.05 s later, so a hit shows as a short
		// flash.
		yield return new WaitForSeconds(0.05f);
		tk2dSprite sprite =this.gameObject.GetComponentInChildren<tk2dSprite >();
		sprite.color=Color.white;
	}
	
	//metodo que cambia el estado del worm a Attack al tocar al player
	public override void ReactionWhenHitsPlayer(){		
		// Only Chase has a transition to Attack on touching the player.
		if (fsm.CurrentStateID == StateID.Chase) {
			SetTransition(Transition.From1to2);
		}
	}
	
	//metodo que destruye al personaje y genera la moneda cuando muere
	public void killCharacter() {
		
		// TRBeingHitState calls this every frame once the hurt time is over, so UnFreeze is sent
		// each frame until the death clip ends.
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
		GameObject coinObj;
		tk2dSpriteAnimator animator = this.GetComponentInChildren< tk2dSpriteAnimator>();
		//if death animation finishes, destroy the worm and drop the coin
		if ((animator.Playing==false)&&(animator.CurrentClip.name=="topo_basic_dead")){
			
			// Score is registered once, because the object is destroyed in the same block.
			PlayerPhysics scrPlayer=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
			scrPlayer.regScore(scorePoints);	
		
			// Destroy takes effect at the end of the frame, so the transform below is still
			// readable.
			Destroy(this.gameObject);
			Instantiate(explosion, this.gameObject.transform.position, Quaternion.identity);			
		
			// The constructor values are replaced at once by the Euler angles (90, 180, 0).
			Quaternion rot= new Quaternion(0,-90,45,0);
			rot.eulerAngles= new Vector3(90,180,0);
		
			//Instantiate the coins to drop
			Vector3 dropCoin = new Vector3(this.gameObject.transform.position.x ,this.gameObject.transform.position.y-coinDistance,this.gameObject.transform.position.z);
			// The coin appears coinDistance below the mole, with x and z unchanged.
			coinObj=Instantiate(coin,dropCoin, rot) as GameObject;
		
			GameObject carriotBar = GameObject.Find ("carriotBar");
					// The bar is found by name and is updated only if it exists in the scene.
					if (carriotBar) {
						carriotBar.SendMessage ("addCarriotValue");
					}															
		}
		
	}
}
