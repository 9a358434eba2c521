/*
 * A melee weapon whose hit is timed to the player's sprite animation. AttackAction looks up the
 * animator on the object named niceSprite, stores the direction and arms shoottime. Update then
 * waits for a set frame of the current attack clip, calls SpawnHit once and disarms. SpawnHit
 * creates a hidden hit-area child on the chosen side, widened when the range upgrade is active,
 * and UpgradeWeapon only turns flags on.
 */
using UnityEngine;

public class MacheteBehaviour : BasicWeaponBehaviour
{
    public int durationOfAttack = 2;
    public GameObject hitArea;

    tk2dSpriteAnimator animator;
    bool shoottime;	
    string dir;
    Vector3 leftPos;
    Vector3 rightPos;
    bool moreRange;	
    [HideInInspector]
    public bool haveUp1;

    void Awake()
    {
        weaponID = 3;
        weaponName = "Machete";
        hasBullets = false;	
        ammountOfDamage = 3;

    }
	
    void Start()
    {
        _gameManager = GameManager.SharedInstance;
    }
	
    void Update()
    {
        if (shoottime) {
            if (animator.CurrentClip.name == "nice_basic_attack0") {
                // Clips 0 and 1 hit on frame 4, clips 2 and 3 on frame 9. One animation frame
                // spans several Update calls, so clearing shoottime right after the spawn gives
                // exactly one hit per attack; if the clip never shows that frame, the weapon stays
                // armed.
                if (animator.CurrentFrame == 4) {
                    SpawnHit (dir);
                    shoottime = false;
                }
            } else if (animator.CurrentClip.name == "nice_basic_attack1") {
                if (animator.CurrentFrame == 4) {
                    SpawnHit (dir);
                    shoottime = false;
                }
            } else if (animator.CurrentClip.name == "nice_basic_attack2") {
                if (animator.CurrentFrame == 9) {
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
        Vector3 pos = Vector3.zero;
        if (dir == "right") {
            pos = new Vector3(transform.position.x + 1.4f, transform.position.y, transform.position.z);
        }
        GameObject gObj = Instantiate(hitArea, pos, Quaternion.identity) as GameObject;
        gObj.renderer.enabled = false;
        // Parenting keeps the world position just chosen: for right that is 1.4 units past the
        // weapon, for any other direction the world origin until the left case below moves it 3.3
        // units left.
        gObj.transform.parent = this.transform;
        if (moreRange) {
            // Grows x and z by one unit each, so a prefab scale of (1, 1, 1) becomes (2, 1, 2).
            gObj.transform.localScale = new Vector3 (gObj.transform.localScale.x + 1, (gObj.transform.localScale.y), (gObj.transform.localScale.z + 1));
        }
        if (dir == "left") {
            gObj.transform.localPosition = Vector3.left * 3.3f;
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
        Debug.Log ("hellooo");
        Debug.Log ("-" + ug1);
        Debug.Log ("--" + ug2);
        Debug.Log ("---" + ug3);
        // Each argument counts only at its own value (1, then 2, then 4), ug3 has no effect, and
        // flags once set are not cleared here.
        if (ug1 == 1) {
            haveUp1 = true;
        }
        if (ug2 == 2) {
			moreRange = true;
        }
        if (ug3 == 4) {
        }	
    }
}
