/*
 * Logs the object's name whenever a touch begins inside its GUITexture, checking every active
 * touch each frame.
 */
using UnityEngine;

public class TouchButtonBehaviour: MonoBehaviour {

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
     if (Input.touches.Length > 0)
        {
            // Several fingers can start on the button in the same frame, and each one is logged.
            for (int i=0; i<Input.touchCount; i++)
            {
                if (guiTexture.HitTest(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        Debug.Log("this touch has begun " + name);
                    }
                }
            }
        }
    }
}
