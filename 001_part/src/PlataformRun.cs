using UnityEngine;

public class PlataformRun : MonoBehaviour {
	
	[HideInInspector]//runner activado?
	public bool activate = false;
	public GameObject wall;

	private GameObject player;
	private GameObject cam;

	[HideInInspector]
	public float vel = 1f;	//Para la velocidad dependiendo de las necesidades acutales.

	void Start ()
	{
		cam = GameObject.FindGameObjectWithTag("MainCamera");
	}

	void Update () 
	{
		// Player is looked up lazily because it is spawned at runtime by GameManager.
		if(player == null)
		{
			player = GameObject.FindWithTag ("Player");
			if(player == null) return;
		}
		if(activate && !player.GetComponent<PlayerInputs>().isDie)
		{	//Movimiento de la plataforma
			// Platform moves at 5 units per second times vel; with vel 2 that is 10 units per
			// second.
			transform.Translate(5f *Time.deltaTime * vel,0f,0f);
		}
		else{
			// Player death stops the platform and the camera's runner mode.
			if(player.GetComponent<PlayerInputs>().isDie)
            {
				activate = false;
				cam.GetComponent<GameCamera>().runner = false;
            }
				
		}
	}

	public void InvisibleWalls()//Se crean los muros invisibles posteriores a los muros de seguridad.
	{
		// Walls sit one unit beyond each viewport edge, at the platform's height.
		float wallLeft = Camera.main.ViewportToWorldPoint(new Vector3(0,0,0)).x -1;
		float wallRight = Camera.main.ViewportToWorldPoint(new Vector3(1,0,0)).x +1;
		
		GameObject wall1,wall2;
		
		wall1 = Instantiate(wall, new Vector3(wallLeft, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
		wall2 = Instantiate(wall, new Vector3(wallRight, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;

		// Renamed so DestroyPlataform can find each wall by name.
		wall2.name = wall2.name+"2";
		wall1.transform.parent = this.transform;
		wall2.transform.parent = this.transform;

        //Desemparentar para poder destruir la plataforma
        gameObject.transform.parent = null;
    }

	public void DestroyPlataform(){ //Destruir plataforma activa cuando deje de ser util.

        GameObject wall1 = transform.Find("Wall(Clone)").gameObject;
        GameObject wall2 = transform.Find("Wall(Clone)2").gameObject;

        Destroy(wall1.gameObject);
		Destroy(wall2.gameObject);

		// Children (such as a riding player) are detached first so they survive the platform's
		// destruction.
		for (int i = gameObject.transform.childCount - 1; i >= 0; i--) {
			gameObject.transform.GetChild(i).parent = null;
		}
		Destroy (gameObject);
	}
}
