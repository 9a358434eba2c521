using UnityEngine;

/// <summary>
/// One-shot explosion sprite that removes itself when its animation stops.
/// </summary>
public class ExplosionSprite : MonoBehaviour {

private tk2dSpriteAnimator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator> ();
		
		// Raises the sprite 3.18 units from where it was spawned.
		gameObject.transform.localPosition = new Vector3(
			gameObject.transform.localPosition.x,
			gameObject.transform.localPosition.y+3.18f,
			gameObject.transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		// Assumes the animation starts playing on spawn; otherwise the object is destroyed on the
		// first frame.
		if (!animator.Playing) {
			Destroy(gameObject);
		}
	}
}
