/*
 * Runs a boss fight as a finite-state machine. FixedUpdate calls Reason and then Act on the
 * current FSMState each physics step, and the nested state classes move on by calling
 * SetTransition with transitions registered in InitiateFMS. The states coordinate through public
 * flags on the owning component: inAtt1 to inAtt4 choose the attack, timed coroutines set inone,
 * intwo and tRest, and playSound guards looping sounds. The waypoints f1, f2 and f3, found in
 * Start, give the positions the boss flies between. ThinkJakeState picks the next attack from
 * remaining life, and OnTriggerEnter sends hits into BeingHitJakeState, which subtracts damage and
 * either returns to the interrupted state or calls killJake.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Uses fsm, objective, enemyLife, previousState, SetTransition and the reward fields without
/// declaring them, so they come from EnemyBehaviour; every nested state reaches back into this
/// component through GetComponent&lt;BossJake&gt;() on the animal object or through its cached b.
/// </summary>
public class BossJake : EnemyBehaviour {

	//States Classes
	
		public class IdleJakesState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			GameObject enemyBar;
			BossJake b;
			bool once = false;
			bool once2 = false;
			tk2dSpriteAnimator animator;
			SoundManager sm;
	        private float dist2React = 10;
	        private float height2React = 3;



			/// <summary>
			/// Intro state: waits for forTheHonor and a player within 12 units on x, then freezes
			/// the player, flies the boss to waypoint f1, plays the landing and idle clips, shows
			/// the life bar and hands over to Think.
			/// </summary>
			public IdleJakesState(float distancia, float _height2React, GameObject animal, GameObject b)
			{
                this.dist2React = distancia;
                this.height2React = _height2React;
				enemyBar = b;
				stateID = StateID.Idle;
				thisAnimal = animal;
				
			 	

			}
			
			public override void Reason(GameObject player, GameObject animal){

				// Runs once, on the first Reason call: it starts the non-looping flight sound,
				// sets the main camera near clip plane to -100 and caches b, which every later
				// branch reads.
				if(!once){
					sm = animal.GetComponent<SoundManager>();
					sm.audio.loop = false;
					sm.soundFixedPlay("jake volando",0.5f,false);
					GameObject.FindWithTag("MainCamera").GetComponent<Camera>().nearClipPlane = -100;
					b = thisAnimal.GetComponent<BossJake>();
					once = true;
				}
				
				// While forTheHonor is false the state does nothing each step; no code in this
				// class sets it to true.
				if(b.forTheHonor){
					
					
					// Only the x gap counts here, e.g. player x 4 and boss x 14 gives 10, under
					// 12, so the intro starts; height and depth are ignored.
					float distance = Mathf.Abs(player.transform.position.x - animal.transform.position.x);
					if(distance < 12F){
						// The player is stopped only once it has landed, so a jump in progress
						// finishes first; once2 keeps the idle clip from restarting every step,
						// and DoBeforeLeaving gives the inputs back.
						if (player.GetComponent<PlayerPhysics>().grounded && !once2 ){
							player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_idle");
							player.GetComponent<PlayerInputs>().enabled = false; 
							once2 = true;
						}
						
						
						
						// A null animator doubles as the not-yet-landed marker: each step the boss
						// moves 0.09 units toward f1, and MoveTowards returns the target exactly
						// once it is within one step, so the equality test eventually passes and
						// the landing clip starts.
						if(animator == null){
							if(b.first.transform.position == animal.transform.position){
								animator = animal.GetComponentInChildren<tk2dSpriteAnimator>();
								animator.Play("jake_basic_afterFly");
								sm.audio.loop = false;
								sm.soundPlay("patada jake",1f,false);
							}
							else{
								// playSound makes the looping flight sound start once instead of
								// restarting every step.
								if(!animal.GetComponent<BossJake>().playSound){
									sm.audio.loop = true;
									sm.soundFixedPlay("jake volando",0.8f,false);
									animal.GetComponent<BossJake>().playSound = true;
								}
								animal.transform.position = Vector3.MoveTowards(animal.transform.position, b.first.transform.position,0.09F);
							}
						}else if(!animator.Playing && animator.CurrentClip.name == "jake_basic_afterFly"){
							animator.Play("jake_basic_idle");
							sm.audio.loop = false;
							sm.soundPlay("jake palmada",1f,false);
							
						}else if(!animator.Playing && animator.CurrentClip.name == "jake_basic_idle"){
							if(!enemyBar.GetComponent <GUITexture>().enabled){
								if(enemyBar){
									enemyBar.GetComponent<GUITexture>().enabled= true;
								}
								else{
									Debug.Log("falta la guitexture para la vida");
								}
							}
							// When the flight has set playSound, this flip clears it again so the
							// looping-sound guards in later states can fire.
							animal.GetComponent<BossJake>().playSound = !animal.GetComponent<BossJake>().playSound; 
							animal.GetComponent<BossJake>().SetTransition(Transition.From0to1);
						}
					}
					
				}
			}
			
			
			


			public override void Act(GameObject player, GameObject animal)
			{
				
				
				
			}

			

			public override void DoBeforeEntering()
			{
			
				Debug.Log("start IDLE");

				
			 
			}

			/// <summary>
			/// Leaving the intro hands control back to the player with the run clip and lowers the
			/// object named 1Obstaculo by 10 units on y; killJake raises the same object by 10
			/// again.
			/// </summary>
			public override void DoBeforeLeaving(){
				Debug.Log("end IDLE");
				GameObject player = GameObject.FindWithTag("Player");
				player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
				player.GetComponent<PlayerInputs>().enabled = true; 
				GameObject.Find("1Obstaculo").transform.position = new Vector3(GameObject.Find("1Obstaculo").transform.position.x, GameObject.Find("1Obstaculo").transform.position.y - 10F, GameObject.Find("1Obstaculo").transform.position.z);
			}
			
		}
		
		/// <summary>
		/// Decision state: on entry it flips the inAtt flags to choose the next attack, then Reason
		/// routes to Relocate, Attack, Chase or Rest for that attack. b is only assigned in
		/// DoBeforeEntering, so Reason depends on the state having been entered first.
		/// </summary>
		public class ThinkJakeState : FSMState
		{
		 

			GameObject thisAnimal;
			BossJake b;
			bool once = false;
			int refe = 0;
			tk2dSpriteAnimator animator;
			bool one=false;
			
			public ThinkJakeState(GameObject animal, int r)
			{
				stateID = StateID.Think;
				thisAnimal = animal;
				refe = r;
			}
			
			public override void Reason(GameObject player, GameObject animal){


				// Attack 1 always goes through Relocate after the takeoff clip, which one lets
				// play only once; at f1 it also clears inone and intwo, because InOne and InTwo do
				// nothing while their flag is still set.
				if(b.inAtt1){

					if(animal.transform.position == b.first.transform.position){
						if (!one) {
							animator.Play("jake_basic_beforeFly");
							one = true;
						}
						
						if(!animator.Playing){
							one = false;
							b.inone = false;
							b.intwo = false;
							animal.GetComponent<BossJake>().SetTransition(Transition.From1to3);
						}
					}else{

						if (!one) {
							animator.Play("jake_basic_beforeFly");
							one = true;
						}
						
						if(!animator.Playing){
							one = false;
							animal.GetComponent<BossJake>().SetTransition(Transition.From1to3);
						}

						
					}
					


				}else if(b.inAtt2){



					// Attack 2 starts only when the boss stands exactly on f1; inone and intwo are
					// cleared and From1to7 leads to Attack, where the rockets run.
					if(animal.transform.position == b.first.transform.position){
						one = false;	
					b.inone = false;
					b.intwo = false;
						animal.GetComponent<BossJake>().SetTransition(Transition.From1to7);
					}
				}else if(b.inAtt3){

					// In the low-life cycle attack 3 takes off toward Relocate from f1, but from
					// anywhere else it goes straight to Chase.
					if(animal.transform.position == b.first.transform.position){
						
						if (!one) {
							animator.Play("jake_basic_beforeFly");
							one = true;
						}
						
						if(!animator.Playing){
							one = false;
							b.inone = false;
							b.intwo = false;
							animal.GetComponent<BossJake>().SetTransition(Transition.From1to3);
						}
					
					}else{
						b.inone = false;
						b.intwo = false;
						one = false;
						animal.GetComponent<BossJake>().SetTransition(Transition.From1to4);
					}
				
				}else if(b.inAtt4){
					
					b.inone = false;
						b.intwo = false;
						one = false;
						animal.GetComponent<BossJake>().SetTransition(Transition.From1to5);
				}








			}


			public override void Act(GameObject player, GameObject animal)
			{
				
				

				
			}

			

			public override void DoBeforeEntering()
			{
			
				Debug.Log("start thnik");

				if (!once) {
					b = thisAnimal.GetComponent<BossJake>();
					once = true;
				}
				
				
				
				// refe is the starting life, so with referenceLife 200 a life of 120 stays in
				// attacks 1 and 2, and 100 or less moves to attacks 3 and 4; a set inone also
				// forces this branch. Here the first entry sets inAtt1, and later entries swap 1
				// and 2 only after inone or intwo has been raised by its timer.
				if(refe* 0.5F <b.enemyLife || b.inone){

					if(!b.inAtt1 && !b.inAtt2){

						b.inAtt1=!b.inAtt1;
						
					}else if((b.inAtt1 && !b.inAtt2) || (b.inAtt2 && !b.inAtt1)){
					if(b.inone || b.intwo){
							Debug.Log("debo entrar y cambio de ataque 1o2");
							b.inAtt1 = !b.inAtt1;
							b.inAtt2 = !b.inAtt2;
						}
					}
				}else if(refe* 0.5F >= b.enemyLife){
					
					// The first low-life entry clears attacks 1 and 2 and selects 3; each later
					// entry swaps 3 and 4, so the Chase and hug round alternates with the Rest
					// hand throw.
					Debug.Log("menos del 50%");
					if(!b.inAtt3 && !b.inAtt4){
						
						b.inAtt1 = false;
						b.inAtt2 = false;
						b.inAtt3=!b.inAtt3;
						
					}else if((b.inAtt3 && !b.inAtt4) || (b.inAtt4 && !b.inAtt3)){
						Debug.Log("debo entrar y cambio de ataque 3o4");
						b.inAtt3 = !b.inAtt3;
						b.inAtt4 = !b.inAtt4;
					}
				}
				
				// The animator is fetched on every entry, before Reason uses it.
				animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
			 
			}

			public override void DoBeforeLeaving(){

				Debug.Log("end thing");

			}
		



			
		}
		
		/// <summary>
		/// Attack 1: the boss faces the player and shoots bullets at a fixed delay while it is more
		/// than 3 units away, sidestepping in z toward the player's depth, until the player comes
		/// close (back to Think) or InOne sets inone (on to Relocate).
		/// </summary>
		public class A1JakeState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			GameObject aBullet;
			BossJake b;
			bool once = false;
			bool ready = true;
			tk2dSpriteAnimator animator;
			float timeBullets;
			float times;
			float delays;
			bool noAttack;
			Vector3 pos;
			SoundManager soundManager;
	        private float dist2Reacts = 10;
	        private float height2React = 3;
			private string directions = "right";

			public A1JakeState(float distancia, float _height2React, GameObject animal, float d, GameObject _b)
			{
                this.dist2Reacts = distancia;
                this.height2React = _height2React;
				delays = d;
				stateID = StateID.Align;
				thisAnimal = animal;
				aBullet = _b;
				
			 	

			}
			
			public override void Reason(GameObject player, GameObject animal){

				//direccion
				float height =Mathf.Abs(player.transform.position.y - animal.transform.position.y);
				// distance adds the x and z gaps and ignores height, e.g. gaps of 2 in x and 1.5
				// in z give 3.5, which is still far enough to shoot.
				float distance = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
				float distancex  = player.transform.position.x - animal.transform.position.x;
				float distancez = Mathf.Abs(player.transform.position.z - animal.transform.position.z);

				#region Direccion del spirite

				// Facing works by the sign of localScale.x: positive when the player is left of or
				// level with the boss on x, negative when the player is to the right; directions
				// records the same side for the bullet.
				if(distancex <=0 ){
					directions = "left";
					if(animal.transform.localScale.x <0){
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}
				}else if(distancex > 0){
					directions = "right";
					if(animal.transform.localScale.x >0){
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}

				}
				#endregion




				// Shooting needs both an x-plus-z gap over 3 and a height gap under height2React;
				// a player within 3 units sends the boss back to Think unless inone is already
				// set.
				if(distance> 3F){

					if(height < height2React){
						
						// times is the time since the last shot, e.g. delay 2, last shot at 10.0
						// and now 12.1 gives 2.1, so the attack clip starts; the bullet leaves on
						// frame 2 of that clip, and then timeBullets restarts the wait.
						times = Time.time - timeBullets;
						
						
						if(times>=delays ){
							animator.Play("jake_basic_attack1");
							if(animator.CurrentFrame == 2){
								Debug.Log("boom");
							
							if(distancex <=0 ){
								if(animal.transform.localScale.x <0){
									directions = "right";
									animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
								}
							}else if(distancex > 0){
								if(animal.transform.localScale.x >0){
									directions = "left";
									animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
								}
							}
							float bulletx = 0;

							// The bullet spawns 1.8 units to the facing side and 0.1 lower, e.g. a
							// boss at (5, 2, 0) facing left gives (3.2, 1.9, 0), and SetDirection
							// tells it which way to travel.
							if(directions == "left"){
								bulletx = -1.8f;
							}else{
								bulletx = 1.8f;
							}

							Vector3 futura = new Vector3(bulletx, -0.1F, 0f);
							
							
							Vector3 position = animal.transform.position + futura;
							
							GameObject shoot = Instantiate(aBullet,position, Quaternion.identity) as GameObject;
							shoot.SendMessage("SetDirection",directions);
							
							
		
							soundManager.soundPlay("disparo jake",1f,false);		
							timeBullets = Time.time;
							// If the player is more than 0.5 off in z, the boss takes a target at
							// its own x and y but the player's z and walks there at 0.05 per step
							// in the noAttack block below.
							if(distancez > 0.5F){
								if(!noAttack){
									noAttack = true;
								}
								pos = new Vector3 (animal.transform.position.x,animal.transform.position.y, player.transform.position.z);
							}
							ready = false;
							}
						}
						
					}	
				}else{
					
					if(!b.inone){
						ready = true;
						once = false;
						noAttack = false;
						timeBullets = Time.time;
						animal.GetComponent<BossJake>().SetTransition(Transition.From2to1);
					}
				}

				if(noAttack){
					animal.transform.position = Vector3.MoveTowards(animal.transform.position, pos, 0.05F);
					if(animator.CurrentClip.name == "jake_basic_walk"){
						if(animator.CurrentFrame == 5 || animator.CurrentFrame == 13){
							soundManager.soundPlay("pasos jake",1f,false);
						}
					}
				}
				
				if(!animator.Playing){
					animator.Play("jake_basic_walk");
				}
				// Reaching pos ends the sidestep; MoveTowards lands exactly on pos, so the
				// comparison holds.
				if(pos == animal.transform.position){
					ready = true;
					noAttack = false;
				}
				// inone is raised by InOne timeInAttack1 seconds after this attack began; the
				// state resets its fields, once included so the next visit starts a fresh timer,
				// and goes to Relocate.
				if(b.inone){
					ready = true;
					once = false;
					noAttack = false;
					timeBullets = Time.time;
					animal.GetComponent<BossJake>().SetTransition(Transition.From2to3);
				}
			}


			public override void Act(GameObject player, GameObject animal)
			{
				
				
				
				
				
			}
			
			/// <summary>
			/// Components are cached on the first entry. once is cleared only when the state leaves
			/// for Think or Relocate, so InOne is started once per round of this attack.
			/// </summary>
			public override void DoBeforeEntering()
			{
				Debug.Log("start alingggg");
				if(b == null){
					b = thisAnimal.GetComponent<BossJake>();
					soundManager = thisAnimal.GetComponent<SoundManager>();

				}

				animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
				


				if (!once) {
					b.StartCoroutine("InOne");
					once = true;
				}
			}

			public override void DoBeforeLeaving(){
				Debug.Log("end aling");
			}

			
		}
		/// <summary>
		/// Flying state that moves the boss between waypoints: from f1 it flies to f2; from
		/// elsewhere it either returns to f1 once inone is set or shuttles between f2 and f3. Each
		/// move ends with the landing clip, after which it goes to Align, Chase or Think.
		/// </summary>
		public class A2JakeState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			BossJake b;
			bool once = false;
			bool one = false;
			bool one2 = false;

			bool when = false;
			bool s1 = false;
			bool s2 = false;
			bool s3 = false;
			bool s4 = false;
			SoundManager soundManager;
			tk2dSpriteAnimator animator;
			GameObject second;
	        private float dist2React = 10;
	        private float height2React = 3;

			public A2JakeState(float distancia, float _height2React, GameObject animal)
			{
                this.dist2React = distancia;
                this.height2React = _height2React;
				stateID = StateID.Relocate;
				thisAnimal = animal;
			}
			
			public override void Reason(GameObject player, GameObject animal){

				// when, chosen on entry, records whether this move started on f1.
				if(!when){

					TO0();

				}else if(b.inone && !s1 && !s2){
					Debug.Log("1111");
					TO1();

				}else if(!b.inone && !s1 && !s2){
					
					// The x match picks the leg: at f2, s1 selects TO3 toward f3; at f3, s2
					// selects TO2 back to f2. Both flags stay set until the leg finishes, so this
					// check is skipped while flying.
					if(animal.transform.position.x == b.second.transform.position.x && !s1 && !s2){
						Debug.Log("22222");
						s1 = true;
						
					}else if(animal.transform.position.x == b.third.transform.position.x && !s1 && !s2){
						Debug.Log("33333");
						s2 = true;
					}
				}


				// DoBeforeEntering clears playSound, so the looping flight sound starts once per
				// visit.
				if(!animal.GetComponent<BossJake>().playSound){
					soundManager.audio.loop = true;
					soundManager.soundFixedPlay("jake volando",0.8f,false);
					animal.GetComponent<BossJake>().playSound = true;
				}

				
				
			if(s1){
					TO3();
				}else if(s2){
					TO2();

				}




				
			}
			


			/// <summary>
			/// Flies along x first, then to f2's full position, at 0.15 per step; once there it
			/// plays the landing kick once (one2) and, when that clip ends, goes to Align for
			/// attack 1 or to Chase otherwise.
			/// </summary>
			private void TO0(){
				if(thisAnimal.transform.position.x != b.second.transform.position.x ){
					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(b.second.transform.position.x,thisAnimal.transform.position.y,thisAnimal.transform.position.z),0.15F);

				}else if(thisAnimal.transform.position.y != b.second.transform.position.y ){

					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(b.second.transform.position.x,b.second.transform.position.y,b.second.transform.position.z),0.15F);

				}else{

					if(!one2){
						soundManager.audio.loop = false;
						soundManager.soundPlay("patada jake",1f,false);
						animator.Play("jake_basic_afterFly");
						
						one2 = true;
					}
					
					
					if(!animator.Playing){
						
						s1= false;
						s2 = false;
						
						one2 = false;
						one = false;
						
						if(b.inAtt1){
							thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From3to2);
						}else{
							thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From3to4);
						}
					}
					
				}
			
			}

			/// <summary>
			/// The return to f1 moves vertically first, then in x and z at a faster 0.26 per step,
			/// and ends in Think, where attack 1 or 2 is chosen again.
			/// </summary>
			private void TO1(){

				if(thisAnimal.transform.position.y != b.first.transform.position.y ){
					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(thisAnimal.transform.position.x,b.first.transform.position.y,thisAnimal.transform.position.z),0.15F);
					
				}else if(thisAnimal.transform.position.x != b.first.transform.position.x ){
					
					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(b.first.transform.position.x,thisAnimal.transform.position.y,b.first.transform.position.z),0.26F);
					
				}else{
					
					if(!one2){
						soundManager.audio.loop = false;
						soundManager.soundPlay("patada jake",1f,false);
						animator.Play("jake_basic_afterFly");
						one2 = true;
					}
					
					
					if(!animator.Playing){
						
						s1= false;
						s2 = false;
						
						one2 = false;
						one = false;

						thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From3to1);
						
					}
					



				}
			
			}

			/// <summary>
			/// Moves only along x at 0.35 per step, so y and z stay where they were; after the
			/// landing clip the state goes to Align.
			/// </summary>
			private void TO2(){
				
				if(thisAnimal.transform.position.x != b.second.transform.position.x ){
					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(b.second.transform.position.x,thisAnimal.transform.position.y,thisAnimal.transform.position.z),0.35F);
					
				}else{
					
					if(!one2){
						soundManager.audio.loop = false;
						soundManager.soundPlay("patada jake",1f,false);
						animator.Play("jake_basic_afterFly");
						one2 = true;
					}
					
					
					if(!animator.Playing){
						
						s1= false;
						s2 = false;
						
						one2 = false;
						one = false;
						
						thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From3to2);
						
					}
					
				}
				
			}


			/// <summary>
			/// Same leg as TO2 but toward f3's x, also ending in Align.
			/// </summary>
			private void TO3(){
				
				if(thisAnimal.transform.position.x != b.third.transform.position.x ){
					thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(b.third.transform.position.x,thisAnimal.transform.position.y,thisAnimal.transform.position.z),0.35F);
					
				}else {
					
					if(!one2){
						soundManager.audio.loop = false;
						soundManager.soundPlay("patada jake",1f,false);
						animator.Play("jake_basic_afterFly");
						one2 = true;
					}
					
					
					if(!animator.Playing){
						s1= false;
						s2 = false;
						one2 = false;
						one = false;
						
						thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From3to2);
						
					}
					
				}
				
			}

			public override void Act(GameObject player, GameObject animal)
			{
				
				
				
				
				
			}

			

			public override void DoBeforeEntering()
			{
				Debug.Log("start relocate");
				if(!once){
					soundManager = thisAnimal.GetComponent<SoundManager>();
					soundManager.audio.loop = false;
					b = thisAnimal.GetComponent<BossJake>();
					animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
					once = true;

				}

				// one stays true from entry until a move completes, so entering again mid-flight,
				// e.g. after BeingHit, keeps when, s1 and s2 instead of deciding them afresh; one2
				// likewise keeps the fly clip from replacing a landing clip already under way.
				if(!one){
				if(thisAnimal.transform.position == b.first.transform.position){
					when = false;
					
				}else{
					when = true;
				}
				s1= false;
				s2 = false;
				one = true;
				}






				
				if(!one2){
					animator.Play("jake_basic_fly");
				}

				// Only the loop flag is set here; the sound itself is started by the playSound
				// guard in Reason.
				soundManager.audio.loop = true;
				thisAnimal.GetComponent<BossJake>().playSound = false;



				Debug.Log(s1);
				Debug.Log(s2);
				Debug.Log("w"+when);
				


			 
			}

			public override void DoBeforeLeaving(){
				Debug.Log("end relocate");

				
				
			}
		




		 
			}

		/// <summary>
		/// Walks toward the player on x and z at 0.05 per step, keeping its own height, and
		/// switches to Attack once the x-plus-z gap is 1.6 or less, e.g. gaps of 1.0 and 0.5 give
		/// 1.5.
		/// </summary>
		public class A3JakeState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			BossJake b;
			bool once = false;
			tk2dSpriteAnimator animator;
	        private float dist2React = 10;
	        private float height2React = 3;
			SoundManager soundManager;
			public A3JakeState(float distancia, float _height2React, GameObject animal)
			{
                this.dist2React = distancia;
                this.height2React = _height2React;
				stateID = StateID.Chase;
				thisAnimal = animal;
			}
			
			public override void Reason(GameObject player, GameObject animal){

				float distance = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
				
				if(distance <= 1.6F){
					
					animal.GetComponent<BossJake>().SetTransition(Transition.From4to6);
				}

				if(animator != null){
					if( animator.CurrentClip.name == "jake_basic_walk"){
						// Footstep sounds are tied to frames 5 and 13 of the walk clip.
						if(animator.CurrentFrame == 5 || animator.CurrentFrame == 13){
							soundManager.soundPlay("pasos jake",1f,false);
						}
					}
				}
			
				
				
				

				
				
			}


			/// <summary>
			/// Act uses the same scale-flip facing rule as the other states but records no
			/// direction, since Chase spawns nothing.
			/// </summary>
			public override void Act(GameObject player, GameObject animal)
			{
				float distancex  = player.transform.position.x - animal.transform.position.x;
				
				if(distancex <=0 ){
					if(animal.transform.localScale.x <0){
						
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}
				}else if(distancex > 0){
					
					if(animal.transform.localScale.x >0){
						
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}
					
				}
				
				thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position,new Vector3(player.transform.position.x, animal.transform.position.y, player.transform.position.z),0.05F);
				
				
			}

			

			public override void DoBeforeEntering()
			{
				Debug.Log("start chasae");
				if(!once){
					b = thisAnimal.GetComponent<BossJake>();
					soundManager = thisAnimal.GetComponent<SoundManager>();
					soundManager.audio.loop = false;
					animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
					once = true;
				}
				animator.Play("jake_basic_walk");
			}

			public override void DoBeforeLeaving(){
				Debug.Log("end chase");
			}
		



			
		}

		/// <summary>
		/// Hand attack: on entry ToRest starts; when it sets tRest the hand clip plays, the hand
		/// prefab spawns on frame 5, and the boss idles tinted yellow until that object is gone,
		/// then goes to Think. OnTriggerEnter lets only DamageAll hits interrupt this state.
		/// </summary>
		public class A4JakeState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			GameObject ahand;
			GameObject existHand;
			BossJake b; 
			bool once = false;
			bool once2 = false;
			bool once3 = false;
			tk2dSpriteAnimator animator;
	        private float dist2React = 10;
	        private float height2React = 3;
			private string directions = "right";
			SoundManager soundManager;
			tk2dSprite sprite;

			
			
			
			public A4JakeState(float distancia, float _height2React, GameObject animal, GameObject _h)
			{
                this.dist2React = distancia;
                this.height2React = _height2React;
				ahand = _h;
				stateID = StateID.Rest;
				thisAnimal = animal;
			}
			
			public override void Reason(GameObject player, GameObject animal){

				#region Direccion del sprite
				float distance2x  = player.transform.position.x - animal.transform.position.x;
				
				if(distance2x <=0 ){
					directions = "left";
					if(animal.transform.localScale.x <0){
						
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}
				}else if(distance2x > 0){
					directions = "right";
					if(animal.transform.localScale.x >0){
						
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
					}
					
				}
				#endregion


				if( b.tRest && !once3){
					animator.Play("jake_basic_hand");
					soundManager.soundPlay("jke puno dispara",1f,false);
					once3 = true;
				}
				
				
				
				// once limits spawning to one hand per throw, even though frame 5 lasts several
				// steps; the offset is -1.8 when facing left and 2.2 when facing right.
				if(animator.CurrentFrame == 5 && animator.CurrentClip.name == "jake_basic_hand" && !once ){

					float futura = 0f;
					
					if(directions == "left"){
						futura =-1.8f;
					}else{
						futura = 2.2f;
					}
					
					Vector3 desface = new Vector3(futura, 0f, 0f);
					
					
					Vector3 position = animal.transform.position + desface;
					
					GameObject shoot = Instantiate(ahand,position, Quaternion.identity) as GameObject;
					existHand = shoot;
					once = true;
				}

				// After the hand clip ends, the yellow tint and the looping clap sound run until
				// the hand object is destroyed.
				if(!animator.Playing){
					sprite = thisAnimal.GetComponentInChildren<tk2dSprite>();
					sprite.color = Color.yellow;
					animator.Play("jake_basic_idle");
					if(!thisAnimal.GetComponent<BossJake>().playSound){

						soundManager.audio.loop = true;
						soundManager.soundFixedPlay("jake palmada",1f,false);
						thisAnimal.GetComponent<BossJake>().playSound = true;
					}
				}

				// existHand compares equal to null once Unity destroys the spawned object, so this
				// fires when the hand is gone; all guards and tRest are reset so the next Rest
				// visit throws again.
				if(existHand == null && once){
					sprite.color = Color.white;
					once  = false;
					once2  = false;
					once3 = false;
					b.tRest = false;
					animal.GetComponent<BossJake>().SetTransition(Transition.From5to1);
				}
				
				

				


				
			}


			public override void Act(GameObject player, GameObject animal)
			{
				
				
				
				
				
			}

			

			public override void DoBeforeEntering()
			{
				Debug.Log("start rest");
				
				if(b == null){
					b = thisAnimal.GetComponent<BossJake>();
					animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
					soundManager = thisAnimal.GetComponent<SoundManager>();
				}
				
				// once2 keeps ToRest and the idle clip to one start per visit; it is cleared only
				// when the hand is gone.
				if(!once2){

					thisAnimal.GetComponent<BossJake>().playSound = false;
					b.StartCoroutine("ToRest");
					animator.Play("jake_basic_idle");
					once2 = true;
				}
			}

			public override void DoBeforeLeaving(){
				Debug.Log("end rest");
			}
		



			
		}

		/// <summary>
		/// Runs two attacks: in attack 2 it prepares and fires rockets, then turns on the bullet
		/// spawners until intwo is set; in attack 3 it lines up with the player in z and lands
		/// three hug hits, then goes to Think. Reason acts only in attack 3, sending the boss back
		/// to Chase when the player gets away.
		/// </summary>
		public class ShotJakeState : FSMState
		{
		 
			Ray ray;
			GameObject hit;
			GameObject thisAnimal;
			BossJake b; 
			bool once = false;
			bool once2 = false;
			bool attack = false;
			bool stop = false;
			int count = 0;
			float timeRemaining;
			float timeTheAttackLast = 1F;
			float time2Wait2Attack = 1.5F;
			bool hasAttackAnimationStarted = false;
			float timeAttackRemains = 0F;
			tk2dSpriteAnimator animator;
			tk2dSpriteAnimator animator2;
			
	        private float dist2React = 10;
	        private float height2React = 3;
			Vector3 sideOffset = Vector3.zero;
			string directions = "right";
			SoundManager soundManager;
			float vel;
			tk2dSprite sprite;
			
			public ShotJakeState(float distancia, float _height2React ,GameObject animal,GameObject h)
			{
                this.dist2React = distancia;
                this.height2React = _height2React;
				stateID = StateID.Attack;
				hit = h;
				thisAnimal = animal;
			}
			
			public override void Reason(GameObject player, GameObject animal){


				if(b.inAtt3){
				float height =Mathf.Abs(player.transform.position.y - animal.transform.position.y);
				float distance = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
				// Leaves for Chase only when the player is beyond 1.6 in x plus z, under 4 in
				// height, and no clip is playing, so a hug already started finishes first.
				if(distance > 1.6F && height < 4 && !animator.Playing){
					animal.GetComponent<BossJake>().SetTransition(Transition.From6to4);
				}
				}


				
			}


			public override void Act(GameObject player, GameObject animal)
			{
				#region Direccion del sprite
				float distancex = 	player.transform.position.x - animal.transform.position.x;
				float distance = 	Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);
				float distancez =  player.transform.position.z - animal.transform.position.z;
				float distanceabsz = Mathf.Abs(player.transform.position.z - animal.transform.position.z);
				
				
				
				//direccion
				if(distancex <=0 ){
					directions = "left";
					if(animal.transform.localScale.x <0){
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
								}
								}else if(distancex > 0){
									directions = "right";
									if(animal.transform.localScale.x >0){
						animal.transform.localScale = new Vector3(-animal.transform.localScale.x,animal.transform.localScale.y,animal.transform.localScale.z);
									}
					
							}
#endregion

					#region Ataques
				if(b.inAtt2){
					// Rockets begin only after the prepare clip has ended; once2 keeps the
					// activation of r and the first rocket clip to once per visit.
					if(!animator.Playing && animator.CurrentClip.name == "jake_basic_prepareRockets" && !once2){
					sprite.color = Color.yellow;
					
					b.r.SetActive(true);

					animator2 = 	b.r.GetComponent<tk2dSpriteAnimator>();
					animator2.Play("jake_rockets");
					once2 = true;

					}

					// Each time the rocket clip ends, count rises; the first four ends replay it
					// with the missile sound, and from the fifth the boss idles, r is switched off
					// and both spawners on. count keeps rising after that, so this branch runs
					// again on every later step.
					if(animator2!=null && !animator2.Playing){
						count++;
						
						if(count >4){

					sprite.color = Color.white;
					animator.Play("jake_basic_idle");
					if(!thisAnimal.GetComponent<BossJake>().playSound){
						
						soundManager.audio.loop = true;
						soundManager.soundFixedPlay("jake palmada",1f,false);
						thisAnimal.GetComponent<BossJake>().playSound = true;
					}
					

						//desactivar rockets
						b.r.SetActive(false);
						//activar spawners de mis spawners
						b.spawnerBullets.SetActive(true);
						b.spawnerBullets2.SetActive(true);
							
					}else{

						
						thisAnimal.GetComponent<BossJake>().playSound = false;
					animator2.Play("jake_rockets");
						soundManager.soundPlay("jake dispara misiles",1f,false);

						
					}

					}


					// intwo is raised by InTwo timeInAttack2 seconds after entry; it shuts the
					// spawners and resets count and the guards, so the next attack 2 starts again
					// from the prepare clip.
					if(b.intwo){
						//desactivar spawners de mis spawners
						b.spawnerBullets.SetActive(false);
						b.spawnerBullets2.SetActive(false);
						count = 0;
						once = false;
						once2 = false;			
						
						thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From6to1);
					}

				}else if(b.inAtt3){

					// A hit spawns only on frame 5 of the hug while attack is true, so each hug
					// gives one hit, parented to the boss 0.5 units on the facing side and lasting
					// 0.3 seconds. After the third hit count exceeds 2, everything resets and the
					// state goes to Think.
					if(animator.CurrentFrame == 5 && animator.CurrentClip.name == "jake_basic_hug" && attack){
						
						count++;
						Debug.Log("ataqueeeee"+count);
						
						
						//animation
						
						float futura = 0f;
						
						if(directions == "left"){
							futura = -0.5f;
						}else{
							futura = 0.5f;
						}
						
						Vector3 desface = new Vector3(futura, 0f, 0f);
						
						
						Vector3 position = animal.transform.position + desface;
						
						GameObject shoot = Instantiate(hit,position, Quaternion.identity) as GameObject;
						shoot.transform.parent = animal.transform;
						shoot.GetComponent<HitBehaviour>().lifeTime = 0.3F;
						timeAttackRemains = Time.time;
						
						attack = false;

						
						
						if(count > 2){
							
							timeRemaining = Time.time;
							timeAttackRemains = 0F;
							hasAttackAnimationStarted = false;
							stop = false;
							attack = false;
							count = 0;
							once = false;
							once2 = false;
							
							thisAnimal.GetComponent<BossJake>().SetTransition(Transition.From6to1);
						}
					}
						
						
					// Hugs happen only when the z gap is under 0.3; otherwise the boss walks
					// toward the player's x and z at 0.05 per step.
					if(distanceabsz < 0.3F){
						
						if(stop){			
							
							vel = 0f;
														
						}
						if(animator.CurrentClip.name == "jake_basic_walk" && stop){
						}
						// timeAttackRemains is 0 until a hit lands, so on the step a hug starts
						// the second check passes too, resetting timeRemaining and setting stop.
						// The next hug therefore waits time2Wait2Attack from that step, e.g. a hug
						// starting at t=20 is followed by one at about t=21.5.
						if(Time.time - timeRemaining >= time2Wait2Attack){
							
							
							//VEL 0 por 1 segundo y cambiar animacion
							if(!hasAttackAnimationStarted){
								hasAttackAnimationStarted = true;
								vel = 0.05F;
								attack = true;
								animator.Play("jake_basic_hug");
								soundManager.soundPlay("jake abrazo",1f,false);
								stop = false;
							}
							
							if(Time.time - timeAttackRemains >= timeTheAttackLast){
								timeRemaining = Time.time;
								stop = true;
								timeAttackRemains = 0F;
								hasAttackAnimationStarted = false;
								
								
								
								
								
								
								
							}
						}
						
					}else if(distanceabsz >= 0.3F){
						
						Vector3 c1 = Vector3.zero;
						

						if(0.5F < distance){
							
							thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position, new Vector3(player.transform.position.x, thisAnimal.transform.position.y, player.transform.position.z),0.05F);
							animator.Play("jake_basic_walk");
							
						}else{

							

						if(distancez >0){
							sideOffset =  new Vector3(0.9f, 0, 0);
						}else{
							sideOffset = new Vector3(-0.9f, 0, 0);
						}

						

						
						if(distancex>0){
							c1 = player.transform.position+ sideOffset;
						}else{
							c1 = player.transform.position - sideOffset;
						}
						
						
						thisAnimal.transform.position = Vector3.MoveTowards(thisAnimal.transform.position, new Vector3(player.transform.position.x, thisAnimal.transform.position.y, player.transform.position.z),0.05F);
						
						animator.Play("jake_basic_walk");
						}
						


						
						
					}
				

					if(animator != null ){
						if( animator.CurrentClip.name == "jake_basic_walk"){
							if(animator.CurrentFrame == 5 || animator.CurrentFrame == 13){
								soundManager.soundPlay("pasos jake",1f,false);
							}
						}
					}
					

				}
#endregion


			}

			

			public override void DoBeforeEntering()
			{
				Debug.Log("start att");
				if(b == null){
					soundManager = thisAnimal.GetComponent<SoundManager>();
					animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
					b = thisAnimal.GetComponent<BossJake>();
					sprite = thisAnimal.GetComponentInChildren<tk2dSprite>();
				}

				// once keeps the rocket preparation and InTwo to one start per round and is
				// cleared only when the state leaves for Think; if count already exceeds 4, the
				// rockets are done and entry just shows idle.
				if(!once){
					if(b.inAtt2){
						
						soundManager.soundPlay("jake apuntando misiles",1f,false);
						animator.Play("jake_basic_prepareRockets");
						b.StartCoroutine("InTwo");
					}
				once = true;
				}
				
				if(count >4 ){
					animator.Play("jake_basic_idle");
				}

				
				

			}

			/// <summary>
			/// Leaving stops any loop and clears playSound, so the next state's guard starts its
			/// own sound again.
			/// </summary>
			public override void DoBeforeLeaving(){
				soundManager.audio.loop = false;
				thisAnimal.GetComponent<BossJake>().playSound = false;
				Debug.Log("end att");
			}
		}

		/// <summary>
		/// Applies one hit: on entry it subtracts damage, shows the number, tints the boss red and
		/// updates the life bar; Reason then either kills the boss or returns to the state that was
		/// interrupted.
		/// </summary>
		public class BeingHitJakeState : FSMState
		{
		 
			bool isDead;
			bool isAnimationRunning;
			GameObject thisAnimal;
			GameObject thePlayer;
			BossJake b; 
			bool once = false;
			float timeRunningAnimation = 2f;
			float timeAnimationStarted;
			PlayerInputs pla;
			bool damageAll;
			int otherDamage;
			GameObject tex;
			GameObject enemyBar;
			
			public BeingHitJakeState(GameObject animal,GameObject texto, GameObject thebar)
			{
				thisAnimal = animal;
				timeRunningAnimation = 1f;
				enemyBar = thebar;
				stateID = StateID.BeingHit;
				tex = texto;
			}
			
			public override void Reason(GameObject player, GameObject animal){
				
				
				// Reason runs before Act in each FixedUpdate, so the first step after entry still
				// sees isAnimationRunning true; Act clears it once timeRunningAnimation has
				// passed, and the return happens on a later step.
				if(!isAnimationRunning){
					if(isDead){
						animal.GetComponent<BossJake>().killJake();
						
					}else{

						Debug.Log(animal.GetComponent<BossJake>().previousState);
						
						// previousState is written by OnTriggerEnter just before the hit
						// transition. If another hit arrives while this state is active,
						// previousState becomes BeingHit, and refState, which keeps the last other
						// state's name, picks the way back instead.
						switch(animal.GetComponent<BossJake>().previousState) {
							case StateID.Idle:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to0);
								break;
							case StateID.Align:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to2);
								break;
							case StateID.Relocate:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to3);
								break;
							case StateID.Chase:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to4);
								break;
							case StateID.Rest:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to5);
								break;
							case StateID.Attack:
								animal.GetComponent<BossJake>().SetTransition(Transition.From7to6);
								break;
							case StateID.BeingHit:
								if(b.refState == "Align"){
									animal.GetComponent<BossJake>().SetTransition(Transition.From7to2);
								}else if(b.refState == "Relocate"){
									animal.GetComponent<BossJake>().SetTransition(Transition.From7to3);
								}else if(b.refState == "Chase"){
									animal.GetComponent<BossJake>().SetTransition(Transition.From7to4);
								}else if(b.refState == "Rest"){
									animal.GetComponent<BossJake>().SetTransition(Transition.From7to5);
								}else if(b.refState == "Attack"){
									animal.GetComponent<BossJake>().SetTransition(Transition.From7to6);
								}
								break;
							default:
								break;
						}
						
						
						
						
					}
				}
				
			}
			
			public override void Act(GameObject player, GameObject animal){
				
				if(Time.time - timeAnimationStarted >= timeRunningAnimation){
					isAnimationRunning = false;
				}

				
				
			}
			
			public override void DoBeforeEntering()
			{
				if(!once){
					b = thisAnimal.GetComponent<BossJake>();
					once = true;
				}






				//animacion del daño. idle sin animator.play
				int lifeEnemy = thisAnimal.GetComponent<BossJake>().enemyLife;
				damageAll = thisAnimal.GetComponent<BossJake>().all;
				otherDamage = thisAnimal.GetComponent<BossJake>().otherDamage;
				int  damagepoints = 0;
				// Damage comes from the player's current weapon unless the trigger marked the hit
				// as all; then the stored otherDamage is used and the flag is cleared, so it
				// applies to this hit only.
				if(!damageAll){
					pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
					damagepoints = pla.getWeaponDamage();
				}else{
					damagepoints = otherDamage;
					thisAnimal.GetComponent<BossJake>().all = false;
				}
				
				// The text offset and font size scale with screen width, e.g. 1280 pixels gives
				// font size 12 and an upward offset of 1.92.
				Vector3 desface = new Vector3(-Screen.width*0.00005f, Screen.width*0.0015f , -0.000000001f);
				GameObject texto = Instantiate(tex,thisAnimal.transform.position + desface, Quaternion.identity) as GameObject;
				texto.GetComponent<TextMesh>().text = damagepoints.ToString();
				float fontSize = Screen.width *0.01f;
				texto.GetComponent<TextMesh>().fontSize = (int) fontSize;
				
				
				
				int finalPoints = lifeEnemy - damagepoints;
				tk2dSprite sprite = thisAnimal.GetComponentInChildren<tk2dSprite>();
				sprite.color = Color.red;
				
				thisAnimal.SendMessage("particleGenerate",SendMessageOptions.DontRequireReceiver);
				
				// Life at or below zero marks the boss dead; instead of the hurt clip, killJake
				// runs from Reason after the short wait.
				if(finalPoints <= 0){
					isDead = true;
				}else{
					tk2dSpriteAnimator animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
					animator.Play("jake_basic_beingHit");
				}
				
				// The percentage uses integer division before rounding, e.g. 450 life left of 1000
				// gives 45, so the bar is told that 55 percent is lost.
				int lifePercentage = Mathf.RoundToInt(finalPoints*100/b.referenceLife);
				int reducedLife = 100-lifePercentage;
				enemyBar.GetComponent<BarSpriteAnimator>().OtherBar(reducedLife);
				GameObject ca = GameObject.Find("carriotBar");
				if(ca){
					ca.SendMessage("addCarriotValue");
				}
				
				
				isAnimationRunning = true;
				// enemyLife is written back here, so ThinkJakeState compares the new value on its
				// next entry; the 0.01-second wait replaces the 1 second set in the constructor.
				thisAnimal.GetComponent<BossJake>().enemyLife = finalPoints;
				timeRunningAnimation = 0.01f;
				timeAnimationStarted = Time.time;
			}
			
			public override void DoBeforeLeaving(){
				Debug.Log("end being");

			}
	}

		public class ExposedJakeState : FSMState
		{
		 
			Ray ray;
			GameObject thisAnimal;
			
	        private float dist2React = 10;
	        private float height2React = 3;
			
			/// <summary>
			/// Every callback is empty, so in this state the boss neither moves nor leaves by
			/// itself, and OnTriggerEnter has no branch for it.
			/// </summary>
			public ExposedJakeState(GameObject animal)
			{
				
				stateID = StateID.Exposed;
				thisAnimal = animal;
			}
			
			public override void Reason(GameObject player, GameObject animal){
				
				
				
				
			}


			public override void Act(GameObject player, GameObject animal)
			{
				
				
				
				
				
			}

			

			public override void DoBeforeEntering()
			{
				
			}

			public override void DoBeforeLeaving(){

			}
		}



	//Public Variables
	[HideInInspector]
	public int referenceLife;
	
	/// <summary>
	/// Prefabs and scene objects set in the Inspector: hit, bullet and hand are spawned by the
	/// attack states, texto holds the damage numbers, hurtParticle plays on impact and vanish on
	/// death, and r and the two spawners are toggled during the rocket attack.
	/// </summary>
	public GameObject hit;
	public GameObject bullet;
	public GameObject hand;
	public GameObject texto;
	public GameObject hurtParticle;
	public GameObject r;
	public GameObject spawnerBullets;
	public GameObject spawnerBullets2;
	public GameObject vanish;
	/// <summary>
	/// Timer flags: InOne, InTwo and ToRest raise inone, intwo and tRest after their delays, and
	/// the states clear them when a round ends.
	/// </summary>
	[HideInInspector]
	public bool inone;
	[HideInInspector]
	public bool intwo;
	[HideInInspector]
	public bool tRest;
	[HideInInspector]
	public bool inAtt1;
	/// <summary>
	/// Set by ThinkJakeState: attacks 1 and 2 while life is above half, 3 and 4 at half or below;
	/// the states test them in the order 1 to 4.
	/// </summary>
	[HideInInspector]
	public bool inAtt2;
	[HideInInspector]
	public bool inAtt3;
	[HideInInspector]
	public bool inAtt4;
	
	GameObject lifeBar;
	/// <summary>
	/// Waypoints found by the names f1, f2 and f3 in Start; Idle and Relocate fly between them.
	/// </summary>
	[HideInInspector]
	public GameObject first;
	[HideInInspector]
	public GameObject second;
	[HideInInspector]
	public GameObject third;
	
	
	/// <summary>
	/// Filled by OnTriggerEnter for DamageAll hits and read by BeingHitJakeState.
	/// </summary>
	[HideInInspector]
	public bool all;
	[HideInInspector]
	public int otherDamage;
	/// <summary>
	/// Name of the last state other than BeingHit, used to return after a hit that arrives during
	/// BeingHit.
	/// </summary>
	[HideInInspector]
	public string refState;


	/// <summary>
	/// Inspector tuning: the reach in height for attack 1, the seconds before inone, intwo and
	/// tRest are raised, and the delay between attack 1 shots.
	/// </summary>
	public float height2React = 3;
	public float timeInAttack1 = 10F;
	public float shootingDelayInAtt1 = 2F;
	public float timeInAttack2 = 10F;
	public float timeToHand = 1F;
	/// <summary>
	/// Gate for the intro in IdleJakesState; nothing in this class sets it.
	/// </summary>
	[HideInInspector]
	public bool forTheHonor;

	/// <summary>
	/// Shared guard for looping sounds: a state starts its loop only while this is false and then
	/// sets it true, and several states clear it on entry or exit.
	/// </summary>
	[HideInInspector]
	public bool playSound;

	//Private variables
	tk2dSpriteAnimator animator;
	// Use this for initialization
	void Start () {
		// Scene objects are looked up by name, so enemyLife, f1, f2 and f3 must exist when Start
		// runs.
		lifeBar = GameObject.Find("enemyLife");
		if(startObjAttack){
			if (objective == null)
			{
				objective = GameObject.FindGameObjectWithTag("Player");
			}
		}
		first = GameObject.Find("f1");
		second = GameObject.Find("f2");
		third = GameObject.Find("f3");
		
		// referenceLife must be set before InitiateFMS, because ThinkJakeState takes it in its
		// constructor as the base for the halfway test.
		referenceLife = enemyLife;
		
		InitiateFMS();
		
		animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		
	}
	
	/// <summary>
	/// Each physics step runs the current state's Reason and then its Act, with objective passed as
	/// the player.
	/// </summary>
	void FixedUpdate () {
		fsm.CurrentState.Reason(objective, this.gameObject);
		fsm.CurrentState.Act(objective, this.gameObject);
	}

	/// <summary>
	/// Each AddTransition pairs a Transition with the StateID it leads to from that state, and the
	/// numbers in the names do not always match the target, e.g. From1to7 takes Think to Attack and
	/// From0to5 takes Idle to Align.
	/// </summary>
	public override void InitiateFMS(){
		IdleJakesState idleJakesState = new IdleJakesState(this.distanceToReact,this.height2React,this.gameObject, this.lifeBar);
		idleJakesState.AddTransition(Transition.From0to1, StateID.Think);
		idleJakesState.AddTransition(Transition.From0to5, StateID.Align);
		
		ThinkJakeState thinkJakeState = new ThinkJakeState(this.gameObject,this.referenceLife);
		thinkJakeState.AddTransition(Transition.From1to2, StateID.Align);
		thinkJakeState.AddTransition(Transition.From1to3, StateID.Relocate);
		thinkJakeState.AddTransition(Transition.From1to4, StateID.Chase);
		thinkJakeState.AddTransition(Transition.From1to5, StateID.Rest);
		thinkJakeState.AddTransition(Transition.From1to7, StateID.Attack);
		
		
		
		A1JakeState  firstJakeState = new A1JakeState(this.distanceToReact,this.height2React,this.gameObject,this.shootingDelayInAtt1,bullet);
		firstJakeState.AddTransition(Transition.From2to1, StateID.Think);
		firstJakeState.AddTransition(Transition.From2to3, StateID.Relocate);
		firstJakeState.AddTransition(Transition.From2to6, StateID.Attack);
		firstJakeState.AddTransition(Transition.From2to7, StateID.BeingHit);
		
		A2JakeState  secondJakeState = new A2JakeState (this.distanceToReact,this.height2React,this.gameObject);
		secondJakeState.AddTransition(Transition.From3to1, StateID.Think);
		secondJakeState.AddTransition(Transition.From3to2, StateID.Align);
		secondJakeState.AddTransition(Transition.From3to4, StateID.Chase);
		secondJakeState.AddTransition(Transition.From3to6, StateID.Attack);
		secondJakeState.AddTransition(Transition.From3to7, StateID.BeingHit);
		
		A3JakeState  thirdJakeState = new A3JakeState (this.distanceToReact, this.height2React, this.gameObject);
		thirdJakeState.AddTransition(Transition.From4to6, StateID.Attack);
		thirdJakeState.AddTransition(Transition.From4to7, StateID.BeingHit);
		
		A4JakeState  fourthJakeState = new A4JakeState (this.distanceToReact, this.height2React, this.gameObject, this.hand);
		fourthJakeState.AddTransition(Transition.From5to1, StateID.Think);
		fourthJakeState.AddTransition(Transition.From5to4, StateID.Chase);
		fourthJakeState.AddTransition(Transition.From5to6, StateID.Attack);
		fourthJakeState.AddTransition(Transition.From5to7, StateID.BeingHit);
		
		ShotJakeState  fifthJakeState = new ShotJakeState (this.distanceToReact, this.height2React, this.gameObject, hit);
		fifthJakeState.AddTransition(Transition.From6to1, StateID.Think);
		fifthJakeState.AddTransition(Transition.From6to2, StateID.Align);
		fifthJakeState.AddTransition(Transition.From6to3, StateID.Relocate);
		fifthJakeState.AddTransition(Transition.From6to4, StateID.Chase);
		fifthJakeState.AddTransition(Transition.From6to5, StateID.Rest);
		fifthJakeState.AddTransition(Transition.From6to7, StateID.BeingHit);
		fifthJakeState.AddTransition(Transition.From6to8, StateID.Exposed);
		
		BeingHitJakeState  sixthJakeState = new BeingHitJakeState (this.gameObject, texto,this.lifeBar);
		sixthJakeState.AddTransition(Transition.From7to2, StateID.Align);
		sixthJakeState.AddTransition(Transition.From7to3, StateID.Relocate);
		sixthJakeState.AddTransition(Transition.From7to4, StateID.Chase);
		sixthJakeState.AddTransition(Transition.From7to5, StateID.Rest);
		sixthJakeState.AddTransition(Transition.From7to6, StateID.Attack);
		
		ExposedJakeState  seventhJakeState = new ExposedJakeState (this.gameObject);
		seventhJakeState.AddTransition(Transition.From8to1, StateID.Think);
		seventhJakeState.AddTransition(Transition.From8to7, StateID.BeingHit);
		
		
		
		fsm = new FSMSystem();
		fsm.AddState(idleJakesState);
		fsm.AddState(thinkJakeState);
		fsm.AddState(firstJakeState);
		fsm.AddState(secondJakeState);
		fsm.AddState(thirdJakeState);
		fsm.AddState(fourthJakeState);
		fsm.AddState(fifthJakeState);
		fsm.AddState(sixthJakeState);
		fsm.AddState(seventhJakeState);
	}
	
	public void SetObjective(GameObject obj){
		objective = obj;
	}

	public void OnTriggerEnter(Collider obj){

		
		// Only Bullet and DamageAll triggers count as hits; an airborne player is frozen, and
		// Unfreeze releases them 0.2 seconds later.
		if(obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll"){



			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(startObjAttack){
				objective = player;
			}
			
			PlayerPhysics p = player.GetComponent<PlayerPhysics>();
			if(!p.grounded){
				player.SendMessage("Freeze");
			}
			StartCoroutine("Unfreeze");
			
			
			all = false;
			// A DamageAll object supplies its own damage, from BulletBehaviour if it has one and
			// from hand otherwise; all tells BeingHit to use it instead of the weapon.
			if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
			{
				all = true;
				otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
			}else if(obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null){
				all = true;
				otherDamage = obj.gameObject.GetComponent<hand>().damagePower;
			}
			
			
			
			// refState and previousState are captured before the transition, so BeingHit knows
			// where to return.
			if(fsm.CurrentStateID.ToString() != "BeingHit"){
				refState = fsm.CurrentStateID.ToString();
			}
			previousState = fsm.CurrentStateID;
			
			if(obj.gameObject.name == "Bullet(Clone)"){
				Destroy(obj.gameObject);					
				}
			
			// Idle, Align, Relocate and Chase take any hit, Rest only DamageAll, and Attack any
			// hit except during the rocket preparation clip; Think has no branch, so a hit there
			// only updates the fields above and plays the effects below.
			if(fsm.CurrentStateID == StateID.Idle)
				{
					PlayHitSound();
					SetTransition(Transition.From0to7);
				}
				else if(fsm.CurrentStateID == StateID.Align)
				{
					PlayHitSound();
					SetTransition(Transition.From2to7);
				}
				else if(fsm.CurrentStateID == StateID.Relocate)
				{
					PlayHitSound();
					SetTransition(Transition.From3to7);
				}
			else if(fsm.CurrentStateID == StateID.Chase)
				{								PlayHitSound();
					SetTransition(Transition.From4to7);
				}
			else if(fsm.CurrentStateID == StateID.Rest){
					if(obj.gameObject.tag == "DamageAll"){
						PlayHitSound();
						SetTransition(Transition.From5to7);
					}
				}
				else if(fsm.CurrentStateID == StateID.Attack && animator.CurrentClip.name != "jake_basic_prepareRockets")
				{
					
					PlayHitSound();
					SetTransition(Transition.From6to7);
				}

			// colorEffect sets the tint back to white 0.1 seconds later, undoing BeingHit's red.
			StartCoroutine("colorEffect");
			StartCoroutine("colorEffect");
			// The particle appears at the point of the boss collider nearest the projectile, moved
			// 0.2 toward negative z, and is destroyed after 0.15 seconds.
			Vector3 c = collider.ClosestPointOnBounds(obj.transform.position);
			c.z = c.z-0.2F;
			GameObject hurtingParticle = Instantiate(hurtParticle,c, Quaternion.identity) as GameObject;
			Destroy(hurtingParticle,0.15f);
		}
	}
	/// <summary>
	/// Plays the hit sound from this object's SoundManager for each hit that causes a transition.
	/// </summary>
	void PlayHitSound(){
		SoundManager so = gameObject.GetComponent<SoundManager>();
		so.soundPlay("jake atacado",0.8f,false);
	}
	IEnumerator Unfreeze(){
		yield return new WaitForSeconds(0.2f);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.SendMessage("UnFreeze");
	}
	
	IEnumerator colorEffect(){
		yield return new WaitForSeconds(0.1f);
			tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
			sprite.color = Color.white;
	}
	
	/// <summary>
	/// Started from Align's entry: if inone is still false it waits timeInAttack1 seconds, then
	/// sets inone unless the fight has moved to attacks 3 or 4, where a set inone would force Think
	/// back into the high-life branch.
	/// </summary>
	public IEnumerator InOne(){
		if(!inone){
			yield return new WaitForSeconds(timeInAttack1);
			//NO CAMBIA AL ESTAR EN OTROS ESTADOS
			
			if(!inAtt3 && !inAtt4){
				
				inone = true;
			}
			
			
		}
	}
	/// <summary>
	/// Same pattern for intwo with timeInAttack2, started when attack 2 enters Attack.
	/// </summary>
	public IEnumerator InTwo(){
		if(!intwo){
			yield return new WaitForSeconds(timeInAttack2);

			if(!inAtt3 && !inAtt4){
				
				intwo = true;
			}
			
		}
	}
	
	/// <summary>
	/// Raises tRest timeToHand seconds after Rest starts, which lets the hand throw begin; unlike
	/// the other timers it does not check the attack phase.
	/// </summary>
	public IEnumerator ToRest(){
		if(!tRest){
			yield return new WaitForSeconds(timeToHand);
			tRest = true;
		}
	}
	
	public void ReactionWhenHitsPlayer(){
		Debug.Log ("Test");
	}
	
	/// <summary>
	/// Death sequence: places and starts the vanish object where the boss stands, resets and hides
	/// the life bar, enables a named box collider and a MissNice action, unfreezes the player,
	/// registers the score, and raises 1Obstaculo back by 10.
	/// </summary>
	public void killJake(){

		vanish.SetActive(true);
		vanish.transform.position = gameObject.transform.position;
		vanish.GetComponent<jakeScape>().Activate();
		lifeBar.GetComponent<BarSpriteAnimator>().ResetBar();
		lifeBar.GetComponent<GUITexture>().enabled = false;
		GameObject.Find("Tubo Ms Nice(des)").GetComponent<BoxCollider>().enabled = true;
		GameObject.Find("contenedorMsNice").GetComponent<MissNice>().accion = true;
		GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");

		
		GameObject coinInstance;
		PlayerPhysics player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
		player.regScore(scorePoints);

		// Destroy takes effect at the end of the frame, so the position reads after it still see
		// the boss.
		Destroy(gameObject);
		Instantiate(explosion,gameObject.transform.position, Quaternion.identity);
		Quaternion rotation = Quaternion.Euler(0f, -90f, 45f);
		Vector3 desface = new Vector3(0f, 1.3f, 0f);
		// The coin spawns 1.3 units below the boss, rotated -90 degrees about y and 45 about z.
		coinInstance = Instantiate(coin, gameObject.transform.position-desface, rotation) as GameObject;
		GameObject carriotBar = GameObject.Find("carriotBar");
		if(carriotBar){
			carriotBar.SendMessage("addCarriotValue");
		}


		GameObject obstacle = GameObject.Find("1Obstaculo");
		obstacle.transform.position = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y + 10F, obstacle.transform.position.z);
		
	}
}
