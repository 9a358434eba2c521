/*
 * Drops an object under reduced gravity until it lands on layer 8, then spawns objBox once at its
 * position and sets it up as a touch or timer bomb.
 */
using UnityEngine;
using System.Collections;

public class GlobeFall : MonoBehaviour {

	public float gravity;
	public GameObject objBox;
	public bool isEnemyTimerBomb;
	public bool isEnemyTouchBomb;
	public float timer;
	bool isGrounded = false;
	bool objInst = false;
	GameObject child;
	
	void FixedUpdate () {
		// The upward force is |g| minus gravity: with g.y at -9.81 and gravity at 3, each physics
		// step adds 6.81 upward, leaving a weaker net downward pull.
		float calc = Mathf.Abs(Physics.gravity.y);
		calc=calc-gravity;
		Vector3 calcForce = new Vector3(0,calc,0);
		gameObject.rigidbody.AddRelativeForce(calcForce);
	}
	void Update() {
		if(isGrounded && !objInst)
		{
			child = Instantiate(objBox,this.transform.position,Quaternion.identity) as GameObject;
			if(isEnemyTouchBomb)
			{
				child.GetComponent<EnemyBomb>().isTimerBomb = false;
				child.GetComponent<EnemyBomb>().isTouchBomb = true;
				Destroy(child.transform.GetChild(0).gameObject);
				child.SendMessage("ActivateArea");
				Destroy(gameObject);
			}
			else if(isEnemyTimerBomb)
			{
				child.GetComponent<EnemyBomb>().isTimerBomb = true;
				child.GetComponent<EnemyBomb>().isTouchBomb = false;
				child.GetComponent<EnemyBomb>().timer = timer;
				Destroy(child.transform.GetChild(0).gameObject);
				// A timer bomb keeps this globe for 0.5 seconds before activating the child and
				// removing itself. If neither flag is set, the child is spawned without
				// ActivateArea and the globe remains.
				StartCoroutine("Delay");
			}
			objInst = true;
		}
	}
	void OnCollisionEnter(Collision obj)
	{
		if(obj.gameObject.layer == 8)
		{
			Debug.Log("Aterrice");
			rigidbody.isKinematic = true;
			isGrounded = true;
		}
	}
	IEnumerator Delay() {
		yield return new WaitForSeconds(.5f);
		child.SendMessage("ActivateArea");
		Destroy(gameObject);
	}
}
