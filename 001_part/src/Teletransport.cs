using UnityEngine;

public class Teletransport : MonoBehaviour {
	public GameObject receiver;
	public bool inUse;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter        (Collider obj){

		if(obj.gameObject.tag == "Player")
				if(!inUse){
						
						obj.transform.position = receiver.transform.position;
			
					
				}
		
	}

	/// <summary>
	/// Each exit flips inUse, so the player is moved only on every second entry.
	/// </summary>
	void OnTriggerExit (Collider other)
	{
				if(!inUse)
						inUse= true;
				else
						inUse = false;
	}
}
