/*
 * A store confirm button that acts only after SetEnable has armed it. When armed, a press reads
 * the current object, button and upgrade ids from the storeicon on CAMERA STORE and passes them to
 * OkSelection. It then zeroes the Shopping total, disarms itself and shows the pressed texture.
 * SetDisable disarms it without acting.
 */
using UnityEngine;

public class OkCancleStore : ImgStore {
    public bool isOk;
    public Texture2D disp, onPress, noDisp;

    private storeicon si;
    private int idObjects, pos, upgrade;
    private bool setTexture;
    private Shopping shop;
    private GameObject button;

    private bool isActive;

    // Use this for initialization
    void Start()
    {
        isActive = false;
        guiTexture.texture = noDisp;
        // Start needs an object named CAMERA STORE with both storeicon and Shopping components; if
        // Find returns null, the GetComponent calls throw.
        si = GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
		shop = GameObject.Find("CAMERA STORE").GetComponent<Shopping>();
		shop.total = 0;
    }

    void OnMouseDown()
    {
        if (isActive)
        {
            idObjects = si.idObjects;
            pos = si.idButton;
            upgrade = si.idUpgradeNumber;
            si.OkSelection(idObjects, pos, upgrade);
            shop.total = 0;
            isActive = false;
            guiTexture.texture = onPress;
        }
    }

    /// <summary>
    /// Both branches restore noDisp, so after a press the button looks unavailable.
    /// </summary>
    void OnMouseUp()
    {
        if (isActive)
        {
            guiTexture.texture = noDisp;
        }
        else
        {
            guiTexture.texture = noDisp;   
        }
    }

    public void SetEnable()
    {
        isActive = true;
        guiTexture.texture = disp;
    }

    public void SetDisable()
    {
        isActive = false;
        guiTexture.texture = noDisp;
    }

    public void SetButton(GameObject but)
    {
        button = but;
    }
}
