/*
 * Drives menu, level-select and pause buttons by the GUITexture's name. Start sizes the icon from
 * screen percentages and locks level icons that the saved progress has not reached. A locked icon
 * keeps id 1, which stops the hover texture swap. OnMouseUp matches the name to load scenes, quit,
 * toggle the sound slider, or pause and resume audio through the static GameManager and levelGUI
 * flags.
 */
using UnityEngine;

public class menuicon : MonoBehaviour {
	public Texture2D normal;
	public Texture2D over;
	
	public bool isImgSquare;
	public float sizePercentX;
	public float sizePercentY;
	
	private int id;
	
	int levelIS;
	private float volumeAnt;

	[HideInInspector]
	public static bool segu=false;

	void Start () {


		// Entering Selectlevel turns a saved security value of 0 or 2 into 1; GetInt gives 0 when
		// the key is missing.
		if(Application.loadedLevelName=="Selectlevel"){
			int val=PlayerPrefs.GetInt("security");
			if(val==0 || val==2){
				val=1;
				PlayerPrefs.SetInt("security", val);
			}
		}

		float newWidth = Screen.width * sizePercentX/100;
		float newHeight = Screen.height * sizePercentY/100;
		
		if(isImgSquare){
			
			guiTexture.pixelInset = new Rect(-newWidth/2, -newWidth/2, newWidth, newWidth);
		}else{
			
			
			guiTexture.pixelInset = new Rect(-newWidth/2,-newHeight/2, newWidth, newHeight);
		}
	

		// Icons unlock by saved progress, from level2 at nextLevel 1 up to level33 at 9; with
		// nextLevel 4, level22 opens and level23 stays locked. level1 has no check.
		levelIS = PlayerPrefs.GetInt ("nextLevel");
		if(guiTexture.name=="level2"){

			if (levelIS >= 1) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level3"){
			if (levelIS >=2) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level21"){
			if (levelIS >= 3) {
				Activate ();
			} else {
				Desactivate ();
			}
		}
		
		if(guiTexture.name=="level22"){
			if (levelIS >= 4) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level23"){
			if (levelIS >= 5) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level24"){
			if (levelIS >= 6) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level31"){
			if (levelIS >= 7) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level32"){
			if (levelIS >= 8) {
				Activate ();
			} else {
				Desactivate ();
			}
		}

		if(guiTexture.name=="level33"){
			if (levelIS >= 9) {
				Activate ();
			} else {
				Desactivate ();
			}
		}
	}


	
	void Update () {
	
	}
	
	
	void OnMouseOver(){
		if(id==0){
			guiTexture.texture= over;
		}
	}
	void OnMouseExit(){
		if(id==0){
			guiTexture.texture= normal;
		}
	}

	void OnMouseDown(){
		
	}
	void Activate(){
		guiTexture.texture= normal;
		guiTexture.enabled = true;
	}
	
	/// <summary>
	/// Locking only sets id to 1; the icon stays visible, and OnMouseUp checks progress again
	/// before loading.
	/// </summary>
	void Desactivate(){
		id=1;
	}

