/*
 * Runs a combat area. ActivateArea, called from outside, finds the Player-tagged object and, once
 * it is grounded, places two invisible probe cubes at it that Update pushes outward each frame
 * until both leave the camera view; then a wall is built at each viewport edge and the camera is
 * limited or its GameCamera switched off. While the walls stand, children outside them get their
 * scripts, agent, audio and projector enabled. An area with a FallObj child also runs the timed
 * TimeSection sequence. When no children remain or the timed section ends, DeactivateArea removes
 * the walls, frees the camera and disables this component.
 */
using UnityEngine;
using System.Collections;

public class InvisibleAreaBehaviour : MonoBehaviour
{
    /// <summary>
    /// The two distance fields are overwritten with player-to-wall distances when the walls are
    /// built.
    /// </summary>
    public float distanceToTheLeft = 16.0f, distanceToTheRight = 16.0f, cameraAreaFromWall = 2f;

    public GameObject wallToInstate, wallTrigger;
    public bool isHeno;
    public float extraDistanceL;
    public float extraDistanceR;

    public bool conversationSend;
    public GameObject conversationTarget;
    public GameObject dialogue;

    /// <summary>
    /// Built in Update and destroyed by DeactivateArea; both must exist before children are checked
    /// against them.
    /// </summary>
    private GameObject leftWall, rightWall;
    private bool workDone=false;
    private Vector3 sumResult;
    /// <summary>
    /// endSection is raised by TimeSection at its end; moveCam lets Update start the camera
    /// rotation.
    /// </summary>
    private bool endSection = false,moveCam=false;
    private GameObject cam;
    /// <summary>
    /// Counts RotCam plays; Update stops at two.
    /// </summary>
    private int steps;
    /// <summary>
    /// Set by ActivateArea when the player was airborne, so Update can start the area on landing.
    /// </summary>
    private bool ground;
    private GameObject player;
    private bool defaultEnd;
    /// <summary>
    /// Probe cubes from madeMesh; madeWalls keeps the walls from being built until setWalls has
    /// waited.
    /// </summary>
    private GameObject refLeft, refRight;
    private bool madeWalls;
    private GameManager _gameManager;

    public int childCounter;

    private GameObject portal;
    public bool noSignal, leftSignal;
	public bool salamanderModule;
	public GameObject module;
	
	public Color sceneColor, playerColor;
	/// <summary>
	/// Keeps the salamander black tint from being applied more than once.
	/// </summary>
	private bool setColors;

    // Use this for initialization
    private void Start()
    {
        _gameManager = GameManager.SharedInstance;
        workDone = false;
        // Hidden while the walls stand and shown again on deactivation; may be absent.
        portal = GameObject.Find("Portales");
    }

