using UnityEngine;
using System;

public class storeicon : MonoBehaviour 
{


    public Texture2D normal;
    public Texture2D yellow;
    public Texture2D green;

    public bool isImgSquare;
    public float sizePercentX;
    public float sizePercentY;

    public int idButton;
    public int idUpgradeNumber;
    public int idObjects;

    public int PRICE;
    SaveStoreUpgrade saveStore;
    Shopping shop;

    /// <summary>
    /// Five entries, and their count sets the outer loop bound when clearing selections. The
    /// strings themselves are never read here.
    /// </summary>
    string[] name= {"PU","CG","SC", "MA", "R"};

	// Use this for initialization
	void Start () 
	{
        saveStore = GameObject.Find("CAMERA STORE").GetComponent<SaveStoreUpgrade>();
        shop = GameObject.Find("CAMERA STORE").GetComponent<Shopping>();

		
        float x = Screen.width * sizePercentX / 100.0f;
        float y = Screen.height * sizePercentY / 100.0f;

        // ExitsUpgrade loads again internally, so this load is repeated. The result of
        // ExitsUpgrade is ignored here.
        saveStore.LoadUpgrade();
        ExitsUpgrade();
    
	}


    public void SetItemStore(int fr, int ob, int up, int price)
    {
        Debug.Log("Coins en store Icon ANTES " + shop.coins +" idObjects " +idObjects + " obj " + idButton +  " upgrade "+idUpgradeNumber);
        PRICE = price;
        // This adds the price to the shop's running total. It does not charge coins; coins are
        // only taken in OkSelection.
        shop.Plus(price);
    }

    void OnGUI()
    {
        GUI.contentColor = Color.black;

        float size;
        // The coin label reads PlayerPrefs on every GUI pass, so it reflects saved coins, not
        // shop.coins.
        string coins = PlayerPrefs.GetInt("coins").ToString();

        size = Screen.width * 0.024f;
        GUI.skin.label.fontSize = (int)size;

        GUI.Label(new Rect((Screen.width - (Screen.width*0.17f)) * 1, (Screen.height *.2f), Screen.width * .5f, Screen.height * .5f),coins);


    }

    /// <summary>
    /// Each saved upgrade value is treated as bit flags 1, 2, 4 and 8. The upgrade exists if
    /// masking one of those bits gives exactly idUpgradeNumber. For example, with a saved value of
    /// 5 and idUpgradeNumber 4, 5 &amp; 4 = 4, so this is true. A saved 0 matches only
    /// idUpgradeNumber 0.
    /// </summary>
    public bool ExitsUpgrade()
    {
        byte pu = 0;

        byte uno = 1;
        byte dos = 2;
        byte tres = 4;
        byte cuatro = 8;
        long resultado, resultado2, resultado3, resultado4;

        bool existe = false;

        saveStore.LoadUpgrade();

        // In this overload, idObjects 3 reads the boxes array and 2 reads nothing, so pu stays 0.
        if (idObjects == 0)
            pu = (byte)saveStore.upgrade[idButton];
        else if (idObjects == 1)
            pu = (byte)saveStore.upgradeCarrots[idButton];
        else if (idObjects == 3)
            pu = (byte)saveStore.upgradeBoxes[idButton];

        resultado = pu & uno; //Comprobacion de que el numero esta ya desbloqueado
        resultado2 = pu & dos;
        resultado3 = pu & tres;
        resultado4 = pu & cuatro;


        if (resultado == idUpgradeNumber || resultado2 == idUpgradeNumber || resultado3 == idUpgradeNumber || resultado4 == idUpgradeNumber )
            existe = true;
        else
            existe = false;



        return existe;
    }



