/*
 * Runs a pop-up row of weapon slots made of GUITexture boxes. Clicking the original box reads
 * upgrade counts and clones itself once or twice. Each clone gets a slot through Num, and Search
 * gives it a picture from the player's weapon list. Clicking a clone calls Change on the original,
 * which the clone holds in Lista[0]. Change swaps that weapon into the player's first slot,
 * redraws the original and destroys the clones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Casillas : MonoBehaviour {
	
	/// <summary>
	/// Index 0 holds the original and 1 and 2 hold clones, so Num and the clone loops may only use
	/// 0 to 2.
	/// </summary>
	public GUITexture[] Lista = new GUITexture[3];
	public bool isRange;
	public bool original;
	public int idType;
	public bool isImgSquare;
	public float sizePercentX;
	public float sizePercentY;

	private Transform father;
	private GUITexture me;
	private GameObject player;
	private float posX;
	private float posY;
	private float size;
	/// <summary>
	/// Set on the original while its clones are shown; a click on the original flips it, and Change
	/// flips it back after a pick.
	/// </summary>
	private bool activate;

	private BasicWeaponBehaviour basicGun;
	

	private GameObject cam;
	private bool again; 
	private float repeat;

	/// <summary>
	/// These defaults stay when no "Main Camera" object is found: idType 0 then makes one clone and
	/// idType 1 makes two.
	/// </summary>
	private int cas = 1;
	private int cas1 = 1;
	private int cas2 = 2;
	private int cas3 = 4;
	private int weaponNumber = 1;
	private List<GameObject> _weapons = new List<GameObject>();



	


	// Use this for initialization
	void Start () {
		// On a 1000-pixel-wide screen, sizePercentX 6 gives 60, and a square box gets the inset
		// (-30, -30, 60, 60), centred on the object.
		float newWidth = Screen.width * sizePercentX/100;
		float newHeight = Screen.height * sizePercentY/100;

		if(isImgSquare){

			guiTexture.pixelInset = new Rect(-newWidth/2, -newWidth/2, newWidth, newWidth);
		}else{
			guiTexture.pixelInset = new Rect(-newWidth/2, -newHeight/2, newWidth, newHeight);
		}


		if (original) {
			me = gameObject.guiTexture;
			Lista [0] = me;
			father = gameObject.transform.parent;
			posX = guiTexture.pixelInset.x;
			posY = guiTexture.pixelInset.y;
			size = guiTexture.pixelInset.width;
		}else{

			// Unity runs a clone's Start after the Instantiate call returns, so Num has already
			// set weaponNumber; with width 60 and slot 2, y goes from -30 to -150.
			guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x,(guiTexture.pixelInset.y-(guiTexture.pixelInset.width*weaponNumber)),guiTexture.pixelInset.width ,guiTexture.pixelInset.width);
			repeat = guiTexture.pixelInset.y-(guiTexture.pixelInset.width*weaponNumber);


		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator AgainAfterTenSeconds(){
		yield return new WaitForSeconds(10);
		again = true;
		Debug.Log("ya");
	}

	public void TheGrand(Transform newParent){
		transform.parent = newParent.transform;
	}

	public void Num(int a){
		weaponNumber = a;
		Lista [weaponNumber] = guiTexture;
		Search ();
	}

	void OnMouseDown(){

		if (!activate && original) {
			cam = GameObject.Find ("Main Camera");
			if (cam != null) {
				// Each result is read straight after its ExitsUpgrade call, so the "WBoxes" values
				// are copied out before the "Boxes" call.
				cam.GetComponent<SaveStoreUpgrade>().ExitsUpgrade("WBoxes");
				cas1 = (int)cam.GetComponent<SaveStoreUpgrade>().result;
				cas2 = (int)cam.GetComponent<SaveStoreUpgrade>().result2;
				cas3 = (int)cam.GetComponent<SaveStoreUpgrade>().result3;
				cam.GetComponent<SaveStoreUpgrade>().ExitsUpgrade("Boxes");
				cas = (int)cam.GetComponent<SaveStoreUpgrade>().result;
			}

				if (idType == 0 && cas==1) {
				GUITexture a = Instantiate (me, me.transform.position, Quaternion.identity) as GUITexture;
				// Instantiate copies this component's fields, including original = true, so the
				// copy is marked as a clone first.
				a.GetComponent<Casillas> ().original = false;
				a.GetComponent<Casillas> ().TheGrand (father);
				a.GetComponent<Casillas> ().Num (1);
				a.GetComponent<Casillas>().Lista[0]=me;
				Lista [1] = a;
					
			}else{

				// With idType 1, exactly one of cas1 == 1 or cas2 == 2 gives one clone and both
				// give two; neither gives none, yet activate still flips.
				if(idType ==1 && ((cas2 ==2 && cas1 == 0) || (cas1==1 && cas2 ==0)) ){
				
				GUITexture a = Instantiate (me, me.transform.position, Quaternion.identity) as GUITexture;
				a.GetComponent<Casillas> ().original = false;
				a.GetComponent<Casillas> ().TheGrand (father);
				a.GetComponent<Casillas> ().Num (1);
				a.GetComponent<Casillas>().Lista[0]=me;
				Lista [1] = a;

				}else if(idType ==1 &&  cas2 ==2 && cas1 ==1){
						for(int i=1;i<3;i++){
							GUITexture a = Instantiate (me, me.transform.position, Quaternion.identity) as GUITexture;
							a.GetComponent<Casillas> ().original = false;
							a.GetComponent<Casillas> ().TheGrand (father);
							a.GetComponent<Casillas> ().Num (i);
							a.GetComponent<Casillas>().Lista[0]=me;
							Lista [i] = a;
							
						}
				}
				
			}

			activate = !activate;
		}else if(activate && original) {
			_weapons.Clear ();
			for (int i=1; Lista.Length>i; i++){
				if (Lista[i]!=null){
					Destroy(Lista[i].gameObject);
				}
			}
			activate = !activate;
		}

		if (!original) {
			Lista[0].gameObject.GetComponent<Casillas>().Change(weaponNumber);
		}
	}


	/// <summary>
	/// Only clones load a picture, from weapons2 when isRange is set and from weapons otherwise;
	/// with two weapons and slot 2, the texture is cleared.
	/// </summary>
	void Search(){

		GameObject cam = GameObject.FindWithTag ("MainCamera");
		if (!original) {
			player = GameObject.FindWithTag ("Player");
			if (isRange) {
				int tam = player.GetComponent<PlayerInputs> ().weapons2.Count;
				for (int i = 0; i < tam; i++) {
					_weapons.Add (player.GetComponent<PlayerInputs> ().weapons2[i]);
				}

			
				if (_weapons.Count > weaponNumber) {
					basicGun = _weapons[weaponNumber].GetComponent<BasicWeaponBehaviour>();


					// For the three named ranged weapons, the ammo is saved to PlayerPrefs and
					// copied to the GameManager on the MainCamera-tagged object.
					if(basicGun.weaponName == "Carrot Gun"){
						PlayerPrefs.SetInt("ammoCG",basicGun.weaponAmmo);
						cam.GetComponent<GameManager> ().getACarrotGun = basicGun.weaponAmmo;
					}else if(basicGun.weaponName == "Submachine Corn"){
						PlayerPrefs.SetInt("ammoSC",basicGun.weaponAmmo);
						cam.GetComponent<GameManager> ().getASubmachineCorn = basicGun.weaponAmmo;
					}else if(basicGun.weaponName == "Rocket"){
						PlayerPrefs.SetInt("ammoR",basicGun.weaponAmmo);
						cam.GetComponent<GameManager> ().getARocket = basicGun.weaponAmmo;
					}


					// Each weapon needs a texture in Resources under GuiLevel/ with exactly its
					// weaponName.
					guiTexture.texture = Instantiate (Resources.Load ("GuiLevel/" + basicGun.weaponName), guiTexture.transform.position, Quaternion.identity) as Texture2D;
				}else{
					guiTexture.texture = null;
				}
			}else{
				int tam = player.GetComponent<PlayerInputs> ().weapons.Count;
				for (int i = 0; i < tam; i++) {
					_weapons.Add (player.GetComponent<PlayerInputs> ().weapons[i]);
				}
				
				if (_weapons.Count > weaponNumber) {
					basicGun = _weapons[weaponNumber].GetComponent<BasicWeaponBehaviour>();

					guiTexture.texture = Instantiate (Resources.Load ("GuiLevel/" + basicGun.weaponName), guiTexture.transform.position, Quaternion.identity) as Texture2D;
				}else{
					guiTexture.texture = null;
				}
			}
		}

	}

	/// <summary>
	/// Runs on the original and swaps entry num with entry 0, so the picked weapon comes first. A
	/// ranged weapon with isEmpty set is not swapped.
	/// </summary>
	public void Change(int num){

		player = GameObject.FindWithTag ("Player");

		if (isRange) {
			if(player.GetComponent<PlayerInputs>().weapons2.Count-1 >= num){

				basicGun = player.GetComponent<PlayerInputs>().weapons2[num].GetComponent<BasicWeaponBehaviour>();
				if(!basicGun.isEmpty){

					GameObject change = player.GetComponent<PlayerInputs>().weapons2[0];
					player.GetComponent<PlayerInputs>().weapons2[0]  = player.GetComponent<PlayerInputs>().weapons2[num];
					player.GetComponent<PlayerInputs>().weapons2[num]  = change;

					int tam = player.GetComponent<PlayerInputs> ().weapons2.Count;
					for (int i = 0; i < tam; i++) {
						_weapons.Add (player.GetComponent<PlayerInputs> ().weapons2[i]);
					}
					
					
					basicGun = _weapons[0].GetComponent<BasicWeaponBehaviour>();
					guiTexture.texture = Instantiate (Resources.Load("GuiLevel/"+basicGun.weaponName), guiTexture.transform.position, Quaternion.identity) as Texture2D; 
					player.GetComponent<PlayerInputs>().AssingRange();
				}
				
			}
		
		}else{
			if(player.GetComponent<PlayerInputs>().weapons.Count-1 >= num){
				
				GameObject change = player.GetComponent<PlayerInputs>().weapons[0];
				player.GetComponent<PlayerInputs>().weapons[0]  = player.GetComponent<PlayerInputs>().weapons[num];
				player.GetComponent<PlayerInputs>().weapons[num]  = change;
				
				int tam = player.GetComponent<PlayerInputs> ().weapons.Count;
				for (int i = 0; i < tam; i++) {
					_weapons.Add (player.GetComponent<PlayerInputs> ().weapons[i]);
				}
				
				
				basicGun = _weapons[0].GetComponent<BasicWeaponBehaviour>();

				// The saved upgrade levels for this melee weapon's name are applied; cam was set
				// by this original's earlier OnMouseDown.
				cam.GetComponent<SaveStoreUpgrade>().ExitsUpgrade(basicGun.weaponName);
				basicGun.UpgradeWeapon((int)cam.GetComponent<SaveStoreUpgrade>().result,(int)cam.GetComponent<SaveStoreUpgrade>().result2,(int)cam.GetComponent<SaveStoreUpgrade>().result3);

				guiTexture.texture = Instantiate (Resources.Load("GuiLevel/"+basicGun.weaponName), guiTexture.transform.position, Quaternion.identity) as Texture2D; 
				
				if(basicGun.weaponName == "Punch"){
					player.GetComponent<PlayerInputs>().setPunch();
				}else if(basicGun.weaponName == "Machete"){
					player.GetComponent<PlayerInputs>().setMachete();
				}		
			}		
		}

		// The row closes even when num was out of range or the weapon was empty, and activate
		// flips so the next click opens it again.
		_weapons.Clear ();
		for (int i=1; Lista.Length>i; i++){
			if (Lista[i]!=null){
				Destroy(Lista[i].gameObject);
			}
			
		}
		activate = !activate;


	}
}
