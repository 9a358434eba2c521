/*
 * Shows an on-screen button that destroys the store object at once; Start only caches the shared
 * GameManager.
 */
using UnityEngine;

public class Store : MonoBehaviour {
	public GUITexture otratextura;
	public int upgradeCarrotGun;
	
	private float rx = Screen.width;
	private float ry = Screen.height;
	
	protected GameManager _gameManager;

	// Use this for initialization
	void Start () {
		_gameManager = GameManager.SharedInstance;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI () {

										
		// The Rect is in pixels, so the button does not scale with the screen size.
		if(GUI.Button(new Rect(500, 300, 50, 50), "cierra tienda")) {
			DeleteStore ();
		}
	}

	public void DeleteStore () {
		DestroyImmediate (this.gameObject);
	}

}
