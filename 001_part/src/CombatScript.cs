/*
 * Tints the object red, lifts it a little every frame, and destroys it about duration seconds
 * after it starts.
 */
using UnityEngine;

public class CombatScript : MonoBehaviour {
	
	float alpha = 10.0f;
	float duration = 0.8f;
	Color color = Color.red;

	Vector3 pos = new Vector3(0, Time.deltaTime * 1, 0);
	
	void Start () {
	this.renderer.material.color = color;
		alpha = 1.0f;
	}
	
	
	void Update () {

		if (alpha > 0)
		{
			// Starting from 1, this reaches zero after duration seconds; with 0.8, that is 0.8
			// seconds of frames.
			alpha -= Time.deltaTime / duration;
			transform.position += new Vector3(0,Time.deltaTime + Time.deltaTime,0);
		}
		else
		{
			Destroy(transform.gameObject);
		}
	
}
}
