/*
 * Removes the mine ten seconds after it starts: the coroutine waits and sets now, and the next
 * physics step destroys the object.
 */
using UnityEngine;
using System.Collections;

public class damageMine : MonoBehaviour {

    public int damagePower = 2;
    private bool now; 

	
    private void Start()
    {
        StartCoroutine("Destroy");
    }

    private void FixedUpdate()
    {
        if (now)
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator Destroy()
    {
        if (!now)
        {
            yield return new WaitForSeconds(10.0f);
            now = true;
        }
    }
}
