using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public float bulletSpeed = 0.2f;
    public float lifeTime = 4f;
    public string direction= "right";
    public int distanceBullet = 4;
    private float dist;
    private GameObject player;
    private Vector3 lastPosition;
    [HideInInspector] public GameObject onda;
    private Vector3 firstPosition;
    private bool firstPositionSet;
    [HideInInspector] public bool expansivo;

    private GameManager _gameManager;

    public int damagePower = 1;

    // Use this for initialization
    void Start()
    {
        if(direction =="left")
        {
            // The speed is negated once at start for "left". Later calls to SetDirection do not
            // flip it back.
            bulletSpeed = -bulletSpeed;
        }
        firstPosition= Vector3.zero;
        lastPosition= Vector3.zero;
        
    }

    // Update is called once per frame
    void Update()
    {
        // The first Update only records where the bullet started. Movement begins on the next
        // frame.
        if (firstPositionSet == false)
        {
            firstPosition = gameObject.transform.position;
            firstPositionSet = true;
        }
        else if (dist < distanceBullet)
        {
            lastPosition = gameObject.transform.position;
            dist = Vector3.Distance(firstPosition, lastPosition); //we calculate the distance from a certain point
            Vector3 movement = new Vector3(bulletSpeed * Time.deltaTime, 0, 0);
            transform.Translate(movement);
        }
        else
        {
            Destroy(gameObject);
            firstPositionSet = false;
        }

        
    }
    /// <summary>
    /// Reached by the SendMessage("SetDirection") call from the gun. Any value other than "right"
    /// or "left" is ignored.
    /// </summary>
    private void SetDirection(string dir)
    {
        if(dir == "right" || dir=="left")
        {
            direction = dir;
        }
    }

	public void OnTriggerEnter(Collider obj) 
	{   // ATENCION, ESTO ES LO QUE MIRARA, CADA VEZ QUE NUESTRO PROYECTIL ENTRE EN EL TRIGGER MIRARA SI ES UN ENEMIGO O NO
		// A bullet with no texture is skipped, since the texture name is what tells the projectile
		// types apart.
		if (obj.gameObject.GetComponent<EnemyBehaviour>() != null && gameObject.GetComponentInChildren<Renderer>().material.mainTexture != null)
		{  
            //ES SUPER IMPORTANTE COMPORBAR LA TEXTURA PORQUE SI NO TODOS LOS PROYECTILES FUNCIONAN IGUAL


            if (gameObject.GetComponentInChildren<Renderer>().material.mainTexture.name == "proyectil_0005")   //ROCKET BULLET
            {
                GameObject bullet = Instantiate(onda, transform.position, Quaternion.identity) as GameObject;
                // Whether the blast expands is read from the first "Rocket(Clone)" found in the
                // scene. If none is found, the last stored value of expansivo is kept.
                GameObject rocket = GameObject.Find("Rocket(Clone)"); //Confirmacion de que es cohete
                bullet.name = "Bullet(Clone)";
                
                if (rocket != null)
                {
                    expansivo = rocket.GetComponent<RocketBehaviour>().expansiva;
                }

                if (expansivo)
                {
                    // An expanded blast is 1.5 times its prefab scale, for example 2 becomes 3.
                    bullet.transform.localScale = bullet.transform.localScale + (bullet.transform.localScale * 0.5f);
                }
                

            }


		}
	}

    

	public void OnCollisionsEnter(Collision obj) 
	{    // ESTO ES PARA DETECTAR LAS COLISIONES CON LAS PAREDES
		if (obj.collider.gameObject.layer == LayerMask.NameToLayer("Collisions"))
		{
			Debug.Log("aaaaaa");
			
		}
		
		
	}

    public void DeleteScript()
    {
        Destroy(this);
    }

}
