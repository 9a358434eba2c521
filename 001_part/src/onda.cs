/*
 * Destroys its own object about half a second after Start: the coroutine sets des after the wait,
 * and the next Update destroys it.
 */
using UnityEngine;
using System.Collections;

public class onda : MonoBehaviour {

bool des;
	void Start () {
		StartCoroutine("now");
	}
	
	void Update () {
		if (des){
			Destroy(gameObject);
		}
	}
	
	public IEnumerator now()
	{	 
		des=false;
		yield return new WaitForSeconds(0.5f);
		des=true;
	}
}
