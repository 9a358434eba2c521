/*
 * A store tab button; its GUITexture name, weapon, carrot or slots, decides which panel it
 * controls. A click first cancels the current selection in storeicon. It then activates its own
 * panel and sends that panel Once and then Ini. It tells the other two tab buttons to Desactivate,
 * hides the other panels, and shows the izq and der arrows only for weapon and slots. At Start the
 * weapon tab selects itself.
 */
using UnityEngine;
using System.Timers;

public class storePrincipalButtons : ImgStore 
{

    public GameObject weapons;
    public GameObject carrot;
    public GameObject slots;

    public GameObject contenedor;
    public GameObject w;
    public GameObject c;
    public GameObject s;

    public GameObject izq;
    public GameObject der;

    public Texture2D normal;
    public Texture2D Over;
    public Texture2D fondoPestaña;

    private storeicon si;

	// Use this for initialization
	void Start () 
    {
        // storeicon must be found here, because every click calls CancelSelection on it.
        si = GameObject.Find("CAMERA STORE").GetComponent<storeicon>();

        // Only a button that has all three panels assigned hides the carrot and slots panels at
        // start; other buttons skip this setup.
        if (weapons != null && carrot!=null && slots!=null)
        {
            if (guiTexture.name == "weapon")
            {
                contenedor.guiTexture.texture = fondoPestaña;
                guiTexture.texture = Over;
                // With RequireReceiver, Unity logs an error if nothing on the panel has the
                // method. Once is sent before Ini.
                weapons.SendMessage("Once", SendMessageOptions.RequireReceiver);
                weapons.SendMessage("Ini", SendMessageOptions.RequireReceiver);
            }

            carrot.SetActive(false);
            slots.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}


    void OnMouseDown()
    {
        // CancelSelection clears the chosen ids and the shop total before the view changes.
        si.CancelSelection();

        if (guiTexture.name == "weapon")
        {
            weapons.SetActive(true);
            weapons.SendMessage("Once", SendMessageOptions.RequireReceiver);
            weapons.SendMessage("Ini", SendMessageOptions.RequireReceiver);

            // c and s are the other two tab buttons; Desactivate puts their normal texture back.
            c.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);
            s.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);

            carrot.SetActive(false);
            slots.SetActive(false);

            izq.SetActive(true);
            der.SetActive(true);

			Debug.Log ("1");
        }

        else if (guiTexture.name == "carrot")
        {
            carrot.SetActive(true);
            carrot.SendMessage("Once", SendMessageOptions.RequireReceiver);
            carrot.SendMessage("Ini", SendMessageOptions.RequireReceiver);

            w.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);
            s.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);
            weapons.SetActive(false);
            slots.SetActive(false);

            izq.SetActive(false);
            der.SetActive(false);

			Debug.Log ("2");
        }

        else if (guiTexture.name == "slots")
        {
            slots.SetActive(true);
            slots.SendMessage("Once", SendMessageOptions.RequireReceiver);
            slots.SendMessage("Ini", SendMessageOptions.RequireReceiver);

            c.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);
            w.SendMessage("Desactivate", SendMessageOptions.RequireReceiver);
            carrot.SetActive(false);
            weapons.SetActive(false);

            izq.SetActive(true);
            der.SetActive(true);

			Debug.Log ("3");
        }

        // The clicked button is highlighted even when its name matches none of the three tabs.
        guiTexture.texture = Over;
        contenedor.guiTexture.texture = fondoPestaña;
    }

    /// <summary>
    /// The other tab buttons call this through SendMessage when a different tab is clicked.
    /// </summary>
    public void Desactivate()
    {
        guiTexture.texture = normal;
    }
}
