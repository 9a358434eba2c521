/*
 * Trigger zone that starts or stops a runner section, in which a platform moves sideways and the
 * camera follows. When the player enters while grounded, it re-enables the player's input and, if
 * runnerPlayerAndCameraMoves is set, toggles the run. Ending a run unparents the player, destroys
 * plataformToDestroy and flips the camera's runner flag. Starting one flips the camera, player and
 * platform flags, passes speedRunner and raises invisible walls. The zone then destroys itself;
 * Update repeats the switch if the player entered airborne and later lands, or immediately when
 * activateRunnerNow is set.
 */
using UnityEngine;

public class Runner : MonoBehaviour {
    /// <summary>
    /// Lets Update run the switch on the first grounded frame without any trigger entry.
    /// </summary>
    public bool activateRunnerNow = false; //Se puede poner activado en algún escenario a petición del diseñador?
    public bool runnerCameraMoves = false; //La camara se moverá independientemente o no?
	public bool runnerPlayerAndCameraMoves = false;
	/// <summary>
	/// Lets Update proceed even while the player is not grounded.
	/// </summary>
	public bool ThisIsAEspecialCase = false;
    public GameObject plataform;
	public GameObject plataformToDestroy;

	public float speedRunner = 2f;

	/// <summary>
	/// Set on entry and consumed in Update, so an airborne entry still fires once the player lands.
	/// </summary>
	private bool ready = false;
	// Use this for initialization
	void Start () {	

	}
	// Update is called once per frame
	void Update () {
	
		//Run only if player is ready to start
		if(ready || activateRunnerNow)
		{
			if(GameObject.FindWithTag("Player").GetComponent<PlayerPhysics>().grounded || ThisIsAEspecialCase)
			{
				if(runnerPlayerAndCameraMoves)//Alloy the player to run with the wood plataform.
				{
					//Guarda momentaneamente valores.
					GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
					GameObject plat = plataform;
					GameObject player = GameObject.FindGameObjectWithTag("Player");


					cam.GetComponent<GameCamera>().SetTarget(transform); 
					if(player.GetComponent<PlayerInputs>().activateRunner)
					{//Quitar runner
						player.GetComponent<PlayerInputs>().UnparentRunner();
						plataformToDestroy.GetComponent<PlataformRun>().DestroyPlataform();
						// The runner flags are toggled rather than set, so starting and ending
						// triggers must alternate or the camera and player flags fall out of step.
						cam.GetComponent<GameCamera>().runner = !cam.GetComponent<GameCamera>().runner;
						Destroy(gameObject);
					}
					else
					{//Activar runner
						cam.GetComponent<GameCamera>().runner = !cam.GetComponent<GameCamera>().runner;
						cam.GetComponent<GameCamera>().vel = speedRunner;

						// Walls are placed at the current camera edges before the platform starts
						// moving, and the platform is unparented so it can later be destroyed on
						// its own.
						plat.GetComponent<PlataformRun>().InvisibleWalls();
						player.GetComponent<PlayerInputs>().plataform = plataform;
						player.GetComponent<PlayerInputs>().activateRunner = !player.GetComponent<PlayerInputs>().activateRunner;
						plat.GetComponent<PlataformRun>().activate = !plat.GetComponent<PlataformRun>().activate;
						plat.GetComponent<PlataformRun>().vel = speedRunner;
					}
				}
				
				// Also reached when runnerPlayerAndCameraMoves is false, so such a zone just
				// disappears once the player is grounded.
				ready = false;
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		// Only an object with exactly this name arms the zone.
		if(other.gameObject.name == "Player (Clone)"){
				ready = true;
			if(other.GetComponent<PlayerPhysics>().grounded)
			{
				// Input is switched back on in case it was disabled before the player reached the
				// zone.
				if(!GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled)
				{
					GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = true;
				}
				if(runnerPlayerAndCameraMoves)//Alloy the player to run with the wood plataform.
				{
					//Guarda momentaneamente valores.
					GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
					GameObject plat = plataform;
					GameObject player = GameObject.FindGameObjectWithTag("Player");

					
					cam.GetComponent<GameCamera>().SetTarget(transform); 
					if(player.GetComponent<PlayerInputs>().activateRunner)
					{//Quitar runner
						player.GetComponent<PlayerInputs>().UnparentRunner();
						plataformToDestroy.GetComponent<PlataformRun>().DestroyPlataform();
						cam.GetComponent<GameCamera>().runner = !cam.GetComponent<GameCamera>().runner;
						Destroy(gameObject);
					}
					else
					{//Activar runner
						cam.GetComponent<GameCamera>().runner = !cam.GetComponent<GameCamera>().runner;
						cam.GetComponent<GameCamera>().vel = speedRunner;
						plat.GetComponent<PlataformRun>().vel = speedRunner;
						plat.GetComponent<PlataformRun>().InvisibleWalls();
						player.GetComponent<PlayerInputs>().plataform = plataform;
						player.GetComponent<PlayerInputs>().activateRunner = !player.GetComponent<PlayerInputs>().activateRunner;
						plat.GetComponent<PlataformRun>().activate = !plat.GetComponent<PlataformRun>().activate;
					}
				}
				Destroy(gameObject);
			}
		}
    }
}
