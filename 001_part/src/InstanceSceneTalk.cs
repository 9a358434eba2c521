/*
 * Starts a dialogue when the player clone enters its trigger: OnTriggerEnter stores the character
 * in CharacterToTalk, loads the Dialogue scene additively and disables the player's PlayerInputs.
 * Update then waits for that scene's CameraText object and copies this object's lines, mini
 * images, sizes, backgrounds, names and portraits into its Conversation, marks the main camera's
 * GUIBehaviour as in dialogue and starts scrolling.
 */
using UnityEngine;

public class InstanceSceneTalk : MonoBehaviour {
	public bool delete;
	public string[] theText;
	
	public Texture2D ipadBackground;
	public Texture2D iphoneBackground2;
	
	public Texture2D[] names, characters;
	
	public bool miniImageIsSquare;
	public int miniImageSizeX = 20;
	public int miniImageSizeY = 35;
	public Texture2D[] miniImage;
	
	public int limitIpad = 40;
	
	public GameObject character;
	private GameObject scene;
	private GameObject main;
	
	private bool touch;
	private PlayerInputs player;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(touch){
			// Find is retried each frame until the additively loaded scene supplies CameraText.
			if(scene == null){
				scene = GameObject.Find("CameraText");
				
			} else {
				if(main == null)
					main = GameObject.Find("Main Camera");
				
				main.GetComponent<GUIBehaviour>().inDialogue = true;
				
				scene.GetComponent<Conversation>().lines = new string[theText.Length];
				scene.GetComponent<Conversation>().miniImage = new Texture2D[miniImage.Length];
				scene.GetComponent<Conversation>().miniImageSizeX = miniImageSizeX;
				scene.GetComponent<Conversation>().miniImageSizeY = miniImageSizeY;
				scene.GetComponent<Conversation>().miniImageIsSquare = miniImageIsSquare;
				
				// When miniImage is not empty it needs at least as many entries as theText, since
				// each line copies the image at the same index.
				for(int i = 0; i < theText.Length; i++){
					scene.GetComponent<Conversation>().lines[i] = theText[i];
					
					if(miniImage.Length > 0)
						scene.GetComponent<Conversation>().miniImage[i] = miniImage[i];
				}
				
				scene.GetComponent<Conversation>().talk = true;
				scene.GetComponent<Conversation>().positionLine = 0;
				
				// Both backgrounds must be set for limitIpad and the second texture to replace
				// Conversation's own values.
				if(ipadBackground != null && iphoneBackground2 != null){
					scene.GetComponent<Conversation>().limit = limitIpad;
					scene.GetComponent<Conversation>().textBackground.texture = iphoneBackground2;
				}
				
				// names and characters each need at least two entries.
				scene.GetComponent<Conversation>().names[0].texture = names[0];
				scene.GetComponent<Conversation>().names[1].texture = names[1];
				
				scene.GetComponent<Conversation>().characters[0].texture = characters[0];
				scene.GetComponent<Conversation>().characters[1].texture = characters[1];

				
				// The sizes and square flag were copied into Conversation above because SizeImg
				// reads them from there in its Start.
				scene.GetComponent<Conversation>().mini.gameObject.AddComponent("SizeImg");
				scene.GetComponent<Conversation>().Scrolling();
				
				
				// With delete true the object stays and can start the dialogue again; otherwise it
				// is destroyed after one use.
				if(delete){
					touch = false;
				} else {
					Destroy(gameObject);
				}
				
			}
		}
	}
	
	public void OnTriggerEnter (Collider obj){
		if(obj.gameObject.name == "Player (Clone)"){
            Debug.Log("Entro aqui");
			player = obj.GetComponent<PlayerInputs>();
			// Only the first entry loads the scene; PlayerInputs is disabled on every entry.
			if(!touch){
				touch = true;
				CharacterToTalk.SetCharacter(character);
				Application.LoadLevelAdditive("Dialogue");
			}
			obj.GetComponent<PlayerInputs>().enabled = false;
		}
	}
}
