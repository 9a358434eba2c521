/*
 * Dialogue button on a GUITexture: pressing shows the over texture, and releasing restores normal
 * and, by the object's name next, before or skip, sets Conversation's next or before flag or calls
 * End. DisableT shows the inactive texture, and presses are ignored while the texture name matches
 * inactive's.
 */
using UnityEngine;

public class SkipAndNext : MonoBehaviour {
	public Texture2D normal;
	public Texture2D over;
	public Texture2D inactive;
	
	private GameObject cameraText;
	
	// Use this for initialization
	void Start () {
		cameraText = GameObject.Find("CameraText");
		cameraText.GetComponent<Conversation>();
	}
	
	private void OnMouseUp (){
		if(guiTexture.texture.name != inactive.name){
			guiTexture.texture = normal;
			if(guiTexture.name == "next"){
			cameraText.GetComponent<Conversation>().next = true;
			} else if(guiTexture.name == "skip"){
				cameraText.GetComponent<Conversation>().End();
			} else if(guiTexture.name == "before"){
				cameraText.GetComponent<Conversation>().before = true;
			}
		}
	}
	
	private void OnMouseDown () {
		if(guiTexture.texture.name != inactive.name) {
			guiTexture.texture = over;
		}
	}
	
	public void DisableT(){
		guiTexture.texture = inactive;
	}
	
	public void EnabledT(){
		guiTexture.texture = normal;
	}
}
