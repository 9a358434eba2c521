using UnityEngine;

/// <summary>
/// Base for the carrot powers. Subclasses set carrotID and carrotName in Awake: Fire 0, Hulk 1, Ice
/// 2, Electric 3.
/// </summary>
public class BasicCarrotBehaviour : MonoBehaviour {
	
	public int carrotID;
	public string carrotName;
	public int ammountOfDamage;
	public int ammountOfRange;
	public float ammountOfTime;
	
	//Reference to the Game Manager

	protected GameManager _gameManager;
	// Use this for initialization
	void Start ()
	{
	_gameManager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public virtual void AttackAction(string direction){

	}

	/// <summary>
	/// The default does nothing, so a carrot without an override ignores upgrades.
	/// </summary>
	public virtual void UpgradeCarrot(int ug1,int ug2,int ug3, int ug4){
		
	}
	
}
