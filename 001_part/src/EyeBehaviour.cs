/*
 * Drives an eye enemy through a three-state machine: Anticipation, Attack and BeingHit. Update
 * calls the current state's Reason and then its Act every frame. When the grounded player comes
 * near, Anticipation takes the player's input, slides the eye 3 units along +x, tilts it and plays
 * a clip; when the clip ends it shows the life bar and switches to Attack. Attack waits
 * timeBeforeAttack through TestCoroutine and the shared ready flag, then fires a bullet and may
 * push the player. OnTriggerEnter records the previous state and the area-damage fields, and moves
 * Attack into BeingHit, which subtracts life, updates the bar, and either calls killMachine or
 * goes back to Attack.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EyeBehaviour : EnemyBehaviour
{

    /// <summary>
    /// Destroyed together with this enemy in killMachine.
    /// </summary>
    public GameObject cajon;
    /// <summary>
    /// Prefab handed to AttackEyeState; each instance it fires gets a BulletShootPlayer component
    /// carrying damagePower.
    /// </summary>
    public GameObject bullet;
    /// <summary>
    /// Damage-number prefab instantiated by BeingHitEyeState on every hit.
    /// </summary>
    public GameObject texto;
    /// <summary>
    /// Its position is the spawn point of every bullet the eye fires.
    /// </summary>
    public GameObject spa;
    /// <summary>
    /// Spawned at the contact point of a hit and destroyed 0.15 seconds later.
    /// </summary>
    public GameObject hurtParticle;
    /// <summary>
    /// Found by name in Start. Anticipation enables its GUITexture, BeingHit sets its value, and
    /// killMachine resets and hides it.
    /// </summary>
    private GameObject lifeBar;
    [HideInInspector]
    public bool ready;
    public float timeBeforeAttack = 2f;
    /// <summary>
    /// Largest vertical gap at which the anticipation sequence can start.
    /// </summary>
    public float height2React = 3f;
    [HideInInspector]
    public bool all;
    [HideInInspector]
    public int otherDamage;
    /// <summary>
    /// Starting life, used as the 100% reference for the life bar.
    /// </summary>
    private int referenceLife;

    void Start()
    {
        lifeBar = GameObject.Find("enemyLife");
        // Must be captured before any hit lowers enemyLife, because the bar percentage divides by
        // it.
        referenceLife = enemyLife;
        if (startObjAttack && !objective)
        {
            objective = GameObject.FindGameObjectWithTag("Player");
        }
        aIAgent = this.GetComponent<NavMeshAgent>();

        // Runs after lifeBar and referenceLife are set, because the state constructors copy both.
        InitiateFMS();
    }

    void Update()
    {
        // Reason may request a transition through SetTransition; Act is called after it in the
        // same frame.
        fsm.CurrentState.Reason(objective, this.gameObject);
        fsm.CurrentState.Act(objective, this.gameObject);
    }

    /// <summary>
    /// Transitions allowed: Anticipation to Attack or BeingHit, Attack to BeingHit, and BeingHit
    /// back to Attack only, so nothing returns to Anticipation.
    /// </summary>
    public override void InitiateFMS()
    {
        AnticipationEyeState anticip = new AnticipationEyeState(distanceToReact, height2React, gameObject, lifeBar);
        anticip.AddTransition(Transition.From0to1, StateID.Attack);
        anticip.AddTransition(Transition.From0to2, StateID.BeingHit);

        AttackEyeState attack = new AttackEyeState(bullet, damagePower, gameObject);
        attack.AddTransition(Transition.From1to2, StateID.BeingHit);

        BeingHitEyeState impact = new BeingHitEyeState(gameObject, texto, lifeBar, referenceLife);
        impact.AddTransition(Transition.From2to1, StateID.Attack);

        fsm = new FSMSystem();
        fsm.AddState(anticip);
        fsm.AddState(attack);
        fsm.AddState(impact);
    }

    public void SetObjective(GameObject obj)
    {
        objective = obj;
    }

    /// <summary>
    /// Only Bullet- or DamageAll-tagged colliders cause damage handling; the sound checks at the
    /// end run for every collider.
    /// </summary>
    public void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (startObjAttack)
            {
                objective = player;
            }

            PlayerPhysics physics = player.GetComponent<PlayerPhysics>();
            if (!physics.grounded) //Si el jugador está en el aire, su tiempo se detiene
            {
                player.SendMessage("Freeze");
            }
            // Started on every damaging hit, whether or not Freeze was sent; after 0.2 seconds it
            // sends UnFreeze.
            StartCoroutine("Unfreeze");

            //Comprobamos si se trata de daño por área o daño normal
            if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
            {
                // A DamageAll object that carries BulletBehaviour supplies its own damage.
                all = true;
                otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
            }

            // A DamageAll object without BulletBehaviour is read as a BulletShootPlayer.
            if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
            {
                all = true;
                otherDamage = obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
            }

            // Saved before any transition; BeingHit reads it to decide where to return.
            previousState = fsm.CurrentStateID;
            // Only objects with this exact name are destroyed; other damaging colliders stay.
            if (obj.gameObject.name == "Bullet(Clone)")
            {
                Destroy(obj.gameObject);
            }
            // A hit switches to BeingHit only while attacking. In any other state no damage is
            // applied and all is cleared, so area damage is not carried over to a later hit.
            if (fsm.CurrentStateID == StateID.Attack)
            {
                SetTransition(Transition.From1to2);
            }
            else
            {
                all = false;
            }
            // colorEffect turns the sprite back to white 0.1 seconds later, undoing the red tint
            // set by BeingHit.DoBeforeEntering.
            StartCoroutine("colorEffect");

            //Efecto partículas
            StartCoroutine("colorEffect");

            var hitPosition = collider.ClosestPointOnBounds(obj.transform.position); //Le daremos la posición al particle first en función del punto con el que el jugador colisione
            // Moves the particle 0.2 along negative z from the contact point.
            hitPosition.z -= 0.2f;
            var firstPar = Instantiate(hurtParticle, hitPosition, Quaternion.identity) as GameObject;
            Destroy(firstPar, 0.15f);

        }
        SoundManager sm = gameObject.GetComponent<SoundManager>();

        // All three hit names play the same clip at full volume without looping.
        if (obj.name == "Hit(Clone)")
        {
            sm.soundPlay("cubierta ojo", 1f, false);
        }
        else if (obj.name == "HitMachete(Clone)")
        {
            sm.soundPlay("cubierta ojo", 1f, false);
        }
        else if (obj.name == "Bullet(Clone)") {
            sm.soundPlay("cubierta ojo", 1f, false);
        }
    }

    IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
    }

    /// <summary>
    /// Efecto que da el colorear el sprite del enemigo cuando este recibe un ataque
    /// </summary>
    IEnumerator colorEffect()
    {
        yield return new WaitForSeconds(0.1f);
        tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
        sprite.color = Color.white;
    }

    /// <summary>
    /// Esta corrutina está a la espera de un tiempo pasado el cual se da la orden de atacar
    /// </summary>
    public IEnumerator TestCoroutine()
    {
        // If ready is already true the coroutine ends at once. AttackEyeState starts it only once
        // per shot cycle, guarded by its now flag.
        if (!ready)
        {
            yield return new WaitForSeconds(timeBeforeAttack);
            ready = true;
        }
    }

    public void ReactionWhenHitsPlayer()
    {
        Debug.Log("Test");
    }

    /// <summary>
    /// Reached from BeingHit once life is zero or below. It re-enables the player's physics and
    /// inputs, which a push or the anticipation sequence may have switched off, then resets and
    /// hides the bar, registers scorePoints and spawns the explosion and the coin.
    /// </summary>
    public void killMachine()
    {
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");

        GameObject coinO;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<PlayerPhysics>().enabled = true;
        player.GetComponent<PlayerInputs>().enabled = true;

        lifeBar.GetComponent<BarSpriteAnimator>().ResetBar();
        lifeBar.GetComponent<GUITexture>().enabled = false;
        PlayerPhysics playerPhysics = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
        playerPhysics.regScore(scorePoints);
        // Unity destroys the object at the end of the frame, so the lines below can still read
        // this transform.
        Destroy(this.gameObject);
        Destroy(cajon.gameObject);
        Instantiate(explosion, this.gameObject.transform.position, Quaternion.identity);
        Quaternion rot = new Quaternion(0, -90, 45, 0);
        // Assigning eulerAngles replaces all four components set by the constructor, so the coin
        // ends up at Euler (90, 180, 0).
        rot.eulerAngles = new Vector3(90, 180, 0);
        // The coin appears 2.8 units below the eye.
        Vector3 coinOffset = new Vector3(0, -2.8f, 0);
        coinO = Instantiate(coin, this.gameObject.transform.position + coinOffset, rot) as GameObject;
        // The carriot bar is optional and is messaged only if a GameObject with that name exists.
        GameObject carriotBar = GameObject.Find("carriotBar");
        if (carriotBar)
            carriotBar.SendMessage("addCarriotValue");
    }

    #region Estados FSM del enemigo
    /// <summary>
    /// Estado de parada previo al ataque
    /// </summary>
    public class AnticipationEyeState : FSMState
    {
        private Ray ray;
        private GameObject thisAnimal;
        private float dist2React = 10f;
        private float height2React = 3f;
        /// <summary>
        /// Latches true the first frame the player is in range, so the trigger fires once.
        /// </summary>
        private bool ready;
        /// <summary>
        /// True after the first Reason call has cached the sound manager, the start pose and the
        /// targets.
        /// </summary>
        private bool ini;
        /// <summary>
        /// True once the surprise clip has been started, so it is not restarted every frame.
        /// </summary>
        private bool anim;
        private Vector3 posI;
        private Quaternion rotF;
        /// <summary>
        /// Slide target, fixed on the first Reason call.
        /// </summary>
        private Vector3 move;
        public tk2dSpriteAnimator animator;
        private SoundManager soundManager;
        private GameObject lifeEnemy;

        public AnticipationEyeState(float distancia, float _height2React, GameObject aAnimal, GameObject _life)
        {
            dist2React = distancia;
            height2React = _height2React;
            stateID = StateID.Anticipation;
            thisAnimal = aAnimal;
            lifeEnemy = _life;
        }

        /// <summary>
        /// Moves through these stages frame by frame: detect the player, slide to move, tilt, play
        /// the clip, then hand over to Attack once the clip ends.
        /// </summary>
        public override void Reason(GameObject player, GameObject animal)
        {
            if (!ini)
            {
                soundManager = animal.GetComponent<SoundManager>();
                posI = thisAnimal.transform.position;
                // Built from the current raw quaternion components with z lowered by 1 and w set
                // to 1; slerping toward it drives rotation.z downward.
                rotF = new Quaternion(
                    thisAnimal.transform.rotation.x,
                    thisAnimal.transform.rotation.y,
                    thisAnimal.transform.rotation.z - 1,
                    1);
                // 3 units along +x from the position on the first frame.
                move = new Vector3(
                    thisAnimal.transform.position.x + 3,
                    thisAnimal.transform.position.y,
                    thisAnimal.transform.position.z);
                ini = true;
            }
            float my = animal.transform.position.y;
            float py = player.transform.position.y;
            float diffY = Mathf.Abs(py - my);
            float mx = animal.transform.position.x;
            float mz = animal.transform.position.z;
            float px = player.transform.position.x;
            float pz = player.transform.position.z;
            float diffX = Mathf.Abs(px - mx);
            float diffZ = Mathf.Abs(pz - mz);

            // Range is |dx| + |dz| against dist2Reac, with height checked on its own. Example: dx
            // 4, dz 3 gives 7, which is under the default 10, so the sequence starts if |dy| < 3
            // and the player is grounded.
            if (diffX + diffZ < dist2React && diffY < height2React && !ready && player.GetComponent<PlayerPhysics>().grounded)
            { //Si el jugador entra en el rango de alcance activo la secuencia inicial
             
                //Lanzamos sonido de aparición
                soundManager.soundPlay("ojo saliendo", 1.0f,false);

                //Cambios en el animator del player
                player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_idle");

                //Desactivamos inputs del player
                player.GetComponent<PlayerInputs>().enabled = false;


                ready = true;
            }

            // The slide must land exactly on move before the tilt starts. MoveTowards reaches the
            // target exactly; at 0.08 per frame, 3 units take 38 frames.
            if (thisAnimal.transform.position == move && ready)
            {
                // Tilts slowly down until rotation.z, the raw quaternion component, passes -0.15, then
                // plays the surprise clip once.
                if (thisAnimal.transform.rotation.z > -0.15f)
                {
                    // Moves 1% of the way toward rotF each frame.
                    thisAnimal.transform.rotation = Quaternion.Slerp(thisAnimal.transform.rotation, rotF, 0.01f);
                }
                else
                {
                    if (animator == null)
                    {
                        animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
                    }
                    if (!anim)
                    {
                        tk2dSpriteAnimationClip clip = animator.GetClipByName("eye_basic_surprise");
                        animator.Play("eye_basic_surprise");
                        anim = true;
                    }
                }
            }
            else if (thisAnimal.transform.position != move && ready)
            {
                animal.transform.position = Vector3.MoveTowards(animal.transform.position, move, 0.08f);
            }
            // animator is only fetched after the tilt finishes. When the surprise clip stops, the
            // bar is shown, the player gets input and the run animation back, and the machine
            // moves to Attack.
            if (animator != null)
            {
                if (!animator.Playing)
                {
                    if (!lifeEnemy.GetComponent<GUITexture>().enabled)
                    {
                        if (lifeEnemy)
                        {
                            lifeEnemy.GetComponent<GUITexture>().enabled = true;
                        }
                        else Debug.Log("Falta un guitexture para la vida");
                        
                    }
                    player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
                    player.GetComponent<PlayerInputs>().enabled = true; //Devolvemos los inputs al player
                    animal.GetComponent<EyeBehaviour>().SetTransition(Transition.From0to1);
                    Debug.Log("aaa");
                }
            }
        }

        public override void Act(GameObject player, GameObject animal)
        {

        }

        public override void DoBeforeEntering()
        {


        }

        /// <summary>
        /// Also restores the player when a hit moves Anticipation into BeingHit before the clip-end
        /// branch in Reason has run.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            GameObject thePlayer = GameObject.FindWithTag("Player");
            thePlayer.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
            thePlayer.GetComponent<PlayerInputs>().enabled = true; //Devolvemos los inputs al player
        }
    }

    /// <summary>
    /// Estado de ataque
    /// </summary>
    public class AttackEyeState : FSMState
    {
        private float dist2React = 10f;
        private float height2React = 3f;
        private Ray ray;
        private GameObject thisAnimal;
        private GameObject bullet;
        private int damage;
        /// <summary>
        /// True while a TestCoroutine wait for the current shot is running.
        /// </summary>
        private bool now;
        private EyeBehaviour eye;
        private Quaternion rotF;
        /// <summary>
        /// Horizontal gap at the last aiming step; aiming only steps again once the gap changes.
        /// </summary>
        private float lastGap;
        /// <summary>
        /// True after an aiming step, until the gap changes.
        /// </summary>
        private bool ya;
        /// <summary>
        /// Horizontal distance only: |player x - eye x|.
        /// </summary>
        private float checkingDistance;
        /// <summary>
        /// Position the player is pushed toward.
        /// </summary>
        private Vector3 force;
        private bool isForce;
        private tk2dSpriteAnimator animator;
        /// <summary>
        /// True once the attack clip has been started in this cycle.
        /// </summary>
        private bool once;
        private SoundManager soundManager;

        public AttackEyeState(GameObject _bull, int _dam, GameObject ani)
        {
            bullet = _bull;
            damage = _dam;
            thisAnimal = ani;
            stateID = StateID.Attack;
        }

        public override void Reason(GameObject player, GameObject animal)
        {
            // Recomputed every frame before the other checks use it.
            checkingDistance = Mathf.Abs(player.transform.position.x - animal.transform.position.x);
            // On first entry, lastGap is seeded with the current gap so aiming waits until the gap
            // changes.
            if (eye == null)
            {
                eye = animal.GetComponent<EyeBehaviour>();
                lastGap = checkingDistance;
            }
            // Starts one wait per cycle. The cycle is: wait timeBeforeAttack, play the attack
            // clip, fire when the clip ends, then clear ready and now so the cycle begins again.
            if (!now)
            {
                eye.StartCoroutine("TestCoroutine");
                now = true;
                once = false;
            }
            if (eye.ready) //Si es el momento de atacar....
            {

                if (!once)
                {
                    // animator and soundManager are cached in DoBeforeEntering; this state depends
                    // on them.
                    animator.Play("eye_basic_attack");
                    once = true;
                }
                // The bullet is fired only after the attack clip finishes.
                if (!animator.Playing)
                {
                    soundManager.soundPlay("disparo ojo", 0.5f, false);

                    animator.Play("eye_basic_idle");
                    //Instanciamos el prefab de la bala
                    GameObject bulletO;
                    bulletO = Instantiate(bullet, eye.spa.transform.position, new Quaternion(0, 0, 0, 1)) as GameObject;
                    // The DeleteScript message goes to the fresh bullet before BulletShootPlayer
                    // is added by name and given this state's damage.
                    bulletO.SendMessage("DeleteScript");
                    bulletO.AddComponent("BulletShootPlayer");
                    bulletO.GetComponent<BulletShootPlayer>().damagePower = damage;

                    //Aplicamos un empuje al player
                    if (checkingDistance < 2.8f)
                    {
                        force = new Vector3(player.transform.position.x + 4, player.transform.position.y, player.transform.position.z);
                        player.GetComponent<PlayerPhysics>().enabled = false;
                        player.GetComponent<PlayerInputs>().enabled = false;
                        isForce = true;
                    }
                    else
                    {
                        force = player.transform.position;
                    }

                    //Finaliza el ataque y reseteamos todo
                    eye.ready = false;
                    now = false;
            }
            }
            else //...si no rotamos el cañon del ojo.
            {
                // Aims only when the x gap is over 2.7 and the z angle is strictly between 341 and
                // 359 degrees.
                if (checkingDistance > 2.7f)
                {
                    if (animal.transform.rotation.eulerAngles.z > 341f && animal.transform.rotation.eulerAngles.z < 359f)
                    {
                        // The eye turns one 0.08-degree step per frame, and only while the
                        // player's x gap keeps changing. A standing player produces no further
                        // turning.
                        if (lastGap != checkingDistance)
                        {
                            ya = false;
                        }
                        if (!ya)
                        {
                            // The sign of the player's sprite scale.x picks the turning direction.
                            if (player.GetComponentInChildren<tk2dSprite>().scale.x < 0) //player está a la izquierda
                            {
                                ya = true;
                                lastGap = checkingDistance;
                                animal.transform.rotation = Quaternion.Euler(
                                    new Vector3(
                                        animal.transform.rotation.eulerAngles.x,
                                        animal.transform.rotation.eulerAngles.y,
                                        animal.transform.rotation.eulerAngles.z - 0.08f
                                        )
                                        );
                            }
                            else //player está a la derecha
                            {
                                ya = true;
                                lastGap = checkingDistance;
                                animal.transform.rotation = Quaternion.Euler(
                                    new Vector3(
                                        animal.transform.rotation.eulerAngles.x,
                                        animal.transform.rotation.eulerAngles.y,
                                        animal.transform.rotation.eulerAngles.z + 0.08f
                                        )
                                        );

                            }

                        }
                        // Pulls back a step that crossed a bound, keeping z within 341.1 to 358.9.
                        if (animal.transform.rotation.eulerAngles.z >= 359f) //Límite superior
                        {
                            animal.transform.rotation = Quaternion.Euler(new Vector3(animal.transform.rotation.eulerAngles.x, animal.transform.rotation.eulerAngles.y, 358.9f));
                        }
                        else if (animal.transform.rotation.eulerAngles.z <= 341f)//Límite inferior
                        {
                            animal.transform.rotation = Quaternion.Euler(new Vector3(animal.transform.rotation.eulerAngles.x, animal.transform.rotation.eulerAngles.y, 341.1f));
                        }
                    }
                }

            }
            //Si ha habido empuje lo aplicamos
            if (isForce)
            {
                // At 0.23 per frame, a 4-unit push takes 18 frames.
                player.transform.position = Vector3.MoveTowards(player.transform.position, force, 0.23f);
            }
            //Si recibe un golpe aquí y desde el estado anterior devolvemos los inputs
            if (force.x == player.transform.position.x)
            {
                // MoveTowards lands exactly on force, so exact equality ends the push and returns
                // physics and inputs.
                player.GetComponent<PlayerPhysics>().enabled = true;
                player.GetComponent<PlayerInputs>().enabled = true;
                isForce = false;
            }
        }
        public override void Act(GameObject player, GameObject animal)
        {
        }

        public override void DoBeforeEntering()
        {
            // Caches the animator and sound manager only on the first entry into this state.
            if (animator == null)
            {
                animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
                soundManager = thisAnimal.GetComponent<SoundManager>();
            }
        }

        public override void DoBeforeLeaving()
        {

        }
    }

    public class BeingHitEyeState : FSMState
    {
        /// <summary>
        /// Overwritten with 0.2 on every entry, so 0.5 is never used.
        /// </summary>
        private float timeRunningAnimation = 0.5f;
        private GameObject thisMachine;
        /// <summary>
        /// Once set it is never cleared; the next Reason after the pause calls killMachine.
        /// </summary>
        private bool isDead;
        private bool isAnimationRunning;
        private GameObject tex;
        private float timeAnimationStarted;
        private PlayerInputs pla;
        private GameObject bar;
        int referenceLife;

        public BeingHitEyeState(GameObject theAnimal, GameObject te, GameObject _life, int _referenceLife)
        {
            referenceLife = _referenceLife;
            thisMachine = theAnimal;
            tex = te;
            bar = _life;
            stateID = StateID.BeingHit;
        }

        /// <summary>
        /// Waits until Act has cleared isAnimationRunning. Then it kills the eye, or returns to
        /// Attack when previousState was Attack or BeingHit; any other previous state leaves the
        /// machine here.
        /// </summary>
        public override void Reason(GameObject player, GameObject theMachine)
        {
            if (!isAnimationRunning)
            {
                if (isDead)
                {

                    theMachine.GetComponent<EyeBehaviour>().killMachine();
                }
                else
                {

                    switch (theMachine.GetComponent<EyeBehaviour>().previousState)
                    {

                        case StateID.Attack: 
                            
                           theMachine.GetComponent<EyeBehaviour>().SetTransition(Transition.From2to1);
                            break;

                        case StateID.BeingHit:
                            theMachine.GetComponent<EyeBehaviour>().SetTransition(Transition.From2to1);
                            break;
                    }

                }
            
            }
        }

        public override void Act(GameObject player, GameObject theMachine)
        {
            // Ends the pause once timeRunningAnimation seconds have passed since entry.
            if (Time.time - timeAnimationStarted >= timeRunningAnimation)
            {
                isAnimationRunning = false;
            }
        }

        public override void DoBeforeEntering()
        {
            int damage;
            // A DamageAll hit uses its own damage once; other hits the player's weapon damage.
            int enemyLife = thisMachine.GetComponent<EyeBehaviour>().enemyLife;

            pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
            damage = thisMachine.GetComponent<EyeBehaviour>().all ? thisMachine.GetComponent<EyeBehaviour>().otherDamage : pla.getWeaponDamage();
            thisMachine.GetComponent<EyeBehaviour>().all = false;
            enemyLife -= damage;

            // Integer division happens before rounding. Example: referenceLife 100, life 60,
            // damage 25 leaves 35, so 35 lost gives 65 passed to OtherBar. With referenceLife 30
            // and life 7, 700 / 30 gives 23.
            int actualBarValue = Mathf.RoundToInt(((enemyLife * 100) / referenceLife));
            int newBarValue = 100 - actualBarValue;
            bar.GetComponent<BarSpriteAnimator>().OtherBar(newBarValue);

            // Reaching zero or below marks the death that Reason acts on.
            if (enemyLife <= 0)
                isDead = true;

            // Offset scales with screen width: 1000 px gives (0.9, 1.5).
            Vector3 pos = new Vector3((Screen.width * 0.0009f), (Screen.width * 0.0015f), -0.000000001f);

            GameObject damageText;
            damageText = Instantiate(tex, thisMachine.transform.position + pos, Quaternion.identity) as GameObject;
            damageText.GetComponent<TextMesh>().text = damage.ToString();
            
            // The font size is 1% of the screen width, so 1000 px gives 10.
            float scaleMultiplier = (Screen.width * 0.01f);

            damageText.GetComponent<TextMesh>().fontSize = (int)scaleMultiplier;

            tk2dSprite sprite = thisMachine.GetComponentInChildren<tk2dSprite>();
            // colorEffect, started by the same hit, sets this back to white after 0.1 seconds.
            sprite.color = Color.red;

            thisMachine.GetComponent<EyeBehaviour>().enemyLife = enemyLife;
            isAnimationRunning = true;
            // Entry sets a 0.2-second pause before Reason may act.
            timeRunningAnimation = 0.2f;
            timeAnimationStarted = Time.time;
        }

        public override void DoBeforeLeaving()
        {
        }
    }
    #endregion
}
