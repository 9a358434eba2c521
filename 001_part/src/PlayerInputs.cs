using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hero's controls: reads InputManager and walks, turns, jumps and attacks with the weapon in hand
/// (weapons[0]), the ranged weapon in hand (weapons2[0]) or the carrot power in use (secundaryCarrots[0]);
/// plays the hero's clips on "niceSprite" and keeps the weapon, ammo and carrot on the HUD.
/// The lists of the prefab hold the weapon and carrot prefabs; the player carries clones of them, in the
/// slots GameManager loaded from the last save. Item 0 of each list is in hand, the rest are put away.
/// </summary>
public class PlayerInputs : MonoBehaviour {

	public static PlayerInputs SharedInstance;

	public List<GameObject> weapons;
	public List<GameObject> weapons2;
	public List<GameObject> carrots;
	[HideInInspector]
	public List<GameObject> secundaryCarrots;

	public float speed = 5f;
	public float jumpSpeed = 7f;
	//Seconds after a blow in which the next one follows the combo
	public float comboTime = 0.5f;

	[HideInInspector]
	public GameManager _gameManager;
	[HideInInspector]
	public bool isAttack, isRangeAttack, isHurt, isDie, isJump, isIdle, inStairs, activateRunner;
	[HideInInspector]
	public string lookingDirection = "right";
	[HideInInspector]
	public string stairOri;
	[HideInInspector]
	public int pathState;
	[HideInInspector]
	public float currentSpeedX;
	[HideInInspector]
	public GameObject plataform;

	private InputManager im;
	private PlayerPhysics pp;
	private tk2dSpriteAnimator animator;
	private tk2dSprite sprite;
	private bool restored;
	private bool rangeShot;
	private int combo;
	private float lastAttack = -10f;

	void Awake ()
	{
		SharedInstance = this;
		im = GetComponent<InputManager>();
		pp = GetComponent<PlayerPhysics>();
		animator = GetComponentInChildren<tk2dSpriteAnimator>();
		sprite = GetComponentInChildren<tk2dSprite>();
		_gameManager = GameManager.SharedInstance;

		// GameManager looks up the weapon and carrot in hand as soon as it spawns the player.
		restored = _gameManager.aCount > 0;
		weapons = Restore(weapons, _gameManager.aCount);
		weapons2 = Restore(weapons2, _gameManager.aCount2);
		carrots = Restore(carrots, _gameManager.bCount);
		// With every carrot used the hero holds the base carrot, a power of none (GameManager reads the carrot in hand)
		if(carrots.Count == 0)
		{
			gameObject.AddComponent<BasicCarrotBehaviour>();
		}
		for(int i = 0; i < weapons2.Count; i++)
		{
			BasicWeaponBehaviour gun = weapons2[i].GetComponent<BasicWeaponBehaviour>();
			if(restored)
			{
				gun.weaponAmmo = SavedAmmo(gun.weaponName);
			}
			else
			{
				gun.ChargueAmmo();
			}
		}
	}

	void Start ()
	{
		AssingWeapon();
		if(weapons2.Count > 0)
		{
			AssingRange();
		}
		if(carrots.Count > 0)
		{
			GetBasicCarrot();
		}
		UpdateUpgrade();
	}

	/// <summary>
	/// Clones the prefabs of a list as children: a saved game keeps the items it had, in their saved slots
	/// (1-based, up to the saved count); a new game gets every item in the prefab's order.
	/// </summary>
	List<GameObject> Restore (List<GameObject> prefabs, int count)
	{
		List<GameObject> items = new List<GameObject>();
		List<int> slots = new List<int>();
		for(int i = 0; i < prefabs.Count; i++)
		{
			int slot = restored ? SavedSlot(prefabs[i].name) : i + 1;
			if(slot > 0 && slot <= (restored ? count : prefabs.Count))
			{
				int at = 0;
				while(at < slots.Count && slots[at] < slot)
				{
					at++;
				}
				// The prefab's position is where the hero holds the item.
				GameObject item = Instantiate(prefabs[i], transform.position, Quaternion.identity) as GameObject;
				item.transform.parent = transform;
				item.transform.localPosition = prefabs[i].transform.position;
				slots.Insert(at, slot);
				items.Insert(at, item);
			}
		}
		return items;
	}

	int SavedSlot (string item)
	{
		switch(item)
		{
			case "Punch": return _gameManager.getPunch;
			case "Machete": return _gameManager.getMachete;
			case "Carrot Gun": return _gameManager.getCarrotGun;
			case "Submachine Corn": return _gameManager.getSubmachineCorn;
			case "Rocket": return _gameManager.getRocket;
			case "Fire Carrot": return _gameManager.getFireCarrot;
			case "Hulk Carrot": return _gameManager.getHulkCarrot;
			case "Ice Carrot": return _gameManager.getIceCarrot;
			case "Electric Carrot": return _gameManager.getElectricCarrot;
		}
		return 0;
	}

