/*
 * Moves the object back and forth between two points placed distance either side of its start,
 * along x when isHorizontal is set and along y otherwise. Start creates two empty marker objects
 * at those points under the same parent. Update steps toward the current marker by speed each
 * frame and switches markers within 0.1 units. Update also plays the closing clip once the opening
 * clip has finished. Animate starts the opening clip, and DestroyCom spawns exp and removes the
 * object; neither is called from within the class.
 */
using UnityEngine;

public class FlyDoor : MonoBehaviour {

	public float distance = 0f;
	public bool isHorizontal = false;
	public float speed = 0f;
	public GameObject exp;

	/// <summary>
	/// True while heading to marker One (+distance), false while heading to Two.
	/// </summary>
	private bool right = true;
	private GameObject one;
	private GameObject two;
	
	private Vector3 posOne;
	private Vector3 posTwo;

	private Transform target;

	public tk2dSpriteAnimator sprite;

	// Use this for initialization
	void Start () {
		if (isHorizontal){
			posOne = new Vector3 (gameObject.transform.position.x + distance,gameObject.transform.position.y,gameObject.transform.position.z);
			posTwo = new Vector3 (gameObject.transform.position.x - distance,gameObject.transform.position.y,gameObject.transform.position.z);
		}
		else{
			posOne = new Vector3 (gameObject.transform.position.x,gameObject.transform.position.y + distance,gameObject.transform.position.z);
			posTwo = new Vector3 (gameObject.transform.position.x,gameObject.transform.position.y - distance,gameObject.transform.position.z);
		}
		
		// World positions are set before parenting, so the markers keep their places but follow
		// the parent from then on.
		one = new GameObject ();
		one.name = "One";
		one.transform.position = posOne;
		one.transform.parent = gameObject.transform.parent;
		two = new GameObject ();
		two.name = "Two";
		two.transform.position = posTwo;
		two.transform.parent = gameObject.transform.parent;
		target = one.transform;
	}//Start
	
	// Update is called once per frame
	void Update () {
		if (!sprite){
			Debug.Log ("No hay sprite "+gameObject.GetComponentInChildren<tk2dSpriteAnimator>().name);
			sprite = gameObject.GetComponentInChildren<tk2dSpriteAnimator>();
		}

		// Measured before Move, so the target switch uses the position from before this frame's
		// step.
		float distanceToTarget = Vector3.Distance (gameObject.transform.position, target.transform.position);

		Move ();
		
		// Example: distance 2 with speed 0.05 takes about 40 frames to reach One, then the target
		// flips to Two.
		if (distanceToTarget < 0.1f && right) {
			target = two.transform;
			right = false;
		} else if (distanceToTarget < 0.1f && !right) {
			target = one.transform;
			right = true;
		}

		// Once the opening clip ends, the door closes again.
		if (sprite.CurrentClip.name == "abrir_puerta" && !sprite.Playing) {
			Debug.Log ("A cerrar la puerta");
			sprite.Play("cerrar_puerta");

		}
	}//Update

	void Move(){
		if (isHorizontal) {
			if (gameObject.transform.position.x < target.position.x && right) {
				// Translate works in local space by a fixed amount per frame, not scaled by frame
				// time.
				gameObject.transform.Translate (speed, 0, 0);
			}
			if (gameObject.transform.position.x > target.position.x && !right) {
				gameObject.transform.Translate (-speed, 0, 0);
			}
		} else {
			if (gameObject.transform.position.y < target.position.y && right) {
				gameObject.transform.Translate (0, speed, 0);
			}
			if (gameObject.transform.position.y > target.position.y && !right) {
				gameObject.transform.Translate (0, -speed, 0);
			}
		}//if
	}

	void DestroyCom(){
		Instantiate (exp, gameObject.transform.position, Quaternion.identity);
		Destroy (gameObject);
	}//DestroyCom

	void Animate(){
		sprite.Play ("abrir_puerta");
	}
}//class
