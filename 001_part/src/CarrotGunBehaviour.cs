/*
 * A carrot-firing weapon whose shot is timed to the player's attack animation. AttackAction only
 * records the direction and arms a flag. Update then spawns the bullet when clip
 * nice_basic_attack0 reaches frame 4, and SpawnBullet uses one round and reports the new count to
 * GameManager. Ammo starts at 0, so the gun cannot fire until a recharge.
 */
using UnityEngine;

public class CarrotGunBehaviour : BasicWeaponBehaviour {

    public GameObject weaponBullet;
    public Texture2D bulletTex;
    public float time2Wait4NextShot =2f;
    private int currentAmmo;
    private Vector3 scale=new Vector3(0.2724706f,0.1056131f,0.1056131f);
    

    private PlayerInputs pi;

    private tk2dSpriteAnimator animator;
    private bool shoottime;
    private string dir;

    private Vector3 leftPos;
    private Vector3 rightPos;


    // VARIABLES

    void Awake()
    {
        // These values are set in Awake so they are ready before any Start reads them; the
        // magazine begins empty with a capacity of 50.
        weaponID = 1;
        weaponName = "Carrot Gun";
        weaponAmmo = 0;
        amountMunition = 50;
        recharge = false;
        hasBullets = true;



        ammountOfDamage = 2;

        
    }

	void Start () {
        _gameManager = GameManager.SharedInstance;

        leftPos = new Vector3(-1.645608f, 1.468276f, 0);
        rightPos = new Vector3(1.597716f, 1.468276f, 0);

        transform.localPosition = leftPos;
        isEmpty = false;
       
	}

    void Update()
    {
        if (recharge)
        {
            ChargueAmmo();
            _gameManager.updateAmmo(weaponAmmo);
            recharge = false;
        }

        // The shoottime test comes first, and animator is only assigned in AttackAction, so the
        // animator is not read before an attack has been requested.
        if (shoottime && animator.CurrentClip.name == "nice_basic_attack0" && animator.CurrentFrame == 4)
        {
            SpawnBullet(dir);
            shoottime = false;
        }

        // Running out of ammo marks the gun empty here, and only ChargueAmmo clears that flag
        // again.
        if (weaponAmmo < 1)
        {
            isEmpty = true;
        }

        


    }

    //Metodo para lanzar un proyectil
   void SpawnBullet(string direction)
    {
        if (weaponAmmo < 1)
        {
            Debug.Log("A<" + weaponAmmo);
            isEmpty = true;

        }
        else
        {
            Vector3 position;
            float posx=0;

            // This reads the dir field rather than the parameter; both hold the same value when
            // the call comes from Update.
            if (dir == "left")
            {
                transform.localPosition = leftPos;
                posx = -.7f;
            }
            else
            {
                transform.localPosition = rightPos;
                posx = .7f;
            }

            // The bullet appears 0.7 ahead of the weapon and 0.3 below it. For example, a weapon
            // at x 2 facing right spawns the bullet at x 2.7.
            position = new Vector3(transform.position.x + posx, transform.position.y - .3f, transform.position.z);

            
            GameObject weaponSpawn = Instantiate(weaponBullet, position, Quaternion.identity) as GameObject; //estariamos copiando el prefab y lanzandolo
            //Sacamos la textura
            GameObject gop = GameObject.FindGameObjectWithTag("Player");
            weaponSpawn.GetComponentInChildren<Renderer>().material.mainTexture = bulletTex;
            GameObject gO = weaponSpawn.GetComponentInChildren<Renderer>().gameObject;
            gO.transform.localScale = scale;

            if (gop.GetComponent<PlayerInputs>().lookingDirection == "right")
            {
                gO.transform.localScale = new Vector3(gO.transform.localScale.x, gO.transform.localScale.y, gO.transform.localScale.z);
            }
            else if (gop.GetComponent<PlayerInputs>().lookingDirection == "left")
            {
                // A negative x scale mirrors the bullet sprite when the player faces left. Facing
                // right keeps the fixed scale.
                gO.transform.localScale = new Vector3(-gO.transform.localScale.x, gO.transform.localScale.y, gO.transform.localScale.z);
            }


            // SendMessage also reaches a private SetDirection. It runs before the bullet's Start,
            // so a left direction is already set when Start flips the speed sign.
            weaponSpawn.SendMessage("SetDirection", direction); //para comunicarnos con el bullet Behaviuor en este caso
            weaponAmmo = weaponAmmo - 1;
            _gameManager.updateAmmo(weaponAmmo);
        }
    }


    /// <summary>
    /// The bullet is not fired here; Update spawns it later, on frame 4 of the attack clip.
    /// </summary>
    public override void AttackAction(string direction)
    {
        animator = GameObject.Find("niceSprite").GetComponent<tk2dSpriteAnimator>();
        dir = direction;
        shoottime = true;

       
    }

    public override void ChargueAmmo()
    {
        //si es el maximo de municion no recargamos
        if (weaponAmmo != amountMunition)
        {
            // This refills to capacity: with 20 of 50 rounds, missingAmmo is 30 and weaponAmmo
            // becomes 50.
            int missingAmmo = amountMunition - weaponAmmo;
            weaponAmmo += missingAmmo;
        }
        isEmpty = false;

    }

    public override void UpgradeWeapon(int ug1, int ug2, int ug3)
    {
        if (ug1 == 1)
        {
            ammountOfDamage = 4;
        }

        // The capacity upgrade also sets recharge, so the next Update refills to 100 and reports
        // that count.
        if (ug2 == 2)
        {
            amountMunition = 100;
            recharge = true;
        }


    }

    /// <summary>
    /// This variant applies only the damage upgrade.
    /// </summary>
    public override void UpgradeWeapon2(int ug1, int ug2, int ug3)
    {
        if (ug1 == 1)
        {
            ammountOfDamage = 4;
        }
    }
}
