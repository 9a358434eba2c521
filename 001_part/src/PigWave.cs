/*
 * Grows a wave hitbox each frame: its height grows by speed until it reaches 380, and its width
 * grows by speed without limit. After waveTime seconds, LifeTime sets dead and the next Update
 * destroys it. PartnerLife reads damagePower.
 */
using UnityEngine;
using System.Collections;

public class PigWave : MonoBehaviour 
{
	public float waveTime; 
	private bool dead;
	public float speed = 10;
	public int damagePower = 3;

	// Use this for initialization
	void Start () {
		StartCoroutine("LifeTime");
	}
	
	// Update is called once per frame
	void Update () {

		if(gameObject.transform.localScale.y < 380) {
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y + speed, 180);
		}

		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x  + speed, gameObject.transform.localScale.y, 100);

		if(dead) {
			Destroy(gameObject);
		}
	}

	IEnumerator LifeTime() {
		yield return new WaitForSeconds(waveTime);
		dead = true;
	}
}
