using UnityEngine;

/// <summary>
/// Ice carrot, ID 2. It keeps the base no-op attack and upgrade.
/// </summary>
public class IceCarrotBehaviour : BasicCarrotBehaviour {
	
	
	// Use this for initialization

	void Awake(){
		//set carrot values
		carrotID 	= 2;
		carrotName  = "Ice Carrot";
		
	}

	void Start () {
		_gameManager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update () {

	}

}
