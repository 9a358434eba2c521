/*
 * Swaps the material texture to on while hovered and back to off after, and a click sends manager
 * DownIndex when isUp is set, else UpIndex.
 */
using UnityEngine;


public class ButtonUpDown : MonoBehaviour {	
	public bool isUp;
	public Texture2D on;
	public Texture2D off;
	public GameObject manager;
	
	private void OnMouseEnter()
    {
        gameObject.renderer.material.mainTexture = on;
    }

    private void OnMouseExit()
    {
        gameObject.renderer.material.mainTexture = off;
    }
    private void OnMouseDown()
    {
		if(isUp)
		{
			manager.SendMessage("DownIndex");
		}
		else
        {
			manager.SendMessage("UpIndex");
        }
    }
}
