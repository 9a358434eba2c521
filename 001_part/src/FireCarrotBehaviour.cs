/*
 * Runs the fire carrot's attack as a growing, hidden hit area. AttackAction spawns at most one hit
 * area per second and sets ban, which makes Update grow that area each frame while it exists.
 * Without the range upgrade, the area grows by 5% per frame up to scale 1 and sends SetNova to the
 * player on each growing frame. With the range upgrade, it grows by 4.5% per frame up to scale 2.
 * Once superNova is set and ActivateSuperNova has been called, it grows by 6.5% per frame up to
 * 3.8 with damage 10, then asks carrotIcon to remove the carrot.
 */
using UnityEngine;
using System.Collections;

public class FireCarrotBehaviour : BasicCarrotBehaviour {
	
	public GameObject hitArea; //Assign in inspector
	private GameObject newHit;
	private bool range; //if range == true
	public bool superNova; //if superNova == true
	private bool controlSpawn;

	private bool ban;

	private bool activateSuperNova;

	private bool haveDamageUp;

	void Awake(){
		//set carrot values
		carrotID 	  = 0;
		carrotName    = "Fire Carrot";
		ammountOfDamage = 5; 
		ammountOfTime = 10f;
		
	}
	// Use this for initialization
	void Start () {
		_gameManager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update () {
		if (ban)
		{
			if(newHit != null)
			{
				if (superNova && activateSuperNova)
				{
					// Growth compounds: from scale 1, it takes 22 frames of 6.5% growth to pass
					// 3.8, reaching about 4.0.
					if (newHit.transform.localScale.x < 3.8){
						ammountOfDamage = 10;
						newHit.transform.localScale += newHit.transform.localScale*0.065f;
					}else{ 
						activateSuperNova = false;
						ban = false;
						GameObject.Find("carrotIcon").GetComponent<ClickCarrot>().DestroyZanahoria();
					}
				}
				else
				{
					if (haveDamageUp) {
						Debug.Log("Entrada si");
						ammountOfDamage = 8;
					}
					else 
					{
						Debug.Log("Entrada no");
						ammountOfDamage = 5;
					}

					if(!range) // not having range upgrade
					{ 
						if (newHit.transform.localScale.x<1){
							newHit.transform.localScale += newHit.transform.localScale*0.05f;
							GameObject.FindGameObjectWithTag("Player").SendMessage("SetNova");
						}
					}
					else // having range upgrade
					{ 
						if (newHit.transform.localScale.x<2){
							newHit.transform.localScale += newHit.transform.localScale*0.045f;	
						}
					}
				}
			}
			else{
				// When the hit area is destroyed elsewhere, ban is cleared so Update stops working
				// on it.
				ban = false;
			}
			
		}	
	}

	private void SpawnHit(string dir){
		ban = true;
		newHit = Instantiate(hitArea,transform.position,Quaternion.identity) as GameObject;
		// The hit area is parented to the carrot so it follows it, and its renderer is hidden.
		newHit.transform.parent = transform;
		newHit.renderer.enabled = false;
		if (dir == "left")
		{
			newHit.transform.localPosition = newHit.transform.localPosition;
		}
	}

	public override void AttackAction(string direction){
		// controlSpawn blocks new hit areas until DelayControlSpawn clears it one second later.
		if (!controlSpawn)
		{
			SpawnHit(direction);
			controlSpawn = true;
			StartCoroutine("DelayControlSpawn");
		}
	}


	public IEnumerator DelayControlSpawn(){
		yield return new WaitForSeconds(1f);
		controlSpawn = false;
	}

	/// <summary>
	/// Each argument is compared with its own bit value (1, 2, 4 or 8), so ug3 must be 4 to enable
	/// supernova, and ug4 changes nothing.
	/// </summary>
	public override void UpgradeCarrot(int ug1, int ug2, int ug3, int ug4){
		Debug.Log("-" + ug1);
		Debug.Log("--" + ug2);
		Debug.Log("---" + ug3);
		Debug.Log("----" + ug4);

		if (ug1==1) //Flames of Glory
		{
			ammountOfTime = 15f;
			
		}
		if(ug2==2) //Stunning Flash
		{
			range = true;
		}
		if(ug3==4) //Supernova
		{
			superNova = true;
		}
		if(ug4==8) //High Fever
		{
		}
		
	}

	public void ActivateSuperNova()
	{
		activateSuperNova = true;
	}
	

}
