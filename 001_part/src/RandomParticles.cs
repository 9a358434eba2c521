/*
 * particleGenerate spawns numParticles random picks from particles at this position. Each spawned
 * object gets its own coroutine, which stops emitting after 0.2 s and destroys it timeDestroy
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class RandomParticles : MonoBehaviour 
{
	public GameObject[] particles;
	public int numParticles;
	public float timeDestroy;

	public void particleGenerate() {
		for (int i = 0; i < numParticles; i++) {
			int index = Random.Range(0, particles.Length);
			GameObject go = Instantiate (particles [index], transform.position, Quaternion.identity) as GameObject; 
			StartCoroutine ("destroyParticle", go);
		}
	}
	
	IEnumerator destroyParticle(GameObject p) {
		yield return new WaitForSeconds (0.2f);
		p.particleEmitter.emit = false;
		yield return new WaitForSeconds (timeDestroy);
		Destroy (p);
	}
}
