/*
 * Arrow button for the store. A click steps the list of the first active panel (weapons, then
 * carrot, then slots), rightwards when isDer is set and leftwards otherwise, and shows the over
 * image while pressed.
 */
using UnityEngine;

public class FlechaIzDer : ImgStore {
	public bool isDer;
	public Texture2D normal;
	public Texture2D over;
	public GameObject weapons, carrot, slots;
	void OnMouseDown(){
		if(isDer){
			if(weapons.activeSelf) weapons.GetComponent<ManagerIDObjects>().OrderR();
			else if(carrot.activeSelf) carrot.GetComponent<ManagerIDObjects>().OrderR();
			else if(slots.activeSelf) slots.GetComponent<ManagerIDObjects>().OrderR();
	
		}
		else{
			 if(weapons.activeSelf) weapons.GetComponent<ManagerIDObjects>().OrderL();
			 else if(carrot.activeSelf) carrot.GetComponent<ManagerIDObjects>().OrderL();
			 else if(slots.activeSelf) slots.GetComponent<ManagerIDObjects>().OrderL();
		}
		guiTexture.texture = over;
	}
	void OnMouseUp(){
		// Releasing restores the normal image.
		guiTexture.texture = normal;
	}

}