	int SavedAmmo (string weapon)
	{
		switch(weapon)
		{
			case "Carrot Gun": return _gameManager.getACarrotGun;
			case "Submachine Corn": return _gameManager.getASubmachineCorn;
			case "Rocket": return _gameManager.getARocket;
		}
		return 0;
	}

	void Update ()
	{
		// On a runner section the hero rides the platform.
		if(activateRunner && plataform && transform.parent != plataform.transform)
		{
			transform.parent = plataform.transform;
		}
		pathState = activateRunner ? 1 : 0;
		if(isJump && pp.grounded && rigidbody.velocity.y <= 0)
		{
			isJump = false;
		}

		float h = im.GetHorizontalInput() + im.GetHRInput() + im.GetHLInput();
		float v = im.GetVerticalInput() + im.GetVUInput() + im.GetVDInput();
		currentSpeedX = h;
		// While hurt the hero keeps the push of the blow (HitForceBehaviour).
		if(!isHurt)
		{
			rigidbody.velocity = new Vector3(h, rigidbody.velocity.y, v);
		}
		// On stairs the hero keeps facing the way the stairs go.
		if(h > 0 && !inStairs)
		{
			Look("right");
		}
		else if(h < 0 && !inStairs)
		{
			Look("left");
		}

		if(im.GetJumpInput())
		{
			JumpAction();
		}
		if(im.GetFireInput())
		{
			MeleeAction(transform.position);
		}
		if(im.GetRangeInput())
		{
			RangeAction();
		}
		Animate(h, v);
	}

	void OnDisable ()
	{
		// With the controls off the hero stands still.
		rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
	}

	void Look (string direction)
	{
		lookingDirection = direction;
		sprite.scale = new Vector3(direction == "left" ? -0.7f : 0.7f, 0.7f, 1f);
	}

	/// <summary>
	/// The hurt and attack clips play once; when they are over (or something else took the sprite) the
	/// hurt or the attack ends.
	/// </summary>
	void Animate (float h, float v)
	{
		isIdle = false;
		if(isDie)
		{
			//The dead clip stays until the level restarts
		}
		else if(isHurt)
		{
			if(!animator.Playing || animator.CurrentClip.name != "nice_basic_hurt")
			{
				EndHurt();
			}
		}
		else if(isAttack || isRangeAttack)
		{
			if(!animator.Playing || !animator.CurrentClip.name.StartsWith("nice_basic_attack"))
			{
				stopAttack();
			}
		}
		else if(!pp.grounded)
		{
			Show("nice_basic_jump");
		}
		else if(h != 0 || v != 0)
		{
			Show(inStairs ? "nice_basic_walk" : "nice_basic_run");
		}
		else
		{
			Show("nice_basic_idle");
			isIdle = true;
		}
	}

	//Plays a clip unless it is the one shown: a clip played once stays on its last frame
	void Show (string clip)
	{
		if(animator.CurrentClip.name != clip)
		{
			animator.Play(clip);
		}
	}

	void OnTriggerEnter (Collider obj)
	{
		if(obj.GetComponent<Stairs>())
		{
			inStairs = true;
		}
	}

	void OnTriggerExit (Collider obj)
	{
		if(obj.GetComponent<Stairs>())
		{
			inStairs = false;
		}
	}

