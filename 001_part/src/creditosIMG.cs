/*
 * Sizes a GUITexture as a centred percentage of the screen, using the width for both sides when
 * isImgSquare is set.
 */
using UnityEngine;

public class creditosIMG : MonoBehaviour {

	public bool isImgSquare;
	public float sizePercentX;
	public float sizePercentY;
	public Texture2D imgIpad;
	public Texture2D imgIphone;

	// Use this for initialization
	void Start () {

		guiTexture.texture = imgIpad;
		// This later assignment decides the texture, so imgIphone is the one shown.
		guiTexture.texture = imgIphone;
		float newWidth = Screen.width * sizePercentX/100;
		float newHeight = Screen.height * sizePercentY/100;
		
		if(isImgSquare){
			
			guiTexture.pixelInset = new Rect(-newWidth/2, -newWidth/2, newWidth, newWidth);
		}else{
			guiTexture.pixelInset = new Rect(-newWidth/2, -newHeight/2, newWidth, newHeight);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
