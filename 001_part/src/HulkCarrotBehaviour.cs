using UnityEngine;

/// <summary>
/// Hulk carrot, ID 1. It keeps the base no-op attack and upgrade.
/// </summary>
public class HulkCarrotBehaviour : BasicCarrotBehaviour {
	
	void Awake(){
		//set carrot values
		carrotID 	= 1;
		carrotName  = "Hulk Carrot";
		
	}
	
	// Use this for initialization
	void Start () {
		_gameManager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
}
