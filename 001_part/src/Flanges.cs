/*
 * A click sends manager a SetFrame message carrying this tab's id string.
 */
using UnityEngine;

public class Flanges : MonoBehaviour {
    public GameObject manager;
    public string id = "Nombre de la pestana";
    
    void OnMouseDown()
    {   
        manager.SendMessage("SetFrame", id);
    }
}
