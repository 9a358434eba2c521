/*
 * Carries this object along with a wall object found by the name Wall(Clone), then lets it trail
 * the player, all in physics steps. Deactivation disables its collider, moves it left and destroys
 * it once it is over 2 units left of the wall.
 */
using UnityEngine;

public class WaterRunner : MonoBehaviour
{

	public GameObject plataform, water;
	public bool desactivate = false;
	private GameObject player;
	private GameObject wall;

	private bool ready = false;
	private bool playerNear=false;
	private Vector3 pos;

	private bool stop = false;

	private float checkingX;
	private float checkingY;
	// Use this for initialization
	void Start ()
	{
	
	}

	void FixedUpdate ()
	{
		// Activation
		if (desactivate == false) {
			// Only one lookup or movement branch runs per step, so the player is found first, then
			// the wall, before any movement.
			if (player == null) {
				player = GameObject.FindWithTag ("Player");
			} else if (wall == null) {
				wall = GameObject.Find("Wall(Clone)");
			} else if (stop == false) {
				checkingX = wall.transform.position.x - this.transform.position.x;
				checkingY = wall.transform.position.y - this.transform.position.y;
				// Example: wall at x 10 and y 0, this at x 7 and y 1 gives 3 and -1, so it
				// activates once.
				if (ready == false && checkingX > 2f && checkingY < 0) {
					Activate ();
					ready = true;
				}
				if (ready == true) {
					if (this.transform.position.x > wall.transform.position.x + 2) {
						this.transform.parent = plataform.transform;
						playerNear=true;
						stop = true;
						
					}
				}

				if (ready == true) {
					if (this.transform.position.x != wall.transform.position.x && playerNear==false) {
						pos = new Vector3 (wall.transform.position.x + 2, this.transform.position.y, this.transform.position.z);
						this.transform.position = Vector3.MoveTowards (this.transform.position, pos, 0.2f);
				
					}
				}
			} else {
				// smooth follow
				this.transform.position = Vector3.MoveTowards(this.transform.position, player.transform.position, 0.0005f);


			}
		}
		// Desactivation
		else {

			Desactivate ();
			// A negative step makes MoveTowards move away from the target at x + 10, so x drops by
			// 0.08 each step.
			this.transform.position = Vector3.MoveTowards (this.transform.position, new Vector3 (this.transform.position.x + 10, this.transform.position.y, this.transform.position.z), -0.08f);

			if(this.transform.position.x + 2 < wall.transform.position.x){
				Destroy(this.gameObject); }
		}
	}

	void Activate ()
	{
		this.gameObject.GetComponent<BoxCollider> ().enabled = true;
		if (water != null) {
			water.SetActive (true);
		}
		this.transform.parent = plataform.transform;
	}

	void Desactivate ()
	{
		this.gameObject.GetComponent<BoxCollider> ().enabled = false;
	
	}
}
