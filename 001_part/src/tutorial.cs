/*
 * A trigger zone that starts a tutorial when the player enters it. It disables input and pauses
 * the game, shows a full-screen GUITexture, and spawns a skip button, plus a skip-all button on
 * the first tutorial. It then destroys itself, so it fires only once; skiptutorial later undoes
 * the pause and input changes.
 */
using UnityEngine;

public class tutorial : MonoBehaviour {

	//Actualmente no esta implementada la imagen diferente por movil

	public Texture2D ipadImage;
	public Texture2D iphoneImage;

	public GUITexture guitexture;

	public bool isTheFirst;

	private GameObject skip;
	
	private GameObject skipAll;

	private GameObject player;

    private float sizePercentX;
    private float sizePercentY;
    
    

    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The player is looked up by name each frame until it is found.
        if (player == null)
            player = GameObject.Find("Player (Clone)");
	}

	void OnTriggerEnter(Collider obj)
	{
        
        
        
        if (obj.gameObject.name == player.name)
        {
            

            GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = false;
            guitexture.gameObject.SetActive(true);
            // GUITexture positions use viewport units, so 0.5, 0.5 is the centre of the screen and
            // 11 sets the draw depth.
            guitexture.transform.position = new Vector3(0.5f, 0.5f, 11f);
            GameObject.Find("Main Camera").GetComponent<GUIBehaviour>().inDialogue = true;
            GameManager.pausegame = true;
			sizePercentX=100;
			sizePercentY=100;

			guitexture.texture = iphoneImage;
			
			
			// At 100 percent a 1024-wide screen gives x 1024, so the inset (-512, ...) covers the
			// whole screen around its centre.
			float x=Screen.width * sizePercentX / 100.0f;
			float y=Screen.height * sizePercentY / 100.0f;
			
			
			guitexture.pixelInset = new Rect(-x/2, -y/2, x, y);
			


			// Both skip buttons sit near the bottom at viewport y 0.12; the skip-all button is
			// placed further right, at x 0.78.
			skip = Instantiate (Resources.Load ("GuiLevel/skipTutorial"), new Vector3(0.5f,0.12f,50f), new Quaternion(0,0,0,0)) as GameObject;

			if (isTheFirst)
			{
				skipAll = Instantiate (Resources.Load ("GuiLevel/skipAllTutorials"), new Vector3(0.78f,0.12f,50f), new Quaternion(0,0,0,0)) as GameObject;
			}
            
            Destroy(this.gameObject);
        }
    }


	/// <summary>
	/// Clearing the texture and disabling the object hides the tutorial image.
	/// </summary>
	public void ExitTutorial()
	{
        guitexture.texture = null;
        guitexture.gameObject.SetActive(false);

	}
}