	void JumpAction ()
	{
		if(pp.grounded && !isAttack && !isRangeAttack && !isHurt && !isDie)
		{
			isJump = true;
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpSpeed, rigidbody.velocity.z);
		}
	}

	/// <summary>
	/// A blow with the carrot power in use, else with the weapon in hand. Blows within comboTime of the
	/// last one go on through attack0-3; the punch chains them only with its combo upgrade.
	/// </summary>
	void MeleeAction (Vector3 position)
	{
		if(isAttack || isRangeAttack || isHurt || isDie)
		{
			return;
		}
		PunchBehaviour punch = weapons[0].GetComponent<PunchBehaviour>();
		if(Time.time - lastAttack < comboTime && (!punch || punch.combos))
		{
			combo = (combo + 1) % 4;
		}
		else
		{
			combo = 0;
		}
		isAttack = true;
		rangeShot = false;
		animator.Play("nice_basic_attack" + combo);
		if(secundaryCarrots.Count > 0)
		{
			secundaryCarrots[0].GetComponent<BasicCarrotBehaviour>().AttackAction(lookingDirection);
		}
		else
		{
			weapons[0].GetComponent<BasicWeaponBehaviour>().AttackAction(lookingDirection);
		}
	}

	//Ranged weapons shoot on frames of nice_basic_attack0
	void RangeAction ()
	{
		if(isAttack || isRangeAttack || isHurt || isDie || weapons2.Count == 0)
		{
			return;
		}
		BasicWeaponBehaviour gun = weapons2[0].GetComponent<BasicWeaponBehaviour>();
		if(gun.isEmpty)
		{
			return;
		}
		isRangeAttack = true;
		rangeShot = true;
		animator.Play("nice_basic_attack0");
		gun.AttackAction(lookingDirection);
	}

	public void CancelAttack ()
	{
		isAttack = false;
		isRangeAttack = false;
	}

	void stopAttack ()
	{
		CancelAttack();
		lastAttack = Time.time;
	}

	void EndHurt ()
	{
		isHurt = false;
	}

	//A long hold (or long press on the hero) spreads the nova of the fire carrot in use
	void SuperNova ()
	{
		if(secundaryCarrots.Count > 0 && secundaryCarrots[0].GetComponent<FireCarrotBehaviour>())
		{
			secundaryCarrots[0].GetComponent<FireCarrotBehaviour>().ActivateSuperNova();
		}
	}

	//The hero holds his blow while the fire of the carrot spreads
	void SetNova ()
	{
		isAttack = true;
	}

	//A finger held on the hero charges the super nova: the hero glows until it is lifted
	void startSNAnimation (bool start)
	{
		sprite.color = start ? Color.yellow : Color.white;
	}

	/// <summary>
	/// The damage enemies take from the hero's last attack: the carrot power in use, else the ranged or
	/// the melee weapon in hand.
	/// </summary>
	public int getWeaponDamage ()
	{
		if(secundaryCarrots.Count > 0)
		{
			return secundaryCarrots[0].GetComponent<BasicCarrotBehaviour>().ammountOfDamage;
		}
		if(rangeShot)
		{
			return weapons2[0].GetComponent<BasicWeaponBehaviour>().ammountOfDamage;
		}
		return weapons[0].GetComponent<BasicWeaponBehaviour>().ammountOfDamage;
	}

	//Puts weapons[0] in hand (also after the carrot power or a slot change)
	public void AssingWeapon ()
	{
		for(int i = 0; i < weapons.Count; i++)
		{
			weapons[i].SetActive(i == 0);
		}
		_gameManager.updateWeapon(weapons[0].GetComponent<BasicWeaponBehaviour>().weaponName);
	}

	public void setPunch ()
	{
		AssingWeapon();
	}

	public void setMachete ()
	{
		AssingWeapon();
	}

	public void AssingRange ()
	{
		for(int i = 0; i < weapons2.Count; i++)
		{
			weapons2[i].SetActive(i == 0);
		}
		BasicWeaponBehaviour gun = weapons2[0].GetComponent<BasicWeaponBehaviour>();
		_gameManager.updateWeapon2(gun.weaponName);
		_gameManager.updateAmmo(gun.weaponAmmo);
		_gameManager.ShowRange(true);
		_gameManager.showAmmo(true);
	}

	//Shows carrots[0], the next carrot power, on the HUD
	public void GetBasicCarrot ()
	{
		for(int i = 0; i < carrots.Count; i++)
		{
			carrots[i].SetActive(i == 0);
		}
		_gameManager.UpdateCarrot(carrots[0].GetComponent<BasicCarrotBehaviour>().carrotName);
		_gameManager.ShowCarrot(true);
		_gameManager.Change();
	}

	//The carrot power (carrots[0]) takes the place of the weapon in hand; ClickCarrot then drops it from carrots
	public void RemoveWeapon ()
	{
		weapons[0].SetActive(false);
		secundaryCarrots.Add(carrots[0]);
	}

	public float GetCarrotTime ()
	{
		return secundaryCarrots[0].GetComponent<BasicCarrotBehaviour>().ammountOfTime;
	}

	public void DestroyCarrot ()
	{
		Destroy(secundaryCarrots[0]);
	}

	public void UnparentRunner ()
	{
		transform.parent = null;
		activateRunner = false;
		_gameManager.target();
	}

	/// <summary>
	/// Applies the upgrades bought in the store; a capacity bought is raised and refilled in every level after it.
	/// </summary>
	public void UpdateUpgrade ()
	{
		SaveStoreUpgrade store = SaveStoreUpgrade.SharedInstance;
		if(!store)
		{
			return;
		}
		for(int i = 0; i < weapons.Count; i++)
		{
			store.ExitsUpgrade(weapons[i].name);
			weapons[i].GetComponent<BasicWeaponBehaviour>().UpgradeWeapon((int)store.result, (int)store.result2, (int)store.result3);
		}
		for(int i = 0; i < weapons2.Count; i++)
		{
			store.ExitsUpgrade(weapons2[i].name);
			weapons2[i].GetComponent<BasicWeaponBehaviour>().UpgradeWeapon((int)store.result, (int)store.result2, (int)store.result3);
		}
		for(int i = 0; i < carrots.Count; i++)
		{
			store.ExitsUpgrade(carrots[i].name);
			carrots[i].GetComponent<BasicCarrotBehaviour>().UpgradeCarrot((int)store.result, (int)store.result2, (int)store.result3, (int)store.result4);
		}
	}
}
