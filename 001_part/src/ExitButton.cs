/*
 * Shows the off texture, swaps to on while hovered, and on click loads MainMenu when
 * LoadScene.GetScene returns null, otherwise the intermedio scene.
 */
using UnityEngine;

public class ExitButton : ImgStore {

	public Texture2D on, off;

	// Use this for initialization
	void Start()
	{
        guiTexture.texture = off;
	}
	
	void OnMouseDown()
	{
		Debug.Log ("Clic para salir");
		
		string scene = LoadScene.GetScene();
		if (scene == null)
			Application.LoadLevel("MainMenu");
		else
            Application.LoadLevel("intermedio");
	}

	void OnMouseEnter()
	{
        guiTexture.texture = on;
	}
	
	void OnMouseExit()
	{
        guiTexture.texture = off;
	}
}
