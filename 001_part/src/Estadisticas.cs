/*
 * Writes its msg text to the log on every physics step.
 */
using UnityEngine;

[System.Serializable]

public class Estadisticas: MonoBehaviour {
	
	
	public string msg;
	

	
	void FixedUpdate()
	{
		Debug.Log(msg);
	}
}
