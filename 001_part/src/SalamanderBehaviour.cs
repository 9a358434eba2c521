/*
 * Drives a salamander enemy through a finite state machine whose five nested states (idle, patrol,
 * chase, attack and being hit) read the player and the salamander every frame through Reason and
 * Act. The behaviour holds the state that these states share: flags set by its delayed coroutines
 * (wait, normal), the ambush positions, the aggression counter and att flag, the area-damage
 * values recorded on a hit, and the fade direction used by ToggleAlpha. Start builds the machine
 * once, Update asks the current state to reason and then act, and trigger hits record the previous
 * state before moving a patrolling salamander into being hit. The lights array marks lit areas.
 * Patrol appears beside one of them and, depending on whether the player stands inside it, sets up
 * an ambush, walks across it or turns aggressive. Many transitions wait until a fade of the
 * sprite's alpha has run down.
 */
using System.Collections;
using System;
using UnityEngine;

/**
* This is the salamander enemy behaviour.
* It is an FSM, that needs a finite system of states.
*/
public class SalamanderBehaviour : EnemyBehaviour {
    private float timeP;
    /// <summary>
    /// Lit areas the salamander works around. Each object's position and localScale in x and z give
    /// a box, widened by 0.3 on every side wherever it is tested. Patrol and chase copy this array
    /// on entry, and killSalamander destroys every entry.
    /// </summary>
    public GameObject[] lights;
    /// <summary>
    /// Prefab handed to the attack state, which spawns one copy as a child of the salamander on
    /// frame 2 of the attack clip and stretches it to x scale 3.
    /// </summary>
    public GameObject enemyHit;
    [HideInInspector]
    public bool wait;
    private string dir = "right";
    private float shootingDelay = 3f;
    /// <summary>
    /// TextMesh prefab that the being-hit state spawns near the salamander to show the damage
    /// number.
    /// </summary>
    public GameObject text;
    /// <summary>
    /// Effect prefab spawned on every Bullet or DamageAll hit, whatever state the salamander is in.
    /// </summary>
    public GameObject hurtParticle;
    /// <summary>
    /// The counter Patrol.
    /// counterPatrol -> Counter, in case he isnt in a darkness area,
    /// goes goes up one number, so when this is able, he ll begin his agresive part.
    /// att -> this toggle know when the salamander state bucomes agresive
    /// </summary>
    [HideInInspector]
    public int counterPatrol;
    /// <summary>
    /// Set true by WhenAttack on the fifth count. It is cleared by Darkness when the player is
    /// inside a lit box and by patrol's ambush reset. While it is true, patrol heads for chase,
    /// chase places the salamander beside the player, and attack runs its aggressive branch.
    /// </summary>
    [HideInInspector]
    public bool att;
    /// <summary>
    /// The type of the attack.
    /// posIniAmbush -> it is the position where the Player is.
    /// posFinAmbush -> it is the position where the Player at the point he wil be Ambusshed.
    /// normal -> it is how the type of the attack is
    /// ambush -> it is how the type of the attack is
    /// </summary>
    [HideInInspector]
    public bool ambush;
    /// <summary>
    /// The position Initial Ambush.
    /// </summary>
    [HideInInspector]
    public Vector3 posIniAmbush;
    /// <summary>
    /// The position Fin Ambush
    /// </summary>
    [HideInInspector]
    public Vector3 posFinAmbush;
    /// <summary>
    /// Set true by NormalAttack after timeBeforeAttack. Every exit of the attack state waits for
    /// it, and every exit clears it.
    /// </summary>
    [HideInInspector]
    public bool normal;
    /// <summary>
    /// Set in OnTriggerEnter for DamageAll hits so that being-hit's entry uses otherDamage instead
    /// of the player's weapon damage. That entry clears it again.
    /// </summary>
    [HideInInspector]
    public bool all;
    /// <summary>
    /// Damage of the last DamageAll object, read from its BulletBehaviour or, when it has none,
    /// from its BulletShootPlayer.
    /// </summary>
    [HideInInspector]
    public int otherDamage;
    /// <summary>
    /// Largest vertical gap to the player at which idle still reacts. The test is strict, so a gap
    /// of exactly 3 does not count.
    /// </summary>
    public float height2React = 3;
    /// <summary>
    /// Seconds that NormalAttack waits before setting normal.
    /// </summary>
    public float timeBeforeAttack = 2f;
    /// <summary>
    /// Seconds that Wait waits before setting wait.
    /// </summary>
    public float timeBeforeSearch = 1f;
    [HideInInspector]
    public float alfa;
    [HideInInspector]
    public bool decre = true;
    [HideInInspector]
    public bool inmune = true;

    // FSM helper methods --------
    public void SetTransition(Transition t) {
        // States call this through GetComponent on the salamander to move the shared machine to
        // its next state.
        fsm.PerformTransition(t); // set the transition
    }
    // -------------------------

    private void Start()
    {
        // Finds the player only when startObjAttack is on and no objective was assigned. Objective
        // has to be in place before InitiateFMS, because the being-hit state stores it in its
        // constructor.
        if(startObjAttack && !objective)
        {
            objective = GameObject.FindGameObjectWithTag("Player");
        }
        // The agent is fetched before InitiateFMS, since the patrol, chase and attack states keep
        // the reference they receive in their constructors.
        aIAgent = GetComponent<NavMeshAgent>();
        InitiateFMS();
    }

    private void Update()
    {
        // Objective is passed as the player to both calls, so every state reads the player's
        // position from it and it must be set before a state needs it.
        fsm.CurrentState.Reason(objective, gameObject);
        // CurrentState is read again here, so if Reason made a transition, Act runs on whichever
        // state is current now.
        fsm.CurrentState.Act(objective, gameObject);
    }

    /// <summary>
    /// Initiates the FMS.
    /// </summary>
    public void InitiateFMS()
    {
        // The graph built below: idle goes only to patrol; patrol goes to chase, attack or being
        // hit; chase goes to patrol or attack; attack goes to patrol or chase; being hit goes only
        // back to patrol.
        SalamanderIdleState idle = new SalamanderIdleState(distanceToReact, height2React, gameObject);
        idle.AddTransition(Transition.From0to1, StateID.Patrol);
        SalamanderPatrolState patrol = new SalamanderPatrolState(gameObject, aIAgent);
        patrol.AddTransition(Transition.From1to2, StateID.Chase);
        patrol.AddTransition(Transition.From1to3, StateID.Attack);
        patrol.AddTransition(Transition.From1to4, StateID.BeingHit);
        SalamanderChaseState chase = new SalamanderChaseState(gameObject, aIAgent);
        chase.AddTransition(Transition.From2to1, StateID.Patrol);
        chase.AddTransition(Transition.From2to3, StateID.Attack);
        SalamanderAttackState attack = new SalamanderAttackState(gameObject, aIAgent, enemyHit);
        attack.AddTransition(Transition.From3to1, StateID.Patrol);
        attack.AddTransition(Transition.From3to2, StateID.Chase);
        // The being-hit state receives objective as it is at this moment. Later changes made
        // through SetObjective or a hit do not reach its stored reference.
        SalamanderBeingHitState hit = new SalamanderBeingHitState(objective, gameObject, text);
        hit.AddTransition(Transition.From4to1, StateID.Patrol);

        // The machine is created only after every state has its transitions, and idle is added
        // first.
        fsm = new FSMSystem();
        fsm.AddState(idle);
        fsm.AddState(patrol);
        fsm.AddState(chase);
        fsm.AddState(attack);
        fsm.AddState(hit);
    }

