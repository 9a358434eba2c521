/*
 * Falling object that destroys itself tiempo seconds after Start and, on its first collision only,
 * spawns particles 0.01 units further along z; both EnemyBehaviour hooks are left empty.
 */
using UnityEngine;

public class HenoTime : EnemyBehaviour
{

    public float tiempo;

    public GameObject shadow;
    public GameObject particles;

    private GameObject currentShadow;
    private bool isShadow;

    private bool par;

    // Use this for initialization
    private void Start()
    {
        Destroy(gameObject, tiempo);
    }

    public override void InitiateFMS()
    {
    }

    public override void ReactionWhenHitsPlayer()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!par)
        {
            Instantiate(particles, new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.01f), Quaternion.identity);
            par = true;
        }
    }

}
