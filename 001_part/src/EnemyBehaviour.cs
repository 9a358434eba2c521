using UnityEngine;

//Base clas of every enemy behaviour
public class EnemyBehaviour : MonoBehaviour
{
	/******** VARIABLES *********/
	
	//movement
	public float distanceToReact = 8;
	
	public GameObject explosion;		//Explosion when the enemy is dead
    public GameObject objective;        //To which object must go
    public GameObject coin;
    public float coinDistance;

	//Enemy's life
	public int enemyLife = 5;
	/// <summary>
	/// Shared life and state data for all enemies; subclasses build their own state machine in
	/// InitiateFMS.
	/// </summary>
	protected int actualLife;			//Enemy's actual life
	
	//Damage
	public int damagePower = 1;			//how many life will take the player
	public int enemyDamage;

	public int scorePoints;
    public bool startObjAttack;
	
	protected FSMSystem fsm;			//Finite State Machine where all the variables are setted	
	[HideInInspector]
	public StateID previousState;		//To watch what the last state was when the enemy got hit
	
	protected NavMeshAgent aIAgent; 	//Enable enemy to move automatically in navigation mesh

	/****************Methods*****************/
	//------------------------------------------
	public virtual void InitiateFMS()
	{
	}
	
	public virtual void ReactionWhenHitsPlayer()
	{
	}
    public void SetObjective(GameObject obj)
    {
        // An enemy flagged to attack its start objective ignores broadcast targets.
        if(!startObjAttack)
            objective = obj;
    }

    public void SetAudioEnabled(bool active)
    {
        if(gameObject.audio)
        {
            gameObject.audio.enabled = active;
        }
    }
    /// <summary>
    /// Transitions go through fsm, so InitiateFMS must have run before any call.
    /// </summary>
    public void SetTransition(Transition t) { fsm.PerformTransition(t); }
}