    /// <summary>
    /// Sets the objective.
    /// </summary>
    /// <param name="obj">Objetivo.</param>
    public void SetObjective(GameObject obj)
    {
        // Replaces the object that Update passes to the states as the player.
        objective = obj;
    }

    /// <summary>
    /// Callback that is automatically called when a collider enters the trigger collider. The proper transition is then made.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void OnTriggerEnter(Collider obj)
    {
        // Only the Bullet and DamageAll tags count as hits; other colliders entering the trigger
        // are ignored.
        if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
        {
            // The player is looked up by tag on every hit, so the scene needs an object tagged
            // Player.
            var player = GameObject.FindGameObjectWithTag("Player");
            if (startObjAttack)
            {
                objective = player;
            }
            PlayerPhysics p = player.GetComponent<PlayerPhysics>();
            // Only an airborne player is frozen. The Unfreeze coroutine is started either way and
            // sends UnFreeze 0.2 seconds later.
            if (!p.grounded)
            {
                player.SendMessage("Freeze");
            }
            StartCoroutine("Unfreeze");
            // Patrol, chase and attack resume the agent in their entry hooks.
            aIAgent.Stop();
            // The two DamageAll branches exclude each other. With a BulletBehaviour, its
            // damagePower is used; without one, the object must carry a BulletShootPlayer.
            if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() != null)
            {
                all = true;
                otherDamage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
            }
            if (obj.gameObject.tag == "DamageAll" && obj.GetComponent<BulletBehaviour>() == null)
            {
                all = true;
                otherDamage = obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
            }
            // previousState is written before any transition so that being hit can tell where it
            // came from. A hit while already in being hit stores BeingHit here.
            previousState = fsm.CurrentStateID;
            // Only objects named exactly Bullet(Clone) are destroyed; other hitting objects
            // remain.
            if (obj.gameObject.name == "Bullet(Clone)")
            {
                Destroy(obj.gameObject);
            }
            // Only a patrolling salamander moves to being hit. The all and otherDamage values must
            // be set above this point, because being-hit's entry reads them.
            if (fsm.CurrentStateID == StateID.Patrol)
            {
                SoundManager s = gameObject.GetComponent<SoundManager>();
                // The three named hitters play the same sound; a hitter with any other name moves
                // to being hit silently.
                if (obj.name == "Hit(Clone)")
                {
                    s.soundPlay("salamandra atacada", 0.5f, false);
                }
                else if (obj.name == "HitMachete(Clone)")
                {
                    s.soundPlay("salamandra atacada", 0.5f, false);
                }
                else if (obj.name == "Bullet(Clone)")
                {
                    s.soundPlay("salamandra atacada", 0.5f, false);
                }
                SetTransition(Transition.From1to4);
            }
            // A hit outside patrol deals no damage, so its area damage is dropped too.
            else
            {
                all = false;
            }
            // colorEffect resets the sprite to white after 0.1 seconds, clearing the red tint that
            // being hit applies on entry.
            StartCoroutine("colorEffect");
            StartCoroutine("colorEffect");

            // The point is on this enemy's own collider, nearest the hitting object. It is
            // moved 0.2 units toward negative z, and the particle is destroyed after 0.15 seconds.
            Vector3 particlePos = collider.ClosestPointOnBounds(obj.transform.position);
            particlePos.z -= 0.2f;
            GameObject hurtParticleToDestroy = Instantiate(hurtParticle, particlePos, Quaternion.identity) as GameObject;
            Destroy(hurtParticleToDestroy, 0.15f);
        }
    }

    /// <summary>
    /// Started by name from OnTriggerEnter. After the 0.2 second delay it looks the player up again
    /// rather than keeping the earlier reference.
    /// </summary>
    private IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
    }

    /// <summary>
    /// Started by name from OnTriggerEnter. Color.white carries alpha 1, so this also puts the
    /// sprite back to full opacity in the middle of any fade.
    /// </summary>
    private IEnumerator colorEffect()
    {
        yield return new WaitForSeconds(0.1f);
        tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
        sprite.color = Color.white;
    }

    /// <summary>
    /// Types the attack, activates when there is going to be an Ambush.
    /// </summary>
    /// <param name="ini">Initial position, where the player is.</param>
    /// <param name="fin">Final position, where the player is end in the ambush.</param>
    public void TypeAttack(Vector3 ini, Vector3 fin)
    {
        // Patrol calls this with its finPos as ini and its iniPos as fin, so the ambush starts at
        // the far edge of the light and ends where patrol appeared. Attack reads ambush on entry
        // and clears it on every exit.
        ambush = true;
        posIniAmbush = ini;
        posFinAmbush = fin;
    }

    /// <summary>
    /// This method activates when the player ins´t in the darkness, so the salamander gos agresive.
    /// </summary>
    /// <returns>sets att true, this means that hi will go agresive. </returns>
    public void WhenAttack()
    {
        // Darkness calls this at most once per patrol cycle. Starting from 0 with no reset in
        // between, the fifth cycle that finds the player outside a light sets att, and later calls
        // leave it true.
        counterPatrol++;
        if (counterPatrol >= 5)
        {
            att = true;
        }
    }

    /// <summary>
    /// This methi he Salamanders IDLE State
    /// activates the key animation to him, and now he cam move.
    /// </summary>
    /// <returns>wait-> true, this activates his patrol</returns>
    public IEnumerator Wait()
    {
        // Does nothing if wait is already true; otherwise it sets wait after timeBeforeSearch.
        // Patrol and chase both start it by name on entry. The check comes before the delay, so
        // two copies started close together both set the flag.
        if (!wait)
        {
            yield return new WaitForSeconds(timeBeforeSearch);
            wait = true;
        }
    }

    /// <summary>
    /// This method waits before the normal attack.
    /// </summary>
    /// <returns>normal -> true, activates the normal attack.</returns>
    public IEnumerator NormalAttack()
    {
        // Same pattern as Wait, for normal and timeBeforeAttack. It is started by the attack state
        // on entry.
        if (!normal)
        {
            yield return new WaitForSeconds(timeBeforeAttack);
            normal = true;
        }
    }

    /// <summary>
    /// Toggless the alpha between two values.
    /// </summary>
    /// <param name="minV">Minimumum value.</param>
    /// <param name="maxV">Maximum value.</param>
    public void ToggleAlpha(float minV, float maxV)
    {
        // Reads alpha back from the first child sprite and moves it by one frame's deltaTime: down
        // while decre is set and alpha is above minV, up otherwise. With (0, 1) and deltaTime
        // 0.02, an alpha of 0.01 with decre set becomes -0.01 and clears decre. The following
        // calls raise alpha until it passes 1, which sets decre again.
        tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
        alfa = sprite.color.a;
        if (alfa > minV && decre)
        {
            alfa -= Time.deltaTime;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alfa);
        }
        else
        {
            alfa += Time.deltaTime;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alfa);
        }

        // The bounds are checked after the step, so alpha can pass minV or maxV by one step before
        // the direction changes.
        if (alfa > maxV)
        {
            decre = true;
        }

        else if (alfa < minV)
        {
            decre = false;
        }
    }

    /// <summary>
    /// Desactivate the specified salamander.
    /// </summary>
    public void Desactivate()
    {
        // Hides the salamander by switching off its capsule collider and its child sprite's
        // renderer. The object stays active, so Update and the states keep running.
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
        gameObject.GetComponentInChildren<tk2dSprite>().renderer.enabled = false;
    }

    /// <summary>
    /// Activate.
    /// </summary>
    public void Activate()
    {
        // Restores both only when the collider is off. Patrol turns the renderer on separately, so
        // the collider serves as the flag here.
        if (!gameObject.GetComponent<CapsuleCollider>().enabled)
        {
            gameObject.GetComponentInChildren<tk2dSprite>().renderer.enabled = true;
            gameObject.GetComponent<CapsuleCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Metodo llamado desde el estado SalamanderBeingHultState que mata a la salamandra.
    /// </summary>
    public void killSalamander()
    {
        // Every light in lights is destroyed together with the salamander.
        for (int i = 0; i < lights.Length; i++)
        {
            Destroy(lights[i].gameObject);
        }
        // Sends UnFreeze at once, ahead of the delayed one started by the hit.
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
        GameObject coinInstance;
        PlayerPhysics p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
        // Adds scorePoints to the player's score through regScore.
        p.regScore(scorePoints);
        // Unity destroys the object at the end of the frame, so the lines below can still read its
        // transform.
        Destroy(gameObject);
        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        Quaternion newRot = new Quaternion(0, -90, 45, 0);
        // Setting eulerAngles replaces the constructor's values, so the coin's rotation is 90, 180
        // and 0 degrees about x, y and z.
        newRot.eulerAngles = new Vector3(90, 180, 0);
        // The coin is placed half a unit below the salamander.
        Vector3 offset = new Vector3(0, -0.5f, 0);
        coinInstance = Instantiate(coin, gameObject.transform.position + offset, newRot) as GameObject;
        // A carriotBar object is optional; when none is found by that name, nothing is sent.
        GameObject carriot = GameObject.Find("carriotBar");
        if (carriot)
        {
            carriot.SendMessage("addCarriotValue");
        }
    }

    /// <summary>
    /// SalamanderIdleState class.
    /// The idle state.
    /// </summary>
    public class SalamanderIdleState : FSMState
    {
        private Transform objective;
        private GameObject thissalamander;
        /// <summary>
        /// Stays null until the player first comes within reach; Reason uses null to trigger its
        /// one-time setup.
        /// </summary>
        public tk2dSpriteAnimator animator;
        private SalamanderBehaviour s;
        /// <summary>
        /// Overwritten by the constructor with the behaviour's distanceToReact and height2React.
        /// </summary>
        private float dist2React = 8;
        private float height2React = 3;
        /// <summary>
        /// Initializes a new instance of the <see cref="SalamanderBehaviour+SalamanderIdleState"/> class.
        /// </summary>
        /// <param name="distancia">Distancia a la que reacciona la salamandra.</param>
        /// <param name="thesalamander">El objeto salamnder.</param>
        public SalamanderIdleState(float distancia, float _height2React, GameObject thesalamander)
        {
            dist2React = distancia;
            height2React = _height2React;
            stateID = StateID.Idle;
            thissalamander = thesalamander;
        }

        /// <summary>
        /// Comprueba el estado en el que esta para ver si salta a otros estados.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Reason(GameObject player, GameObject salamander)
        {
            // Reach is a vertical gap plus a horizontal distance that adds the x and z gaps. With
            // the salamander at the origin and the player at (5, 1, 2), the distance is 7 and the
            // gap is 1, which are within 8 and under 3.
            float playerHeight = Mathf.Abs(player.transform.position.y - salamander.transform.position.y);
            float playerDistance = Mathf.Abs(player.transform.position.x - salamander.transform.position.x) + Mathf.Abs(player.transform.position.z - salamander.transform.position.z);

            // One-time setup on the first frame in reach: it caches the animator and the behaviour
            // and starts the idle clip.
            if (animator == null
                && playerDistance <= dist2React
                && playerHeight < height2React)
            {
                animator = salamander.GetComponentInChildren<tk2dSpriteAnimator>();
                animator.GetClipByName("salamander_basic_idle0");
                animator.Play("salamander_basic_idle0");
                s = salamander.GetComponent<SalamanderBehaviour>();
            }
            // Distance is tested first, so animator is only read after the block above has set it.
            // Once the idle clip stops, the salamander fades until decre is false and then moves
            // to patrol.
            if (playerDistance <= dist2React
                && playerHeight < height2React
                && !animator.Playing)
            {
                if (!s.decre)
                {
                    salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From0to1);
                }
                else
                {
                    s.ToggleAlpha(0, 1);
                }
            }
        }

        /// <summary>
        /// Realiza sus acciones correspondientes.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Act(GameObject player, GameObject salamander)
        {
            var r = salamander.GetComponentInChildren<Renderer>();
            if (r.isVisible)
            {
            }
        }

        /// <summary>
        /// Before the entering method for make all the stuffs when the state begins.
        /// </summary>
        public override void DoBeforeEntering()
        {
        }

        /// <summary>
        /// Before the leaving method to finish the stuffs when the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            // Patrol starts hidden. Its sprite is shown again once wait is set, and its collider
            // only on the walking path or when attack activates it.
            thissalamander.GetComponent<CapsuleCollider>().enabled = false;
            thissalamander.GetComponentInChildren<tk2dSprite>().renderer.enabled = false;
        }
    }
    /// <summary>
    /// SalamanderPatrolState class.
    /// The Salamander patrol state.
    /// </summary>
    public class SalamanderPatrolState : FSMState
    {
        private Transform objective;
        private GameObject thissalamander;
        /// <summary>
        /// Copy of the behaviour's lights, taken on entry while ready is false.
        /// </summary>
        public GameObject[] l;
        /// <summary>
        /// Guards the one-time choice of light and positions in the entry hook, and every reset
        /// before leaving clears it. A hit does not clear it, so returning from being hit resumes
        /// with the same light, positions and wait flag.
        /// </summary>
        private bool ready;
        /// <summary>
        /// Marks that this cycle's one-time check of the player against the chosen light has run.
        /// </summary>
        private bool other;
        public SalamanderBehaviour s;
        /// <summary>
        /// Index of the light chosen on entry.
        /// </summary>
        private int number;
        private NavMeshAgent aIAgent;
        private Vector3 iniPos;
        private Vector3 finPos;
        /// <summary>
        /// Set by Darkness after its first call to WhenAttack, so later lights and later passes in
        /// the same cycle add no further counts. It is cleared on every reset.
        /// </summary>
        private bool save;
        private int counter;
        public tk2dSpriteAnimator animator;
        /// <summary>
        /// Outcome of the light check: normal when the player is inside the chosen light's box,
        /// agresive when the player is outside and att is set, and walkToFinPos when the player is
        /// outside otherwise.
        /// </summary>
        private bool normal;
        private bool agresive;
        private bool walkToFinPos;
        private SoundManager soundManager;
        private float dist2React = 8;
        private float height2React = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="SalamanderBehaviour+SalamanderPatrolState"/> class.
        /// Inicialicia el estado de patrulla con los parámetros que le mande.
        /// </summary>
        /// <param name="sal">Salamander.</param>
        /// <param name="_aIAgent">Nav mesh agent.</param>
        public SalamanderPatrolState(GameObject sal, NavMeshAgent _aIAgent)
        {
            thissalamander = sal;
            stateID = StateID.Patrol;
            aIAgent = _aIAgent;
        }

        /// <summary>
        /// Comprueba el estado en el que esta para ver si salta a otros estados.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Reason(GameObject player, GameObject salamander)
        {
            // Everything except the arrival check below waits for the Wait coroutine to set wait.
            if (s.wait)
            {
                // Idle's exit and Desactivate hide the sprite, so it is shown here. While decre is
                // false, the fade keeps rising until alpha passes 1.
                thissalamander.GetComponentInChildren<tk2dSprite>().renderer.enabled = true;
                if (!s.decre)
                {
                    s.ToggleAlpha(0, 1);
                }
                // Runs once per cycle: it plays the see clip and sound, then sorts the player
                // against the chosen light's box.
                if (!other)
                {
                    // With the light at x 10 and x scale 4, myX1 is 7.7 and myX2 is 12.3. The
                    // nested checks below include these edges, unlike Darkness, which excludes
                    // them.
                    float myX1 = l[number].transform.position.x - l[number].transform.localScale.x / 2 - 0.3f;
                    float myX2 = l[number].transform.position.x + l[number].transform.localScale.x / 2 + 0.3f;
                    float myZ1 = l[number].transform.position.z - l[number].transform.localScale.z / 2 - 0.3f;
                    float myZ2 = l[number].transform.position.z + l[number].transform.localScale.z / 2 + 0.3f;
                    animator = thissalamander.GetComponentInChildren<tk2dSpriteAnimator>();
                    animator.Play("salamander_basic_see");
                    soundManager.soundPlay("salamandra quieta 2", 1, false);
                    if (player.transform.position.x <= myX2)
                    {
                        if (player.transform.position.x >= myX1)
                        {
                            if (player.transform.position.z <= myZ2)
                            {
                                if (player.transform.position.z >= myZ1)
                                {
                                    Debug.Log("player cerca");
                                    // Player inside the lit box: the cycle will end in an ambush
                                    // attack.
                                    normal = true;
                                    agresive = false;
                                    walkToFinPos = false;

                                }

                                else
                                {
                                    // Player below the low z edge. Darkness runs first so that att
                                    // reflects this sighting before it is tested.
                                    Darkness();
                                    Debug.Log("player lejos");
                                    if (s.att)
                                    {
                                        Debug.Log("player agresivooooo");
                                        agresive = true;
                                        walkToFinPos = false;
                                    }
                                    else
                                    {
                                        Debug.Log("player esta lejos");
                                        walkToFinPos = true;
                                    }

                                }
                            }
                            else
                            {
                                // Player past the high z edge; handled the same way as below the
                                // low z edge.
                                Darkness();
                                Debug.Log("player lejos");
                                if (s.att)
                                {
                                    Debug.Log("player agresivooooo");
                                    agresive = true;
                                    walkToFinPos = false;
                                }
                                else
                                {
                                    Debug.Log("player esta lejos");
                                    walkToFinPos = true;
                                }
                            }
                        }
                        else
                        {
                            // Player left of the box; same handling.
                            Darkness();
                            Debug.Log("player lejos");
                            if (s.att)
                            {
                                Debug.Log("player agresivooooo");
                                agresive = true;
                                walkToFinPos = false;
                            }
                            else
                            {
                                Debug.Log("player esta lejos");
                                walkToFinPos = true;
                            }
                        }
                    }

                    else
                    {
                        // Player right of the box; same handling.
                        Darkness();
                        Debug.Log("player lejos");
                        if (s.att)
                        {
                            Debug.Log("player agresivooooo");
                            agresive = true;
                            walkToFinPos = false;
                        }
                        else
                        {
                            Debug.Log("player esta lejos");
                            walkToFinPos = true;
                        }

                    }
                    // The agent's destination is set to the same point as the teleport, so it
                    // starts the cycle with nothing left to cover.
                    aIAgent.destination = iniPos;
                    thissalamander.transform.position = iniPos;
                    other = true;
                }
                // The outcome is acted on only after the see clip ends. Walking re-enables the
                // collider and sends the agent to finPos, where the arrival check below ends the
                // cycle.
                if (!animator.Playing && !normal && walkToFinPos)
                {
                    thissalamander.GetComponent<CapsuleCollider>().enabled = true;
                    animator.Play("salamander_basic_walk");
                    aIAgent.SetDestination(finPos);
                }
                else if (!animator.Playing && normal && !agresive)
                {
                    // Ambush exit after a full fade-out. Every cycle flag and the aggression count
                    // are reset, and TypeAttack stores the ambush path before the salamander is
                    // hidden and moved to attack.
                    if (!s.decre)
                    {
                        s.wait = false;
                        ready = false;
                        counter = 0;
                        save = false;
                        s.counterPatrol = 0;
                        s.att = false;
                        s.TypeAttack(finPos, iniPos);
                        other = false;
                        normal = false;
                        s.Desactivate();
                        salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From1to3);
                    }
                    else
                    {
                        s.ToggleAlpha(0, 1);
                    }
                }
                else if (!animator.Playing && !normal && agresive)
                {
                    // Aggressive exit: the same reset but without clearing att, so chase and
                    // attack still see it.
                    if (!s.decre)
                    {
                        s.wait = false;
                        ready = false;
                        other = false;
                        counter = 0;
                        save = false;
                        normal = false;
                        s.Desactivate();
                        salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From1to2);
                    }
                    else
                    {
                        s.ToggleAlpha(0, 1);
                    }
                }
            }

            // Arrival is within 0.1 of finPos in x plus z, since the agent stops near its goal and
            // at its own height.
            if (Mathf.Abs(salamander.transform.position.x - finPos.x) + Mathf.Abs(salamander.transform.position.z - finPos.z) < 0.1f)
            {
                // Reaching finPos ends the cycle and moves to chase once decre is false. This
                // check runs even while wait is false.
                if (!s.decre)
                {
                    s.wait = false;
                    ready = false;
                    other = false;
                    save = false;
                    counter = 0;
                    salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From1to2);
                }
                else
                {
                    s.ToggleAlpha(0, 1);
                }
            }
        }

        /// <summary>
        /// Darkness
        /// </summary>
        private void Darkness()
        {
            // Tests the player against every light's widened box with strict edges. A light that
            // contains the player clears counterPatrol and att; a light that does not contain the
            // player counts one sighting through WhenAttack while save is unset. Lights are
            // visited in order, so with two lights and the player only in the second, the first
            // counts a sighting and the second then clears it.
            var player = GameObject.FindWithTag("Player");
            for (int i = 0; s.lights.Length > i; i++)
            {
                float myX1 = l[i].transform.position.x - l[i].transform.localScale.x / 2 - 0.3f;
                float myX2 = l[i].transform.position.x + l[i].transform.localScale.x / 2 + 0.3f;
                float myZ1 = l[i].transform.position.z - l[i].transform.localScale.z / 2 - 0.3f;
                float myZ2 = l[i].transform.position.z + l[i].transform.localScale.z / 2 + 0.3f;
                if (player.transform.position.x > myX1
                && player.transform.position.x < myX2
                && player.transform.position.z > myZ1
                && player.transform.position.z < myZ2
        )
                {
                    s.counterPatrol = 0;
                    s.att = false;
                }
                else
                {
                    if (!save)
                    {
                        Debug.Log("noooooooooooooooooooooooooooooooooooooooooooooooo estaaaaaaaa");
                        s.WhenAttack();
                    }
                    counter = 0;
                    save = true;
                }
            }
        }

        /// <summary>
        /// Realiza sus acciones correspondientes.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Act(GameObject player, GameObject salamander)
        {
        }

        /// <summary>
        /// Before the entering method for make all the stuffs when the state begins.
        /// </summary>
        public override void DoBeforeEntering()
        {
            // Resumes the agent that OnTriggerEnter or patrol's own exit stopped.
            aIAgent.Resume();
            s = thissalamander.GetComponent<SalamanderBehaviour>();
            soundManager = thissalamander.GetComponent<SoundManager>();
            // Skipped while ready is still set, as after a hit, so a resumed cycle keeps its light
            // and positions and does not restart Wait.
            if (!ready)
            {
                l = new GameObject[s.lights.Length];
                for (int i = 0; s.lights.Length > i; i++)
                {
                    l[i] = s.lights[i];
                }
                // Integer Random.Range excludes its upper bound, so number is always a valid
                // index; lights must hold at least one entry.
                number = UnityEngine.Random.Range(0, s.lights.Length);
                // A light at x 10 with x scale 4 gives iniPos x 13, one unit past its right edge,
                // and finPos x 8, its left edge. Both use the light's z and the salamander's own
                // height.
                iniPos = new Vector3(l[number].transform.position.x + l[number].transform.localScale.x / 2 + 1, thissalamander.transform.position.y, l[number].transform.position.z);
                finPos = new Vector3(l[number].transform.position.x - l[number].transform.localScale.x / 2, thissalamander.transform.position.y, l[number].transform.position.z);
                s.StartCoroutine("Wait");
                other = false;
                ready = true;
            }
        }

        /// <summary>
        /// Before the leaving method to finish the stuffs when the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            // Stops the agent on every exit, including the move to being hit.
            aIAgent.Stop();
        }
    }

    /// <summary>
    /// SalamanderChaseState class.
    /// It is how the salamander is when he is a great distance to the player,
    /// and disappears some seconds until appears again.
    /// </summary>
    public class SalamanderChaseState : FSMState
    {
        private Transform objective;
        private GameObject thissalamander;
        public SalamanderBehaviour s;
        public GameObject[] l;
        /// <summary>
        /// Found by name on each entry. Their x positions bound the random x and decide which side
        /// of the player the salamander appears on.
        /// </summary>
        public GameObject wall1;
        public GameObject wall2;
        /// <summary>
        /// Their z positions bound the random z.
        /// </summary>
        public GameObject zw1;
        public GameObject zw2;
        /// <summary>
        /// Random integer spot chosen on entry while att is false, rerolled until it lies outside
        /// every light's band.
        /// </summary>
        private int ranX;
        private int ranZ;
        private bool x;
        private bool z;
        public tk2dSpriteAnimator animator;
        private NavMeshAgent aIAgent;
        private float dist2React = 8;
        private float height2React = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="SalamanderBehaviour+SalamanderChaseState"/> class.
        /// Captura la posición del player y le sigue.
        /// </summary>
        /// <param name="animal">Animal.</param>
        /// <param name="_aIAgent">Nav mesh agent.</param>
        public SalamanderChaseState(GameObject animal, NavMeshAgent _aIAgent)
        {
            aIAgent = _aIAgent;
            thissalamander = animal;
            stateID = StateID.Chase;
        }


        /// <summary>
        /// Comprueba el estado en el que esta para ver si salta a otros estados.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Reason(GameObject player, GameObject salamander)
        {
            // Without att, once wait is set the salamander is teleported to the random spot chosen
            // on entry and goes straight to attack, with no fade gate.
            if (s.wait && !s.att)
            {
                aIAgent.destination = new Vector3(ranX, salamander.transform.position.y, ranZ);
                salamander.transform.position = new Vector3(ranX, salamander.transform.position.y, ranZ);
                x = false;
                z = false;
                s.wait = false;
                salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From2to3);
            }
            else if (s.wait && s.att)
            {
                // With att, the salamander appears one unit beside the player on the side of the
                // farther wall. With wall1 at x 0, wall2 at x 20 and the player at x 15, wall1Dist
                // 15 beats wall2Dist 5, so it appears at x 14.
                float wall1Dist = Mathf.Abs(player.transform.position.x - wall1.transform.position.x);
                float wall2Dist = Mathf.Abs(player.transform.position.x - wall2.transform.position.x);

                if (wall1Dist > wall2Dist)
                {
                    thissalamander.transform.position = new Vector3(player.transform.position.x - 1, thissalamander.transform.position.y, player.transform.position.z);
                    aIAgent.destination = new Vector3(player.transform.position.x - 1, thissalamander.transform.position.y, player.transform.position.z);
                }
                else
                {
                    thissalamander.transform.position = new Vector3(player.transform.position.x + 1, thissalamander.transform.position.y, player.transform.position.z);
                    aIAgent.destination = new Vector3(player.transform.position.x + 1, thissalamander.transform.position.y, player.transform.position.z);
                }

                x = false;
                z = false;
                s.wait = false;
                salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From2to3);
            }
        }

        /// <summary>
        /// Ramdon variable for x position
        /// </summary>
        private void RanX()
        {
            // Integer Random.Range excludes its upper end. With wall1 at x 0 and wall2 at x 20,
            // the bounds round to 2 and 20, giving picks from 2 to 19.
            ranX = UnityEngine.Random.Range(Mathf.RoundToInt(wall1.transform.position.x + 1.5f), Mathf.RoundToInt(wall2.transform.position.x));
        }

        /// <summary>
        /// Ramdon variable for z position
        /// </summary>
        private void RanZ()
        {
            // Same for z, starting one unit past zw1.
            ranZ = UnityEngine.Random.Range(Mathf.RoundToInt(zw1.transform.position.z + 1), Mathf.RoundToInt(zw2.transform.position.z));
        }

        /// <summary>
        /// Realiza sus acciones correspondientes.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Act(GameObject player, GameObject salamander)
        {
        }

        /// <summary>
        /// Antes de entrar se hacen los preparativos necesarios con los parámetros mandados por el background.
        /// </summary>
        public override void DoBeforeEntering()
        {
            // Patrol clears wait before moving here, so Wait sets it again after timeBeforeSearch;
            // until then Reason does nothing.
            aIAgent.Resume();
            s = thissalamander.GetComponent<SalamanderBehaviour>();
            s.StartCoroutine("Wait");
            l = new GameObject[s.lights.Length];
            for (int i = 0; s.lights.Length > i; i++)
            {
                l[i] = s.lights[i];
            }
            // Walls are looked up by exact object name on every entry, so objects with these names
            // must exist in the scene.
            zw1 = GameObject.Find("ZWall");
            zw2 = GameObject.Find("ZWall2");
            wall1 = GameObject.Find("AreaWall(Clone)1");
            wall2 = GameObject.Find("AreaWall(Clone)2");
            // The random spot is only needed without att; with att, Reason places the salamander
            // beside the player instead.
            if (!s.att)
            {
                RanX();
                RanZ();
                if (!x)
                {
                    for (int i = 0; s.lights.Length > i; i++)
                    {
                        // A light at x 10 with x scale 4 gives the band 7.7 to 12.3, so the
                        // integer picks 8 to 12 are rerolled.
                        float myX1 = l[i].transform.position.x - l[i].transform.localScale.x / 2 - 0.3f;
                        float myX2 = l[i].transform.position.x + l[i].transform.localScale.x / 2 + 0.3f;
                        // On a hit inside a light's x band, this rerolls and checks every light
                        // again.
                        if (ranX > myX1 && ranX < myX2)
                        {
                            RanX();
                            // The wall range must hold at least one integer outside every band, or
                            // the rerolling never stops.
                            i = -1;
                        }
                    }
                    x = true;
                }
                if (!z)
                {
                    for (int j = 0; s.lights.Length > j; j++)
                    {
                        float myZ1 = l[j].transform.position.z - l[j].transform.localScale.z / 2 - 0.3f;
                        float myZ2 = l[j].transform.position.z + l[j].transform.localScale.z / 2 + 0.3f;
                        // Same rerolling for z against each light's widened z band.
                        if (ranZ > myZ1 && ranZ < myZ2)
                        {
                            RanZ();
                            j = -1;
                        }
                    }
                    z = true;
                }
            }
        }

        /// <summary>
        /// Before the leaving method to finish the stuffs when the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
        }
    }

    /// <summary>
    /// SalamanderAttackState class.
    /// The state where the salamander attacks.
    /// Depends on the position where there is the player, it makes:
    /// * One activation and Death.
    /// * One patrol with ambush and agresive.
    /// </summary>
    public class SalamanderAttackState : FSMState
    {
        private Transform objective;
        private GameObject thissalamander;
        public SalamanderBehaviour s;
        private NavMeshAgent aIAgent;
        public tk2dSpriteAnimator animator;
        /// <summary>
        /// Ambush mode, taken from the behaviour's ambush flag on entry.
        /// </summary>
        private bool surprise;
        private bool agresive;
        /// <summary>
        /// Marks that the first-frame setup of the current attack is done.
        /// </summary>
        private bool one;
        /// <summary>
        /// Latches on the first frame decre is true, so the exit checks keep running after the
        /// fade-out clears decre again.
        /// </summary>
        private bool once;
        private bool again;
        /// <summary>
        /// Limits each attack to one spawned hit object; every exit clears it.
        /// </summary>
        private bool agreAtt;
        private GameObject hit;
        private SoundManager soundManager;
        private float dist2React = 8;
        private float height2React = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="SalamanderAttackState"/> class.
        /// Does the normal attack.
        /// </summary>
        /// <param name="enemy">El enemigo.</param>
        public SalamanderAttackState(GameObject enemy, NavMeshAgent _aIAgent, GameObject _hit)
        {
            thissalamander = enemy;
            aIAgent = _aIAgent;
            hit = _hit;
            stateID = StateID.Attack;
        }
        /// <summary>
        /// Comprueba el estado en el que esta para ver si salta a otros estados.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Reason(GameObject player, GameObject salamander)
        {
            // Positive when the player is to the right of the salamander in x.
            float dist = player.transform.position.x - salamander.transform.position.x;
            if (!agresive)
            {

                // First frame of a normal attack: attack clip and sound, the salamander is shown,
                // and it turns toward the player. Scale x is made positive when the player is to
                // the left and negative otherwise.
                if (!one && !surprise)
                {
                    soundManager.soundPlay("salamandra ataca", 0.5f, false);
                    animator.GetClipByName("salamander_basic_attack");
                    animator.Play("salamander_basic_attack");
                    s.Activate();
                    if (dist < 0)
                    {
                        if (salamander.transform.localScale.x < 0)
                        {
                            salamander.transform.localScale = new Vector3(-salamander.transform.localScale.x, salamander.transform.localScale.y, salamander.transform.localScale.z);
                        }
                    }
                    else if (dist >= 0)
                    {
                        if (salamander.transform.localScale.x > 0)
                        {
                            salamander.transform.localScale = new Vector3(-salamander.transform.localScale.x, salamander.transform.localScale.y, salamander.transform.localScale.z);
                        }
                    }
                    one = true;
                }
                else if (!one && surprise)
                {
                    // First frame of an ambush: run clip, scale x made negative, tag EnemyHurt,
                    // and a jump to one unit left of posIniAmbush. With patrol's light at x 10 and
                    // x scale 4, that is x 7, and the run ends at posFinAmbush x 13.
                    soundManager.soundPlay("salamandra quieta 2", 1, false);
                    animator.GetClipByName("salamander_basic_run");
                    animator.Play("salamander_basic_run");
                    s.Activate();
                    if (salamander.transform.localScale.x > 0)
                    {
                        salamander.transform.localScale = new Vector3(-salamander.transform.localScale.x, salamander.transform.localScale.y, salamander.transform.localScale.z);
                    }
                    thissalamander.tag = "EnemyHurt";
                    aIAgent.destination = new Vector3(s.posIniAmbush.x - 1, s.posIniAmbush.y, s.posIniAmbush.z);
                    salamander.transform.position = new Vector3(s.posIniAmbush.x - 1, s.posIniAmbush.y, s.posIniAmbush.z);
                    one = true;
                }

                // On frame 2 of the attack clip, one hit object is spawned as a child so that it
                // moves with the salamander. An ambush never spawns one.
                if (!surprise && animator.CurrentClip.name == "salamander_basic_attack" && animator.CurrentFrame == 2 && !agreAtt)
                {
                    Debug.Log("mmmmmm");
                    Vector3 target = salamander.transform.position;
                    GameObject attack = Instantiate(hit, target, Quaternion.identity) as GameObject;
                    attack.transform.localScale = new Vector3(3, attack.transform.localScale.y, attack.transform.localScale.z);
                    attack.transform.parent = salamander.transform;
                    agreAtt = true;
                }
                // Before once latches, this waits for the fade to finish rising and set decre; the
                // exits below then wait for the full fade-out that clears it.
                if (s.decre || once)
                {
                    once = true;
                    // The ambush ends only after normal is set and the salamander is within 0.1,
                    // measured as x plus z, of posFinAmbush. Until then the agent is driven there
                    // at speed 10 and acceleration 15, and the exit sets them back to 4 and 6.
                    if (surprise && s.normal)
                    {
                        if (Mathf.Abs(salamander.transform.position.x - s.posFinAmbush.x) + Mathf.Abs(salamander.transform.position.z - s.posFinAmbush.z) < 0.1f)
                        {
                            if (!s.decre)
                            {
                                thissalamander.tag = "Untagged";
                                s.normal = false;
                                surprise = false;
                                s.ambush = false;
                                one = false;
                                agresive = false;
                                once = false;
                                again = false;
                                aIAgent.speed = 4f;
                                aIAgent.acceleration= 6f;
                                s.Desactivate();
                                agreAtt = false;
                                salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From3to2);
                            }
                            else
                            {
                                s.ToggleAlpha(0, 1);
                            }
                        }
                        else
                        {
                            aIAgent.SetDestination(s.posFinAmbush);
                            aIAgent.speed = 10f;
                            aIAgent.acceleration = 15f;
                        }
                    }
                    else if (!surprise && s.normal && !animator.Playing)
                    {
                        if (!s.decre)
                        {
                            thissalamander.tag = "Untagged";
                            s.normal = false;
                            surprise = false;
                            s.ambush = false;
                            one = false;
                            once = false;
                            again = false;
                            s.Desactivate();
                            agreAtt = false;
                            salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From3to1);
                        }
                        else
                        {
                            s.ToggleAlpha(0, 1);
                        }
                    }
                }
                else
                {
                    s.ToggleAlpha(0, 1);
                }
            }

            else
            {
                // Aggressive mode turns toward the player on every frame, using the same rule as
                // the normal attack.
                if (dist < 0)
                {
                    if (salamander.transform.localScale.x < 0)
                    {
                        salamander.transform.localScale = new Vector3(-salamander.transform.localScale.x, salamander.transform.localScale.y, salamander.transform.localScale.z);
                    }
                }
                else if (dist >= 0)
                {
                    if (salamander.transform.localScale.x > 0)
                    {
                        salamander.transform.localScale = new Vector3(-salamander.transform.localScale.x, salamander.transform.localScale.y, salamander.transform.localScale.z);
                    }
                }
                // After NormalAttack sets normal, shows the salamander and plays the attack clip a
                // single time, guarded by again, then fades in until decre is set.
                if (!one && s.normal)
                {
                    if (!again)
                    {
                        s.Activate();
                        animator.GetClipByName("salamander_basic_attack");
                        animator.Play("salamander_basic_attack");
                        again = true;
                    }
                    if (s.decre)
                    {
                        one = true;
                    }
                    else
                    {
                        s.ToggleAlpha(0, 1);
                    }
                }

                if (!surprise && animator.CurrentClip.name == "salamander_basic_attack" && animator.CurrentFrame == 2 && !agreAtt)
                {
                    Debug.Log("mmmmmm");
                    Vector3 target = salamander.transform.position;
                    GameObject attack = Instantiate(hit, target, Quaternion.identity) as GameObject;
                    attack.transform.localScale = new Vector3(3, attack.transform.localScale.y, attack.transform.localScale.z);
                    attack.transform.parent = salamander.transform;
                    agreAtt = true;
                }

                // Ends once the attack clip has stopped and the fade-out has finished, returning
                // to patrol with agresive cleared.
                if (s.normal && !animator.Playing && animator.CurrentClip.name == "salamander_basic_attack")
                {
                    if (!s.decre)
                    {
                        s.normal = false;
                        surprise = false;
                        s.ambush = false;
                        one = false;
                        agresive = false;
                        once = false;
                        again = false;
                        s.Desactivate();
                        agreAtt = false;
                        salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From3to1);
                    }
                    else
                    {
                        s.ToggleAlpha(0, 1);
                    }
                }

            }
        }

        /// <summary>
        /// Realiza sus acciones correspondientes.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Act(GameObject player, GameObject salamander)
        {
        }

        /// <summary>
        /// Antes de entrar se hacen los preparativos necesarios con los parámetros mandados por el background.
        /// </summary>
        public override void DoBeforeEntering()
        {
            // Resumes the agent stopped by patrol's exit or by a hit.
            aIAgent.Resume();
            soundManager = thissalamander.GetComponent<SoundManager>();
            animator = thissalamander.GetComponentInChildren<tk2dSpriteAnimator>();
            s = thissalamander.GetComponent<SalamanderBehaviour>();
            // NormalAttack sets normal after timeBeforeAttack, and every exit of this state waits
            // for it.
            s.StartCoroutine("NormalAttack");
            // ambush takes precedence over att. When neither is set, surprise and agresive keep
            // their previous values, which every exit leaves false.
            if (s.ambush)
            {
                surprise = true;
                agresive = false;
            }
            else if (s.att)
            {
                agresive = true;
            }
        }

        /// <summary>
        /// Before the leaving method to finish the stuffs when the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            // Leaves the state with scale x non-negative, whichever way the salamander faced.
            if (thissalamander.transform.localScale.x < 0)
            {
                thissalamander.transform.localScale = new Vector3(-thissalamander.transform.localScale.x, thissalamander.transform.localScale.y, thissalamander.transform.localScale.z);
            }
        }
    }
    /// <summary>
    /// SalamanderBeingHitState class.
    /// It is the state being attacked by the Player, so the consequences.
    /// </summary>
    public class SalamanderBeingHitState : FSMState
    {
        private Transform objective;
        private GameObject thissalamander;
        private GameObject thePlayer;
        private GameObject tex;
        private bool isDead;
        /// <summary>
        /// Holds Reason back until Act has seen timeRunningAnimation seconds pass since entry.
        /// </summary>
        private bool isAnimationRunning;
        private float timeAnimationStarted;
        /// <summary>
        /// Default of 2 seconds, replaced by 0.0005 on every entry.
        /// </summary>
        float timeRunningAnimation = 2;
        SalamanderBehaviour s;
        PlayerInputs pla;
        private bool damageAll;
        private int otherDamage;
        private float dist2React = 8;
        private float height2React = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="SalamanderBehaviour+SalamanderBeingHitState"/> class.
        /// </summary>
        /// <param name="aPlayer">A player.</param>
        /// <param name="enemy">Enemy.</param>
        public SalamanderBeingHitState(GameObject aPlayer, GameObject enemy, GameObject texto)
        {
            thePlayer = aPlayer;
            thissalamander = enemy;
            tex = texto;
            stateID = StateID.BeingHit;
        }

        /// <summary>
        /// Comprueba el estado en el que esta para ver si salta a otros estados.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="salamander">Salamander.</param>
        public override void Reason(GameObject player, GameObject salamander)
        {
            // The fade runs on every frame in this state.
            s.ToggleAlpha(0, 1);
            if (!isAnimationRunning)
            {
                // Life at or below 0 on entry ends in killSalamander; otherwise the state returns
                // to patrol.
                if (isDead)
                {
                    salamander.GetComponent<SalamanderBehaviour>().killSalamander();
                }
                else
                {
                    Debug.Log(salamander.GetComponent<SalamanderBehaviour>().previousState);
                    // Only Patrol and BeingHit are handled, and both lead back to patrol. A hit
                    // while already here records BeingHit as the previous state.
                    switch (salamander.GetComponent<SalamanderBehaviour>().previousState)
                    {
                        case StateID.Patrol:
                            salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From4to1);
                            break;
                        case StateID.BeingHit:
                            salamander.GetComponent<SalamanderBehaviour>().SetTransition(Transition.From4to1);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Realiza sus acciones correspondientes.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="scarecrow">Salamander.</param>
        public override void Act(GameObject player, GameObject scarecrow)
        {
            // Act runs after Reason each frame, so Reason sees the cleared flag on a later frame.
            if (Time.time - timeAnimationStarted >= timeRunningAnimation)
                isAnimationRunning = false;
        }

        /// <summary>
        /// Antes de entrar se hacen los preparativos necesarios con los parámetros mandados por el background.
        /// </summary>
        public override void DoBeforeEntering()
        {
            int damage;
            // Life is read from the behaviour here and written back after the damage is
            // subtracted.
            int life = thissalamander.GetComponent<SalamanderBehaviour>().enemyLife;
            if (s == null)
            {
                s = thissalamander.GetComponent<SalamanderBehaviour>();
            }
            damageAll = thissalamander.GetComponent<SalamanderBehaviour>().all;
            otherDamage = thissalamander.GetComponent<SalamanderBehaviour>().otherDamage;
            // Area hits use the damage saved by OnTriggerEnter and clear all; other hits use the
            // player's current weapon damage.
            if (!damageAll)
            {
                pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
                damage = pla.getWeaponDamage();
            }
            else
            {
                damage = otherDamage;
                thissalamander.GetComponent<SalamanderBehaviour>().all = false;
            }
            // Offset and font size scale with screen width. At 1000 pixels, the text sits 0.05
            // left and 1.5 up and uses font size 10.
            Vector3 offset = new Vector3(-Screen.width * 0.00005f, Screen.width * 0.0015f, -0.000000001f);
            GameObject text = Instantiate(tex, thissalamander.transform.position + offset, Quaternion.identity) as GameObject;
            text.GetComponent<TextMesh>().text = damage.ToString();
            float fontSize = Screen.width * 0.01f;
            text.GetComponent<TextMesh>().fontSize = (int)fontSize;
            life -= damage;
            tk2dSprite sprite = thissalamander.GetComponentInChildren<tk2dSprite>();
            // The colorEffect coroutine started by OnTriggerEnter undoes this red tint.
            sprite.color = Color.red;
            // DontRequireReceiver lets the message go out even when no component handles
            // particleGenerate.
            thissalamander.SendMessage("particleGenerate", SendMessageOptions.DontRequireReceiver);

            // At zero or below, the hurt clip is skipped and Reason kills the salamander instead.
            if (life <= 0)
            {
                isDead = true;
            }
            else
            {
                tk2dSpriteAnimator animator = thissalamander.GetComponentInChildren<tk2dSpriteAnimator>();
                animator.Play("salamander_basic_hurt");
            }
            isAnimationRunning = true;
            thissalamander.GetComponent<SalamanderBehaviour>().enemyLife = life;
            timeRunningAnimation = 0.0005f;
            // The start time is recorded last, as the point from which Act measures the wait.
            timeAnimationStarted = Time.time;
        }

        /// <summary>
        /// Before the leaving method to finish the stuffs when the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
        }
    }
}
