/*
 * A button that sizes itself as a percentage of the screen and closes the current tutorial when
 * released. Releasing it clears the dialogue and pause flags, turns player input back on and hides
 * the panning background. It then removes the skip buttons and destroys itself.
 */
using UnityEngine;

public class skiptutorial : MonoBehaviour 
{
	public Texture2D normal;
	public Texture2D over;
	public bool isImgSquare;
	public float sizePercentX;
	public float sizePercentY;
	public bool isTheFirst;
	public GameObject[] tutos;
	// Use this for initialization
	void Start () 
	{
		
		// For example, a 1000-pixel-wide screen with sizePercentX 20 gives x 200, which makes a
		// square inset of (-100, -100, 200, 200) centred on the anchor.
		float x=Screen.width * sizePercentX / 100.0f;
		float y=Screen.height * sizePercentY / 100.0f;
		
		if(isImgSquare)
		{
			guiTexture.pixelInset = new Rect(-x/2, -x/2, x, x);
		}
		else
		{
			guiTexture.pixelInset = new Rect(-x/2, -y/2, x, y);
			
		}
		
	}
	void OnMouseUp ()	
	{
		GameObject.Find ("Main Camera").GetComponent<GUIBehaviour> ().inDialogue = false;
		GameManager.pausegame = false;
		
		
		GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = true;
		
		guiTexture.texture = normal;
		GameObject.Find("panningBackground").SetActive(false);
		
		// The first tutorial also hides the icon named Tuturial and removes the single-skip
		// button.
		if (isTheFirst == true)
		{
			GameObject[] icontutorials = GameObject.FindGameObjectsWithTag("iconplay");
			
			foreach(GameObject icon in icontutorials)
			{
				
				if(icon.name == "Tuturial")
				{
					icon.SetActive(false);
				}
			}
			
			GameObject justATuto = GameObject.Find("skipTutorial(Clone)");
			
			if(justATuto != null)
			{
				Destroy(justATuto);
			}
			
			
		}
		GameObject skipAll = GameObject.Find("skipAllTutorials(Clone)");
		if(skipAll != null)
		{
			Destroy (skipAll);
		}
		
		Destroy(this.gameObject);
	}
	void OnMouseDown()  
	{
		
		// The pressed texture stays until release, when OnMouseUp restores the normal one.
		guiTexture.texture = over;
	}
}
