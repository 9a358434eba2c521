/*
 * Turns touches on this GUI texture into a normalized direction for a virtual stick. A touch that
 * begins on the texture becomes the watched finger, its movement drags the knob within maxJoyDelta
 * of its rest position and sets Inputx and Inputy, and lifting it resets both. Other scripts poll
 * GetJoyPad.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
	/*
	 * Este "Joystick" es para el control de la posacada en android
	 */

	public Transform 		player;
	
	private Vector3 		oJoyPos;
	private Vector3 		joyDelta;
	private Transform 		joyTrans;
	public float			Inputx, Inputy;

	public float 			playSpeed = 2f;
	
	public float 			maxJoyDelta = 0.05f;
	/// <summary>
	/// Index of the followed touch; 64 means no finger is followed.
	/// </summary>
	public int 				touch2Watch = 64;

	/// <summary>
	/// Static, so this value is shared by every Joystick instance.
	/// </summary>
	public static int		currTouch = 0;

	public Vector2	GetJoyPad ()
	{
		if (Input.touches.Length <= 0) { } else {
			for (int i = 0; i < Input.touchCount; i++) {
				currTouch = i;
			
				if (this.guiTexture.HitTest(Input.GetTouch(i).position))
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began) { OnTouchBegan(); }
					if (Input.GetTouch(i).phase == TouchPhase.Ended) 
					{ OnTouchEndedAnywhere(); }
				}
							
					// This switch runs for every touch, not only those on the texture, so the
					// watched finger keeps steering after sliding off; the handlers ignore any
					// touch other than touch2Watch.
					switch (Input.GetTouch(i).phase) {
					case TouchPhase.Moved:		OnTouchMoveAnywhere();		break;
					case TouchPhase.Canceled:
					case TouchPhase.Ended: 		OnTouchEndedAnywhere(); break;
					}
				
			}
		}
		
		return new Vector2 (Inputx, Inputy);
	
	}
	
	void Start () {
		joyTrans = transform;
		oJoyPos =  joyTrans.position;
	}
	
	void OnTouchBegan () {
		touch2Watch = currTouch;	
	}
	
	void OnTouchMoveAnywhere () 
	{
		if (currTouch == touch2Watch) {
			joyTrans.position = MoveJoystick ();
		}
		
	}
	
	/// <summary>
	/// Positions are in screen fractions. With oJoyPos (0.1, 0.1) and a touch at (0.3, 0.1), x
	/// clamps to 0.15 and the delta (0.05, 0) normalizes to Inputx 1, Inputy 0, so even a small
	/// push gives a full unit value.
	/// </summary>
	Vector3 MoveJoystick ()
	{
		float tempX = Input.GetTouch (touch2Watch).position.x / Screen.width;
		float tempY = Input.GetTouch (touch2Watch).position.y / Screen.height;
	
		Vector3 position = new Vector3 (	Mathf.Clamp (tempX, oJoyPos.x - maxJoyDelta, oJoyPos.x + maxJoyDelta),
											Mathf.Clamp (tempY, oJoyPos.y - maxJoyDelta, oJoyPos.y + maxJoyDelta), 0f);
	
		joyDelta = new Vector3 (position.x - oJoyPos.x, 0, position.y - oJoyPos.y).normalized; 
	
		Inputx = joyDelta.x;
		Inputy = joyDelta.z;
		
		return position;
	
	}
	
	void OnTouchEndedAnywhere () {
		if (currTouch == touch2Watch) {
				joyTrans.position = oJoyPos;
				touch2Watch = 64; // for loop limit not to watch
				Inputx = 0;
				Inputy = 0;
		}
	}
	
	
	  
	
		void ApplyDeltaJoy () {
	}
	
	void OnTouchStayedAnywhere () {
			if (currTouch == touch2Watch) {
				  ApplyDeltaJoy ();
			}
	}
	
	public void resetJoyPad()
	{
		joyTrans.position = oJoyPos;
		touch2Watch = 64; // for loop limit not to watch
		Inputx = 0;
		Inputy = 0;
	}
}
