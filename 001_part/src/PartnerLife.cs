/*
 * Tracks a character's hit points against enemy triggers. Each entering collider tagged EnemyHurt
 * or DamageAll, while haveLife is true, has its damage looked up by clone name. The damage is
 * subtracted from life and shown as a floating number from the text prefab. At zero or below,
 * characterDie spawns exp and destroys this object.
 */
using UnityEngine;

public class PartnerLife : MonoBehaviour 
{
	public bool haveLife;
	public int life;
	
	public GameObject text;
	public GameObject exp;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnTriggerEnter(Collider obj) 
	{
		if(obj.gameObject.tag == "EnemyHurt" || obj.gameObject.tag == "DamageAll") 
		{
			if(haveLife == true) 
			{
				int damage = 0;
				// Projectiles are destroyed on contact, so each one deals damage only once.
				if(obj.gameObject.name == "EnemyBullet(Clone)" || obj.gameObject.name == "log(Clone)") {

					// A bullet without BulletBehaviour is assumed to carry BulletShootPlayer
					// instead.
					if(obj.GetComponent<BulletBehaviour>() != null) {
						damage = obj.gameObject.GetComponent<BulletBehaviour>().damagePower;
					}
					else {
						damage = obj.gameObject.GetComponent<BulletShootPlayer>().damagePower;
					}

					Destroy(obj.gameObject);
				}
				else if(obj.gameObject.name == "EnemyHit(Clone)" || obj.gameObject.name == "EnemyHit2(Clone)") {
					// Melee hit boxes are children of the enemy, so the damage comes from the
					// parent's EnemyBehaviour.
					damage = obj.transform.parent.GetComponent<EnemyBehaviour>().damagePower;
				}
				else if(obj.gameObject.name == "EnemyHitRange(Clone)") {
					damage = obj.transform.parent.GetComponent<EnemyBehaviour>().damagePower;
				}
				else if(obj.gameObject.name == "pigHit(Clone)") {
					damage = obj.transform.parent.GetComponent<EnemyBehaviour>().damagePower;
				}
				else if(obj.gameObject.name == "wave(Clone)" || obj.gameObject.name == "WaveLineal(Clone)") {
					if(obj.GetComponent<PigWave>()) {
						damage = obj.GetComponent<PigWave>().damagePower;
					}
					else if(obj.GetComponent<PigWaveLineal>()) {
						damage = obj.GetComponent<PigWaveLineal>().damagePower;
					}

					Destroy(obj.gameObject);
				}

				// A collider whose name matches no branch leaves damage at 0, so it still spawns a
				// "0" number.
				life-=damage;
				
				// The height offset scales with screen width; at 1000 px wide the number appears 3
				// units above.
				Vector3 posTxT =  new Vector3(0, Screen.width*0.003f, -0.000000001f);
				
				GameObject go = Instantiate(text, transform.position + posTxT, Quaternion.identity) as GameObject; 
				go.GetComponent<TextMesh>().text = damage.ToString();
				
				// The font size is 3% of screen height, truncated by the cast; 720 px gives 21.6,
				// which becomes 21.
				float fontS = Screen.height*0.03f;
				
				go.GetComponent<TextMesh>().fontSize = (int)fontS;
				
				if(life <= 0) {
					characterDie();
				}
			}
		}
	}

	public void characterDie() {
		// Clearing haveLife first stops further hits before the deferred Destroy from lowering
		// life again or spawning more explosions.
		haveLife = false;
		Instantiate(exp, gameObject.transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
