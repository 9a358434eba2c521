/*
 * Repositions strip segments relative to the root object when the player clone passes through. The
 * first entry only arms the trigger; later entries butt tirillaloop against the root and drag the
 * walls and backdrop along. Second, called at a checkpoint while the player is inside, lays
 * tiraMitad and tirillaloop2 further on and removes this trigger. Sizes are taken from localScale.
 */
using UnityEngine;

public class TirillasRunner : MonoBehaviour {

	public GameObject tirillaloop;
	public GameObject tiraMitad;
	public GameObject tirillaloop2;

	public GameObject water;

	bool firsOrSecond=false;

	public bool come=false;

	[HideInInspector]
	public bool inside = false;

	GameObject w1, w2, fondo;
	

	void Start(){
		// These objects are found by name once, and the placement branch in OnTriggerEnter needs
		// them to exist.
		w1 = GameObject.Find("ZWall");
		w2 = GameObject.Find("ZWall2");
		fondo=GameObject.Find("FondoRojo");
	}

	public void OnTriggerEnter(Collider obj){



		if (obj.gameObject.name == "Player (Clone)") {
			// The first player entry only sets come, so nothing moves until the second entry.
			if(come || firsOrSecond == true){
				if(!firsOrSecond){
					if (tirillaloop.transform.position.y != transform.root.position.y){
						tirillaloop.transform.position = new Vector3(tirillaloop.transform.position.x,transform.root.position.y,tirillaloop.transform.position.z);
					}

					// Places the loop's left edge on the root's right edge: a root at x 10 with
					// width 4 and a loop of width 20 gives 10 + 2 + 10 = 22.
					float spaceposX = tirillaloop.transform.localScale.x/2 + (transform.root.localScale.x/2)+(transform.root.position.x);

					tirillaloop.transform.position= new Vector3( spaceposX,  tirillaloop.transform.position.y,  tirillaloop.transform.position.z );
					w1.transform.position = new Vector3(tirillaloop.transform.position.x, tirillaloop.transform.position.y, w1.transform.position.z);
					w2.transform.position = new Vector3(tirillaloop.transform.position.x, tirillaloop.transform.position.y, w2.transform.position.z);
					fondo.transform.position = new Vector3(tirillaloop.transform.position.x, tirillaloop.transform.position.y, fondo.transform.position.z);

				}
			
				else{
					
					Debug.Log("holaaaa" +tirillaloop.transform.position.y);
					Debug.Log("funcioneeeeeeeee" +transform.root.position.y);
					if (tirillaloop.transform.position.y != transform.root.position.y){
						Debug.Log("buenasssssssssss");
						tirillaloop.transform.position = new Vector3(tirillaloop.transform.position.x,transform.root.position.y,tirillaloop.transform.position.z);
					}
					
					float spaceposX = tirillaloop.transform.localScale.x/2 + transform.root.position.x + (transform.root.localScale.x/2);
					tirillaloop.transform.position= new Vector3( spaceposX,  tirillaloop.transform.position.y,  tirillaloop.transform.position.z );
					
					firsOrSecond = false; 
				}

			}

			come = true;			
		}
	}
	
	//parte del checkpoint
	public void Second(){
		if (inside) {
			Debug.Log("eoeoeo");
			if (water != null) {
				water.GetComponent<WaterRunner>().desactivate=true;
				
			}
			else{
				Debug.Log("porque es nulo");
			}
			Debug.Log(" No soy "+tirillaloop.name);
			
			Transform siguiente = transform.root;
			float spaceposX = siguiente.transform.position.x + (siguiente.transform.localScale.x/2);
			spaceposX+= (tiraMitad.transform.localScale.x/2);
			// Top-aligns tiraMitad with the root: a root at y 0 with height 6 and a piece of
			// height 2 gives 0 + 3 - 1 = 2.
			float spaceposY = siguiente.transform.position.y + (siguiente.transform.localScale.y/2);
			spaceposY-= (tiraMitad.transform.localScale.y/2);
			tiraMitad.transform.position = new Vector3(spaceposX, spaceposY, tiraMitad.transform.position.z);
			
			// tirillaloop2 goes to the right of tiraMitad with their bottom edges aligned.
			float spaceposY2 = tiraMitad.transform.position.y - (tiraMitad.transform.localScale.y/2);
			spaceposY2+= (tirillaloop2.transform.localScale.y/2);
			float spaceposX2 = tiraMitad.transform.position.x + (tiraMitad.transform.localScale.x/2);
			spaceposX2+= (tirillaloop2.transform.localScale.x/2);
			tirillaloop2.transform.position = new Vector3(spaceposX2, spaceposY2, tirillaloop2.transform.position.z);

			// Destroying this trigger makes the checkpoint placement run only once.
			Destroy(gameObject);
		}
	}
	
}
