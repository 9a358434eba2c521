/*
 * Stretches a GUITexture to the full screen width and 107% of its height, centred; on 800x600 that
 * is 800 by 642. isImgSquare is private and left false, so the rectangle branch runs.
 */
using UnityEngine;

public class newImgMenu : MonoBehaviour {

	bool isImgSquare;
	float sizePercentX;
	float sizePercentY;



	// Use this for initialization
	void Start () {

		sizePercentX = 100;
		sizePercentY = 107;
		
		float newWidth = Screen.width * sizePercentX/100;
		float newHeight = Screen.height * sizePercentY/100;
		
		
		if(isImgSquare){
			
			guiTexture.pixelInset = new Rect(-newWidth/2, -newWidth/2, newWidth, newWidth);
		}else{
		
			guiTexture.pixelInset = new Rect(-newWidth/2,-newHeight/2, newWidth, newHeight);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
