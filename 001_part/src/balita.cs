/*
 * A projectile that lives for tiempo seconds and drops one shadow on the first layer-8 surface
 * found straight below it. On any collision it spawns explosion and removes itself and that
 * shadow.
 */
using UnityEngine;

public class balita : EnemyBehaviour {

    public float tiempo;
    public GameObject shadow;
    private GameObject currentShadow;
    private bool isShadow;

    void Start()
    {
        Destroy(gameObject, tiempo);
    }

    void Update()
    {
        // The down direction is in local space, so the ray follows the object's rotation.
        Vector3 fwd = transform.TransformDirection(Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, fwd, out hit)) {

            if(hit.collider.gameObject.layer == 8 && !isShadow)
            {
                // fwd es donde se apunto - shadow lo que se instancia, hit.point.y+0.01f hace que la shadow, salga de atras de las botellas
                currentShadow = Instantiate(shadow, new Vector3(hit.point.x, hit.point.y + 0.01f, hit.point.z), Quaternion.identity)as GameObject;

                Destroy(currentShadow, tiempo);

                // Stops later frames from spawning more shadows. The shadow's tiempo timer counts
                // from its own spawn, not from the bullet's.
                isShadow = true;
            }     
        }
    }
    public override void InitiateFMS()
    {
        
    }
    public override void ReactionWhenHitsPlayer()
    {

    }
    void OnCollisionEnter(Collision col)
    {
        Instantiate(explosion, new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.01f), Quaternion.identity);
        Destroy(currentShadow);
        Destroy(gameObject);
    }
}
