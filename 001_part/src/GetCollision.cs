/*
 * Logs the name of every object this one collides with.
 */
using UnityEngine;

public class GetCollision : MonoBehaviour {

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Golpeo de caja con " + col.gameObject.name);
    }
}
