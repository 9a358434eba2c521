/*
 * Flies an enemy projectile toward the point where the player stood when it was created, and
 * destroys it when it comes within 0.1 of that point. It is also destroyed when it enters a
 * trigger on the Collisions layer, unless that object is named InvisibleWall.
 */
using UnityEngine;

public class BulletShootPlayer : MonoBehaviour
{
    public float bulletSpeed = 5f;
    public float lifeTime = 4f;
    public string direction = "right";
    private float timeLiving;
    public int distanceBullet = 4;
    private float dist;
    private GameObject player;
    private Vector3 lastPosition;
    private Vector3 firstPosition;
    public int damagePower = 2;
    private Vector3 target;
    private float distanceToTarget;
    



    // Use this for initialization
    void Start()
    {
        player = GameObject.FindWithTag("Player");

        // The target is copied once here, so the bullet keeps heading for this point and does not
        // follow the player afterwards.
        target = player.transform.position;

        
    }
    
    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, 265, 0));
        // LookAt turns the forward axis toward the target, so the forward step below moves the
        // bullet straight at it.
        transform.LookAt(target,transform.up);
        
        // At speed 5 and 60 frames per second, each step is about 0.083 units, which is below the
        // 0.1 destroy distance.
        transform.position += bulletSpeed * Time.deltaTime * transform.forward;
        // The bullet is destroyed once it gets within 0.1 of the target.
        distanceToTarget = Vector3.Distance(transform.position, target);

        if (distanceToTarget < 0.1f)
        {
            Destroy(gameObject);
            
        }

        transform.rotation = Quaternion.Euler(new Vector3(0, 265, 0));

    }

    

    private void OnCollitionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Collisions"))
        {
            Debug.Log("oleeeeeeeeeeeeeeeeeeee");
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // InvisibleWall is excluded, so the bullet passes through it while other Collisions-layer
        // triggers stop it.
        if (other.gameObject.name != "InvisibleWall" && other.gameObject.layer == LayerMask.NameToLayer("Collisions"))
        {
            Destroy(gameObject);
        }
    }
}
