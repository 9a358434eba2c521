using UnityEngine;
using System.Collections;

/// <summary>
/// Shock wave that picks a side once, on its first Update, then slides that way at speed units per
/// second until waveTime runs out.
/// </summary>
public class PigWaveLineal : MonoBehaviour 
{
	public float waveTime; 
	private bool dead;
	public float speed = 10;

	private bool isDecision;
	private GameObject player;
	private string orientation;

	public int damagePower = 3;

	// Use this for initialization
	void Start () {
		StartCoroutine("LifeTime");
	}
	
	// Update is called once per frame
	void Update () {

		// Looked up lazily; if no object is tagged Player this throws on the next line.
		if(!player) {
			player = GameObject.FindGameObjectWithTag("Player");
		}

		// Direction is decided only once, so the wave keeps going even if the player crosses over
		// it.
		if(!isDecision)
		{
			//Si la bicho está a mi izquierda
			if(player.transform.position.x < gameObject.transform.position.x)
			{
				Debug.Log("A mi izquierda");
				orientation = "left";
			}
			//Si el bicho está a mi derecha
			else 
			{
				Debug.Log("A mi derecha");
				orientation = "right";
			}
			
			isDecision = true;
		}
		
		// Frame-rate independent, unlike PigWave, whose growth is per frame.
		float vel = Time.deltaTime*speed;
		
		if(orientation == "left")
		{
			Vector3 pos = new Vector3(-vel, 0, 0);
			gameObject.transform.Translate(pos);
		}
		
		else if(orientation == "right")
		{
			Vector3 pos = new Vector3(vel, 0, 0);
			gameObject.transform.Translate(pos);
		}

		if(dead) {
			Destroy(gameObject);
		}
	}

	IEnumerator LifeTime() {
		yield return new WaitForSeconds(waveTime);
		dead = true;
	}
}
