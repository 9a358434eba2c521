/*
 * Returns horizontal input 8 while a touch over this GUITexture has begun or is held still, else
 * 0, mirroring it into staticGesture.pressButtonTouch.
 */
using UnityEngine;

public class DirectionalButtons : MonoBehaviour {


	public DirectionalButtons(){
		
	}

	public float AndroidButtons(){
		float MovH = 0f;
		if(Input.touches.Length <= 0){
		}else{
			// The last matching touch decides: a later ended touch resets 8 to 0, while a moving
			// touch leaves the value as is.
			for(int i = 0; i < Input.touchCount; i ++){
				if(guiTexture.HitTest(Input.GetTouch(i).position)){
					if(Input.GetTouch(i).phase == TouchPhase.Began){
					   MovH = 8f;		
					}
					if(Input.GetTouch(i).phase == TouchPhase.Stationary){
						MovH = 8f;
					}
	
					if(Input.GetTouch(i).phase == TouchPhase.Ended){
						staticGesture.pressButtonTouch = false;
						MovH = 0f;
					}
				}
			}
		}
		if(MovH > 0f){
			staticGesture.pressButtonTouch = true;
		}else{
			staticGesture.pressButtonTouch = false;
		}
		return MovH;
	}

}
