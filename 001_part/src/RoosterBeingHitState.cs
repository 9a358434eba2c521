/*
 * Runs a rooster enemy's hurt reaction as one state of a finite-state machine. On entry it works
 * out the damage and subtracts it from the RoosterBehaviour's enemyLife. It also tints the sprite
 * red, plays the hurt clip, spawns a floating damage number and halts the NavMeshAgent. Act closes
 * a half-second window, after which Reason either calls killRooster or sets the transition back
 * toward the state recorded in previousState.
 */
using UnityEngine;

public class RoosterBeingHitState : FSMState
{
    #region HUMAN CREATED
    /// <summary>
    /// Set once enemyLife falls to zero or below; Reason checks it after the hurt window and kills
    /// the rooster instead of returning to a previous state.
    /// </summary>
    public bool isDead;

    private RoosterBehaviour rb;

    private float timeRunningAnimation = 0.5f;
    private float timeAnimationStarted;
    private bool isAnimationRunning;

    public GameObject thisRooster;
    public GameObject thePlayer;
    public NavMeshAgent aIAgent;
    public GameObject texto;

    private bool damageAll;
    private int otherDamage;
    public PlayerInputs pla;
    #endregion

    #region HUMAN METHODS
    public RoosterBeingHitState(GameObject _player, GameObject _thisRooster, NavMeshAgent _aIAgent, GameObject _texto)
    {
        thePlayer = _player;
        thisRooster = _thisRooster;
        aIAgent = _aIAgent;
        texto = _texto;
        stateID = StateID.BeingHit;
    }

    /// <summary>
    /// Nothing happens while the hurt window is open. The Rest case reads rb.immune, and rb is only
    /// assigned in DoBeforeEntering, so that must have run first.
    /// </summary>
    public override void Reason(GameObject player, GameObject rooster)
    {
        if (!isAnimationRunning)
        {
            if (isDead)
            {
                rooster.GetComponent<RoosterBehaviour>().killRooster();
            }
            else
            {
                switch (rooster.GetComponent<RoosterBehaviour>().previousState)
                {
                    case StateID.Idle:
                        Debug.Log("Golpe idle");
                        rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to0);
                        break;
                    case StateID.Chase:
                        rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to1);
                        break;
                    case StateID.Think:
                        rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to2);
                        break;
                    case StateID.Attack:
                        break;
                    case StateID.Anticipation:
                        rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to4);
                        break;
                    case StateID.Align:
                        rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to5);
                        break;
                    case StateID.Rest:
                        if (!rb.immune)
                        {
                            rooster.GetComponent<RoosterBehaviour>().SetTransition(Transition.From8to7);
                        }
                        break;
                }
            }
        }
    }

    public override void Act(GameObject player, GameObject rooster)
    {
        if ((Time.time - timeAnimationStarted) >= timeRunningAnimation)
        {
            isAnimationRunning = false;
        }
    }

    public override void DoBeforeEntering()
    {
        // Debug
        Debug.Log("Being Hit");

        rb = thisRooster.GetComponent<RoosterBehaviour>();

        int health = thisRooster.GetComponent<RoosterBehaviour>().enemyLife;

        int damage;

        aIAgent.velocity = new Vector3(0, 0, 0);
        aIAgent.Stop();
        
        // The all flag marks a hit whose damage was stored in otherDamage. It is cleared once
        // used, so the next ordinary hit falls back to the player's weapon damage.
        damageAll = thisRooster.GetComponent<RoosterBehaviour>().all;
        otherDamage = thisRooster.GetComponent<RoosterBehaviour>().otherDamage;

        if (!damageAll)
        {
            pla = GameObject.FindWithTag("Player").GetComponent<PlayerInputs>();
            damage = pla.getWeaponDamage();
        }      
        else
        {
            damage = otherDamage;
            thisRooster.GetComponent<RoosterBehaviour>().all = false;
        }

        // Example: enemyLife 10 and damage 4 leave 6, which is written back at the end. Damage 12
        // leaves -2, which marks the rooster dead and disables its BoxCollider so no further
        // trigger hits reach it.
        health -= damage;

        tk2dSprite sprite = thisRooster.GetComponentInChildren<tk2dSprite>();
        sprite.color = Color.red;

        tk2dSpriteAnimator anima = thisRooster.GetComponentInChildren<tk2dSpriteAnimator>();

        anima.Play("rooster_basic_hurt");

        thisRooster.SendMessage("particleGenerate");
        
        // The offset and font size scale with screen width. At 1000 pixels the text sits 1.5 units
        // up and 0.05 left of the rooster, at font size 10.
        Vector3 textPos = new Vector3(-Screen.width * 0.00005f, Screen.width * 0.0015f, -0.000000001f);
        GameObject damageText = Object.Instantiate(texto, thisRooster.transform.position + textPos, Quaternion.identity) as GameObject;

        damageText.GetComponent<TextMesh>().text = damage.ToString();
        float fontSize = Screen.width * 0.010f;

        damageText.GetComponent<TextMesh>().fontSize = (int)fontSize;

        if (health <= 0)
        {
            isDead = true;

            thisRooster.GetComponent<BoxCollider>().enabled = false;
        }

        // Opens the hurt window; Act closes it once timeRunningAnimation seconds have passed since
        // this moment.
        isAnimationRunning = true;
        timeAnimationStarted = Time.time;
        thisRooster.GetComponent<RoosterBehaviour>().enemyLife = health;
    }

    public override void DoBeforeLeaving()
    {
    }
    #endregion
}
