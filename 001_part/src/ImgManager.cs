using UnityEngine;
using System.Collections;

/// <summary>
/// Scales a GUI texture to a share of the screen every physics step, and can pulse its scale
/// between minSize and maxSize while activated.
/// </summary>
public class ImgManager : MonoBehaviour
{
	/*
	 * "ImgManager" it's a responsible script to manage with the GUI.
	 * 
	 * For any reason this script must be assigned to a GUI texture
	 * and responsible to update the size with the resolution device
	 * and make the animation for the animated textures.
	 * 
	 * Also is on charge to manage some methodos that it's needed
	 * for another scripts,....
	 * 
	 */
	public	bool	isImgSquare;
	public	float	sizePercentX;
	public	float	sizePercentY;
	
	public	bool 	isAnimate;
	public	float	maxSize;
	public	float	amountSpeed;
	public float	time;
	
	private	float 	minSize = 0.0f;
	private	float	currentSize;
	private bool 	isDown;
	private bool 	delay;
	private	bool	activate;
	
	private void FixedUpdate()
	{
		/*
		 * Update the guiTexture size with the resolution value.
		 * 
		 * "SizePercentX" and "SizePercentY" are the percents of image
		 * in axis (x,y)
		 * 
		 */
		float xPixelSize = (Screen.width * sizePercentX) / 100;
		// Sizes are percentages of the screen. For example, sizePercentX 10 on a 1920 pixel wide
		// screen gives 192 pixels.
		float yPixelSize = (Screen.height* sizePercentY) / 100;
		
		if(isImgSquare)
		{
			// Square images take both sides from the width percentage, so they stay square at any
			// aspect ratio. Negative half offsets centre the inset on the object.
			guiTexture.pixelInset= new Rect(-xPixelSize/2,-xPixelSize/2, xPixelSize, xPixelSize);
		}else{
			guiTexture.pixelInset= new Rect(-xPixelSize/2,-yPixelSize/2, xPixelSize, yPixelSize);
		}
		
	}
	
	public void Update()
	{
		/*
		 * if "activate" it's true the image animation activate.
		 * 
		 * This animation it's easy for the timing "time" are the
		 * delay in the start and the delay in the end of the
		 * animation.
		 * 
		 * "amountSpeed" it's the speed of the image. if this value
		 * it's too little we have a too slow anim and otherwise
		 * very little we have a too much fast animation.
		 * 
		 */
		if(isAnimate && activate)
		{
			if(currentSize < maxSize && !isDown)
			{
				// Each frame adds amountSpeed/10000. For example, amountSpeed 50 adds 0.005, so
				// growing from 0 to maxSize 1 takes 200 frames.
				currentSize = currentSize + (amountSpeed/10000);
				if(isImgSquare)
				{
					transform.localScale = new Vector3(currentSize, currentSize, gameObject.transform.localScale.z);
				}
				
			}else if (currentSize >= maxSize && !isDown)
			{
				if(!delay)
				{
					isDown = true;
					delay = true;
				}
			}
			else if(currentSize > minSize && isDown)
			{
				currentSize = currentSize - (amountSpeed/10000);
				if(isImgSquare)
				{
					transform.localScale = new Vector3(currentSize, currentSize, gameObject.transform.localScale.z);
				}
			}else if (currentSize <= minSize && isDown && delay)
			{
				// Clearing delay first makes this branch fire once per cycle, so only one
				// DelayAnim runs. Frames during its wait match no branch and the scale holds at
				// the bottom.
				delay = false;
				StartCoroutine("DelayAnim");
			}
		}
	}
	
	public void Animate()
	{
		//See my Update method.
		activate = true;
		
	}
	
	public void Deanimate()
	{
		//Disable the animation of the image.
		activate = false;
		// Zero scale makes the next Animate grow from minSize.
		currentSize = 0;
		transform.localScale = new Vector3(0, 0, gameObject.transform.localScale.z);
	}
	
	public IEnumerator DelayAnim()
	{
		// When started from Update, isDown is true, so this waits "time" seconds and then lets the
		// image grow again.
		if(!isDown)
		{
			yield return new WaitForSeconds(time);
			isDown = true;
		}else{
			yield return new WaitForSeconds(time);
			isDown = false;
		}
		
		
	}
	
}