    /// <summary>
    /// This overload overwrites the instance's ids with the arguments before testing. Here
    /// idObjects 3 reads the boxes array, and a bad index only logs and leaves pu at 0.
    /// </summary>
    public bool ExitsUpgrade(int frame, int obj,int upgrade)
    {
        bool existe = false;

        idObjects = frame;
        idButton = obj;
        idUpgradeNumber = upgrade;

        byte pu = 0;
        byte uno = 1;
        byte dos = 2;
        byte tres = 4;
        byte cuatro = 8;

        if (saveStore == null)
            saveStore = GameObject.Find("CAMERA STORE").GetComponent<SaveStoreUpgrade>();

        saveStore.LoadUpgrade();

        long resultado, resultado2, resultado3, resultado4;

        if (idObjects == 0)
        {
            try
            {
                pu = (byte)saveStore.upgrade[idButton];
            }
            catch (Exception)
            {
                Debug.Log("Error");
            }
        }
        else if (idObjects == 1)
        {
            try
            {
                pu = (byte)saveStore.upgradeCarrots[idButton];
            }
            catch (Exception)
            {

                Debug.Log("Error");
            }
        }
        else if (idObjects == 3)
        {
            try
            {
                pu = (byte)saveStore.upgradeBoxes[idButton];
            }
            catch (Exception)
            {

                Debug.Log("Error");
            }
        }
        
       
        resultado = pu & uno; //Comprobacion de que el numero esta ya desbloqueado
        resultado2 = pu & dos;
        resultado3 = pu & tres;
        resultado4 = pu & cuatro;

        if (resultado == idUpgradeNumber || resultado2 == idUpgradeNumber || resultado3 == idUpgradeNumber || resultado4 == idUpgradeNumber)
        {
            existe = true;

        }

        return existe;
    }
    void IfCancel()
    {
        byte pu = 0;

        byte uno = 1;
        byte dos = 2;
        byte tres = 4;
        byte cuatro = 8;

        saveStore.LoadUpgrade();

        if (idObjects == 0) //Si es corral o si es zanahoria
            pu = (byte)saveStore.upgrade[idButton];
        else if (idObjects == 1)
            pu = (byte)saveStore.upgradeCarrots[idButton];
        else if (idObjects == 3)
            pu = (byte)saveStore.upgradeBoxes[idButton];

        long resultado = pu & uno; //Comprobacion de que el numero esta ya desbloqueado
        long resultado2 = pu & dos;
        long resultado3 = pu & tres;
        long resultado4 = pu & cuatro;


        // Only an upgrade not bought (no masked result equals idUpgradeNumber, the opposite of
        // ExitsUpgrade) goes back to normal and selectable.
        if (resultado != idUpgradeNumber && resultado2 != idUpgradeNumber && resultado3 != idUpgradeNumber && resultado4 != idUpgradeNumber)
        {
            Debug.Log("result1" + resultado);
            Debug.Log("result1" + idUpgradeNumber);
            if (guiTexture.name != "okButton" && guiTexture.name != "cancelButton" )
            {
                guiTexture.texture = normal;
                tag = "upgradeStore";
            }
        }
 
    }

    public void CancelSelection()
    {
        idObjects = 0;
        idButton = 0;
        idUpgradeNumber = 0;

        shop.ResetTotal();
        

        // This runs name.Length × 3 = 15 searches, and each one untags the first object still
        // tagged "upgradeClick". So at most 15 selected items are cleared.
        for (int t = 0; t < name.Length; t++)
        {
            for (int y = 0; y < 3; y++)
            {
                GameObject itemUpgrade;

                itemUpgrade = GameObject.FindWithTag("upgradeClick");
                if (itemUpgrade != null)
                {
                    if (itemUpgrade.tag == "upgradeClick")
                    {
                        itemUpgrade.tag = "Untagged";
                        itemUpgrade.GetComponent<Upgrade>().Deseleccionar();
                    }


                }
            }
        }



    }


    //Tenemos que comunicarnos con cada item
    //Al darle OK si tenemos Dinero seteamos el establo que queramos de tipo ALl o el que queramos
    //Si no tenemos dinero le enviamos un aviso
    public void OkSelection(int frame, int obj, int upgrade)
    {
        //seteamos los valores con los que traemos
        idObjects = frame;
        idButton = obj;
        idUpgradeNumber = upgrade;

        // Coins are refreshed from PlayerPrefs before comparing, so an out-of-date shop.coins
        // value cannot allow a purchase.
        shop.coins = PlayerPrefs.GetInt("coins");

        Debug.Log("Coins en store Icon " + shop.coins + " frame " + idObjects + " obj " + idButton + " upgrade " + idUpgradeNumber + "ShopT "+ shop.total);
        if (shop.coins >= shop.total) //si me lleva lo que vale el objto que tengo, monedas es mas grande
        {
            shop.GetCoins();
            if (idObjects == 0) //Es corral
                saveStore.upgrade[idButton] += idUpgradeNumber;
            else if (idObjects == 1) //Zanahoria
                saveStore.upgradeCarrots[idButton] += idUpgradeNumber;
            else if (idObjects == 3)
            {
                Debug.Log("Boxes " + idButton);

                saveStore.upgradeBoxes[idButton] += idUpgradeNumber;
            }
            else if (idObjects == 2) //Coins: upgrades 1, 2 and 4 are the billing inventory's packs 1, 2 and 3
                ((UnibillNiceStore)FindObjectOfType(typeof(UnibillNiceStore))).BuyObject(Unibiller.AllPurchasableItems[idUpgradeNumber / 2].Id);

            // The save happens before the items are reset, so the purchase is stored even if a
            // tagged item has no Upgrade component.
            saveStore.SaveUpgrade();

            for (int t = 0; t < name.Length; t++)
            {
                for (int y = 0; y < 3; y++)
                {

                    GameObject itemUpgrade;

                    itemUpgrade = GameObject.FindWithTag("upgradeClick");
                    if (itemUpgrade != null)
                    {

                        itemUpgrade.tag = "Untagged";
                        itemUpgrade.GetComponent<Upgrade>().Deseleccionar();
                        //Colocamos la mejora en no mejorable cuando se compra la tuya
                        itemUpgrade.GetComponent<Upgrade>().Vendido();

                    }
                }
            }

            
        }
        else
            Debug.Log("No hay Plata, TRABAJE");  



    }


}
