/*
 * Flies a plane enemy in three phases with its collider off until the last one. It drifts backward
 * until startTime has passed. It then circles refPos until startAttack more seconds have passed or
 * refPos is gone. Finally it homes in on the Player-tagged object. A trigger hit from the player
 * explodes it below its position, and a bullet hit shows the weapon's damage as text, explodes it
 * and adds scorePoints to the player's score.
 */
using UnityEngine;
using System.Collections;

public class AirPlane : MonoBehaviour {

	public GameObject refPos;
	public float speed;
	public float startTime;
	public float startAttack;
	public GameObject objective;
	public GameObject sprite;
	public GameObject exp;
	public int scorePoints = 100;
	public int damagePower;
	public GameObject text;

	private bool isStart;
	private bool isAttack;
	private bool attackScheduled;

	// Use this for initialization
	void Start () {
		StartCoroutine("ReadyFly");
		this.gameObject.collider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// isStart means circling, neither flag means drifting, and isAttack means diving at the
		// target.
		if(isStart){
			if(refPos){
				transform.RotateAround(refPos.transform.position,-Vector3.up, speed * Time.deltaTime);
			}else{
				isStart = false;
				isAttack = true;
			}
			// attackScheduled makes ReadyAttack and the player lookup run only once.
			if(!attackScheduled){
				StartCoroutine("ReadyAttack");
				objective = GameObject.FindGameObjectWithTag("Player");
				attackScheduled = true;
			}
		}else if(!isAttack){
			// Moves 0.15 units per frame, not per second, so the drift distance depends on frame
			// rate.
			transform.Translate(0,0,-0.15f);
		}else{

			this.gameObject.collider.enabled = true;

			Quaternion spriteRot = new Quaternion(0,0,0,0);
			spriteRot.eulerAngles = new Vector3(90,180,0);
			sprite.transform.rotation = spriteRot;
			// Re-aims at the player every frame and moves at 15 units per second.
			transform.LookAt(objective.transform.position);
			transform.Translate(Vector3.forward*15*Time.deltaTime);
		}

	}

	IEnumerator ReadyFly(){
		yield return new WaitForSeconds(startTime);
		isStart = true;
	}

	IEnumerator ReadyAttack(){
		yield return new WaitForSeconds(startAttack);
		isStart = false;
		isAttack = true;
	}

	void OnTriggerEnter(Collider obj){
		
		if(obj.gameObject.tag == "Player")
		{
			Vector3 newExp = new Vector3(transform.position.x,transform.position.y-2.7f,transform.position.z);
			Instantiate(exp, newExp, Quaternion.identity);
			Destroy(gameObject);
			
		}
		else if(obj.gameObject.tag == "Bullet")
		{

			// Reads the damage from objective, which is set only once circling has begun.
			int targetDamage = objective.GetComponent<PlayerInputs>().getWeaponDamage();
			
			/**************COMBO**********/
			Vector3 newPos = new Vector3 (-Screen.width*0.00005f,Screen.width*0.0015f,-0.000000001f);
			GameObject newObj= Instantiate(text,this.gameObject.transform.position+newPos, Quaternion.identity) as GameObject;
			newObj.GetComponent<TextMesh>().text = targetDamage.ToString();
			// Scales the font with screen width: at 1280 pixels this gives 12.8, cast to 12.
			float fontSize = Screen.width*0.01f;
			newObj.GetComponent<TextMesh>().fontSize = (int)fontSize;
			/*****************************/
			
			Instantiate(exp, transform.position, Quaternion.identity);
			Destroy(gameObject);
			
			// Destroy takes effect at the end of the frame, so the score is still added here.
			PlayerPhysics playerPhysics = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
			playerPhysics.regScore(scorePoints);

		}
	}

}
