/*
 * Clicking makes this frame's id the current frame of every StoreControls under manager, hiding
 * the old frame and showing the new one.
 */
using UnityEngine;

public class SelectFrame : MonoBehaviour {
	public int id;
	public GameObject manager;
	public StoreControls[] controls;

	private bool send;

	void Start()
	{
		controls=manager.GetComponentsInChildren<StoreControls>();
	}

	void OnMouseDown()
	{
		foreach(StoreControls sc in controls)
		{
			// HideFrame goes out once, before any currentFrame changes, so it hides the previous
			// frame.
			if(!send)
			{
				sc.SendMessage("HideFrame");
				send=true;
			}
			sc.currentFrame=id;
		}

		if(send)
		{
			controls[0].SendMessage("ActiveFrame");
			send=false;
		}

	}

}//Fin SelectFrame
