/*
 * FireButton reports whether a touch began over its GUITexture in this frame, checking touches in
 * order.
 */
using UnityEngine;

public class fireButtonLogic : MonoBehaviour {
    public int touch2Watch= 64;	

	public bool FireButton () {
        bool pressed = false;
        if (Input.touches.Length > 0)
        {
            for (int i=0; i<Input.touchCount; i++)
            {
                if (guiTexture.HitTest(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        pressed = true;
                        
                    }
                    // A later touch that ends over the button overrides an earlier touch that
                    // began there, so the result depends on touch order.
                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        pressed = false;
                        
                    }
                   
                }
            }
        }
        return (pressed);
    }
}
