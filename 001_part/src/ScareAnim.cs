/*
 * Plays the object's Animation once at start, then, after it stops, spawns the enemy prefab at the
 * parent's position. The new enemy gets the Player-tagged object as its target, has its scripts,
 * agent, audio, first child renderer and projector switched on, and receives the attack distance.
 * The parent is then told to destroy itself.
 */
using UnityEngine;

public class ScareAnim : MonoBehaviour {
	
	public GameObject enemy;
	private bool act;
	private bool fin;
	public float distanceToAttack = 15;
	// Use this for initialization
	public void Start () {
		// act is set only when an Animation component exists, so without one Update never spawns
		// anything.
		if (gameObject.GetComponent<Animation>()) {
			animation.Play();
			act = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs on the first frame after the animation has stopped; fin keeps the spawn to a single
		// time.
		if (gameObject.GetComponent<Animation>() && !animation.isPlaying && act && !fin) {
			Transform parent = transform.parent;
			GameObject objective = GameObject.FindWithTag("Player");
			Debug.Log("Antes: " + enemy.name);
			GameObject pirueta = (GameObject)Instantiate(enemy, parent.position, Quaternion.identity);
			pirueta.SendMessage("SetObjective", objective);
			MonoBehaviour[] components = pirueta.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour mbe in components) {
				mbe.enabled = true;
			}
			if (pirueta.GetComponent<NavMeshAgent>()) {
				pirueta.GetComponent<NavMeshAgent>().enabled = true;
			}
			if (pirueta.audio) {
				pirueta.audio.enabled = true;
			}
			if (pirueta.GetComponentInChildren<Renderer>()) {
				pirueta.GetComponentInChildren<Renderer>().enabled = true;
			}
			if (pirueta.GetComponentInChildren<Projector>()) {
				pirueta.GetComponentInChildren<Projector>().enabled = true;;
			}
			if (pirueta.GetComponent<EnemyBehaviour>()) {
				// Overrides the spawned enemy's reaction distance with this object's value, 15
				// unless set in the Inspector.
				pirueta.GetComponent<EnemyBehaviour>().distanceToReact = distanceToAttack;
			}
			Debug.Log("Padre: " + enemy.name);
			fin = true;
			parent.SendMessage("destroy");
		}
	}
	
	public void destroy() {
		Destroy(gameObject);
	}
}
