/*
 * After Activate is called, the object rises 2 units per second and destroys itself 10 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class jakeScape : MonoBehaviour {

	private bool start;
    
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if (start) {
			transform.Translate (0, Time.deltaTime * 2f, 0);
		}
	}
    
    public void Activate()
	{
		start = true;
		StartCoroutine ("Boom");
	}

	public IEnumerator Boom()
	{
		yield return new WaitForSeconds (10f);
		Destroy (gameObject);
	}
}
