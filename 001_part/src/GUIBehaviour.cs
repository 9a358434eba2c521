/*
 * Draws the level HUD with Unity's immediate-mode GUI. Other code pushes values through the
 * properties; OnGUI turns them into coin, score and ammo labels and loads weapon, range weapon and
 * carrot icons from Resources/GuiLevel by name, reloading only when a name changes. Coins and
 * score start from the saved statics on PlayerPhysics. Labels are hidden while inPause or
 * inDialogue is set.
 */
using UnityEngine;

public class GUIBehaviour : MonoBehaviour {

	
	public int PlayerLife{
		set{
			playerLifeGUI = value;
		}
	}

	public string WeaponName{
		set{
			weaponNameGUI = value;
		}
	}

	public string RangeWeaponName{
		set{
			RangeweaponNameGUI = value;
		}
	}
	
	public int AmmountOfCoins{
		get{
			return ammountOfCoins;
		}
		set{
			ammountOfCoins = value;
		}
	}
	
	public int AmmountOfScore{
		get{
			return ammountOfScore;
		}
		set{
			ammountOfScore = value;
		}
	}	
	
	public int weaponAmmo{
		set{
			weaponAmmoGUI = value;
		}
	}

	public bool showAmmo{
		get{
			return showAmmoInGUI;
		}
		set{
			showAmmoInGUI = value;
		}
	}
	
	public string CarrotName{
		set{
			carrotNameGUI = value;
		}
	}
	
	public bool showCarrot{
		get{
			return showCarrotInGUI;
		}
		set{
			showCarrotInGUI = value;
		}
	}
	
	public bool showRange{
		get{
			return showRangeInGUI;
		}
		set{
			showRangeInGUI = value;
		}
	}
	//fin de propiedades

	int playerLifeGUI;
	int numberOfLifesGUI;
	int weaponID;
	string weaponNameGUI;
	string RangeweaponNameGUI;
	public int weaponAmmoGUI;
	public Font theFont;
	
	int carrotID;
	string carrotNameGUI;
	public int ammountOfLifes;
	public int ammountOfCoins;
	public int ammountOfScore;
	bool showAmmoInGUI;
	bool showCarrotInGUI;
	bool showRangeInGUI;

	public GUITexture gunIcon;
	public GUITexture gunRangeIcon;
	public GUITexture backRangeAmmo;
	public GUITexture carrotIcon;
	public GUITexture coinPicture;

	[HideInInspector]
	public bool inPause = false;
	[HideInInspector]
	public bool inDialogue = false;

	PlayerPhysics pla;

	/// <summary>
	/// Icon-name caches compared in OnGUI; "empty" marks that no icon has been loaded from
	/// Resources yet.
	/// </summary>
	private string lastWeaponName = "empty",
		lastCarrotName = "empty",
		lastRangeWeaponName = "empty";

	private float size;

	// Use this for initialization
	void Start () {
		ammountOfCoins = PlayerPhysics.coinsforsave;
		ammountOfScore = PlayerPhysics.scoreforsave;
		// Label font size is 2.5% of the screen width, e.g. 1280 px gives 32.
		size = Screen.width*0.025f;
	}
	
	void FixedUpdate () {

	}
	
	void OnGUI(){
		string labelLife = "lives " + playerLifeGUI;
		string labelWeapon = "weapon " + weaponNameGUI;
		string labelCarrot = "carrot " + carrotNameGUI;
		string monedas = string.Empty + ammountOfCoins;
		string score = string.Empty + ammountOfScore;
		string lifes = string.Empty + ammountOfLifes;
		// lastWeaponName caches the last weapon name so the icon is loaded only when it changes, not on every
		// OnGUI call.
		if(lastWeaponName != weaponNameGUI){
			// The texture name must match a resource under GuiLevel. The clone loaded for the last
			// name is freed; the first load replaces the inspector's texture.
			if(lastWeaponName != "empty") Destroy(gunIcon.texture);
			gunIcon.texture = Instantiate(Resources.Load("GuiLevel/"+weaponNameGUI)
			                              ,gunIcon.transform.position,Quaternion.identity) as Texture2D;
		}
		lastWeaponName = weaponNameGUI;

		if(showRange){
			if(lastRangeWeaponName != RangeweaponNameGUI){
				backRangeAmmo.guiTexture.enabled = true;
				if(lastRangeWeaponName != "empty") Destroy(gunRangeIcon.texture);
				gunRangeIcon.texture = Instantiate(Resources.Load("GuiLevel/"+RangeweaponNameGUI)
			                              ,gunRangeIcon.transform.position,Quaternion.identity) as Texture2D;
			}
			lastRangeWeaponName = RangeweaponNameGUI;
		}else{
			backRangeAmmo.guiTexture.enabled = false;
			// Nothing is shown now, so re-showing the range icon reloads it even for the same name.
			lastRangeWeaponName = "empty";
			gunRangeIcon.texture = null;
		}

		GUI.skin.label.fontSize = (int) size;

		GUI.contentColor = Color.white;

		if(!inPause && !inDialogue){
			// Positions scale with the screen: the coin label's x is 0.63 × 0.45 ≈ 0.28 of the
			// width, about 363 px on a 1280 px screen.
			GUI.Label(new Rect((Screen.width-Screen.width*0.37f)*0.45f,Screen.height*0.14f,Screen.width*0.5f, Screen.height*0.5f), monedas);
			GUI.Label(new Rect((Screen.width-Screen.width*0.2f)*0.45f,Screen.height*0.039f,Screen.width*0.5f, Screen.height*0.5f), score);
		}
		if(showCarrotInGUI){
			// Hiding the carrot clears its texture but keeps lastCarrotName, so showing the same
			// name again reloads only after ChangeName alters the cache.
			if(lastCarrotName != carrotNameGUI){
				carrotIcon.texture = Instantiate(Resources.Load("GuiLevel/"+carrotNameGUI)
				                              ,carrotIcon.transform.position,Quaternion.identity) as Texture2D;
			}
			lastCarrotName = carrotNameGUI;
		}else{
			carrotIcon.texture = null;
		}
		if(showAmmoInGUI){
			// The ammo count uses theFont at 2% of screen width, cut down to whole pixels (1280 px
			// gives 25).
			GUI.skin.font = theFont;
			float sizeNumAmmo = Screen.width*0.02f;
			GUI.skin.label.fontSize = (int) sizeNumAmmo;
			GUI.contentColor = Color.white;
			if(!inPause && !inDialogue){
				string strAmmo = weaponAmmoGUI.ToString();
				GUI.Label(new Rect((Screen.width-Screen.width*0.268f)*0.9f,Screen.height*0.16f,Screen.width*0.5f, Screen.height*0.5f), strAmmo);
			}
		}

	}

	void OnDrawGizmosSelected(){
		// Editor aid: marks in yellow the world point under screen pixel (100, 100) at the near
		// plane of this object's camera.
		Vector3 lugar = camera.ScreenToWorldPoint(new Vector3(100,100,camera.nearClipPlane));
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(lugar, 0.1f);
	}

	public void ChangeName(){
		// Makes the next shown carrot reload its icon, as long as its name is not "Empty".
		lastCarrotName = "Empty";
	}
}
