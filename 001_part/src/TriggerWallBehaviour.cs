using UnityEngine;

public class TriggerWallBehaviour : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnTriggerEnter(Collider obj) 
	{
		if(obj.gameObject.tag == "Player") 
		{
			// Activates the parent's area once, then removes this trigger so it cannot fire again.
			transform.parent.SendMessage("ActivateArea");
			Destroy(gameObject);
		}
	}
}
