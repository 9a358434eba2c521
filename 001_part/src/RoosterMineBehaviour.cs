/*
 * Drives a mine-carrying rooster enemy through a three-state machine of idle, chase and being hit,
 * stepping the current state's Reason and then Act on every physics tick. Trigger hits from
 * bullets record the state in force, switch to the hit state and briefly freeze an airborne
 * player. While chasing, the rooster is parented to a platform and zig-zags along z between two
 * named walls while stepping left. It returns to its start when it nears another wall. On death it
 * drops a mine, adds score and is destroyed, and the nested states share data through public
 * fields and coroutine flags on the behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoosterMineBehaviour : EnemyBehaviour
{
    #region HUMAN CREATED
    public GameObject text;
    [HideInInspector]
    public bool active = false;
    [HideInInspector]
    public bool all;
    [HideInInspector]
    public int otherDamage;
    [HideInInspector]
    public Transform father;

    public GameObject hurtParticle;
    public GameObject mine;
    public GameObject casco;
    public GameObject mina;
    [HideInInspector]
    public bool goRooster = false;
    public float height2React = 3;
    #endregion

    #region HUMAN METHODS
    void Start()
    {
        if (startObjAttack && objective == null)
            objective = GameObject.FindGameObjectWithTag("Player");

        aIAgent = GetComponent<NavMeshAgent>();
        InitiateFMS();
    }

    void FixedUpdate()
    {
        // Reason runs before Act, so a hurt window that Act closes is only seen by Reason on the
        // next tick.
        fsm.CurrentState.Reason(objective, gameObject);
        fsm.CurrentState.Act(objective, gameObject);
    }

    /// <summary>
    /// Idle and chase can both enter the hit state, and the hit state can return to either; each
    /// state accepts only the transitions added to it here.
    /// </summary>
    public override void InitiateFMS()
    {
        var idle = new IdleRMState(distanceToReact, height2React, gameObject);
        idle.AddTransition(Transition.From0to1, StateID.Chase);
        idle.AddTransition(Transition.From0to2, StateID.BeingHit);

        var chase = new ChaseRMState(distanceToReact, height2React, aIAgent, gameObject);
        chase.AddTransition(Transition.From1to0, StateID.Idle);
        chase.AddTransition(Transition.From1to2, StateID.BeingHit);

        var hit = new BeingHitRMState(gameObject, text, aIAgent, mine);
        hit.AddTransition(Transition.From2to0, StateID.Idle);
        hit.AddTransition(Transition.From2to1, StateID.Chase);

        fsm = new FSMSystem();
        fsm.AddState(idle);
        fsm.AddState(chase);
        fsm.AddState(hit);
    }

    public void SetObjective(GameObject obj)
    {
        objective = obj;
    }

    public void OnTriggerEnter(Collider obj)
    {

        // Plain bullets use the player's weapon damage in the hit state. DamageAll objects carry
        // their own damagePower, read from BulletBehaviour when present and otherwise from
        // BulletShootPlayer.
        if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "DamageAll")
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");

            if (startObjAttack)
                objective = player;

            // Timefreeze
            PlayerPhysics physics = player.GetComponent<PlayerPhysics>();
            // Only a player in the air is frozen, but the Unfreeze coroutine sends UnFreeze 0.2
            // seconds later in every case.
            if (!physics.grounded) player.SendMessage("Freeze");

            StartCoroutine("Unfreeze");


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

            // Recorded before switching so the hit state knows where to return. If the rooster is
            // already being hit this records BeingHit, which the hit state maps to chase.
            previousState = fsm.CurrentStateID;

            // Only objects named exactly Bullet(Clone) are destroyed on contact.
            if (obj.gameObject.name == "Bullet(Clone)")
            {
                Destroy(obj.gameObject);
            }

            if (fsm.CurrentStateID == StateID.Idle)
            {
                SetTransition(Transition.From0to2);
            }
            else if (fsm.CurrentStateID == StateID.Chase) 
            {
                SetTransition(Transition.From1to2);
            }
            else
            {
                // Reached only while already in the hit state: no new damage pass runs, so a
                // pending DamageAll value is dropped rather than carried into a later hit.
                all = false;
            }

            StartCoroutine("colorEffect");
            
            // The spark is placed on the collider surface nearest the projectile, shifted 0.2
            // lower on z, and removed after 0.15 seconds.
            Vector3 particlePos = this.collider.ClosestPointOnBounds(obj.transform.position);
            particlePos.z = particlePos.z - 0.2f;
            GameObject thisParticle = Instantiate(hurtParticle, particlePos, Quaternion.identity) as GameObject;
            Destroy(thisParticle, 0.15f);
        }
    }

    System.Collections.IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
    }

    /// <summary>
    /// Undoes the red tint applied by the hit state after 0.1 seconds, for the body sprite and the
    /// casco and mina sprites.
    /// </summary>
    System.Collections.IEnumerator colorEffect()
    {
        yield return new WaitForSeconds(0.1f);

        tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
        sprite.color = Color.white;

        tk2dSprite cas = casco.GetComponentInChildren<tk2dSprite>();
        tk2dSprite min = mina.GetComponentInChildren<tk2dSprite>();

        cas.color = Color.white;
        min.color = Color.white;
    }

    /// <summary>
    /// Sets active one second after being started, and does nothing if active is already true.
    /// </summary>
    public System.Collections.IEnumerator Temp()
    {
        if (!active)
        {
            yield return new WaitForSeconds(1);
            active = true;
        }
    }

    /// <summary>
    /// Timer used by the chase state: after half a second it raises goRooster, which ends the
    /// current slide at a wall line.
    /// </summary>
    public System.Collections.IEnumerator Go()
    {
        if (!goRooster)
        {
            yield return new WaitForSeconds(0.5f);
            goRooster = true;
        }
    }

    public void ReactionWhenHitsPlayer()
    {
        Debug.Log("Test");
       
    }

    /// <summary>
    /// Spawns the mine two units above the rooster. Only when father is known is the mine parented
    /// to it and its boom flag set.
    /// </summary>
    public void killAnimal()
    {
        GameObject minex = Instantiate(mine, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+2, gameObject.transform.position.z), Quaternion.identity) as GameObject;

        if(father != null)
        { minex.transform.parent = father.transform;
            minex.GetComponent<MineBehaviour>().boom = true;
        }
        else
        { Debug.Log("mierdaaaaaaaa");}
        GameObject.FindGameObjectWithTag("Player").SendMessage("UnFreeze");
        PlayerPhysics physics = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
        physics.regScore(scorePoints);
        enabled = false;
        // Destroy takes effect at the end of the frame, so the explosion below still gets this
        // object's position.
        Destroy(this.gameObject);
        Instantiate(explosion, this.gameObject.transform.position, Quaternion.identity);

        // Found by name; when the bar is absent the score is still registered but nothing is sent.
        GameObject carriot = GameObject.Find("carriotBar");
        if (carriot)
        {
            carriot.SendMessage("addCarriotValue");
        }
    }
    #endregion

    /// the idle state 
    public class IdleRMState : FSMState
    {
        #region HUMAN CREATED
        private float dist2React = 10;
        private float height2React = 3;
        Ray ray;
        GameObject thisAnimal;
        public tk2dSpriteAnimator animator;
        bool ready;
        #endregion
        #region HUMAN METHODS 
        public IdleRMState(float distancia, float _height2React, GameObject animal)
        {
            dist2React = distancia;
            height2React = _height2React;
            stateID = StateID.Idle;
            thisAnimal = animal;
        }

        /// <summary>
        /// Horizontal distance is the sum of the x and z gaps, checked together with the vertical
        /// gap. Example: a player at (0,0,0) and a rooster at (4,1,3) give 7 and 1, under 10 and 3.
        /// Because the rooster's x of 4 exceeds 0 it starts chasing, while at x -4 it would stay
        /// idle.
        /// </summary>
        public override void Reason(GameObject player, GameObject animal)
        {
            float heightDistance = Mathf.Abs(player.transform.position.y - animal.transform.position.y);
            float distance = Mathf.Abs(player.transform.position.x - animal.transform.position.x) + Mathf.Abs(player.transform.position.z - animal.transform.position.z);

            if (distance < dist2React && heightDistance < height2React)
            {
                if (animal.transform.position.x > player.transform.position.x)
                {
                    animal.GetComponent<RoosterMineBehaviour>().SetTransition(Transition.From0to1);
                }
            }
        }

        public override void Act(GameObject player, GameObject animal)
        {
            // ready is never cleared, so the idle clip is started only on this state's first Act.
            if(!ready)
            {
                tk2dSpriteAnimator anima = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
                
                anima.GetClipByName("rooster_mina_idle");
                anima.Play("rooster_mina_idle");
                ready = true;
            }
        }

        public override void DoBeforeEntering()
        {
        }

        public override void DoBeforeLeaving()
        {
            
        }
        #endregion
    }

    /// <summary>
    /// Moves the rooster along z between ZWall and ZWall2 while it rides Plataform 2. Its flags
    /// persist across entries, and only ready is cleared when a run ends.
    /// </summary>
    public class ChaseRMState : FSMState
    {
        #region HUMAN CREATED
        private float dist2React = 10;
        private float height2React = 3;
        private float distAtt = 3;
        Ray ray;
        GameObject thisAnimal;
        NavMeshAgent aIAgent;
        bool ready;
        bool anima;
        Vector3 inipos;
        float finpos;
        float posZ;
        bool one;
        bool two;
        bool activate;

        GameObject runner;
        GameObject otherWall;
        public tk2dSpriteAnimator animator;
        RoosterMineBehaviour s;
        GameObject w1;
        GameObject w2;
        Transform fath;

        bool wait;
        bool wait2;
        #endregion

        #region HUMAN METHODS


        public ChaseRMState(float distanceToReact, float _height2React, NavMeshAgent _aIAgent, GameObject animal)
        {
            dist2React = distanceToReact;
            height2React = _height2React;
            thisAnimal = animal;
            aIAgent = _aIAgent;
            stateID = StateID.Chase;

        }

        public override void Reason(GameObject player, GameObject animal)
        {
            // Setup on the first Reason of each run: the rooster's root is saved as father and its
            // start position is kept. It is then reparented to Plataform 2 so it moves with that
            // object.
            if (!ready)
            {
                fath = thisAnimal.transform.root;
                if (s == null)
                {
                    s = animal.GetComponent<RoosterMineBehaviour>();
                }
                s.father = fath;
                inipos = animal.transform.position;
                runner = GameObject.Find("Plataform 2");
                thisAnimal.transform.parent = runner.transform;
                ready = true;

                
            }

            // one and two make the target z be picked once per leg. With anima false the target is
            // 2 short of ZWall's z, so ZWall at z 10 gives 8; with anima true it is 1 past
            // ZWall2's z. w1 and w2 come from DoBeforeEntering.
            if (!two && !anima)
            {
                one = true;
                
                posZ = w1.transform.position.z - 2;
                two = true;
            }
            else if (!one && anima)
            {
                two = true;

                posZ = w2.transform.position.z+1;

                one = true;
            }

            Vector3 targetposZ = new Vector3(thisAnimal.transform.position.x, thisAnimal.transform.position.y, posZ);

            // Exact equality works because MoveTowards lands on the target when it is within one
            // step. At the wall line, Go is started once and the rooster slides left 0.15 per
            // tick. When goRooster turns true, anima flips and the flags clear so the next leg
            // heads to the other wall.
            if (posZ == thisAnimal.transform.position.z)
            {
                if (!wait)
                {
                    s.StartCoroutine("Go");
                    wait = true;
                }
               
                targetposZ = new Vector3(thisAnimal.transform.position.x - 1.5f, thisAnimal.transform.position.y, posZ);
                animal.transform.position = Vector3.MoveTowards(animal.transform.position, targetposZ, 0.15f);
                if (s.goRooster)
                {
                    anima = !anima;
                    one = false;
                    two = false;
                    wait = false;
                    s.goRooster = false;
                }
               
            }
            else
            {
                // Travel toward the wall line changes only z, at 0.06 per tick.
                animal.transform.position = Vector3.MoveTowards(animal.transform.position, targetposZ, 0.06f);
            }

            if (otherWall != null)
            {
                // Once the rooster is within two units past the other wall's x, the run ends. It
                // is put back under its saved root at its start position, and ready is cleared so
                // the next chase repeats setup.
                if (animal.transform.position.x < otherWall.transform.position.x + 2)
                {
                    if (fath != null)
                    { thisAnimal.transform.parent = fath.transform; }
                    else
                    { Debug.Log("Algo no va bien aca"); }
                    thisAnimal.transform.position = inipos;

                    ready = false;
                    animal.GetComponent<RoosterMineBehaviour>().SetTransition(Transition.From1to0);
                  
                }
            }

            if (s == null)
            {
                s = thisAnimal.GetComponent<RoosterMineBehaviour>();
            }
        }

        public override void Act(GameObject player, GameObject animal)
        {
            
        }

        /// <summary>
        /// Walls are found by name once and kept for later entries; Reason needs w1 and w2 set here
        /// before it runs.
        /// </summary>
        public override void DoBeforeEntering()
        {
            animator = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();
            animator.GetClipByName("rooster_mina_idle");
            animator.Play("rooster_mina_idle");
            if(w1 == null)
            {
                w1 = GameObject.Find("ZWall");
                w2 = GameObject.Find("ZWall2");
            }
            if(otherWall == null)
            otherWall = GameObject.Find("Wall(Clone)");
         
        }

        public override void DoBeforeLeaving()
        {
            
        }
        #endregion


    } 

    /// <summary>
    /// Applies one hit's damage on entry and shows the casco and mina renderers in red during the
    /// hurt window. It hides them again on leaving.
    /// </summary>
    public class BeingHitRMState : FSMState
    {
        #region HUMAN CREATED
        private float dist2React = 10;
        private float height2React = 3;
        Ray ray;
        private float timeRunningAnimation = 0.5f;
        private float timeAnimationStarted;
        private bool isAnimationRunning;
        bool isDead;
        GameObject thisAnimal;
        GameObject tex;
        NavMeshAgent aIAgent;
        bool damageAll;
        int otherDamage;
        PlayerInputs pla;
        GameObject mine;
        RoosterMineBehaviour s;
        #endregion
        #region HUMAN METHODS 

        public BeingHitRMState(GameObject animal, GameObject texto, NavMeshAgent _aIagent, GameObject _mine)
        {
            stateID = StateID.BeingHit;
            tex = texto;
            thisAnimal = animal;
            aIAgent = _aIagent;
            mine = _mine;
        }

        public override void Reason(GameObject player, GameObject animal)
        {
            if (!isAnimationRunning)
            {
                if (isDead)
                {
                    animal.GetComponent<RoosterMineBehaviour>().killAnimal();
                }
                else
                {
                    // A previous state of BeingHit is sent to chase, the same as a hit taken while
                    // chasing.
                    switch (animal.GetComponent<RoosterMineBehaviour>().previousState)
                    {
                        case StateID.Idle:
                            animal.GetComponent<RoosterMineBehaviour>().SetTransition(Transition.From2to0);
                            break;
                        case StateID.Chase:
                            animal.GetComponent<RoosterMineBehaviour>().SetTransition(Transition.From2to1);
                            break;
                        case StateID.BeingHit:
                            animal.GetComponent<RoosterMineBehaviour>().SetTransition(Transition.From2to1);
                            break;
                       
                    }
                }
            }
        }

        public override void Act(GameObject player, GameObject animal)
        {
            if ((Time.time - timeAnimationStarted) >= timeRunningAnimation)
            {
                isAnimationRunning = false;
            }
        }

        public override void DoBeforeEntering()
        {
            if(s == null)
            {
                s = thisAnimal.GetComponent<RoosterMineBehaviour>() ;
            }

            tk2dSprite cas = s.casco.GetComponentInChildren<tk2dSprite>();
            tk2dSprite min = s.mina.GetComponentInChildren<tk2dSprite>();
            MeshRenderer cascoRenderer = s.casco.GetComponentInChildren<MeshRenderer>();
            MeshRenderer minaRenderer = s.mina.GetComponentInChildren<MeshRenderer>();

            cascoRenderer.enabled = true;
            minaRenderer.enabled = true;

            cas.color = Color.red;
            min.color = Color.red;
            
            int health = thisAnimal.GetComponent<RoosterMineBehaviour>().enemyLife;

            int damage;

            // Same rule as the other hurt state: all is cleared once otherDamage has been used, so
            // later bullet hits use the weapon damage again.
            damageAll = thisAnimal.GetComponent<RoosterMineBehaviour>().all;
            otherDamage = thisAnimal.GetComponent<RoosterMineBehaviour>().otherDamage;

            if (!damageAll)
            {
                pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
                damage = pla.getWeaponDamage();
            }
            else
            {
                damage = otherDamage;
                thisAnimal.GetComponent<RoosterMineBehaviour>().all = false;
            }

            health -= damage;

            tk2dSpriteAnimator anima = thisAnimal.GetComponentInChildren<tk2dSpriteAnimator>();

            anima.Play("rooster_mina_hurt");

            thisAnimal.SendMessage("particleGenerate");
            tk2dSprite sprite = thisAnimal.gameObject.GetComponentInChildren<tk2dSprite>();
            sprite.color = Color.red;
            
                // At a screen width of 1000 pixels the number appears 1.5 units above and 0.05
                // left of the rooster, at font size 10.
                Vector3 textPos = new Vector3(-Screen.width * 0.00005f, Screen.width * 0.0015f, -0.000000001f);
                GameObject damageText = Instantiate(tex, thisAnimal.transform.position + textPos, Quaternion.identity) as GameObject;

                damageText.GetComponent<TextMesh>().text = damage.ToString();
                float fontSize = Screen.width * 0.010f;

                damageText.GetComponent<TextMesh>().fontSize = (int)fontSize;
            
            // At zero or below the rooster is marked dead and its BoxCollider disabled, and Reason
            // calls killAnimal once the window ends.
            if (health <= 0)
            {
                isDead = true;

                thisAnimal.GetComponent<BoxCollider>().enabled = false;
            
            }
            isAnimationRunning = true;

            thisAnimal.GetComponent<RoosterMineBehaviour>().enemyLife = health;
            // Shortens the hurt window to 0.2 seconds, replacing the 0.5 default, before the
            // timing starts.
            timeRunningAnimation = 0.2f;
            timeAnimationStarted = Time.time;
        }

        /// <summary>
        /// Uses s, which DoBeforeEntering assigns, so this must follow an entry.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            MeshRenderer cascoRenderer = s.casco.GetComponentInChildren<MeshRenderer>();
            MeshRenderer minaRenderer = s.mina.GetComponentInChildren<MeshRenderer>();

            cascoRenderer.enabled = false;
            minaRenderer.enabled = false;
        }
        #endregion
    }
}