    // Update is called once per frame
    private void Update()
    {
        // Recounted every frame; reaching zero is what ends the area normally.
        childCounter = 0;
        foreach (Transform child in gameObject.transform)
        {
            childCounter++;
        }
		
		// Child waking and the black tint run only when no wallTrigger is assigned.
		if(wallTrigger == null){
			if (leftWall != null && rightWall != null)
	        {
	            foreach (Transform child in gameObject.transform)
	            {
	                // Skips children between the walls, so only those left of leftWall or right of
	                // rightWall are handled.
	                if (!(child.transform.position.x < leftWall.transform.position.x || child.transform.position.x > rightWall.transform.position.x)) continue;
	                // Destroy takes effect at the end of the frame, so the lines below still run
	                // on this child.
	                if (child.GetComponent<EnemyBehaviour>() != null) if (child.GetComponent<EnemyBehaviour>().distanceToReact < 7f) Destroy(child.gameObject);
	                var scripts = child.GetComponents<MonoBehaviour>();
	                foreach (var script in scripts) script.enabled = true;
	                if (child.GetComponent<NavMeshAgent>()) child.GetComponent<NavMeshAgent>().enabled = true;
	                if (child.audio) child.audio.enabled = true;
	                if (child.GetComponentInChildren<Projector>()) child.GetComponentInChildren<Projector>().enabled = true;
	            }
	        }
			
			// Needs module and player, which only ActivateArea assigns.
			if(salamanderModule && setColors == false){
				Renderer[] color = module.GetComponentsInChildren<Renderer>();
				foreach(Renderer rend in color)
					rend.material.color = Color.black;
				
				player.GetComponentInChildren<tk2dSprite>().color = Color.black;
				
				setColors = true;
			}
		}

        // DeactivateArea disables this component, so Update stops after this frame, though the
        // rest of this frame still runs.
        if (childCounter == 0)
        {
            DeactivateArea();
			
			if(salamanderModule){
				Renderer[] color = module.GetComponentsInChildren<Renderer>();
				foreach(Renderer rend in color)
					rend.material.color = sceneColor;
				
				player.GetComponentInChildren<tk2dSprite>().color = playerColor;
			}
			
			// The receiver may lack ReadyToConversation, but dialogue must be assigned.
			if (conversationSend && conversationTarget)
            {
                conversationTarget.SendMessage("ReadyToConversation", SendMessageOptions.DontRequireReceiver);
                dialogue.SetActive(true);
            }
            workDone = true; defaultEnd = true;
        }

        if (childCounter <= 0 && !workDone)
        {
            DeactivateArea();
            workDone = true;
        }

        // endSection stays true, but the disabled component keeps this from running twice.
        if (endSection)
        {
            GetComponentInChildren<FallObj>().enabled = false;
            GameObject.Find("Main Camera").GetComponent<GameCamera>().enabled = true;
            DeactivateArea();
            workDone = true;
        }


        // Starts RotCam only after the previous play finished, at most twice, with a sound each
        // time.
        if (moveCam && steps < 2 && cam.animation.isPlaying==false)
        {
            cam.animation.CrossFade("RotCam");
            audio.Play();
            steps++;
        }

        // Deferred start for a player who was airborne in ActivateArea; clearing ground makes it
        // run once.
        if (ground && player.GetComponent<PlayerPhysics>().grounded)
        {
            if (GetComponentInChildren<FallObj>())
            {
                StartCoroutine("TimeSection");
            }
            madeMesh();
            StartCoroutine("setWalls");
            ground = false;
        }

        // Runs while both probes exist; they are destroyed at the end of this block, so walls are
        // built once per activation.
        if (refLeft && refRight)
        {
            Vector3 leftPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 rightPosition = new Vector3(0.0f, 0.0f, 0.0f);

            // Each visible probe moves 2.5 units outward per frame, so at 60 frames per second it
            // covers 150 units a second until the camera no longer renders it.
            if (refLeft.renderer.isVisible)
            {
                refLeft.transform.Translate(-2.5f, 0.0f, 0.0f);
            }

            if (refRight.renderer.isVisible)
            {
                refRight.transform.Translate(2.5f, 0.0f, 0.0f);
            }

            if (!refLeft.renderer.isVisible && !refRight.renderer.isVisible && madeWalls)
            {
                // The walls take only y and z from these positions; their x comes from the
                // viewport edges below. If lookingDirection is neither value, y and z stay 0.
                if (player.GetComponent<PlayerInputs>().lookingDirection == "right")
                {
                    if (isHeno)
                    {
                        leftPosition = new Vector3(refLeft.transform.position.x + 1.65f, refLeft.transform.position.y, refLeft.transform.position.z);
                        rightPosition = new Vector3(refRight.transform.position.x - 1.65f, refRight.transform.position.y, refRight.transform.position.z);
                    }
                    else
                    {
                        leftPosition = new Vector3(refLeft.transform.position.x + 2.5f - extraDistanceL, refLeft.transform.position.y, refLeft.transform.position.z);
                        rightPosition = new Vector3(refRight.transform.position.x - 1f + extraDistanceR, refRight.transform.position.y, refRight.transform.position.z);
                    }
                }
                else if (player.GetComponent<PlayerInputs>().lookingDirection == "left")
                {
                    if (isHeno)
                    {
                        leftPosition = new Vector3(refLeft.transform.position.x + 1.65f, refLeft.transform.position.y, refLeft.transform.position.z);
                        rightPosition = new Vector3(refRight.transform.position.x - 1.65f, refRight.transform.position.y, refRight.transform.position.z);
                    }
                    else
                    {
                        leftPosition = new Vector3(refLeft.transform.position.x + 1f - extraDistanceL, refLeft.transform.position.y, refLeft.transform.position.z);
                        rightPosition = new Vector3(refRight.transform.position.x - 2.5f + extraDistanceR, refRight.transform.position.y, refRight.transform.position.z);
                    }
                }

                // With any extra distance GameManager limits the camera to the widened span;
                // otherwise the GameCamera component is switched off.
                if (extraDistanceR > 0 || extraDistanceL > 0)
                {
                    freeCam();
                }
                else
                {
                    GameObject.Find("Main Camera").GetComponent<GameCamera>().enabled = false;
                }
                if (portal != null)
                {
                    portal.SetActive(false);
                }

                Vector3 wallLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
                Vector3 wallRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
				
                // Example: a left edge at x 10 with extraDistanceL 3 puts the left wall at x 7;
                // extraDistanceR pushes the right wall outward the same way.
                Vector3 instantiatedVectorLeft = new Vector3(wallLeft.x-extraDistanceL, leftPosition.y, leftPosition.z);
                Vector3 instantiatedVectorRight = new Vector3(wallRight.x+extraDistanceR, rightPosition.y, rightPosition.z);

                leftWall = Instantiate(wallToInstate, instantiatedVectorLeft, Quaternion.identity) as GameObject;
                leftWall.name += "1";
                rightWall = Instantiate(wallToInstate, instantiatedVectorRight, Quaternion.identity) as GameObject;
                rightWall.name += "2";

                distanceToTheLeft = Vector3.Distance(player.transform.position, leftWall.transform.position);
                distanceToTheRight = Vector3.Distance(player.transform.position, rightWall.transform.position);
                // Clearing madeWalls and destroying the probes keeps this block from running
                // again.
                madeWalls = false;
                Destroy(refLeft);
                Destroy(refRight);
            }
        }
    }

