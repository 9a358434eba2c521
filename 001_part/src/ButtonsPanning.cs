/*
 * Drives a GUITexture button. Pressing shows the over texture; releasing either loads the main
 * menu, closes the credits camera, or steps the camera's Panning according to the button object's
 * name.
 */
using UnityEngine;

public class ButtonsPanning : MonoBehaviour {

    public Texture2D normal;
    public Texture2D over;
    public Texture2D inactive;
  
    public bool isFinal;
	public bool isCredits;
    GameObject cameraPanning;

	// Use this for initialization
	void Start () {
        if (!isFinal&&!isCredits){
            // Falls back to Main Camera when no CameraPanning object exists. Only ordinary panning
            // buttons look it up, because final and credits buttons never use it.
            cameraPanning = GameObject.Find("CameraPanning") ?? GameObject.Find("Main Camera");
            Panning p = cameraPanning.GetComponent<Panning>();
        }

	}
    //OnClick
    void OnMouseUp(){

        // A button counts as inactive only by its current texture name, so DisableP blocks clicks
        // until EnabledP restores the normal texture.
        if(guiTexture.texture.name != inactive.name){

            if (isFinal == true) {
			
                Application.LoadLevel("MainMenu");
            }
            else if(isCredits == true)
            {
                Destroy(GameObject.Find("Main Camera(Creditos)"));
            }
            else if (isFinal == false && isCredits == false) {
                guiTexture.texture = normal;
			
                if (guiTexture.name == "nextPanning") {
                    cameraPanning.GetComponent<Panning>().Wait();
                }
                else if (guiTexture.name == "beforePanning") {
                    cameraPanning.GetComponent<Panning>().Before();
                }
                else if (guiTexture.name == "skipPanning") {
                    cameraPanning.GetComponent<Panning>().End();
                }
            }
        }
		
    }

    void OnMouseDown(){
        if(guiTexture.texture.name != inactive.name){
            guiTexture.texture = over;
        }
    }

    public void DisableP(){
        guiTexture.texture = inactive;
    }

    public void EnabledP(){
        guiTexture.texture = normal;
    }
}
