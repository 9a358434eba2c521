/*
 * AndroidButtons returns false in every case, because the loop over touches never changes the
 * flag.
 */
using UnityEngine;

public class TouchLogic : MonoBehaviour {
    public int touch2Watch= 128;	

	public bool AndroidButtons () {
        bool newBoolean = false;
        if (Input.touches.Length > 0)
        {
            for (int i=0; i<Input.touchCount; i++)
            {
            }
        }
        return (newBoolean);
    }
}
