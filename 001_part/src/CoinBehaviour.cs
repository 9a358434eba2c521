using UnityEngine;

public class CoinBehaviour : MonoBehaviour {

    public GameObject particle;
	
	public void ParticleInstance(){
            
			// The particle is spawned without a parent, so destroying the coin does not remove it.
			Instantiate(particle, transform.position, Quaternion.identity);
	}
	// Update is called once per frame
	void Update () {

        transform.Rotate(0f, 0f, 0f);
	}
}
