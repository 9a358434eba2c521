/*
 * Sizes the GUITexture it sits on from percentages of the screen, copied from Conversation on
 * CameraText when that object exists, and centres it on its position.
 */
using UnityEngine;

public class SizeImg : MonoBehaviour {
	
	public bool isImgSquare;
	public float sizePercentX;
	public float sizePercentY;
	
	private GameObject cam;
	
	// Use this for initialization
	void Start () {
		cam = GameObject.Find("CameraText");
		
		if(cam != null){
			isImgSquare = cam.GetComponent<Conversation>().miniImageIsSquare;
			sizePercentX = cam.GetComponent<Conversation>().miniImageSizeX;
			sizePercentY = cam.GetComponent<Conversation>().miniImageSizeY;
		}
		
		// Example: Screen.width 1000 and sizePercentX 20 give (20 − 3) × 1000 / 100 = 170 pixels;
		// a square image uses this for both sides.
		float sizeX = Screen.width * (sizePercentX - 3) / 100;
		float sizeY = Screen.height * sizePercentY / 100;
		
		if(isImgSquare){
			guiTexture.pixelInset = new Rect (-sizeX / 2, -sizeX / 2, sizeX, sizeX);
		} else {
			guiTexture.pixelInset = new Rect (-sizeX / 2, -sizeY / 2, sizeX, sizeY);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
