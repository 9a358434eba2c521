/*
 * A ranged weapon that, with activeSecond on, fires a two-round burst per attack. AttackAction
 * fetches the animator from niceSprite, sets first and arms shoottime; Update shoots at frame 0 of
 * the first attack clip, again at frame 2 if a round is left, and then disarms. SpawnBullet places
 * and mirrors each bullet, sends it SetDirection, takes one round and reports the count. Setting
 * recharge makes the next Update refill to amountMunition through ChargueAmmo.
 */
using UnityEngine;

public class SubmachineCornBehaviour : BasicWeaponBehaviour
{
    public float time2Wait4NextShot = 2f;
    public GameObject weaponBullet;
    Vector3 scale = new Vector3(0.056131f,0.056131f,0.056131f);
    public Texture2D bulletTex;
    bool activeSecond;
    tk2dSpriteAnimator animator;
    bool shoottime;
    bool first;
    string dir;

    void Awake()
    {
        weaponID = 2;
        weaponName = "Submachine Corn";
        weaponAmmo = 0;
        amountMunition = 40;
        recharge = false;
        hasBullets = true;
        ammountOfDamage = 1;
        activeSecond = true;

    }
	
    void Start()
    {
        _gameManager = GameManager.SharedInstance;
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
                // Without activeSecond a single bullet fires at frame 0. With it, first stops
                // frame 0 from firing again on each Update that frame spans, and frame 2 fires the
                // second round and ends the attack.
                if (animator.CurrentFrame == 0 && !activeSecond) {
                    SpawnBullet (dir);
                    shoottime = false;
                } else if (activeSecond) {
                    if (animator.CurrentFrame == 0 && first) {
                        SpawnBullet (dir);
                        first = false;
                    }
                    if (animator.CurrentFrame == 2) {					
                        // From 40 rounds one attack leaves 38; from 1 round the first shot leaves
                        // 0 and this check skips the second.
                        if (weaponAmmo >= 1) {
                            SpawnBullet (dir);
                        }
                        shoottime = false;
                    }					
                }
            }	
        }
        // Start clears isEmpty, but the zero ammo set in Awake makes this set it again until the
        // first refill.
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
                pos += Vector3.left * 3.5f;
            } else {
                // Right shots start 1.5 units right of the weapon, left shots 3.5 units left.
                pos -= Vector3.left * 1.5f;
            }		
            var gObj = Instantiate (weaponBullet, pos, Quaternion.identity) as GameObject;
            GameObject player = GameObject.FindGameObjectWithTag ("Player");
            gObj.GetComponentInChildren<Renderer> ().material.mainTexture = bulletTex;
            GameObject obj = gObj.GetComponentInChildren<Renderer> ().gameObject;
            obj.transform.localScale = scale;
            if (player.GetComponent<PlayerInputs> ().lookingDirection == "right") {
                obj.transform.localScale = new Vector3 (obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            } else if (player.GetComponent<PlayerInputs> ().lookingDirection == "left") {
                obj.transform.localScale = new Vector3 (-obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            }
            gObj.SendMessage ("SetDirection", direction);
            // Both branches subtract one round per bullet, so a burst costs two rounds when two
            // are available.
            if (activeSecond) {
                if (weaponAmmo == 1) {
                    weaponAmmo = weaponAmmo - 1;
                } else {
                    weaponAmmo = weaponAmmo - 1;
                }

                _gameManager.updateAmmo (weaponAmmo);
            } else {				
                weaponAmmo = weaponAmmo - 1;			
                _gameManager.updateAmmo (weaponAmmo);
            }
        }		
    }

    public override void AttackAction (string direction)
    {
        animator = GameObject.Find("niceSprite").GetComponent<tk2dSpriteAnimator>();
        dir = direction;
        first = true;
        shoottime = true;
    }



    public override void ChargueAmmo()
    {
        if (weaponAmmo == amountMunition) {
			
        } else {
            // Adding the shortfall sets weaponAmmo to amountMunition: 25 of 80 gives 55 added.
            int resta = amountMunition - weaponAmmo;
            weaponAmmo += resta;
			
        }
        isEmpty = false;
    }



    public override void UpgradeWeapon (int ug1, int ug2, int ug3)
    {
        // Raises capacity from 40 to 80 and requests a refill on the next Update; ug2 doubles
        // damage from 1 to 2.
        if (ug1 == 1) {
            amountMunition = 80;
            recharge = true;
        }
        if (ug2 == 2) {
            ammountOfDamage = 2;
        }
        if (ug3 == 4) {
        }
    }

    public override void UpgradeWeapon2 (int ug1, int ug2, int ug3)
    {
        if (ug1 == 1) {
			
        }
        if (ug2 == 2) {
            ammountOfDamage = 2;
        }
        if (ug3 == 4) {
        }
    }	
}
