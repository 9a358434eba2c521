/*
 * Plays the scene music and loads or seeds the saved music and effects volumes. While the static
 * activateslider flag is set, it shows a settings panel with two sliders whose values are applied
 * and saved on every GUI pass.
 */
using UnityEngine;

public class soundoptions : MonoBehaviour {
	
	static public bool activateslider;
	
	public AudioSource soundmenu;
	
	public AudioSource soundlevel1;
	
	private AudioSource aSource;
	 static public float hSliderValue = 0.5f;
	
	public GUITexture backgroundsettings, exit,setup;
	
	public bool inmenu;
	public bool inlevel1;
	
	public bool isImgSquare = false;
	public float sizePercentX;
	public float sizePercentY;
	
	public GUISkin soundTex;
	
	float rx = Screen.width;
	float ry = Screen.height;


	int primeraVez;

	float fxValue = 0.5f;
	
	void Start () {

		aSource = GetComponent<AudioSource>();

		// If both inmenu and inlevel1 are set, both sources play and the level source ends up as
		// aSource.
		if (inmenu ){
			aSource = soundmenu;
			aSource.Play();
		}
		
		if (inlevel1 ){
			aSource = soundlevel1;
			aSource.Play();
		}

		backgroundsettings.enabled = false;
		exit.enabled = false;
		setup.enabled = false;

		primeraVez = PlayerPrefs.GetInt ("primeraVez");

		// On first run the defaults are written instead of read, so later sessions load the last
		// slider values.
		if (primeraVez == 0) {
			PlayerPrefs.SetInt("primeraVez",1);
			PlayerPrefs.SetFloat("fx", fxValue);
			PlayerPrefs.SetFloat("ambienteSonido", hSliderValue);
		} else {
			hSliderValue = PlayerPrefs.GetFloat("ambienteSonido");
			fxValue = PlayerPrefs.GetFloat("fx");
		}
			
		soundlevel1.volume= hSliderValue;
		soundmenu.volume = hSliderValue;
		aSource.volume = hSliderValue;
	}
	
	
	void Update() 
	{	
		
	}

	void OnGUI()
	{	
		
		if(activateslider == false) {
			backgroundsettings.enabled = false;
			
			exit.enabled = false;
			
			setup.enabled = false;
			
		}
		
		
		if (activateslider == true) {
			
			exit.enabled = true;
			
			backgroundsettings.enabled = true;
			
			setup.enabled = true;
			
				
			GUI.skin = soundTex;
			
			// Slider rectangles are laid out for an 800x600 screen and scaled to the real screen
			// by ResizeGUI.
			hSliderValue = GUI.HorizontalSlider(ResizeGUI(new Rect( 440 , 295 , 225 , 20 )),hSliderValue, 0f, 1f);
			fxValue = GUI.HorizontalSlider(ResizeGUI(new Rect( 440 , 350 , 225 , 20 )),fxValue, 0f, 1f);

			// FxSound receives the effects level only while the panel is open.
			FxSound.SetFxVolume(fxValue);

			PlayerPrefs.SetFloat("fx", fxValue);
			PlayerPrefs.SetFloat("ambienteSonido",hSliderValue);

			aSource.volume= hSliderValue;
			soundlevel1.volume= hSliderValue;
			soundmenu.volume = hSliderValue;

		}	

		
	}
	
	
	Rect ResizeGUI(Rect _rect)
	{
		// At 1600x1200, (440, 295, 225, 20) becomes (880, 590, 450, 40).
		float FinalWidth = (_rect.width/800)*Screen.width;
		float FinalHeight = (_rect.height/600)*Screen.height;
		float FinalX = (_rect.x/800)*Screen.width;
		float FinalY = (_rect.y/600)*Screen.height;
		return new Rect(FinalX, FinalY, FinalWidth, FinalHeight);	
	}
}
