using UnityEngine;
using System.Collections;

/// <summary>
/// Runs sideways and removes itself 3 seconds after spawning.
/// </summary>
public class Prisoner : MonoBehaviour 
{
	public float runFactor;

	//Desde que aparece has
	void Start () {
		StartCoroutine("Dead");
	}

	//Update
	void Update () {
		// runFactor is in units a second; the timeScale check stops it moving
		// while the game is paused.
		if(Time.timeScale>0) this.transform.Translate(runFactor * Time.deltaTime,0,0);
	}

	//Metodo autoejecutable Muerte del prisionero
	IEnumerator Dead() {
		yield return new WaitForSeconds(3f); //Espero 3 segundos antes de morir
		Destroy(gameObject);
	}
}
