/*
 * A weapon that does nothing: it registers id 1000, the name NullPunch, no bullets and zero
 * damage, and its update, attack and upgrade methods have empty bodies.
 */
using UnityEngine;

public class NullPunch : BasicWeaponBehaviour
{


    void Awake()
    {
        weaponID = 1000;
        weaponName = "NullPunch";
        hasBullets = false;
        ammountOfDamage = 0;

    }
	
    void Start()
    {
        _gameManager = GameManager.SharedInstance;
    }
	
    void Update()
    {
		
    }


	
    public override void AttackAction (string direction)
    {
		
    }

    public override void UpgradeWeapon (int ug1, int ug2, int ug3)
    {
		
    }
}