	/// <summary>
	/// Each action is chosen by the object's name, so renaming a button in the scene changes what
	/// it does.
	/// </summary>
	void OnMouseUp(){

		if(guiTexture.name=="play"){
			segu = true;
			soundoptions.activateslider = false;
			// Loads Selectlevel on top of the current scene without unloading it.
			Application.LoadLevelAdditive("Selectlevel");
		}

		if(guiTexture.name=="store"){
		soundoptions.activateslider = false;
		    Application.LoadLevel("Store2");
		}

		if(guiTexture.name=="coins"){

			soundoptions.activateslider=false;
		}
		if(guiTexture.name=="ranking"){
			soundoptions.activateslider=false;
			
		}
		if(guiTexture.name=="about"){
			soundoptions.activateslider=false;
		}
		if(guiTexture.name=="settings"){
        soundoptions.activateslider=true;
			
		}
		if(guiTexture.name=="quit"){
			Application.Quit();
			
		}
		if(guiTexture.name=="quitsound"){

			soundoptions.activateslider=false;
		}
		
		// Pause toggles; pausing stops audio and pressing it again brings it back below, as continue does.
		if(guiTexture.name=="pause"){
			
			if(!GameManager.pausegame){

				GameObject.Find("Main Camera").GetComponent<GameManager>().SetAudioEnemy(false);

				AudioSource[] playerAudio = GameObject.Find("Main Camera").GetComponents<AudioSource>();
				
				GameObject.FindGameObjectWithTag ("sound").GetComponent<AudioSource> ().enabled = false;
				// Every camera AudioSource is paused and the last one is also muted; the resume
				// code unmutes that same last source.
				for (int i =0; i<playerAudio.Length; i++) {


					if (i==playerAudio.Length-1) {
						playerAudio[i].Pause ();
						playerAudio[i].mute = true;
					}
						playerAudio[i].Pause ();
				}
			

				// Partes is optional; its audio is switched only when the object exists and has an
				// AudioSource.
				if(GameObject.Find("Partes") != null && GameObject.Find("Partes").GetComponent<AudioSource>()) {
					GameObject.Find("Partes").GetComponent<AudioSource>().enabled=false;
				}

				GameManager.pausegame = true;
				levelGUI.pauselevel = true;

			}else{

			
				// These flags must be false before the next check, because that check reads
				// pausegame to decide whether pause resumes.
				GameManager.pausegame = false;
				levelGUI.pauselevel = false;
			}
			
		}
		
		
		// Pause pressed again resumes here too, as continue does.
		if(guiTexture.name=="continue" || (guiTexture.name=="pause" && !GameManager.pausegame)){
			soundoptions.activateslider=false;

			GameManager.pausegame = false;
			levelGUI.pauselevel = false;
			
			GameObject.FindGameObjectWithTag("sound").GetComponent<AudioSource>().enabled=true;

			AudioSource[] playerAudio = GameObject.Find("Main Camera").GetComponents<AudioSource>();
			for(int i=0; i < playerAudio.Length; i++){
				if(i==playerAudio.Length-1){
					playerAudio[i].mute=false;
				}
				playerAudio[i].Play();
            }
			
			if(GameObject.Find("Partes") != null && GameObject.Find("Partes").GetComponent<AudioSource>()) {
				GameObject.Find("Partes").GetComponent<AudioSource>().enabled=true;
			}
			
			GameObject.Find("Main Camera").GetComponent<GameManager>().SetAudioEnemy(true);
			
			
		}
		
		// Runs the same resume steps as continue, with no check of the pause state.
		if(guiTexture.name=="zbox"){
			soundoptions.activateslider=false;
			GameManager.pausegame = false;
			levelGUI.pauselevel = false;
			
			GameObject.FindGameObjectWithTag("sound").GetComponent<AudioSource>().enabled=true;
			
			AudioSource[] playerAudio = GameObject.Find("Main Camera").GetComponents<AudioSource>();
			for(int i=0; i < playerAudio.Length; i++){
				if(i==playerAudio.Length-1){
					playerAudio[i].mute=false;
				}
				playerAudio[i].Play();
			}
			
			if(GameObject.Find("Partes") != null && GameObject.Find("Partes").GetComponent<AudioSource>()) {
				GameObject.Find("Partes").GetComponent<AudioSource>().enabled=true;
			}
			
			GameObject.Find("Main Camera").GetComponent<GameManager>().SetAudioEnemy(true);
		}

		
		if(guiTexture.name=="quitamenu"){
			
			
			GameManager.pausegame = false;
			levelGUI.pauselevel = false;
			soundoptions.activateslider=false;
			// ResetLevel is called only when the camera has a GameManager, before MainMenu
			// replaces the scene.
			if(GameObject.Find("Main Camera").GetComponent<GameManager>() != null){
				Debug.Log("PPPP");
				GameObject.Find("Main Camera").GetComponent<GameManager>().ResetLevel();
			}


			
			Application.LoadLevel("MainMenu");
				
			
			
		}



		if(guiTexture.name=="credits"){
			
			
			soundoptions.activateslider=false;
			Application.LoadLevelAdditive("creditos");
			
		}

		// A level is not loaded directly: its name goes to LoadScene, and the intermedio scene
		// loads in between.
		if(guiTexture.name=="level1"){
			LoadScene.SetScene ("Level 1.1");
			Application.LoadLevel("intermedio");
		}


		if (guiTexture.name == "level2") {
			// Progress is read again on click, so pressing a locked icon loads nothing.
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			Debug.Log ("level es"+levelIS);
				if (levelIS >= 1) {
				     LoadScene.SetScene ("Level 1.2");
				     Application.LoadLevel("intermedio");
				}	
				
		}

		if(guiTexture.name=="level3"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			if (levelIS >= 2) {
				LoadScene.SetScene ("Level 1.3");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level21"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 3) {
				LoadScene.SetScene ("Level 2.1");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level22"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 4) {
				LoadScene.SetScene ("Level 2.2");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level23"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 5) {
				LoadScene.SetScene ("Level 2.3");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level24"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 6) {
				LoadScene.SetScene ("Level 2.4");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level31"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 7) {
				LoadScene.SetScene ("Level 3.1");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level32"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 8) {
				LoadScene.SetScene ("Level 3.2");
				Application.LoadLevel("intermedio");
			}
		}

		if(guiTexture.name=="level33"){
			levelIS = PlayerPrefs.GetInt ("nextLevel");
			
			if (levelIS >= 9) {
				LoadScene.SetScene ("Level 3.3");
				Application.LoadLevel("intermedio");
			}
		}

	}
}
