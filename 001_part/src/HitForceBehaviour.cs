/*
 * Pushes a body tagged Player sideways when it enters this trigger, and removes its own object
 * once lifeTime seconds pass or destruir is called. The push direction comes from the looking
 * direction in PlayerInputs, looked up once on the scene's object tagged Player and then cached.
 */
using UnityEngine;

public class HitForceBehaviour : MonoBehaviour
{
	private float timeLiving;
	public float lifeTime=0.5f;
	private PlayerPhysics pp;
	private PlayerInputs pi;
	private GameObject player;
	// Use this for initialization
	void Start ()
	{
		timeLiving = Time.time + lifeTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//destroy when lifeTime etc
		if (Time.time > timeLiving) {
			
			Destroy (this.gameObject);
		}
	}
	
	public void destruir ()
	{
		Destroy (this.gameObject);
	}

	void OnTriggerEnter (Collider obj)
	{
		if (obj.gameObject.tag == "Player") {
			player = obj.gameObject;
			if (!pp) {
				pp = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerPhysics> ();
				pi = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerInputs> ();
			}
		
			// "left" pushes +400 along x and any other value pushes -400; kinematic is switched
			// off first so the force takes effect.
			string dir = pi.lookingDirection;
			if (dir == "left") {
				Debug.Log ("viene de izq");
				obj.rigidbody.isKinematic = false;
				obj.gameObject.rigidbody.AddForce (400, 0, 0);
			} else {
				Debug.Log ("viene de der");
				obj.rigidbody.isKinematic = false;
				obj.rigidbody.AddForce (-400, 0, 0);
			}
		}
	}
}
