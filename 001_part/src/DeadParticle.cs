using UnityEngine;

public class DeadParticle : MonoBehaviour {

	public float timeParticle;

	// Use this for initialization
	void Start () {
		Destroy(this.gameObject,timeParticle);
	}
}
