using UnityEngine;

/// <summary>
/// Electric carrot, ID 3. It keeps the base no-op attack and upgrade.
/// </summary>
public class ElectricCarrotBehaviour : BasicCarrotBehaviour {
	
	void Awake(){
		//set carrot values
		carrotID 	= 3;
		carrotName  = "Electric Carrot";
		
	}

	// Use this for initialization
	void Start () {
		_gameManager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
}
