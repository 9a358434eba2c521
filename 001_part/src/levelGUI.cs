/*
 * Shows or hides the pause-menu GUITextures according to the static pauselevel flag, which any
 * script can set. It also copies that flag into GUIBehaviour.inPause on the same object. OnGUI
 * reapplies the state on every GUI event, so changes to the flag show up at once. The pause, store
 * and rabbitPicture textures are left untouched.
 */
using UnityEngine;

public class levelGUI : MonoBehaviour
{
    public GUITexture pause;
    public GUITexture box;
    public GUITexture continuebut;
    public GUITexture store;
    public GUITexture coins;
    public GUITexture settings;
    public GUITexture exit;
    public GUITexture backgroundpause;
    public GUITexture rabbitPicture;

    public static bool pauselevel=false;

    void Start ()
    {

        // Hiding the menu at Start keeps it from flashing before the first OnGUI call.
        continuebut.enabled = false;
        coins.enabled = false;
        settings.enabled = false;
        exit.enabled = false;
        box.enabled = false;
        backgroundpause.enabled = false;

    } 


    void Update () 
    {

        
    } 

    void OnGUI()
    {
        //show the menu window if the game is paused, else do not show it.
        if (pauselevel == true)
        {
            

            continuebut.enabled = true;

            coins.enabled = true;

            settings.enabled = true;

            exit.enabled = true;

            box.enabled = true;

            backgroundpause.enabled = true;


            // This line requires a GUIBehaviour component on the same GameObject.
            this.gameObject.GetComponent<GUIBehaviour>().inPause = true;
             
        }
        else
        {
            this.gameObject.GetComponent<GUIBehaviour>().inPause = false;
                
            continuebut.enabled = false;
            coins.enabled = false;
            settings.enabled = false;
            exit.enabled = false;
            box.enabled = false;

            backgroundpause.enabled = false;


        }
    }
}
