/*
 * Sizes the attached GUI texture in Awake from screen percentages, centred on its position.
 */
using UnityEngine;

public class ImgStore : MonoBehaviour {
	public bool isImgSquare;
	public float sizePercentX, sizePercentY;
	
	void Awake(){
		float x, y;
		// Below 20%, width loses 2 points and height gains 2. For example, 10% of a
		// 1000-pixel-wide screen yields 80 pixels.
		if(sizePercentX < 20){
			if(gameObject.name == "itemName"){
				sizePercentY-= 2.0f;
			}
			x = Screen.width * (sizePercentX-2) / 100;
			y = Screen.height * (sizePercentY+2) / 100;
		}else{
			x = Screen.width * (sizePercentX-5) / 100;
			y = Screen.height * (sizePercentY+3) / 100;
		}
		if(isImgSquare){
			guiTexture.pixelInset = new Rect(-x/2, -x/2, x, x);
		}else{
			guiTexture.pixelInset = new Rect(-x/2, -y/2, x, y);
		}
	}
	
	void Update () {
		
	}
}
