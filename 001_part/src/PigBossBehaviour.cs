/*
 * Drives a boss enemy through a finite state machine whose states are nested classes. Start caches
 * the life bar, animator and NavMeshAgent and builds the machine, and every frame Update calls
 * Reason and then Act on the current state. The boss waits idle until the player comes near, then
 * paces between two scene markers. Timed coroutines on the outer class flip shared flags such as
 * walk, walkAndJump, isRest and mudAttack, and the states poll those flags to switch to
 * ground-slam attacks, a rest period or a single aggressive slam. OnTriggerEnter routes player
 * projectiles into the being-hit state, which subtracts weapon damage, updates the health bar and
 * returns to the state held before the hit, or calls killPigBoss once life reaches zero. Falling
 * to a fraction of starting life switches the states to faster movement, stronger waves and a
 * shorter rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PigBossBehaviour : EnemyBehaviour {

    /// <summary>
    /// Prefab spawned at the boss position by killPigBoss.
    /// </summary>
    public GameObject bacon;

    /// <summary>
    /// Prefab with a TextMesh; the being-hit state instantiates it above the boss and writes the
    /// damage number into it.
    /// </summary>
    public GameObject text;
    public GameObject hit;
    public GameObject hurtParticle;
    public GameObject deadParticle;

    /// <summary>
    /// Seconds that MudAttack keeps mudAttack set after a wave spawns; the attack state will not
    /// replay its clip until the flag clears.
    /// </summary>
    public float timeToAttack = 0;

    /// <summary>
    /// Start replaces both markers with the scene objects named refA and refB. Only their z
    /// coordinate is used, as the two ends of the pacing path, and killPigBoss destroys them.
    /// </summary>
    public GameObject up;
    public GameObject down;

    /// <summary>
    /// Life at Start; the aggressive threshold is this value times percentageToBeAgresive.
    /// </summary>
    private float startLife;

    /// <summary>
    /// Name of the state the boss was in before the current run of hits, kept as a string for the
    /// being-hit state's fallback branch.
    /// </summary>
    [HideInInspector]
    public string refState;
    /// <summary>
    /// Set by RelocateToAttack after walkTime, which makes Relocate hand over to Attack; entering
    /// Attack clears it so the timer can set it again.
    /// </summary>
    [HideInInspector]
    public bool walk = false;
    /// <summary>
    /// Set by WalkAndJump in aggressive mode, which makes Relocate switch to Chase; Chase clears it
    /// when its slam ends.
    /// </summary>
    [HideInInspector]
    public bool walkAndJump = false;
    /// <summary>
    /// Set when Relocate switches to Chase and cleared when the chase slam ends; while it is set,
    /// neither of Relocate's timed exits fires.
    /// </summary>
    [HideInInspector]
    public bool inWalk = false;

    
    /// <summary>
    /// When true, the idle state skips the proximity trigger and leaves Idle as soon as the sprite
    /// animator stops playing.
    /// </summary>
    public bool animateToStart = false;
    public float timeToStart = 0;
    /// <summary>
    /// Set by IdleToRelocate timeToStart seconds after the player first comes near; the idle state
    /// then shows the life bar and moves to Relocate.
    /// </summary>
    bool isReady = false;
    /// <summary>
    /// Which marker the Relocate state heads for; it flips each time the agent gets within 0.7
    /// units of its destination.
    /// </summary>
    bool isUp = true;

    private bool attack = false;
    public GameObject wave;
    public float waveSpeed;

    public float movementSpeed = 0.05f;
    public float distanceToAttack = 2f;
    public float height2React = 3f;
    public float walkTime = 3f;
    /// <summary>
    /// 0 while life is above the aggressive threshold and 1 at or below it; set on entering
    /// Relocate and Attack.
    /// </summary>
    private int attackMode;
    /// <summary>
    /// Set by RestTime after vulnerableTime, which ends Rest; entering Relocate clears it again.
    /// </summary>
    private bool isRest = false;
    public float vulnerableTime = 5f; //tiempo en el que..recupera las energias
    public float restTime = 0;
    /// <summary>
    /// Number of attack clip plays per Attack visit, counting the one started on entry. It must be
    /// at least 1, because Attack only leaves when its counter equals this value minus one.
    /// </summary>
    public int cyclesToAttack = 5;
    public float chaseTime = 0;
    public bool isChase = false;
    /// <summary>
    /// Whole seconds WalkAndJump waits before it sets walkAndJump.
    /// </summary>
    public int timeBetweenJumpWalkAndJump = 2;
    public bool inTransicion = false;
    private bool agressive = false;
    /// <summary>
    /// Fraction of startLife at or below which the boss turns aggressive; with startLife 100 and
    /// 0.3, a life of 30 or less counts.
    /// </summary>
    public float percentageToBeAgresive = 0.3f;
    private GameObject lifeBar;
    /// <summary>
    /// Denominator of the health-bar percentage in the being-hit state.
    /// </summary>
    private int referenceLife;

    /// <summary>
    /// Guards killPigBoss so its drops and score are applied only once.
    /// </summary>
    bool expInstance = false;
    
    tk2dSpriteAnimator anim;


    [HideInInspector]
    public bool mudAttack=false;

    void Start()
    {
        lifeBar = GameObject.Find("enemyLife");
        anim = GetComponentInChildren<tk2dSpriteAnimator> ();
        aIAgent = GetComponent<NavMeshAgent>();
        // Both copies start equal: startLife drives the aggressive threshold and referenceLife the
        // bar percentage.
        startLife = enemyLife;
        referenceLife = enemyLife;

        InitiateFMS();
        // The markers are found after InitiateFMS has already passed the inspector values to the
        // relocate state; that state looks both markers up again on every entry.
        up = GameObject.Find("refA");
        down = GameObject.Find("refB");
    }

    /// <summary>
    /// Act is called on fsm.CurrentState as read after Reason has run. The idle state depends on
    /// Reason running first, because Reason fills the references its Act uses.
    /// </summary>
    void Update()
    {
        fsm.CurrentState.Reason(objective, gameObject);
        fsm.CurrentState.Act(objective, gameObject);
    }
    /// <summary>
    /// Wires six states and their allowed transitions. The transition names encode the states as 0
    /// Idle, 1 Relocate, 2 Attack, 4 Rest, 5 Chase and 6 BeingHit. There is no edge from Attack or
    /// Idle to BeingHit.
    /// </summary>
    public override void InitiateFMS()
    {
        PigBossIdleState idleState = new PigBossIdleState(this.gameObject, lifeBar);
        idleState.AddTransition(Transition.From0to1, StateID.Relocate);

        PigBossRelocateState relocateState = new PigBossRelocateState(this.gameObject, up, down, aIAgent, startLife, height2React, wave);
        relocateState.AddTransition(Transition.From1to2, StateID.Attack);
        relocateState.AddTransition(Transition.From1to6, StateID.BeingHit);
        relocateState.AddTransition(Transition.From1to5, StateID.Chase);

        PigBossRestState restState = new PigBossRestState(this.gameObject);
        restState.AddTransition(Transition.From4to1, StateID.Relocate);
        restState.AddTransition(Transition.From4to6, StateID.BeingHit);


        PigBossAttackState attackState = new PigBossAttackState(this.gameObject, wave, waveSpeed, distanceToReact, height2React, hit, objective, aIAgent);
        attackState.AddTransition(Transition.From2to1, StateID.Relocate);
        attackState.AddTransition(Transition.From2to4, StateID.Rest);

        PigBossBeingHitState beingHitState = new PigBossBeingHitState(objective, gameObject, aIAgent, text, referenceLife,lifeBar);
        beingHitState.AddTransition(Transition.From6to1, StateID.Relocate);
        beingHitState.AddTransition(Transition.From6to4, StateID.Rest);
        beingHitState.AddTransition(Transition.From6to5, StateID.Chase);

        PigBossChaseState chaseState = new PigBossChaseState(distanceToReact, distanceToAttack, height2React, movementSpeed, aIAgent, this.gameObject, wave, waveSpeed);
        chaseState.AddTransition(Transition.From5to1, StateID.Relocate);
        chaseState.AddTransition(Transition.From5to6, StateID.BeingHit);

        fsm = new FSMSystem();
        fsm.AddState(idleState);
        fsm.AddState(relocateState);
        fsm.AddState(attackState);
        fsm.AddState(restState);
        fsm.AddState(chaseState);
        fsm.AddState(beingHitState);

    }
    /// <summary>
    /// Only objects tagged Bullet count as hits, and only outside Attack and Chase, so the boss
    /// cannot be damaged mid-slam. An airborne player is frozen, and Unfreeze is scheduled in every
    /// counted hit. The sound block at the end runs for any trigger, whatever its tag or the
    /// current state.
    /// </summary>
    public void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Bullet" && fsm.CurrentStateID != StateID.Attack &&  fsm.CurrentStateID != StateID.Chase)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            PlayerPhysics physics = player.GetComponent<PlayerPhysics>();
            if (!physics.grounded)
            {
                player.SendMessage("Freeze");
            }

            StartCoroutine("Unfreeze");

            aIAgent.Stop();
            // previousState is only captured when the boss is not already in BeingHit, so a chain
            // of hits still returns to the state held before the first one.
            if (fsm.CurrentStateID != StateID.BeingHit)
            {
                previousState = fsm.CurrentStateID;
                refState = fsm.CurrentStateID.ToString();
            }

            if (obj.gameObject.name == "Bullet(Clone)" || obj.gameObject.name == "Hit(Clone)")
            {
                Destroy(obj.gameObject);
            }

            // From Relocate or Rest, the damage is applied by the transition into BeingHit. When
            // the boss is already in BeingHit, calling DoBeforeEntering again applies this hit's
            // damage and restarts the stun window. A hit during Idle has no branch here and deals
            // no damage.
            if (fsm.CurrentStateID == StateID.Relocate)
            {
                SetTransition(Transition.From1to6);
            }
            else if (fsm.CurrentStateID == StateID.Rest)
            {
                SetTransition(Transition.From4to6);

            }
            else if (fsm.CurrentStateID == StateID.BeingHit)
            {
                fsm.CurrentState.DoBeforeEntering();
            }
            // colorEffect turns the sprite white again 0.2 seconds later, undoing the red tint
            // that BeingHit applies.
            StartCoroutine("colorEffect");

            // The hurt particle sits on this boss's collider bounds at the point nearest the
            // projectile, moved 0.2 back along z, and lives for 0.15 seconds.
            Vector3 pos = collider.ClosestPointOnBounds(obj.transform.position);
            pos.z -= 0.2f;

            GameObject hurt = Instantiate(hurtParticle, pos, Quaternion.identity) as GameObject;
            Destroy(hurt, 0.15f);
        }
        SoundManager sound = this.gameObject.GetComponent<SoundManager>();
        // Hit(Clone) plays at 0.5 volume and the other two projectile names at 0.3; any other
        // trigger name plays nothing.
        if(obj.name=="Hit(Clone)")
            sound.soundPlay("bacon atacado", 0.5f, false);
        else if(obj.name=="HitMachete(Clone)")
            sound.soundPlay("bacon atacado", 0.3f, false);
        else if(obj.name=="Bullet(Clone)")
            sound.soundPlay("bacon atacado", 0.3f, false);
    }
    /// <summary>
    /// Releases the player 0.2 seconds after a counted hit, whether or not Freeze was sent.
    /// </summary>
    IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
    }
    IEnumerator colorEffect()
    {
        yield return new WaitForSeconds(0.2f);
        //Change to original color

        tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
        sprite.color = Color.white;
    }

    /// <summary>
    /// This coroutine and the timed ones below are started by name and only set or clear shared
    /// flags that the states poll each frame.
    /// </summary>
    public IEnumerator IdleToRelocate()
    {
        yield return new WaitForSeconds(timeToStart);
        isReady = true;
    }

    public IEnumerator RelocateToAttack()
    {
        // Does nothing if walk is already set; otherwise it sets walk after walkTime. Relocate
        // starts it at most once per visit.
        if (!walk)
        {
            yield return new WaitForSeconds(walkTime);
            walk = true;
        }
    }

    public IEnumerator WalkAndJump()
    {
        // Skipped if either flag is already set. After the wait it sets walkAndJump only if walk
        // has not been set meanwhile, so the normal attack wins a tie.
        if (!walkAndJump && !walk)
        {
            yield return new WaitForSeconds(timeBetweenJumpWalkAndJump);
            if (!walk)
            {
                walkAndJump = true;
            }
        }
    }

    /// <summary>
    /// Ends the rest period: Rest polls isRest and leaves for Relocate.
    /// </summary>
    public IEnumerator RestTime()
    {
        yield return new WaitForSeconds(vulnerableTime);
        isRest = true;
    }

    public IEnumerator ChaseTime()
    {
        yield return new WaitForSeconds(chaseTime);
        isChase = false;
    }

    public IEnumerator WaveTransition()
    {
        yield return new WaitForSeconds(1.2f);
        inTransicion = false;
    }

    public IEnumerator MudAttack()
    {
        // Does nothing unless mudAttack is already true. Attack sets it just before starting this
        // coroutine, so timeToAttack becomes the pause after each wave.
        if (mudAttack)
        {
            yield return new WaitForSeconds(timeToAttack);
            mudAttack = false;
        }
    }

    /// <summary>
    /// Waits for the player to approach and plays the start clip. After timeToStart, or once the
    /// animator stops when animateToStart is set, it moves to Relocate and enables the boss life
    /// bar.
    /// </summary>
    public class PigBossIdleState : FSMState
    {

        public GameObject pig;
        public PigBossBehaviour pbb;
        public bool ready;
        public tk2dSpriteAnimator anim;
        public GameObject lifeEnemy;
        public PigBossIdleState(GameObject _pig,GameObject bar)
        {
            pig = _pig;
            lifeEnemy = bar;
            stateID = StateID.Idle;
        }

        public override void Reason(GameObject player, GameObject _pigBoss)
        {
            // References are cached on the first Reason call; Update always calls Reason before
            // Act, and Act relies on them.
            if(!pbb && !anim)
            {
                pbb = _pigBoss.GetComponent<PigBossBehaviour>();
                anim = _pigBoss.GetComponentInChildren<tk2dSpriteAnimator>();
            }

            if (pbb.isReady)
            {
                // Enables the bar if it is present and hidden. A missing bar only logs and does
                // not stop the transition.
                if(!lifeEnemy || !lifeEnemy.GetComponent<GUITexture>().enabled)
                {
                    if(lifeEnemy)
                        lifeEnemy.GetComponent<GUITexture>().enabled = true;
                    else
                        Debug.Log("Falta un guitexture para la vida");
                }

                _pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From0to1);
            }
            // With animateToStart, Relocate is entered as soon as the sprite animator reports that
            // no clip is playing.
            if(pbb)
                if(pbb.animateToStart)
                {
                    if(!anim.Playing)
                        _pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From0to1);
                }
        }

        public override void Act(GameObject player, GameObject _pigBoss)
        {
            var xPlayerPos = player.transform.position.x;
            var xPigBossPos = _pigBoss.transform.position.x;

            // Triggers once the player's x exceeds the boss's x minus 5: with the boss at 20, a
            // player at 16 triggers and one at 14 does not. ready keeps the start clip and the
            // timer from restarting; until then the idle clip is played each frame.
            if(!ready && !pbb.animateToStart && (xPlayerPos > xPigBossPos - 5f))
            {
                pbb.StartCoroutine ("IdleToRelocate");
                anim.Play ("pigBoss_basic_start");

                ready = true;
            }
            else if(!ready && pbb.animateToStart)
            {
                anim.Play("pigBoss_basic_idle");
            }
            else if(!ready && !pbb.animateToStart)
            {
                anim.Play("pigBoss_basic_idle");
            }
            


        }

        public override void DoBeforeEntering()
        {

        }

        public override void DoBeforeLeaving()
        {

        }

    }

    /// <summary>
    /// Paces the boss along z between the two markers until a timer flag sends it to Attack or, in
    /// aggressive mode, to Chase.
    /// </summary>
    public class PigBossRelocateState : FSMState
    {
        public float startLife;
        public float height2React = 0;
        public GameObject pig;
        public GameObject up;
        public GameObject down;
        public NavMeshAgent aIAgent;
        public PigBossBehaviour pbb;
        public bool setDirection = false;
        public bool relocate = false;
        public tk2dSprite sprite;
        public tk2dSpriteAnimator animator;
        GameObject wave;
        bool waitAttack;
        
        bool once = false;
        bool once2 = false;
        bool once3 = false;

        public PigBossRelocateState(GameObject _pigBoss, GameObject _up, GameObject _down, NavMeshAgent _aIAgent, float _startLife, float _height2React, GameObject _wave)
        {
            pig = _pigBoss;
            up = _up;
            down = _down;
            startLife = _startLife;
            height2React = _height2React;
            aIAgent = _aIAgent;
            wave = _wave;

            stateID = StateID.Relocate;
        }

        public override void Reason(GameObject player, GameObject pigBoss)
        {
        }

        public override void Act(GameObject player, GameObject pigBoss)
        {
            // once is reset only on the Attack exit and once2 on both timed exits, so a visit that
            // returns from Chase or BeingHit does not start a second RelocateToAttack.
            if (!once)
            {
                pbb.StartCoroutine("RelocateToAttack");
                once = true;
            }

            if (!once2)
            {
                if (pbb.attackMode == 1)
                {
                    pbb.StartCoroutine("WalkAndJump");
                    once2 = true;
                }
            }

            if (pbb.isUp && !setDirection)
            {
                // The target keeps the boss's current x and y and takes only the marker's z, so
                // the boss walks along z between the depths of the two markers.
                Vector3 target = new Vector3(pigBoss.transform.position.x, pigBoss.transform.position.y,up.gameObject.transform.position.z);
                aIAgent.SetDestination(target);
                
                setDirection = true;
            }
            else if(!pbb.isUp && !setDirection)
            {
                Vector3 target = new Vector3(pigBoss.transform.position.x, pigBoss.transform.position.y,down.gameObject.transform.position.z);
                aIAgent.SetDestination(target);
                
                setDirection = true;
            }
            aIAgent.Resume();

            float distance = Vector3.Distance(aIAgent.destination, pigBoss.transform.position);
            Debug.Log (distance);
            // Within 0.7 units the target flips to the other marker and setDirection is cleared,
            // so the next frame sets the new destination.
            if (distance < 0.7f)
            {
                if (pbb.isUp)
                {
                    pbb.isUp = false;
                    setDirection = false;
                }
                else
                {
                    pbb.isUp = true;
                    setDirection = false;
                }
            }

            // walkAndJump is checked first. Both exits pin the destination to the current position
            // so the agent halts before the slam.
            if (pbb.walkAndJump && !pbb.inWalk)
            {
                pbb.inWalk = true;
                once2 = false;
                aIAgent.SetDestination(pigBoss.transform.position);
                pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From1to5);
            }
            else if(pbb.walk && !pbb.inWalk)
            {
                once = false;
                once2 = false;
                aIAgent.SetDestination(pigBoss.transform.position);
                pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From1to2);
            }

        }

        public override void DoBeforeEntering()
        {
            up = GameObject.Find("refA");
            down = GameObject.Find("refB");

            sprite = pig.GetComponentInChildren<tk2dSprite>();
            
            sprite.color = Color.white;
            
            animator = pig.GetComponentInChildren<tk2dSpriteAnimator>();
            animator.Play("pigBoss_basic_run");
            pbb = pig.GetComponent<PigBossBehaviour>();
            setDirection = false;

            if (pbb.isRest)
            {
                pbb.isRest = false;
            }
            // The mode is chosen on every entry. For example, startLife 200 with 0.3 gives a
            // threshold of 60, so a life of 61 keeps speed 2 and a life of 60 switches to speed 4.
            // vulnerableTime is halved only once (5 becomes 2.5) because once3 lives on this
            // single state instance.
            if(pbb.enemyLife > pbb.startLife * pbb.percentageToBeAgresive)
            {
                pbb.attackMode = 0;
                aIAgent.speed = 2;
                aIAgent.acceleration = 2;
            }
            else
            {
                pbb.attackMode = 1;
                aIAgent.speed = 4;
                if(!once3)
                {
                    pbb.vulnerableTime = pbb.vulnerableTime / 2;
                    once3 = true;
                }
            }

        }

        public override void DoBeforeLeaving()
        {
            aIAgent.Stop();
            pbb.attack = false;
            setDirection = false;
            waitAttack = false;
        }

    }

    /// <summary>
    /// Repeats the ground-slam clip cyclesToAttack times, spawning a wave on frame 11 of each play,
    /// then moves to Rest. Its logic lives in Reason; Act is empty.
    /// </summary>
    public class PigBossAttackState : FSMState
    {
        public float distance2React;
        public float height2React;
        public GameObject pig;
        public GameObject player;
        public GameObject wave;
        public GameObject hit;
        public tk2dSpriteAnimator animator;
        public tk2dSprite sprite;
        public PigBossBehaviour pbb;
        public float waveSpeed;
        public bool attack;
        public NavMeshAgent aIAgent;
        float timeAttackRemains;

        float time2Wait2Attack = 0.5f;
        bool stop;
        float timeTheAttackLast = 1f;
        float timeRemaining = 0;
        bool hasAttackAnimationStarted;
        public Vector3 pos;
        GameObject newHit;
        bool waitAttack;
        int count;

        public PigBossAttackState(GameObject _pigBoss, GameObject _wave, float _waveSpeed, float _distance2React, float _height2React, GameObject _hit, GameObject _player, NavMeshAgent _aIAgent)
        {
            pig = _pigBoss;
            player = _player;
            wave = _wave;
            hit = _hit;
            waveSpeed = _waveSpeed;
            distance2React = _distance2React;
            height2React = _height2React;
            aIAgent = _aIAgent;

            stateID = StateID.Attack;
        }

        public override void Reason(GameObject player, GameObject pigBoss)
        {
            SoundManager sound = pig.gameObject.GetComponent<SoundManager>();
            
            sprite.color = Color.yellow;
            // waitAttack limits spawning to one wave per clip play, even if frame 11 stays current
            // for several Update calls.
            if (animator.CurrentClip.name == "pigBoss_basic_attack0" && animator.CurrentFrame == 11 && !waitAttack)
            {
                pbb.mudAttack=true;
                GameObject hit = Instantiate(wave, pigBoss.transform.position, pigBoss.transform.rotation) as GameObject;
                // The wave is laid flat by a 90 degree rotation about x. PigWave only gets a
                // speed; PigWaveLineal also gets damage 2, or 3 once life is at or below the
                // aggressive threshold.
                hit.transform.eulerAngles = new Vector3(90, 0, 0);
                if (hit.GetComponent<PigWave>())
                {
                    hit.GetComponent<PigWave>().speed = waveSpeed;
                }
                else if (hit.GetComponent<PigWaveLineal>())
                {
                    if (pbb.enemyLife > pbb.startLife * pbb.percentageToBeAgresive)
                    {
                        hit.GetComponent<PigWaveLineal>().damagePower = 2;
                    }
                    else
                    {
                        hit.GetComponent<PigWaveLineal>().damagePower = 3;
                    }


                    hit.GetComponent<PigWaveLineal>().speed = waveSpeed;
                }
                pbb.StartCoroutine("MudAttack");
                waitAttack = true;
            }
            // A new play needs both the clip finished and the MudAttack pause over. With
            // cyclesToAttack 5, the entry play plus four replays (count 0 to 3) make five slams,
            // and at count 4 the state moves to Rest.
            if (!animator.Playing && !pbb.mudAttack)
            {
                waitAttack = false;
                if (pbb.cyclesToAttack-1 > count)
                {
                    animator.Play("pigBoss_basic_attack0");
                    
                    sound.soundFixedPlay("bacon al piso (update)", 1f, false);

                    count++;
                }
                else
                {
                    if (pbb.cyclesToAttack - 1 == count)
                    {
                        // isRest is cleared so that Rest's entry starts a fresh RestTime timer.
                        pbb.isRest = false;
                        pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From2to4);
                    }
                }
            }
        }

        public override void Act(GameObject player, GameObject pigBoss) { }

        /// <summary>
        /// The first slam of a visit is started here, so the counter in Reason only counts replays.
        /// Clearing walk lets Relocate's timer set it again on the next visit.
        /// </summary>
        public override void DoBeforeEntering()
        {    
            pbb = pig.GetComponent<PigBossBehaviour>();
            sprite = pig.GetComponentInChildren<tk2dSprite>();
            sprite.color = Color.yellow;
            animator = pig.GetComponentInChildren<tk2dSpriteAnimator>();
            
            SoundManager sound = pig.gameObject.GetComponent<SoundManager>();
            
            pbb.walk = false;
            animator.Play("pigBoss_basic_attack0");

            sound.soundFixedPlay("bacon al piso (update)", 1f, false);
            if (pbb.enemyLife > pbb.startLife * pbb.percentageToBeAgresive)
            {
                pbb.attackMode = 0;
            }
            else
            {
                pbb.attackMode = 1;
            }
            pbb.attack = false;

        }

        public override void DoBeforeLeaving()
        {
            if(pbb.attackMode==2)
            {
                if(newHit)
                {
                    newHit.SendMessage("destruir");
                }
                animator.Play("pigBoss_basic_attack2B");
                aIAgent.SetDestination(player.transform.position);
                aIAgent.speed = 3;
                aIAgent.acceleration = 3;
                aIAgent.Stop();
            }
            else
            {
                timeRemaining = 0;
                timeAttackRemains = 0;
            }
            // count is reset on every exit so the next visit runs a full series.
            count = 0;
        }
    }

    /// <summary>
    /// Holds the idle clip until RestTime sets isRest, then returns to Relocate; hits landed during
    /// this time go to BeingHit.
    /// </summary>
    public class PigBossRestState : FSMState
    {
        public GameObject pig;
        public PigBossBehaviour pbb;
        public tk2dSprite sprite;
        public tk2dSpriteAnimator animator;
        public PigBossRestState(GameObject _pigBoss)
        {
            pig = _pigBoss;
            stateID = StateID.Rest;
        }
        public override void Reason(GameObject player, GameObject pigBoss)
        {
            sprite = pig.GetComponentInChildren<tk2dSprite>();

            if (pbb.isRest)
            {
                pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From4to1);
            }
        }

        public override void Act(GameObject player, GameObject pigBoss)
        {

        }

        public override void DoBeforeEntering()
        {
            
            pbb = pig.GetComponent<PigBossBehaviour>();
            
            sprite = pig.GetComponentInChildren<tk2dSprite>();
            sprite.color = Color.white;
            animator = pig.GetComponentInChildren<tk2dSpriteAnimator>();
            animator.Play("pigBoss_basic_idle");
            
            // The timer is only started while isRest is false. Re-entering from BeingHit before it
            // fires starts another RestTime, and whichever finishes first sets isRest.
            if (!pbb.isRest)
            {
                pbb.StartCoroutine("RestTime");
            }
        }

        public override void DoBeforeLeaving()
        {

        }

    }

    /// <summary>
    /// Applies one hit's damage on entry and holds for a short stun. It then either kills the boss
    /// or returns to the state recorded before the hit.
    /// </summary>
    public class PigBossBeingHitState : FSMState
    {
        public GameObject text;
        public NavMeshAgent aIAgent;
        public GameObject pig;
        public GameObject player;
        public PigBossBehaviour pbb;
        public PlayerInputs pla;
        public bool isDead;
        public int referenceLife;
        public GameObject bar;
        private bool isAnimationRunning = false;
        PigBossBehaviour b;
        private float timeAnimationStarted = 0;
        private float timeRunningAnimation = 2.0f;
        public PigBossBeingHitState(GameObject _player, GameObject _pigBoss, NavMeshAgent _aIAgent,GameObject _text,int _reference,GameObject _bar)
        {
            pig = _pigBoss;
            player = _player;
            aIAgent = _aIAgent;
            text = _text;
            referenceLife = _reference;
            bar = _bar;

            stateID = StateID.BeingHit;
        }

        public override void Reason(GameObject player, GameObject pigBoss)
        {
            // Nothing happens until Act has cleared isAnimationRunning, which takes
            // timeRunningAnimation seconds after the latest hit.
            if (!isAnimationRunning)
            {

                if (isDead)
                {
                    pigBoss.GetComponent<PigBossBehaviour>().killPigBoss();
                }
                else
                {
                    // previousState is set by OnTriggerEnter; if it holds BeingHit, the string
                    // copy in refState decides instead.
                    switch (pigBoss.GetComponent<PigBossBehaviour>().previousState)
                    {
                        case StateID.Rest:
                            
                            pig.GetComponent<PigBossBehaviour>().SetTransition(Transition.From6to4);
                            break;
                        case StateID.Relocate:
                            
                            pig.GetComponent<PigBossBehaviour>().SetTransition(Transition.From6to1);
                            break;
                        case StateID.BeingHit:
                            if(b.refState=="Rest")
                            {
                                pig.GetComponent<PigBossBehaviour>().SetTransition(Transition.From6to4);
                            }
                            else if(b.refState=="Relocate")
                            {
                                pig.GetComponent<PigBossBehaviour>().SetTransition(Transition.From6to1);
                            }
                            else if(b.refState == "Chase")
                            {
                                pig.GetComponent<PigBossBehaviour>().SetTransition(Transition.From6to5);
                            }
                            break;
                    }
                }
            }

        }

        public override void Act(GameObject player, GameObject pigBoss)
        {
            // Uses the 0.3 seconds set on entry; the initial 2.0 value is replaced before the
            // first check.
            if (Time.time - timeAnimationStarted >= timeRunningAnimation)
                isAnimationRunning = false;

        }

        public override void DoBeforeEntering()
        {

            int damage;
            b = pig.GetComponent<PigBossBehaviour>();
            pbb = pig.GetComponent<PigBossBehaviour>();
            int enemyLife = pig.GetComponent<PigBossBehaviour>().enemyLife;

            aIAgent.velocity = new Vector3(0, 0, 0);
            aIAgent.Stop();
            pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
            // Damage comes from the player's current weapon at the moment of entry, not from the
            // projectile.
            damage = pla.getWeaponDamage();

            enemyLife = enemyLife - damage;

            // Health bar gets percent of life lost: referenceLife 200, life after hit 150 gives
            // lifePercent 75, lostPercent 25. Integer division runs before rounding, so RoundToInt never sees a
            // fraction.
            int lifePercent = Mathf.RoundToInt((enemyLife * 100) / referenceLife);
            int lostPercent = 100 - lifePercent;
            bar.GetComponent<BarSpriteAnimator>().OtherBar(lostPercent);
            tk2dSpriteAnimator animatorHurt = pig.GetComponentInChildren<tk2dSpriteAnimator>();
            animatorHurt.Play("pigBoss_basic_hurt");
            pig.SendMessage("particleGenerate");
            tk2dSprite sprite = pig.GetComponentInChildren<tk2dSprite>();
            sprite.color = Color.red;

            // The offset and the font size scale with screen width; for example, a 1920-pixel-wide
            // screen gives a y offset of about 10.6 units and a font size of 19.
            Vector3 pos = new Vector3(-Screen.width * 0.00005f, Screen.width * 0.0055f, -0.000000001f);
            GameObject received = Instantiate(text, pig.transform.position+pos, Quaternion.identity) as GameObject;
            received.GetComponent<TextMesh>().text = damage.ToString();
            float numberfont = Screen.width * 0.01f;
            received.GetComponent<TextMesh>().fontSize =(int) numberfont;

            // Disabling the collider stops further trigger hits; Reason calls killPigBoss once the
            // stun window ends.
            if (enemyLife <= 0)
            {
                isDead = true;
                pig.GetComponent<CapsuleCollider>().enabled = false;
            }


            pig.GetComponent<PigBossBehaviour>().enemyLife = enemyLife;

            // Each entry, including a repeated one from OnTriggerEnter, restarts the stun window
            // from now.
            isAnimationRunning = true;
            timeRunningAnimation = 0.3f;
            timeAnimationStarted = Time.time;
        }

        public override void DoBeforeLeaving()
        {

        }

    }

    /// <summary>
    /// Plays one slam in place and returns to Relocate when the clip ends; it is only entered from
    /// Relocate through walkAndJump.
    /// </summary>
    public class PigBossChaseState : FSMState
    {
        public float distance2React;
        public float height2React;
        public GameObject pig;
        public GameObject wave;
        public float distance2Attack;
        public float movementSpeed;
        public float waveSpeed;
        public tk2dSpriteAnimator animator;
        public PigBossBehaviour pbb;
        public bool inDecision;
        public tk2dSprite sprite;
        private NavMeshAgent aIAgent;
        bool waitAttack;

        public PigBossChaseState( float _distance2React, float _distance2Attack, float _height2React, float _movementSpeed, NavMeshAgent _aIAgent, GameObject _pigBoss,GameObject _wave,float _waveSpeed)
        {
            distance2React = _distance2React;
            height2React = _height2React;
            pig = _pigBoss;
            distance2Attack = _distance2Attack;
            movementSpeed = _movementSpeed;
            aIAgent = _aIAgent;
            wave = _wave;
            waveSpeed = _waveSpeed;
            stateID = StateID.Chase;
        }

        public override void Reason(GameObject player, GameObject pigBoss)
        {

        }

        public override void Act(GameObject player, GameObject pigBoss)
        {
            SoundManager sound = pig.gameObject.GetComponent<SoundManager>();
            // The wave spawns only while attackMode is 1, once per play as in Attack and with the
            // same speed and damage rules, but without the MudAttack pause.
            if(pbb.attackMode==1 && animator.CurrentClip.name == "pigBoss_basic_attack0" && animator.CurrentFrame == 11 && !waitAttack)
            {
                GameObject hit = Instantiate(wave, pigBoss.transform.position, pigBoss.transform.rotation) as GameObject;
                hit.transform.eulerAngles = new Vector3(90,0, 0);
                if (hit.GetComponent<PigWave>())
                {
                    hit.GetComponent<PigWave>().speed = waveSpeed;
                }
                else if (hit.GetComponent<PigWaveLineal>())
                {
                    if (pbb.enemyLife > pbb.startLife * pbb.percentageToBeAgresive)
                    {
                        hit.GetComponent<PigWaveLineal>().damagePower=2;
                    }
                    else
                    {
                        hit.GetComponent<PigWaveLineal>().damagePower = 3;
                    }
                    hit.GetComponent<PigWaveLineal>().speed = waveSpeed;
                }
                waitAttack = true;
            }
            // When the single clip finishes, the chase flags are cleared so that WalkAndJump can
            // set them again in Relocate.
            if (!animator.Playing)
            {
                pbb.inWalk = false;
                pbb.walkAndJump = false;
                waitAttack = false;
                pigBoss.GetComponent<PigBossBehaviour>().SetTransition(Transition.From5to1);
            }


        }

        public override void DoBeforeEntering()
        {
            pbb = pig.GetComponent<PigBossBehaviour>();

            sprite = pig.GetComponentInChildren<tk2dSprite>();
            sprite.color = Color.yellow;

            animator = pig.GetComponentInChildren<tk2dSpriteAnimator>();

            SoundManager sound = pig.gameObject.GetComponent<SoundManager>();
            animator.Play("pigBoss_basic_attack0");
            sound.soundFixedPlay("bacon al piso (update)", 1f, false);
        }

        public override void DoBeforeLeaving()
        {


        }

    }

    /// <summary>
    /// Guarded by expInstance, the body runs once. It hides and resets the life bar, frees the
    /// player and adds scorePoints. It spawns the bacon, the explosion, the death particle and a
    /// coin coinDistance below the boss, and notifies carriotBar if one exists. Last, it destroys
    /// both markers and the boss.
    /// </summary>
    public void killPigBoss()
    {
        tk2dSpriteAnimator animator = null;

        if (!expInstance)
        {
          
            lifeBar.GetComponent<BarSpriteAnimator>().ResetBar();
            animator = GetComponentInChildren<tk2dSpriteAnimator>();
            lifeBar.GetComponent<GUITexture>().enabled = false;
            GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
            GameObject coinInstance;

            PlayerPhysics physics = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
            physics.regScore(scorePoints);

            Vector3 posBacon = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            GameObject baconInstance = Instantiate(bacon, posBacon, Quaternion.identity) as GameObject;

            Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
            Instantiate(deadParticle, gameObject.transform.position, Quaternion.identity);
            
            Quaternion coinOrientation = new Quaternion(0, -90, 45, 0);
            // The eulerAngles assignment replaces the quaternion built on the line above, so the
            // coin is oriented at 90, 180, 0.
            coinOrientation.eulerAngles = new Vector3(90, 180, 0);
            Vector3 posCoin = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - coinDistance, gameObject.transform.position.z);
            coinInstance = Instantiate(coin, posCoin, coinOrientation) as GameObject;
          
            GameObject carriot = GameObject.Find("carriotBar");

            if (carriot)
            {
                carriot.SendMessage("addCarriotValue");
            }
            
            Destroy(up.gameObject);
            Destroy(down.gameObject);
            Destroy(gameObject);
            expInstance = true;
        }
    }

}
