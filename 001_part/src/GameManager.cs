/*
 * Runs one level. On Start it sizes the orthographic camera for the platform and applies a pending
 * level reset. It then restores checkpoint progress from PlayerPrefs and spawns the player at the
 * start point. It points the camera and the enemies not yet passed at the new player, then seeds
 * the GUI from the player's components. During play, other scripts push life, score, coins, ammo
 * and weapon or carrot names through the small update methods, which only forward values to the
 * GUI component. checkPointUpdate moves the start point to the player and calls save; load reads
 * back the same keys, so key names must stay paired between the two, and Update maps the static
 * pausegame flag onto Time.timeScale.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	#region Player and Gui
		public GameObject player;
		/// <summary>
		/// Respawn point: load overwrites its position with the saved checkpoint and
		/// checkPointUpdate moves it to the player, so its position is what gets persisted.
		/// </summary>
		public GameObject puntoInicio;
		/// <summary>
		/// Written as "LevelIs" on save and compared with the stored "nextLevel" in UnlockLevel.
		/// </summary>
		public int levelnumber = 1;
		public GameObject puntoFinal;
		/// <summary>
		/// Instance created from the player prefab in SpawnPlayer; the component fields below are
		/// read from it, so they stay null until Start has spawned it.
		/// </summary>
		private GameObject tempPlayer;
		private GameCamera cam;
		private GUIBehaviour gameGUI;
		private PlayerInputs playerInputs;
		private PlayerPhysics playerPhysics;
		private BasicWeaponBehaviour basicWeaponBehaviour;
		private BasicWeaponBehaviour basicWeaponBehaviour2;
		private BasicCarrotBehaviour basicCarrotBehaviour;
		private SaveStoreUpgrade saveStoreUpgrade;
	#endregion
	#region Enemies
	/// <summary>
	/// Enemies in the order the player reaches them: an index below PArrive counts as already
	/// passed, so it is disabled on load and gets no messages.
	/// </summary>
	public GameObject[] enemy;
		[HideInInspector]
		public int aCount;
        [HideInInspector]
        public int aCount2;
        [HideInInspector]
		public string[] namesWeapons;
        [HideInInspector]
        public string[] namesRangeWeapons;
		[HideInInspector]
		public string[] namesCarrots;
        [HideInInspector]
        public int bCount;
        /// <summary>
        /// Number of saves made, persisted as "playercome". Example: after two saves PArrive is 2,
        /// so a reload disables enemies 0 and 1, and only enemies from index 2 on receive the
        /// spawned player.
        /// </summary>
        [HideInInspector]
        public int PArrive;
        /// <summary>
        /// The slot fields hold a 1-based index into the player's weapon or carrot list, set to i +
        /// 1 for an item found at index i. They start at -2, and load replaces them with stored
        /// values, which read as 0 when the key is missing. A weapon not found in a scan keeps its
        /// previous value, while carrot slots are zeroed first; the getA... fields hold that
        /// weapon's weaponAmmo instead of a slot.
        /// </summary>
        [HideInInspector]
        public int getPunch = -2;
        [HideInInspector]
		public int getCarrotGun = -2;
        [HideInInspector]
        public int getACarrotGun = -2;
        [HideInInspector]
        public int getSubmachineCorn = -2;
        [HideInInspector]
        public int getASubmachineCorn = -2;
        [HideInInspector]
		public int getMachete = -2;
		[HideInInspector]
		public int getRocket = -2;
        [HideInInspector]
        public int getARocket = -2;
		[HideInInspector]
		public int getFireCarrot = -2;
		[HideInInspector]
		public int getHulkCarrot = -2;
		[HideInInspector]
		public int getIceCarrot = -2;
		[HideInInspector]
		public int getElectricCarrot = -2;
        [HideInInspector]
        public int thisLevelIs;
        [HideInInspector]
        public int nextLevel;
        #endregion
        #region Camera position
            private Vector3 camInitialPosition;
	#endregion
	#region Some Data
		private static bool isSound;
		[HideInInspector]
		public static bool pausegame;
		/// <summary>
		/// Resized to enemy.Length in Start before load, because save and load index it once per
		/// enemy.
		/// </summary>
		private int[] activo = new int[1];
		private int coins; //Money player get.
		private int myScore;
		private int myLive;
	#endregion
	private string LevelName = "name";
	private static GameManager _instance = null;

	//When this object is inicializated.			
	void Awake()
	{
		// The most recently awakened GameManager becomes the shared instance.
		_instance = this;
	}

	public static GameManager SharedInstance
	{
		get {
			// Falls back to a scene search when read before any Awake has run; it stays null if
			// the scene has no GameManager.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return _instance;
		}
	}

    void Start () {
		 // Camera size depends on the platform: 4.57 on iOS when ChekGeneration returns true, 5.57
		 // off iOS, and left as set in the scene for other iOS devices.
		 if(player)
		{
			player.GetComponent<InputManager>().ValidarPlataforma();
			bool ios = player.GetComponent<InputManager>().isIphone;
			if(ios)
            {
				bool iphone = player.GetComponent<InputManager>().ChekGeneration();
				if(iphone)
				{
					gameObject.camera.orthographicSize = 4.57f;
					Debug.Log("Como es iphone zoom");
				}
					
			}
			else
			{
				gameObject.camera.orthographicSize = 5.57f;
			}
		}
		// A stored 1 requests a wipe of this level's checkpoint data; writing 2 afterwards keeps
		// the wipe from repeating on the next Start.
		int Save = 0;
		Save = PlayerPrefs.GetInt("security");
		if (Save == 1)
		{
			ResetLevel();
			Save = 2;
			PlayerPrefs.SetInt("security", Save);
		}
		activo = new int[enemy.Length];
        // load runs before SpawnPlayer so puntoInicio already holds the restored checkpoint when
        // the player is instantiated.
        load() ;
        // Must be fetched before SpawnPlayer, which calls cam.SetTarget.
        cam = GetComponent<GameCamera>();
		gameGUI = GetComponent<GUIBehaviour>();
        SpawnPlayer();
		playerInputs = tempPlayer.GetComponent<PlayerInputs>();
		playerPhysics = tempPlayer.GetComponent<PlayerPhysics>();
		basicWeaponBehaviour = tempPlayer.GetComponentInChildren<BasicWeaponBehaviour>();
		basicCarrotBehaviour = tempPlayer.GetComponentInChildren<BasicCarrotBehaviour>();
		saveStoreUpgrade = tempPlayer.GetComponentInChildren<SaveStoreUpgrade>();
        gameGUI.PlayerLife = playerPhysics.playerLife;
		gameGUI.WeaponName = basicWeaponBehaviour.weaponName;
		gameGUI.CarrotName = basicCarrotBehaviour.carrotName;
        gameGUI.AmmountOfCoins = playerPhysics.ammountOfCoins;
    }
    
    private void SpawnPlayer()
	{
		// The spawn uses puntoInicio as load left it, which is the saved checkpoint when one
		// exists.
		Vector3 PuntoI = puntoInicio.transform.position;
		tempPlayer = Instantiate(player,PuntoI , Quaternion.identity) as GameObject;
		cam.SetTarget(tempPlayer.transform);
        // The two conditions together pick indexes i >= PArrive. Example: with 5 enemies and
        // PArrive 2, enemies 2, 3 and 4 receive SetSpawnObjective; with PArrive 5, none do.
        for (int i = 0; i < enemy.Length; i++)
        {
            if (PArrive < enemy.Length)
            {
                if (PArrive - i <= 0)
                {
                    enemy[i].SendMessage("SetSpawnObjective", tempPlayer, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void SetAudioEnemy(bool active)
    {
        // Uses the same selection as SpawnPlayer, so only enemies not yet passed have their audio
        // switched.
        for (int i = 0; i < enemy.Length; i++)
        {
            if (PArrive < enemy.Length)
            {
                if (PArrive - i <= 0)
                {
                    enemy[i].SendMessage("SetAudio", active);
                }
            }
        }
    }

	public void PlayerGetsHurt(int ammountOfHurt) //Set life to real time.
	{
		// The argument replaces the GUI life value rather than being subtracted from it.
		gameGUI.PlayerLife = ammountOfHurt;
	}

	public void restartPlayer() //Try to restart level. Restart sended.
	{
		// Reloading the scene reruns Start, which calls load, so the player reappears at the last
		// saved checkpoint with the saved inventory slots.
		LevelName = Application.loadedLevelName; //Name
		Application.LoadLevel(LevelName); //Load
		transform.position = camInitialPosition; //Load old camera position
	}

	public void checkPointUpdate() //Check point, like a autosave.
	{
		// The start point must move first because save writes puntoInicio's position, not the
		// player's.
		puntoInicio.transform.position = tempPlayer.transform.position;
        camInitialPosition = transform.position;
		save ();
	}

	//New Update for Wood Santa!
	public void updateLifes(int life)
	{
		gameGUI.ammountOfLifes = life;
	}

	//Update score.
	public void updateScore(int score)
	{
		gameGUI.ammountOfScore = score;
	}

	//Update Cois.
	public void updateCoins(int coins)
	{
		// Like the other update and show methods, this only forwards the value to the GUI
		// component, which draws it.
		gameGUI.AmmountOfCoins = coins;
	}

	//Update ammount of ammo.
	public void updateAmmo(int ammo)
	{
		gameGUI.weaponAmmo = ammo; 
	}

	//Update weapon name.
	public void updateWeapon(string nWeapon)
	{
		gameGUI.WeaponName = nWeapon;
	}

    //Update weapon name.
    public void updateWeapon2(string nWeapon)
    {
        gameGUI.RangeWeaponName = nWeapon;
    }

    //Show ammo
    public void showAmmo(bool doShow)
	{
		gameGUI.showAmmo = doShow;
	}

	//Update carrot
	public void UpdateCarrot(string nCarrot)
	{
		gameGUI.CarrotName = nCarrot;
		// Also reveals and tints the carrot bar for the new carrot.
		SetColorCarrot(nCarrot);
	}

	//Show Debuff.
	public void ShowCarrot(bool doShow)
	{
		gameGUI.showCarrot = doShow;
	}

	//Show Special Weapon, Aka Range weapon.
	public void ShowRange(bool doShow)
	{
		gameGUI.showRange = doShow;
	}

    //Change weapon/carrot name.
    public void Change()
    {
        gameGUI.ChangeName();
    }

    void Update () {
		//Allow stop game time.
        if (pausegame)
        {
            // A time scale of 0 freezes physics and time-scaled movement while paused.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void ExistWeaponsAndCarrots()
    {
        // Rebuilds the name arrays from the player's current lists, then matches instance names
        // carrying "(Clone)" to record slots. If a name appears twice, the later index wins.
        aCount = playerInputs.weapons.Count;
        aCount2 = playerInputs.weapons2.Count;
        bCount = playerInputs.carrots.Count;
        namesWeapons = new string[aCount];
        namesRangeWeapons = new string[aCount2];
        namesCarrots = new string[bCount];
        for (int i = 0; i < aCount; i++)
        {
            namesWeapons[i] = playerInputs.weapons[i].name;
            if(namesWeapons[i] == "Punch(Clone)")
            {
               getPunch = (i + 1);
            }
            if (namesWeapons[i] == "Machete(Clone)")
            {
                getMachete = (i + 1);
            }
        }

        for (int c = 0; c < aCount2; c++)
        {
            namesRangeWeapons[c] = playerInputs.weapons2[c].name;
            if (namesRangeWeapons[c] == "Carrot Gun(Clone)")
            {
                getCarrotGun = (c + 1);
                // Besides the slot, the weapon's current ammo is copied so save can persist it.
                basicWeaponBehaviour2 = playerInputs.weapons2[c].GetComponent<BasicWeaponBehaviour>();
                getACarrotGun = basicWeaponBehaviour2.weaponAmmo;
            }
            if (namesRangeWeapons[c] == "Submachine Corn(Clone)")
            {
                getSubmachineCorn = (c + 1);
                basicWeaponBehaviour2 = playerInputs.weapons2[c].GetComponent<BasicWeaponBehaviour>();
                getASubmachineCorn = basicWeaponBehaviour2.weaponAmmo;
            }
            if (namesRangeWeapons[c] == "Rocket(Clone)")
            {
                getRocket = (c + 1);
                basicWeaponBehaviour2 = playerInputs.weapons2[c].GetComponent<BasicWeaponBehaviour>();
                getARocket = basicWeaponBehaviour2.weaponAmmo;
            }
        }

        // A carrot used up holds no slot any more (else its last saved slot brings it back)
        getFireCarrot = getHulkCarrot = getIceCarrot = getElectricCarrot = 0;
        for (int b = 0; b < bCount; b++)
        {
            namesCarrots[b] = playerInputs.carrots[b].name;
            if (namesCarrots[b] == "Fire Carrot(Clone)")
            {
                getFireCarrot = (b + 1);
            }
            if (namesCarrots[b] == "Hulk Carrot(Clone)")
            {
                getHulkCarrot = (b + 1);
            }
            if (namesCarrots[b] == "Ice Carrot(Clone)")
            {
                getIceCarrot = (b + 1);
            }
            if (namesCarrots[b] == "Electric Carrot(Clone)")
            {
                getElectricCarrot = (b + 1);
            }
        }
    }

    public void save()
    {
        // Scanning first makes the slot and ammo values reflect the current inventory.
        ExistWeaponsAndCarrots();
		PlayerPrefs.SetFloat("positionplayerx", puntoInicio.transform.position.x);
        // Y is stored one unit above the start point, so the restored spawn sits one unit higher
        // than where the checkpoint was taken.
        PlayerPrefs.SetFloat("positionplayery", puntoInicio.transform.position.y + 1);
        PlayerPrefs.SetFloat("positionplayerz", puntoInicio.transform.position.z);
        PlayerPrefs.SetInt("coins", playerPhysics.ammountOfCoins);
        PlayerPrefs.SetInt("score", playerPhysics.ammountOfScore);
        //For rescue if the enemie put off.
        for (int i = 0; i < enemy.Length; i++)
        {
            PlayerPrefs.SetInt("enemy" + i, activo[i]);
        }
        PlayerPrefs.SetInt("NumberListWeapons", aCount);
        PlayerPrefs.SetInt("NumberListWeapons2", aCount2);
        PlayerPrefs.SetInt("NumberListCarrots", bCount);
        PlayerPrefs.SetInt("SP", getPunch);
        PlayerPrefs.SetInt("SCG", getCarrotGun);
        PlayerPrefs.SetInt("SSC", getSubmachineCorn);
        PlayerPrefs.SetInt("SM", getMachete);
        PlayerPrefs.SetInt("SR", getRocket);
        PlayerPrefs.SetInt("ammoCG", getACarrotGun);
        PlayerPrefs.SetInt("ammoSC", getASubmachineCorn);
        PlayerPrefs.SetInt("ammoR", getARocket);
        PlayerPrefs.SetInt("SFireCarrot", getFireCarrot);
        PlayerPrefs.SetInt("SHulkCarrot", getHulkCarrot);
        PlayerPrefs.SetInt("SIceCarrot", getIceCarrot);
        PlayerPrefs.SetInt("SElectricCarrot", getElectricCarrot);
        //Where i am?
        thisLevelIs = levelnumber;
        PlayerPrefs.SetInt("LevelIs", thisLevelIs);
        //Guarda cuantos han llegado
        PArrive++;
        PlayerPrefs.SetInt("playercome", PArrive);
        Debug.Log("se guardo"); 
    }
    public void load()
    {
        //para iniciar
        thisLevelIs = PlayerPrefs.GetInt("LevelIs");
        nextLevel = PlayerPrefs.GetInt("nextLevel");

        PArrive = PlayerPrefs.GetInt("playercome");
        aCount = PlayerPrefs.GetInt("NumberListWeapons");
        aCount2 = PlayerPrefs.GetInt("NumberListWeapons2");
        bCount = PlayerPrefs.GetInt("NumberListCarrots");

        // Position is restored only when the stored x is non-zero, so a checkpoint saved at
        // exactly x = 0 is treated as no save.
        if (PlayerPrefs.GetFloat("positionplayerx") != 0) //Ya se guardo una vez entonces recupera ultima posicion de checkpoint
        {
            puntoInicio.transform.position = new Vector3(PlayerPrefs.GetFloat("positionplayerx"),
                                                         PlayerPrefs.GetFloat("positionplayery"),
                                                         PlayerPrefs.GetFloat("positionplayerz"));
        }

        // Score and coins go into PlayerPhysics static fields rather than an instance, because
        // load runs before the player is spawned.
        PlayerPhysics.scoreforsave = PlayerPrefs.GetInt("score");
        PlayerPhysics.coinsforsave = PlayerPrefs.GetInt("coins");
        for (int i = 0; i < enemy.Length; i++)
        {
            activo[i] = PlayerPrefs.GetInt("enemy" + i);
            // Enemies with an index below PArrive are deactivated. Example: PArrive 3 turns off
            // enemies 0, 1 and 2.
            if (PArrive>i && PArrive != 0)
            {
                enemy[i].SetActive(false);
            }
        }
        
        getPunch = PlayerPrefs.GetInt("SP");
        getCarrotGun = PlayerPrefs.GetInt("SCG");
        getSubmachineCorn = PlayerPrefs.GetInt("SSC");
        getMachete = PlayerPrefs.GetInt("SM");
        getRocket = PlayerPrefs.GetInt("SR");
        getACarrotGun = PlayerPrefs.GetInt("ammoCG");
        getASubmachineCorn = PlayerPrefs.GetInt("ammoSC");
        getARocket = PlayerPrefs.GetInt("ammoR");
        getFireCarrot = PlayerPrefs.GetInt("SFireCarrot");
        getHulkCarrot = PlayerPrefs.GetInt("SHulkCarrot");
        getIceCarrot = PlayerPrefs.GetInt("SIceCarrot");
        getElectricCarrot = PlayerPrefs.GetInt("SElectricCarrot");

        // The camera, which is this object, jumps to the restored start point.
        camInitialPosition = puntoInicio.transform.position;
        transform.position = camInitialPosition;

        if (namesCarrots.Length > 0)
        {
            Debug.Log("En carga = " + namesCarrots[0]);
        }
    }

    /// <summary>
    /// Wipes the checkpoint, enemy, inventory, coin, score and unlock keys written here, plus
    /// several keys that this class never writes.
    /// </summary>
    public void delete()
    {
        PlayerPrefs.DeleteKey("playercome"   );
        PlayerPrefs.DeleteKey("positionplayerx");
        PlayerPrefs.DeleteKey("positionplayery");
        PlayerPrefs.DeleteKey("positionplayerz"); 
        for (int i = 0; i < enemy.Length; i++)
        {
            PlayerPrefs.DeleteKey("enemy"+i);
        }
        PlayerPrefs.DeleteKey("NumberListWeapons");
        PlayerPrefs.DeleteKey("NumberListWeapons2");
        PlayerPrefs.DeleteKey("NumberListCarrots");
        PlayerPrefs.DeleteKey("coins");
        PlayerPrefs.DeleteKey("score");
        PlayerPrefs.DeleteKey("SP");
        PlayerPrefs.DeleteKey("SCG");
        PlayerPrefs.DeleteKey("SM");
        PlayerPrefs.DeleteKey("SSC");
        PlayerPrefs.DeleteKey("SR");
        PlayerPrefs.DeleteKey("ammoCG");
        PlayerPrefs.DeleteKey("ammoSC");
        PlayerPrefs.DeleteKey("ammoR");
        PlayerPrefs.DeleteKey("SFireCarrot");
        PlayerPrefs.DeleteKey("SHulkCarrot");
        PlayerPrefs.DeleteKey("SIceCarrot");
        PlayerPrefs.DeleteKey("SElectricCarrot");
        PlayerPrefs.DeleteKey("nextLevel");
        PlayerPrefs.DeleteKey("cut");
        PlayerPrefs.DeleteKey("Life");
        PlayerPrefs.DeleteKey("ambienteSonido");
        PlayerPrefs.DeleteKey("fx");
        PlayerPrefs.DeleteKey("primeraVez");
    }

    /// <summary>
    /// Clears only this level's position, arrival counter, enemy flags and "cut". Inventory, coins,
    /// score and unlock progress are kept.
    /// </summary>
    public void ResetLevel()
    {
        PlayerPrefs.DeleteKey("playercome");
        for (int i = 0; i < enemy.Length; i++)
        {
            PlayerPrefs.DeleteKey("enemy" + i);
        }
        PlayerPrefs.DeleteKey("positionplayerx");
        PlayerPrefs.DeleteKey("positionplayery");
        PlayerPrefs.DeleteKey("positionplayerz");
        PlayerPrefs.DeleteKey("cut");
    }

    public void UnlockLevel()
    {
        nextLevel = PlayerPrefs.GetInt("nextLevel");
        // Advances the unlock only when the level just finished equals the stored "nextLevel".
        // Example: stored 3 and levelnumber 3 saves 4; finishing level 2 again rewrites 3
        // unchanged.
        if (levelnumber - nextLevel == 0)
        {
            nextLevel++;
        }
        else
        {
            Debug.Log("repite nivel");
        }
        Debug.Log("es" + nextLevel);
        PlayerPrefs.SetInt("nextLevel", nextLevel);
    }

    

    public void LimitCamera(float leftLimitCamera, float rightLimitCamera,float l,float r)//Camera Limit for runner levels.
	{
		gameObject.GetComponent<GameCamera>().LimitCamera(leftLimitCamera,rightLimitCamera,l,r);
	}

	public void FreeCamera(){
		gameObject.GetComponent<GameCamera>().FreeCamera();
	}
	
	/// <summary>
	/// Finds both bar objects by name on every call, shows the background and sends "activeBar". It
	/// then tints the bar for four known carrots, accepting either the prefab name or the "(Clone)"
	/// instance name; any other name keeps the previous tint.
	/// </summary>
	public void SetColorCarrot(string otherCarrot )  //Set other color of the bar for debuff icon
	{
		GameObject carriotBar = GameObject.Find("carriotBar");
		GameObject.Find("carrotBackground").guiTexture.enabled = true;
		carriotBar.SendMessage("activeBar");
		if(otherCarrot == "Fire Carrot" || otherCarrot == "Fire Carrot(Clone)"){
			carriotBar.guiTexture.color = new Color(0.482f, 0.207f, 0.102f, 1f);
		}
		else if(otherCarrot == "Ice Carrot" || otherCarrot == "Ice Carrot(Clone)")
		{
			carriotBar.guiTexture.color = new Color(0f, 0.3294f, 1f, 1f);
		}
		else if(otherCarrot == "Hulk Carrot" || otherCarrot == "Hulk Carrot(Clone)")
		{
			carriotBar.guiTexture.color = new Color(0.09f, 0.278f, 0.015f, 1f);
		}
		else if(otherCarrot == "Electric Carrot" || otherCarrot == "Electric Carrot(Clone)")
		{
			carriotBar.guiTexture.color = new Color(0.454f, 0.396f, 0.059f, 1f);
		}
	}

    public void target()
    {
        // Points the camera back at the spawned player.
        cam.SetTarget(tempPlayer.transform);
    }

}
