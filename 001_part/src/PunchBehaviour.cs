/*
 * A melee weapon that spawns a hit area on a set frame of the player's attack animation.
 * AttackAction fetches the animator from the object named niceSprite, records the direction and
 * arms shoottime; Update polls clip and frame, calls SpawnHit once and disarms. UpgradeWeapon
 * raises damage from 2 to 3 and turns on flags.
 */
using UnityEngine;

public class PunchBehaviour : BasicWeaponBehaviour
{
    public int durationOfAttack = 2;
    public GameObject hitArea;

    tk2dSpriteAnimator animator;
    bool shoottime;	
    string dir;
    public bool combos;
    [HideInInspector]
    public bool have1Upg;

    void Awake()
    {
        weaponID = 0;
        weaponName = "Punch";
        hasBullets = false;	
        ammountOfDamage = 2;
    }
	
    void Start()
    {
        _gameManager = GameManager.SharedInstance;
    }
	
    void Update()
    {
        // Clips 0 and 1 hit on frame 3, clip 2 on frame 6 and clip 3 on frame 9; shoottime is
        // cleared at once so the several Updates that share one frame spawn only one hit.
        if (shoottime) {
            if (animator.CurrentClip.name == "nice_basic_attack0") {
                if (animator.CurrentFrame == 3) {
                    SpawnHit (dir);
                    shoottime = false;
                }
            } else if (animator.CurrentClip.name == "nice_basic_attack1") {
                if (animator.CurrentFrame == 3) {
                    SpawnHit (dir);
                    shoottime = false;
                }
            } else if (animator.CurrentClip.name == "nice_basic_attack2") {
                if (animator.CurrentFrame == 6) {
                    SpawnHit (dir);
                    shoottime = false;
                }
            } else if (animator.CurrentClip.name == "nice_basic_attack3" && animator.CurrentFrame == 9) {
                SpawnHit (dir);
                shoottime = false;
            }

        }
    }

    void SpawnHit(string dir)
    {
        float yAdjust = 0f;
        Vector3 pos = Vector3.zero;
        if (dir == "right") {
            pos = new Vector3(transform.position.x+1f, transform.position.y, transform.position.z);
        }
        GameObject gObj = Instantiate(hitArea, pos, Quaternion.identity) as GameObject;
        // After parenting, a left hit is moved to two units left of the weapon; a right hit keeps
        // its world spot one unit to the right, and any other direction stays at the world origin.
        gObj.transform.parent = this.transform;
        if (dir == "left") {
            gObj.transform.localPosition = Vector3.left * 2f;
        }
    }

    public override void AttackAction (string direction)
    {
        animator = GameObject.Find("niceSprite").GetComponent<tk2dSpriteAnimator>();
        dir = direction;
        shoottime = true;
    }

    public override void UpgradeWeapon (int ug1, int ug2, int ug3)
    {
        if (ug1 == 1) {
            ammountOfDamage = 3;
            have1Upg = true;
        }
        if (ug2 == 2) {
            combos = true;
        }
        if (ug3 == 4) {
        }		
    }
}