    /// <summary>
    /// Freezes the player in idle for 3 s while Update rotates the camera, drops one objeto 5 units
    /// ahead (left for any direction but "right"), waits 2 s, returns control and starts FallObj,
    /// then raises endSection 15 s later, 20 s in all.
    /// </summary>
    public IEnumerator TimeSection()
    {
        
        moveCam = true;
        cam = GameObject.Find("Main Camera");
        player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_idle");
        player.GetComponent<PlayerInputs>().enabled = false;
        yield return new WaitForSeconds(3f);
        GameObject heno = GetComponentInChildren<FallObj>().objeto;
        if (player.GetComponent<PlayerInputs>().lookingDirection == "right")
        {
            Instantiate(heno, new Vector3(player.transform.position.x + 5, transform.position.y, transform.position.z), Quaternion.identity);
        }
        else
        {
            Instantiate(heno, new Vector3(player.transform.position.x - 5, transform.position.y, transform.position.z), Quaternion.identity);
        }

        yield return new WaitForSeconds(2);
        player.GetComponentInChildren<tk2dSpriteAnimator>().Play("nice_basic_run");
        player.GetComponent<PlayerInputs>().enabled = true;
        GetComponentInChildren<FallObj>().enabled = true;
        // Example: a player 6 units from the area gives rango 6, so FallObj spawns within x ±6 of
        // its own position.
        GetComponentInChildren<FallObj>().rango = Vector3.Distance(player.transform.position, gameObject.transform.position);
        yield return new WaitForSeconds(15f);
        endSection = true;
    }

    /// <summary>
    /// Makes the wall block in Update wait 0.05 s after the probes are placed rather than read
    /// their visibility in the frame they were made.
    /// </summary>
    public IEnumerator setWalls()
    {
        yield return new WaitForSeconds(0.05f);
            madeWalls = true;
    }

    /// <summary>
    /// Grounded: probes, wall delay and any timed section start at once; airborne: ground hands
    /// them to Update.
    /// </summary>
    public void ActivateArea()
    {
        defaultEnd = false;
        player = GameObject.FindGameObjectWithTag("Player");

        if (player.GetComponent<PlayerPhysics>().grounded)
        {
            madeMesh();
            StartCoroutine("setWalls");
            if (player.GetComponent<PlayerPhysics>().grounded && GetComponentInChildren<FallObj>())
            {
                StartCoroutine("TimeSection");
            }
        }
        else ground = true;
    }

    /// <summary>
    /// Colliders are off so nothing hits the probes, and alpha 0 hides them while Update can still
    /// test renderer.isVisible.
    /// </summary>
    public void madeMesh()
    {
        refLeft = GameObject.CreatePrimitive(PrimitiveType.Cube);
        refRight = GameObject.CreatePrimitive(PrimitiveType.Cube);

        refLeft.collider.enabled = false;
        refRight.collider.enabled = false;

        refLeft.transform.position = player.transform.position;
        refRight.transform.position = player.transform.position;

        refLeft.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
        refLeft.renderer.material.color = new Color(1, 1, 1, 0);
        refRight.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
        refRight.renderer.material.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// GoSignal shows leftSignal's texture unless noSignal is set, the portal returns, a Heno area
    /// destroys its whole object, and the camera goes back to GameCamera and GameManager.
    /// </summary>
    public void DeactivateArea()
    {
        GameObject leftGoSignal = GameObject.Find("GoSignal");
        if (leftGoSignal != null && !noSignal)
        {
            leftGoSignal.GetComponent<GoSignal>().ActivateTexture(leftSignal);
        }

        if (portal != null)
        {
            portal.SetActive(true);
        }

        Destroy(leftWall);
        Destroy(rightWall);
        enabled = false;
        if (isHeno) Destroy(gameObject);
        GameObject.Find("Main Camera").GetComponent<GameCamera>().enabled = true;
        _gameManager.FreeCamera();
    }

    /// <summary>
    /// Hands GameManager the extra distances and the same widened viewport bounds the walls use;
    /// does nothing for Heno areas.
    /// </summary>
    private void freeCam()
    {
        if (!isHeno)
        {
            Vector3 wallLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
            Vector3 wallRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
            float distanceToTheWall;
            float distanceToTheWallR;
            distanceToTheWall = extraDistanceL;
            distanceToTheWallR = extraDistanceR;
            _gameManager.LimitCamera(distanceToTheWall, distanceToTheWallR, wallLeft.x-extraDistanceL, wallRight.x+extraDistanceR);
        }
    }
}
