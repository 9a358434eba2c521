using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
	public int rowFrameStart=0; // the a row in the main texture, the user is idle
	public int colFrameStart; // this initialitza the column
	public GameObject cuboTextura;
	
	public int columns = 6;
	public int rows = 1;
	
	public float framesPerSecond = 8f;
	
	public int totalFrames=1;

	
	// Use this for initialization
	void Start ()
	{	
		// Shows one frame of a 6-column sheet: 0.166 is about 1/6 of the width.
		cuboTextura.renderer.material.mainTextureScale = new Vector2(0.166f,1);
		// Offset 0.664 is four frame widths, the fifth column.
		cuboTextura.renderer.material.mainTextureOffset = new Vector2(0.664f,1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		 
	}
	
	public void walk()
	{
	}
	public void jump()
	{}
	public void idle()
	{}
	public void die()
	{}
	
}
