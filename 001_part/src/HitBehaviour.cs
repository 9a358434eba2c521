using UnityEngine;

public class HitBehaviour : MonoBehaviour
{
	private float timeLiving;
	
	public float lifeTime=0.5f;
	// Use this for initialization
	void Start ()
	{
		// Absolute expiry time; with lifeTime 0.5 and Start at 3.0, it goes after 3.5.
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
}
