using UnityEngine;
using System.Collections;

/*Esta es la clase que manejara el comportamiento del enemigo oruga*/
public class WormBehaviour : EnemyBehaviour {
	
	public float height2React;
	public GameObject text;
	public GameObject hurtParticle;
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	public float timeOutOfEarth=3f;
	
	//metodo que al inicio del juego se fija cual es la inteligencia artificial que tendra el personaje, y le da un tiempo de vida inicial a la variable actualLife, igual a maximax cantidad de vida
	void Start () {			
		// The agent must be set before InitiateFMS, because the chase state takes it in its
		// constructor.
		aIAgent=GetComponent<NavMeshAgent>();
		InitiateFMS();
		actualLife=enemyLife;
		
		// A zero enemyDamage is raised to 1, so contact with the player still deals one point.
		if(enemyDamage==0)
			enemyDamage=1;
	}
	
	//Metodo que se refresca o es llamado cada frame, el estado actual de la maquina este reacciona y actua en base al objetivo y el objeto que maneja la maquina
	void Update () {
		//This routine examines the player position and other world objects every frame and makes a
		//decision what to do.
		fsm.CurrentState.Reason(objective, gameObject);
		// Reason runs before Act in each frame.
		fsm.CurrentState.Act(objective,gameObject);
	}
	
	//Metodo que inicializa los estados: "Idle", "Chase", "Attack", "BeingHit"; con sus respectivos estados y estado al cual transforma
	//a la vez que define si necesita un estado previo o algun estado siguiente.
	public override void InitiateFMS() 
	{
		// The worm's Idle has no transition to Attack, unlike the mole's.
		EWIdleState idle=new EWIdleState(distanceToReact,height2React,this.gameObject);
		idle.AddTransition(Transition.From0to1, StateID.Chase);
		idle.AddTransition(Transition.From0to3, StateID.BeingHit);
		
		EWChaseState chase=new EWChaseState(this.gameObject,distanceToReact, height2React,aIAgent);
		chase.AddTransition(Transition.From1to0, StateID.Idle);
		chase.AddTransition(Transition.From1to2, StateID.Attack);
		
		// Attack has no transition back to Idle; it leaves only to Chase or BeingHit.
		EWAttackState attack=new EWAttackState(this.gameObject,timeOutOfEarth);
		attack.AddTransition(Transition.From2to1, StateID.Chase);
		attack.AddTransition(Transition.From2to3, StateID.BeingHit);
		
		// BeingHit returns to Idle or Attack, chosen from previousState.
		EWBeingHitState beingHit2=new EWBeingHitState(this.gameObject,objective,text);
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
			// Hits are ignored while in Chase; the hit sounds below still play.
			if ((obj.gameObject.tag=="Bullet")||(obj.gameObject.tag=="DamageAll")){
				if((obj.gameObject.tag=="DamageAll")&&(obj.GetComponent<BulletBehaviour>()!=null)){
					all=true;
					otherDamage=obj.gameObject.GetComponent<BulletBehaviour>().damagePower;	
				}
				
				if((obj.gameObject.tag=="DamageAll")&&(obj.GetComponent<BulletBehaviour>()==null)){
					all=true;
					// A DamageAll object without BulletBehaviour supplies its damage from
					// EnemyBehaviour.damagePower.
					otherDamage=obj.gameObject.GetComponent<EnemyBehaviour>().damagePower;
					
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
				// Freeze is sent only when the player is airborne. UnFreeze follows 0.2 s later in
				// every case.
				if (!ppScript.grounded) {
					targetPlayer.SendMessage("Freeze");
				}
			
				// The coroutine is started by name, so it can be stopped by the same name.
				StartCoroutine("Unfreeze");
			
				//Stop velocity and stop the agent
				aIAgent.Stop ();
			
				//Set the previousState to the actualState, if its the beginig, we leave this instance in null 
				if(fsm.CurrentStateID!=StateID.BeingHit)
					previousState=fsm.CurrentStateID;
			
				//Generate the correct transition, consider if the actual state is chase we cant doit
				if(fsm.CurrentStateID==StateID.Idle)
				{
					// Only Idle and Attack can enter BeingHit.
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
				// The particle is offset 0.2 along -z from the bounds point and is removed after
				// 0.15 s.
				v3Center.z -= 0.2f;
			
				//Instantiate the particle effect to remark the contact
				GameObject particles = Instantiate(hurtParticle, v3Center, Quaternion.identity) as GameObject;
				Destroy(particles,0.15f);
			}
		}
		
		tk2dSpriteAnimator animator = this.gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		SoundManager sound= this.gameObject.GetComponent<SoundManager>();	
		
		// The volume is chosen by the hitting object's name: 0.5 for Hit(Clone), 0.1 otherwise.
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
		yield return new WaitForSeconds(0.2f);
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
	}
	
	//metodo que activa la corrutina de colorEffect
	IEnumerator colorEffect()
	{
		// Restores white 0.05 s after the hit, ending the red flash.
		yield return new WaitForSeconds(0.05f);
		tk2dSprite sprite =this.gameObject.GetComponentInChildren<tk2dSprite >();
		sprite.color=Color.white;
	}
	
	//metodo que cambia el estado del worm a Attack al tocar al player
	public override void ReactionWhenHitsPlayer(){		
		// Touching the player switches to Attack only from Chase.
		if (fsm.CurrentStateID == StateID.Chase) {
			SetTransition(Transition.From1to2);
		}
	}
	
	//metodo que destruye al personaje y genera la moneda cuando muere
	public void killCharacter() {
		
		// This is called every frame from the hurt state until the death clip ends, and UnFreeze
		// is sent each time.
		GameObject.FindGameObjectWithTag ("Player").SendMessage ("UnFreeze");
		GameObject coinObj;
		tk2dSpriteAnimator animator = this.GetComponentInChildren< tk2dSpriteAnimator>();
		//if death animation finishes, destroy the worm and drop the coin
		if ((animator.Playing==false)&&(animator.CurrentClip.name=="topo_basic_dead")){
			
			// The score is given once, because the object is destroyed in the same block.
			PlayerPhysics scrPlayer=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
			scrPlayer.regScore(scorePoints);	
		
			// Destroy is deferred to the end of the frame, so the position below is still valid.
			Destroy(this.gameObject);
			Instantiate(explosion, this.gameObject.transform.position, Quaternion.identity);			
		
			Quaternion rot= new Quaternion(0,-90,45,0);
			// The Euler angles replace the quaternion's constructor values.
			rot.eulerAngles= new Vector3(90,180,0);
		
			//Instantiate the coins to drop
			Vector3 dropCoin = new Vector3(this.gameObject.transform.position.x ,this.gameObject.transform.position.y-coinDistance,this.gameObject.transform.position.z);
			// The coin drops coinDistance below the worm.
			coinObj=Instantiate(coin,dropCoin, rot) as GameObject;
		
			GameObject carriotBar = GameObject.Find ("carriotBar");
					// The bar is optional; it is found by name and skipped if absent.
					if (carriotBar) {
						carriotBar.SendMessage ("addCarriotValue");
					}															
		}
		
	}
}
