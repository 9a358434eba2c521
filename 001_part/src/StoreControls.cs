/*
 * Turns clicks and vertical swipes into SetUp or SetDown messages for the selected frame, with
 * isUp choosing the click direction. HideFrame and ActiveFrame hide or show that frame's parent.
 */
using UnityEngine;

public class StoreControls : MonoBehaviour {
	public bool isUp;
	public GameObject[] frames;
	public int currentFrame;

	private GameObject pos;

	void Start()
	{
		pos=GameObject.Find("PosicionFrame");
	}

	void OnMouseDown()
	{
		if(isUp)
		{
			frames[currentFrame].SendMessage("SetUp");
		}
		else
		{
			frames[currentFrame].SendMessage("SetDown");
		}
	}

	void OnSwipe(SwipeGesture gesture)
	{
		if ( gesture.Direction == FingerGestures.SwipeDirection.Up  )
		{
			frames[currentFrame].SendMessage("SetUp");
		}
		else if ( gesture.Direction == FingerGestures.SwipeDirection.Down  )
		{
			frames[currentFrame].SendMessage("SetDown");
		}	
	}

	public void HideFrame()
	{
		frames[currentFrame].transform.parent.gameObject.SetActive(false);
	}

	public void ActiveFrame()
	{
		frames[currentFrame].transform.parent.gameObject.SetActive(true);
		// ActiveFrame also moves the parent to the PosicionFrame object found in Start, so Start
		// must have run first.
		frames[currentFrame].transform.parent.transform.position=pos.transform.position;
	}
}
