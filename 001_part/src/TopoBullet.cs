/*
 * A projectile that homes on the player while falling. Each frame it finds the Player-tagged
 * object and turns frame toward the Main Camera; once its rigidbody's vertical velocity is
 * negative it faces the player and moves forward at 8 units per second. Any collision spawns exp
 * at its position and destroys it.
 */
using UnityEngine;

public class TopoBullet : MonoBehaviour {
	public int damagePower = 1;
	public GameObject exp;
	public Vector3 targetPos;
	public GameObject frame ;
	GameObject cam;
	
	// Use this for initialization
	public void Start () {
		cam= GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	public void Update () {
		GameObject player= GameObject.FindGameObjectWithTag("Player");
		targetPos= player.transform.position;
		frame.transform.LookAt(cam.transform.position);
		if(rigidbody.velocity.y<0){
			gameObject.transform.LookAt(targetPos);
			gameObject.transform.Translate(Vector3.forward*8*Time.deltaTime);
			
		}
		
		
	}
	
	public void OnCollisionEnter(Collision obj)
	{
		Instantiate(exp, gameObject.transform.position , Quaternion.identity);
		Destroy(gameObject);		
	}
}
