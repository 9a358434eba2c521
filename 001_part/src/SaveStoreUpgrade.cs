/*
 * Keeps upgrade state for weapons, carrot items and boxes as bit flags in three int arrays, saved
 * in PlayerPrefs under indexed keys. A single instance is reached through SharedInstance. Start
 * fills the name tables that ExitsUpgrade uses to map an object name to an array index, then loads
 * the saved values. SaveUpgrade writes the arrays and notifies PlayerInputs, and DeleteUpgrade
 * clears the stored keys.
 */
using UnityEngine;

public class SaveStoreUpgrade : MonoBehaviour {

    private PlayerInputs playerinputs;
   
    public int[] upgrade = new int[5];
    public string[] weaponsNames;
    public int[] upgradeBoxes;
    public string[] boxName;

    public int[] upgradeCarrots = new int[1];
    public string[] carrotsNames;

    public long result;
    public long result2;
    public long result3;
    public long result4;

    private static SaveStoreUpgrade _instance = null;
    private void Awake()
    {
        // Sized here so the box array has two slots, matching the two box names and the
        // upgradeBox0/upgradeBox1 keys.
        upgradeBoxes = new int[2];    
        _instance = this;
    }
    public static SaveStoreUpgrade SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is found lazily when it is asked for before Awake has run on the
                // scene's instance.
                _instance = FindObjectOfType(typeof(SaveStoreUpgrade)) as SaveStoreUpgrade;
            }
            return _instance;
        }
    }
    void Start () {

        playerinputs = PlayerInputs.SharedInstance;

        weaponsNames = new string[]{
            "Punch",
            "Machete",
            "Carrot Gun",
            "Submachine Corn",
            "Rocket"
        };

        carrotsNames = new string[]{ 
            "Fire Carrot"
        };

        boxName = new string[]{
            "Boxes",
            "WBoxes"
        };

        LoadUpgrade();
    }
    
    // Update is called once per frame
    void Update () {

    }

    public void ExitsUpgrade(string name)
    {
         
        // Las mascaras en binario Disponible, Modificado, Comprado, Utilizando
        byte aux = 0;
        byte b = 0x01;
        byte g = 0x02;
        byte c = 0x04;
        byte a = 0x08;  
        int i = 0;
        // Searches weapons, then carrots, then boxes, with or without the (Clone) suffix that
        // instantiated objects carry. A later match overwrites i, and with no match i stays 0;
        // weaponsNames needs at least as many entries as upgrade.
        for (int l = 0; l < this.upgrade.Length; l++)
        {
             
            if (name == this.weaponsNames[l] || name ==this.weaponsNames[l] + "(Clone)")
            {
                i = l;
            }    
        }
        
         
        for (int l = 0; l < this.upgradeCarrots.Length; l++)
        {
            if (name == this.carrotsNames[l] || name == this.carrotsNames[l] + "(Clone)")
            {
                i = l;
            }
        }

        for (int l = 0; l < this.upgradeBoxes.Length; l++)
        {
            if (name == this.boxName[l] || name == this.boxName[l] + "(Clone)")
            {
                i = l;
            }
        }
        // Reloads from PlayerPrefs, replacing any unsaved values in all three arrays.
        LoadUpgrade();
        Debug.Log("hhhhhhhhhh " + i + "- " + name);
        
        // The category is chosen again by checking the name against each table at index i, weapons
        // first.
        if (name == this.weaponsNames[i] + "(Clone)" || name == this.weaponsNames[i])
        {
            aux = (byte)this.upgrade[i];

        }
        else if (name == this.boxName[i] || name == this.boxName[i] + "(Clone)")
        {
            aux = (byte)this.upgradeBoxes[i];
        }
        else if (name == this.carrotsNames[i] + "(Clone)" || name == this.carrotsNames[i])
        {
            aux = (byte)this.upgradeCarrots[i];
        }
        else
        {
            Debug.Log("Oye no existe el objeto para mirar upgrade");
        }
        // Each result holds the masked bit, not 0 or 1: a stored 5 gives result 1, result2 0,
        // result3 4 and result4 0.
        this.result = (aux & b);
        this.result2 = (aux & g);
        this.result3 = (aux & c);
        this.result4 = (aux & a);
    }
    
    // Guarda los upgrades en los player prefs
    public void SaveUpgrade()
    {
        Debug.Log("Tienda Salvada");
        this.upgrade[0] = upgrade[0];
        this.upgrade[1] = upgrade[1];
        this.upgrade[2] = upgrade[2];
        this.upgrade[3] = upgrade[3];
        this.upgrade[4] = upgrade[4];

        this.upgradeCarrots[0] = upgradeCarrots[0];

        this.upgradeBoxes[0] = upgradeBoxes[0];
        this.upgradeBoxes[1] = upgradeBoxes[1];

        for (int i = 0; i < this.upgrade.Length; i++)
        {
            // There is one key per slot, for example upgradeW0 to upgradeW4 for five weapons.
            PlayerPrefs.SetInt("upgradeW" + i, upgrade[i]);
        }

        for (int i = 0; i < this.upgradeCarrots.Length; i++)
        {
            PlayerPrefs.SetInt("upgradeC" + i, upgradeCarrots[i]);
        }

        for (int i = 0; i < this.upgradeBoxes.Length; i++)
        {
            PlayerPrefs.SetInt("upgradeBox" + i, upgradeBoxes[i]);
        }
        // PlayerInputs is told to refresh after the save; if Start has not cached it yet, only a
        // log line is written.
        if (playerinputs != null) playerinputs.UpdateUpgrade();
        else Debug.Log("noooooo existe el conejo aca");        
    }
     // Carga los upgrades desde los player prefs
    public void LoadUpgrade()
    {
        for (int i = 0; i < this.upgrade.Length; i++)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so unsaved slots load with no flags
            // set.
            this.upgrade[i] = PlayerPrefs.GetInt("upgradeW" + i);
        }

        for (int i = 0; i < this.upgradeCarrots.Length; i++)
        {
            this.upgradeCarrots[i] = PlayerPrefs.GetInt("upgradeC" + i);
        }

        for (int i = 0; i < this.upgradeBoxes.Length; i++)
        {
            this.upgradeBoxes[i] = PlayerPrefs.GetInt("upgradeBox" + i);
        }
    }

    public void DeleteUpgrade()
    {
        // Only the stored keys are removed; the arrays keep their values until LoadUpgrade runs.
        for (int i = 0; i < this.upgrade.Length; i++)
        {
            PlayerPrefs.DeleteKey("upgradeW" + i);
        }

        for (int i = 0; i < this.upgradeCarrots.Length; i++)
        {
            PlayerPrefs.DeleteKey("upgradeC" + i);
        }
        
        for (int i = 0; i < this.upgradeBoxes.Length; i++)
        {
            PlayerPrefs.DeleteKey("upgradeBox" + i);
        }
    }
}
