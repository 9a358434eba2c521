/*
 * Gives an object life points that drop when one of four named projectile clones touches it, by
 * trigger or by collision. Each hit flashes the object red, shows a damage number and removes the
 * projectile. At zero life the object spawns an effect, adds score to the player, may drop a
 * weapon or a random prisoner, notifies BoxManager and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DestructibleObj : MonoBehaviour 
{
	public int life;
	public bool isJail;
	public bool isWeapon;
	public GameObject weapon;
	public GameObject[] prisoner;
	public GameObject punchPrfab;
	public GameObject exp;
	public int scorePoints;
	public GameObject text;
	SoundManager sm;
	bool dead;

	public void Start ()
	{
		
		sm = GetComponent<SoundManager>();
			
	}

	public void OnTriggerEnter(Collider col)
	{	
		Analize(col);
	}

	
	public void OnCollisionEnter (Collision col) 
	{
		Analize(col.collider);
	}

	
	public void OnCollisionStay(Collision col)
	{

	}
	
	public void Analize(Collider col)
	{	

		// Hits are matched by name. Instantiate adds "(Clone)" to copies, which is why these names
		// end with it.
		if(col.gameObject.name == "Hit(Clone)" || col.gameObject.name == "HitMachete(Clone)" || col.gameObject.name == "Bullet(Clone)" || col.gameObject.name == "FireCarrotHit(Clone)") 
		{
			gameObject.renderer.material.color = Color.red;
			if(!isWeapon)
			{
				Instantiate(punchPrfab,new Vector3(transform.position.x,transform.position.y,transform.position.z+0.5f),transform.rotation);
				Debug.Log ("a");
				sm.soundPlay("wall_hit",1f, false);
			}
			SetDamage();
			StartCoroutine(delay());
			Destroy(col.gameObject);

		}
		
		// This check runs on every contact, not only on hits. dead keeps later contacts, before
		// the destroy takes effect, from spawning rewards again.
		if( life <= 0 && !dead )
		{ 		
			dead = true;
			GameObject goo = Instantiate(exp, transform.position , Quaternion.identity) as GameObject;
			PlayerPhysics player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPhysics>();
			player.regScore(scorePoints);
			if(isWeapon)
			{	
				Vector3 position = new Vector3(transform.position.x,transform.position.y-0.7f,transform.position.z+0.5f);
				GameObject inst = Instantiate(weapon, position, Quaternion.identity) as GameObject;
				// Cuts the seven characters of "(Clone)" from the dropped weapon's name.
				inst.name = inst.name.Substring(0, inst.name.Length-7);
				inst.transform.eulerAngles= new Vector3(-90f,0,0);				
			}
			if(isJail)
			{
				// The integer form of Random.Range excludes the maximum, so the index runs from 0
				// to Length-1.
				int randomPriso = Random.Range(0,prisoner.Length);
								
				Debug.Log("Num en box " + randomPriso);
				Instantiate(prisoner[randomPriso] , transform.position , Quaternion.identity);
			}

			GameObject boxManager = GameObject.Find("BoxManager");
				if(boxManager){boxManager.SendMessage("RemoveBox");}
			
			Destroy(gameObject);
		}	
	}	

	public IEnumerator delay(){	
		yield return new WaitForSeconds(0.05f);					
		renderer.material.color = Color.white;			
	}
	
	public void SetDamage()
	{	
		int damage=0;
		
		GameObject player  = GameObject.FindGameObjectWithTag("Player");
		damage = player.GetComponent<PlayerInputs>().getWeaponDamage();	
		life = life - damage;

		// The offset scales with screen width: at 800 pixels the text spawns 0.04 to the left and
		// 1.2 up, with a font size of 8.
		Vector3 txtPosition = new Vector3(-Screen.width*0.00005f,Screen.width*0.0015f,-0.000000001f);
		GameObject instText = Instantiate(text,gameObject.transform.position+txtPosition,Quaternion.identity) as GameObject;
		instText.GetComponent<TextMesh>().text = damage.ToString();
		float fsize =  Screen.width*0.01f;
		instText.GetComponent<TextMesh>().fontSize = (int)fsize;
		
	}
}
