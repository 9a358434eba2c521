/*
 * A generic weapon that shoots or strikes on request. Start copies weaponAmmo into currentAmmo and
 * reports it to the game manager; AttackAction then calls SpawnBullet for "ranged", SpawnHit for
 * "melee" and does nothing for any other type.
 */
using UnityEngine;

public class WeaponBehaviour : MonoBehaviour {
	
	public int weaponID;
	public string weaponName;
	public int weaponAmmo = 100;
	int currentAmmo; 	

	public float durationOfAttack = 5f;

	public GameObject weaponBullet;
	public GameObject hitArea;

	private GameManager _gameManager;	
	
	void Awake() {
		weaponName = "Generic";
		weaponID = 0;
	}
	
	void Start() {
		_gameManager = GameManager.SharedInstance;
		currentAmmo = weaponAmmo;
		_gameManager.updateAmmo(currentAmmo);
	}
	
	void Update() {
	
	}
	
	void SpawnBullet(string direction) {
		Vector3 pos = transform.position;
		if(direction == "left") {
			pos += Vector3.left * 2;
		}
		var gObj = Instantiate(weaponBullet, pos, Quaternion.identity) as GameObject;
		Debug.Log ("Shoot");
		gObj.SendMessage("SetDirection", direction);
		// The count is not checked before shooting, so from the default 100 it reports 99 and can
		// go below zero.
		currentAmmo = currentAmmo - 1;
		_gameManager.updateAmmo(currentAmmo);		
	}

	void SpawnHit(string dir) {
		GameObject gObj = Instantiate(hitArea, transform.position, Quaternion.identity) as GameObject;		
		gObj.transform.parent = this.transform;
		if(dir == "left") {
			gObj.transform.localPosition = Vector3.left * 2;
		}
	}

	public void AttackAction (string weaponType, string direction)
	{
		if(weaponType == "ranged") {			
			SpawnBullet(direction);
		} else if(weaponType == "melee") {
			SpawnHit(direction);					
		}
    }
}
