using UnityEngine;
/// <summary>
/// El primer script que tocaría modificar para
/// asegurarnos de que el arma que nos interesa valla bien
/// </summary>
public class BasicWeaponBehaviour : MonoBehaviour {

    public int weaponID;
    public string weaponName;
    public bool hasBullets;
    public bool isEmpty;
    public int weaponAmmo;
    public bool recharge;


    public int ammountOfDamage;
    public int amountMunition;

    protected Vector3 gOPosition;
    protected GameManager _gameManager;



	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    //metodos virtuales para coger el arma y que de verdad funcione
    //Pasamos la direccion a la que atacamos
    public virtual void AttackAction (string direction)
	{
		Debug.Log ("the direction you are going is " + direction);
	}

    public virtual void ChargueAmmo()
    {

    }

    public virtual void UpgradeWeapon(int ug1, int ug2, int ug3)
    {

    }
    public virtual void UpgradeWeapon2(int ug1, int ug2, int ug3)
    {

    }

    //Debug weapon
    public void TestWeapon()
    {
        Debug.Log("here is a weapon");
    }

    
}
