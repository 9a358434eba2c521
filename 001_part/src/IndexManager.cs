/*
 * Turns gestures into store actions: an up or down swipe over a selected object sends manager
 * UpIndex or DownIndex, and a tap on an object with a StoreButton calls its Buy.
 */
using UnityEngine;

public class IndexManager : MonoBehaviour {
    public GameObject manager;

    void OnSwipe( SwipeGesture gesture )
    {
        if(gesture.Selection)
        {
            if(gesture.Direction == FingerGestures.SwipeDirection.Up)
            {
                manager.SendMessage("UpIndex");
            }
            else if(gesture.Direction == FingerGestures.SwipeDirection.Down)
            {
                manager.SendMessage("DownIndex");
            }
        }
    }
    
    void OnTap( TapGesture gesture )
    {
        if(gesture.Selection && gesture.Selection.GetComponent<StoreButton>())
        {
            gesture.Selection.GetComponent<StoreButton>().Buy();
        }
    }
}
