using UnityEngine;

public class SwLifeEffect : MonoBehaviour {

	public float time = 0.0f;

	// Use this for initialization
	void Start () {
		// Removes the effect after time seconds; 0 removes it at frame end.
		Destroy(gameObject, time);
	}
}
