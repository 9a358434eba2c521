/*
 * A ranged weapon holding up to amountMunition rockets. AttackAction fetches the animator from
 * niceSprite and arms shoottime; Update fires one rocket through SpawnBullet at frame 11 of the
 * first attack clip. SpawnBullet places and mirrors the bullet, sends it SetDirection and reports
 * the new count to the game manager. Setting recharge makes the next Update refill through
 * ChargueAmmo, which is how the capacity upgrade takes effect.
 */
using UnityEngine;

public class RocketBehaviour : BasicWeaponBehaviour
{
    public float time2Wait4NextShot = 2f;
    public GameObject weaponBullet;
    Vector3 scale = new Vector3(0.12056131f,0.12056131f,0.12056131f);
    public Texture2D bulletTex;
	
    tk2dSpriteAnimator animator;
    bool shoottime;	
    string dir;
    [HideInInspector]
    public bool expansiva;

    void Awake()
    {
        weaponID = 4;
        weaponName = "Rocket";
        weaponAmmo = 0;
        amountMunition = 10;
        recharge = false;
        hasBullets = true;
        ammountOfDamage = 4;
		
    }
	
    void Start()
    {
        _gameManager = GameManager.SharedInstance;
        // Awake leaves weaponAmmo at 0, so the first Update sets isEmpty again until a refill.
        isEmpty = false;		
    }
	
    void Update()
    {	
		
        if (recharge) {
            ChargueAmmo ();
            _gameManager.updateAmmo (weaponAmmo);
            recharge = false;
        }
        if (shoottime) {
            if (animator.CurrentClip.name == "nice_basic_attack0") {
                if (animator.CurrentFrame == 11) {
                    SpawnBullet (dir);
                    shoottime = false;
                }
            }
        }
        if (weaponAmmo < 1) {
            isEmpty = true;
        }
    }

    void SpawnBullet(string direction)
    {
        if (weaponAmmo < 1) {
            isEmpty = true;
        } else {
            Vector3 pos = transform.position;
            if (direction == "left") {
                pos += new Vector3 (-3.5f, 0.8f, 0);
            } else {
                // Subtracting (-2, -0.8, 0) moves the spawn 2 right and 0.8 up: from a weapon at
                // (0, 0, 0) a right shot starts at (2, 0.8, 0), a left one at (-3.5, 0.8, 0).
                pos -= new Vector3 (-2f, -0.8f, 0);
            }		
            var gObj = Instantiate (weaponBullet, pos, Quaternion.identity) as GameObject;
            GameObject player = GameObject.FindGameObjectWithTag ("Player");
            gObj.GetComponentInChildren<Renderer> ().material.mainTexture = bulletTex;
            GameObject obj = gObj.GetComponentInChildren<Renderer> ().gameObject;
            obj.transform.localScale = scale;
            if (player.GetComponent<PlayerInputs> ().lookingDirection == "right") {
                obj.transform.localScale = new Vector3 (obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            } else if (player.GetComponent<PlayerInputs> ().lookingDirection == "left") {
                // The bullet sprite is mirrored on x by the player's facing, not by the direction
                // argument.
                obj.transform.localScale = new Vector3 (-obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            }
            gObj.SendMessage ("SetDirection", direction);
            weaponAmmo = weaponAmmo - 1;
            _gameManager.updateAmmo (weaponAmmo);		
        }		
    }

    public override void AttackAction (string direction)
    {
        animator = GameObject.Find("niceSprite").GetComponent<tk2dSpriteAnimator>();
        dir = direction;
        shoottime = true;
    }



    public override void ChargueAmmo()
    {
        if (weaponAmmo == amountMunition) {
			
        } else {			
            // Adding the shortfall always lands on amountMunition: 3 of 10 gives resta 7 and a
            // full 10. isEmpty is cleared even when nothing was added.
            int resta = amountMunition - weaponAmmo;
            weaponAmmo += resta;
			
        }
        isEmpty = false;
    }

    public override void UpgradeWeapon (int ug1, int ug2, int ug3)
    {
        if (ug1 == 1) {
            expansiva = true;
        }
        if (ug2 == 2) {	
            amountMunition = 15;
            recharge = true;
        }		
    }

    public override void UpgradeWeapon2 (int ug1, int ug2, int ug3)
    {
        if (ug1 == 1) {
            expansiva = true;
        }
        if (ug2 == 2) {			
        }
    }	
}
