using UnityEngine;

public class WaveCollisions : MonoBehaviour
{

	void OnTriggerEnter (Collider obj)
	{
		// Matched by instance name, so only objects named "Bullet(Clone)" are destroyed.
		if (obj.gameObject.name == "Bullet(Clone)") {
			Debug.Log ("es una bala");
			Destroy (obj.gameObject);
			
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
